/*
 * Dialog for editing six X/Y/Z offsets, one row of spinners per row, labelled G54 to G59 and held
 * at indices 0 to 5. A caller passes the current offsets to SetInitValue, which fills the spinners
 * and also keeps them as the baseline. After the dialog closes, GetSubCoordOffsetList returns the
 * edited values and GetChangedSubCoordIndex reports which rows differ from that baseline.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FormSubCoordinateSetting : Form
    {
        /// <summary>
        /// Baseline offsets, one three-element X/Y/Z array per row. The constructor fills it with
        /// six zero arrays, so change detection still works without SetInitValue; in that case any
        /// nonzero row counts as changed.
        /// </summary>
        List<double[]> _listPrevOffset = new List<double[]>();
        public FormSubCoordinateSetting()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized captions replace the designer texts.
            BuildControls();
            // Limits are set before any value is assigned, because NumericUpDown defaults to a
            // range of 0 to 100 and a negative or larger offset would throw.
            SetControls();
            _listPrevOffset.Add(new double[3]);
            _listPrevOffset.Add(new double[3]);
            _listPrevOffset.Add(new double[3]);
            _listPrevOffset.Add(new double[3]);
            _listPrevOffset.Add(new double[3]);
            _listPrevOffset.Add(new double[3]);
        }

        private void BuildControls()
        {
            m_btnCancel.Text = DRAVEVIO.Robotics.Process.App.Resources.Cancel;
            m_btnOK.Text = DRAVEVIO.Robotics.Process.App.Resources.OK;
            Text = DRAVEVIO.Robotics.Process.App.Resources.SUB_COORDINATE_SETTING_TITLE;
        }

        private void SetControls()
        {
            // Every axis of every row gets the same range of ±100000. With the designer's two
            // decimal places, -1234.56 is accepted, while 100000.01 is out of range.
            m_numG54X.Minimum = -100000;
            m_numG54X.Maximum = 100000;
            m_numG54Y.Minimum = -100000;
            m_numG54Y.Maximum = 100000;
            m_numG54Z.Minimum = -100000;
            m_numG54Z.Maximum = 100000;

            m_numG55X.Minimum = -100000;
            m_numG55X.Maximum = 100000;
            m_numG55Y.Minimum = -100000;
            m_numG55Y.Maximum = 100000;
            m_numG55Z.Minimum = -100000;
            m_numG55Z.Maximum = 100000;

            m_numG56X.Minimum = -100000;
            m_numG56X.Maximum = 100000;
            m_numG56Y.Minimum = -100000;
            m_numG56Y.Maximum = 100000;
            m_numG56Z.Minimum = -100000;
            m_numG56Z.Maximum = 100000;

            m_numG57X.Minimum = -100000;
            m_numG57X.Maximum = 100000;
            m_numG57Y.Minimum = -100000;
            m_numG57Y.Maximum = 100000;
            m_numG57Z.Minimum = -100000;
            m_numG57Z.Maximum = 100000;

            m_numG58X.Minimum = -100000;
            m_numG58X.Maximum = 100000;
            m_numG58Y.Minimum = -100000;
            m_numG58Y.Maximum = 100000;
            m_numG58Z.Minimum = -100000;
            m_numG58Z.Maximum = 100000;

            m_numG59X.Minimum = -100000;
            m_numG59X.Maximum = 100000;
            m_numG59Y.Minimum = -100000;
            m_numG59Y.Maximum = 100000;
            m_numG59Z.Minimum = -100000;
            m_numG59Z.Maximum = 100000;
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before closing lets a ShowDialog caller tell OK from Cancel and
            // decide whether to read the values back.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Needs at least six rows of at least three values each, or an out-of-range exception is
        /// raised. A value outside ±100000 makes the Value setter throw partway, leaving earlier
        /// spinners already updated.
        /// </summary>
        public void SetInitValue(List<double[]> listInit)
        {
            for (int i = 0; i < 6; i++)
            {
                // Stores the caller's own array references, so later changes the caller makes to
                // those arrays also change the baseline.
                _listPrevOffset[i] = listInit[i];
            }

            // In each array, element 0 is X, element 1 is Y and element 2 is Z.
            m_numG54X.Value = (decimal)listInit[0][0];
            m_numG54Y.Value = (decimal)listInit[0][1];
            m_numG54Z.Value = (decimal)listInit[0][2];

            m_numG55X.Value = (decimal)listInit[1][0];
            m_numG55Y.Value = (decimal)listInit[1][1];
            m_numG55Z.Value = (decimal)listInit[1][2];

            m_numG56X.Value = (decimal)listInit[2][0];
            m_numG56Y.Value = (decimal)listInit[2][1];
            m_numG56Z.Value = (decimal)listInit[2][2];

            m_numG57X.Value = (decimal)listInit[3][0];
            m_numG57Y.Value = (decimal)listInit[3][1];
            m_numG57Z.Value = (decimal)listInit[3][2];

            m_numG58X.Value = (decimal)listInit[4][0];
            m_numG58Y.Value = (decimal)listInit[4][1];
            m_numG58Z.Value = (decimal)listInit[4][2];

            m_numG59X.Value = (decimal)listInit[5][0];
            m_numG59Y.Value = (decimal)listInit[5][1];
            m_numG59Z.Value = (decimal)listInit[5][2];
        }

        public List<double[]> GetSubCoordOffsetList()
        {
            // Builds new arrays on every call, so the result can be kept or modified without
            // touching the spinners or the baseline.
            return new List<double[]>()
            {
                new double[3]{(double)m_numG54X.Value , (double) m_numG54Y.Value , (double) m_numG54Z.Value },
                new double[3]{(double)m_numG55X.Value , (double) m_numG55Y.Value , (double) m_numG55Z.Value },
                new double[3]{(double)m_numG56X.Value , (double) m_numG56Y.Value , (double) m_numG56Z.Value },
                new double[3]{(double)m_numG57X.Value , (double) m_numG57Y.Value , (double) m_numG57Z.Value },
                new double[3]{(double)m_numG58X.Value , (double) m_numG58Y.Value , (double) m_numG58Z.Value },
                new double[3]{(double)m_numG59X.Value , (double) m_numG59Y.Value , (double) m_numG59Z.Value }
            };
        }

        /// <summary>
        /// Returns the ascending indices of rows where any axis differs from the baseline. For
        /// example, if the baseline for G55 is (10, 0, 0) and its X spinner now reads 12.5, the
        /// result is [1]. The comparison is exact equality on the value converted back to double,
        /// with no tolerance.
        /// </summary>
        public List<int> GetChangedSubCoordIndex()
        {
            List<int> result = new List<int>();

            if((_listPrevOffset[0][0] != (double)m_numG54X.Value) ||
            (_listPrevOffset[0][1] != (double)m_numG54Y.Value) ||
            (_listPrevOffset[0][2] != (double)m_numG54Z.Value))
            {
                result.Add(0);
            }

            if ((_listPrevOffset[1][0] != (double)m_numG55X.Value) ||
            (_listPrevOffset[1][1] != (double)m_numG55Y.Value) ||
            (_listPrevOffset[1][2] != (double)m_numG55Z.Value))
            {
                result.Add(1);
            }

            if ((_listPrevOffset[2][0] != (double)m_numG56X.Value) ||
            (_listPrevOffset[2][1] != (double)m_numG56Y.Value) ||
            (_listPrevOffset[2][2] != (double)m_numG56Z.Value))
            {
                result.Add(2);
            }

            if ((_listPrevOffset[3][0] != (double)m_numG57X.Value) ||
            (_listPrevOffset[3][1] != (double)m_numG57Y.Value) ||
            (_listPrevOffset[3][2] != (double)m_numG57Z.Value))
            {
                result.Add(3);
            }

            if((_listPrevOffset[4][0] != (double)m_numG58X.Value)||
                (_listPrevOffset[4][1] != (double)m_numG58Y.Value)||
                (_listPrevOffset[4][2] != (double)m_numG58Z.Value)                
                )
            {
                result.Add(4);
            }

            if ((_listPrevOffset[5][0] != (double)m_numG59X.Value) ||
                (_listPrevOffset[5][1] != (double)m_numG59Y.Value) ||
                (_listPrevOffset[5][2] != (double)m_numG59Z.Value)
                )
            {
                result.Add(5);
            }

            // An empty list means every row still matches its baseline.
            return result;
        }
    }
}
