using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Test;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using Xunit;
using App = DRAVEVIO.Robotics.Process.App.Resources;

namespace CAMConverter.Tests
{
    /// Deactivation, the add-in's data saved with the station and restored on the next activation,
    /// and the browser tree's context menus.
    [Collection("station")]
    public class SaveDeactivateTests
    {
        // G54 and G55 start a program each, every G0 approach an operation: two programs of two
        // operations, placed by the work offsets below (mm in wobj0). With tool0 (no tool mapped)
        // the conversion finds no joint solution: the robot paths keep their targets and errors.
        const string GCode = "G90 G17 G71\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\nG0 X0 Y50 Z50\nG1 Z0\nX100\n"
            + "G55 G0 X0 Y0 Z50\nG1 Z0 F300\nX100\nG0 X0 Y50 Z50\nG1 Z0\nX100\n";

        /// Programs set up as CAMConvert's Test/TestHelper does: the CNC code parsed by GCodeParser with the
        /// rule library the add-in builds in code, added with RobotGroup.AddList, converted.
        static void ImportAndConvert(AddInSession s)
        {
            string dir = Path.Combine(Path.GetTempPath(), "camsave_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var library = typeof(GcodeRuleLibraryBuilder).GetMethod("CreateHardCodeTemplate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Read from dir + "\" + file (GcodeRuleLibraryBuilder.BuildInitLibrary) or dir/file.
            foreach (string path in new[] { Path.Combine(dir, "rules.xml"), dir + "\\rules.xml" })
            {
                using (var writer = new StreamWriter(path))
                    new XmlSerializer(typeof(GcodeRuleLibrary)).Serialize(writer, library);
            }
            var parser = new GCodeParser();
            parser.UpdateCNCRuleLibrary(dir, "rules.xml", false);
            parser.SetSubCoordSys(0, new[] { 1000.0, 0, 400 });
            parser.SetSubCoordSys(1, new[] { 1000.0, 200, 400 });
            OperationData.MergeOperationEnabled = false;
            string file = Path.Combine(dir, "part.nc");
            File.WriteAllText(file, GCode);
            var data = new RobotGroupData();
            Assert.True(parser.ParseSingleFile(file, data));
            OperationData.MergeOperationEnabled = UICAMConverterSettings.Instance.Options.MergeOperationEnabled;
            foreach (ProgramGroupData pg in data.PathCollectionList)
                pg.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pg.CutterTag);
            s.RobotGroup.AddList(data);
            s.RobotGroup.EnsureEmptyConvertSettings();
            TestHelper.ConvertWithDefaultSetting(s.RobotGroup.RgData);
            MainClass.Browser.UpdateTree();
        }

        public static readonly List<string> Messages = new List<string>();

        /// Runs act while a timer answers every message box with the button captioned answer;
        /// their texts go to Messages.
        static void Answer(string answer, Action act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick();
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
            }
        }

        static void Deactivate(string answer)
        {
            Messages.Clear();
            Answer(answer, () => AddInSession.Click("DeactivatePowerPac"));
        }

        static string Attribute(AddInSession s, string key)
        {
            return s.Station.ActiveTask.Attributes.ContainsAttributeKey(key) ? s.Station.ActiveTask.Attributes[key] as string : null;
        }

        // What the round trip must keep: names, tool path targets and robot path nodes.
        static List<string> Snapshot(AddInSession s)
        {
            var lines = new List<string>();
            foreach (ProgramGroup pg in s.RobotGroup.Programlist)
            {
                lines.Add(pg.Name + " " + pg.programdata.ProgName + " " + pg.programdata.ToolData.Name);
                foreach (Operation op in pg.Operationlist)
                {
                    lines.Add(op.Name + " " + op.theOperationData.OperationName + " " + op.ToolPath.Status + " " + op.Robotpath.Status);
                    lines.AddRange(op.GetToolPath().Select(t => t.Type + " " + t.Mat.Translation.x + " " + t.Mat.Translation.y + " " + t.Mat.Translation.z));
                    lines.AddRange(op.GetRobotPath().Select(n => n.Target1.ErrorType + " " + n.Target1.MatInWobj0.Translation.x + " " + n.Target1.MatInWobj0.Translation.z + " " + n.SpeedName + " " + string.Join(",", n.Target1.Joints ?? new float[0])));
                }
            }
            return lines;
        }

