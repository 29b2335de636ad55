/*
 * Drives the add-in's station setup windows through their real controls and checks the settings
 * that convert will read afterwards. Each test opens an AddInSession and imports the two-program
 * G-code job. It then clicks a ribbon button or runs a tree node's menu command, docks the
 * resulting tool window in a shown form, sets named or private child controls, and presses OK or
 * Cancel. The helpers find controls by name, read private fields by reflection and take snapshots
 * of the ribbon's enabled states. Counts of the logged jog command are taken before a window
 * opens, so the check after it sees exactly one more.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;
using App = DRAVEVIO.Robotics.Process.App;

namespace CAMConverter.Tests
{
    /// The station jobs ahead of convert: edit station, tool setup, target configuration and the
    /// station layout, each from its ribbon button or tree node, read back in what convert reads.
    [Collection("station")]
    public class StationSetupTests
    {
        /// The import job's program: two programs, tools T1 and T2, through BtnCncCode.
        static void Import(AddInSession s)
        {
            // The import helper's result must be an empty string before the program count is
            // checked.
            Assert.Equal(string.Empty, ImportConvertTests.ImportGCode(s));
            Assert.Equal(2, s.RobotGroup.Programlist.Count);
        }

        /// <summary>
        /// Searches every nested child by Name; Single throws when the name matches no control or
        /// more than one, so a renamed control fails the test at once.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// The control of the tool window id, docked in a shown form as the host's main window
        /// shows it (the session has no main window).
        static Control Shown(string id)
        {
            Control control = ToolWindowManager.SearchToolWindow(id).Control;
            var form = new Form { ShowInTaskbar = false };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            // Showing the form creates the window handles, which WinForms needs before the docked
            // control's Load handlers run.
            form.Show();
            return control;
        }

        /// Whether each button of the add-in's ribbon tab is enabled, popups' buttons included.
        static bool[] Ribbon()
        {
            // Flattens every group into buttons: a gallery popup gives its click button followed
            // by its gallery buttons, a plain button gives itself, and any other control gives
            // nothing. The order is fixed, so two snapshots can be compared position by position.
            return UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID].Groups.SelectMany(g => g.Controls.Cast<CommandBarControl>())
                .SelectMany(c => c is CommandBarGalleryPopup p ? new[] { p.ClickButton }.Concat(p.GalleryControls.OfType<CommandBarButton>()) : c is CommandBarButton b ? new[] { b } : new CommandBarButton[0])
                .Select(b => b.IsEnabled).ToArray();
        }

        static StationSetting Station(AddInSession s)
        {
            // The station part of the robot group's convert settings, read again on each call so a
            // check sees the current object.
            return s.RobotGroup.GetConvertSettings()._robotConfigSettings;
        }

        /// Chooses the tool and work object in the station form (BtnEditStation), then OK.
        static void EditStation(string tool, string wobj, Action<FrmEditStation> look = null)
        {
            AddInSession.WithForm<FrmEditStation>(f =>
            {
                // look runs before anything is chosen, so it sees the lists as the form first
                // fills them.
                look?.Invoke(f);
                ComboBox tools = Find<ComboBox>(f, "cmbTool"), wobjs = Find<ComboBox>(f, "cmbWobj");
                // Single throws if the named tool or work object is not in the list.
                tools.SelectedItem = tools.Items.Cast<RsToolData>().Single(t => t.Name == tool);
                wobjs.SelectedItem = wobjs.Items.Cast<RsWorkObject>().Single(w => w.Name == wobj);
                Find<Button>(f, "btnOK").PerformClick();
            }, () => AddInSession.Click("BtnEditStation"));
        }

        [Fact]
        public void EditStationChoosesTheToolAndWorkObjectConvertReads()
        {
            using (var s = new AddInSession())
            {
                Import(s);
                string[] tasks = null, tools = null, wobjs = null;
                EditStation("tMill", "wobjFixture", f =>
                {
                    tasks = Find<ComboBox>(f, "cmbTask").Items.Cast<RsTask>().Select(t => t.Name).ToArray();
                    tools = Find<ComboBox>(f, "cmbTool").Items.Cast<RsToolData>().Select(t => t.Name).ToArray();
                    wobjs = Find<ComboBox>(f, "cmbWobj").Items.Cast<RsWorkObject>().Select(w => w.Name).ToArray();
                });

                Assert.Equal(new[] { "T_ROB1" }, tasks);
                Assert.Equal(new[] { "tool0", "tMill", "tFixed" }, tools);
                Assert.Equal(new[] { "wobj0", "wobjFixture", "wobjGripper" }, wobjs);
                // The choice must reach both the robot group's settings and the first operation of
                // the first program.
                foreach (PathConvertSettings settings in new[] { s.RobotGroup.GetConvertSettings(), s.RobotGroup.Programlist[0].Operationlist[0].GetConvertSettings() })
                {
                    Assert.Equal("tMill", settings._robotConfigSettings.BaseTooling.Name);
                    Assert.Equal("wobjFixture", settings._robotConfigSettings.WorkObject.Name);
                }
                // Besides convert's settings, the station's active task gets the chosen work
                // object.
                Assert.Equal("wobjFixture", s.Station.ActiveTask.ActiveWorkObject.Name);
                // Changing the station marks the target configuration node OutOfTime.
                Assert.Equal(NodeStatus.OutOfTime, s.RobotGroup.Property.TargetconfigSettings.Status);
            }
        }

        [Fact]
        public void ToolSetupMapsTheCncToolsToStationToolDataForConvert()
        {
            using (var s = new AddInSession())
            {
                Import(s);
                AddInSession.Click("BtnConvertToolSetup");
                // The click creates the tool window; Shown docks its control so the grid can be
                // read.
                var setup = (UCToolSetupOnly)Shown("BtnConvertToolSetup");
                DataGridView grid = Find<DataGridView>(setup, "dataGridView_ToolMap");
                // Column 0 holds the CNC tool tags and column 1 a combo of the station's tool
                // data.
                Assert.Equal(new[] { "T1", "T2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.Equal(new object[] { "tool0", "tMill", "tFixed" }, ((DataGridViewComboBoxCell)grid.Rows[1].Cells[1]).Items.Cast<object>());
                // Only T2's row is changed; T1's row keeps tool0, as the check on the first
                // program below expects.
                grid.Rows[1].Cells[1].Value = "tMill";
                Find<Button>(setup, "btnOK").PerformClick();

                Assert.False(ToolWindowManager.SearchToolWindow("BtnConvertToolSetup").Visible);
                ProgramGroup t2 = s.RobotGroup.Programlist[1];
                // OK writes the mapping into the program's data and into its operation's convert
                // settings, and leaves the other program on tool0.
                Assert.Equal("T2", t2.programdata.CutterTag);
                Assert.Equal("tMill", t2.programdata.ToolData.Name);
                Assert.Equal("tMill", t2.Operationlist[0].GetConvertSettings().ToolData.Name);
                Assert.Equal("tool0", s.RobotGroup.Programlist[0].Operationlist[0].GetConvertSettings().ToolData.Name);
                ToolMapping mapping;
                // The shared ToolSetup must now validate and resolve T2 to tMill.
                Assert.True(CAMConvertMainDatas.Instance.ToolSetup.Validate(out mapping));
                Assert.Equal("tMill", CAMConvertMainDatas.Instance.ToolSetup.GetToolData("T2").Name);
                // Shown again, the window keeps the mapping.
                AddInSession.Click("BtnConvertToolSetup");
                grid = Find<DataGridView>(Shown("BtnConvertToolSetup"), "dataGridView_ToolMap");
                Assert.Equal(new object[] { "tool0", "tMill" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            }
        }

        /// <summary>
        /// Reads a private instance field by reflection, cast to T.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// Runs the command captioned caption of the tree node's context menu.
        static void Menu(TreeNode node, string caption)
        {
            // Finds the popup button by caption (Single: exactly one must match) and executes it
            // as the menu would.
            Field<CommandBarPopup>(node, "_popup").Controls.OfType<CommandBarButton>().Single(b => b.Caption == caption).Execute();
        }

        [Fact]
        public void TargetConfigurationSavesTheRobotConfigurationAndAnOperationsToolRoll()
        {
            using (var s = new AddInSession())
            {
                Import(s);
                // Jog commands logged so far; opening the target configuration must add exactly
                // one.
                int jogs = Logger.Messages.Count(m => m.Text == "Host command: ToolMechanismJointJog");
                AddInSession.Click("BtnTargetConfigure");
                // The robot-level target configuration window is keyed by this resource string.
                string robotTag = App.Resources.TREENODE_PROP_TARGET;
                ToolWindow window = ToolWindowManager.SearchToolWindow(robotTag);
                var config = (UCTargetConfig)Shown(robotTag);
                TabControl tabs = Find<TabControl>(config, "m_tab");
                // At robot-group level both the robot configuration and axis tabs are shown.
                Assert.Equal(new[] { "_tabRobotConfig", "_tabAxis" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                Assert.Equal(jogs + 1, Logger.Messages.Count(m => m.Text == "Host command: ToolMechanismJointJog"));
                // The preview height is the option divided by 1000: an option of 500 gives 0.5.
                Assert.Equal(UICAMConverterSettings.Instance.Options.ExAxisPreviewHeight / 1000.0, config.LinearTrackPreviewHeight);
                var robot = Find<UCTargetConfigRobot>(config, "_robotConfigurationControl");
                // The two private numeric inputs are set directly, as typing into them would.
                Field<NumericUpDown>(robot, "_numCf1").Value = -1;
                Field<NumericUpDown>(robot, "_numCfx").Value = 2;
                Find<Button>(config, "m_BtnOK").PerformClick();

                // After OK the window is hidden and can no longer be found by its id.
                Assert.False(window.Visible);
                Assert.Null(ToolWindowManager.SearchToolWindow(robotTag));
                Assert.Equal(NodeStatus.Right, s.RobotGroup.Property.TargetconfigSettings.Status);
                Operation first = s.RobotGroup.Programlist[0].Operationlist[0];
                // The first three config entries are the value set in _numCf1, a middle entry
                // expected to stay 0, and the value set in _numCfx: -1, 0, 2.
                Assert.Equal(new[] { -1, 0, 2 }, first.GetConvertSettings()._targetConfigSettings.Config.config.Take(3));

                // An operation's own tool roll, from its Targetcfg node.
                TreeNode program = MainClass.Browser.Controls.OfType<TreeView>().Single().Nodes[0].Nodes.OfType<TreeNodeProgramGroup>().First();
                // Walks from the first program group to its first operation group, then to that
                // operation's property node and its single Targetcfg node.
                TreeNode node = program.Nodes.OfType<TreeNodeOperationGroup>().First().Nodes.OfType<TreeNodeOperationProperty>().Single().Nodes.OfType<TreeNodeOperationTargetcfg>().Single();
                Menu(node, App.Resources.Edit);
                // An operation's window is keyed by "Program1 " followed by the operation's name.
                config = (UCTargetConfig)Shown("Program1 " + first.Name);
                // At operation level only the axis tab is offered.
                Assert.Equal(new[] { "_tabAxis" }, Find<TabControl>(config, "m_tab").TabPages.Cast<TabPage>().Select(p => p.Name));
                Find<Button>(config, "btInherit").PerformClick();
                var axis = Find<UCTargetConfigToolAxis>(config, "_toolAxisControl");
                // The combo index is set from the enum value, which takes its items to be in the
                // enum's order.
                axis.m_cmbType.SelectedIndex = (int)ToolRollInterpolationType.FIXED_TOOL_AXIS;
                axis.m_numAngleZ.Value = 30;
                Find<Button>(config, "m_BtnOK").PerformClick();

                TargetConfigSetting saved = first.GetConvertSettings()._targetConfigSettings;
                Assert.Equal(ToolRollInterpolationType.FIXED_TOOL_AXIS, saved.AxisSettings.Type);
                Assert.Equal(30, saved.AxisSettings.AngleZ);
                Assert.Equal(NodeStatus.Right, first.Property.TargetconfigSettings.Status);
                // Only the edited operation changes; the second program's operation keeps a
                // different type.
                Assert.NotEqual(ToolRollInterpolationType.FIXED_TOOL_AXIS, s.RobotGroup.Programlist[1].Operationlist[0].GetConvertSettings()._targetConfigSettings.AxisSettings.Type);
            }
        }

        [Fact]
        public void StationLayoutMovesTheWorkObjectKeepsItOnOkAndRestoresItOnCancel()
        {
            using (var s = new AddInSession())
            {
                Import(s);
                // Makes wobjFixture the active work object, the frame the layout moves.
                EditStation("tMill", "wobjFixture");
                RsWorkObject wobj = s.Station.ActiveTask.ActiveWorkObject;
                Assert.Equal("wobjFixture", wobj.Name);
                int jogs = Logger.Messages.Count(m => m.Text == "Host command: ToolMechanismJointJog");
                // The frame size is taken before the layout opens and must come back unchanged to
                // nine places.
                double frameSize = wobj.FrameSize;
                // A simulation's start enables the target optimizer.
                UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_TARGETOPTIMIZE_ID, true);
                // Ribbon state before the window opens; it must be restored exactly after OK or
                // Cancel.
                bool[] ribbon = Ribbon();
                AddInSession.Click("BtnStartStationLayout");
                var layout = (UCDesignLayout)Shown("BtnStartStationLayout");
                Assert.Equal(jogs + 1, Logger.Messages.Count(m => m.Text == "Host command: ToolMechanismJointJog"));
                // While the layout window is open, every button of the tab is disabled.
                Assert.DoesNotContain(true, Ribbon());
                PositionControl position = Find<PositionControl>(Find<UCMatrix>(layout, "ucMatrixUF"), "positionControl1");
                Assert.True(position.Enabled);

                // The control shows the frame translation times 1000: 1400 in the first field
                // moves x to 1.4, and y and z stay at 0.2 and 0.6.
                position[0].Value = 1400;
                Assert.Equal(new Vector3(1.4, 0.2, 0.6), wobj.UserFrame.Matrix.Translation);
                // Dragged in the graphics, the window follows.
                Matrix4 dragged = wobj.UserFrame.Matrix;
                dragged.Translation = new Vector3(1.4, 0.5, 0.6);
                wobj.UserFrame.Matrix = dragged;
                // The graphics move to y 0.5 reads back in the second field as 500.
                Assert.Equal(500, position[1].Value, 6);
                Find<Button>(layout, "_btOK").PerformClick();

                // The window may be gone or only hidden; either way it must not be visible.
                Assert.False(ToolWindowManager.SearchToolWindow("BtnStartStationLayout")?.Visible ?? false);
                Assert.Equal(new Vector3(1.4, 0.5, 0.6), wobj.UserFrame.Matrix.Translation);
                // Convert's station settings see the same moved frame.
                Assert.Equal(new Vector3(1.4, 0.5, 0.6), Station(s).WorkObject.UserFrame.Matrix.Translation);
                // Moving the work object marks the target configuration OutOfTime again.
                Assert.Equal(NodeStatus.OutOfTime, s.RobotGroup.Property.TargetconfigSettings.Status);
                Assert.Equal(ribbon, Ribbon());
                Assert.Equal(frameSize, wobj.FrameSize, 9);

                // Moved again and cancelled: the frame goes back. The ribbon comes back as it was
                // when the window opened (the simulation's end disabled the optimizer).
                UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_TARGETOPTIMIZE_ID, false);
                ribbon = Ribbon();
                AddInSession.Click("BtnStartStationLayout");
                layout = (UCDesignLayout)Shown("BtnStartStationLayout");
                // The third field is z: 900 moves the frame's z to 0.9.
                Find<PositionControl>(Find<UCMatrix>(layout, "ucMatrixUF"), "positionControl1")[2].Value = 900;
                Assert.Equal(0.9, wobj.UserFrame.Matrix.Translation.z, 6);
                Find<Button>(layout, "_btCancel").PerformClick();
                // Cancel restores the translation kept by the last OK, not the one from before the
                // first layout.
                Assert.Equal(new Vector3(1.4, 0.5, 0.6), wobj.UserFrame.Matrix.Translation);
                Assert.Equal(ribbon, Ribbon());
            }
        }

        [Fact]
        public void WorkObjectMovedByAPositionerPutsItInTheRotaryTableSlot()
        {
            // Opens the example station directly, with no add-in session.
            RsTask task = TestStation.Open().ActiveTask;
            var joint = new JointDescription { Type = JointType.Rotating, AxisDirection = Vector3.ZVector, LowerLimit = -System.Math.PI, UpperLimit = System.Math.PI };
            // A one-joint positioner named STN_1, rotating about Z within plus or minus pi, is
            // added to the task's controller.
            var positioner = new RsMechanicalUnit("STN_1", new Mechanism("Positioner", MechanismType.ExternalAxis, new[] { joint }, new[] { Matrix4.Identity }), task, new[] { 7 });
            ((RsIrc5Controller)task.Parent).MechanicalUnits.Add(positioner);
            RsWorkObject wobj = StationEntity.GetWorkObject(task, "wobjTable");
            // The work object is made to move with STN_1 rather than being programmed, and is made
            // active.
            wobj.UserFrameProgrammed = false;
            wobj.UserFrameMechanicalUnit = "STN_1";
            task.ActiveWorkObject = wobj;

            // A StationSetting built after this must hold that very unit as its RotaryTable.
            var station = new StationSetting();
            Assert.Same(positioner, station.RotaryTable);
        }
    }
}
