/*
 * Builds an ExternalAxis from a mechanical unit. It returns null for a null unit, for any
 * mechanism type other than Track, or when RAHelper.IsTrack rejects the unit. Otherwise it yields
 * a LinearTrack, whose unit assignment triggers joint setup.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// external axis factory
    /// </summary>
    public class ExternalAxisFactory
    {
        /// <summary>
        /// create an ExternalAxis
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static ExternalAxis Create(RsMechanicalUnit unit)
        {
            ExternalAxis ea = null;
            if(unit != null)
            {
                MechanismType mechanismType = unit.Mechanism.MechanismType;
                if (mechanismType == MechanismType.Track)
                {
                    if(RAHelper.IsTrack(unit))
                    {
                        ea = new LinearTrack();
                        ea.MechanicalUnit = unit;
                    }
                }
            }
            return ea;
        }
    }
}
