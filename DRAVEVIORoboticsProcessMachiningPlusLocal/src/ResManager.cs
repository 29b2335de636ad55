using System.Drawing;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Process.MachiningPlusLocal
{
    /// <summary>Ribbon and button images of the local features, looked up by key.</summary>
    public static class ResManager
    {
        /// <summary>A blank square bitmap whose edge is the key's last number ("_16_16", "_32_32", "_28×28"); 16 when it has none.</summary>
        public static Image GetImage(string keyName)
        {
            Match size = Regex.Match(keyName ?? string.Empty, @"(\d+)\D*$");
            int edge = size.Success ? int.Parse(size.Groups[1].Value) : 16;
            return new Bitmap(edge, edge);
        }
    }
}
