// Stand-in for the host program's SDK: the controller's motion domain (RAPID is not executed, so it holds nothing).
namespace DRAVEVIO.Robotics.Controllers.MotionDomain
{
    public class MotionSystem
    {
    }
}
