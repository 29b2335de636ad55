/*
 * Dialog for choosing a G-code rule library from the XML files in the import template folder. The
 * constructor fills the combo box at once and preselects the file name last saved in settings. OK
 * writes the chosen name back to UICAMConverterSettings, which is the only way the choice leaves
 * this form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmGcodeTemplate : Form
    {
        public FrmGcodeTemplate()
        {
            InitializeComponent();
            BuildControls();
            InitGcode();
        }

        private void BuildControls()
        {
            label2.Text = App.Resources.GCODE_TEMPLATE_LIB;
            button1.Text = App.Resources.OK;
            this.Text = App.Resources.GCODE_TEMPLATE_TITLE;
        }

        private void InitGcode()
        {
            String strTemp = UICAMConverterSettings.Instance.ImportTemplatePath;
            if (!Directory.Exists(strTemp))
            {
                // Creating the folder when it is missing lets GetFiles run without failing on a
                // nonexistent path; the file list is then simply empty.
                Directory.CreateDirectory(strTemp);
            }
            String[] lib = Directory.GetFiles(strTemp, "*.xml");
            m_cmbCNClib.Items.Clear();

            if (lib.Length > 0)
            {
                foreach (String x in lib)
                {
                    if (GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(x))
                    {
                        // Keeps only the part after the last backslash, so dir\rules.xml becomes
                        // rules.xml; with no backslash, LastIndexOf returns -1 and the whole path
                        // is kept.
                        String temp = x.Substring(x.LastIndexOf('\\') + 1);
                        m_cmbCNClib.Items.Add(temp);
                    }
                }
            }
            if (m_cmbCNClib.Items.Count == 0)
            {
                MessageBox.Show(String.Format(DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_NO_IMPORT_TEMPLATE, UICAMConverterSettings.Instance.ImportTemplatePath), "No CNC code template file");
            }
            else
            {
                // Defaults to the first valid file; the loop below replaces it only on an exact,
                // case-sensitive match with the saved name.
                m_cmbCNClib.SelectedIndex = 0;
                if (m_cmbCNClib.Items.Count > 0)
                {
                    for (int i = 0; i < m_cmbCNClib.Items.Count; i++)
                    {
                        if (m_cmbCNClib.Items[i].ToString() == UICAMConverterSettings.Instance.GCodeTemplateFileName)
                        {
                            m_cmbCNClib.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            UICAMConverterSettings.Instance.GCodeTemplateFileName = m_cmbCNClib.Text;
            Close();
        }
    }
}
