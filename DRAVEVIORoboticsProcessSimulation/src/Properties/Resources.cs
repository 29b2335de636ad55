using System.Drawing;

namespace DRAVEVIO.Robotics.Process.Simulation.Properties
{
    /// <summary>Simulation tool bar images: blank 16x16 bitmaps.</summary>
    public static class Resources
    {
        public static Bitmap Rbn16_Close { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Collision { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Info { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Pause { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Preview { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Recal { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Start { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_Stop { get; } = new Bitmap(16, 16);
        public static Bitmap Rbn16_TCPTrace { get; } = new Bitmap(16, 16);
    }
}
