// Stand-in for the host program's SDK: opens the controller a scan found.
namespace DRAVEVIO.Robotics.Controllers
{
    public static class ControllerFactory
    {
        public static Controller CreateFrom(ControllerInfo info)
        {
            return info.Controller;
        }
    }
}
