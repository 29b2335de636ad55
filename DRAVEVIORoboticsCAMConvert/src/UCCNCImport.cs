/*
 * WinForms user control for choosing a CNC rule library template and the CNC source file to
 * convert. The constructor sets localized captions, fills the template list from the XML files in
 * the import template folder that pass the library check, and preselects the template saved in the
 * shared settings. InitPageImport restores the previously chosen source file from those settings.
 * The browse button stores the new path there, passes the file name to the generator and
 * classifies the file as G-code or APT. SaveData writes options and the chosen template back to
 * settings.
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
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class UCCNCImport : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_btnImportGCodeFile;
        private System.Windows.Forms.TextBox m_txtImportedFile;
        private System.Windows.Forms.Label _minPointLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cmbCNClib;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Compared against the upper-cased extension, so ".apt" and ".Cls" also match; any other
        /// extension, or none, means G-code.
        /// </summary>
        private static readonly string[] AptFileExtensions = { ".APT", ".CLS" };

        /// <summary>
        /// Set by InitPageImport when the saved file exists and by the browse dialog; otherwise it
        /// keeps its previous value.
        /// </summary>
        public SourceFileType SourceType { get; set; }

        public UCCNCImport()
        {
            // Controls must exist before BuildControls and InitGcode set their text and items.
            InitializeComponent();
            BuildControls();
            InitGcode();
            _minPointLabel.Visible = false;
        }

        private void InitGcode()
        {
            String templatedir = UICAMConverterSettings.Instance.ImportTemplatePath;

            // Creating the folder first keeps GetFiles from throwing on a fresh install.
            if (!System.IO.Directory.Exists(templatedir))
            {
                System.IO.Directory.CreateDirectory(templatedir);
            }

            String filename = UICAMConverterSettings.Instance.FilePathName;

            string[] libraries = System.IO.Directory.GetFiles(templatedir, "*" + ".xml");
            m_cmbCNClib.Items.Clear();
            if (libraries.Length > 0)
            {
                foreach (var library in libraries)
                {
                    // Only files passing the library check are offered, and only by file name, so
                    // the folder is implied by the settings path.
                    if (GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(library))
                    {
                        string name = System.IO.Path.GetFileName(library);
                        m_cmbCNClib.Items.Add(name);
                    }
                }
            }


            // With no valid template a warning is shown and the list stays empty with nothing
            // selected.
            if (m_cmbCNClib.Items.Count == 0)
            {
                MessageBox.Show(String.Format(App.Resources.TXT_WARNING_NO_IMPORT_TEMPLATE, UICAMConverterSettings.Instance.ImportTemplatePath), "No CNC code template file");
                return;
            }

            // Defaults to the first template, then switches to the saved template name if one
            // matches exactly (case-sensitive).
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

        private void BuildControls()
        {
            groupBox1.Text = App.Resources.IMPORT_INPUT_CNC_CODE;
            _minPointLabel.Text = App.Resources.IMPORT_INPUT_MIN_POINTS;
            label1.Text = App.Resources.IMPORT_INPUT_CNC_FILE;
        }

        /// <summary>
        /// Refreshes the page from settings each time it is shown.
        /// </summary>
        public void InitPageImport()
        {
            String templatedir = UICAMConverterSettings.Instance.ImportTemplatePath;

            if (!System.IO.Directory.Exists(templatedir))
            {
                System.IO.Directory.CreateDirectory(templatedir);
            }

            String filename = UICAMConverterSettings.Instance.FilePathName;
            
            /// check for filename File Correctness
            if (!System.IO.File.Exists(filename))
            {
                m_txtImportedFile.Text = string.Empty;
                UICAMConverterSettings.Instance.FilePathName = string.Empty;
            }
            else
            {
                m_txtImportedFile.Text = System.IO.Path.GetFileName(filename);
                SourceType = GetFileType(filename);
            }

            // Read-only so the path can only change through the browse dialog.
            m_txtImportedFile.ReadOnly = true;
        }

        private void m_btnImportGCodeFile_Click(object sender, EventArgs e)
        {

            OpenFileDialog objDlg = new OpenFileDialog();
            objDlg.Filter = App.Resources.IMPORT_INPUT_FILTER_CNC_FILE + " (*.nc;*.cls;*.apt)|*.nc;*.cls;*apt|" + App.Resources.IMPORT_INPUT_FILTER_GCODE_FILE + "(*.*)|*.*|" + App.Resources.IMPORT_INPUT_FILTER_APT_FILE + "(*.*)|*.*";
            objDlg.Title = App.Resources.IMPORT_INPUT_CNC_FILE;
            if (objDlg.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is 1-based: with the first filter the type comes from the extension,
                // so "part.cls" gives APT; the second filter forces G-code and the third APT,
                // whatever the extension.
                if (objDlg.FilterIndex == 1)
                {
                    SourceType = GetFileType(objDlg.FileName);
                }
                else if (objDlg.FilterIndex == 2)
                {
                    SourceType = SourceFileType.GCode;
                }
                else if (objDlg.FilterIndex == 3)
                {
                    SourceType = SourceFileType.APT;
                }

                // The path is saved before the generator is given the settings' file name without
                // extension.
                UICAMConverterSettings.Instance.FilePathName = objDlg.FileName;
                UIItems.Instance.Generator.SetCNCFileName(UICAMConverterSettings.Instance.FileNameWithoutExt);
                string fileName = UICAMConverterSettings.Instance.FilePathName;
                m_txtImportedFile.Text = System.IO.Path.GetFileName(fileName);
            }

        }

        /// <summary>
        /// For example "C:\job\part.nc" gives ".NC", which matches no APT extension, so G-code is
        /// returned.
        /// </summary>
        private SourceFileType GetFileType(string filename)
        {
            var fileType = SourceFileType.GCode;
            string ext = System.IO.Path.GetExtension(filename).ToUpper();

            //Check if this is APT file
            foreach (var item in AptFileExtensions)
            {
                if (ext.Equals(item))
                {
                    fileType = SourceFileType.APT;
                    break;
                }
            }

            return fileType;
        }




        public void SaveData()
        {
            // Copies the user's options into the static OperationData used by the conversion.
            OperationData.MergeOperationEnabled = UICAMConverterSettings.Instance.Options.MergeOperationEnabled;
            OperationData.MinPointCount = UICAMConverterSettings.Instance.Options.MinPoints;
            // Takes the visible combo text as the template file name for later sessions.
            UICAMConverterSettings.Instance.GCodeTemplateFileName = m_cmbCNClib.Text;
        }

        /// <summary>
        /// Returns only the displayed file name; the full path is kept in the settings.
        /// </summary>
        public string getImportedFile()
        {
            return m_txtImportedFile.Text;
        }


        public void CNCFileAlert()
        { 
            // Opens the file dialog from code; the handler does not use its sender or event
            // arguments.
            m_btnImportGCodeFile_Click(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; _minPointLabel is created here but hidden by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cmbCNClib = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnImportGCodeFile = new System.Windows.Forms.Button();
            this.m_txtImportedFile = new System.Windows.Forms.TextBox();
            this._minPointLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cmbCNClib);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_btnImportGCodeFile);
            this.groupBox1.Controls.Add(this.m_txtImportedFile);
            this.groupBox1.Controls.Add(this._minPointLabel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(2, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(434, 269);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Import CNC code";
            // 
            // m_cmbCNClib
            // 
            this.m_cmbCNClib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbCNClib.FormattingEnabled = true;
            this.m_cmbCNClib.Location = new System.Drawing.Point(215, 37);
            this.m_cmbCNClib.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbCNClib.Name = "m_cmbCNClib";
            this.m_cmbCNClib.Size = new System.Drawing.Size(182, 21);
            this.m_cmbCNClib.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 37);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "CNC Rule library";
            // 
            // m_btnImportGCodeFile
            // 
            this.m_btnImportGCodeFile.Location = new System.Drawing.Point(387, 86);
            this.m_btnImportGCodeFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnImportGCodeFile.Name = "m_btnImportGCodeFile";
            this.m_btnImportGCodeFile.Size = new System.Drawing.Size(27, 19);
            this.m_btnImportGCodeFile.TabIndex = 6;
            this.m_btnImportGCodeFile.Text = "...";
            this.m_btnImportGCodeFile.UseVisualStyleBackColor = true;
            this.m_btnImportGCodeFile.Click += new System.EventHandler(this.m_btnImportGCodeFile_Click);
            // 
            // m_txtImportedFile
            // 
            this.m_txtImportedFile.Location = new System.Drawing.Point(215, 87);
            this.m_txtImportedFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtImportedFile.Name = "m_txtImportedFile";
            this.m_txtImportedFile.Size = new System.Drawing.Size(162, 20);
            this.m_txtImportedFile.TabIndex = 3;
            // 
            // _minPointLabel
            // 
            this._minPointLabel.AutoSize = true;
            this._minPointLabel.Location = new System.Drawing.Point(6, 134);
            this._minPointLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._minPointLabel.Name = "_minPointLabel";
            this._minPointLabel.Size = new System.Drawing.Size(202, 13);
            this._minPointLabel.TabIndex = 2;
            this._minPointLabel.Text = "Minimum points number in each operation";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 89);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Import CNC code file";
            // 
            // UCCNCImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCCNCImport";
            this.Size = new System.Drawing.Size(438, 283);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
