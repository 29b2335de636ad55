/*
 * Holds speed and zone values and writes them out as RAPID speeddata and zonedata declarations. A
 * Speedinfo is filled from its constructor, from a grid row, or from a system speed name. A
 * Zoneinfo is filled only through its public fields.
 */
using System;
using System.Globalization;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class Speedinfo
    {
        public string Name;
        public double TCP;
        public double Ori;
        public double Leax;
        public double Reax;
        public bool isSystem;

        public Speedinfo() { }
        /// <summary>
        /// Leax and Reax are not parameters; every instance built by this constructor gets 5000 and
        /// 50.
        /// </summary>
        public Speedinfo(string name, double tcp, double ori)
        {
            Name = name;
            TCP = tcp;
            Ori = ori;
            Leax = 5000;
            Reax = 50;
            isSystem = false;
        }

        /// <summary>
        /// Reads columns 0 to 4 in order, so the row needs at least five cells with non-null
        /// values. Numbers are parsed with the current culture, while ToString writes
        /// invariant-culture text. isSystem is left unchanged.
        /// </summary>
        public void SetData(DataGridViewRow row)
        {
            Name = row.Cells[0].Value.ToString();
            TCP = double.Parse(row.Cells[1].Value.ToString());
            Ori = double.Parse(row.Cells[2].Value.ToString());
            Leax = double.Parse(row.Cells[3].Value.ToString());
            Reax = double.Parse(row.Cells[4].Value.ToString());
        }

        /// <summary>
        /// Parses everything after the first character as the TCP speed, so "v100" gives TCP 100.
        /// Ori, Leax and Reax stay 0. A name whose tail is not a number makes double.Parse throw.
        /// </summary>
        public static Speedinfo CreateSystemSpeedInfo(string name)
        {
            Speedinfo speed = new Speedinfo();
            speed.Name = name;
            speed.TCP = double.Parse(name.Substring(1));
            speed.isSystem = true;
            return speed;
        }

        /// <summary>
        /// Writes a RAPID speeddata declaration, for example "VAR speeddata v100 :=
        /// [100,500,5000,50];". Number formatting uses the invariant culture.
        /// </summary>
        public override string ToString()
        {
            string s = "VAR speeddata " + Name + " := ";
            s += "[" + TCP.ToString(CultureInfo.InvariantCulture) + ",";
            s += Ori.ToString(CultureInfo.InvariantCulture) + ",";
            s += Leax.ToString(CultureInfo.InvariantCulture) + ",";
            s += Reax.ToString(CultureInfo.InvariantCulture) + "]" + ";";
            return s;
        }
    }

    [Serializable]
    public class Zoneinfo
    {
        public string Name;
        public double PathTcpPath;
        public double PathOrientation;
        public double PathExiAxis;
        public double Orientation;
        public double LinearAxis;
        public double RotatingAxis;

        /// <summary>
        /// The first element is always FALSE, followed by the six fields in declaration order.
        /// Numbers use ToString() with no culture argument, so the current culture decides the
        /// decimal separator.
        /// </summary>
        public override string ToString()
        {
            string s = "VAR zonedata " + Name + " := ";
            s += "[ FALSE" + ", ";
            s += PathTcpPath.ToString() + ", ";
            s += PathOrientation.ToString() + ", ";
            s += PathExiAxis.ToString() + ", ";
            s += Orientation.ToString() + ", ";
            s += LinearAxis.ToString() + ", ";
            s += RotatingAxis.ToString() + " ];";
            return s;
        }

    }
}
