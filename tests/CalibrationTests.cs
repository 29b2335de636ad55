/*
 * Drives the calibration tool windows as a user would, through ribbon clicks and the editor's
 * private controls, which are reached by reflection. Each calibration jogs the station robot by
 * inverse kinematics so that a pointer touches three points of a known frame, records them, and
 * creates a calibration whose result must match that frame. The tests then check the explorer
 * tree, the module files exported into the controller's HOME folder, and that calibrations survive
 * saving and reloading the station. The helpers share one host Form, which OpenEditor empties and
 * refills so that only the current editor is shown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class CalibrationTests
    {
        [Fact]
        public void CalibrationsOfBothKindsMadeInTheEditorShowInTheExplorerAndExportAsModules()
        {
            using (var s = new AddInSession())
            using (var window = new Form())
            {
                RsTask task = s.Station.ActiveTask;
                var fixture = (RsWorkObject)task.DataDeclarations["wobjFixture"];
                var fixedTool = (RsToolData)task.DataDeclarations["tFixed"];
                var gripper = (RsWorkObject)task.DataDeclarations["wobjGripper"];

                // Robot holds tMill: its TCP touches wobjFixture's origin, X axis and XY plane.
                CreateCalibEditor editor = OpenEditor(window, false);
                Assert.Equal(new[] { "tool0", "tMill" }, Items(editor, "_comboTool"));
                Assert.Equal(new[] { "wobjFixture" }, Items(editor, "_comboWobj"));
                Choose(editor, "tMill", "wobjFixture");
                Touch(editor, task, ((RsToolData)task.DataDeclarations["tMill"]).Frame.Matrix, fixture.UserFrame.GlobalMatrix, true);
                Get<Button>(editor, "_buttonCreate").PerformClick();

                // Robot holds wobjGripper: its origin touches the fixed tool tFixed.
                editor = OpenEditor(window, true);
                Assert.Equal(new[] { "tFixed" }, Items(editor, "_comboTool"));
                Assert.Equal(new[] { "wobjGripper" }, Items(editor, "_comboWobj"));
                // Here the pointer is the work object's whole frame on the flange, its user frame
                // times its object frame, and the target is the fixed tool's global frame.
                Touch(editor, task, gripper.UserFrame.Matrix * gripper.ObjectFrame.Matrix, fixedTool.Frame.GlobalMatrix);
                Get<Button>(editor, "_buttonCreate").PerformClick();

                var calibrations = s.RobotGroup.Property.CalibrationCollection.Calibrations;
                Assert.Equal(new[] { "Calib_1", "Calib_2" }, calibrations.Select(c => c.Name));
                // The solved frames come from recorded joint positions, so they are compared with
                // the expected frames within a tolerance of 1e-5.
                Assert.True(CCCalibration.ToMatrix(calibrations[0].Result).AlmostEquals(fixture.UserFrame.GlobalMatrix, 1e-5));
                Assert.True(CCCalibration.ToMatrix(calibrations[1].Result).AlmostEquals(fixedTool.Frame.GlobalMatrix, 1e-5));

                AddInSession.Click("BtnCalibrationExpolorer");
                var explorer = (CalibrationExplorer)ToolWindowManager.SearchToolWindow("CalibrationExplorer").Control;
                TreeNode root = explorer.Tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Calib_1", "Calib_2" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The second calibration's second child line names the work object and marks the
                // robot-held mode.
                Assert.Equal("Work object: wobjGripper (robot held)", root.Nodes[1].Nodes[1].Text);

                UIItems.Instance.Generator.SetCNCFileName("part-1");   // as the CNC import names the module
                string folder = ExportFolder(s);
                // The module name part-1 must appear as Main_part_1 in the folder path, with the
                // hyphen turned into an underscore and Main_ put in front.
                Assert.EndsWith(Path.Combine("HOME", "Main_part_1"), folder);
                // Deleting the folder first means the file list below shows only what this export
                // wrote.
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                string text = Export();
                Assert.StartsWith("Export successfully done!", text);
                Assert.Equal(new[] { "Calib_1.mod", "Calib_2.mod" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
                string first = File.ReadAllText(Path.Combine(folder, "Calib_1.mod"));
                string second = File.ReadAllText(Path.Combine(folder, "Calib_2.mod"));
                Assert.StartsWith("MODULE Calib_1", first);
                // The calibrated frames must be written into the modules as position and
                // quaternion; AssertPose allows 0.01 on positions and 1e-5 on quaternion parts.
                AssertPose(Declared(first, "wobjdata wobjFixture:=[FALSE,TRUE,\"\","), 1300, 200, 600, Math.Sqrt(0.5), 0, 0, Math.Sqrt(0.5));
                AssertPose(Declared(second, "tooldata tFixed:=[FALSE,"), 1200, -300, 700, Math.Sqrt(0.5), 0, 0, -Math.Sqrt(0.5));
                // The robot-held work object's declaration must appear word for word in the second
                // module.
                Assert.Contains("PERS wobjdata wobjGripper:=[TRUE,TRUE,\"\",[[0,0,150],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];", second);
            }
        }

        [Fact]
        public void ExportWithoutCalibrationsReportsThatAndWritesNothing()
        {
            using (var s = new AddInSession())
            {
                UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName = null;   // no CNC file imported yet
                string folder = ExportFolder(s);
                // Files already in the folder are captured first, so the check below shows the
                // failed export neither added nor removed any.
                string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
                string text = Export();
                Assert.StartsWith("Export Failed: " + Environment.NewLine + "\tThere is no calibration to export.", text);
                Assert.Equal(before, Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0]);
            }
        }

        [Fact]
        public void CalibrationsAreSavedWithTheStationAndLoadedBack()
        {
            using (var s = new AddInSession())
            using (var window = new Form())
            {
                RsTask task = s.Station.ActiveTask;
                CreateCalibEditor editor = OpenEditor(window, false);
                Choose(editor, "tMill", "wobjFixture");
                Touch(editor, task, ((RsToolData)task.DataDeclarations["tMill"]).Frame.Matrix, ((RsWorkObject)task.DataDeclarations["wobjFixture"]).UserFrame.GlobalMatrix, true);
                Get<Button>(editor, "_buttonCreate").PerformClick();
                CCCalibration made = s.RobotGroup.Property.CalibrationCollection.Calibrations.Single();

                // After the save, clearing the main data instance drops the in-memory
                // calibrations, as the empty check confirms, so whatever OnLoad brings back must
                // come from the saved station.
                AddInSession.Click("FileSave");
                CAMConvertMainDatas.Instance = null;
                Assert.Empty(s.RobotGroup.Property.CalibrationCollection.Calibrations);
                new StationSerializer().OnLoad();

                CCCalibration back = s.RobotGroup.Property.CalibrationCollection.Calibrations.Single();
                // Name, tool, work object, holding mode and computed flag are compared as one
                // array, so a mismatch shows all five together.
                Assert.Equal(new object[] { "Calib_1", "tMill", "wobjFixture", false, true }, new object[] { back.Name, back.ToolName, back.WobjName, back.RobotHoldWobj, back.IsComputed });
                Assert.Equal(made.Result, back.Result);
                Assert.Equal(made.Points.Select(p => p.Position), back.Points.Select(p => p.Position));
                // Joint values are compared only for the third recorded point.
                Assert.Equal(made.Points[2].JointValues, back.Points[2].JointValues);
            }
        }

        /// Clicks a create button and shows the editor of its tool window, as the host shows it.
        static CreateCalibEditor OpenEditor(Form window, bool robotHoldWobj)
        {
            // The shared Form is hidden and emptied first, so an editor left from an earlier call
            // is removed before the new one is docked.
            window.Hide();
            window.Controls.Clear();
            AddInSession.Click(robotHoldWobj ? "BtnCalibrationRobotHoldWobj" : "BtnCalibrationRobotHoldTool");
            var editor = (CreateCalibEditor)ToolWindowManager.SearchToolWindow(robotHoldWobj ? "CalibrationCreateEditorIdRobotHoldWobj" : "CalibrationCreateEditorIdRobotHoldTool").Control;
            editor.Dock = DockStyle.Fill;
            window.Controls.Add(editor);
            window.Show();
            // DoEvents lets the newly shown window process its pending messages before the caller
            // reads the editor's combos.
            Application.DoEvents();
            return editor;
        }

        static void Choose(CreateCalibEditor editor, string tool, string wobj)
        {
            ComboBox combo = Get<ComboBox>(editor, "_comboTool");
            // Single throws when no item, or more than one item, has the given text, which fails
            // the test at once.
            combo.SelectedItem = combo.Items.Cast<object>().Single(i => i.ToString() == tool);
            combo = Get<ComboBox>(editor, "_comboWobj");
            combo.SelectedItem = combo.Items.Cast<object>().Single(i => i.ToString() == wobj);
        }

        /// Jogs the robot so that its pointer (given on the flange) touches the frame's origin, a
        /// point on its X axis and a point in its XY plane, pointing down, and records each. The
        /// pointer's z runs out of its tip, or up from the tip to the spindle when zUp (tMill).
        static void Touch(CreateCalibEditor editor, RsTask task, Matrix4 pointerOnFlange, Matrix4 frame, bool zUp = false)
        {
            Mechanism robot = task.Mechanism;
            // The three touched points in the frame's own coordinates: its origin, 0.1 along X,
            // and (0.03, 0.08) in the XY plane.
            foreach (Vector3 local in new[] { Vector3.ZeroVector, new Vector3(0.1, 0, 0), new Vector3(0.03, 0.08, 0) })
            {
                // Each point is taken to global coordinates by the frame and given a half turn
                // about Y so that the pointer faces down, or no turn when zUp; the inverse of the
                // robot's global transform then expresses it relative to the robot.
                Matrix4 target = robot.Transform.GlobalMatrix.Inverse() * new Matrix4(frame.MultiplyPoint(local), new Vector3(0, zUp ? 0 : Math.PI, 0));
                double[] joints;
                // An unreachable point fails the test here, before any joint values are set.
                Assert.True(robot.CalculateInverseKinematics(target, pointerOnFlange, false, out joints));
                robot.SetJointValues(joints, true);
                // Each Record click follows one jog, so the editor receives one point per touched
                // position, three in all.
                Get<Button>(editor, "_buttonRecord").PerformClick();
            }
        }

        static string ExportFolder(AddInSession s)
        {
            // A null module name, before any CNC import, makes HOME itself the folder, since an
            // empty last part adds nothing to the path.
            return Path.Combine(s.Station.Irc5Controllers[0].SystemPath, "HOME", UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName ?? "");
        }

        /// Clicks Export and reads then closes the result dialog.
        static string Export()
        {
            string text = null;
            // A WinForms timer ticks on the UI thread while the result dialog's message loop runs,
            // so it can read and close the dialog that the click below opens; it stops once it has
            // found the dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                CalibrationExportResult form = Application.OpenForms.OfType<CalibrationExportResult>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                text = Get<RichTextBox>(form, "_textBox").Text;
                form.Close();
            };
            timer.Start();
            AddInSession.Click("BtnCalibrationExport");
            // The text stays null if no result dialog opened before the click returned.
            timer.Dispose();
            return text;
        }

        /// The pose [[x,y,z],[q1,q2,q3,q4]] right after the text.
        static double[] Declared(string module, string start)
        {
            // Captures the two bracketed lists after the escaped start text: the position in group
            // 1 and the quaternion in group 2, each a comma-separated run without brackets.
            Match m = Regex.Match(module, Regex.Escape(start) + @"\[\[([^\]]*)\],\[([^\]]*)\]\]");
            Assert.True(m.Success, module);
            // Joined, the two groups give seven numbers, x, y, z, q1 to q4, parsed with the
            // invariant culture so that a decimal point reads the same on every machine.
            return (m.Groups[1].Value + "," + m.Groups[2].Value).Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        static void AssertPose(double[] pose, params double[] expected)
        {
            // The sign is taken from the first quaternion part: if the written and expected q1
            // differ in sign, every expected quaternion part is negated; a zero q1 keeps the sign
            // at 1.
            double sign = pose[3] * expected[3] < 0 ? -1 : 1;   // q and -q are the same rotation
            for (int i = 0; i < 7; i++)
                Assert.Equal(i < 3 ? expected[i] : sign * expected[i], pose[i], i < 3 ? 0.01 : 1e-5);
        }

        static string[] Items(CreateCalibEditor editor, string combo)
        {
            return Get<ComboBox>(editor, combo).Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// Walks up the base types until one declares the private instance field, because GetField
        /// does not return private fields declared on a base class; a name that no type declares
        /// runs past object and throws.
        /// </summary>
        static T Get<T>(Control owner, string field) where T : Control
        {
            System.Type type = owner.GetType();
            while (type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
