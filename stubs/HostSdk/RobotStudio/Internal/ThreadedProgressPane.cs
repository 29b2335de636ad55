// Stand-in for the host program's SDK (host-internal name): the host's busy indicator.
namespace DRAVEVIOInternal.GUISupport
{
    public static class ThreadedProgressPane
    {
        // True between StartProgressBar and StopProgressBar; the host window may show a busy bar.
        public static bool IsRunning { get; private set; }

        public static void StartProgressBar()
        {
            IsRunning = true;
        }

        public static void StopProgressBar()
        {
            IsRunning = false;
        }
    }
}
