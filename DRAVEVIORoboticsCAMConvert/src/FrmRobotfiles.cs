/*
 * Lets the user pick two XML rule libraries. Export libraries come from the generator's
 * TemplateDir and are filtered by ExportRuleLibraryBuilder. CNC import libraries come from
 * ImportTemplatePath and are filtered by GcodeRuleLibraryBuilder. Both combo boxes list only file
 * names and start on the stored name, or else on the first entry. Details rebuilds both libraries
 * from folder plus shown name and opens FrmTemplateDetails. OK writes both names back into the
 * UIItems and UICAMConverterSettings singletons, while closing the form any other way leaves them
 * untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers.ProgramModel;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using System.Data.Common;

using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.AppFx;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Dialog for choosing the export and import rule libraries. Nothing is saved unless OK is
    /// pressed.
    /// </summary>
    public class FrmRobotfiles : Form
    {
        /// <summary>
        /// Never assigned in this form, so Dispose only reaches base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox m_cmbCNClib;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cmbTemplate;
        private System.Windows.Forms.Button m_BtnDetail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnOK;

        public FrmRobotfiles()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it sets the captions of the controls
            // created there, replacing the designer's fixed texts with resource strings.
            BuildControls();

            // Each call fills its own list and may show its own warning, so both warnings can
            // appear before the dialog opens.
            InitExport();
            InitGcode();
        }




        private void BuildControls()
        {            
         
            label2.Text = App.Resources.FILES_GCODE_TEMPLATE_LIB;            
            m_BtnDetail.Text = App.Resources.FILES_BUTTON_DETAIL;
            label1.Text = App.Resources.FILES_EXPORT_TEMPLATE_TEXT;
            m_btnOK.Text = App.Resources.OK;
            Text = App.Resources.TREENODE_PROP_TEMPLATES;
        }


        /// <summary>
        /// Lists the export libraries in the generator's TemplateDir that pass CheckExportLibrary,
        /// and preselects TemplateFileName.
        /// </summary>
        private void InitExport()
        {

            string templatedir = UIItems.Instance.Generator.TemplateDir;


            // Creating the folder first keeps Directory.GetFiles from throwing on a missing
            // directory.
            if (!System.IO.Directory.Exists(templatedir))
            {
                System.IO.Directory.CreateDirectory(templatedir);
            }

            m_cmbTemplate.Items.Clear();
            string[] libraries = System.IO.Directory.GetFiles(templatedir, "*" + ".xml");

            foreach (var library in libraries)
            {
                // Files that fail the check are skipped without any message; only an empty result
                // produces the warning below.
                if (ExportRuleLibraryBuilder.CheckExportLibrary(library))
                {
                    // Only the file name is listed, e.g. "C:\Export\robot.xml" becomes
                    // "robot.xml". The folder is supplied again when the library is built.
                    string name = System.IO.Path.GetFileName(library);                   
                    m_cmbTemplate.Items.Add(name);

                }
            }

            if (m_cmbTemplate.Items.Count == 0)
            {
                // After this warning the combo has no selection, so its Text stays empty and that
                // empty name is what Details and OK then use.
                MessageBox.Show(String.Format(App.Resources.TXT_WARNING_NO_EXPORT_TEMPLATE, UIItems.Instance.Generator.TemplateDir), "No export template file");
                return;
            }

            // The first library is the fallback when the stored name matches no entry. The
            // comparison is exact and case-sensitive.
            m_cmbTemplate.SelectedIndex = 0;

            if (m_cmbTemplate.Items.Count > 0)
            {
                // The first exact match wins. If nothing matches, the preset index 0 stays, e.g. a
                // stored "Robot.xml" does not select a listed "robot.xml".
                for (int i = 0; i < m_cmbTemplate.Items.Count; i++)
                {
                    if (m_cmbTemplate.Items[i].ToString() == UIItems.Instance.Generator.TemplateFileName)
                    {
                        m_cmbTemplate.SelectedIndex = i;
                        break;
                    }
                }

            }

        }



        /// <summary>
        /// Builds the same import library list as the import panel, from ImportTemplatePath and
        /// GCodeTemplateFileName.
        /// </summary>
        public void InitGcode()
        {
            String templatedir = UICAMConverterSettings.Instance.ImportTemplatePath;

            if (!System.IO.Directory.Exists(templatedir))
            {
                System.IO.Directory.CreateDirectory(templatedir);
            }

            String filename = UICAMConverterSettings.Instance.FilePathName;

            // Follows the same create, filter and preselect steps as InitExport, but the folder
            // comes from the converter settings and CheckCNCCodeLibrary is the filter.
            string[] libraries = System.IO.Directory.GetFiles(templatedir, "*" + ".xml");
            m_cmbCNClib.Items.Clear();
            if (libraries.Length > 0)
            {
                foreach (var library in libraries)
                {
                    if (GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(library))
                    {
                        string name = System.IO.Path.GetFileName(library);
                        m_cmbCNClib.Items.Add(name);
                    }
                }
            }


            if (m_cmbCNClib.Items.Count == 0)
            {
                // The warning names the import folder so the user knows where CNC rule libraries
                // are expected.
                MessageBox.Show(String.Format(App.Resources.TXT_WARNING_NO_IMPORT_TEMPLATE, UICAMConverterSettings.Instance.ImportTemplatePath), "No CNC code template file");
                return;
            }

            m_cmbCNClib.SelectedIndex = 0;

            if (m_cmbCNClib.Items.Count > 0)
            {
                for (int i = 0; i < m_cmbCNClib.Items.Count; i++)
                {
                    // Preselects by GCodeTemplateFileName with the same exact, case-sensitive
                    // comparison as the export list.
                    if (m_cmbCNClib.Items[i].ToString() == UICAMConverterSettings.Instance.GCodeTemplateFileName)
                    {
                        m_cmbCNClib.SelectedIndex = i;
                        break;
                    }
                }

            }          
        }



        /// <summary>
        /// Each library is loaded from its folder plus the file name shown. The details dialog
        /// opens only if neither builder returns null; otherwise the click does nothing.
        /// </summary>
        private void m_BtnDetail_Click(object sender, EventArgs e)
        {
            // With DropDownList style, Text is the selected file name, so the libraries are
            // rebuilt from disk on every click and reflect the current choice, not the stored one.
            var exportLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(UIItems.Instance.Generator.TemplateDir, m_cmbTemplate.Text);
            var importLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(UICAMConverterSettings.Instance.ImportTemplatePath, m_cmbCNClib.Text);

            if (exportLibrary != null &&  importLibrary != null)
            {
                // Opened modally, so this dialog waits until the details form is closed.
                var form = new FrmTemplateDetails(exportLibrary, importLibrary);
                form.ShowDialog();
            }              
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // Each combo text is the selected file name, or empty if that list had no entries.
            UICAMConverterSettings.Instance.GCodeTemplateFileName = m_cmbCNClib.Text;
            // Stores the export choice on the generator; both names are written even when one list
            // was empty.
            UIItems.Instance.Generator.TemplateFileName = m_cmbTemplate.Text;
            // No DialogResult is set, so a caller using ShowDialog gets Cancel here too; the
            // choice is already stored in the settings.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both combos use DropDownList style, so only names that passed the library checks can be
        /// chosen, never typed text.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cmbCNClib = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cmbTemplate = new System.Windows.Forms.ComboBox();
            this.m_BtnDetail = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cmbCNClib
            // 
            this.m_cmbCNClib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbCNClib.FormattingEnabled = true;
            this.m_cmbCNClib.Location = new System.Drawing.Point(127, 23);
            this.m_cmbCNClib.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cmbCNClib.Name = "m_cmbCNClib";
            this.m_cmbCNClib.Size = new System.Drawing.Size(182, 21);
            this.m_cmbCNClib.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "CNC Rule library";
            // 
            // m_cmbTemplate
            // 
            this.m_cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbTemplate.FormattingEnabled = true;
            this.m_cmbTemplate.Location = new System.Drawing.Point(127, 65);
            this.m_cmbTemplate.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cmbTemplate.Name = "m_cmbTemplate";
            this.m_cmbTemplate.Size = new System.Drawing.Size(182, 21);
            this.m_cmbTemplate.TabIndex = 10;
            // 
            // m_BtnDetail
            // 
            this.m_BtnDetail.Location = new System.Drawing.Point(157, 105);
            this.m_BtnDetail.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_BtnDetail.Name = "m_BtnDetail";
            this.m_BtnDetail.Size = new System.Drawing.Size(74, 25);
            this.m_BtnDetail.TabIndex = 9;
            this.m_BtnDetail.Text = "Details";
            this.m_BtnDetail.UseVisualStyleBackColor = true;
            this.m_BtnDetail.Click += new System.EventHandler(this.m_BtnDetail_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 67);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Export Rule library";
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(235, 105);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(74, 25);
            this.m_btnOK.TabIndex = 11;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // FrmRobotfiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 141);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_cmbTemplate);
            this.Controls.Add(this.m_BtnDetail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_cmbCNClib);
            this.Controls.Add(this.label2);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FrmRobotfiles";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
