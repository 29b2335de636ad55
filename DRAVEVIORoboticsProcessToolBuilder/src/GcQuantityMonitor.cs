/*
 * Polls the active station's top-level graphic component count every two seconds on a Windows
 * Forms timer. It raises GcQuantityChanged when the count differs from the stored one. The
 * baseline comes from the constructor, and Start must run before Stop because the timer is only
 * created there.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class GcQuantityMonitor
    {
        public delegate void OnGcQuantityChanged();
        public event OnGcQuantityChanged GcQuantityChanged;

        private int _objCount = 0;

        private Timer _timer = null;

        public GcQuantityMonitor()
        {
            if (Project.ActiveProject as Station != null)
            {
                _objCount = (Project.ActiveProject as Station).GraphicComponents.Count;
            }
        }

        public void Start()
        {
            _timer = new Timer();
            _timer.Interval = 2000;
            _timer.Tick += _timer_Tick;
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            var station = Project.ActiveProject as Station;
            if (station == null)
            {
                return;
            }

            int objCount = station.GraphicComponents.Count;

            // Only the count is compared, so removing one component and adding another within one
            // interval goes unnoticed. The stored count changes only when a handler is subscribed,
            // so an unreported change fires on a later tick once one subscribes.
            if(_objCount != objCount)
            {
                if(GcQuantityChanged != null)
                {
                    _objCount = objCount;
                    GcQuantityChanged();
                }
            }
        }

        public void Stop()
        {
            _timer.Stop();
        }
    }
}
