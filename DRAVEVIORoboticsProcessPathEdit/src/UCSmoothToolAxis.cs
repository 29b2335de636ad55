/*
 * A WinForms tool window that smooths tool orientation across a continuous run of robot
 * instructions and keeps the user-checked key nodes fixed. ReloadData takes the selection from
 * TargetListView and sets Nodes, which sets an initial preview. It then fills one checkbox row per
 * node, with each row index matching a Nodes index. Preview and Apply both call the parameterless
 * SmoothToolAxis. It fills _orientations, interpolates between anchor nodes, and writes
 * PathEdit.PreviewMatrices. That list is then shown or applied. PathEdit and TargetListView must
 * be set before ReloadData, and ReloadData must run before either button so that _orientations
 * matches Nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCSmoothToolAxis : UserControl, IToolWindowCtrl
    {
        public const string ID = "SmoothToolAxis";
        /// <summary>
        /// Static, so it is read from the resources once for the type and reused in every caption
        /// that ReloadData builds.
        /// </summary>
        public static string CAPTION = App.Resources.MenuSmoothToolAxis;
        ToolWindow _toolWindow;
        
        public PathEdit PathEdit { get; set; }
        private List<RobotInstructionNode> _nodes;
        public Action ViewDidClose { get; set; }
        public UCTargetListView TargetListView { get; set; }

        /// <summary>
        /// Holds one Euler ZYX orientation per node, with the same index as Nodes and the list
        /// rows. It is reallocated in ReloadData and filled by SmoothToolAxis.
        /// </summary>
        Vector3[] _orientations;

        /// <summary>
        /// The mask panel and info label are added before InitializeComponent, so they come first
        /// in Controls and sit in front of the designer controls when DisableEdit shows them.
        /// </summary>
        TransparentPanel _maskPanel;
        Label _infoLabel;

        private IContainer components = null;
        private Button _dynamicPreviewButton;
        private Button _applyButton;
        private Button _closeButton;
        private ColumnHeader columnHeader1;
        private ListView _listView;
        private Label label4;

        public List<RobotInstructionNode> Nodes
        {
            get { return _nodes; }
            set
            {
                _nodes = value;
                // The preview holds one matrix per target, as the smoothed preview does, so a
                // circular move adds two. An empty or null selection clears the preview.
                if (_nodes != null && _nodes.Count > 0)
                {
                    List<Matrix4> matrices = new List<Matrix4>();
                    foreach (RobotInstructionNode node in _nodes)
                    {
                        foreach (RobotTarget rt in node.Targets)
                        {
                            matrices.Add(rt.MatInActiveWobj);
                        }
                    }

                    PathEdit.PreviewMatrices = matrices;
                }
                else
                {
                    PathEdit.PreviewMatrices = null;
                }
            }
        }

        public UCSmoothToolAxis()
        {
            _maskPanel         = new TransparentPanel();
            _maskPanel.Dock    = DockStyle.Fill;
            _maskPanel.BackColor = Color.Black;
            _maskPanel.Alpha     = 60;
            this.Controls.Add(_maskPanel);
            _maskPanel.Visible = false;

            _infoLabel       = new Label();
            _infoLabel.Dock  = DockStyle.Fill;
            _infoLabel.BackColor = Color.Transparent;
            this.Controls.Add(_infoLabel);
            _infoLabel.Visible = false;

            InitializeComponent();
            // This replaces the designer's fixed English texts with resource strings.
            label4.Text                = App.Resources.SelectedTargets;
            _dynamicPreviewButton.Text = App.Resources.DynamicPreview;
            _applyButton.Text          = App.Resources.Apply;
            _closeButton.Text          = App.Resources.Close;
        }

        public void ReloadData()
        {
            Nodes = TargetListView.GetSelectedInstructionsContinuous();
            int count = Nodes.Count;

            _orientations = new Vector3[count];
            // At least three nodes are needed, so that one node lies between the first and last
            // anchors and can be smoothed.
            if (count <= 2)
            {
                DisableEdit("Please select more than 2 robot instruction nodes!");
            }
            else if (!TargetListView.IsSelectedRowsContinuous())
            {
                DisableEdit("Please ensure the selected rows are continuous!");
            }
            else
            {
                EnableEdit();
                // Setting item.Checked raises ItemChecked. The flag stops the handler from writing
                // those initial values back to the nodes while the rows are filled.
                _listViewCreating = true;
                _listView.Items.Clear();
                foreach (RobotInstructionNode node in Nodes)
                {
                    ListViewItem item = _listView.Items.Add(node.Name);
                    if (node.KeyNode)
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
                _listViewCreating = false;
            }

            // The caption is updated even when editing is disabled. It shows the single node's
            // name, "Multiple", or "None Selection".
            if (_toolWindow != null)
            {
                if (count == 1)
                {
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, _nodes[0].Name);
                }
                else if (count > 1)
                {
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "Multiple");
                }
                else
                {
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "None Selection");
                }
            }
        }

        void DisableEdit(string msg)
        {
            _maskPanel.Visible = true;
            _infoLabel.Visible = true;
            _infoLabel.Text = msg;
        }

        void EnableEdit()
        {
            _maskPanel.Visible = false;
            _infoLabel.Visible = false;
        }

        #region IToolWindowCtrl
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // The window is removed from the environment before the owner is notified through
            // ViewDidClose.
            UIEnvironment.Windows.Remove(tw);
            if (ViewDidClose!=null)
            {
                ViewDidClose();
            }
        }
        #endregion

        /// <summary>
        /// Writes only the indices strictly between startIndex and endIndex. The two ends keep
        /// whatever the caller already stored in _orientations.
        /// </summary>
        void SmoothToolAxis(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
        {
            Matrix4 startMat, endMat;
            Vector3 delta;

            startMat = nodes[startIndex].Target1.MatInActiveWobj;
            endMat = nodes[endIndex].Target1.MatInActiveWobj;

            // Spreads the Euler ZYX difference evenly over the gap, for example angles 0 to 40
            // from index 0 to 4 give a step of 10. Angles are interpolated component by component,
            // each difference taken the short way round (within +/-180 degrees, so 170 to -170
            // steps through 180), and the two end nodes keep their own orientation.
            delta = endMat.EulerZYX - startMat.EulerZYX;
            delta = new Vector3(System.Math.IEEERemainder(delta.x, 2 * System.Math.PI), System.Math.IEEERemainder(delta.y, 2 * System.Math.PI),
                System.Math.IEEERemainder(delta.z, 2 * System.Math.PI)) / (double)(endIndex - startIndex);
            for (int j = startIndex + 1; j < endIndex; ++j)
            {
                _orientations[j] = startMat.EulerZYX + delta * (double)(j - startIndex);
            }
        }

        /// <summary>
        /// Every node first gets its own orientation. The rows are then split into segments at each
        /// checked row, with row 0 always opening the first segment. For example, with 6 nodes and
        /// only row 2 checked, the segments are 0 to 2 and 2 to 5.
        /// </summary>
        void SmoothToolAxis()
        {
            int startIndex = 0;

            for (int i=0;i<Nodes.Count;i++)
            {
                _orientations[i] = Nodes[i].Target1.MatInActiveWobj.EulerZYX;
            }

            //呼叫平滑處理的地方
            for (int i = 1; i < Nodes.Count; i++)
            {
                // The loop starts at 1 because row 0 is always a segment start, so its check state
                // does not matter here.
                if (_listView.Items[i].Checked)
                {
                    SmoothToolAxis(Nodes, startIndex, i);
                    startIndex = i;
                }
            }

            // This closes the final segment when the last row is unchecked. If the last row is
            // checked, startIndex already equals Count - 1 and nothing remains.
            if (Nodes.Count - 1 - startIndex > 0)
            {
                SmoothToolAxis(Nodes, startIndex, Nodes.Count - 1);
            }

            List<Matrix4> matrices = new List<Matrix4>();

            for (int i = 0; i < Nodes.Count; i++)
            {
                RobotInstructionNode node = Nodes[i];
                Matrix4 m;
                // Adds one matrix per target. The targets of a node between two key nodes share its
                // interpolated orientation, while key and end nodes keep each target's own, so the
                // end of a circular move keeps its orientation too.
                foreach(RobotTarget rt in node.Targets)
                {
                    m = rt.MatInActiveWobj;
                    // The first node, the last node and checked nodes keep their matrices
                    // unchanged. Only unchecked interior nodes take the interpolated orientation,
                    // and the position in the matrix stays the same.
                    if (i > 0 && i < Nodes.Count - 1 && !_listView.Items[i].Checked)
                    {
                        m.EulerZYX = _orientations[i];
                    }
                    matrices.Add(m);
                }
            }

            // This replaces whatever preview the Nodes setter or an earlier run stored.
            PathEdit.PreviewMatrices = matrices;
        }

        private void _dynamicPreviewButton_Click(object sender, EventArgs e)
        {
            // The orientations are recomputed on each click, so the preview reflects the current
            // check states.
            SmoothToolAxis();

            List<RobotTarget> targets = PathEdit.GetRobotTargets(Nodes);
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
        }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            SmoothToolAxis();

            List<RobotTarget> targets = PathEdit.GetRobotTargets(Nodes);
            // PreviewMatrices was just rebuilt by SmoothToolAxis, one matrix per target in Nodes
            // order.
            PathEdit.ApplyPositionSmoothing(targets, PathEdit.PreviewMatrices);
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            if (_toolWindow != null)
            {
                ToolWindowManager.Hide(_toolWindow);
            }
        }

        private bool _listViewCreating = false;

        /// <summary>
        /// Unchecking a row outside ReloadData clears KeyNode on the node itself, so the choice is
        /// kept the next time ReloadData fills the rows.
        /// </summary>
        private void _listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_listViewCreating == false)
            {
                Nodes[e.Item.Index].KeyNode = e.Item.Checked;
            }
        }

        private void _listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves the tool to the row's first preview matrix only for a single selection, and
            // only once a preview exists. The preview has one matrix per target, so that matrix
            // follows the targets of the rows above.
            if (_listView.SelectedIndices.Count == 1)
            {
                // Counts the targets in the rows above. For example, if rows 0 and 1 have 1 and 2
                // targets, selecting row 2 gives index 3.
                int index = PathEdit.GetRobotTargets(Nodes.GetRange(0, _listView.SelectedIndices[0])).Count;
                if (PathEdit.PreviewMatrices != null)
                {
                    PathEdit.MoveToolPart(PathEdit.PreviewMatrices[index]);
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container when there is one, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Text values set here are overwritten by the constructor right after
        /// this call.
        /// </summary>
        private void InitializeComponent()
        {
            this._dynamicPreviewButton = new Button();
            this._applyButton = new Button();
            this._closeButton = new Button();
            this._listView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // _dynamicPreviewButton
            // 
            this._dynamicPreviewButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._dynamicPreviewButton.Location = new Point(7, 316);
            this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
            this._dynamicPreviewButton.Size = new Size(295, 23);
            this._dynamicPreviewButton.TabIndex = 15;
            this._dynamicPreviewButton.Text = "Dynamic Preview";
            this._dynamicPreviewButton.UseVisualStyleBackColor = true;
            this._dynamicPreviewButton.Click += new EventHandler(this._dynamicPreviewButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._applyButton.Location = new Point(146, 346);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new Size(75, 23);
            this._applyButton.TabIndex = 14;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._closeButton.Location = new Point(227, 346);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new Size(75, 23);
            this._closeButton.TabIndex = 13;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new EventHandler(this._closeButton_Click);
            // 
            // _listView
            // 
            this._listView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._listView.CheckBoxes = true;
            this._listView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this._listView.FullRowSelect = true;
            this._listView.HeaderStyle = ColumnHeaderStyle.None;
            this._listView.Location = new Point(7, 27);
            this._listView.Name = "_listView";
            this._listView.Size = new Size(295, 283);
            this._listView.TabIndex = 16;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = View.Details;
            this._listView.ItemChecked += new ItemCheckedEventHandler(this._listView_ItemChecked);
            this._listView.SelectedIndexChanged += new EventHandler(this._listView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 250;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(87, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Selected targets:";
            // 
            // UCSmoothToolAxis
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this._listView);
            this.Controls.Add(this._dynamicPreviewButton);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCSmoothToolAxis";
            this.Size = new Size(310, 379);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
