/*
 * Builds the tree node for one CCCalibration and handles its popup commands. Create makes the node
 * and its children: a tool node, a work object node that is a TreeNodeCalibWobj when the active
 * task has that work object, and one node per point with millimetre coordinates. Describe gives
 * the multi-line summary used as the tooltip and in the editor's log line. Apply asks the
 * calibration to write its result into the active task, and Delete, after confirmation, removes
 * the calibration from the parent's collection and the node from the tree.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Node of one calibration. Its children show the tool, the work object and the points;
    /// its popup applies the result to the station or deletes the calibration.
    /// </summary>
    public class TreeNodeCalibration : TreeNodeCalib
    {
        /// <summary>
        /// Labels by point index; indexes past the last reuse the XY plane label.
        /// </summary>
        private static readonly string[] PointRoles = { "origin", "on X", "in XY plane" };

        public CCCalibration Calibration { get; set; }

        public TreeNodeCalibration(string name) : base(name)
        {
            ImageIndex = (int)NodeImageIndex.Calibration;
            SelectedImageIndex = ImageIndex;
            // Both handlers use Calibration, so it must be set before the popup is used, as Create
            // does.
            AddPopupButton("CalibrationApply", "Apply to Station", null, Apply_ExecuteCommand);
            AddPopupButton("CalibrationDelete", "Delete", null, Delete_ExecuteCommand);
        }

        /// <summary>
        /// Node for a calibration, with a child for the tool, the work object (a work object node
        /// when the active task has it) and each point.
        /// </summary>
        public static TreeNodeCalibration Create(CCCalibration calibration)
        {
            TreeNodeCalibration result = new TreeNodeCalibration(calibration.Name);
            result.Calibration = calibration;
            result.ToolTipText = Describe(calibration);

            // The suffixes mark the calibrated side: the fixed tool when the robot holds the work
            // object, else the fixed work object.
            string toolText = "Tool: " + calibration.ToolName + (calibration.RobotHoldWobj ? " (fixed, calibrated)" : " (robot held)");
            TreeNodeCalib toolNode = new TreeNodeCalib(toolText);
            toolNode.ImageIndex = (int)NodeImageIndex.Calibration;
            toolNode.SelectedImageIndex = toolNode.ImageIndex;
            result.Nodes.Add(toolNode);

            RsWorkObject wobj = FindWorkObject(calibration.WobjName);
            // A plain node is used when the active task lacks the work object; either way its Text
            // is replaced just below.
            TreeNodeCalib wobjNode = wobj != null ? new TreeNodeCalibWobj(wobj) : new TreeNodeCalib(calibration.WobjName);
            wobjNode.Text = "Work object: " + calibration.WobjName + (calibration.RobotHoldWobj ? " (robot held)" : " (fixed, calibrated)");
            wobjNode.ImageIndex = (int)NodeImageIndex.WorkObject;
            wobjNode.SelectedImageIndex = wobjNode.ImageIndex;
            result.Nodes.Add(wobjNode);

            for (int i = 0; i < calibration.Points.Count; i++)
            {
                double[] p = calibration.Points[i].Position;
                // Math.Min clamps the index; point 5 (i = 4) gets PointRoles[2].
                string role = PointRoles[System.Math.Min(i, PointRoles.Length - 1)];
                TreeNodeCalib pointNode = new TreeNodeCalib(string.Format(CultureInfo.InvariantCulture,
                    "P{0} ({1}): {2:0.00}, {3:0.00}, {4:0.00} mm", i + 1, role, p[0] * 1000, p[1] * 1000, p[2] * 1000));
                pointNode.ImageIndex = (int)NodeImageIndex.CalibPoint;
                pointNode.SelectedImageIndex = pointNode.ImageIndex;
                result.Nodes.Add(pointNode);
            }
            return result;
        }

        /// <summary>
        /// Kind, names, result and deviation, one per line.
        /// </summary>
        public static string Describe(CCCalibration calibration)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(calibration.RobotHoldWobj ? "Robot holds work object: fixed tool frame" : "Robot holds tool: work object user frame");
            sb.AppendLine("Tool: " + calibration.ToolName + ", work object: " + calibration.WobjName);
            // Result and MaxDeviation are printed only for a computed calibration. The first three
            // Result values are scaled by 1000 to millimetres, and the other four are printed
            // unscaled.
            if (calibration.IsComputed)
            {
                double[] r = calibration.Result;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Frame: [{0:0.###}, {1:0.###}, {2:0.###}] mm, [{3:0.######}, {4:0.######}, {5:0.######}, {6:0.######}]",
                    r[0] * 1000, r[1] * 1000, r[2] * 1000, r[3], r[4], r[5], r[6]));
                // Append, not AppendLine, so the text ends without a newline.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} points, max. deviation from the XY plane {1:0.###} mm", calibration.Points.Count, calibration.MaxDeviation * 1000));
            }
            else
            {
                sb.Append(calibration.Points.Count + " points, not computed");
            }
            return sb.ToString();
        }

        private static RsWorkObject FindWorkObject(string name)
        {
            Station station = Station.ActiveStation;
            // Null when there is no station or active task; otherwise RAHelper does the lookup.
            return station == null || station.ActiveTask == null ? null : RAHelper.GetWorkObject(station.ActiveTask, name);
        }

        private void Apply_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            Station station = Station.ActiveStation;
            string message;
            // With no active station a null task is passed to ApplyToStation; on failure its
            // message is shown in a warning box.
            if (Calibration.ApplyToStation(station != null ? station.ActiveTask : null, out message))
            {
                // The log names the side that was written: the tool when the robot holds the work
                // object, else the work object.
                Logger.AddMessage("Calibration " + Calibration.Name + " applied to " + (Calibration.RobotHoldWobj ? Calibration.ToolName : Calibration.WobjName) + ".");
            }
            else
            {
                MessageBox.Show(message, "Calibration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Delete_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // A node that is not under a collection node is still removed from the tree, but no
            // collection changes.
            TreeNodeCalibrationCollection parent = Parent as TreeNodeCalibrationCollection;
            if (MessageBox.Show("Delete calibration " + Calibration.Name + "?", "Calibration", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (parent != null && parent.CalibrationCollection != null)
            {
                parent.CalibrationCollection.Calibrations.Remove(Calibration);
            }
            // The node is removed after the collection, so the tree and the collection stay in
            // step.
            Remove();
        }
    }
}
