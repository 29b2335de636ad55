/*
 * Regression check that parses and converts a 3-axis G-code case, exports its RAPID files into a
 * fixed result folder, and then compares two module folders inside it file by file through
 * TestHelper.
 */
using System;
using DRAVEVIO.Robotics.CAMConvert.TestFramework;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.CAMConvert.Test
{    
    /// <summary>
    /// Generated code should be equals with refered code.
    /// </summary>
    [TestClass]
    public class RegressionTest
    {
        [TestInitialize]
        public void TestInitialize()
        {
        }

        [TestCleanup]
        public void TestCleanup()
        {
        }

        [TestMethod]
        public void TestTargetModificationByFreehandWithLocalRCS()
        {
            // Resolved relative to the process's working directory, like every test data path
            // here.
            var resultFolder = @"..\..\testdata\RegressionTesting\PathEditor\Freehand_local_rcs";
            var reference = @"..\..\testdata\3axis\3axis_testcase_01.nc";

            //Convert
            RobotGroupData robotGroupData = TestHelper.Parse(reference);
            TestHelper.ConvertWithDefaultSetting(robotGroupData);

            Process.PathEdit.PathEdit pe = new Process.PathEdit.PathEdit();

            // The export goes into the same folder the comparison reads, so the project name here
            // must match the folder suffix used in the assertion below.
            TestHelper.GenerateRapidFiles("3axis_testcase_01", resultFolder, robotGroupData);

            //Verify
            TestHelper.AssertRapidFilesAreEqual(resultFolder + "\\@Main_3axis_testcase_01", resultFolder + "\\Main_3axis_testcase_01");
        }

        public void TestTargetModificationByFreehandWithWorldRCS()
        {

        }       
    }
}
