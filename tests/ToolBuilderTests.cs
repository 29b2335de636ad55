/*
 * Exercises the tool builder window: cutters are created, mounted on a tool's frame and deleted,
 * then the station is saved, the add-in deactivated and reactivated, and the cutter must come back
 * with the same data. AttachSpindle builds the tool mechanism that offers the frame to mount on,
 * and OpenToolBuilder docks the window's control in a form that is reused. The smaller helpers
 * drive the control's private fields by reflection. Answer arms a timer that clicks a message box
 * button, so it must be called before the click that opens the box.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    /// <summary>
    /// Shares the xUnit collection with the station setup tests, so these tests never run in
    /// parallel with them.
    /// </summary>
    [Collection("station")]
    public class ToolBuilderTests
    {
        [Fact]
        public void CuttersMadeMountedAndDeletedInTheControlOutlastSaveAndReactivation()
        {
            using (var s = new AddInSession())
            using (var window = new Form())
            {
                Mechanism tool = AttachSpindle(s.Station);
                ToolBuilderCtrl ctrl = OpenToolBuilder(window);
                // Mount frames are listed as mechanism, part and frame names joined by commas.
                Assert.Equal(new object[] { "MillTool,Spindle,Nose" }, Get<ComboBox>(ctrl, "_comboFrame").Items.Cast<object>());

                Create(ctrl, 10, 60, true, Color.Red);
                Create(ctrl, 6, 40, false, Color.Blue);
                RsTask task = s.Station.ActiveTask;
                RsToolData kept = ToolData(task, "tTool10_60");
                RsToolData other = ToolData(task, "tTool6_40");
                Frame nose = tool.GraphicComponents[0].Frames[0];
                // The new tool data sits at the nose frame moved 0.06 along Z, the 60 length
                // scaled by 1/1000.
                Assert.True(kept.Frame.GlobalMatrix.Translation.AlmostEquals((nose.Transform.GlobalMatrix * new Matrix4(new Vector3(0, 0, 0.06))).Translation));
                Assert.Equal(8, kept.LoadData.Mass, 9);   // the load of the tool it is mounted on (tMill)

                Select(ctrl, "Tool10_60");
                Get<Button>(ctrl, "_buttonMount").PerformClick();
                // Mounting adds the cutter as the tool's only additional component, placed at the
                // nose.
                Cutter mounted = (Cutter)tool.AdditionalComponents.Single();
                Assert.Equal("Tool10_60", mounted.Name);
                Assert.True(mounted.Transform.GlobalMatrix.Translation.AlmostEquals(nose.Transform.GlobalMatrix.Translation));

                // The program tool is the cutter about to go: RobotGroup is told and falls back.
                s.RobotGroup.GetConvertSettings()._robotConfigSettings.BaseTooling = other;
                Select(ctrl, "Tool6_40");
                Get<Button>(ctrl, "_buttonDelete").PerformClick();
                Assert.Null(ToolData(task, "tTool6_40"));
                // Deleting the cutter behind the program tool leaves BaseTooling on a different
                // tool data.
                Assert.NotSame(other, s.RobotGroup.GetConvertSettings()._robotConfigSettings.BaseTooling);
                // Deleting an unmounted cutter leaves the mounted one in place.
                Assert.Same(mounted, tool.AdditionalComponents.Single());
                Assert.Equal(new[] { "Tool10_60" }, Items(ctrl));

                AddInSession.Click("FileSave");
                // Saving writes the library into a task attribute that begins with the cutter's
                // name and a semicolon.
                Assert.StartsWith("Tool10_60;", (string)task.Attributes["__CAM_cutlib"]);
                Assert.DoesNotContain("Tool6_40", (string)task.Attributes["__CAM_cutlib"]);

                // The timer must be armed first, because the click that follows blocks on the
                // modal box until it is answered.
                Answer("No");
                AddInSession.Click("DeactivatePowerPac");
                // Deactivation takes the mounted cutter off the tool.
                Assert.Empty(tool.AdditionalComponents);
                s.Reactivate();
                ctrl = OpenToolBuilder(window);

                Cutter back = CutterLib.Instance.CutterList.Single();
                // Reactivation rebuilds the library from the saved attribute; the radius of 5.0 is
                // half of the diameter of 10.
                Assert.Equal(new object[] { "Tool10_60", 5.0, 60.0, true, Color.Red.ToArgb(), "MillTool,Spindle,Nose" },
                    new object[] { back.Name, back.Radius, back.Length, back.BallTip, back.Color.ToArgb(), back.MountInfo.Infor });
                Assert.Equal(new[] { "Tool10_60" }, Items(ctrl));
                Select(ctrl, "Tool10_60");
                Get<Button>(ctrl, "_buttonMount").PerformClick();
                Assert.Equal("Tool10_60", tool.AdditionalComponents.Single().Name);
                // Mounting again reuses the existing tool data object rather than making another
                // one.
                Assert.Same(kept, ToolData(task, "tTool10_60"));

                // Its tooldata deleted in the station, Mount makes it again from the tool it hangs on.
                task.DataDeclarations.Remove(kept);
                Get<Button>(ctrl, "_buttonMount").PerformClick();
                // The rebuilt tool data takes the 8 mass from tMill again.
                Assert.Equal(8, ToolData(task, "tTool10_60").LoadData.Mass, 9);
            }
        }

        [Fact]
        public void AToolWithoutToolDataLeavesTheFramesOfTheOtherToolsToMountOn()
        {
            using (var s = new AddInSession())
            using (var window = new Form())
            {
                // The gripper has a frame but no ToolDataInfos, and is attached to the flange
                // before the spindle.
                var gripper = new Mechanism("Gripper", MechanismType.Tool, null, null);
                var jaw = new Part { Name = "Jaw" };
                jaw.Frames.Add(new Frame { Name = "Grip" });
                gripper.GraphicComponents.Add(jaw);
                s.Station.GraphicComponents.Add(gripper);
                s.Station.ActiveTask.Mechanism.GetFlanges()[0].Attach(gripper, true);
                AttachSpindle(s.Station);

                ToolBuilderCtrl ctrl = OpenToolBuilder(window);
                Assert.Contains("MillTool,Spindle,Nose", Get<ComboBox>(ctrl, "_comboFrame").Items.Cast<object>());
            }
        }

        /// A tool as the user brings it in: a tool mechanism with a spindle part whose frame is the
        /// cutter mount, carrying the task's tMill, attached to the robot's flange.
        internal static Mechanism AttachSpindle(Station station)
        {
            var tool = new Mechanism("MillTool", MechanismType.Tool, null, null);
            var spindle = new Part { Name = "Spindle" };
            var nose = new Frame { Name = "Nose" };
            // The nose sits 0.2 along Z in the spindle, and tMill's frame sits 0.25 along Z on the
            // tool.
            nose.Transform.Matrix = new Matrix4(new Vector3(0, 0, 0.2));
            spindle.Frames.Add(nose);
            tool.GraphicComponents.Add(spindle);
            tool.ToolDataInfos.Add(new ToolDataInfo("tMill", new Matrix4(new Vector3(0, 0, 0.25))));
            station.GraphicComponents.Add(tool);
            station.ActiveTask.Mechanism.GetFlanges()[0].Attach(tool, true);
            return tool;
        }

        /// Clicks Tool builder and shows its tool window's control, as the host shows a tool window.
        static ToolBuilderCtrl OpenToolBuilder(Form window)
        {
            // The same form is reused across reactivation, so the old control is removed before
            // the new one is docked.
            window.Hide();
            window.Controls.Clear();
            AddInSession.Click(MainClass.BTN_TOOLBUILDER_ID);
            var ctrl = (ToolBuilderCtrl)ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLBUILDER_ID).Control;
            ctrl.Dock = DockStyle.Fill;
            window.Controls.Add(ctrl);
            window.Show();
            // Processes queued messages so that handle creation and load handling finish before
            // the test reads the control.
            Application.DoEvents();
            return ctrl;
        }

        static void Create(ToolBuilderCtrl ctrl, decimal diameter, decimal length, bool ballTip, Color color)
        {
            Get<NumericUpDown>(ctrl, "_numericUpDownDiameter").Value = diameter;
            Get<NumericUpDown>(ctrl, "_numericUpDownLength").Value = length;
            Get<CheckBox>(ctrl, "_checkBoxBalltip").Checked = ballTip;
            Get<Button>(ctrl, "_buttonColor").BackColor = color;
            Get<Button>(ctrl, "_buttonCreate").PerformClick();
        }

        static void Select(ToolBuilderCtrl ctrl, string cutter)
        {
            ListView list = Get<ListView>(ctrl, "_listViewCutter");
            // Clears the selection first so that only the named cutter is selected; Single throws
            // if the name is not in the list.
            list.SelectedItems.Clear();
            list.Items.Cast<ListViewItem>().Single(i => i.Text == cutter).Selected = true;
            Application.DoEvents();
        }

        static string[] Items(ToolBuilderCtrl ctrl)
        {
            return Get<ListView>(ctrl, "_listViewCutter").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        static RsToolData ToolData(RsTask task, string name)
        {
            // SingleOrDefault gives null when no tool data has that name, which the deletion check
            // relies on.
            return task.FindDataDeclarationsByType(typeof(RsToolData)).Cast<RsToolData>().SingleOrDefault(t => t.Name == name);
        }

        static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// Clicks the button with this text on the next message box that opens.
        internal static void Answer(string button)
        {
            // A WinForms timer ticks on the UI thread, so it still fires while a modal box runs
            // its own message loop; it keeps polling every 50 ms until a matching button appears.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                // Takes a snapshot of the open forms; matching ignores the ampersand of mnemonics,
                // so the text No also matches &No.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Button b = All(form).OfType<Button>().FirstOrDefault(c => c.Text.Replace("&", "") == button);
                    if (b != null)
                    {
                        timer.Stop();
                        b.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Lists every descendant depth-first, each control before its own children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }
    }
}
