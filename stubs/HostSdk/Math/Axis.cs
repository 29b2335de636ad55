// Stand-in for the host program's SDK: axis names of a frame.
namespace DRAVEVIO.Robotics.Math
{
    public enum Axis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 3,
        Ax = X,
        Ay = Y,
        Az = Z,
        AxisX = X,
        AxisZ = Z
    }
}
