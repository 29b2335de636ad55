using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Test;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

namespace CAMConverter.Tests
{
    /// The station jobs ahead of convert: edit station, tool setup, target configuration and the
    /// station layout, each from its ribbon button or tree node, read back in what convert reads.
    [Collection("station")]
    public class StationSetupTests
    {
        // Two programs, one a CNC tool (T1, T2), of one operation each, in wobj0 (mm).
        const string GCode = "G90 G17 G71\nT1 M6\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\n"
            + "T2 M6\nG0 X0 Y50 Z50\nG1 Z0 F300\nX100\n";

        /// A program set up as 010's Test/TestHelper does: parsed with the rule library the add-in
        /// builds in code, added with RobotGroup.AddList, converted.
        static void ImportAndConvert(AddInSession s)
        {
            string dir = Path.Combine(Path.GetTempPath(), "camstation_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var library = typeof(GcodeRuleLibraryBuilder).GetMethod("CreateHardCodeTemplate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            foreach (string path in new[] { Path.Combine(dir, "rules.xml"), dir + "\\rules.xml" })
            {
                using (var writer = new StreamWriter(path))
                    new XmlSerializer(typeof(GcodeRuleLibrary)).Serialize(writer, library);
            }
            var parser = new GCodeParser();
            parser.UpdateCNCRuleLibrary(dir, "rules.xml", false);
            parser.SetSubCoordSys(0, new[] { 1000.0, 0, 400 });
            string file = Path.Combine(dir, "part.nc");
            File.WriteAllText(file, GCode);
            var data = new RobotGroupData();
            Assert.True(parser.ParseSingleFile(file, data));
            foreach (ProgramGroupData pg in data.PathCollectionList)
                pg.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pg.CutterTag);
            s.RobotGroup.AddList(data);
            s.RobotGroup.EnsureEmptyConvertSettings();
            TestHelper.ConvertWithDefaultSetting(s.RobotGroup.RgData);
            MainClass.Browser.UpdateTree();
        }

        /// Runs act while a timer hands each shown form of type T to answer.
        static void WithDialog<T>(Action<T> answer, Action act) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    answer(form);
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

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        static StationSetting Station(AddInSession s)
        {
            return s.RobotGroup.GetConvertSettings()._robotConfigSettings;
        }

        [Fact]
        public void EditStationChoosesTheToolAndWorkObjectConvertReads()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                string[] tasks = null, tools = null, wobjs = null;
                WithDialog<FrmEditStation>(f =>
                {
                    tasks = Find<ComboBox>(f, "cmbTask").Items.Cast<RsTask>().Select(t => t.Name).ToArray();
                    ComboBox tool = Find<ComboBox>(f, "cmbTool"), wobj = Find<ComboBox>(f, "cmbWobj");
                    tools = tool.Items.Cast<RsToolData>().Select(t => t.Name).ToArray();
                    wobjs = wobj.Items.Cast<RsWorkObject>().Select(w => w.Name).ToArray();
                    tool.SelectedItem = tool.Items.Cast<RsToolData>().Single(t => t.Name == "tMill");
                    wobj.SelectedItem = wobj.Items.Cast<RsWorkObject>().Single(w => w.Name == "wobjFixture");
                    Find<Button>(f, "btnOK").PerformClick();
                }, () => AddInSession.Click("BtnEditStation"));

                Assert.Equal(new[] { "T_ROB1" }, tasks);
                Assert.Equal(new[] { "tool0", "tMill", "tFixed" }, tools);
                Assert.Equal(new[] { "wobj0", "wobjFixture", "wobjGripper" }, wobjs);
                foreach (PathConvertSettings settings in new[] { s.RobotGroup.GetConvertSettings(), s.RobotGroup.Programlist[0].Operationlist[0].GetConvertSettings() })
                {
                    Assert.Equal("tMill", settings._robotConfigSettings.BaseTooling.Name);
                    Assert.Equal("wobjFixture", settings._robotConfigSettings.WorkObject.Name);
                }
                Assert.Equal("wobjFixture", s.Station.ActiveTask.ActiveWorkObject.Name);
                Assert.All(s.RobotGroup.Programlist.SelectMany(p => p.Operationlist), op => Assert.Equal(NodeStatus.OutOfTime, op.Robotpath.Status));
            }
        }

        [Fact]
        public void ToolSetupMapsTheCncToolsToStationToolDataForConvert()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                AddInSession.Click("BtnConvertToolSetup");
                var setup = (UCToolSetupOnly)ToolWindowManager.SearchToolWindow("BtnConvertToolSetup").Control;
                DataGridView grid = Find<DataGridView>(setup, "dataGridView_ToolMap");
                Assert.Equal(new[] { "T1", "T2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.Equal(new object[] { "tool0", "tMill", "tFixed" }, ((DataGridViewComboBoxCell)grid.Rows[1].Cells[1]).Items.Cast<object>());
                grid.Rows[1].Cells[1].Value = "tMill";
                Find<Button>(setup, "btnOK").PerformClick();

                Assert.False(ToolWindowManager.SearchToolWindow("BtnConvertToolSetup").Visible);
                ProgramGroup t2 = s.RobotGroup.Programlist[1];
                Assert.Equal("T2", t2.programdata.CutterTag);
                Assert.Equal("tMill", t2.programdata.ToolData.Name);
                Assert.Equal("tMill", t2.Operationlist[0].GetConvertSettings().ToolData.Name);
                Assert.Equal("tool0", s.RobotGroup.Programlist[0].Operationlist[0].GetConvertSettings().ToolData.Name);
                ToolMapping mapping;
                Assert.True(CAMConvertMainDatas.Instance.ToolSetup.Validate(out mapping));
                Assert.Equal("tMill", CAMConvertMainDatas.Instance.ToolSetup.GetToolData("T2").Name);
            }
        }
    }
}