        [Fact]
        public void SavedProgramsAndSettingsComeBackWhenTheAddInIsActivatedAgain()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                CCOptions options = UICAMConverterSettings.Instance.Options;
                double tolerance = options.SimTolerance;
                options.SimTolerance = 0.25;
                List<string> before = Snapshot(s);
                Assert.Equal(4, s.RobotGroup.Programlist.Sum(p => p.Operationlist.Count));

                Deactivate("Yes");

                Assert.Equal(new[] { DRAVEVIO.Robotics.CAMConvert.Resources.YouHaveUnsavedChangesInStation }, Messages);
                Assert.Contains(Logger.Messages, m => m.Text == "Host command: FileSave");
                Assert.NotEmpty(Attribute(s, "__CAM_data"));
                Assert.NotEmpty(Attribute(s, "__CAM_config"));
                Assert.Equal("6.03.01", Attribute(s, "__RA__CAMConverter"));
                options.SimTolerance = 9;

                s.Reactivate();

                Assert.Equal(before, Snapshot(s));
                Assert.Equal(0.25, UICAMConverterSettings.Instance.Options.SimTolerance);
                UICAMConverterSettings.Instance.Options.SimTolerance = tolerance;
                // One save runs the add-in's saving once, however often it was activated.
                int saving = Logger.Messages.Count(m => m.Text == "OnProjectSaving");
                AddInSession.Click("FileSave");
                Assert.Equal(saving + 1, Logger.Messages.Count(m => m.Text == "OnProjectSaving"));
            }
        }

        [Fact]
        public void DeactivationAsksToSaveReleasesTheLicenceHidesTheWindowsAndClearsThePreviews()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                MainClass.Browser.ShowToolPath();
                Assert.NotEqual(0, s.Station.TemporaryGraphics.Count);
                ToolWindow browser = ToolWindowManager.SearchToolWindow(MainClass.THIS_ADDIN_ID);
                Assert.True(browser.Visible);

                Deactivate("No");

                Assert.Equal(new[] { DRAVEVIO.Robotics.CAMConvert.Resources.YouHaveUnsavedChangesInStation }, Messages);
                Assert.Null(Attribute(s, "__CAM_data"));
                Assert.DoesNotContain(s.Main, s.Host.ActiveAddIns);
                Assert.Contains(Logger.Messages, m => m.Text == "LicenseRelease: Machining_PowerPac");
                Assert.False(browser.Visible);
                Assert.Equal(0, s.Station.TemporaryGraphics.Count);

                // Nothing was saved; closing the station deactivates without asking.
                s.Reactivate();
                Assert.Empty(s.RobotGroup.Programlist);
                Messages.Clear();
                Answer("Yes", () => s.Station.Close());
                Assert.Empty(Messages);
                Assert.DoesNotContain(s.Main, s.Host.ActiveAddIns);
            }
        }

        static TreeView Tree()
        {
            return MainClass.Browser.Controls.OfType<TreeView>().Single();
        }

        static List<TreeNode> Nodes<T>(TreeNode parent)
        {
            return parent.Nodes.Cast<TreeNode>().Where(n => n is T).ToList();
        }

        /// Right-clicks the node as the mouse does (ProgBrowser._tree_MouseDown → TreeNodeCAM.Popup)
        /// and returns the context menu shown.
        static ContextMenuStrip RightClick(TreeNode node)
        {
            TreeView tree = node.TreeView;
            Rectangle b = node.Bounds;
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, b.X + b.Width / 2, b.Y + b.Height / 2, 0) });
            Assert.Same(node, tree.SelectedNode);
            var popup = typeof(TreeNodeCAM).GetField("_popup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
            return (ContextMenuStrip)typeof(CommandBarPopup).GetField("_menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
        }

        static void Choose(ContextMenuStrip menu, string caption)
        {
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == caption).PerformClick();
            menu.Close();
        }

        [Fact]
        public void TreeMenusMoveAProgramDownAndDeleteAnOperationAndAProgramAndTheOrderIsSaved()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                TreeNode robot = Tree().Nodes[0];
                ContextMenuStrip menu = RightClick(robot);
                var robotCommands = new[] { App.BTN_SHOWTOOLPATH_CAP, App.BTN_DELETEALLPROGRAM_CAP, App.BTN_HIDE_PATH_PREVIEW_ID }
                    .Concat(new[] { "BtnCncCode", "BtnCadModel", "BtnEditCollisionSet", "BtnExport" }.Select(id => CommandBarButton.FromID(id).Caption));
                Assert.Equal(robotCommands, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                menu.Close();

                ProgramGroup first = s.RobotGroup.Programlist[0], second = s.RobotGroup.Programlist[1];
                menu = RightClick(Nodes<TreeNodeProgramGroup>(robot)[0]);
                Assert.Equal(new[] { App.MoveUp, App.MoveDown, App.BTN_SHOWTOOLPATH_CAP, App.CONTEXT_MENU_EDIT_PATH, App.Simulate, App.BTN_CONVERT_GROUP_CAP, "Reinterpolation", App.Delete },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { false, true }, menu.Items.Cast<ToolStripItem>().Take(2).Select(i => i.Enabled));
                Choose(menu, App.MoveDown);
                Assert.Equal(new[] { second, first }, s.RobotGroup.Programlist);
                Assert.Equal(new[] { second.programdata, first.programdata }, s.RobotGroup.RgData.PathCollectionList);
                Assert.Equal(new[] { second.Name, first.Name }, Nodes<TreeNodeProgramGroup>(robot).Select(n => n.Text));

                TreeNode program = Nodes<TreeNodeProgramGroup>(robot)[1];
                menu = RightClick(Nodes<TreeNodeOperationGroup>(program)[0]);
                Assert.Equal(new[] { App.BTN_SHOWTOOLPATH_CAP, App.CONTEXT_MENU_EDIT_PATH, App.Delete }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Messages.Clear();
                Answer("Yes", () => Choose(menu, App.Delete));
                Assert.Equal(new[] { App.AreYouSureYouWantToDeleteTheSelectedItems }, Messages);
                Assert.Equal(new[] { "Operation 2" }, first.Operationlist.Select(o => o.Name));
                Assert.Equal(first.Operationlist.Select(o => o.theOperationData), first.programdata.OperationDataList);
                Assert.Single(Nodes<TreeNodeOperationGroup>(program));

                Choose(RightClick(program), "Reinterpolation");
                Assert.IsType<UCReinterpolation>(ToolWindowManager.SearchToolWindow(MainClass.POP_REINTERPOLATION_ID).Control);

                TreeNode robotPath = Nodes<TreeNodeOperationRobotpath>(Nodes<TreeNodeOperationGroup>(program)[0]).Single();
                Choose(RightClick(robotPath), App.BTN_LOCK_CAP);
                Assert.Equal(NodeStatus.UserEdited, first.Operationlist[0].Robotpath.Status);
                Assert.Equal((int)Images.NodeProgramDataTypes_Path_Edited, robotPath.ImageIndex);

                // Saved and activated again: the order, the operations and the lock stay.
                List<string> before = Snapshot(s);
                AddInSession.Click("FileSave");
                Deactivate("No");
                s.Reactivate();
                Assert.Equal(before, Snapshot(s));

                robot = Tree().Nodes[0];
                Answer("Yes", () => Choose(RightClick(Nodes<TreeNodeProgramGroup>(robot)[0]), App.Delete));
                Assert.Equal(new[] { first.Name }, s.RobotGroup.Programlist.Select(p => p.Name));
                Assert.Equal(new[] { first.Name }, s.RobotGroup.RgData.PathCollectionList.Select(p => p.ProgName));
                Assert.Equal(new[] { first.Name }, Nodes<TreeNodeProgramGroup>(robot).Select(n => n.Text));
            }
        }
    }
}
