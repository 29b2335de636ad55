/*
 * Edits the tool-contact rotation angle of the robot instruction nodes selected in a target list,
 * showing the current and adjusted angles as lines in a graph and changing them with a slider.
 * ReloadData copies each node's angle, in degrees, and its key flag into arrays. Moving the slider
 * either sets one angle for every node, or, in SmoothMode, fixes the selected node as a key and
 * interpolates linearly between key nodes. Each change is handed to PathEdit for calculation and
 * preview, and Apply commits the angles to the nodes. The control is also the data source the
 * LineGraphView calls for its axes and lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.PathEdit {
    public partial class UCRotateToolContact : UserControl, IToolWindowCtrl, IGraphicViewDataSource {

        /// <summary>
        /// Received just before the tool window is shown; ReloadData and Close use it only when it
        /// has been set.
        /// </summary>
        private ToolWindow _toolWindow;
        private List<RobotInstructionNode> _nodes;
        /// <summary>
        /// Semi-transparent cover that DisableEdit shows together with _infoLabel, to block editing
        /// and give the reason.
        /// </summary>
        private TransparentPanel _maskPanel;
        private Label _infoLabel;
        private PathEdit _pathEdit;
        /// <summary>
        /// Adjusted angle for each node, in degrees as on the slider; it is converted to radians
        /// only when it is passed to PathEdit.
        /// </summary>
        private double[] _values;
        /// <summary>
        /// Key flag for each node; in SmoothMode, key values are kept and the values between them
        /// are interpolated.
        /// </summary>
        private bool[] _keyNodeFlags;
        private int[] _indexes;
        /// <summary>
        /// Number of lines the graph draws: 0 for none, 1 for the current angles, 2 for the current
        /// plus the adjusted angles.
        /// </summary>
        private int _lineCount;
        private string _yAxis;
        /// <summary>
        /// True while a graph selection moves the slider, so the slider handler does not count that
        /// move as an edit.
        /// </summary>
        private bool _modifiedByGraphicView;

        public UCTargetListView TargetListView {
            get;
            set;
        }

        public Action ViewDidClose {
            get;
            set;
        }

        public PathEdit PathEdit {
            get {
                return this._pathEdit;
            }
            set {
                this._pathEdit = value;
            }
        }

        public UCRotateToolContact() {
            // Added before InitializeComponent, so the mask and the label sit ahead of the
            // designer controls in z-order and cover them when shown.
            this._maskPanel = new TransparentPanel();
            this._maskPanel.Dock = DockStyle.Fill;
            this._maskPanel.BackColor = System.Drawing.Color.Black;
            this._maskPanel.Alpha = 60;
            this.Controls.Add(this._maskPanel);
            this._maskPanel.Visible = false;

            this._infoLabel = new Label();
            this._infoLabel.Dock = DockStyle.Fill;
            this._infoLabel.BackColor = Color.Transparent;
            this.Controls.Add(this._infoLabel);
            this._infoLabel.Visible = false;

            this.InitializeComponent();
            this.Init();
        }

        private void Init() {
            this.SetSliderRange(-180, 180);
            this._yAxis = "-200, -100, 0, 100, 200";
            this._graphicView.dataSource = this;
            this._graphicView.SelectedIndexChanged = this.GraphicViewSelectedIndexChanged;
            this._graphicView.ReloadData();

            _dynamicPreviewButton.Text = DRAVEVIO.Robotics.Process.App.Resources.DynamicPreview;
            label3.Text = DRAVEVIO.Robotics.Process.App.Resources.MenuSmoothRotationAroundToolContact;
            label4.Text = DRAVEVIO.Robotics.Process.App.Resources.SelectedTargets;
            _applyButton.Text = DRAVEVIO.Robotics.Process.App.Resources.Apply;
            _closeButton.Text = DRAVEVIO.Robotics.Process.App.Resources.Close;
        }

        private void DisableEdit(string msg) {
            this._maskPanel.Visible = true;
            this._infoLabel.Visible = true;
            this._infoLabel.Text = msg;
        }

        private void EnableEdit() {
            this._maskPanel.Visible = false;
            this._infoLabel.Visible = false;
        }

        public bool SmoothMode {
            get;
            set;
        }

        public string Caption {
            get;
            set;
        }

        public List<RobotInstructionNode> Nodes {
            get {
                return this._nodes;
            }
            set {
                // Requires PathEdit to be set. One preview matrix per target, as the rotated
                // preview has, so a circular move adds two.
                this._nodes = value;

                if(this._nodes != null && this._nodes.Count > 0) {
                    var matrices = new List<Matrix4>();
                    foreach (var node in this._nodes) {
                        foreach (var target in node.Targets) {
                            matrices.Add(target.MatInActiveWobj);
                        }
                    }
                    this.PathEdit.PreviewMatrices = matrices;
                }
                else {
                    this.PathEdit.PreviewMatrices = null;
                }
            }
        }

        public void ReloadData() {
            this._lineCount = 0;
            this._graphicView.CanChangeIndex = true;

            // TargetListView and PathEdit must be set first; assigning Nodes also rebuilds the
            // preview matrices.
            this.Nodes = this.TargetListView.GetSelectedInstructionsContinuous();
            int count = this.Nodes.Count;
            this._values = new double[count];
            this._keyNodeFlags = new bool[count];
            this._indexes = new int[count];
            for (int i = 0; i < this.Nodes.Count; ++i ) {
                var node = this.Nodes[i];
                // The adjusted values and key flags start from each node's stored state, so nodes
                // that are not edited keep their current angle.
                this._values[i] = Globals.RadToDeg(node.ToolContactAngle);
                this._keyNodeFlags[i] = node.KeyNode;
                this._indexes[i] = i;
            }

            if (this.SmoothMode) {
                // Interpolation needs two end nodes and at least one node between them.
                if(count <= 2) {
                    DisableEdit("Please select more than 2 robot instruction nodes!");
                }
                else if(!this.TargetListView.IsSelectedRowsContinuous()) {
                    DisableEdit("Please ensure the selected rows are continuous!");
                }
                else {
                    EnableEdit();
                    this._lineCount = 1;
                    this._graphicView.ReloadData();
                    this._graphicView.SelectedIndex = 1;
                }
            }
            else {
                if (count == 0) {
                    DisableEdit("Please select robot instruction nodes!");
                }
                else {
                    EnableEdit();
                    this._lineCount = 1;
                    this._graphicView.ReloadData();
                    if(count == 1) {
                        // A single node is drawn as two points with the same angle, so the
                        // selection stays on index 0.
                        this._graphicView.CanChangeIndex = false;
                        this._graphicView.SelectedIndex = 0;
                    }
                    else {
                        this._graphicView.SelectedIndex = 1;
                    }
                }
            }

            if (this._toolWindow != null) {
                if (count == 1) {
                    this._toolWindow.Caption = string.Format("{0}: {1}", this.Caption, this._nodes[0].Name);
                }
                else if (count > 1) {
                    this._toolWindow.Caption = string.Format("{0}: {1}", this.Caption, "Multiple");
                }
                else {
                    this._toolWindow.Caption = string.Format("{0}: {1}", this.Caption, "None Selection");
                }
            }
        }

        private void SetSliderRange(double min, double max) {
            this._slider.InnerMinLimit = min;
            this._slider.InnerMaxLimit = max;
            this._slider.OuterMinLimit = min;
            this._slider.OuterMaxLimit = max;
        }

        private double[] ConvertToRad(double[] angles) {
            // Builds a radian copy of _values; the degree values the graph uses stay as they are.
            var radValues = new double[this._values.Length];
            for (int i = 0; i < radValues.Length; ++i) {
                radValues[i] = Globals.DegToRad(this._values[i]);
            }
            return radValues;
        }

        private void _applyButton_Click(object sender, EventArgs e) {
            PathEdit.ApplyRotationSmoothing(this.Nodes, this.ConvertToRad(this._values));
            // The key flags edited here are copied onto the nodes after the angles are applied.
            for (int i = 0; i < this._keyNodeFlags.Length; ++i ) {
                this.Nodes[i].KeyNode = this._keyNodeFlags[i];
            }

            // Shows only the current angles until the slider is moved again.
            this._lineCount = 1;
            this._graphicView.ReloadData();
        }

        private void _closeButton_Click(object sender, System.EventArgs e) {
            if (this._toolWindow != null) {
                ToolWindowManager.Hide(this._toolWindow);
            }
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw) {
            this._toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw) {
            // Unregisters the window and then tells the owner that the view has closed.
            UIEnvironment.Windows.Remove(tw);
            if (this.ViewDidClose != null) {
                this.ViewDidClose();
            }
        }

        /// <summary>
        /// Interpolates linearly between the two end values and leaves both ends unchanged; for
        /// example, 10 at index 0 and 30 at index 4 give an offset of 5 and the values 15, 20, 25.
        /// </summary>
        private void SmoothValues(List<RobotInstructionNode> nodes, int startIndex, int endIndex) {
            double a0 = this._values[startIndex];
            double a1 = this._values[endIndex];
            double offset = (a1 - a0) / (endIndex - startIndex);
            for (int i = startIndex + 1; i < endIndex; ++i) {
                this._values[i] = a0 + (i - startIndex) * offset;
            }
        }

        private void _slider_ValueChanged(object sender, EventArgs e) {
            var index = this._graphicView.SelectedIndex;
            if (index >= 0) {
                // Skips the edit when the slider was moved by a graph selection.
                if(!this._modifiedByGraphicView) {
                    var value = this._slider.Value;

                    if (this.SmoothMode) {
                        this._values[index] = value;
                        this._keyNodeFlags[index] = true;  //value is changed by user and make the node as a key node.

                        // Node 0 always opens a segment, whether it is a key or not, and each key
                        // node closes one segment and opens the next; with 5 nodes and a key only
                        // at index 2, node 1 lies between 0 and 2, and node 3 between 2 and node
                        // 4's own value.
                        int startIndex = 0;
                        for (int i = 1; i < this.Nodes.Count; ++i) {
                            //auto smooth rotate angle with key nodes.
                            if(this._keyNodeFlags[i]) {
                                this.SmoothValues(this.Nodes, startIndex, i);
                                startIndex = i;
                            }
                        }
                        // Interpolates the tail after the last key toward the last node's own
                        // value.
                        if(this.Nodes.Count - 1 - startIndex > 0) {
                            this.SmoothValues(this.Nodes, startIndex, this.Nodes.Count - 1);
                        }
                    }
                    else {
                        // Outside SmoothMode, the one slider value is given to every node.
                        for (int i = 0; i < this._values.Length; ++i) {
                            this._values[i] = value;
                        }
                    }
                    this._lineCount = 2;
                    this._graphicView.ReloadData();
                }

                // Also runs after a move caused by a graph selection, so the preview follows the
                // selected node.
                PathEdit.CalcBasedOnRotation(this.Nodes, this.ConvertToRad(this._values));
                // The preview has one matrix per target; the node's first one follows the
                // targets of the nodes before it.
                PathEdit.Preview(PathEdit.PreviewMatrices, PathEdit.GetRobotTargets(this.Nodes.GetRange(0, index)).Count);
            }
        }

        public void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit) {
            xUnit = "point";
            yUnit = "deg";
        }

        public void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis) {
            // Labels used before the first ReloadData, while no indexes exist.
            if (this._indexes == null) {
                xAxis = "0,1,2,3,4";
            }
            else {
                if(!this.SmoothMode && this._indexes.Length == 1) {
                    xAxis = string.Format("{0},{1}", this._indexes[0], this._indexes[0] + 1);
                }
                else {
                    // Divides the node count by 10 until it falls below 10, counting the
                    // divisions, then rounds up to a whole number of that power of ten to get the
                    // last label.
                    float total = this.Nodes.Count;
                    int tenCount = 1;
                    while (true) {
                        total = total / 10;
                        if (total < 10)
                            break;
                        tenCount++;
                    }

                    // 37 nodes give 3.7, one division, and ceil(3.7)*10 = 40, so "0,10,20,30,40";
                    // 250 give 2.5 after two divisions, so 300 and quarters of 75; 5 give 10,
                    // which has no whole quarter, so "0,5,10".
                    int maxValue = (int)System.Math.Ceiling(total) * (int)System.Math.Pow(10, tenCount);
                    if (maxValue % 4 == 0) {
                        xAxis = string.Format("0,{0},{1},{2},{3}", maxValue / 4, maxValue / 2, maxValue * 3 / 4, maxValue);
                    }
                    else {
                        xAxis = string.Format("0,{0},{1}", maxValue / 2, maxValue);
                    }
                }
            }
            yAxis = this._yAxis;
        }

        public int NumberOfLines(LineGraphView graphView) {
            return this._lineCount;
        }

        public void LineInfo(LineGraphView graphView, int line, out string desc, out Pen pen, out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags) {
            desc = string.Empty;
            if (this.Nodes != null && this.Nodes.Count > 0) {
                int count = this.Nodes.Count;

                pen = null;
                if(!this.SmoothMode && count == 1) {
                    // A single node is given two points with the same angle, so it is drawn as a
                    // level segment.
                    xNames = new string[] { this.Nodes[0].Name, "" };
                    xValues = new double[] { this._indexes[0], this._indexes[0] + 1 };
                    yValues = new double[2];
                    keyNodeFlags = new bool[2];
                    if (line == 0) {
                        pen = new Pen(Color.Green);
                        var node = this.Nodes[0];
                        for (int i = 0; i < xValues.Length; ++i) {
                            yValues[i] = Globals.RadToDeg(node.ToolContactAngle);
                        }
                        desc = "Current angle";
                    }
                    else if (line == 1) {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[] { 4, 2 };
                        for (int i = 0; i < yValues.Length; ++i) {
                            yValues[i] = this._values[0];
                        }
                        desc = "Adjusted angle";
                    }
                }
                else {
                    xNames = new string[count];
                    xValues = new double[count];
                    yValues = new double[count];
                    // This is the control's own array, not a copy, so the graph sees the same
                    // flags the slider edits.
                    keyNodeFlags = this._keyNodeFlags;
                    for (int i = 0; i < count; ++i) {
                        xNames[i] = this.Nodes[i].Name;
                        xValues[i] = this._indexes[i];
                    }

                    if (line == 0) {
                        pen = new Pen(Color.Green);
                        for (int i = 0; i < yValues.Length; ++i) {
                            var node = this.Nodes[i];
                            yValues[i] = Globals.RadToDeg(node.ToolContactAngle);
                        }
                        desc = "Current angle";
                    }
                    else if (line == 1) {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[] { 4, 2 };
                        for (int i = 0; i < yValues.Length; ++i) {
                            yValues[i] = this._values[i];
                        }
                        desc = "Adjusted angle";
                    }
                }
            }
            else {
                // With no nodes, every output is null.
                pen = null;
                xNames = null;
                xValues = null;
                yValues = null;
                keyNodeFlags = null;
            }
        }

        private void GraphicViewSelectedIndexChanged() {
            var index = this._graphicView.SelectedIndex;
            if (index >= 0) {
                // Set before the slider moves, so its handler will not mark this node as a key or
                // overwrite the other values.
                this._modifiedByGraphicView = true;
                if (this._values != null && this._values.Length > 0) {
                    if (!this.SmoothMode && this.Nodes.Count == 1) {
                        this._slider.Value = this._values[0];
                    }
                    else{
                        this._slider.Value = this._values[index];
                    }
                }
                this._modifiedByGraphicView = false;

                // Moves the tool to the node's first preview matrix, and only when the node has a
                // first target.
                if (PathEdit.PreviewMatrices != null && this.Nodes[index].Target1 != null) {
                    // PreviewMatrices holds one matrix per target; the node's first one follows
                    // the targets of the nodes before it.
                    PathEdit.MoveToolPart(PathEdit.PreviewMatrices[PathEdit.GetRobotTargets(this.Nodes.GetRange(0, index)).Count]);
                }
            }
        }

        private void _dynamicPreviewButton_Click(object sender, EventArgs e) {
            // Previews all the current preview matrices in one run.
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
        }
    }
}
