// Stand-in for the host program's SDK: the virtual controller's operator panel (mode key).
using System;
using System.Threading;

namespace DRAVEVIO.Robotics.Controllers
{
    public class VirtualPanel
    {
        private readonly Controller controller;

        private VirtualPanel(Controller controller)
        {
            this.controller = controller;
        }

        public static VirtualPanel Attach(Controller controller)
        {
            return new VirtualPanel(controller);
        }

        /// When true, mode changes are acknowledged by the panel itself.
        public bool AcknowledgeModeChanges { get; set; }

        public void ChangeMode(ControllerOperatingMode mode, int timeout)
        {
            if (mode != controller.OperatingMode && !AcknowledgeModeChanges)
            {
                // Nobody acknowledges the change on the panel: wait, then give up.
                Thread.Sleep(timeout);
                throw new TimeoutException("The mode change was not acknowledged.");
            }
            controller.OperatingMode = mode;
        }
    }
}
