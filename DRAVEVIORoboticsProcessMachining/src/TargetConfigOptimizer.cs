/*
 * Estimates how reachable a machining path is while a target config angle is swept, by converting
 * a reduced copy of the path again and again. The constructor builds the sample (every step-th
 * target, or a full copy) and a private copy of the convert settings. CalculateData then sets
 * AngleZ in 5-degree steps, pushes each value into the copied child settings, converts the sample
 * and records reachability and config counts per angle. Conversion results are stored on the
 * copied sample, not on the caller's lists, although CalculateData does change AngleZ on the
 * tcSetting it is given.
 */
using System.Collections.Generic;
using System;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{  
    public class TargetConfigOptimizer
    {
        public const int DEFAULT_SAMPLE_SIZE = 1000;
        public const int STEP_ROTATION_DEGREE = 5;

        /// <summary>
        /// _sampleList and _settingsList are walked in parallel: sample group i pairs with settings
        /// entry i, and operation j with that entry's child j.
        /// </summary>
        List<ProgramGroupData> _sampleList;
        List<PathConvertSettings> _settingsList;
        PathGroupType _type;
        /// <summary>
        /// Fraction of the path kept in the sample, 1 when no reduction was made.
        /// </summary>
        double _samplePercentage;

        public TargetConfigOptimizer(List<ProgramGroupData> pathGroupDataList, List<PathConvertSettings> settingsList, PathGroupType type, int sample_size)
        {
            _samplePercentage = _createSampleList(pathGroupDataList, sample_size);
            _clonePathConvertSettings(settingsList);
            _type = type; 
        }

        public double SamplePercentage
        {
            get { return _samplePercentage; }
        }

        /// <summary>
        /// Returns the fraction of points kept. A sample_size of 0 means DEFAULT_SAMPLE_SIZE; a
        /// negative one, a step of 1 or less, or
        /// RobotTarget.ConsiderLargeJointChangeAsUnreachability makes it copy every target with its
        /// own motion type.
        /// </summary>
        private double _createSampleList(List<ProgramGroupData> pathGroupDataList, int sample_size)
        {
            int totalSize = 0;
            int step = 1;

            foreach (ProgramGroupData pgData in pathGroupDataList)
            {
                totalSize += pgData.PointCount;
            }

            if (sample_size == 0)
                sample_size = DEFAULT_SAMPLE_SIZE;

            // Example: 5000 points with sample_size 1000 give step 5, so an operation of 12
            // targets keeps indices 0, 5 and 10; with 1500 points integer division gives step 1
            // and the full path is copied.
            step = totalSize / sample_size;
            _sampleList = new List<ProgramGroupData>();
            if (sample_size < 0 || step <= 1 ||
                RobotTarget.ConsiderLargeJointChangeAsUnreachability)
            {
                foreach (ProgramGroupData pgData in pathGroupDataList)
                {
                    ProgramGroupData pgDataNew = new ProgramGroupData();
                    foreach (OperationData opData in pgData.OperationDataList)
                    {
                        OperationData opDataNew = new OperationData();
                        foreach (TargetInfo ti in opData.ToolPath)
                        {
                            opDataNew.ToolPath.Add(ti.Clone());
                        }
                        pgDataNew.OperationDataList.Add(opDataNew);
                    }
                    _sampleList.Add(pgDataNew);
                }
                return 1;
            }

            int nIn = 0;
            foreach (ProgramGroupData pgData in pathGroupDataList)
            {
                ProgramGroupData pgDataNew = new ProgramGroupData();
                foreach (OperationData opData in pgData.OperationDataList)
                {
                    OperationData opDataNew = new OperationData();
                    for (int i = 0; i < opData.ToolPath.Count; i += step)
                    {
                        TargetInfo ti = opData.ToolPath[i].Clone();
                        // Every sampled target is set to Linear, unlike the full copy above, which
                        // keeps the original types.
                        ti.Type = e_MotionType.Linear;
                        opDataNew.ToolPath.Add(ti);
                        nIn++;
                    }
                    pgDataNew.OperationDataList.Add(opDataNew);
                }
                _sampleList.Add(pgDataNew);
            }

            // nIn counts the kept targets, so with step 5 the result is about 0.2.
            return (double)nIn / (double)totalSize;
        }

        /// <summary>
        /// Copies one level of children under each setting. TargetConfigSetting and its Config are
        /// rebuilt through their constructors, so later CopyFrom calls change these copies and not
        /// the caller's settings; robot config settings and tool data are assigned as they are.
        /// </summary>
        private void _clonePathConvertSettings(List<PathConvertSettings> settingsList)
        {
            _settingsList = new List<PathConvertSettings>();
            foreach (PathConvertSettings setting in settingsList)
            {
                PathConvertSettings settingNew = new PathConvertSettings();
                _settingsList.Add(settingNew);
                settingNew._targetConfigSettings = new TargetConfigSetting(setting._targetConfigSettings);
                settingNew._targetConfigSettings.Config = new RobotConfig(setting._targetConfigSettings.Config);
                settingNew._robotConfigSettings = setting._robotConfigSettings;
                settingNew.ToolData = setting.ToolData;

                foreach (PathConvertSettings childSetting in setting._childs)
                {
                    PathConvertSettings childSettingNew = new PathConvertSettings();
                    settingNew._childs.Add(childSettingNew);

                    childSettingNew._targetConfigSettings = new TargetConfigSetting(childSetting._targetConfigSettings);
                    childSettingNew._targetConfigSettings.Config = new RobotConfig(childSetting._targetConfigSettings.Config);
                    childSettingNew._robotConfigSettings = childSetting._robotConfigSettings;
                    childSettingNew.ToolData = childSetting.ToolData;
                }
            }
        }

        /// <summary>
        /// Pushes tcSetting into child settings by grouping type: for RobotGroup a child changes
        /// only if both it and its parent inherit, for ProgramGroup any inheriting child changes,
        /// and for Operation every child changes. Top-level settings are left alone.
        /// </summary>
        private void UpdateTargetConfigSetttings(TargetConfigSetting tcSetting)
        {
            foreach (PathConvertSettings setting in _settingsList)
            {
                bool bInherit = false;
                if ((_type == PathGroupType.RobotGroup && setting._targetConfigSettings.Inherit) || _type == PathGroupType.ProgramGroup)
                {
                    bInherit = true;
                }

                foreach (PathConvertSettings childSetting in setting._childs)
                {
                    if ((bInherit && childSetting._targetConfigSettings.Inherit) || _type == PathGroupType.Operation)
                    {
                        // The child's Inherit flag is saved and restored around CopyFrom, so the
                        // flag stays as it was whatever CopyFrom copies.
                        bool bChildInherit = childSetting._targetConfigSettings.Inherit;
                        childSetting._targetConfigSettings.CopyFrom(tcSetting);
                        childSetting._targetConfigSettings.Inherit = bChildInherit;
                    }
                }
            }
        }

        /// <summary>
        /// Converts only the first sampled target, using tcSetting with the robot config and tool
        /// data of the first child of the first settings entry, and returns the first resulting
        /// robot target; null when the sample has no target or the conversion yields no node.
        /// </summary>
        public RobotTarget ConvertFirstSample(TargetConfigSetting tcSetting)
        {
            if (_sampleList.Count > 0 && _sampleList[0].OperationDataList.Count > 0 && _sampleList[0].OperationDataList[0].ToolPath.Count > 0)
            {
                List<TargetInfo> firstInfo = new List<TargetInfo>();
                firstInfo.Add(_sampleList[0].OperationDataList[0].ToolPath[0]);

                PathConvertSettings conSettings = new PathConvertSettings(tcSetting, _settingsList[0]._childs[0]._robotConfigSettings, _settingsList[0]._childs[0].ToolData);
                List<RobotInstructionNode> nodeList;
                ConfigurationResult configResult = new ConfigurationResult();
                ConvertCalculator.ConvertTargetInfo2RobotPathNode(firstInfo, conSettings, out nodeList, ref configResult);

                if (nodeList.Count > 0)
                {
                    return nodeList[0].Target1;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts every sampled operation with its matching child settings and sums only the
        /// results of conversions that return 0, while each operation's RobotPath is replaced
        /// either way. If a conversion throws, the rest of the sample stays unconverted and the
        /// totals gathered so far are returned.
        /// </summary>
        ConfigurationResult ConvertSample()
        {
            ConfigurationResult sumConfigResult = new ConfigurationResult();
            try
            {
                int i = 0;
                foreach (ProgramGroupData pgData in _sampleList)
                {
                    PathConvertSettings pgSet = _settingsList[i++];
                    int j = 0;
                    foreach (OperationData opData in pgData.OperationDataList)
                    {
                        PathConvertSettings opSet = pgSet._childs[j++];
                        ConfigurationResult configResult = new ConfigurationResult();
                        List<RobotInstructionNode> nodeList = new List<RobotInstructionNode>();

                        if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(opData.ToolPath, opSet, out nodeList, ref configResult) == 0)
                        {
                            sumConfigResult.Merge(configResult);
                        }

                        opData.RobotPath = nodeList;
                    }
                }
            }
            catch (Exception)
            {
            }
            return sumConfigResult;
        }

        /// <summary>
        /// Fills 73 slots of reachability (data) and HasConfig counts (validCount), one per AngleZ:
        /// slots 0 to 35 hold 0 to 175 degrees, slots 36 to 72 hold -180 to 0 degrees. Example:
        /// slot 10 is 50 degrees and slot 46 is -130 degrees. AngleZ on tcSetting is left at 0
        /// afterwards, and with an empty sample every slot stays 0.
        /// </summary>
        public void CalculateData(TargetConfigSetting tcSetting, out double[] data, out int[] validCount)
        {
            int pointensity = 36;
            data = new double[pointensity * 2 + 1];
            validCount = new int[pointensity * 2 + 1];
            for (int i = 0; i < pointensity * 2; i++)
            {
                data[i] = 0;
                validCount[i] = 0;
            }

            if (_sampleList.Count > 0)
            {
                for (int i = 0; i < pointensity; i++)
                {
                    tcSetting.AxisSettings.AngleZ = i * STEP_ROTATION_DEGREE;
                    UpdateTargetConfigSetttings(tcSetting);

                    ConfigurationResult configResult = ConvertSample();
                    // Reachability is told whether the first robot target of the first sampled
                    // operation ended with a large joint change.
                    bool largeJCStatus = false;
                    if (_sampleList[0].OperationDataList.Count > 0 && _sampleList[0].OperationDataList[0].RobotTargets.Count > 0 && _sampleList[0].OperationDataList[0].RobotTargets[0].ErrorType == MotionErrorType.LargeJointChange)
                    {
                        largeJCStatus = true;
                    }
                    data[i] = configResult.Reachability(largeJCStatus);
                    validCount[i] = configResult.HasConfig;
                }

                // Runs 37 times, with i - pointensity going from -36 up to 0, so 0 degrees is
                // converted a second time into the last slot.
                for (int i = 0; i < pointensity + 1; i++)
                {
                    tcSetting.AxisSettings.AngleZ = (i - pointensity) * STEP_ROTATION_DEGREE;
                    UpdateTargetConfigSetttings(tcSetting);

                    ConfigurationResult configResult = ConvertSample();
                    bool largeJCStatus = false;
                    if (_sampleList[0].OperationDataList.Count > 0 && _sampleList[0].OperationDataList[0].RobotTargets.Count > 0 && _sampleList[0].OperationDataList[0].RobotTargets[0].ErrorType == MotionErrorType.LargeJointChange)
                    {
                        largeJCStatus = true;
                    }
                    data[pointensity + i] = configResult.Reachability(largeJCStatus);
                    validCount[pointensity + i] = configResult.HasConfig;
                }
            }
        }
    }
}
