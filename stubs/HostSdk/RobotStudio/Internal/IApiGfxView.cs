// Stand-in for the host program's SDK (host-internal name): the camera of a graphics view.
using DRAVEVIO.Robotics.Math;

namespace RobotStudio.API.Internal
{
    public interface IApiGfxView
    {
        // Turns the camera to look along dir at box, fitting it into the view, over time seconds.
        void ExamineBox(BoundingBox box, Vector3 dir, float time);
    }
}
