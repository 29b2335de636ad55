// Stand-in for the host program's SDK: a virtual controller whose system folder is a local folder.
using System;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    public class Controller
    {
        internal Controller(Guid systemId, string systemName, string systemPath)
        {
            SystemId = systemId;
            SystemName = systemName;
            OperatingMode = ControllerOperatingMode.ManualReducedSpeed;
            State = ControllerState.MotorsOff;
            Rapid = new Rapid();
            IOSystem = new IOSystem();
            FileSystem = new FileSystem(systemPath);
            EventLog = new EventLog();
            MotionSystem = new MotionSystem();
            Configuration = new ConfigurationDatabase();
        }

        public Guid SystemId { get; private set; }

        public string SystemName { get; private set; }

        /// Connected while the controller stays registered.
        public bool Connected
        {
            get { return VirtualControllers.Contains(this); }
        }

        public ControllerOperatingMode OperatingMode { get; internal set; }

        public Level RunLevel
        {
            get { return OperatingMode == ControllerOperatingMode.Auto ? Level.Auto : Level.ManualReducedSpeed; }
        }

        public ControllerState State { get; set; }

        public UserInfo CurrentUser { get; private set; }

        public void Logon(UserInfo user)
        {
            CurrentUser = user;
        }

        public Rapid Rapid { get; private set; }

        public IOSystem IOSystem { get; private set; }

        public FileSystem FileSystem { get; private set; }

        public EventLog EventLog { get; private set; }

        public MotionSystem MotionSystem { get; private set; }

        public ConfigurationDatabase Configuration { get; private set; }
    }
}
