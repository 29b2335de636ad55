// Stand-in for the host program's SDK: finds the virtual controllers registered by the station.
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    public class NetworkScanner
    {
        private readonly List<ControllerInfo> found = new List<ControllerInfo>();

        public void Scan()
        {
            found.Clear();
            found.AddRange(VirtualControllers.All.Select(c => new ControllerInfo(c)));
        }

        /// Controllers found by the last Scan; every one found is virtual.
        public ControllerInfo[] GetControllers(NetworkScannerSearchCriterias criterias)
        {
            if ((criterias & NetworkScannerSearchCriterias.Virtual) == 0)
            {
                return new ControllerInfo[0];
            }
            return found.ToArray();
        }
    }
}
