using System;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class AngleContinuityInProgramGroup
    {
        /// <summary>
        /// Out-of-range operation indices and an operation with an empty tool path yield 0.
        /// </summary>
        public static double LastExAngle(this ProgramGroupData pg,int IndexOpe,int rotaryIndex)
        {
            double angle = 0;
            if (IndexOpe < 0 || IndexOpe >= pg.OperationDataList.Count || pg.OperationDataList[IndexOpe].ToolPath.Count == 0)
            {
                return angle;
            }
            angle = pg.OperationDataList[IndexOpe].ToolPath.Last().ExAxisValues[rotaryIndex];
            return angle;

        }
        /// <summary>
        /// 角度连续化操作
        /// </summary>
        /// <param name="pg">programgroup</param>
        public static void AngleContinuity(this ProgramGroupData pg,StationSetting stationSetting)
        {
            if (stationSetting.RotaryTable != null)
            {
                // Any failure is passed on to the caller; operations before the failure may
                // already be shifted and the rest not.
                try
                {
                    // Logical axis 7 maps to slot 0 of ExAxisValues, so 8 maps to slot 1.
                    int rotaryIndex = stationSetting.RotaryTable.GetLogicalAxis()[0]-7;

                    //第一道工序操作
                    double lastExAngle = pg.LastExAngle(0, rotaryIndex);
                    // The first operation is left unshifted and only sets the base; a last angle
                    // of 725 gives base 720.
                    var numberOfTurn = AngleCalcHelper.CalcTurnNum(lastExAngle);
                    //基准角度
                    double baseAngle = numberOfTurn * 360;

                    //第二道工序之后的，计算baseangle后加到每个工序每个轨迹点上，计算出最后一个轨迹点的角度
                    for (int i = 1; i < pg.OperationDataList.Count; i++)
                    {
                        var toolPath = pg.OperationDataList[i].ToolPath;
                        // An operation without points is skipped and keeps the base for the next.
                        if (toolPath.Count == 0)
                            continue;
                        // Tool path and robot path targets get the same shift so they stay
                        // consistent.
                        toolPath.ForEach(x => x.ExAxisValues[rotaryIndex] += baseAngle);
                        var robotPath= pg.OperationDataList[i].RobotPath;
                        robotPath.ForEach(x => {
                            x.Target1.ExAxisValues[rotaryIndex] += baseAngle;
                            if(x.Target2 !=null)
                            {
                                x.Target2.ExAxisValues[rotaryIndex] += baseAngle;
                            }
                            
                        });
                        // The base for the next operation comes from this operation after its
                        // shift.
                        lastExAngle = pg.LastExAngle(i, rotaryIndex);
                        numberOfTurn = AngleCalcHelper.CalcTurnNum(lastExAngle);
                        //获取该道工序最后一个点的旋转轴的角度，求出该工序之后的基准角度
                        baseAngle = numberOfTurn * 360;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
