/*
 * Checks end to end that a 3-axis G-code test case can be parsed, converted with default settings
 * and exported as RAPID files into a folder named after the generator's module name.
 * TestInitialize builds the parser, loads its rule library from the importer settings and clears
 * the export folder, so the directory assertions in the test pass only for files written by this
 * run.
 */
using DRAVEVIO.Robotics.CAMConvert.TestFramework;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;
using System.IO;
using DRAVEVIO.Robotics.Process.PathEdit;

namespace DRAVEVIO.Robotics.CAMConvert.Test
{
    [TestClass]
    public class RapidGeneratorTest
    {
        const string kOutputDir = @"..\..\testdata\export";
        const string kProjectName = "test";

        GCodeParser _parser;
        RapidGenerator _generator;

        [TestInitialize]
        public void TestInitialize()
        {
            // Fields are set here rather than in initializers because TestRunner creates the
            // instance without running constructors or field initializers.
            _parser = new GCodeParser();
            // The generator that TestHelper.GenerateRapidFiles exports with.
            _generator = UIItems.Instance.Generator;

            _parser.UpdateCNCRuleLibrary(UICAMConverterSettings.Instance.ImportTemplatePath, UICAMConverterSettings.Instance.GCodeTemplateFileName, false);

            if (Directory.Exists(kOutputDir))
                Directory.Delete(kOutputDir, true);
        }

        [TestCleanup]
        public void TestCleanup()
        {

        }

        [TestMethod]
        public void TestGenerateRapid()
        {
            string filepath = @"..\..\testdata\3axis\3axis_testcase_01.nc";

            RobotGroupData robotGroupData = TestHelper.Parse(filepath);

            TestHelper.ConvertWithDefaultSetting(robotGroupData);

            TestHelper.GenerateRapidFiles(kProjectName, kOutputDir, robotGroupData);

            Assert.IsTrue(Directory.Exists(kOutputDir));
            var expectedDir = kOutputDir + "\\" + _generator._ExportSettings.exportUserDefinedAtts.ModuleName;
            Assert.IsTrue(Directory.Exists(expectedDir));
            var files = Directory.GetFiles(expectedDir);
            Assert.IsTrue(files != null && files.Length > 0);
        }
    }
}
