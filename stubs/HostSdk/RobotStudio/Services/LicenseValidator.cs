// Stand-in for the host program's SDK: licence look-up. This stand-in holds no licences: every check refuses.
namespace DRAVEVIO.Robotics.RobotStudio.Services
{
    public static class LicenseValidator
    {
        // Always false: no feature, key, setting or date is ever licensed here.
        public static bool IsValidLicenseAvailable(string feature)
        {
            return false;
        }

        // Finds no licence: leaves info as it was and returns false.
        public static bool GetLicenseInformation(string feature, ref LicenseInformation info)
        {
            return false;
        }

        // Nothing is ever held, so there is nothing to release.
        public static void ReleaseLicense(string feature)
        {
        }
    }
}
