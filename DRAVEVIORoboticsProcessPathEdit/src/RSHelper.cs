/*
 * Converts the path editor's robot targets into station RsTarget objects and keeps the two in
 * step. CreateRsTarget builds a target, tags it with the kCreatedBy/kPathEditor attribute and
 * fills it through ResetRsTarget, which copies name, frame and external axes. GetRsTargetName
 * supplies the name both times. RemoveRsTargetsCreatedByPathEditor later finds targets by that
 * attribute. The remaining methods locate the main graphic view or log window, control and field
 * details, or read a control's KeyDown handlers through reflection.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
    using DRAVEVIO.Robotics.Process.Machining;

    public class RSHelper
    {
        /// <summary>
        /// Returns the control of the first window that is both a DocumentWindow and hosts a
        /// GraphicControl, or null when no window qualifies.
        /// </summary>
        public static GraphicControl GetMainGraphicControl()
        {
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w.Control is GraphicControl && w is DocumentWindow)
                {
                    return (GraphicControl)w.Control;
                }
            }

            return null;
        }

        /// <summary>
        /// Can be called again on an existing target to resync it. Name, work object, frame and six
        /// external axis values are all overwritten from robotTarget.
        /// </summary>
        public static void ResetRsTarget(RsTarget rsTarget, RobotTarget robotTarget, RsWorkObject workObj)
        {
            string name = GetRsTargetName(robotTarget);
            // Names longer than 32 characters keep only their first 32; a 40-character name loses
            // its last 8.
            if (name.Length > 32)
            {
                name = name.Substring(0, 32);
            }

            rsTarget.RobTarget.Name = name;
            // The RsTarget name is copied from the RobTarget after that name is set, so the two
            // always match.
            rsTarget.Name = rsTarget.RobTarget.Name;
            rsTarget.WorkObject = workObj;

            Matrix4 mat = robotTarget.MatInActiveWobj; // mat in WObj
            // The matrix is converted in place through the ref parameter before it is assigned, so
            // the frame receives the converted values.
            TargetInfoHelper.MatMM2M(ref mat);
            rsTarget.RobTarget.Frame.Matrix = mat;

            // external axis
            ExternalAxisValues axisVals = new ExternalAxisValues();
            // ExAxisValues must hold at least six entries; indices 0 to 5 map in order to Eax_a
            // through Eax_f.
            axisVals.Eax_a = robotTarget.ExAxisValues[0];
            axisVals.Eax_b = robotTarget.ExAxisValues[1];
            axisVals.Eax_c = robotTarget.ExAxisValues[2];
            axisVals.Eax_d = robotTarget.ExAxisValues[3];
            axisVals.Eax_e = robotTarget.ExAxisValues[4];
            axisVals.Eax_f = robotTarget.ExAxisValues[5];
            rsTarget.RobTarget.SetExternalAxes(axisVals, false);
        }

        /// <summary>
        /// CreateRsTarget writes this key/value pair, and RemoveRsTargetsCreatedByPathEditor
        /// deletes only targets carrying it.
        /// </summary>
        private const String kCreatedBy = "CreatedBy";
        private const String kPathEditor = "PathEditor";

        /// <summary>
        /// Example: a circular instruction with a null name and TargetInfoIndex 7 gives
        /// "Target_7_t2" for its Target2 and "Target_7_t1" otherwise. A non-circular one gives
        /// "Target_7". The result then goes through PathEdit.GetValidName(name, "_", 1).
        /// </summary>
        public static string GetRsTargetName(RobotTarget target)
        {
            string name = String.Empty;
            // Converted paths leave their instructions unnamed: those go by the target's index.
            string instructionName = target.Instruction.Name ?? "Target_" + target.TargetInfoIndex;

            if (target.Instruction.MotionType == MoveType.Circular)
            {
                if (target == target.Instruction.Target2)
                {
                    name = instructionName + "_t2";
                }
                else
                {
                    name = instructionName + "_t1";
                }
            }
            else
            {
                name = instructionName;
            }

            return PathEdit.GetValidName(name, "_", 1);
        }

        public static void RemoveRsTargetsCreatedByPathEditor()
        {
            // Matches are collected first and removed in a second loop, so the Targets collection
            // is not modified while it is being enumerated.
            List<RsTarget> rsTargets = new List<RsTarget>();
            String attr;
            foreach (RsTarget rsTarget in Station.ActiveStation.ActiveTask.Targets)
            {
                attr = String.Empty;
                // Targets without the attribute, or whose value differs from kPathEditor, stay in
                // the task.
                if (rsTarget.Attributes.TryGetValue<String>(kCreatedBy, out attr) && attr == kPathEditor)
                {
                    rsTargets.Add(rsTarget);
                }
            }

            foreach (RsTarget rsTarget in rsTargets)
            {
                Station.ActiveStation.ActiveTask.Targets.Remove(rsTarget);
            }
        }

        /// <summary>
        /// The name set on rt here is replaced by ResetRsTarget, which also applies truncation, the
        /// frame and the external axes. The attribute is added so later cleanup can find the
        /// target.
        /// </summary>
        public static RsTarget CreateRsTarget(RobotTarget robotTarget, RsWorkObject workObj)
        {
            RsRobTarget rt = new RsRobTarget();
            rt.Name = GetRsTargetName(robotTarget);

            RsTarget rsTarget = new RsTarget(workObj, rt);
            rsTarget.ShowName = true;
            rsTarget.Attributes.Add(kCreatedBy, kPathEditor); // modified by PathEditor tool's flag

            ResetRsTarget(rsTarget, robotTarget, workObj);

            return rsTarget;
        }

        // DO NOT USE THIS IN RELEASE BUILD
        public static void TraverseToolWindows()
        {
            // Logs the caption of every tool window up to the first one whose caption equals the
            // fixed string. That window's control tree is then dumped and the loop stops.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is ToolWindow)
                {
                    Logger.AddMessage("[tool window]: " + window.Caption);
                    if (window.Caption == "Joint jog: RTT_BOBIN_11_7")
                    {
                        TraverseControl(((Window)(window as ToolWindow)).Control, "  ");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Recurses depth-first; each level adds four spaces to the prefix, so nesting shows as
        /// indentation in the log.
        /// </summary>
        public static void TraverseControl(Control ctrl, string prefix)
        {
            Logger.AddMessage(String.Format("{0} text:{1}, type:{2}", prefix, ctrl.Text, ctrl.GetType().FullName));
            if (ctrl.HasChildren)
            {
                foreach (Control child in ctrl.Controls)
                {
                    TraverseControl(child, "    " + prefix);
                }
            }
        }

        // DO NOT USE THIS IN RELEASE BUILD
        public static void PrintObject(object obj)
        {
            // Lists instance fields, public and non-public, of the runtime type. Private fields
            // declared only in base classes are not returned by GetFields. A null obj throws at
            // GetType.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Logger.AddMessage("obj: " + obj.ToString());
            object val;
            foreach (FieldInfo fieldInfo in fields)
            {
                val = fieldInfo.GetValue(obj);
                Logger.AddMessage(String.Format("    {0} : {1} ({2})", fieldInfo.Name, val, val == null ? "null" : val.GetType().FullName));
            }
        }

        /// <summary>
        /// Reads Control's private static key "EventKeyDown" and the protected Events list
        /// inherited from Component. It returns the delegate stored under that key, which is null
        /// when no KeyDown handler is attached. This works only while those non-public members
        /// exist under these names.
        /// </summary>
        public static Delegate GetKeyDown(Control control)
        {
            System.Reflection.FieldInfo fieldInfo = typeof(Control).GetField("EventKeyDown", BindingFlags.Static | BindingFlags.NonPublic);
            object obj = fieldInfo.GetValue(null);
            PropertyInfo propertyInfo = typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
            System.ComponentModel.EventHandlerList eventHandlerList = (System.ComponentModel.EventHandlerList)propertyInfo.GetValue(control, null);
            return eventHandlerList[obj];
        }
    }
}
