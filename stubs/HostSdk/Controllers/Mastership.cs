// Stand-in for the host program's SDK: write access to a controller domain, held until disposed.
using System;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    public sealed class Mastership : IDisposable
    {
        private Rapid rapid;

        private Mastership(Rapid rapid)
        {
            this.rapid = rapid;
            rapid.MasterCount++;
        }

        public static Mastership Request(Rapid rapid)
        {
            return new Mastership(rapid);
        }

        public void Dispose()
        {
            if (rapid != null)
            {
                rapid.MasterCount--;
                rapid = null;
            }
        }
    }
}
