/*
 * Finds the repository root and loads the example station file from the host SDK stubs.
 */
using System.IO;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace CAMConverter.Tests
{
    /// Opens the host example's station file, as the host does at start.
    public static class TestStation
    {
        public static string RepoRoot
        {
            get
            {
                string dir = System.AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "CAMConverter.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static Station Open()
        {
            return StationLoader.Load(Path.Combine(RepoRoot, "stubs", "HostSdk", "RobotStudio", "ExampleStation.xml"));
        }
    }
}
