/*
 * Declares a test class with one test method, Load, that TestRunner finds through the TestClass
 * and TestMethod attributes and invokes on an uninitialized instance.
 */
using DRAVEVIO.Robotics.CAMConvert.TestFramework;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;

namespace DRAVEVIO.Robotics.CAMConvert.Test
{
    [TestClass]
    public class RoboterTest
    {
        [TestMethod]
        public void Load()
        {

        }
    }
}
