// Stand-in for the host program's SDK: what a scan tells about a controller.
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Controllers
{
    public class ControllerInfo
    {
        internal ControllerInfo(Controller controller)
        {
            Controller = controller;
            BaseDirectory = new DirectoryInfo(controller.FileSystem.RemoteDirectory);
        }

        internal Controller Controller { get; private set; }

        public Guid SystemId
        {
            get { return Controller.SystemId; }
        }

        public DirectoryInfo BaseDirectory { get; private set; }
    }
}
