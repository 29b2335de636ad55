// Stand-in for the host program's SDK: a text box holding a number.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class NumericTextBox : TextBox
    {
        private double _value;
        private bool _settingText;

        public NumericTextBox()
        {
            SetText();
        }

        // Raised when typing or code changes the value.
        public event EventHandler ValueChanged;

        public double MinValue { get; set; } = double.MinValue;

        // What is wrong with the typed text, or null while it is a valid number.
        internal string Error { get; private set; }

        internal string ExpressionErrorString { get; set; } = "Bad Expression";

        internal string MinValueErrorString { get; set; } = "Value is below minimum";

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                bool changed = _value != value;
                _value = value;
                Error = null;
                SetText();
                if (changed)
                {
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        // Parses the typed text before TextChanged handlers run, so they see the current Error.
        protected override void OnTextChanged(EventArgs e)
        {
            bool changed = false;
            if (!_settingText)
            {
                double typed;
                if (!double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                {
                    Error = ExpressionErrorString;
                }
                else if (typed < MinValue)
                {
                    Error = MinValueErrorString;
                }
                else
                {
                    Error = null;
                    changed = typed != _value;
                    _value = typed;
                }
            }
            base.OnTextChanged(e);
            if (changed)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SetText()
        {
            _settingText = true;
            Text = _value.ToString("0.###", CultureInfo.CurrentCulture);
            _settingText = false;
        }
    }
}
