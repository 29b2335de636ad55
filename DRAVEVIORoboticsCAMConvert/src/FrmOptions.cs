/*
 * Edits a deep copy of the settings' CCOptions that Copy makes with a BinaryFormatter round trip,
 * so the live object is touched only in SaveAndClose. Each page control gets the copy when it is
 * built. Each tree node carries its page in Tag, and selecting a node swaps that page into the
 * right-hand panel. On OK every page saves into the copy. Chosen fields are then copied onto the
 * live options, and the live speed list is rebuilt from the Speedinfo objects it held before,
 * found through _speedOrigins.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert.Options;
using DRAVEVIO.Robotics.Process.Machining;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The options dialog: the option pages listed on the left, the selected page on the right.
    /// The pages edit a copy of the settings' CCOptions; OK saves every page into the copy and
    /// takes it over, Cancel leaves the settings as they were.
    /// </summary>
    public class FrmOptions : Form
    {
        private readonly UICAMConverterSettings _settings;
        private readonly CCOptions _options;
        // Copied speed -> the live speed it was copied from; robot paths refer to the live ones.
        private readonly Dictionary<Speedinfo, Speedinfo> _speedOrigins = new Dictionary<Speedinfo, Speedinfo>();
        private readonly TreeView _pageTree;
        private readonly Panel _pagePanel;

        public FrmOptions(UICAMConverterSettings settings)
        {
            _settings = settings;
            // The live speed list is built before copying, so the copy holds its counterparts.
            List<Speedinfo> liveSpeeds = settings.Options.CustomSpeedList;
            _options = Copy(settings.Options);
            // Pairs the speeds by position, so it relies on the copy keeping the order and count
            // of the live list: entry i of the copy maps to entry i of liveSpeeds.
            for (int i = 0; i < _options.CustomSpeedList.Count; i++)
            {
                _speedOrigins[_options.CustomSpeedList[i]] = liveSpeeds[i];
            }

            Text = Resources.POP_OPTIONS_CAP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 400);

            // HideSelection off keeps the current page's node highlighted while focus is inside
            // the page.
            _pageTree = new TreeView { Name = "pageTree", Dock = DockStyle.Left, Width = 160, HideSelection = false, FullRowSelect = true };
            _pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(6) };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button ok = new Button { Text = App.Resources.OK, Name = "btnOK", Size = new Size(80, 25), Location = new Point(464, 8) };
            Button cancel = new Button { Text = App.Resources.Cancel, Name = "btnCancel", Size = new Size(80, 25), Location = new Point(552, 8), DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own, so the form stays open until SaveAndClose sets
            // it; Cancel's DialogResult closes the dialog with no handler.
            ok.Click += (s, e) => SaveAndClose();
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // Docking is laid out in reverse order of adding, so the bottom button strip and the
            // left tree take their space first and the Fill panel, added first, gets what is left.
            Controls.Add(_pagePanel);
            Controls.Add(_pageTree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            AddPage(Resources.POP_IMPORT_CAP, new UCImportOptions(_options));
            AddPage(Resources.PathEditor, new UCPathEditorOption(_options));
            AddPage(App.Resources.Speed, new UCSpeedInfoBasic(_options));
            // The handler is attached before the first node is selected, so the first page is
            // shown as soon as the dialog opens.
            _pageTree.AfterSelect += (s, e) => ShowPage((Control)e.Node.Tag);
            _pageTree.SelectedNode = _pageTree.Nodes[0];
        }

        private void AddPage(string caption, Control page)
        {
            page.Location = new Point(0, 0);
            // The page is not added to any panel here; it lives only in the node's Tag until
            // ShowPage puts it on screen.
            _pageTree.Nodes.Add(new TreeNode(caption) { Tag = page, Name = page.GetType().Name });
        }

        private void ShowPage(Control page)
        {
            // Clear only detaches the previous page without disposing it, so a page keeps its
            // edits when the user switches back.
            _pagePanel.Controls.Clear();
            _pagePanel.Controls.Add(page);
        }

        private void SaveAndClose()
        {
            // Every page is saved, including pages never opened. Each Tag must implement
            // IUCContentOption, or the cast throws and the dialog stays open.
            foreach (TreeNode node in _pageTree.Nodes)
            {
                ((IUCContentOption)node.Tag).Save(_options);
            }
            CCOptions live = _settings.Options;
            live.MergeOperationEnabled = _options.MergeOperationEnabled;
            live.MinPoints = _options.MinPoints;
            live.PositionMethod = _options.PositionMethod;
            // The list object itself is handed over, so the live options and the copy now share
            // this ToolHeightCompList.
            live.ToolHeightCompList = _options.ToolHeightCompList;
            // Speeds kept from before are updated in place, so the robot paths that use them follow.
            List<Speedinfo> speeds = new List<Speedinfo>();
            foreach (Speedinfo copy in _options.CustomSpeedList)
            {
                Speedinfo origin;
                // Speeds added in the dialog have no origin and go in as the copied objects.
                // Speeds deleted in the dialog are absent from the copy and drop out of the live
                // list.
                if (_speedOrigins.TryGetValue(copy, out origin))
                {
                    origin.Name = copy.Name;
                    origin.TCP = copy.TCP;
                    origin.Ori = copy.Ori;
                    origin.Leax = copy.Leax;
                    origin.Reax = copy.Reax;
                    origin.isSystem = copy.isSystem;
                    speeds.Add(origin);
                }
                else
                {
                    speeds.Add(copy);
                }
            }
            // Refills the list that live.CustomSpeedList returns instead of assigning a new one.
            live.CustomSpeedList.Clear();
            live.CustomSpeedList.AddRange(speeds);
            DialogResult = DialogResult.OK;
            Close();
        }

        private static CCOptions Copy(CCOptions options)
        {
            // Serializing and deserializing through memory gives a copy with no shared references,
            // as long as everything reachable from CCOptions is serializable.
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, options);
                stream.Position = 0;
                return (CCOptions)formatter.Deserialize(stream);
            }
        }
    }
}
