/*
 * Edits the export options held by a RapidGenerator through a modal dialog. The constructor builds
 * the controls and sets their localized text, then copies the generator's stored user settings
 * into them, then lists the template files. SetControls makes sure ZoneList holds exactly one
 * "customized_zone". The OK handler checks the inputs in a fixed order and stops at the first
 * failure, leaving the generator unchanged. Only after every check passes does it write the values
 * back, create the export folder, store the template name and close with DialogResult.OK. The
 * caller must set StationSetting before OK is pressed, because the duplicate-name check reads its
 * work object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.AppFx
{
    public partial class FrmExportSettings : Form
    {
        /// <summary>
        /// Shared state for every method here; settings are read from and written to its
        /// _ExportSettings.exportUserDefinedAtts.
        /// </summary>
        private RapidGenerator _generator = null;
        /// <summary>
        /// Base folder taken from exportBaseAtts._fileFord; the module name is appended to it to
        /// form the folder shown in m_txtFolder.
        /// </summary>
        private string _HomePath = string.Empty;

        /// <summary>
        /// Order matters: InitializeComponent must create the controls before BuildControls and
        /// SetControls touch them, and _generator must be assigned before SetControls reads it.
        /// </summary>
        public FrmExportSettings(RapidGenerator generator)
        {
            InitializeComponent();
            //初始化生成器
            _generator = generator;
            BuildControls();
            SetControls();
            ToolNames = new List<string>();
            //新的生成器里可选择多个Template
            InitTemplate();
        }

        #region Property

        /// <summary>
        /// Read only by CheckDuplicateName, which uses WorkObject.Name, so it must be assigned
        /// before the OK button is clicked.
        /// </summary>
        public StationSetting StationSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty list; each entry is checked as "Tool Data" in CheckDuplicateName.
        /// </summary>
        public List<string> ToolNames
        {
            get;
            set;
        }

        #endregion//#region Property

        #region Private Method

        //给控件赋文本值
        /// <summary>
        /// Init the controls' text.
        /// </summary>
        private void BuildControls()
        {
            //Title 
            this.Text = Resources.EXPORT_SETTING_DIALOG;
            m_gprGeneralSettings.Text = Resources.ExportSettings;
            m_grpFolder.Text = Resources.FolderMainFileName;
            m_lblMainModule.Text = Resources.MainModuleName;
            m_lblMainRoutine.Text = Resources.MainRoutineName;
            m_lblExportFolder.Text = Resources.ExportFolder;
            m_grpWobjTooldata.Text = Resources.WorkObjectAndTooldata;
            m_cboxShowtool.Text = Resources.EXPORT_SHOW_TOOL;
            m_btnEditZone.Text = Resources.Edit;
            //New Template
            m_grpTemplateLibrary.Text = Resources.ExportTemplateLibrary;
            m_lblActiveTemplate.Text = Resources.ActiveTemplate;
            m_btnDetail.Text = Resources.Details;

            m_grpAdvancedSettings.Text = Resources.AdvancedSettings;
            m_grpSplitting.Text = Resources.SplittingMethod;
            m_cboxSplit.Text = Resources.EXPORT_SPLIT_OPERATION;
            // The designer's fixed entries are replaced by localized ones in the same order: index
            // 0 means max line and index 1 means max size, the mapping SetControls and the OK
            // handler use for MaxType.
            m_cmbMaxType.Items.Clear();
            m_cmbMaxType.Items.AddRange(new object[]{Resources.EXPORT_SPLIT_MAX_LINE,
                                                 Resources.EXPORT_SPLIT_MAX_SIZE});

            m_btnOK.Text = Resources.OK;
            m_btnCancel.Text = Resources.Cancel;

            // Moves the buttons and resizes the form whenever the advanced group expands or
            // collapses.
            m_grpAdvancedSettings.CollapseChanged += new CollapsibleGroupBox.OnCollapseChanged(collapsibleGroupBox1_CollapseChanged);
        }

        private void InitTemplate()
        {
            // A missing folder is created first, because Directory.GetFiles throws on a folder
            // that does not exist.
            string templatePath = _generator.TemplateDir;

            //if not has this path
            if (!Directory.Exists(templatePath))
            {
                RAHelper.RACreateDirectory(templatePath);
            }
            m_CmbTemplate.Items.Clear();
            string[] files = Directory.GetFiles(templatePath, "*.xml");
            foreach (string file in files)
            {
                //if the file is not a machining Template
                bool isOk = ExportRuleLibraryBuilder.CheckExportLibrary(file);
                if (isOk == false)
                    continue;
                // Only files that pass CheckExportLibrary are listed, and each is listed by bare
                // file name without its folder.
                string name = Path.GetFileName(file);
                m_CmbTemplate.Items.Add(name);
            }
            // With no valid template the warning is shown but the dialog still opens, and no
            // template item is selected.
            if (m_CmbTemplate.Items.Count == 0)
            {
                string warn = string.Format(Resources.TXT_WARNING_NO_EXPORT_TEMPLATE, _generator.TemplateDir);
                MessageBox.Show(warn, "No export template file");
            }
            else
            {
                // The first item is the default, and it is replaced by the entry equal to
                // TemplateFileName; for example, with a.xml and b.xml and a stored b.xml, index 1
                // is selected.
                m_CmbTemplate.SelectedIndex = 0;
                if (m_CmbTemplate.Items.Count > 0)
                {
                    for (int i = 0; i < m_CmbTemplate.Items.Count; i++)
                    {
                        string name = m_CmbTemplate.Items[i].ToString();
                        if (name == _generator.TemplateFileName)
                        {
                            m_CmbTemplate.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            m_btnDetail.Visible = false;
        }

        private void collapsibleGroupBox1_CollapseChanged(CollapsibleGroupBox sender, Boolean bCollapsed)
        {
            // Puts both buttons 20 px below the group's new bottom and grows the form by the
            // distance the OK button moved; for example, a group bottom going from 352 to 432
            // moves OK from bottom 383 to 473, so the height grows by 90. Collapsing gives a
            // negative change and shrinks the form.
            int dOldY = m_btnOK.Bottom;
            m_btnOK.Top = m_grpAdvancedSettings.Bottom + 20;
            m_btnCancel.Top = m_grpAdvancedSettings.Bottom + 20;
            this.Height += m_btnOK.Bottom - dOldY;
        }
        
        //设置控件
        private void SetControls()
        {
            // Copies the stored settings into the controls; with base folder Home and module Mod1,
            // the folder box shows Home\Mod1.
            _HomePath = this._generator._ExportSettings.exportBaseAtts._fileFord;
            m_txtModuleName.Text = this._generator._ExportSettings.exportUserDefinedAtts.ModuleName;
            m_txtRoutineName.Text = this._generator._ExportSettings.exportUserDefinedAtts.RoutineName;
            m_txtFolder.Text = Path.Combine(_HomePath, m_txtModuleName.Text);
            m_cboxSplit.Checked = this._generator._ExportSettings.exportUserDefinedAtts.Split;
            this.m_cboxShowtool.Checked = this._generator._ExportSettings.exportUserDefinedAtts.ShowToolAndWork;
            // More than one "customized_zone" means all of them are removed, so the next check
            // re-adds exactly one; when there is none, one is added.
            if (_generator.ZoneList.Count(item => item.Name == "customized_zone") > 1)
            {
                _generator.ZoneList.RemoveAll(item => item.Name == "customized_zone");
            }
            if (_generator.ZoneList.Count(item => item.Name == "customized_zone") == 0)
            {
                _generator.AddCustomizedZone();
            }
            // Zone names are appended after the designer's fixed z0 to z200 entries, so the list
            // holds both sets.
            foreach (Zoneinfo var in _generator.ZoneList)
            {
                m_cmbZone.Items.Add(var.Name);
            }
            ExportUserDefinedAtts udAts = _generator._ExportSettings.exportUserDefinedAtts;
            // A stored ZONE object selects "customized_zone"; otherwise the stored name is
            // selected. Each selection fires m_cmbZone_SelectedIndexChanged, which shows or hides
            // the Edit button.
            if (udAts.ZONE != null)
            {
                m_cmbZone.SelectedItem = "customized_zone";
            }
            else
            {
                m_cmbZone.SelectedItem = udAts.Zone;
            }
            
            // MaxType is used directly as the index of the two-item list, so only 0 or 1 is valid
            // here.
            m_cmbMaxType.SelectedIndex = _generator._ExportSettings.exportUserDefinedAtts.MaxType;
            
         
            if (0 == _generator._ExportSettings.exportUserDefinedAtts.MaxType)
                m_labMaxUnit.Visible = false;
            else
                m_labMaxUnit.Visible = true;

            m_txtMax.Text = _generator._ExportSettings.exportUserDefinedAtts.Max.ToString();
            // Same rule as m_cboxSplit_CheckedChanged: the type and value inputs can be used only
            // while splitting is on.
            if (m_cboxSplit.Checked)
            {
                m_cmbMaxType.Enabled = true;
                m_txtMax.Enabled = true;
            }
            else
            {
                m_cmbMaxType.Enabled = false;
                m_txtMax.Enabled = false;
            }
            // On this list-only combo, setting Text picks the item with matching text, so the
            // stored Zone name applied last can replace the selection made above.
            m_cmbZone.Text = _generator._ExportSettings.exportUserDefinedAtts.Zone;
        }

       
        //改变mune的索引
        private void m_cmbMaxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The KB unit applies only to the size limit; a line count shows no unit.
            if (0 == m_cmbMaxType.SelectedIndex)
                m_labMaxUnit.Visible = false;
            else
                m_labMaxUnit.Visible = true;

        }

        //检查是否名称有重复
        private string CheckDuplicateName()
        {
            // NameType is a struct here, so each Add copies the current field values and t can be
            // reused. The list gathers every name the export may emit: fixed prefixes, the work
            // object, the tools, the module and routine names, the speed names vCN1 to vCN10 and
            // each zone. An empty result means no clash, as the OK handler reads it.
            List<NameType> names = new List<NameType>();
            NameType t;
            t.Name = "Group_";
            t.Type = "Group";
            names.Add(t);
            t.Name = "Path_";
            t.Type = "Path";

            names.Add(t);
            t.Name = this.StationSetting.WorkObject.Name;
            t.Type = "Work Object";
            names.Add(t);


            foreach (string sType in ToolNames)
            {
                t.Name = sType;
                t.Type = "Tool Data";
                names.Add(t);
            }
            t.Name = m_txtModuleName.Text;
            t.Type = "Main Module Name";
            names.Add(t);
            t.Name = m_txtRoutineName.Text;
            t.Type = "Main Routine Name";
            names.Add(t);
            t.Name = "vCN1";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN2";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN3";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN4";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN5";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN6";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN7";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN8";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN9";
            t.Type = "Speed Data";
            names.Add(t);
            t.Name = "vCN10";
            t.Type = "Speed Data";
            names.Add(t);
            // This includes the "customized_zone" entry that SetControls guarantees.
            foreach (Zoneinfo zone in this._generator.ZoneList)
            {
                t.Name = zone.Name;
                t.Type = "Zone Data";
                names.Add(t);
            }
            return RASyntaxChecker.CheckDuplicateName(names);
        }

        //设置按钮点击响应的事件
        private void m_settingButton_Click(object sender, EventArgs e)
        {
            //检查Max字符串格式
            if (0 == this.m_cmbMaxType.SelectedIndex)
            {
                // Max is validated by the selected type even when splitting is off, since the
                // value is stored either way.
                if (!ExportSettingHelper.m_boxMaxLine_Check(m_txtMax.Text))
                {
                    MessageBox.Show(Resources.TXT_WARNING_MAX_LINE_ERROR);
                    return;
                }
            }
            else
            {
                if (!ExportSettingHelper.m_boxMaxSize_Check(m_txtMax.Text))
                {
                    MessageBox.Show(Resources.TXT_WARNING_MAX_SIZE_ERROR);
                    return;
                }
            }
            string sError = RASyntaxChecker.Check(InputType.ProgramName, m_txtModuleName.Text);
            if (sError != string.Empty)
            {
                MessageBox.Show(Resources.TXT_WARNING_MODULE_ERROR + "( " + m_txtModuleName.Text + " ), " + sError + ".");
                return;
            }
            sError = RASyntaxChecker.Check(InputType.ProgramName, m_txtRoutineName.Text);
            if (sError != string.Empty)
            {
                MessageBox.Show(Resources.TXT_WARNING_ROUTINE_ERROR + "( " + m_txtRoutineName.Text + " ), " + sError + ".");
                return;
            }
            sError = CheckDuplicateName();
            if (sError != string.Empty)
            {
                MessageBox.Show(sError);
                return;
            }
            // This rejects a module name and a routine name that clash with each other, after each
            // passed its own syntax check.
            if (!RASyntaxChecker.CheckName(new List<string> { m_txtModuleName.Text, m_txtRoutineName.Text }))
            {
                MessageBox.Show(Resources.TXT_WARNING_NAME_SAME_ERROR);
                return;
            }
            //参数赋值
            _generator._ExportSettings.exportUserDefinedAtts.Max =Convert.ToInt32(m_txtMax.Text);

            // MaxType is saved as the combo index, the same mapping SetControls reads back.
            _generator._ExportSettings.exportUserDefinedAtts.MaxType = m_cmbMaxType.SelectedIndex;
            // A combo name with no matching ZoneList entry, such as a designer entry like z50 that
            // ZoneList does not hold, clears ZONE and keeps only the name. A match stores both the
            // object and its name.
            Zoneinfo zone = _generator.ZoneList.Find(delegate(Zoneinfo item)
            {
                return item.Name == m_cmbZone.Text;
            });
            if (zone != null)
            {
                _generator._ExportSettings.exportUserDefinedAtts.ZONE = zone;
                _generator._ExportSettings.exportUserDefinedAtts.Zone = _generator._ExportSettings.exportUserDefinedAtts.ZONE.Name;
            }
            else
            {
                _generator._ExportSettings.exportUserDefinedAtts.ZONE = null;
                _generator._ExportSettings.exportUserDefinedAtts.Zone = m_cmbZone.Text;
            }
            _generator._ExportSettings.exportUserDefinedAtts.Split = m_cboxSplit.Checked;
            _generator._ExportSettings.exportUserDefinedAtts.ShowToolAndWork = m_cboxShowtool.Checked;
            _generator._ExportSettings.exportUserDefinedAtts.ModuleName = m_txtModuleName.Text;
            _generator._ExportSettings.exportUserDefinedAtts.RoutineName = m_txtRoutineName.Text;
            // The folder shown, base folder plus module name, is created if it does not exist yet.
            if (!Directory.Exists(m_txtFolder.Text))
            {
                RAHelper.RACreateDirectory(m_txtFolder.Text);
            }
            // Stored as the combo text, which is the bare file name
            // in InitTemplate; InitTemplate compares against the same form to restore the
            // selection.
            _generator.TemplateFileName = m_CmbTemplate.Text;
            // DialogResult is set before Close so that ShowDialog returns OK; Cancel gets its
            // result from the designer setting.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Runs whenever Checked changes, including the assignment made in SetControls.
        /// </summary>
        private void m_cboxSplit_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cboxSplit.Checked)
            {
                m_cmbMaxType.Enabled = true;
                m_txtMax.Enabled = true;
            }
            else
            {
                m_cmbMaxType.Enabled = false;
                m_txtMax.Enabled = false;
            }
        }

        private void m_btnEditZone_Click(object sender, EventArgs e)
        {
            // The new-zone dialog receives every name currently in the combo, together with the
            // ZoneList entry matching the current text, which may be null.
            List<String> zoneName = new List<string>();
            foreach (Object var in m_cmbZone.Items)
            {
                zoneName.Add(var.ToString());
            }
            Zoneinfo zone = _generator.ZoneList.Find(delegate(Zoneinfo item)
            {
                return item.Name == m_cmbZone .Text;
            });
            FrmNewZone frmNewZone = new FrmNewZone(zoneName, zone);
            if (frmNewZone.ShowDialog() == DialogResult.OK)
            {
                frmNewZone.GetZone();
            }
        }

        /// <summary>
        /// Keeps the folder preview matched to the module name as the user types.
        /// </summary>
        private void m_txtModuleName_TextChanged(object sender, EventArgs e)
        {
            m_txtFolder.Text = Path.Combine(_HomePath, m_txtModuleName.Text);
        }

        #endregion//Private Method

        private void m_cmbZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Edit button is shown only while "customized_zone" is selected.
            if (m_cmbZone.Text.Equals("customized_zone"))
            {
                this.m_btnEditZone.Visible = true;
            }
            else
            {
                this.m_btnEditZone.Visible = false;
            }
        }

        private void m_BtnDetail_Click(object sender, EventArgs e)
        {
            // The file check uses the generator's current TemplateFullPath, while the library is
            // built from TemplateDir and the name selected in the combo; a null library shows
            // nothing.
            string filePath = _generator.TemplateFullPath;
            if (!File.Exists(filePath))
            {
                string warn = string.Format(Resources.TXT_WARNING_NO_EXPORT_TEMPLATE, _generator.TemplateDir);
                MessageBox.Show(warn, "No export template file");
                return;
            }
            ExportRuleLibrary rulelibrary = ExportRuleLibraryBuilder.BuildInitLibrary(_generator.TemplateDir, m_CmbTemplate.Text);
            if (rulelibrary != null)
            {
                FrmTemplateDetails rulesform = new FrmTemplateDetails(rulelibrary, null);
                rulesform.ShowDialog();
            }
        }
    }
}
