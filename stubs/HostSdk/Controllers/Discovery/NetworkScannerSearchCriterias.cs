// Stand-in for the host program's SDK: which kinds of controllers a scan returns.
using System;

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    [Flags]
    public enum NetworkScannerSearchCriterias
    {
        Real = 1,
        Virtual = 2
    }
}
