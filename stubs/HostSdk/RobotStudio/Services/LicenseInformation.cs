// Stand-in for the host program's SDK: what a licence look-up reports.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Services
{
    public struct LicenseInformation
    {
        public DateTime ExpirationDate { get; private set; }

        public bool IsTrial { get; private set; }

        public bool IsValid { get; private set; }
    }
}
