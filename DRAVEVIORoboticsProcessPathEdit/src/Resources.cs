using System.Drawing;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>English strings and images (blank 16x16 bitmaps) of the path editor panels.</summary>
    public static class Resources
    {
        public static string Apply => "Apply";
        public static string Close => "Close";
        public static string DynamicPreview => "Dynamic preview";
        public static string FixedAxis => "Fixed axis";
        public static string MenuSmoothToolContactHeight => "Smooth Tool Contact Height";
        public static string SelectedTargets => "Selected targets";
        public static string SetPosition => "Set Position";
        public static Bitmap info { get; } = new Bitmap(16, 16);
        public static Bitmap player_pause { get; } = new Bitmap(16, 16);
        public static Bitmap player_start { get; } = new Bitmap(16, 16);
        public static Bitmap player_stop { get; } = new Bitmap(16, 16);
    }
}
