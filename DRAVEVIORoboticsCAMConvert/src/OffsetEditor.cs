using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class OffsetEditor : UserControl
    {
        public event OnValueChanged ValueChanged;       //event raised when any value of the offset was edited in the UI

        public delegate void OnValueChanged();          //the type of the above event


        public OffsetEditor()
        {
            InitializeComponent();

            _labelTrans.Text = DRAVEVIO.Robotics.Process.App.Resources.TXT_POSITIONXYZ;
            _labelOrient.Text = DRAVEVIO.Robotics.Process.App.Resources.TXT_ORIENTATION;

            SizeChanged += new EventHandler(OffsetEditor_SizeChanged);

            //call this function ONCE after UI controls were initialised!
            Subscribe();
        }

        /// <summary>
        /// Enables/disables the numeric up down controls within the offset editor
        /// </summary>
        /// <param name="enable">enables if true, disables if false</param>
        public void EnableNumericUpDowns(bool enable)
        {
            // The labels are in Controls too, so they are disabled along with the fields.
            foreach (Control c in Controls)
            {
                c.Enabled = enable;
            }
        }

        public Matrix4 Offset         //should always be current
        {
            get
            {
                // Example: the designer default of 1000 mm in _nudX gives x = 1.0.
                double x = Convert.ToDouble(_nudX.Value) / 1000;    //convert from (mm) to (m)
                double y = Convert.ToDouble(_nudY.Value) / 1000;
                double z = Convert.ToDouble(_nudZ.Value) / 1000;

                double rx = Convert.ToDouble(_nudRX.Value);
                double ry = Convert.ToDouble(_nudRY.Value);
                double rz = Convert.ToDouble(_nudRZ.Value);

                rx = Globals.DegToRad(rx);      //convert from (degree) to (radian)
                ry = Globals.DegToRad(ry);
                rz = Globals.DegToRad(rz);

                return new Matrix4(new Vector3(x, y, z), new Quaternion(rx, ry, rz));
            }
            set
            {
                Matrix4 m = value;

                double x = m.Translation.x;
                double y = m.Translation.y;
                double z = m.Translation.z;
                double rx = m.EulerZYX.x;
                double ry = m.EulerZYX.y;
                double rz = m.EulerZYX.z;

                x *= 1000;      //convert from (m) to (mm)
                y *= 1000;
                z *= 1000;
                rx = Globals.RadToDeg(rx);
                ry = Globals.RadToDeg(ry);
                rz = Globals.RadToDeg(rz);

                // Each assignment that changes a value raises that field's ValueChanged, so one
                // set can notify the host up to six times; set EnableNotify to false first to
                // suppress this. A value outside a field's Minimum/Maximum (±10000 mm, ±360 deg)
                // makes the assignment throw, and the fields already assigned keep their new
                // values.
                _nudX.Value = (decimal)x;
                _nudY.Value = (decimal)y;
                _nudZ.Value = (decimal)z;
                _nudRX.Value = (decimal)rx;
                _nudRY.Value = (decimal)ry;
                _nudRZ.Value = (decimal)rz;
            }
        }

        private bool _bEnableNotify = true;

        public bool EnableNotify
        {
            set { _bEnableNotify = value; }
        }

        /// <summary>
        /// Subscribes to the events sent by the fields of the numeric up/down controls.
        /// Has to be called ONCE after all UI controls were initialized.
        /// </summary>
        private void Subscribe()
        {
            // Every call adds another handler, so a second call would report each edit twice.
            _nudX.ValueChanged += new EventHandler(_nud_ValueChanged);
            _nudY.ValueChanged += new EventHandler(_nud_ValueChanged);
            _nudZ.ValueChanged += new EventHandler(_nud_ValueChanged);

            _nudRX.ValueChanged += new EventHandler(_nud_ValueChanged);
            _nudRY.ValueChanged += new EventHandler(_nud_ValueChanged);
            _nudRZ.ValueChanged += new EventHandler(_nud_ValueChanged);
        }

        void OffsetEditor_SizeChanged(object sender, EventArgs e)
        {
            int margin = 10;
            // Three fields share the width minus two gaps. At the designer width 279, wgt = 259
            // and each field is 86 wide, placed at x = 0, 96 and 192, so the last ends at 278.
            int wgt = Width - 2 * margin;

            _labelTrans.Bounds = new Rectangle(0, 0, wgt, 14);

            int y = _labelTrans.Bottom + 1;
            _nudX.Bounds = new Rectangle(0, y, wgt / 3, 16);
            _nudY.Bounds = new Rectangle(_nudX.Right + margin, y, wgt / 3, 16);
            _nudZ.Bounds = new Rectangle(_nudY.Right + margin, y, wgt / 3, 16);

            y = _nudX.Bottom + 10;
            _labelOrient.Bounds = new Rectangle(0, y, wgt, 14);

            y = _labelOrient.Bottom + 1;
            _nudRX.Bounds = new Rectangle(0, y, wgt / 3, 16);
            _nudRY.Bounds = new Rectangle(_nudRX.Right + margin, y, wgt / 3, 16);
            _nudRZ.Bounds = new Rectangle(_nudRY.Right + margin, y, wgt / 3, 16);

            base.OnResize(e);
        }

        private void _nud_ValueChanged(object sender, EventArgs e)
        {
            // Raised once per changed field, without saying which one, so a receiver must read
            // Offset to get the values.
            if (ValueChanged != null && _bEnableNotify)
            {
                ValueChanged();
            }
        }
    }
}
