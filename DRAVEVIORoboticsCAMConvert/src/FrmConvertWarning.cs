/*
 * Modal Yes/No/Cancel dialog that lists each program group with the settings reported by
 * CheckSettings, plus a line when CheckTool fails. The caller reads the user's choice from
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmConvertWarning : Form
    {
        public FrmConvertWarning(List<ProgramGroup> list)
        {
            InitializeComponent();

            BuildControls();
            m_rtext.Text = getText(list);
        }

        private void BuildControls()
        {
            m_btnCancel.Text = App.Resources.Cancel;
            m_btnNO.Text = App.Resources.No;
            m_btnYES.Text = App.Resources.Yes;
            label1.Text = App.Resources.CONVERT_WARNING_INFO;
            this.Text = App.Resources.CONVERT_WARNING_TITLE;
        }

        /// <summary>
        /// Builds one block per group: the group name, then a header and each CheckSettings entry
        /// indented by three spaces if there are any, then the tool line if CheckTool is false. A
        /// group with no findings still adds its name line, and a group with two entries gives four
        /// lines before any tool line.
        /// </summary>
        private string getText(List<ProgramGroup> list)
        {
            string str = string.Empty;

            foreach (ProgramGroup p in list)
            {
                str += p.Name + "\n";
                List<string> li = p.CheckSettings();
                if (li.Count != default(int))
                {
                    str += App.Resources.CONVERT_WARNING_SETTING_OUT + "\n";

                    foreach (string l in li)
                    {
                        str += "   " + l + "\n";
                    }
                }
                
                if (!p.CheckTool())
                {
                    str += App.Resources.CONVERT_WARNING_TOOL_WRONG + "\n";
                }
            }

            return str;
        }

        private void m_btnCancle_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnNO_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void m_btnYES_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }
    }


}
