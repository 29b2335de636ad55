using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert.Properties
{
    /// <summary>Pictures of the path editor options page: blank 16x16 bitmaps.</summary>
    public static class Resources
    {
        public static Bitmap position_absolute { get; } = new Bitmap(16, 16);
        public static Bitmap position_relative { get; } = new Bitmap(16, 16);
    }
}
