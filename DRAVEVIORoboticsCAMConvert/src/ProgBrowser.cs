/*
 * A WinForms user control that shows the robot group held by CAMConvertMainDatas as a tree. The
 * tree has one root robot node with property and configuration children, then one node per program
 * group, and under each program group one node per operation with property, tool path and robot
 * path children. UpdateTree rebuilds the whole tree from that data, and the constructor calls it
 * once. Other methods find the enclosing operation or program group by climbing up from the
 * selected node, or refresh one operation by searching down from the root. Selection drives node
 * behaviour: the old node gets LostFocus, the new node gets Selection and Action, and a right
 * click opens the node's popup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using static DRAVEVIO.Robotics.CAMConvert.Resources;


namespace DRAVEVIO.Robotics.CAMConvert {
    /// <summary>
    /// Also implements IPostTree, so other code can query and refresh the browser through that
    /// interface instead of touching the TreeView.
    /// </summary>
    public class ProgBrowser : UserControl, IPostTree {
        private System.ComponentModel.IContainer components;
        private TreeView _tree;

        /// <summary>
        /// Write-only switch. When false, mouse clicks do nothing and BeforeSelect stops notifying
        /// the old node, but keyboard and code-driven selection still reach AfterSelect.
        /// </summary>
        public bool AllowMouse { set { _bAllowMouse = value; } }
        bool _bAllowMouse = true;

        public ProgBrowser() {
            this.InitializeComponent();
            // These handlers come on top of AfterSelect and KeyDown, which InitializeComponent
            // wires.
            _tree.BeforeSelect += new TreeViewCancelEventHandler(_tree_BeforeSelect);
            _tree.MouseDown += new MouseEventHandler(_tree_MouseDown);
            _tree.LostFocus += new EventHandler(_tree_LostFocus);
            _tree.GotFocus += new EventHandler(_tree_GotFocus);
            // The position of each image is the index the nodes use, and it must match the
            // NodeImageIndex values; inserting or removing an image shifts every later index.
            ImageList il = new ImageList();
            il.Images.Add(ppImages.treenode_robotgroup_16);// 0
            il.Images.Add(ppImages.treenode_programgroup_16);// 1
            il.Images.Add(ppImages.treenode_operation_16);// 2
            il.Images.Add(ppImages.treenode_tooling_right_16_1);// 3/none
            il.Images.Add(ppImages.treenode_tooling_right_16_2);// 4/right

            il.Images.Add(ppImages.treenode_robotpath_none_16);// 5
            il.Images.Add(ppImages.treenode_robotpath_wrong_16);// 6
            il.Images.Add(ppImages.treenode_robotpath_outtime_16);// 7
            il.Images.Add(ppImages.treenode_robotpath_right_16);// 8
            il.Images.Add(ppImages.treenode_robotpath_useredited_16);// 9

            il.Images.Add(ppImages.treenode_toolpath_16);// 10
            il.Images.Add(ppImages.treenode_property_16);// 11

            il.Images.Add(ppImages.treenode_files_none_16);// 12/
            il.Images.Add(ppImages.treenode_files_right_16_48);// 13/

            il.Images.Add(ppImages.treenode_robotcfg_right_16);// none 14/
            il.Images.Add(ppImages.treenode_robotcfg_right_16);// 15/

            il.Images.Add(ppImages.treenode_exportcfg_none_16);// none 16
            il.Images.Add(ppImages.treenode_exportcfg_right_16);// 17

            il.Images.Add(ppImages.treenode_targetcfg_outofdate_16);// 18
            il.Images.Add(ppImages.treenode_targetcfg_right_16);//19
            il.Images.Add(ppImages.treenode_targetcfg_inherited_16);// 20

            _tree.ImageList = il;
            // Builds the tree at once, so CAMConvertMainDatas.Instance.RobotGroupRoot must already
            // be set when this control is constructed.
            this.UpdateTree();
        }

        /// <summary>
        /// Casts the selection to TreeNodeCAM, so every node in the tree must derive from it. With
        /// nothing selected, null passes through and the result is null.
        /// </summary>
        public TreeNodeCAM GetGetClosestOperationOrProgramGroup() {
            TreeNodeCAM retnode = (TreeNodeCAM)this._tree.SelectedNode;
            return GetClosestOperationOrProgramGroupRecursively(retnode);
        }
        /// <summary>
        /// Maps the selection to its data object. For example, a selected robot path node climbs to
        /// its operation node, and that operation's Parent is returned.
        /// </summary>
        public ProgramGroup GetCurrentProgramGroup() {
            TreeNodeCAM retnode = (TreeNodeCAM)this._tree.SelectedNode;
            retnode = GetClosestOperationOrProgramGroupRecursively(retnode);
            if (retnode is TreeNodeProgramGroup)
                return retnode._ProgGoup;
            if (retnode is TreeNodeOperationGroup)
                return retnode._Opera.Parent;

            return null;
        }

        /// <summary>
        /// Like GetCurrentProgramGroup, but returns the tree node. For an operation it takes the
        /// operation node's parent in the tree, not the data parent.
        /// </summary>
        public TreeNodeProgramGroup GetCurrentProgramGroupNode() {
            TreeNodeCAM retnode = (TreeNodeCAM)this._tree.SelectedNode;
            retnode = GetClosestOperationOrProgramGroupRecursively(retnode);
            if (retnode is TreeNodeProgramGroup)
                return retnode as TreeNodeProgramGroup;
            if (retnode is TreeNodeOperationGroup)
                return retnode.Parent as TreeNodeProgramGroup;

            return null;
        }

        /// <summary>
        /// Climbs one Parent link per call until it meets an operation or program group node. Nodes
        /// under the robot property branch, and the root itself, run out of parents and yield null.
        /// </summary>
        private TreeNodeCAM GetClosestOperationOrProgramGroupRecursively(TreeNodeCAM node) {
            if (node == null)
                return null;
            if (node is TreeNodeOperationGroup || node is TreeNodeProgramGroup)
                return node;
            node = node.Parent as TreeNodeCAM;
            return GetClosestOperationOrProgramGroupRecursively(node);
        }

        /// <summary>
        /// Looks only at the root's direct children and skips the property node by its type.
        /// Returns null for an empty tree or a robot with no programs.
        /// </summary>
        public TreeNodeProgramGroup GetFirstProgramGroup() {
            if (_tree.Nodes.Count == 0)
                return null;
            foreach (TreeNode node in _tree.Nodes[0].Nodes) {
                if (node is TreeNodeProgramGroup)
                    return node as TreeNodeProgramGroup;
            }
            return null;
        }

        public TreeNode GetSelectedNode() {
            return _tree.SelectedNode;
        }

        public void SelectNode(TreeNode node) {
            _tree.SelectedNode = node;
        }

        /// <summary>
        /// Indexes Nodes[0] without checking the count, unlike ClearPreviews, so the tree must
        /// already be built. The work is delegated to the root node's LostFocus.
        /// </summary>
        public void ForceHidePreviewAllRobotPath() {
            TreeNodeCAM rn = _tree.Nodes[0] as TreeNodeCAM;
            if (rn != null) {
                rn.LostFocus();
            }
        }

        /// <summary>
        /// Does nothing when the selection sits outside any program group.
        /// </summary>
        public void HideSelectedProgramGroupRobotPath() {
            TreeNodeProgramGroup tn = GetCurrentProgramGroupNode();
            if (tn != null)
                tn.HideRobotPathPreview();
        }
        public void ShowSelectedProgramGroupRobotPath() {
            TreeNodeProgramGroup tn = GetCurrentProgramGroupNode();
            if (tn != null)
                tn.ShowRobotPathPreview();
        }

        /// <summary>
        /// Matches program group nodes by reference to the operation's Parent, then operation nodes
        /// by reference to the operation. It always refreshes the label, but reruns Action only
        /// when preview is requested and that node's robot path preview is already showing.
        /// </summary>
        public void UpdateOperationNode(Operation operation, bool preview) {
            TreeNodeCAM rn = _tree.Nodes[0] as TreeNodeCAM;
            if (rn != null) {
                foreach (TreeNodeCAM node in rn.Nodes) {
                    if (node._ProgGoup == operation.Parent && node is TreeNodeProgramGroup) {
                        foreach (TreeNodeCAM anode in node.Nodes) {
                            if (anode is TreeNodeOperationGroup && (anode as TreeNodeOperationGroup)._Opera == operation) {
                                TreeNodeOperationGroup aNode = anode as TreeNodeOperationGroup;
                                aNode.UpdateNameAndText();
                                if (preview) {
                                    if (aNode.IsRobotPathPreviewVisible)
                                        anode.Action();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the existing previews before the root's Action runs again.
        /// </summary>
        public void ForcePreviewAllRobotPath() {
            TreeNodeCAM rn = _tree.Nodes[0] as TreeNodeCAM;
            if (rn != null) {
                rn.Clear();
                rn.Action();
            }
        }

        public void ClearPreviews() {
            if (_tree.Nodes.Count > 0) {
                ((TreeNodeCAM)_tree.Nodes[0]).Clear();
            }
        }

        /// <summary>
        /// Selecting the root raises the select events first, when it was not already selected.
        /// Those events run LostFocus on the old node and then Selection and Action on the root,
        /// before ShowToolPath.
        /// </summary>
        public void ShowToolPath() {
            if (_tree.Nodes.Count > 0) {
                _tree.SelectedNode = _tree.Nodes[0];
                ((TreeNodeRobot)_tree.Nodes[0]).ShowToolPath();
            }
        }

        /// <summary>
        /// Rebuilds every node from scratch, so any node reference held elsewhere is stale after
        /// this call.
        /// </summary>
        public void UpdateTree() {
            RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
            RobotGroupData rgData = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData;

            // Drops the selection and previews while the old nodes still exist, then clears them.
            _tree.SelectedNode = null;
            ClearPreviews();
            _tree.Nodes.Clear();

            RobotProperty robProp = root.Property;
            TreeNodeRobot robotNode = new TreeNodeRobot(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_ROBOTGROUP, (int)NodeImageIndex.RobotGroup);
            _tree.Nodes.Add(robotNode);

            TreeNodeRobotProperty robotPropNode = new TreeNodeRobotProperty(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROPERTIES, (int)NodeImageIndex.Property);
            robotNode.Nodes.Add(robotPropNode);

            TreeNodeRobotFiles filesNode = new TreeNodeRobotFiles(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_TEMPLATES, (int)NodeImageIndex.FilesNone);
            // The image index passed to the constructor is only the starting icon. SetStatus then
            // receives the current status from the data.
            filesNode.SetStatus(robProp.Files.Status);
            robotPropNode.Nodes.Add(filesNode);



            TreeNodeRobotRobotcfg stationNode = new TreeNodeRobotRobotcfg(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_STATION, (int)NodeImageIndex.RobotCfgNone);
            stationNode.SetStatus(robProp.RobotConfig.Status);
            robotPropNode.Nodes.Add(stationNode);

            TreeNodeProgramTooling toolingNode = new TreeNodeProgramTooling(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_TOOLSETUP, (int)NodeImageIndex.ToolingNone, null);
            toolingNode.SetStatus(robProp.ToolSetup.Status);
            robotPropNode.Nodes.Add(toolingNode);

            TreeNodeRobotTargetcfg targetNode = new TreeNodeRobotTargetcfg(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_TARGET, (int)NodeImageIndex.TargetCfgOutOfTime);
            targetNode.SetStatus(robProp.TargetconfigSettings.Status);
            robotPropNode.Nodes.Add(targetNode);

            TreeNodeRobotExportcfg exportNode = new TreeNodeRobotExportcfg(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_EXPORT, (int)NodeImageIndex.ExportCfgNone);
            exportNode.SetStatus(robProp.ExportConfig.Status);
            robotPropNode.Nodes.Add(exportNode);

            // Pairs Programlist with rgData.PathCollectionList by position, so the path list needs
            // at least as many entries. For example, the program at index 2 gets
            // PathCollectionList[2] as its programdata, and that entry's ProgName becomes the
            // program's name.
            for (int cnt = 0; cnt < root.Programlist.Count; cnt++) {
                ProgramGroup progGroup = root.Programlist[cnt];
                progGroup.programdata = rgData.PathCollectionList[cnt];
                string prName = progGroup.Name;
                root.RgData.PathCollectionList[cnt].ProgName = prName;
                TreeNodeProgramGroup progNode = new TreeNodeProgramGroup(prName, (int)NodeImageIndex.ProgramGroup, progGroup);
                robotNode.Nodes.Add(progNode);

                TreeNodeProgramProperty progPropNode = new TreeNodeProgramProperty(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROPERTIES, (int)NodeImageIndex.Property, progGroup);
                progNode.Nodes.Add(progPropNode);

                // The label text is the tooling prefix, a colon and a space, then the group's
                // tooling name.
                TreeNodeProgramTooling progToolingNode = new TreeNodeProgramTooling(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_TOOLING + ": " + progGroup.GetToolingName(), (int)NodeImageIndex.ToolingNone, progGroup);
                progToolingNode.SetStatus(progGroup.Property.Tooling.Status);
                progPropNode.Nodes.Add(progToolingNode);

                TreeNodeProgramTargetcfg progTargetNode = new TreeNodeProgramTargetcfg(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_TARGET, (int)NodeImageIndex.TargetCfgOutOfTime, progGroup);
                progTargetNode.SetStatus(progGroup.Property.TargetconfigSettings.Status);
                progPropNode.Nodes.Add(progTargetNode);
                // Operation nodes follow the program's property node, in list order. Lookups
                // elsewhere find them by type, not by position.
                for (int opcnt = 0; opcnt < progGroup.Operationlist.Count; opcnt++) {
                    Operation operation = progGroup.Operationlist[opcnt];

                    TreeNodeOperationGroup opNode = new TreeNodeOperationGroup((int)NodeImageIndex.Operation, progGroup, operation);
                    progNode.Nodes.Add(opNode);

                    TreeNodeOperationProperty operationPropNode = new TreeNodeOperationProperty(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROPERTIES, (int)NodeImageIndex.Property, operation);
                    opNode.Nodes.Add(operationPropNode);

                    TreeNodeOperationTargetcfg operationTargetNode = new TreeNodeOperationTargetcfg(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_PROP_TARGET, (int)NodeImageIndex.TargetCfgOutOfTime, operation);
                    operationTargetNode.SetStatus(operation.Property.TargetconfigSettings.Status);
                    operationPropNode.Nodes.Add(operationTargetNode);

                    TreeNodeOperationToolpath toolpathNode = new TreeNodeOperationToolpath(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_TOOLPATH, (int)NodeImageIndex.ToolPath, operation);
                    toolpathNode.SetStatus(operation.ToolPath.Status);
                    opNode.Nodes.Add(toolpathNode);

                    TreeNodeOperationRobotpath robotpathNode = new TreeNodeOperationRobotpath(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_ROBOTPATH, (int)NodeImageIndex.RobotPathNone, operation);
                    robotpathNode.SetStatus(operation.Robotpath.Status);
                    opNode.Nodes.Add(robotpathNode);

                }
            }
            // Leaves every branch open after a rebuild.
            _tree.ExpandAll();
        }

        /// <summary>
        /// Depth-first: it removes the children, clears the list, and finally detaches the node
        /// from its own parent. A null node returns at once.
        /// </summary>
        public void _tree_deleteNode(TreeNode Node) {
            if (Node == null)
                return;

            if (Node.Nodes.Count > 0) {
                foreach (TreeNode nn in Node.Nodes) {
                    _tree_deleteNode(nn);
                }
                Node.Nodes.Clear();
            }
            Node.Remove();
        }
        /// <summary>
        /// Runs before the selection changes, so SelectedNode is still the old node here. It never
        /// sets e.Cancel, so selection always proceeds.
        /// </summary>
        private void _tree_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
            if (_bAllowMouse) {
                TreeNodeCAM oldnode = (TreeNodeCAM)_tree.SelectedNode;
                if (oldnode != null) {
                    oldnode.LostFocus();
                }
            }
            return;


        }
        /// <summary>
        /// Selection runs before Action on each newly selected node. The cast assumes a
        /// TreeNodeCAM, as everywhere else.
        /// </summary>
        private void _tree_AfterSelect(object sender, TreeViewEventArgs e) {
            TreeNodeCAM node = e.Node as TreeNodeCAM;
            node.Selection();
            node.Action();
        }
        /// <summary>
        /// Selects on mouse down so a right-clicked node is selected before its popup opens. The
        /// click point is tree-local and is converted to screen coordinates for the popup. A wait
        /// cursor covers the select handlers.
        /// </summary>
        private void _tree_MouseDown(object sender, MouseEventArgs e) {
            if (_bAllowMouse) {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode node = _tree.GetNodeAt(e.Location);
                if (node != null) {
                    _tree.SelectedNode = node;
                    TreeNodeCAM nodecam = node as TreeNodeCAM;
                    if (e.Button == MouseButtons.Right) {
                        nodecam.Popup(_tree.PointToScreen(e.Location));
                    }
                }
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Shades the selected node light gray so the selection stays visible while the tree lacks
        /// focus.
        /// </summary>
        private void _tree_LostFocus(object sender, EventArgs e) {
            if (_tree.SelectedNode != null) {
                _tree.SelectedNode.BackColor = Color.LightGray;
            }
        }
        /// <summary>
        /// Restores the tree's own background on the selected node when focus returns.
        /// </summary>
        private void _tree_GotFocus(object sender, EventArgs e) {
            if (_tree.SelectedNode != null) {
                _tree.SelectedNode.BackColor = _tree.BackColor;
            }
        }




        /// <summary>
        /// Fits the tree to the client area on every resize, in addition to its Fill docking.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            _tree.Bounds = this.ClientRectangle;
            base.OnResize(e);
        }

        /// <summary>
        /// Values run from 0 to 20 in declaration order and match the image positions added in the
        /// constructor.
        /// </summary>
        public enum NodeImageIndex {
            RobotGroup,//0
            ProgramGroup,
            Operation,
            ToolingNone,
            ToolingRight,

            RobotPathNone,
            RobotPathWrong,
            RobotPathOutoftime,
            RobotPathRight,
            RobotPathUseredited,

            ToolPath,
            Property,
            FilesNone,
            FilesRight,
            RobotCfgNone,

            RobotCfgRight,
            ExportCfgNone,
            ExportCfgRight,

            TargetCfgOutOfTime,
            TargetCfgRight,
            TargetCfgInherit,

        };



        /// <summary>
        /// The Delete key calls the node's own delete command for program group and operation nodes
        /// only. Any other key, or no selection, is ignored.
        /// </summary>
        private void _tree_KeyDown(object sender, KeyEventArgs e) {
            if (_tree.SelectedNode == null || e.KeyCode != Keys.Delete)
                return;
            TreeNode node = _tree.SelectedNode;
            if (node is TreeNodeProgramGroup) {
                TreeNodeProgramGroup node1 = _tree.SelectedNode as TreeNodeProgramGroup;
                node1.butdeleteprogram_KeyCommand();
            }
            else if (node is TreeNodeOperationGroup) {
                TreeNodeOperationGroup node1 = _tree.SelectedNode as TreeNodeOperationGroup;
                node1.butDeleteoperation_KeyCommand();
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the designer's component container is disposed here. The image list built in
            // the constructor is not added to it.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._tree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // _tree
            // 
            this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.Name = "_tree";
            this._tree.Size = new System.Drawing.Size(274, 442);
            this._tree.TabIndex = 0;
            this._tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tree_AfterSelect);
            this._tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tree_KeyDown);
            // 
            // ProgBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tree);
            this.Name = "ProgBrowser";
            this.Size = new System.Drawing.Size(274, 442);
            this.ResumeLayout(false);

        }
    }
}
