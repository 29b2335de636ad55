// Stand-in for the host program's SDK: a row of number boxes with an optional label.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class NumericTextBoxArray : UserControl
    {
        private readonly List<NumericTextBox> _boxes = new List<NumericTextBox>();
        private readonly Label _label = new Label { AutoSize = true };
        private bool _verticalLayout;
        private bool _showLabel = true;
        private bool _readOnly;
        private string _expressionErrorString = "Bad Expression";
        private string _minValueErrorString = "Value is below minimum";
        private bool _settingValues;
        private bool _valuesChanged;

        public NumericTextBoxArray()
        {
            Controls.Add(_label);
            NumTextBoxes = 3;
        }

        // Raised when any box's value changes.
        public event EventHandler ValueChanged;

        public NumericTextBox this[int index]
        {
            get { return _boxes[index]; }
        }

        public int NumTextBoxes
        {
            get
            {
                return _boxes.Count;
            }
            set
            {
                while (_boxes.Count > value)
                {
                    NumericTextBox last = _boxes[_boxes.Count - 1];
                    _boxes.Remove(last);
                    Controls.Remove(last);
                    last.Dispose();
                }
                while (_boxes.Count < value)
                {
                    NumericTextBox box = new NumericTextBox
                    {
                        ReadOnly = _readOnly,
                        ExpressionErrorString = _expressionErrorString,
                        MinValueErrorString = _minValueErrorString,
                    };
                    box.TextChanged += Box_TextChanged;
                    box.ValueChanged += Box_ValueChanged;
                    _boxes.Add(box);
                    Controls.Add(box);
                }
                LayoutBoxes();
            }
        }

        public bool VerticalLayout
        {
            get { return _verticalLayout; }
            set { _verticalLayout = value; LayoutBoxes(); }
        }

        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; LayoutBoxes(); }
        }

        public string LabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; LayoutBoxes(); }
        }

        // The quantity the values are given in.
        public BuiltinQuantity LabelQuantity { get; set; }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                foreach (NumericTextBox box in _boxes)
                {
                    box.ReadOnly = value;
                }
            }
        }

        // Shows the boxes' input errors when set.
        public ErrorProvider ErrorProviderControl { get; set; }

        public string ExpressionErrorString
        {
            get
            {
                return _expressionErrorString;
            }
            set
            {
                _expressionErrorString = value;
                _boxes.ForEach(b => b.ExpressionErrorString = value);
            }
        }

        public string MinValueErrorString
        {
            get
            {
                return _minValueErrorString;
            }
            set
            {
                _minValueErrorString = value;
                _boxes.ForEach(b => b.MinValueErrorString = value);
            }
        }

        public string MaxValueErrorString { get; set; }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutBoxes();
        }

        // Sets the boxes to the values, raising ValueChanged once when any of them changed.
        protected void SetValues(params double[] values)
        {
            _settingValues = true;
            _valuesChanged = false;
            try
            {
                for (int i = 0; i < values.Length && i < _boxes.Count; i++)
                {
                    _boxes[i].Value = values[i];
                }
            }
            finally
            {
                _settingValues = false;
            }
            if (_valuesChanged)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Box_ValueChanged(object sender, EventArgs e)
        {
            if (_settingValues)
            {
                _valuesChanged = true;
            }
            else
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Box_TextChanged(object sender, EventArgs e)
        {
            NumericTextBox box = (NumericTextBox)sender;
            if (ErrorProviderControl != null)
            {
                ErrorProviderControl.SetError(box, box.Error ?? string.Empty);
            }
        }

        // The label on the first line, the boxes side by side below it (or stacked).
        private void LayoutBoxes()
        {
            _label.Visible = _showLabel && !string.IsNullOrEmpty(_label.Text);
            int top = _label.Visible ? _label.Height : 0;
            int count = System.Math.Max(1, _boxes.Count);
            for (int i = 0; i < _boxes.Count; i++)
            {
                if (_verticalLayout)
                {
                    _boxes[i].Bounds = new Rectangle(0, top + i * _boxes[i].Height, Width, _boxes[i].Height);
                }
                else
                {
                    int width = Width / count;
                    _boxes[i].Bounds = new Rectangle(i * width, top, width - 2, _boxes[i].Height);
                }
            }
        }
    }
}
