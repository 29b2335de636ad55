/*
 * Lists four move kinds: joint, linear, circular and circular-to.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    public enum SimMoveType
    {
        Joint,
        Linear,
        Circular,
        CircularTo
    }
}
