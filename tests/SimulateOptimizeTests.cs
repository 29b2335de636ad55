using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.CAMConvert.Test;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;
using Xunit.Abstractions;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class SimulateOptimizeTests
    {
        readonly ITestOutputHelper _out;
        public SimulateOptimizeTests(ITestOutputHelper o) { _out = o; }

        const string GCode = "G90 G17 G71\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\nY50\n";

        static void ImportAndConvert(AddInSession s, string tool)
        {
            string dir = Path.Combine(Path.GetTempPath(), "camsim_" + Guid.NewGuid().ToString("N"));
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
            var flip = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.ZeroVector, new DRAVEVIO.Robotics.Math.Vector3(Math.PI, 0, 0));
            foreach (TargetInfo t in data.PathCollectionList.SelectMany(p => p.OperationDataList).SelectMany(o => o.ToolPath))
            {
                t.Mat = t.Mat * flip;
                t.MatSrc = t.MatSrc * flip;
            }
            foreach (ProgramGroupData pg in data.PathCollectionList)
                pg.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetRsToolDataByName(tool);
            s.RobotGroup.AddList(data);
            s.RobotGroup.EnsureEmptyConvertSettings();
            Assert.True(ImportConvertTests.ConvertAll(s));
            MainClass.Browser.UpdateTree();
        }

        [Fact]
        public void Scratch()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s, "tMill");
                foreach (ProgramGroup pg in s.RobotGroup.Programlist)
                    foreach (Operation op in pg.Operationlist)
                    {
                        _out.WriteLine(op.Name + " " + op.Robotpath.Status + " " + pg.programdata.ToolData?.Name);
                        foreach (var t in op.GetRobotTargets())
                            _out.WriteLine("  " + t.ErrorType + " z=" + t.Mat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z) + " x=" + t.Mat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.X) + " w0z=" + t.MatInRobotFrame.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z) + " " + t.Mat.Translation.x + "," + t.Mat.Translation.y + "," + t.Mat.Translation.z + " j=" + string.Join(",", t.Joints ?? new float[0]));
                    }
                _out.WriteLine(string.Join("\n", ImportConvertTests.Messages));
            }
        }
    }
}
