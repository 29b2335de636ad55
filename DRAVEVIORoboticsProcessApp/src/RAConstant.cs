/*
 * Holds one shared distance tolerance; because it is static and not readonly, any code can
 * reassign it.
 */
namespace DRAVEVIO.Robotics.Process.App
{
    public class RAConstant
    {
        public static double DistanceTolerance = 1e-05;
    }
} 
