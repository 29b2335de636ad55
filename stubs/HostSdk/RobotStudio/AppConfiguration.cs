// Stand-in for the host program's SDK: the host's folders (user documents and the installed library).
using System;
using System.IO;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class AppConfiguration
    {
        // The user's folder of the host program: <documents>/HostSdk.
        public static string UserRobotStudioDirectory
        {
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "HostSdk"); }
        }

        public static string UserStationsDirectory
        {
            get { return Path.Combine(UserRobotStudioDirectory, "Stations"); }
        }

        // The library installed with the host: Library beside the host's assemblies.
        public static string DRAVEVIOLibraryDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library"); }
        }
    }
}
