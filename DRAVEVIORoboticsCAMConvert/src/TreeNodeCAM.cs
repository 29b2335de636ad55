/*
 * Tree nodes for a CAM conversion browser: an abstract base node holds a context menu, an optional
 * program group and operation, and a status, and three derived nodes stand for a robot, a robot
 * property and a program group. Every constructor builds the menu and then calls the virtual
 * CreatePopup so each subclass adds its own buttons, whose handlers act on the shared
 * CAMConvertMainDatas.Instance.RobotGroupRoot and on MainClass.Browser. Recursive traversal
 * helpers walk child nodes and call Action or LostFocus on nodes whose runtime type name matches a
 * given string; these calls show and hide tool-path and robot-path previews. The program group
 * node moves its entry in the parent's program list, in the path collection list and among sibling
 * tree nodes together, so the three orders stay aligned.
 */
using System;
using System.Drawing;
using System.Text;

using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using static DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Base for every node in the tree. Subclasses override CreatePopup, SetImageIndex, Action and
    /// LostFocus. Each foreach over Nodes casts every child to TreeNodeCAM, so a plain TreeNode
    /// child would throw InvalidCastException during Clear or any traversal.
    /// </summary>
    public abstract class TreeNodeCAM : TreeNode
    {
        #region Member variables

        /// <summary>
        /// Context menu built in every constructor. Popup shows it only when it holds at least one
        /// control.
        /// </summary>
        protected CommandBarPopup _popup;
        /// <summary>
        /// Last status given to SetStatus, which also passes it to SetImageIndex.
        /// </summary>
        protected NodeStatus _status;


        /// <summary>
        /// Program group this node stands for. It is null for nodes built with the name-and-image
        /// constructor or with the operation-only constructor.
        /// </summary>
        public ProgramGroup _ProgGoup;
        /// <summary>
        /// Operation this node stands for. When it is set, Selection takes the program group from
        /// _Opera.Parent rather than from _ProgGoup.
        /// </summary>
        public Operation _Opera;

        #endregion

        /// <summary>
        /// SetImageIndex must run before ImageIndex is copied, so the selected image follows the
        /// image the subclass just chose.
        /// </summary>
        public void SetStatus(NodeStatus status)
        {
            _status = status;
            // select appropriate image
            SetImageIndex(_status);
            SelectedImageIndex = ImageIndex;
        }

        /// <summary>
        /// Empty by default; the traversal helpers call it on matching nodes.
        /// </summary>
        public virtual void Action()
        {}

        /// <summary>
        /// Acts only while the path editor is active. With neither field set it returns; with a
        /// group and no operation the editor gets that group's data and a null operation; otherwise
        /// it gets the operation's parent group data and the operation's data.
        /// </summary>
        public virtual void Selection()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                if (_ProgGoup == null && _Opera == null)
                    return;

                if (_ProgGoup != null && _Opera == null)
                {
                    DRAVEVIO.Robotics.Process.Machining.ProgramGroupData theProgramGroupData = _ProgGoup.GetProgramGroupData();
                    CAMConvertMainDatas.Instance.RobotGroupRoot.UpdatePathEditor(theProgramGroupData, null, false, true);
                }
                else
                {
                    // Reached whenever _Opera is non-null, so a node built with both a group and
                    // an operation sends the operation's Parent group, not _ProgGoup.
                    DRAVEVIO.Robotics.Process.Machining.ProgramGroupData theProgramGroupData = _Opera.Parent.GetProgramGroupData();
                    DRAVEVIO.Robotics.Process.Machining.OperationData theOperationData = _Opera.theOperationData;
                    CAMConvertMainDatas.Instance.RobotGroupRoot.UpdatePathEditor(theProgramGroupData, theOperationData, false, true);
                }

            }
        }

        /// <summary>
        /// Descends depth first through every child. An override that does not call base stops the
        /// descent at that node.
        /// </summary>
        public virtual void Clear()
        {
            foreach (TreeNodeCAM node in this.Nodes)
            {
                node.Clear();
            }
        }

        /// <summary>
        /// Empty by default; the traversal helpers call it on matching nodes.
        /// </summary>
        public virtual void LostFocus()
        {}

        /// <summary>
        /// Called from the base constructors, so an override runs before the derived constructor
        /// body. Only fields assigned in the base constructor, such as _ProgGoup and _Opera, are
        /// set by then.
        /// </summary>
        protected virtual void CreatePopup()
        {}

        /// <summary>
        /// Empty by default, so a subclass that does not override it keeps the image passed to its
        /// constructor.
        /// </summary>
        protected virtual void SetImageIndex(NodeStatus status)
        {}

        /// <summary>
        /// An empty menu is never shown. For example, a node whose CreatePopup adds nothing ends
        /// with zero controls, and a right-click shows nothing.
        /// </summary>
        public virtual void Popup(Point pt)
        {
            if (_popup != null && _popup.Controls.Count > 0)
                _popup.Show(pt.X, pt.Y);
        }

        /// <summary>
        /// Maps each listed status to a background colour; any other value leaves the colour as it
        /// was. It does not store the status.
        /// </summary>
        protected void Test(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.None:
                    this.BackColor = System.Drawing.Color.White;
                    break;
                case NodeStatus.OutOfTime:
                    this.BackColor = System.Drawing.Color.Yellow;
                    break;
                case NodeStatus.Right:
                    this.BackColor = System.Drawing.Color.Green;
                    break;
                case NodeStatus.UserEdited:
                    this.BackColor = System.Drawing.Color.Blue;
                    break;
                case NodeStatus.Wrong:
                    this.BackColor = System.Drawing.Color.Red;
                    break;
                case NodeStatus.Inherit:
                    this.BackColor = System.Drawing.Color.Gray;
                    break;
            }
        }

        /// <summary>
        /// Every constructor runs the same steps: Name and Text get the same string, both image
        /// indexes get imgindex, the menu is created keyed by the name, and CreatePopup fills it
        /// last.
        /// </summary>
        protected TreeNodeCAM(string name, int imgindex)
        {
            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;

            _popup = new CommandBarPopup(this.Name, this.Name);
            _popup.Enabled = CommandBarPopupEnableMode.Application;
            _popup.HelpText = "help text";

            CreatePopup();
        }
        /// <summary>
        /// Assigns the group before CreatePopup, so overrides such as the program group's
        /// move-button state can read it.
        /// </summary>
        protected TreeNodeCAM(string name, int imgindex, ProgramGroup ProgGoup)
        {
            _ProgGoup = ProgGoup;

            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;

            _popup = new CommandBarPopup(this.Name, this.Name);
            _popup.Enabled = CommandBarPopupEnableMode.Application;
            _popup.HelpText = "help text";

            CreatePopup();
        }

        /// <summary>
        /// Assigns the operation before CreatePopup; _ProgGoup stays null.
        /// </summary>
        protected TreeNodeCAM(string name, int imgindex, Operation operation)
        {
            _Opera = operation;

            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;

            _popup = new CommandBarPopup(this.Name, this.Name);
            _popup.Enabled = CommandBarPopupEnableMode.Application;
            _popup.HelpText = "help text";

            CreatePopup();
        }

        /// <summary>
        /// Assigns both fields before CreatePopup; Selection will then use the operation's parent
        /// group.
        /// </summary>
        protected TreeNodeCAM(string name, int imgindex, ProgramGroup ProgGoup, Operation operation)
        {
            _ProgGoup = ProgGoup;
            _Opera = operation;

            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;

            _popup = new CommandBarPopup(this.Name, this.Name);
            _popup.Enabled = CommandBarPopupEnableMode.Application;
            _popup.HelpText = "help text";

            CreatePopup();
        }

        /// <summary>
        /// Adds a command button that is looked up by id rather than created here. No handler is
        /// attached at this point.
        /// </summary>
        protected void AddPopupButtonFromID(string buttonId)
        {
            CommandBarButton button = CommandBarButton.FromID(buttonId);
            _popup.Controls.Add(button);
        }

        /// <summary>
        /// Appends a new button in call order, so the order of calls is the menu order. The same
        /// image is used for small and large sizes. The button is returned so the caller can hook
        /// ExecuteCommand.
        /// </summary>
        protected CommandBarButton AddPopupButton(string buttonId, string buttonCaption, System.Drawing.Image buttonImg)
        {
            CommandBarButton button = new CommandBarButton(buttonId, buttonCaption);
            button.Image = buttonImg;
            button.LargeImage = buttonImg;
            button.DefaultEnabled = true;
            _popup.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// After this call, Popup shows nothing until buttons are added again.
        /// </summary>
        protected void ClearPopup()
        {
            if (_popup != null)
            {
                _popup.Controls.Clear();
            }
        }

        /// <summary>
        /// Compares the full runtime type name (namespace plus class) from GetType().ToString(). A
        /// match gets Action, and its own children are not visited; a subclass of the named type
        /// does not match. For example, robot then group then a robot-path node: the first two
        /// fail, recursion reaches the path node, and Action runs there once.
        /// </summary>
        protected void TravelChildrenAction(TreeNodeCAM node, string specifiedNodeType)
        {
            if (node.GetType().ToString() == specifiedNodeType)
            {
                node.Action();
                return;
            }
            else
            {
                foreach (TreeNodeCAM childNode in node.Nodes)
                {
                    TravelChildrenAction(childNode, specifiedNodeType);
                }
            }
        }

        /// <summary>
        /// Same walk as the filtered TreeNodeRobot traversal, calling LostFocus on the first
        /// matching node on each branch and skipping its children.
        /// </summary>
        protected void TravelChildrenLostFocus(TreeNodeCAM node, string specifiedNodeType)
        {
            if (node.GetType().ToString() == specifiedNodeType)
            {
                node.LostFocus();
                return;
            }
            else
            {
                foreach (TreeNodeCAM childNode in node.Nodes)
                {
                    TravelChildrenLostFocus(childNode, specifiedNodeType);
                }
            }
        }

        /// <summary>
        /// Pre-order walk: the node's own Action runs before its children's, and every descendant
        /// is visited whatever its type.
        /// </summary>
        protected void TravelChildrenAction(TreeNodeCAM node)
        {
            node.Action();
            
            foreach (TreeNodeCAM childNode in node.Nodes)
            {
                TravelChildrenAction(childNode);
            }
        }

        /// <summary>
        /// Pre-order walk calling LostFocus on the node and then on every descendant.
        /// </summary>
        protected void TravelChildrenLostFocus(TreeNodeCAM node)
        {
            node.LostFocus();
            foreach (TreeNodeCAM childNode in node.Nodes)
            {
                TravelChildrenLostFocus(childNode);
            }
        }

        #region finalizer
        /// <summary>
        /// Runs only if Dispose did not suppress finalization.
        /// </summary>
        ~TreeNodeCAM()
        {
            Dispose(false);
        }
        /// <summary>
        /// Suppressing finalization keeps the finalizer from calling Dispose(false) after this
        /// call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Virtual, so the finalizer and Dispose reach a subclass override. It sets the flag on
        /// every call.
        /// </summary>
        virtual protected void Dispose(bool disposing)
        {
            if (false == NodeCAM_disposed)
            {
            }

            NodeCAM_disposed = true;
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Dispose flag.
        /// </summary>
        bool NodeCAM_disposed = false;

        #endregion
    }

    /// <summary>
    /// Top node of the robot group. Its menu has three buttons with handlers, followed by four
    /// looked up by id.
    /// </summary>
    public class TreeNodeRobot : TreeNodeCAM
    {
        public TreeNodeRobot(string name, int imgindex) : base(name, imgindex)
        {

        }

        /// <summary>
        /// Shows robot paths by calling Action on each TreeNodeOperationRobotpath found below this
        /// node.
        /// </summary>
        public override void Action()
        {
            
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// Two passes, one for each path node type, so both kinds get LostFocus.
        /// </summary>
        public override void LostFocus()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        protected override void CreatePopup()
        {
            CommandBarButton commandBarButtonShowtoolpath;
            commandBarButtonShowtoolpath = AddPopupButton("BtnToolPath", Process.App.Resources.BTN_SHOWTOOLPATH_CAP, ppImages.treenode_toolpath_16);
            commandBarButtonShowtoolpath.ExecuteCommand += new ExecuteCommandEventHandler(butShowtoolpath_ExecuteCommand);

            CommandBarButton commandBarButtonDeleteAllPrograms;
            commandBarButtonDeleteAllPrograms = AddPopupButton("BtnDeleteAllProgram", Process.App.Resources.BTN_DELETEALLPROGRAM_CAP, ppImages.treenode_toolpath_16);
            commandBarButtonDeleteAllPrograms.ExecuteCommand += new ExecuteCommandEventHandler(butDeleteAll_ExecuteCommand);

            CommandBarButton commandBarHideAllPathPreview;
            commandBarHideAllPathPreview = AddPopupButton("BtnHidePathPreview", Process.App.Resources.BTN_HIDE_PATH_PREVIEW_ID, ppImages.treenode_toolpath_16);
            commandBarHideAllPathPreview.ExecuteCommand += new ExecuteCommandEventHandler(butHideAllPathPreview_ExecuteCommand);
			  

         // Buttons registered elsewhere under these ids; their commands are not wired in this
         // class.
         AddPopupButtonFromID("BtnCncCode");
         AddPopupButtonFromID("BtnCadModel");
         AddPopupButtonFromID("BtnEditCollisionSet");
         AddPopupButtonFromID("BtnExport");

        }

        /// <summary>
        /// Hides previews through Clear, which recurses into each child node's Clear.
        /// </summary>
        private void butHideAllPathPreview_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            this.Clear();
        }

        /// <summary>
        /// Order: child nodes are cleared before the shared root is reset, then the browser tree is
        /// rebuilt and the targets view is closed.
        /// </summary>
        private void RobotGroup_Delete()
        {
            Clear();
            CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
            MainClass.Browser.UpdateTree();
            CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.CloseTargetsView();
        }

        /// <summary>
        /// Yes is the default button; any other answer leaves everything untouched.
        /// </summary>
        private void butDeleteAll_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            DialogResult res = MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_CONFIRM_WHOLE_GROUP_DELETE, CAMConvert.MainClass.App.DisplayName, MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

            if (res == DialogResult.Yes)
                RobotGroup_Delete();
        }

        private void butShowtoolpath_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            ShowToolPath();
        }

        /// <summary>
        /// Callback from clicking the command button.
        /// </summary>
        public void ShowToolPath()
            {
            // LostFocus on every robot-path node runs before Action on every tool-path node.
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        /// <summary>
        /// Only tool-path nodes get LostFocus here; robot-path nodes are left as they are.
        /// </summary>
        public void HideToolPath()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }
    }

    /// <summary>
    /// Has no overrides, so its menu stays empty and Popup never shows it.
    /// </summary>
    public class TreeNodeRobotProperty : TreeNodeCAM
    {
        public TreeNodeRobotProperty(string name, int imgindex) : base(name, imgindex)
        {            
        }
    }

    /// <summary>
    /// Node for one ProgramGroup. Its index in Programlist, its entry in RgData.PathCollectionList
    /// and its place among sibling nodes are swapped together by the move handlers.
    /// </summary>
    public class TreeNodeProgramGroup : TreeNodeCAM, IDisposable
    {
        #region propertys
        /// <summary>
        /// True only when the group sits at index 1 or later. Index 0 gives false, and so does -1
        /// (not found).
        /// </summary>
        public bool IsMoveUpEnabled
        {
            get
            {
                RobotGroup theRobotGroup = this._ProgGoup.Parent;
                int index = theRobotGroup.Programlist.IndexOf(this._ProgGoup);
                if (index <= 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// True only when 0 &lt;= index &lt; Count-1. With three programs, indexes 0 and 1 give
        /// true; 2 and -1 give false.
        /// </summary>
        public bool IsMoveDownEnabled
        {
            get
            {
                RobotGroup theRobotGroup = this._ProgGoup.Parent;
                int index = theRobotGroup.Programlist.IndexOf(this._ProgGoup);

                if (index < 0 || index >= theRobotGroup.Programlist.Count - 1)
                    return false;
                else
                    return true;
            }
        }

        #endregion
        public TreeNodeProgramGroup(string name, int imgindex, ProgramGroup ProgGoup)
            : base(name, imgindex, ProgGoup)
        {
        }

        /// <summary>
        /// Shows robot-path previews only, unlike LostFocus, which hides both kinds.
        /// </summary>
        public override void Action()
        {
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// Ignores _Opera and always sends the group data with a null operation.
        /// </summary>
        public override void Selection()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                if (_ProgGoup != null)
                {
                    DRAVEVIO.Robotics.Process.Machining.ProgramGroupData theProgramGroupData = _ProgGoup.GetProgramGroupData();
                    CAMConvertMainDatas.Instance.RobotGroupRoot.UpdatePathEditor(theProgramGroupData, null, false, true);
                }
            }
        }

        public override void LostFocus()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        public void HideRobotPathPreview()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// Hides tool-path previews before showing robot-path previews.
        /// </summary>
        public void ShowRobotPathPreview()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// _ProgGoup is already set by the base constructor, so the move buttons get their first
        /// enabled state here; Popup refreshes it later.
        /// </summary>
        protected override void CreatePopup()
        {
            CommandBarButton commandBarButtonMoveUp;
            commandBarButtonMoveUp = AddPopupButton("BtnMoveUpProgram", DRAVEVIO.Robotics.Process.App.Resources.MoveUp, ppImages.ArrowUp);
            commandBarButtonMoveUp.ExecuteCommand += new ExecuteCommandEventHandler(btnMoveUp_ExecuteCommand);

            commandBarButtonMoveUp.DefaultEnabled = IsMoveUpEnabled;
			
			
            CommandBarButton commandBarButtonMoveDown;
            commandBarButtonMoveDown = AddPopupButton("BtnMoveDownProgram", DRAVEVIO.Robotics.Process.App.Resources.MoveDown, ppImages.ArrowDown);
            commandBarButtonMoveDown.ExecuteCommand += new ExecuteCommandEventHandler(btnMoveDown_ExecuteCommand);
            commandBarButtonMoveDown.DefaultEnabled = IsMoveDownEnabled;

            CommandBarButton commandBarButtonShowtoolboth;
            commandBarButtonShowtoolboth = AddPopupButton("BtnToolPath", DRAVEVIO.Robotics.Process.App.Resources.BTN_SHOWTOOLPATH_CAP, ppImages.convert_16);
            commandBarButtonShowtoolboth.ExecuteCommand += new ExecuteCommandEventHandler(butShowtoolboth_ExecuteCommand);

            CommandBarButton commandBarButtonPathEditor;
            commandBarButtonPathEditor = AddPopupButton("PopPathEditor", DRAVEVIO.Robotics.Process.App.Resources.CONTEXT_MENU_EDIT_PATH, ppImages.treenode_toolpath_16);
            commandBarButtonPathEditor.ExecuteCommand += new ExecuteCommandEventHandler(butPathEditor_ExecuteCommand);

            CommandBarButton but2;
            but2 = AddPopupButton("BtnSimulateGroup", Process.App.Resources.Simulate, ppImages.simulation_16);
            but2.ExecuteCommand += new ExecuteCommandEventHandler(but2_ExecuteCommand);

            CommandBarButton but1;
            but1 = AddPopupButton("BtnConvertGroup", DRAVEVIO.Robotics.Process.App.Resources.BTN_CONVERT_GROUP_CAP, ppImages.convert_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);

            CommandBarButton reinterpolationButton;
            reinterpolationButton = AddPopupButton("PopReinterpolation", Resources.BTN_REINTERPOLATION_CAP, ppImages.convert_16);
            reinterpolationButton.ExecuteCommand += new ExecuteCommandEventHandler(reinterpolationButton_ExecuteCommand);

            CommandBarButton commandBarButtonDeleteCurrentProgram;
            commandBarButtonDeleteCurrentProgram = AddPopupButton("BtnDeleteCurrentProgramme", Process.App.Resources.Delete, ppImages.treenode_toolpath_16);
            commandBarButtonDeleteCurrentProgram.ExecuteCommand += new ExecuteCommandEventHandler(butdeleteprogram_ExecuteCommand);
        }

        /// <summary>
        /// Recomputes both move buttons each time the menu opens, because the group's position can
        /// change after the menu is built. Every control this class adds is a CommandBarButton,
        /// which the loop's cast requires.
        /// </summary>
        public override void Popup(Point pt)
        {
            if (_popup != null)
            {

                foreach (CommandBarButton cc in _popup.Controls)
                {
                    if (cc.Id == "BtnMoveUpProgram")
                    {
                        cc.DefaultEnabled = IsMoveUpEnabled;
                        continue;
                    }
                    if (cc.Id == "BtnMoveDownProgram")
                        cc.DefaultEnabled = IsMoveDownEnabled;
                }
            }
            base.Popup(pt); 
        }

        /// <summary>
        /// Returns unless the browser's selected node is this node, so the command acts only for
        /// the selected node.
        /// </summary>
        private void btnMoveUp_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup != this)
                return;
            RobotGroup theRobotGroup = this._ProgGoup.Parent;
            int index = theRobotGroup.Programlist.IndexOf(this._ProgGoup);

            // For example, at index 2 the groups at 1 and 2 swap, the path collections at 1 and 2
            // swap, and with nodes A, B, C and B selected, B is removed and reinserted at 0,
            // giving B, A, C. The node is then selected again.
            if (index > 0)
            {
                ProgramGroup tempprogramGroup = theRobotGroup.Programlist[index - 1];
                theRobotGroup.Programlist[index - 1] = this._ProgGoup;
                theRobotGroup.Programlist[index] = tempprogramGroup;

                DRAVEVIO.Robotics.Process.Machining.ProgramGroupData tempPathCollectionList = theRobotGroup.RgData.PathCollectionList[index - 1];
                theRobotGroup.RgData.PathCollectionList[index - 1] = theRobotGroup.RgData.PathCollectionList[index];
                theRobotGroup.RgData.PathCollectionList[index] = tempPathCollectionList;

                TreeNode mytempnode = MainClass.Browser.GetSelectedNode();
                TreeNode parent = mytempnode.Parent;
                int nodeindex = parent.Nodes.IndexOf(mytempnode);
                parent.Nodes.RemoveAt(nodeindex);
                parent.Nodes.Insert(nodeindex - 1, mytempnode);
                MainClass.Browser.SelectNode(mytempnode);
            }
        }

        private void btnMoveDown_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup != this)
                return;
            RobotGroup theRobotGroup = this._ProgGoup.Parent;
            int index = theRobotGroup.Programlist.IndexOf(this._ProgGoup);
            // Same bounds as IsMoveDownEnabled, so the last group or a group not in the list does
            // nothing.
            if (index >= 0 && index < theRobotGroup.Programlist.Count - 1)
            {
                ProgramGroup tempprogramGroup = theRobotGroup.Programlist[index + 1];
                theRobotGroup.Programlist[index + 1] = this._ProgGoup;
                theRobotGroup.Programlist[index] = tempprogramGroup;

                DRAVEVIO.Robotics.Process.Machining.ProgramGroupData tempPathCollectionList = theRobotGroup.RgData.PathCollectionList[index + 1];
                theRobotGroup.RgData.PathCollectionList[index + 1] = theRobotGroup.RgData.PathCollectionList[index];
                theRobotGroup.RgData.PathCollectionList[index] = tempPathCollectionList;

                TreeNode mytempnode = MainClass.Browser.GetSelectedNode();
                TreeNode parent = mytempnode.Parent;
                int nodeindex = parent.Nodes.IndexOf(mytempnode);

                // Moves the next sibling up instead of moving this node down. With A, B, C and B
                // selected, C is removed from index 2 and inserted at 1, giving A, C, B; the
                // selected node is never removed.
                TreeNode nextNode = mytempnode.NextNode;
                parent.Nodes.RemoveAt(nodeindex + 1);
                parent.Nodes.Insert(nodeindex, nextNode);

                MainClass.Browser.SelectNode(mytempnode);

            }

        }

        /// <summary>
        /// LostFocus on every robot-path node runs before Action on every tool-path node in this
        /// group's subtree.
        /// </summary>
        private void butShowtoolboth_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        /// <summary>
        /// Converts this node's group, but only when this node is selected.
        /// </summary>
        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeProgramGroup selectNode = MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup;
            if (selectNode == this)
            {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.Convert(_ProgGoup);
            }
        }    

        /// <summary>
        /// Simulates this node's group, but only when this node is selected.
        /// </summary>
        private void but2_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeProgramGroup selectNode = MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup;
            if (selectNode == this)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.Simulation(_ProgGoup);
            }
        }

        /// <summary>
        /// Reinterpolates this node's group's path, but only when this node is selected.
        /// </summary>
        private void reinterpolationButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeProgramGroup selectNode = MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup;
            if (selectNode == this)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.ReinterpolationPath(_ProgGoup);
            }
        }

        /// <summary>
        /// Keyboard entry to the same confirm-and-delete path. The null sender and args are not
        /// read, and this node must still be the selected one.
        /// </summary>
        public void butdeleteprogram_KeyCommand()
        {
            butdeleteprogram_ExecuteCommand(null, null);
        }

        /// <summary>
        /// Deletes only after a Yes answer and only when this node is the selected one.
        /// </summary>
        private void butdeleteprogram_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeProgramGroup selectNode = MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup;
            if (selectNode == this)
            {
                 DialogResult res = MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.AreYouSureYouWantToDeleteTheSelectedItems, CAMConvert.MainClass.App.DisplayName, MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

                    if (res == DialogResult.Yes)
                        _programGroup_delete();
            }
        }

        /// <summary>
        /// Opens the path editor for this group with no operation, and only when this node is
        /// selected.
        /// </summary>
        private void butPathEditor_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeProgramGroup selectNode = MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup;
            if (selectNode == this)
            {
                if (_ProgGoup != null)
                {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(_ProgGoup, null);
                }
            }
        }

        /// <summary>
        /// Order: the subtree is cleared first, then the group's data and the group are removed
        /// from the root, then the node leaves the browser. The targets view is closed once the
        /// root's program list is empty.
        /// </summary>
        private void _programGroup_delete()
        {
            Clear();
            CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.DeleteCurrent_ProgramData(_ProgGoup.programdata);
            CAMConvertMainDatas.Instance.RobotGroupRoot.DeleteCurrent_Program(_ProgGoup);

            MainClass.Browser._tree_deleteNode(this);
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.CloseTargetsView();
            }
           
        }

        /// <summary>
        /// Deletes with no confirmation and no selection check.
        /// </summary>
        public void ProgramGroup_Delete()
        {
            _programGroup_delete();
        }

        #region override finalizer

        /// <summary>
        /// Hides TreeNodeCAM.Dispose, so which method runs depends on the reference's static type.
        /// This one calls Dispose(true) only.
        /// </summary>
        new public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Has its own flag, so base.Dispose runs only on the first call.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            if (false == NodeProgramGroup_disposed)
            {
                base.Dispose(disposing);
            }
            NodeProgramGroup_disposed = true;
        }

        /// <summary>
        /// C# runs this finalizer and then the base one; both call the virtual Dispose(false),
        /// which lands here, and the flag keeps the second call from reaching base.Dispose.
        /// </summary>
        ~TreeNodeProgramGroup()
        {
            Dispose(false);
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Dispose flag.
        /// </summary>
        bool NodeProgramGroup_disposed = false;

        #endregion
    }
}
