/*
 * Keeps one shared tree control that shows a calibration collection. Instance makes a new explorer
 * on first use or after the old one was disposed, and IsCreated lets callers check without making
 * one. UpdateTreeView clears the tree and adds the root built by
 * TreeNodeCalibrationCollection.Create from CalibrationCollection, so the collection must be set
 * before it is called. A mouse press selects the node under the pointer, and a right click on a
 * TreeNodeCalib opens that node's popup. The node icons are drawn in code at construction, and
 * node ImageIndex values refer to them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Tool window content listing the calibrations of a collection. Right click on a node shows
    /// its popup menu (create, apply, delete).
    /// </summary>
    public class CalibrationExplorer : UserControl
    {
        /// <summary>
        /// Shared instance. Instance replaces it when it is null or disposed, so a control torn
        /// down with its window is never handed out again.
        /// </summary>
        private static CalibrationExplorer _instance;

        private System.ComponentModel.IContainer components;
        private TreeView _tree;

        public static CalibrationExplorer Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    // A replacement starts with no CalibrationCollection, so its tree stays empty
                    // until a caller sets one and calls UpdateTreeView.
                    _instance = new CalibrationExplorer();
                }
                return _instance;
            }
        }

        /// <summary>
        /// True when the explorer has been made (and not disposed), without making it.
        /// </summary>
        public static bool IsCreated
        {
            get { return _instance != null && !_instance.IsDisposed; }
        }

        /// <summary>
        /// The collection shown; UpdateTreeView rebuilds the tree from it.
        /// </summary>
        public CCCalibrationCollection CalibrationCollection { get; set; }

        public TreeView Tree
        {
            get { return _tree; }
        }

        /// <summary>
        /// Private, so explorers are made only through Instance.
        /// </summary>
        private CalibrationExplorer()
        {
            InitializeComponent();
            _tree.MouseDown += new MouseEventHandler(_tree_MouseDown);

            // Images in the order of NodeImageIndex.
            ImageList il = new ImageList();
            // Nodes use the cast NodeImageIndex value as their ImageIndex, so adding these in
            // another order would give nodes the wrong icons.
            il.Images.Add(DrawImage(NodeImageIndex.Calibrations));
            il.Images.Add(DrawImage(NodeImageIndex.Calibration));
            il.Images.Add(DrawImage(NodeImageIndex.CalibPoint));
            il.Images.Add(DrawImage(NodeImageIndex.WorkObject));
            _tree.ImageList = il;
        }

        /// <summary>
        /// Rebuilds the tree: the collection node with one node per calibration. Without a
        /// collection the tree is empty.
        /// </summary>
        public void UpdateTreeView()
        {
            // BeginUpdate and EndUpdate hold off repainting while the nodes are cleared and
            // rebuilt.
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            if (CalibrationCollection != null)
            {
                TreeNodeCalibrationCollection root = TreeNodeCalibrationCollection.Create(CalibrationCollection);
                _tree.Nodes.Add(root);
                // The root is the only top-level node; expanding it shows the calibrations at
                // once.
                root.Expand();
            }
            _tree.EndUpdate();
        }

        private void _tree_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = _tree.GetNodeAt(e.Location);
            if (node == null)
            {
                return;
            }
            // The clicked node is selected on any button, so the menu acts on it.
            _tree.SelectedNode = node;
            // Only TreeNodeCalib nodes carry a popup; any other node is just selected.
            TreeNodeCalib calibNode = node as TreeNodeCalib;
            if (e.Button == MouseButtons.Right && calibNode != null)
            {
                // The click position is in tree coordinates, and PointToScreen turns it into the
                // screen point the popup is placed at.
                calibNode.Popup(_tree.PointToScreen(e.Location));
            }
        }

        // 16x16 icons: a folder, a coordinate frame, a point, a frame on a block.
        private static Image DrawImage(NodeImageIndex index)
        {
            Bitmap bmp = new Bitmap(16, 16);
            // Only the Graphics is disposed here; the bitmap is returned for the ImageList.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // A transparent background leaves only the drawn shapes visible in the tree.
                g.Clear(Color.Transparent);
                switch (index)
                {
                    case NodeImageIndex.Calibrations:
                        g.FillRectangle(Brushes.Goldenrod, 1, 3, 6, 3);
                        g.FillRectangle(Brushes.Gold, 1, 5, 14, 9);
                        g.DrawRectangle(Pens.DarkGoldenrod, 1, 5, 13, 8);
                        break;
                    case NodeImageIndex.Calibration:
                        DrawFrame(g, 3, 12);
                        break;
                    case NodeImageIndex.CalibPoint:
                        g.FillEllipse(Brushes.RoyalBlue, 4, 4, 8, 8);
                        g.DrawEllipse(Pens.Navy, 4, 4, 8, 8);
                        break;
                    case NodeImageIndex.WorkObject:
                        g.FillRectangle(Brushes.LightGray, 5, 8, 10, 7);
                        g.DrawRectangle(Pens.Gray, 5, 8, 10, 7);
                        DrawFrame(g, 2, 10);
                        break;
                }
            }
            return bmp;
        }

        /// <summary>
        /// Draws three 2-pixel axes from (x, y), with Y growing downward: red 10 px right, green 6
        /// px up-right, blue 10 px up. For example DrawFrame(g, 3, 12) ends red at (13, 12), green
        /// at (9, 6) and blue at (3, 2).
        /// </summary>
        private static void DrawFrame(Graphics g, int x, int y)
        {
            using (Pen red = new Pen(Color.Red, 2), green = new Pen(Color.Green, 2), blue = new Pen(Color.Blue, 2))
            {
                g.DrawLine(red, x, y, x + 10, y);
                g.DrawLine(green, x, y, x + 6, y - 6);
                g.DrawLine(blue, x, y, x, y - 10);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            //
            // _tree
            //
            this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tree.HideSelection = false;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.Name = "_tree";
            this._tree.ShowNodeToolTips = true;
            this._tree.Size = new System.Drawing.Size(240, 442);
            this._tree.TabIndex = 0;
            //
            // CalibrationExplorer
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tree);
            this.Name = "CalibrationExplorer";
            this.Size = new System.Drawing.Size(240, 442);
            this.ResumeLayout(false);
        }
    }
}
