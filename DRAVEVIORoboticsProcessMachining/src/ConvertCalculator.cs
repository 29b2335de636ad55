/*
 * Runs target conversion and joint-solution passes for machining paths, each using a fresh
 * TargetConfiguration prepared from the PathConvertSettings. Conversion first brings each target's
 * matrix into the base work-object frame. A robot-held work object copies the matrix directly;
 * otherwise the translators from Mat2Wobj0Factory do it. The targets are then adjusted and the
 * path is solved into robot instruction nodes. The other methods rerun solutions on existing paths
 * or targets, or test wrist-center reachability. The integer-returning methods give 0 on success
 * and 2 when they catch an exception, so failures arrive as a return code rather than being
 * thrown.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using System.Diagnostics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Caculator for convert
    /// </summary>
    public static class ConvertCalculator
    {
        /// <summary>
        /// Fills lRobotPathNode with the solved path and result with the configuration outcome of
        /// the solve. It returns 0 on success and 2 on any exception.
        /// </summary>
        public static int ConvertTargetInfo2RobotPathNode(List<TargetInfo> lTargetInfo, PathConvertSettings settings,
            out List<RobotInstructionNode> lRobotPathNode, ref ConfigurationResult result)
        {
            // The list is created before anything can throw, so a caller still receives an empty
            // list when the method returns 2.
            lRobotPathNode = new List<RobotInstructionNode>();
            try
            {
                RsWorkObject wobj = settings._robotConfigSettings.WorkObject;
                if (wobj.RobotHold)
                {
                    foreach (var target in lTargetInfo)
                    {
                        target.MatInWobj0 = target.Mat;
                    }
                }
                else
                {
                    // Each translator gets the robot base frame and sees the whole list in Prepare
                    // before any per-target Translate call. Translators run one after another over
                    // the same targets.
                    var matTranslaters = Mat2Wobj0Factory.Create(settings);
                    foreach (var translater in matTranslaters)
                    {
                        translater.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                        translater.Prepare(lTargetInfo);
                        for (int i = 0; i < lTargetInfo.Count; i++)
                        {
                            translater.Translate(lTargetInfo[i], i);
                        }
                    }
                }

                List<TargetInfo> adjustedTargetInfo = TargetConfigCalculater.GetAdjustedTargetInfo(lTargetInfo, settings);
                // Targets on a robot-held work object use their base-frame matrix as the
                // active-frame matrix too.
                if (wobj.RobotHold)
                {
                    foreach (var target in adjustedTargetInfo)
                    {
                        target.MatInActiveWobj = target.MatInWobj0;
                    }
                }
                TargetConfiguration tgtConfig = new TargetConfiguration();
                // The path must be loaded with PrepareRobotPath and the solver set up with
                // PrepareCalculation before CalculatePath runs.
                tgtConfig.PrepareRobotPath(ref adjustedTargetInfo);
                tgtConfig.PrepareCalculation(settings);
                result = tgtConfig.CalculatePath();
                lRobotPathNode = tgtConfig.Path;
            }
            catch (Exception ex)
            {
                // The exception is logged and 2 is returned; result keeps whatever value the
                // caller passed in.
                RALogger.Error("Exception: CAM Convert " + ex.ToString());
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Rewrites the matrices, external-axis values and error type of existing targets in place
        /// from new matrices, solving each target on its own rather than as a path.
        /// </summary>
        public static int UpdateRobotPath(RobotTarget firstTargetInRobotPath, List<RobotTarget> targetList,
            List<Matrix4> matrices, PathConvertSettings settings)
        {
            try
            {
                List<TargetInfo> lTargetInfo = new List<TargetInfo>();
                // matrices must have at least targetList.Count entries; if it has fewer, the
                // indexing throws and the method returns 2.
                for (int i = 0; i < targetList.Count; i++)
                {
                    TargetInfo ti = new TargetInfo();
                    ti.Mat = matrices[i];
                    // The active-frame matrix starts equal to the input matrix before the
                    // translators run.
                    ti.MatInActiveWobj = ti.Mat;
                    lTargetInfo.Add(ti);
                }

                var matTranslaters = Mat2Wobj0Factory.Create(settings);
                foreach (var translater in matTranslaters)
                {
                    translater.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                    translater.Prepare(lTargetInfo);
                    for (int i = 0; i < lTargetInfo.Count; i++)
                    {
                        translater.Translate(lTargetInfo[i], i);
                    }
                }

                // Unlike conversion, there is no adjustment step here; the translated list is used
                // as it is.
                List<TargetInfo> adjustedTargetInfo = lTargetInfo;
                TargetConfiguration tgtConfig = new TargetConfiguration();
                tgtConfig.PrepareCalculation(settings);

                for (int i = 0; i < targetList.Count; i++)
                {
                    RobotTarget oldRobotTarget = targetList[i];

                    oldRobotTarget.Mat = adjustedTargetInfo[i].Mat;
                    oldRobotTarget.MatInWobj0 = adjustedTargetInfo[i].MatInWobj0;
                    oldRobotTarget.MatInActiveWobj = adjustedTargetInfo[i].MatInActiveWobj;
                    // The translated target's ExAxisValues must be at least as long as the
                    // existing target's array.
                    for (int j = 0; j < oldRobotTarget.ExAxisValues.Length; j++)
                    {
                        oldRobotTarget.ExAxisValues[j] = adjustedTargetInfo[i].ExAxisValues[j];
                    }
                    // Each target gets its own solution status; no path-level result is produced.
                    oldRobotTarget.ErrorType = tgtConfig.CalculateSolution(oldRobotTarget);
                }
            }
            catch (Exception ex)
            {
                // Targets before the failing one have already been rewritten, and the rest keep
                // their old values.
                Logger.AddMessage(new LogMessage(ex.ToString(), LogMessageSeverity.Warning));
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// Solves an existing list of instruction nodes again. An exception returns 2 without
        /// logging and leaves result unchanged.
        /// </summary>
        public static int RecalculateRobotPath(List<RobotInstructionNode> robotPath, PathConvertSettings settings, ref ConfigurationResult result)
        {
            try
            {
                TargetConfiguration tgtConfig = new TargetConfiguration();
                tgtConfig.PrepareCalculation(settings);
                result = tgtConfig.CalculatePath(robotPath);
            }
            catch (Exception)
            {
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// Recomputes simulation joint values on an existing path; errors are only logged, and the
        /// caller gets no status.
        /// </summary>
        public static void RecalculateSimJoints(List<RobotInstructionNode> robotPath, PathConvertSettings settings)
        {
            try
            {
                TargetConfiguration tgtConfig = new TargetConfiguration();
                tgtConfig.PrepareCalculation(settings);
                tgtConfig.CalculateSimJoints(robotPath);
            }
            catch (Exception ex)
            {

                Logger.AddMessage(ex.ToString());
            }

        }

        public static int CheckReachability(List<TargetInfo> lTargetInfo, PathConvertSettings settings)
        {
            try
            {
                TargetConfiguration tgtConfig = new TargetConfiguration();
                // The solver here is set up from individual station fields and the configuration
                // array, not from the whole settings object.
                tgtConfig.PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData, settings._robotConfigSettings.WorkObject,
                    settings._robotConfigSettings.ExAxisList, settings._targetConfigSettings.Config.config);
                foreach (var target in lTargetInfo)
                {
                    string msg = null;
                    Matrix4 mat = target.Mat;
                    TargetInfoHelper.MatMM2M(ref mat);//将单位从mm转化为m
                    // Each target's ErrorType is overwritten on every call: None when the position
                    // is reachable, otherwise OutOfReachPosition. If an exception occurs partway,
                    // the targets before it are already marked.
                    if (tgtConfig.KIN.ReachabilityToWristCenterPos(mat, ref msg))
                    {
                        target.ErrorType = MotionErrorType.None;
                    }
                    else
                    {
                        target.ErrorType = MotionErrorType.OutOfReachPosition;
                    }
                }
            }
            catch (Exception)
            {

                return 2;
            }
            return 0;
        }

        public static double SimTolerance = 0.001;
    }
}
