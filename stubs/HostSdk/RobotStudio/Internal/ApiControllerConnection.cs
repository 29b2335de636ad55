// Stand-in for the host program's SDK (host-internal name): the station controller's link to its virtual controller.
using DRAVEVIO.Robotics.Controllers;

namespace RobotStudio.API.Internal
{
    public class ApiControllerConnection
    {
        internal ApiControllerConnection(Controller controller)
        {
            Controller = controller;
        }

        public Controller Controller { get; private set; }

        public ApiControllerConnectionState State
        {
            get { return Controller != null ? ApiControllerConnectionState.Available : ApiControllerConnectionState.Unavailable; }
        }
    }
}
