/*
 * Holds two blank 16x16 bitmaps, each created once when the class is first used and then shared.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Process.ToolBuilder.Resources
{
    /// <summary>Tool builder pictures: blank 16x16 bitmaps.</summary>
    public static class Resource
    {
        /// <summary>
        /// Get-only, so every read returns this same instance, and disposing it affects every later
        /// reader.
        /// </summary>
        public static Bitmap cylinder { get; } = new Bitmap(16, 16);
        public static Bitmap Tooling { get; } = new Bitmap(16, 16);
    }
}
