/*
 * Names the two simulation modes, Quick and VC.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    public enum SimMode
    {
        Quick,
        VC
    }
}
