using System.Drawing;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>Controller task panel images: blank 16x16 bitmaps.</summary>
    public static class Resource
    {
        public static Bitmap refresh { get; } = new Bitmap(16, 16);
    }
}
