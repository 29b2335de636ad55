/*
 * Converts tool data to a single comma-separated line of eleven fields and back again. LoadString
 * reads the fields purely by position, so its indexes must track the append order in ToString. The
 * matrix, vector and quaternion text must also contain no commas. Those values are parsed into
 * numbers by DoubleStringParser and copied into their fields in order.
 */
using System.Text;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class RsToolDataSerializerStr
    {
        public static string ToString(RsToolData rt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(rt.Name);
            sb.Append("," + rt.RobotHold.ToString());
            sb.Append("," + rt.Frame.Matrix.ToString());
            sb.Append("," + rt.LoadData.Mass.ToString());
            sb.Append("," + rt.LoadData.Cog.ToString());
            sb.Append("," + rt.LoadData.Aom.ToString());
            sb.Append("," + rt.LoadData.Inertia.ToString());
            sb.Append("," + rt.ShowName.ToString());
            sb.Append("," + rt.FrameSize.ToString());
            sb.Append("," + rt.Visible.ToString());
            sb.Append("," + rt.UIVisible.ToString());
            return sb.ToString();
        }

        public static RsToolData LoadString(string para)
        {
            // c[0] is the name, c[1] robot hold, c[2] the matrix, c[3] to c[6] the load data and
            // c[7] to c[10] the display settings.
            var c = para.Split(',');
            RsToolData result = new RsToolData();
            result.Name = c[0];
            result.RobotHold = System.Convert.ToBoolean(c[1]);
            result.Frame.Matrix = ParseMatrix4(c[2]);
            result.LoadData = new RsLoadData
            {
                Mass = System.Convert.ToDouble(c[3]),
                Cog = ParseVector3(c[4]),
                Aom = ParseQuat(c[5]),
                Inertia = ParseVector3(c[6])
            };
            result.ShowName = System.Convert.ToBoolean(c[7]);
            result.FrameSize = System.Convert.ToDouble(c[8]);
            result.Visible = System.Convert.ToBoolean(c[9]);
            result.UIVisible = System.Convert.ToBoolean(c[10]);
            return result;
        }

        private static Matrix4 ParseMatrix4(string line)
        {
            var tokens = DoubleStringParser.Parse(line);
            // Sixteen numbers fill four rows of four: tokens 0-3 become x, 4-7 become y, 8-11
            // become z and 12-15 become t.
            return new Matrix4
            {
                x = new Vector4(tokens[0], tokens[1], tokens[2], tokens[3]),
                y = new Vector4(tokens[4], tokens[5], tokens[6], tokens[7]),
                z = new Vector4(tokens[8], tokens[9], tokens[10], tokens[11]),
                t = new Vector4(tokens[12], tokens[13], tokens[14], tokens[15])
            };
        }

        private static Vector3 ParseVector3(string line)
        {
            var tokens = DoubleStringParser.Parse(line);
            // Only the first three numbers are used.
            return new Vector3
            {
                x = tokens[0],
                y = tokens[1],
                z = tokens[2]
            };
        }

        private static Quaternion ParseQuat(string line)
        {
            var tokens = DoubleStringParser.Parse(line);
            // The four numbers go to q1 through q4 in the order they appear in the text.
            return new Quaternion
            {
                q1 = tokens[0],
                q2 = tokens[1],
                q3 = tokens[2],
                q4 = tokens[3]
            };
        }
    }
}
