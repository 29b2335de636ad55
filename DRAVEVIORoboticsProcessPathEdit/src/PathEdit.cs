/*
 * Lets a user edit robot target poses for the operation shown in a target list tool window.
 * Selecting rows or targets fills _selectedTargets and a shared selection. The first selected
 * target also places one station target, _rsTarget, which the Freehand and set-position tools
 * drag. When either tool applies, the first target's old and new poses give a change that is
 * applied to every selected target. ApplyNewPosition hands the result to the delegate, refreshes
 * the changed rows and records an undo change. Preview, smoothing and jump-to helpers forward to
 * the delegate or move the displayed tool and mechanisms. The static Task is shared with the
 * static helpers and is set by each constructor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// 路径校正类
    /// </summary>
    public class PathEdit
    {
        #region 定义路径校正需要用到的皮肤控件
        public static string RIBBON_TAB_ID_HOME = "Home";
        /// <summary>
        /// The tab id and POST_TREE_STRING_ID hold the same string; ShowSetPositionTool uses the
        /// latter to find the tool window it docks above.
        /// </summary>
        public static string RIBBON_TAB_ID_POWER_PAC = "Addin_CamConvert_ID";
        public static string RIBBON_GROUP_ID_FREEHAND = "Freehand";
        public static string POST_TREE_STRING_ID = "Addin_CamConvert_ID";
        #endregion

        #region 属性
        /// <summary>
        /// Static, so every instance and all static helpers share one task; each constructor
        /// overwrites it with the active station's task, or null when no station is active.
        /// </summary>
        public static RsTask Task { get; set; }
        /// <summary>
        /// Receives every edit. AddPoints, DeletePoints, ApplyNewPositionImpl and
        /// SelectedTargetChanged check it for null, while the preview, smoothing and MoveToolPart
        /// paths call it without a check.
        /// </summary>
        public IPathEdit Delegate { get; set; }
        /// <summary>
        /// ExternalJustJumpTo reads entry 0 as a positioner and entry 1 as a linear track, so the
        /// array needs at least two slots; either slot may be null.
        /// </summary>
        public RsMechanicalUnit[] ExAxisList
        {
            get
            {
                return _exAxisList;
            }
            set
            {
                _exAxisList = value;
            }
        }
        public List<Speedinfo> SpeedList { get; set;}
        public event EventHandler OnClose;
        public List<Matrix4> PreviewMatrices { get; set; }
        public Part ToolPart
        {
            get
            {
                return _toolPart;
            }
            set
            {
                // The previous part is removed from the station graphics and deleted before the
                // new one is stored. A failure to add the new part is only logged, and the field
                // keeps the new value either way.
                RemoveToolPart();
                _toolPart = value;
                if (_toolPart != null)
                {
                    try
                    {
                        Station.ActiveStation.GraphicComponents.Add(_toolPart);
                    }
                    catch (Exception e)
                    {
                        RALogger.Debug(e.Message);
                    }
                }
            }
        }

        public double ToolHLimit { get; set; }

        /// <summary>
        /// ApplyNewPosition records each pose change here; ViewDidOpen resumes the context and
        /// ViewDidClose suspends it.
        /// </summary>
        public RAUndoContext UndoContext { get; set; }
        #endregion

        // Constructor
        public PathEdit()
        {
            // Starting on the editor's tab id means the first switch to another tab counts as
            // leaving the editor's tab.
            _activeRibbonId = RIBBON_TAB_ID_POWER_PAC;
            _selectedTargets = new List<RobotTarget>();
            _lastSelectedNodes = new List<RobotInstructionNode>();
            _freehandWrapper = new FreehandWrapper();
            // The Freehand apply button ends in FreehandApply, so drags made with Freehand go
            // through the same ApplyNewPosition path as the set-position tool.
            _freehandWrapper.OnApply = this.FreehandApply;
            // The null-conditional leaves Task null when no station is open; later uses of Task
            // then fail.
            Task = Station.ActiveStation?.ActiveTask;
            UndoContext = new RAUndoContext();
        }
        /// <summary>
        /// 标记软件是否被激活
        /// 即target点列表窗口是否可见
        /// </summary>
        public bool Active 
        {
            get {
                // False until ShowTargetsView has found or created the tool window, so the ribbon
                // handler and CloseTargetsView do nothing before that.
                if ( _targetsToolWindow == null)
                    return false;
                return _targetsToolWindow.Visible; 
            }
        }
        /// <summary>
        /// 表示软件是否可使用
        /// 根据target点列表是否可编辑判断软件是否可使用
        /// </summary>
        public bool Enabled 
        { 
            get
            {
                // The targets view exists only after ShowTargetsView created it, so reads return
                // false and writes are dropped until then.
                if (_targetsView == null)
                    return false;
                return _targetsView.Enabled;
            }
            set
            {
                if (_targetsView != null)
                    _targetsView.Enabled = value;
            }
        }
        public void EnablePlayer(bool enabled)
        {
            // Does nothing until the targets view exists.
            if (_targetsView != null)
                _targetsView.EnablePlayer(enabled);
        }
        /// <summary>
        /// 绝对位置或者相对位置标识
        /// </summary>
        /// <remarks>
        /// IsPositionRelative为true时，位姿变换采用相对位置
        /// IsPositionRelative为false时，位姿变换采用绝对位置
        /// </remarks>
        public bool IsPositionRelative { get; set; }
        /// <summary>
        /// 表示位姿工具是否可见
        /// </summary>
        public bool IsSetPositionToolActive
        {
            get
            {
                if (_setPositionTool == null)
                    return false;
                return _setPositionTool.Visible;
            }
        }
        private void Project_Undoing(object sender, EventArgs e)
        {
            RALogger.Debug("Project_Undoing");
        }
        #region Ui touch
        /// <summary>
        /// RobotStudio中ribbon页面被激活的处理函数
        /// 根据不同的ribbon页面，状态栏的ribbon命令将会发生变化
        /// 隐藏或者显示不同的窗体等等
        /// </summary>
        public void UIEnvironment_ActiveRibbonTabChanged()
        {
            // The old id is captured before the overwrite so that leaving the editor's tab can be
            // told apart from moving between two other tabs. The id is tracked even while the
            // window is hidden.
            string oldRibbonId = _activeRibbonId;
            _activeRibbonId = UIEnvironment.ActiveRibbonTab.Id;

            if(!Active)
                return;

            RALogger.Debug("ActiveRibbonTabChanged caption:{0}, id:{1}", UIEnvironment.ActiveRibbonTab.Caption, UIEnvironment.ActiveRibbonTab.Id);

            // Entering the editor's tab reloads Freehand and reactivates the set-position tool.
            // Leaving it unloads Freehand and clears the station selection, so the shared station
            // target is no longer being dragged. Moving between two other tabs changes nothing.
            if (UIEnvironment.ActiveRibbonTab.Id == RIBBON_TAB_ID_POWER_PAC)
            {
                if (_setPositionTool != null)
                    _setPositionTool.OnRibbonActivate();
                _freehandWrapper.Load();
            }
            else if (oldRibbonId == RIBBON_TAB_ID_POWER_PAC)
            {
                #region code cause System.NullReferenceException occasionally
                if (_setPositionTool != null)
                    _setPositionTool.OnRibbonDeActivate();
                #endregion
                _freehandWrapper.Unload();
                Selection.SelectedObjects.Clear();
            }
        }
        /// <summary>
        /// 将一段Target的新坐标应用于程序
        /// </summary>
        /// <param name="robotTargets">要修改的target的集合</param>
        /// <param name="matrices">新的坐标集合</param>
        /// <remarks> 
        /// 该函数的作用：更新该段target在robotPath中的值，更新dataGrid中的显示，后处理时更新相应的程序
        /// 由于在setPosition之前，需要对setPosition中可能来用的matrix进行控件，故将实际执行的函数分出来
        /// 当undo执行后，会调用该函数
        /// </remarks>
        public void ApplyNewPositionImpl(List<RobotTarget> robotTargets, List<Matrix4> matrices)
        {
            // The delegate is told first, keyed by the view's current operation index. An empty
            // target list skips the delegate, but the rows and graphics are still refreshed.
            if (Delegate != null && robotTargets.Count > 0)
                Delegate.TargetsUpdated(_targetsView.OperationIndex, robotTargets, matrices);

            // An instruction node can own two targets (Target1 and Target2), so the nodes are
            // de-duplicated before their rows are looked up.
            List<RobotInstructionNode> changedInstructions = new List<RobotInstructionNode>();
            foreach (RobotTarget target in robotTargets)
            {
                if (!changedInstructions.Contains(target.Instruction))
                    changedInstructions.Add(target.Instruction);
            }

            // Each node is mapped to its row in the view's RobotPath, and nodes not in the path
            // are skipped. For example, targets on nodes at rows 3, 3 and 7 give the index list
            // [3, 7].
            List<RobotInstructionNode> curNodes = _targetsView.RobotPath;
            List<int> changedIndexList = new List<int>();
            int index;
            foreach (RobotInstructionNode node in changedInstructions)
            {
                index = curNodes.IndexOf(node);
                if(index >=0)
                   changedIndexList.Add(index);
            }
            _targetsView.UpdateListViewItems(changedIndexList);
            CCSelection.ActiveSelection.UpdateGraphic();
        }
        /// <summary>
        /// 将一段Target的新坐标应用于程序并添加于UndoContext
        /// </summary>
        /// <param name="robotTargets">要修改的target的集合</param>
        /// <param name="matrices">新的坐标集合</param>
        /// <remarks> 
        /// 该函数的作用：更新该段target在robotPath中的值，更新dataGrid中的显示，后处理时更新相应的程序
        /// undo时，调用ApplyNewPositionImpl，执行上述函数
        /// </remarks>
        private void ApplyNewPosition(List<RobotTarget> robotTargets, List<Matrix4> matrices)
        {
            // The undo change is built from the same lists. It is added only after the apply
            // returns, so an exception while applying leaves no undo entry.
            SetPositionUndoChange undoChange = new SetPositionUndoChange(robotTargets, matrices, this);
            this.ApplyNewPositionImpl(robotTargets, matrices);
            UndoContext.AddChange(undoChange);
        }
        /// <summary>
        /// 转换一组矩阵
        /// </summary>
        /// <param name="refCoordSys">参考坐标系</param>
        /// <param name="mat0">第一个矩阵</param>
        /// <param name="mat1">第二个矩阵（参考坐标系下的）</param>
        /// <param name="matList0">矩阵集合</param>
        /// <returns></returns>
        private List<Matrix4> TransformByRefCoordSys(Matrix4 refCoordSys, 
            Matrix4 mat0, Matrix4 mat1, List<Matrix4> matList0)
        {
            // Expresses both frames in the reference frame R, then takes the move D =
            // (R⁻¹·mat1)·inv(R⁻¹·mat0) that carries the first target's old pose to its new one.
            Matrix4 refMatInverse = refCoordSys.Inverse();

            Matrix4 dest1 = (refMatInverse *  mat0);

            Matrix4 dest2 = (refMatInverse *  mat1);

            Matrix4 changeMat = dest2 * dest1.Inverse();
            // Example with R as the identity: if mat0 is a shift to (10,0,0) and mat1 a shift to
            // (15,0,0), D is a shift of +5 in x. A target at (0,20,0) then ends at (5,20,0).
            List<Matrix4> newMatList = new List<Matrix4>();
            foreach (Matrix4 matrix in matList0)
            {
                // Each target M becomes R·(D·R⁻¹·M) = mat1·inv(mat0)·M, so every selected target
                // moves with the first one as one body (a shift in the frame shifts them all
                // alike, whatever their orientation). The result has one entry per input matrix,
                // in input order.
                newMatList.Add( refCoordSys * (changeMat * refMatInverse * matrix));
            }
            return newMatList;
        }
        #endregion  //Ui touch
        #region《1》FreeHand部分 FreeHand
        /// <summary>
        /// FreeHand apply按钮被点击的处理函数
        /// </summary>
        public void FreehandApply()
        {
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();
            // Precondition: at least one target is selected, otherwise indexing throws. The first
            // selected target is the reference whose old pose is compared with the dragged station
            // target.
            RobotTarget target = _selectedTargets[0];

            Matrix4 originalMat = target.MatInActiveWobj;
            Matrix4 newMat = _rsTarget.RobTarget.Frame.Matrix;
            // The dragged frame goes through MatM2MM before it is compared with MatInActiveWobj.
            // MoveToolPart and SelectedTargetChanged apply MatMM2M in the other direction before
            // handing poses to the station.
            TargetInfoHelper.MatM2MM(ref newMat);

            Matrix4 changeMat = Matrix4.Identity;

            // Indices 0 to 4 choose the reference frame; any other value throws
            // NotImplementedException before anything is applied.
            int index = _freehandWrapper.RefCoordSysIndex;
            switch (index)
            {
                //局部坐标系
                case 0:
                    // Local frame: with C = inv(orig)·new, orig·C equals new, so the first target
                    // lands exactly on the dragged pose. The other targets get the same
                    // right-multiplied change.
                    changeMat = originalMat.Inverse() * newMat;
                    foreach (RobotTarget tmpTarget in _selectedTargets)
                        matrices.Add(tmpTarget.MatInActiveWobj * changeMat);
                    break;
                //世界坐标系(站台坐标系)
                case 1:
                    // The world frame builds the same right-multiplied change as the local frame
                    // in case 0.
                    changeMat = originalMat.Inverse() * newMat;
                    foreach (RobotTarget tmpTarget in _selectedTargets)
                        matrices.Add(tmpTarget.MatInActiveWobj * changeMat);
                    break;
                //UCS 坐标系
                case 2:
                    // The UCS, work object and tool frames (cases 2, 3 and 4) all go through
                    // TransformByRefCoordSys with that frame's global matrix. Each result keeps
                    // one matrix per selected target, in selection order.
                    matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix,
                        originalMat, newMat, _selectedTargets.Select(item => item.MatInActiveWobj).ToList() );
                    break;
                //工件坐标系
                case 3:
                    matrices = TransformByRefCoordSys(_targetsView.WorkObject.ObjectFrame.GlobalMatrix,
                        originalMat, newMat, _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    break;
                // 工具坐标系
                case 4:
                    matrices = TransformByRefCoordSys(_targetsView.ToolData.Frame.GlobalMatrix,
                        originalMat, newMat, _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    break;
                default:
                    throw new NotImplementedException();
            }

            // The selection is copied into a new list so the recorded undo change keeps its own
            // targets even when _selectedTargets is cleared by a later selection.
            robotTargets.AddRange(_selectedTargets);
            ApplyNewPosition(robotTargets, matrices);

            // The tool part is moved to the first target's MatInActiveWobj as read after the
            // update.
            if (ToolPart != null)
                MoveToolPart(robotTargets[0].MatInActiveWobj);
        }
        #endregion
        
        #region《2》位姿工具部分 SetPositionTool
        /// <summary>
        /// 位姿工具apply按钮被点击的处理函数
        /// </summary>
        private void SetPositionToolApply()
        {
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();
            RobotTarget target = _selectedTargets[0];

            Matrix4 originalMat = target.MatInActiveWobj;
            Matrix4 newMat = _rsTarget.RobTarget.Frame.Matrix;
            TargetInfoHelper.MatM2MM(ref newMat);

            Matrix4 changeMat = Matrix4.Identity;
            // The tool's current frame item decides the mode; the checks below test its runtime
            // type.
            RefCoordSysItem coordSys = _setPositionTool.ReferenceCoordSys.Current;
            // The local frame is handled the same way whether IsPositionRelative is set or not.
            if (coordSys is LocalRefCoordSys)
            {
                 // The local frame uses right-multiplication here, as Freehand case 0 does for its
                 // local frame.
                 changeMat = originalMat.Inverse() * newMat;

                foreach (RobotTarget item in _selectedTargets)
                    matrices.Add(item.MatInActiveWobj * changeMat);
            }
            else if (IsPositionRelative)
            {
                if (coordSys is WorldRefCoordSys)
                {
                    // The world frame multiplies from the left: W = new·inv(orig), so W·orig =
                    // new. The others are moved by the same world-space change, for example the
                    // same 5 mm shift in x for every target if the drag moved the reference 5 mm
                    // in x.
                    changeMat = newMat * originalMat.Inverse();
                    foreach (RobotTarget item in _selectedTargets)
                         matrices.Add(changeMat * item.MatInActiveWobj);
                }
                else if (coordSys is UcsRefCoordSys)
                {
                    matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix,
                        originalMat, newMat, _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                }
                else if (coordSys is ParentRefCoordSys)
                {
                    matrices = TransformByRefCoordSys(_targetsView.WorkObject.ObjectFrame.GlobalMatrix,
                        originalMat, newMat, _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                }
                RALogger.Debug("coordSys: " + coordSys.Text);
            }
            else
            {
                // 对于绝对位置，所有选中点均采用新位置，此处不考虑tool坐标系
                foreach (RobotTarget item in _selectedTargets)
                    matrices.Add(newMat);
            }

            robotTargets.AddRange(_selectedTargets);
            ApplyNewPosition(robotTargets, matrices);
        }
        /// <summary>
        /// 关闭位姿工具的处理函数
        /// </summary>
        private void SetPositionToolClose()
        {
            // Unsubscribing stops pose edits of the station target from reapplying after the tool
            // closes; ShowSetPositionTool subscribes again.
            ProjectObject.ProjectObjectChanged -= this.RsTargetPositionChanged;
        }
        /// <summary>
        /// 位姿发生变化通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// 由于在targetView中选中一点后，robotStudio中的target的point和坐标都将改变，出发该函数
        /// </remarks>
        private void RsTargetPositionChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            // Only reacts while the editor's ribbon tab is active.
            if (UIEnvironment.ActiveRibbonTab.Id == RIBBON_TAB_ID_POWER_PAC)
            {
                //如果作为位姿变化的触发者，由于target位置的变化对robotTarget产生影响，则不能再次触发这一操作
                //由于target位置变化时，target.Position和target.ActiveTool将改变，由于位置变化不确定，故相应的对象变化通知器设置一段Timer
                //在这一段函数中修改window上数据，即不发生位置变化通知
                if (_ignoreRsTargetChange)
                    return;
                else
                {
                    // Only Modify changes of the single station target are applied, and only while
                    // the tool is visible. This event is how a value typed or dragged in the
                    // set-position tool reaches SetPositionToolApply.
                    if (_setPositionTool.Visible && _rsTarget != null && e.ChangedObject == _rsTarget && e.ChangeType == ProjectObjectChangeType.Modify)
                    {
                        RALogger.Debug("RsTarget Position Set");
                        this.SetPositionToolApply();
                    }
                }
            }
        }
        /// <summary>
        /// 显示位姿工具
        /// </summary>
        private void ShowSetPositionTool()
        {
            // 确保项目位姿变化事件会触发
            _ignoreRsTargetChange = false;
            #region 如果setPositionTool为空，添加对象
            // The wrapper is created once and reused; its close callback unsubscribes the change
            // handler.
            if (_setPositionTool == null)
            {
                _setPositionTool = new SetPositionToolWrapper();
                _setPositionTool.OnClose = this.SetPositionToolClose;
            }
            #endregion
            _setPositionTool.Show();
            // Removing before adding keeps repeated calls to ShowSetPositionTool from stacking
            // handlers, which would apply one change several times.
            ProjectObject.ProjectObjectChanged -= this.RsTargetPositionChanged;
            ProjectObject.ProjectObjectChanged += this.RsTargetPositionChanged;

            // A single target's caption is set in SelectTarget; only the multi-selection caption
            // is set here.
            if (_selectedTargets.Count > 1)
                _setPositionTool.Caption = Resources.SetPosition + ": Multiple";

            // setPositionTool位于setPostionTree的上方
            ToolWindow posTreeToolWindow = ToolWindowManager.SearchToolWindow(POST_TREE_STRING_ID);
                // Docks the tool directly above the window registered under POST_TREE_STRING_ID.
                _setPositionTool.Dock(DockStyle.Top, posTreeToolWindow);
        }
        #endregion

        #region《3》targetsView部分 targetsView
        /// <summary>
        /// 显示targetsView
        /// </summary>
        public void ShowTargetsView(string operationGroup , int operationIndex, bool enabled)
        {
             // The window is looked up by a fixed id. If it already exists it is reused together
             // with the current _targetsView, and only the content is refreshed.
             _lastSelectedNodes.Clear();
            _targetsToolWindow = ToolWindowManager.SearchToolWindow("OperationInstructions");
            if (_targetsToolWindow == null)
            {
                // 创建UCTargetListView
                _targetsView = new UCTargetListView();
                // The view gets its enabled state and back reference, and a forced Update loads
                // its content before it is wrapped in a tool window docked on the right under the
                // editor's tab.
                _targetsView.Enabled = enabled;
                _targetsView.PathEdit = this;
                Update(operationGroup, operationIndex, true, true);
                _targetsToolWindow = ToolWindowManager.Add("OperationInstructions", _targetsView.Caption,
                    _targetsView, DockStyle.Right, RIBBON_TAB_ID_POWER_PAC);

            }
            else
            {
                Update(operationGroup, operationIndex, true, true);
            }
            // Brings the window's tab to the front in both branches.
            _targetsToolWindow.ActiveTab = true; 
        }

        public void CloseTargetsView()
        {
            if (Active)
            {
                // The window is looked up again after closing, so _targetsToolWindow, and with it
                // Active, shows whether the window is still registered.
                _targetsToolWindow.Close();
                _targetsToolWindow = ToolWindowManager.SearchToolWindow("OperationInstructions");
            }
        }

        public void Update()
        {
            _targetsView.UpdateListViewItems(null);
        }

        public void UpdateSpeed()
        {
            _targetsView.UpdateSpeed();
        }

        public void UpdateForLockStatus()
        {
            if(_targetsView != null)
                _targetsView.UpdateForLockStatus();
        }


        private void ClearDisplayedTargets()
        {
            Selection.SelectedObjects.Clear();
        }
        /// <summary>
        /// 根据operationGroup和opreationIndex判断当前路径校正显示的operation是否变化
        /// </summary>
        /// <param name="operationGroup">operationGroup 名称</param>
        /// <param name="operationIndex">operationIndex在robotPath中的序列</param>
        public void Update(string operationGroup, int operationIndex, bool force, bool updateComboBox)
        {
            // Unless forced, the call returns early when the group is unchanged and either the
            // view shows the whole group and operationGroup is null, or it shows one operation
            // with the same index. Example: group "A", index 2 while showing operation 2 of "A"
            // returns early.
            if( !force && _targetsView.OperationGroup == operationGroup)
            {
                if( (_targetsView.ActionObject == UCTargetListView.ActionObjectType.OperationGroup && operationGroup == null )
                    || (_targetsView.ActionObject == UCTargetListView.ActionObjectType.Operation && operationIndex == _targetsView.OperationIndex)
                    )
                    return;
            }

            // Captured before the view changes, so a visible set-position tool is shown again
            // afterwards; that refreshes its subscription and caption for the new content.
            bool visible = IsSetPositionToolActive;

            // The station selection is cleared only when the group or index actually changes.
            if (_targetsView.OperationGroup != operationGroup || _targetsView.OperationIndex != operationIndex)
            {
                ClearDisplayedTargets();
            }
            _targetsView.Update(operationGroup, operationIndex, updateComboBox);
            if (visible)
                ShowSetPositionTool();
        }

        public bool IsOperationInEditor(string operationGroup, int operationIndex)
        {
            // Assumes the targets view has been created.
            return _targetsView.OperationGroup == operationGroup && _targetsView.OperationIndex == operationIndex;
        }
        /// <summary>
        /// 用target生成新的robottarget，将其添加到selectList中
        /// </summary>
        /// <param name="target">作为生成新的robotTarget的参数</param>
        /// <remarks>
        /// 该动作在在target点列表中选中要显示的点后触发
        /// </remarks>
        private void SelectTarget(RobotTarget target)
        {
            try
            {
                // Only the first target of a selection places the station target. A second target
                // just switches the caption to Multiple, and later ones only join the lists.
                int count = _selectedTargets.Count;
                if (count == 0)
                {
                    RsWorkObject wobj = _targetsView.WorkObject;

                    // Repositioning _rsTarget raises Modify events that RsTargetPositionChanged
                    // would treat as a user edit. While the tool is visible the flag blocks those
                    // events for a 500 ms window.
                    if (_setPositionTool != null && _setPositionTool.Visible)
                    {
                        RALogger.Debug("Set ignoreRsTargetChange with true");
                        _ignoreRsTargetChange = true;

                        // 用计时器综合处理，计时时间自动转变为ignoreTargetChangeTimer中的设置项
                        if (_ignoreRsTargetChangeTimer == null)
                        {
                            _ignoreRsTargetChangeTimer = new Timer();
                            _ignoreRsTargetChangeTimer.Interval = 500;
                            _ignoreRsTargetChangeTimer.Tick += this._ignoreRsTargetChangeTimer_Tick;
                        }
                        else
                        {
                            // A running timer is stopped and restarted, so the 500 ms window
                            // always counts from the latest selection.
                            _ignoreRsTargetChangeTimer.Stop();
                        }

                        _ignoreRsTargetChangeTimer.Start();
                    }
                    if (_rsTarget == null)
                    {
                        // The first station target is created once, after earlier editor-created
                        // targets are removed. Its data declaration and target are added to the
                        // shared Task.
                        RSHelper.RemoveRsTargetsCreatedByPathEditor();
                        _rsTarget = RSHelper.CreateRsTarget(target, wobj);
                        Task.DataDeclarations.Add(_rsTarget.RobTarget);
                        Task.Targets.Add(_rsTarget);
                    }
                    else
                    {
                        // Later selections reuse the same station target, moving it to the new
                        // pose and showing it again after RemoveRsTarget or a view change.
                        RSHelper.ResetRsTarget(_rsTarget, target, wobj);
                        _rsTarget.Visible = true;
                    }
                    Selection.SelectedObjects.Add(_rsTarget);

                    if (IsSetPositionToolActive && _rsTarget != null)
                    {
                        _setPositionTool.Caption = Resources.SetPosition + ": " + _rsTarget.Name;
                    }
                }
                else if (count == 1 && IsSetPositionToolActive == true)
                {
                    _setPositionTool.Caption = Resources.SetPosition + ": Multiple";
                }

                // An exception anywhere above is logged as a warning and leaves this target out of
                // both lists, while the caller's loop goes on.
                _selectedTargets.Add(target);
                CCSelection.SelectedTargets.Add(target);
            }
            catch (Exception ex)
            {
                RALogger.Warning("SelectTarget {0}", ex.Message);
            }
        }
        /// <summary>
        /// 计时器处理target发生改变后的回调函数
        /// </summary>
        private void _ignoreRsTargetChangeTimer_Tick(object sender, EventArgs e)
        {
            RALogger.Debug("Reset ignoreRsTargetChange");
            // Stopping the timer in the handler makes each Start give exactly one tick that clears
            // the flag.
            _ignoreRsTargetChange = false;
            Timer timer = sender as Timer;
            timer.Stop();
        }

        private void SelectInstruction(RobotInstructionNode node)
        {
            // Each instruction adds up to two targets, Target1 before Target2; the first target
            // added becomes the apply reference.
            if (node.Target1 != null)
            {
                SelectTarget(node.Target1);
            }
            if (node.Target2 != null)
            {
                SelectTarget(node.Target2);
            }
        }
        /// <summary>
        /// 被选中的节点改变时的处理函数
        /// </summary>
        /// <param name="oprIndex">选中的节点的操作index</param>
        /// <param name="nodeIndex">选中的节点的次序index</param>
        public void UpdateSelectedNode(int oprIndex, int nodeIndex)
        {
            _targetsView.UpdateSelectedNode( oprIndex, nodeIndex);
        }

        private void RemoveRsTarget()
        {
            // The station selection is cleared even when there is no station target. When there is
            // one, it and its declaration leave the task, and the null field makes the next first
            // selection create a new one.
            Selection.SelectedObjects.Clear();
            if (_rsTarget != null && Station.ActiveStation != null)
            {
                Task.Targets.Remove(_rsTarget);
                RemoveDataDeclaration(_rsTarget.RobTarget);
                _rsTarget = null;
            }
        }

        /// <summary>
        /// RobotTarget列表和Operation可视化操作中的Clear目标点事件
        /// </summary>
        /// <param name="sender"></param>
        public void OnMouseClear(Object sender)
        {
            // A disabled view ignores the clear request.
            if (!_targetsView.Enabled)
                return;

            _selectedTargets.Clear();
            CCSelection.SelectedTargets.Clear();

            // SelectedTargetChanged returns at once while this flag is set, so clearing the grid
            // here does not re-run the selection logic.
            _forbidTargetITargetView = true;
            _targetsView.DataGrid.ClearSelection();
            _forbidTargetITargetView = false;
        }
        /// <summary>
        /// RobotTarget列表和Operation可视化操作中的Select目标点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="targets"></param>
        public void OnMouseSelect(Object sender, List<RobotTarget> targets)
        {
            if (!_targetsView.Enabled)
                return;
            // An empty target list removes the station target but leaves _selectedTargets as it
            // is.
            if (targets.Count == 0)
            {
                RemoveRsTarget();
                return;
            }
            if (Active)
            {
                // Targets are added to the current selection, not put in its place; SetPosition
                // and SelectedTargetChanged are the paths that clear it first.
                foreach (RobotTarget target in targets)
                    SelectTarget(target);

                _forbidTargetITargetView = true;
                // The grid rows are assumed to be in CurrentInstructions order. A target whose
                // instruction is not listed selects no row.
                List<RobotInstructionNode> curNodes = _targetsView.CurrentInstructions;
                if (curNodes != null)
                {
                    int index;
                    foreach (RobotTarget target in targets)
                    {
                        index = curNodes.FindIndex(node => node == target.Instruction);
                        if (index >= 0)
                            _targetsView.DataGrid.Rows[index].Selected = true;
                    }
                }

                _forbidTargetITargetView = false;

                // Scrolls so that the last entry of the grid's SelectedRows collection is at the
                // top.
                if (_targetsView.DataGrid.SelectedRows.Count > 0)
                    _targetsView.DataGrid.FirstDisplayedScrollingRowIndex = _targetsView.DataGrid.SelectedRows[_targetsView.DataGrid.SelectedRows.Count - 1].Index;
            }
        }

        public void ViewDidOpen()
        {
            // Matches ViewDidClose: selection graphics, Freehand and undo recording are switched
            // on together.
            CCSelection.ActiveSelection.OnActivate();
            _freehandWrapper.Load();
            UndoContext.Resume();
        }

        public void RemoveToolPart()
        {
            if (_toolPart != null)
            {
                if (Station.ActiveStation != null)
                {
                    try
                    {
                        Station.ActiveStation.GraphicComponents.Remove(_toolPart);
                        _toolPart.Delete();
                    }
                    catch (Exception e)
                    {
                        RALogger.Debug(e.Message);
                    }
                }
                _toolPart = null;
            }
        }

        public void ViewDidClose()
        {
            // Switches off what ViewDidOpen switched on. It then deletes the simulated tool, tool
            // part and preview frames and raises OnClose. _rsTarget stays in the task and is
            // reused by the next first selection.
            CCSelection.ActiveSelection.OnDeactivate();
            _freehandWrapper.Unload();
            UndoContext.Suspend();
            ClearDisplayedTargets();
            if (_simTool != null)
            {
                _simTool.Delete();
                _simTool = null;
            }

            RemoveToolPart();

            if (_previewCanvas != null)
                _previewCanvas.Clear();

            if (OnClose != null)
                OnClose(this, new EventArgs());
        }
        #endregion

        #region《3》target修改可视化部分 visualization
        public void CalcBasedOnHValues(List<RobotInstructionNode> nodes, double[] hValues, Boolean toolAxisFixed)
        {
            List<Matrix4> matrices;
            // The delegate turns h values into poses; they are only stored for previewing here and
            // nothing is applied or recorded for undo.
            Delegate.TargetsConvertHValue(_targetsView.OperationIndex, nodes, hValues, toolAxisFixed, out matrices);
            this.PreviewMatrices = matrices;
        }

        public void CalcBasedOnRotation(List<RobotInstructionNode> nodes, double[] angles)
        {
            List<Matrix4> matrices;
            // Same as the h-value case, but from contact angles.
            Delegate.TargetsConvertContactAngle(_targetsView.OperationIndex, nodes, angles, out matrices);
            this.PreviewMatrices = matrices;
        }


        public void MoveToolPart(Matrix4 mat)
        {
            // The pose goes through MatMM2M and is then made global by putting the work object's
            // global frame in front of it.
            TargetInfoHelper.MatMM2M(ref mat);
            Delegate.MoveToolPart(ToolPart, _targetsView.WorkObject.ObjectFrame.GlobalMatrix * mat);
        }

        public void Preview(List<Matrix4> matrices, int index)
        {
            // The canvas is created once and cleared on each call, so only the latest frame set is
            // drawn, with frames at size 0.05.
            if (_previewCanvas == null)
                _previewCanvas = new CCCanvas();
            _previewCanvas.Clear();
            _previewCanvas.DrawFrames(matrices, 0.05);
           GraphicControl.UpdateAll();
            // Precondition: index must lie within matrices when the list is not empty.
            if (matrices.Count > 0)
                MoveToolPart(matrices[index]);
        }

         public void DynamicPreview(List<Matrix4> matrices)
        {
            // Runs on the calling thread, pausing 100 ms per pose. DoEvents keeps the window
            // repainting, so 20 poses block the caller for about 2 seconds.
            _dynamicPreviewIndex = 0;
            while (_dynamicPreviewIndex < matrices.Count)
            {
                MoveToolPart(matrices[_dynamicPreviewIndex]);
                GraphicControl.UpdateAll();
                Thread.Sleep(100);
                Application.DoEvents();
                ++_dynamicPreviewIndex;
            }
        }

        public void ApplyHValueSmoothing(List<RobotInstructionNode> nodes, double[] hValues, Boolean toolAxisFixed)
        {
            // The delegate applies the new values. Unlike ApplyNewPosition, no undo change is
            // recorded, and only the selected rows are refreshed.
            Delegate.TargetsHValuesUpdated(_targetsView.OperationIndex, nodes, hValues, toolAxisFixed);
            _targetsView.UpdateSelectedItems();

            CCSelection.ActiveSelection.UpdateGraphic();
        }

        public void ApplyPositionSmoothing(List<RobotTarget> targets, List<Matrix4> matrices)
        {
            // Goes to the same delegate call as ApplyNewPositionImpl, but skips the undo record
            // and the row-index lookup.
            Delegate.TargetsUpdated(_targetsView.OperationIndex, targets, matrices);
            _targetsView.UpdateSelectedItems();
            CCSelection.ActiveSelection.UpdateGraphic();
        }

        public void ApplyRotationSmoothing(List<RobotInstructionNode> nodes, double[] angles)
        {
            Delegate.TargetsRotationUpdated(_targetsView.OperationIndex, nodes, angles);
            _targetsView.UpdateSelectedItems();
            CCSelection.ActiveSelection.UpdateGraphic();
        }
        #endregion //Visualization

        #region《4》与App交互部分  IPathEdit
        public void AddPoints(int index, RobotInstructionNode node)
        {
            if (Delegate != null)
                Delegate.TargetsAdded(_targetsView.OperationIndex, index, node);
            // The set-position tool is shown even when no delegate is set.
            ShowSetPositionTool();
        }

        public void DeletePoints(List<RobotInstructionNode> points)
        {
            if (Delegate != null)
                Delegate.TargetsDeleted(_targetsView.OperationIndex, points);
        }

        public void SetPosition(List<RobotTarget> targets)
        {
            // A null or empty list keeps the current selection but still opens the tool. Clearing
            // _selectedTargets first makes the first SelectTarget call move the station target
            // onto targets[0].
            if (targets != null && targets.Count > 0)
            {
                Selection.SelectedObjects.Clear();
                CCSelection.SelectedTargets.Clear();
                _selectedTargets.Clear();
                foreach (RobotTarget target in targets)
                    SelectTarget(target);
            }
            ShowSetPositionTool();
        }
        #endregion

        #region《5》选中操作点变化 SelectionChanged
        /// <summary>
        /// 选中操作点列表改变响应函数
        /// </summary>
        /// <param name="nodes">选中的robotInstructionList</param>
        /// <remarks>
        /// 这是最后级的函数，不同可视化的函数如果调用选择点的操作，最终是在这调用的
        /// 该函数的作用是
        /// （1）清理已选中的指令列表
        /// （2）选中被选择的指令列表
        /// </remarks>
        public void SelectedTargetChanged(List<RobotInstructionNode> nodes)
        {
            // Grid changes made by OnMouseSelect and OnMouseClear are ignored here.
            if (_forbidTargetITargetView)
                return;

            CCSelection.SelectedTargets.Clear();
            _selectedTargets.Clear();

            int count = nodes.Count;
            // An empty selection clears the station selection but keeps the station target in the
            // task.
            if (count == 0)
                Selection.SelectedObjects.Clear();
            else if (count > 0)
            {
                // For exactly one node, the tool part, or else a simulated tool created once, is
                // moved to that node's Target1 pose. This assumes Target1 is set.
                if (count == 1)
                {
                    if (Delegate != null)
                        Delegate.TargetSelectionChanged(nodes[0].Targets);
                    if (ToolPart != null)
                        MoveToolPart(nodes[0].Target1.MatInActiveWobj);
                    else
                    {
                        if (_simTool == null)
                            _simTool = SimTool.Create(Matrix4.Identity);
                        if (_simTool != null)
                        {
                            // The simulated tool is reattached on each call, so it follows the
                            // work object currently shown.
                            _simTool.Attach(_targetsView.WorkObject);
                            Matrix4 matrix = nodes[0].Target1.MatInActiveWobj;
                            TargetInfoHelper.MatMM2M(ref matrix);
                            _simTool.Matrix = matrix;
                        }
                    }
                }
                // The station target is placed from the first target of the first node.
                foreach (RobotInstructionNode node in nodes)
                    SelectInstruction(node);
            }
        }
        #endregion

        #region《6》机器人动作 JumpTo

        private void ExternalJustJumpTo(double[] joints)
        {
            RsMechanicalUnit positioner = ExAxisList[0];
            if( positioner != null)
            {
                // Logical axis numbers are offset by 7 to index into joints; for example, logical
                // axis 8 reads joints[1].
                int logicalAxis = positioner.GetLogicalAxis()[0] - 7;
                double[] jointValues = positioner.Mechanism.GetJointValues();
                // Only the first joint of the positioner is set, converted from degrees to
                // radians.
                jointValues[0] = joints[logicalAxis] * System.Math.PI / 180;
                positioner.Mechanism.SetJointValues(jointValues, false);
            }

            RsMechanicalUnit linearTrack = ExAxisList[1];
            if (linearTrack != null)
            {
                int logicalAxis = linearTrack.GetLogicalAxis()[0] - 7;
                double[] jointValues = linearTrack.Mechanism.GetJointValues();
                // The track's first joint is set to the value divided by 1000.
                jointValues[0] = joints[logicalAxis] / 1000;
                linearTrack.Mechanism.SetJointValues(jointValues, false);
            }
        }
        /// <summary>
        /// 机器人自动转动
        /// </summary>
        /// <param name="target">targets中包含6轴机器人的关节值（以rad为单位）和外部轴的关节值</param>
        public void JumpTo(RobotTarget target)
        {
            // 如果太远点，姿态错误点，奇异点，或者机器人移动关节值异常，机械臂不转动
            if (target.ErrorType != MotionErrorType.OutsideReach
                && target.ErrorType != MotionErrorType.OutOfReachOrientation
                && target.ErrorType != MotionErrorType.Singularity
                 && target.Joints[0] > -9e+08)
            {
                // Robot joints are set only when the target has no reach, orientation or
                // singularity error and its first joint is above -9e+08. External axes are moved
                // in every case.
                Task.Mechanism.SetJointValues(target.DoubleJoints(), false);
            }
            ExternalJustJumpTo(target.ExAxisValues);
        }

        public void JumpHome()
        {
            Mechanism mechanism = Task.Mechanism;
            // Moves the task's mechanism to its home joint values.
            mechanism.SetJointValues(mechanism.GetHomePosition(), true, true);
        }
        #endregion

        #region《7》相关辅助函数
        public static void RemoveDataDeclaration(RsDataDeclaration declaration)
        {
            RsDataDeclarationCollection collection = Task.DataDeclarations;
            // Removal happens only when a declaration with that name exists in the "user" module
            // scope. It then removes the passed instance, matched by reference, once.
            RsDataDeclaration decalration = Task.FindDataDeclarationFromModuleScope(declaration.Name, "user");
            if (decalration != null)
            {
                foreach (RsDataDeclaration tmp in collection)
                {
                    if (tmp == declaration)
                    {
                        collection.Remove(tmp);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 根据wobj的名称，寻找任务中的复合声明
        /// </summary>
        /// <param name="task"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static RsWorkObject GetWobjByName(RsTask task, string name)
        {
            // Returns the first work object whose name matches exactly, or null when none does.
            RsDataDeclaration[] wobjs = task.FindDataDeclarationsByType(typeof(RsWorkObject));
            foreach (RsDataDeclaration tmp in wobjs)
            {
                RsWorkObject robj = tmp as RsWorkObject;
                if (robj != null && robj.Name == name)
                    return robj;
            }
            return null;
        }

        /// <summary>
        /// 寻找满足typeName条件的控件
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public static Control FindControl(Control ctrl, string typeName)
        {
            // Depth-first search that checks the root first and then each child subtree in order.
            // It compares the full type name and returns the first match, or null.
            if (ctrl.GetType().FullName == typeName)
            {
                return ctrl;
            }
            if (ctrl.HasChildren)
            {
                foreach (Control childCtrl in ctrl.Controls)
                {
                    Control c = FindControl(childCtrl, typeName);
                    if (c != null)
                        return c;
                }
            }
            return null;
        }

        /// <summary>
        /// 寻找满足typeName和text条件的控件
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public static Control FindControl(Control ctrl, string typeName, string text)
        {
            // Same search, but a control must also match its Text exactly.
            if (ctrl.GetType().FullName == typeName && ctrl.Text == text)
            {
                return ctrl;
            }
            if (ctrl.HasChildren)
            {
                foreach (Control childCtrl in ctrl.Controls)
                {
                    Control c = FindControl(childCtrl, typeName, text);
                    if (c != null)
                        return c;
                }
            }
            return null;
        }

        /// <summary>
        /// 生成任务中唯一的数据声明名称
        /// </summary>
        /// <param name="name"></param>
        /// <param name="separator"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public static string GetValidName(string name, string separator, int step)
        {
            // The suffix is always added to the original name, never stacked. Example: "Target",
            // "_", 10 with "Target" and "Target_10" taken gives "Target_11".
            string newName = name;
            while (true)
            {
                if (ValidateName(newName))
                {
                    break;
                }
                newName = string.Format("{0}{1}{2}", name, separator, step++);
            }
            return newName;
        }

        private static Boolean ValidateName(string name)
        {
            Boolean retVal = true;
            // Linear, case-sensitive name check against the shared Task's declarations.
            foreach (RsDataDeclaration tmp in Task.DataDeclarations)
            {
                if (tmp.Name == name)
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// 收集robottarget列表
        /// </summary>
        /// <param name="robotPath"></param>
        /// <returns></returns>
        public static List<RobotTarget> GetRobotTargets(List<RobotInstructionNode> robotPath)
        {
            // Targets come in path order, Target1 before Target2 for each node; nodes without
            // targets add nothing.
            List <RobotTarget> result = new List<RobotTarget>();
            foreach (RobotInstructionNode node in robotPath)
            {
                if (node.Target1 != null)
                {
                    result.Add(node.Target1);
                }
                if (node.Target2 != null)
                {
                    result.Add(node.Target2);
                }
            }
            return result;
        }
        #endregion

        #region properties
        private UCTargetListView _targetsView;
        private ToolWindow _targetsToolWindow;

        private FreehandWrapper _freehandWrapper;

        private SetPositionToolWrapper _setPositionTool;

        private RsTarget _rsTarget;

        /// <summary>
        /// Order matters: entry 0 is the reference whose pose change drives every apply.
        /// </summary>
        private List<RobotTarget> _selectedTargets;

        private List<RobotInstructionNode> _lastSelectedNodes;

        private string _activeRibbonId;

        /// <summary>
        /// Set only while this class changes the grid's selection itself.
        /// </summary>
        private Boolean _forbidTargetITargetView;

        private RsMechanicalUnit[] _exAxisList;

        private SimTool _simTool;

        private Part _toolPart;

        private CCCanvas _previewCanvas;

        /// <summary>
        /// Current step of DynamicPreview, reset to 0 on each call.
        /// </summary>
        private int _dynamicPreviewIndex;

        /// <summary>
        /// 用于防止修改target位置和选中target，位姿神通显示收到位置变化影响
        /// </summary>
        private Boolean _ignoreRsTargetChange;
        /// <summary>
        /// 得到新位置后，与RsTarget同步后，要去除处理掉，因为与RsTarget发生的变化会间接影响setPositionTool中的数值显示
        /// </summary>
        private Timer _ignoreRsTargetChangeTimer;
        #endregion
    }
}
