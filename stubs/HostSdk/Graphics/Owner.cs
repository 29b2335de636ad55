// Stand-in for the host program's SDK: finds the station an object lives in.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal static class Owner
    {
        public static Station StationOf(ProjectObject obj)
        {
            while (obj != null && !(obj is Station))
            {
                obj = obj.Parent;
            }
            return obj as Station;
        }
    }
}
