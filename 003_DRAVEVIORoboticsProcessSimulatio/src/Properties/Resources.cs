using System.Drawing;

namespace DRAVEVIO.Robotics.Process.Simulation.Properties
{
    /// <summary>Simulation tool bar images: blank 16x16 bitmaps.</summary>
    public static class Resources
    {
        public static Bitmap Rbn16_Close => new Bitmap(16, 16);
        public static Bitmap Rbn16_Collision => new Bitmap(16, 16);
        public static Bitmap Rbn16_Info => new Bitmap(16, 16);
        public static Bitmap Rbn16_Pause => new Bitmap(16, 16);
        public static Bitmap Rbn16_Preview => new Bitmap(16, 16);
        public static Bitmap Rbn16_Recal => new Bitmap(16, 16);
        public static Bitmap Rbn16_Start => new Bitmap(16, 16);
        public static Bitmap Rbn16_Stop => new Bitmap(16, 16);
        public static Bitmap Rbn16_TCPTrace => new Bitmap(16, 16);
    }
}
