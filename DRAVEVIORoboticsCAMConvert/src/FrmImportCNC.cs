using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.Process.Machining;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The CNC import wizard: the file and rule library page (UCCNCImport), the machine parameter
    /// page (UCMachineParam, only when the G-code uses work offsets or rotary axes) and the check
    /// page (UCCNCCheck, which parses the file). Accept adds the parsed programs to the robot
    /// group and then raises Accept.
    /// </summary>
    public class FrmImportCNC : Form
    {
        private readonly UCCNCImport _pageImport;
        private readonly UCMachineParam _pageCampara;
        private readonly UCCNCCheck _pageCheck;
        private readonly Panel _pagePanel;
        private readonly Panel _buttonPanel;
        private readonly Button _btnBack;
        private readonly Button _btnNext;
        private readonly Button _btnAccept;
        private readonly Button _btnCancel;
        private e_PageType _page;
        private bool _hasCampara;
        private bool _checked;
        private bool _accepted;

        /// <summary>
        /// Raised after the parsed programs were added to the robot group.
        /// </summary>
        public event AcceptImport Accept;

        public FrmImportCNC()
        {
            Text = Resources.POP_IMPORT_CAP + " " + Resources.BTN_CNCCODE_CAP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            _pageImport = new UCCNCImport { Name = "pageImport" };
            _pageCampara = new UCMachineParam { Name = "pageCampara" };
            _pageCheck = new UCCNCCheck { Name = "pageCheck" };
            // The navigation is locked while the check page shows its progress dialog.
            _pageCheck.UpdateImportDialogVis += vis => _buttonPanel.Enabled = vis;

            _pagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            _buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            _btnBack = new Button { Text = "< Back", Name = "btnBack", Size = new Size(80, 25) };
            _btnNext = new Button { Text = "Next >", Name = "btnNext", Size = new Size(80, 25) };
            _btnAccept = new Button { Text = App.Resources.OK, Name = "btnAccept", Size = new Size(80, 25) };
            _btnCancel = new Button { Text = App.Resources.Cancel, Name = "btnCancel", Size = new Size(80, 25), DialogResult = DialogResult.Cancel };
            _btnBack.Click += (s, e) => GoBack();
            _btnNext.Click += (s, e) => GoNext();
            _btnAccept.Click += (s, e) => DoAccept();
            _buttonPanel.Controls.AddRange(new Control[] { _btnBack, _btnNext, _btnAccept, _btnCancel });
            _buttonPanel.Resize += (s, e) => LayoutButtons();
            Controls.Add(_pagePanel);
            Controls.Add(_buttonPanel);
            CancelButton = _btnCancel;

            _pageImport.InitPageImport();
            ShowPage(e_PageType.PageImport);
        }

        private void LayoutButtons()
        {
            int x = _buttonPanel.ClientSize.Width - 8;
            foreach (Button b in new[] { _btnCancel, _btnAccept, _btnNext, _btnBack })
            {
                x -= b.Width;
                b.Location = new Point(x, 8);
                x -= 6;
            }
        }

        private void ShowPage(e_PageType page)
        {
            _page = page;
            Control control = page == e_PageType.PageImport ? (Control)_pageImport
                : page == e_PageType.PageCampara ? (Control)_pageCampara : _pageCheck;
            _pagePanel.Controls.Clear();
            control.Location = new Point(0, 0);
            _pagePanel.Controls.Add(control);
            ClientSize = new Size(System.Math.Max(control.Width, 440) + 4, System.Math.Min(control.Height, 560) + 4 + _buttonPanel.Height);
            _btnBack.Enabled = page != e_PageType.PageImport;
            _btnNext.Enabled = page != e_PageType.PageCheck;
            _btnAccept.Enabled = page == e_PageType.PageCheck && HasImportData();
            AcceptButton = _btnNext.Enabled ? _btnNext : _btnAccept;
            LayoutButtons();
        }

        private bool HasImportData()
        {
            RobotGroupData data = _pageCheck.GetImportDate();
            return _checked && data != null && data.PathCount > 0;
        }

        private void GoBack()
        {
            if (_page == e_PageType.PageCheck && _hasCampara)
            {
                ShowPage(e_PageType.PageCampara);
            }
            else
            {
                ShowPage(e_PageType.PageImport);
            }
        }

        private void GoNext()
        {
            if (_page == e_PageType.PageImport)
            {
                string file = UICAMConverterSettings.Instance.FilePathName;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    // Without a source file the browse dialog is opened; cancelling it stays on this page.
                    _pageImport.CNCFileAlert();
                    file = UICAMConverterSettings.Instance.FilePathName;
                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    {
                        return;
                    }
                }
                _pageImport.SaveData();
                if (!CreateParser(file))
                {
                    return;
                }
                GcodeDigest digest = CAMConvertHandlers.Instance.Parser is GCodeParser gcodeParser
                    ? gcodeParser.PreProcess(file) : new GcodeDigest();
                // The machine page is needed only for work offsets or rotary axes.
                _hasCampara = digest.SubCoords.Count > 0 || digest.AxisList.Count > 0;
                if (_hasCampara)
                {
                    _pageCampara.InitPageCampara(digest);
                    ShowPage(e_PageType.PageCampara);
                    return;
                }
            }
            else if (_page == e_PageType.PageCampara)
            {
                string message = _pageCampara.ValidateParams();
                if (message != null)
                {
                    MessageBox.Show(this, message, Text);
                    return;
                }
                _pageCampara.SaveData();
            }
            ShowPage(e_PageType.PageCheck);
            // The check page parses in its background worker and shows its progress dialog meanwhile.
            _pageCheck.InitPageCheck();
            _checked = true;
            ShowPage(e_PageType.PageCheck);
        }

        /// <summary>
        /// Creates the parser for the file type, loads the chosen G-code rule library into it and
        /// makes it the shared parser that the pages use.
        /// </summary>
        private bool CreateParser(string file)
        {
            SourceFileType type = _pageImport.SourceType;

            CNCCodeParser parser;
            if (type == SourceFileType.APT)
            {
                parser = new APTParser();
            }
            else
            {
                UICAMConverterSettings settings = UICAMConverterSettings.Instance;
                parser = new GCodeParser();
                try
                {
                    parser.UpdateCNCRuleLibrary(settings.ImportTemplatePath, settings.GCodeTemplateFileName, false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, string.Format(App.Resources.TXT_WARNING_NO_IMPORT_TEMPLATE, settings.ImportTemplatePath) + "\n" + ex.Message, Text);
                    return false;
                }
                // G43 H<n> takes its height from the tool height compensation table of the options.
                GCodeParser.ToolHeightCompList = settings.Options.ToolHeightCompList;
            }
            CAMConvertHandlers.Instance.Parser = parser;
            _checked = false;
            return true;
        }

        private void DoAccept()
        {
            RobotGroupData data = _pageCheck.GetImportDate();
            if (!HasImportData())
            {
                MessageBox.Show(this, Resources.TXT_WARNING_NO_IMPORT, Text);
                return;
            }
            RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
            root.AddList(data);
            // The robot-level settings cache lists its programs' settings; the new programs join on rebuild.
            root.EnsureEmptyConvertSettings();
            _accepted = true;
            Accept?.Invoke();
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // A parse that is not accepted leaves no point cloud behind.
            if (!_accepted && _checked)
            {
                GraphicDraw.Instance.DeletePointCloud();
            }
            base.OnFormClosed(e);
        }
    }
}
