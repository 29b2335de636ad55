/*
 * Exercises TargetOptimizer on a G-code case whose second path entry carries a large joint change.
 * The parsed data is added to the shared robot group as a program, and the optimizer is run over
 * that program's targets with collision checking off and bounded rotation ranges about Z and X.
 */
using DRAVEVIO.Robotics.CAMConvert.TestFramework;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Linq;

namespace DRAVEVIO.Robotics.CAMConvert.Test
{
    [TestClass]
    public class TargetOptimizerTest
    {
        public void TestTryInterpolatelinear()
        {
            //Arrange
            RobotGroupData robotGroupData = TestHelper.ParseAndConvert(@"..\..\testdata\3axis\3axis_testcase_LargeJointChange.nc");
            // Preconditions: the case yields two path entries and the second one's first target is
            // flagged LargeJointChange, so any later change in the target count comes from
            // Optimize.
            Assert.AreEqual<int>(2, robotGroupData.RobotPath.Count);
            Assert.AreEqual<MotionErrorType>(MotionErrorType.LargeJointChange, robotGroupData.RobotPath[1].Target1.ErrorType);

            RobotGroup group = CAMConvertMainDatas.Instance.RobotGroupRoot;
            group.AddList(robotGroupData);
            // Takes the newest entry of Programlist as the program built from robotGroupData.
            var pgData = group.Programlist.Last();

            //assert
            Assert.AreEqual<int>(2, pgData.GetRobotTargets().Count);

            TargetOptimizer importInterpolator = new TargetOptimizer(pgData);

            importInterpolator.CollisionCheck = false;
            //trial data
            importInterpolator.ZStep = 5;
            importInterpolator.ZAxisMinAngle = -90; 
            importInterpolator.ZAxisMaxAngle = 90;

            importInterpolator.XStep = 5;
            importInterpolator.XAxisMinAngle = -10; 
            importInterpolator.XAxisMaxAngle = 10;

            importInterpolator.Optimize(pgData.GetRobotTargets(), null, null);

            // Optimize is expected to add targets, so the count must differ from the two present
            // before the call.
            Assert.AreNotEqual<int>(2, pgData.GetRobotTargets().Count);
            foreach (var target in pgData.GetRobotTargets())
            {
                Assert.AreNotEqual<MotionErrorType>(MotionErrorType.None, target.ErrorType);
            }
        }       
    }
}
