/*
 * Keeps the tree of program groups and their operations that turns CAM tool paths into robot
 * paths, with the settings, status flags and preview each level needs. Operation and ProgramGroup
 * each keep their own target-configuration settings and a cached PathConvertSettings; a group's
 * settings are built from its operations' cached settings, and saving a group's settings is passed
 * down to the operations that inherit them. Path and tool data live in fields that are not
 * serialized, so they must be assigned again, and Restore called, after loading before the getters
 * are used. ImportCADHelper runs the geometry import command and switches the graphics view into
 * curve drawing. LayoutPreviewManager converts every operation's tool path in slices on a
 * background worker and draws each slice as it arrives.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
	using DRAVEVIO.Robotics.AppFx;
	using DRAVEVIO.Robotics.RobotStudio.Stations;
	using DRAVEVIO.Robotics.Math;
	using DRAVEVIO.Robotics.RobotStudio;
	using DRAVEVIO.Robotics.Process.Machining;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DRAVEVIO.Robotics.Process.App;

	/// <summary>
	/// One machining operation inside a ProgramGroup, holding its settings node, tool path node and
	/// robot path node, whose Status values drive the checks below.
	/// </summary>
	[Serializable]
    public class Operation : Investor
    {
        public Operation(ProgramGroup parent)
        {
            this.Parent = parent;
            this.Property = new OperationProperty();
            this.ToolPath = new ToolPath();
            this.Robotpath = new RobotPath();
        }
        /// <summary>
        /// The dialog title is built from the first two space-separated words of the parent name
        /// joined with no gap, plus the operation name; for example parent "R1 Prog" and operation
        /// "Op" give "R1Prog Op". A parent name with fewer than two words throws here.
        /// </summary>
        public void ShowTargetConfigSettings()
        {
            string rbtGrpName = Parent.Name.Split(' ')[0];
            string rbtName = rbtGrpName + Parent.Name.Split(' ')[1];
            ConvertOptimize.ShowTargetConfig(rbtName + " " + Name, this.Property.TargetconfigSettings.Settings, this.GetParentConvertSettings()._targetConfigSettings, true, new SaveSettings(this.savehandle), PathGroupType.Operation, this);
        }
        /// <summary>
        /// Save callback for the target-config dialog; it is passed to ShowTargetConfig as a
        /// SaveSettings delegate.
        /// </summary>
        private void savehandle(ref TargetConfigSetting config)
		{

			// Drops the cached convert settings so the next GetConvertSettings builds them again
			// from the saved values.
			EnsureEmptyConvertSettings();

			if (config.Inherit)
			{
				this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = this.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
			}
			else
			{
				// Without inheritance, the first target is named by the path
				// "group/operation/first target", so it points inside this operation.
				this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = Parent.Name + '/' + Name + '/' + Resources.FIRST_TARGET_NAME;
			}
			// The status is read from the stored settings' Inherit flag, not from the config
			// argument.
			this.Property.TargetconfigSettings.Status = (this.Property.TargetconfigSettings.Settings.Inherit ? NodeStatus.Inherit : NodeStatus.Right);
			// A robot path the user edited, or one not yet calculated, keeps its status; any other
			// path is flagged out of date because its settings changed.
			if (this.Robotpath.Status != NodeStatus.UserEdited && Robotpath.Status != NodeStatus.ToBeCalculated)
			{
				this.Robotpath.Status = NodeStatus.OutOfTime;
			}

		}
        public int CountSolvedTargetNumber()
        {
            // Reads the non-serialized operation data, which is null until theOperationData is
            // assigned.
            return _operationdata.RobotTargets.Count((RobotTarget t) =>
            {
                return t.IsSolved;
            });
        }
        [NonSerialized]
        public ProgramGroup Parent;
        public string Name;
        public OperationProperty Property;
        public ToolPath ToolPath;
        public RobotPath Robotpath;

        /// <summary>
        /// Plain flag with no logic behind it; nothing in this class reads it.
        /// </summary>
        private bool _needRecal = false;
        public bool Recalculate
        {
            get
            {
                return _needRecal;
            }
            set
            {
                _needRecal = value;
            }
        }
        [NonSerialized]
		private PathConvertSettings _Settings = null;
		public void EnsureEmptyConvertSettings()
		{
			_Settings = null;
		}
        /// <summary>
        /// The settings are built once and reused while Property.Status is Right; any other status
        /// rebuilds them on every call. The tool data comes from the parent group's data, so
        /// programdata must be set first.
        /// </summary>
        public PathConvertSettings GetConvertSettings()
        {
            if (_Settings == null || this.Property.Status != NodeStatus.Right)
            {
                _Settings = new PathConvertSettings(
            this.Property.TargetconfigSettings.Settings,
            this.Property.RobotConfig.Robotconfig, Parent.programdata.ToolData);
            }
            return _Settings;
        }

        /// <summary>
        /// Builds a new object on each call from the parent group's target settings, this
        /// operation's robot config and the parent's tool data; the dialog uses it as the default
        /// the operation can inherit.
        /// </summary>
        public PathConvertSettings GetParentConvertSettings()
        {
            return new PathConvertSettings(Parent.Property.TargetconfigSettings.Settings, this.Property.RobotConfig.Robotconfig, Parent.GetRsToolData());
        }
        public void ResetSettings()
        {
            // The settings are replaced by a clone before the flag is set, so a settings object
            // shared with another node keeps its own Inherit value.
            this.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
            this.Property.TargetconfigSettings.Settings.Inherit = true;
        }
        [NonSerialized]
        private OperationData _operationdata;
        private ConfigurationResult _convertResult;
        public ConfigurationResult ConvertResult
        {
            get
            {
                return this._convertResult;
            }
            // Copies the six result fields one by one into the stored value instead of storing
            // value itself.
            set
            {
                _convertResult.Count = value.Count;
                _convertResult.DynamicError = value.DynamicError;
                _convertResult.HasConfig = value.HasConfig;
                _convertResult.OutOfRange_Singularity = value.OutOfRange_Singularity;
                _convertResult.OutsideReach = value.OutsideReach;
                _convertResult.LargeJointChange = value.LargeJointChange;

            }
        }
        public OperationData theOperationData
        {
            get
            {
                return _operationdata;
            }
            set
            {
                _operationdata = value;
            }
        }

        public List<TargetInfo> GetToolPath()
        {
            return _operationdata.ToolPath;
        }
        public List<RobotInstructionNode> GetRobotPath()
        {
            return _operationdata.RobotPath;
        }
        public OperationData GetOperationData()
        {
            return _operationdata;
        }
        public List<RobotTarget> GetRobotTargets()
        {
           return  _operationdata.RobotTargets;
        }

        /// <summary>
        /// Only ToBeCalculated counts as not converted; an OutOfTime path still counts as
        /// converted.
        /// </summary>
        public bool HasConvert()
        {
            if (this.Robotpath.Status == NodeStatus.ToBeCalculated)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stricter than HasConvert: a path that is out of date also fails, so it must be
        /// calculated again.
        /// </summary>
        public bool CheckRobotPath()
        {

            if (Robotpath.Status == NodeStatus.ToBeCalculated || Robotpath.Status == NodeStatus.OutOfTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the operation name when its settings are out of date and an empty string
        /// otherwise, so ProgramGroup.CheckSettings can collect the names.
        /// </summary>
        public string CheckSettings()
        {

            if (Property.TargetconfigSettings.Status == NodeStatus.OutOfTime)
            {
                return this.Name;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Status starts as Right, so a new operation's convert settings are cached at once.
    /// RobotConfig is not created here and must be assigned before GetConvertSettings reads it.
    /// </summary>
    [Serializable]
    public class OperationProperty : Investor
    {
        public OperationProperty()
        {
            TargetconfigSettings = new Target_Config();
            Status = NodeStatus.Right;
        }
        public Target_Config TargetconfigSettings;
        public Robot_Config RobotConfig;
    }

    /// <summary>
    /// A robot program made of an ordered list of operations; it owns the simulation client and the
    /// program data shared by its operations.
    /// </summary>
    [Serializable]
    public class ProgramGroup : Investor
    {
        public ProgramGroup(RobotGroup parent, int index)
        {

            Parent = parent;
            Property = new ProgramProperty();
            Operationlist = new List<Operation>();

            // The simulation client is not serialized, so Restore has to create it again after
            // loading.
            _sim = new SimulationClient(this);
            // 更新Visual Component仿真数据对象
            CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateVCSimData(this);

        }
        public void Restore()
        {
            //restore _sim
            _sim = new SimulationClient(this);
            // 更新Visual Component仿真数据对象
            CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateVCSimData(this);
        }
        public void AddOperation(Operation ope)
        {
            this.Operationlist.Add(ope);
        }

        public bool HasConvert()
        {
            // Uses the program-level robot path, so programdata must be set; an empty path counts
            // as not converted.
            if (this.GetRobotPath().Count == 0)
            {
                return false;
            }
            return true;
        }

        [NonSerialized]
        public RobotGroup Parent;
        public int GroupIndex;
        public ProgramProperty Property;
        public List<Operation> Operationlist;
        public string Name;

        [NonSerialized]
        private ProgramGroupData _progrpdata;
        public ProgramGroupData programdata
        {
            get
            {
                return this._progrpdata;
            }
            set
            {
                _progrpdata = value;
            }
        }
        public void SimulationClear()
        {
            this._sim.Simulate.QuickSimulator.Cleardata();
        }

        [NonSerialized]
        private SimulationClient _sim;
        public SimulationClient Sim
        {
            get
            {
                return _sim;
            }
        }

        [NonSerialized]
        private PathConvertSettings _Settings = null;

        public void EnsureEmptyConvertSettings()
        {
            _Settings = null;
        }
        /// <summary>
        /// Rebuilds when there is no cache or the status is not Right. Each child is the
        /// operation's own cached settings object, so setting its ToolData to the group's tool data
        /// also changes the operation's cache.
        /// </summary>
        public PathConvertSettings GetConvertSettings()
        {
            if (_Settings == null || this.Property.Status != NodeStatus.Right)
            {
                _Settings = new PathConvertSettings(
            this.Property.TargetconfigSettings.Settings,
            this.Property.RobotConfig.Robotconfig, GetProgramGroupData().ToolData);
                PathConvertSettings childSettings;
                foreach (Operation operation in this.Operationlist)
                {
                    childSettings = operation.GetConvertSettings();
                    childSettings.ToolData = _Settings.ToolData;
                    _Settings._childs.Add(childSettings);
                }
            }
            return _Settings;
        }
        public PathConvertSettings GetParentConvertSettings()
        {
            // The tool data comes from the parent robot group's convert settings, which runs the
            // parent's own cache logic.
            return new PathConvertSettings(Parent.Property.TargetconfigSettings.Settings, this.Property.RobotConfig.Robotconfig, Parent.GetConvertSettings().ToolData);
        }
        public void ResetSettings()
        {
            // Inherit is set on the current object before cloning, so the object being replaced is
            // changed too and the clone also carries Inherit = true.
            this.Property.TargetconfigSettings.Settings.Inherit = true;
            this.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
            foreach (Operation operation in this.Operationlist)
            {
                if (!operation.Property.TargetconfigSettings.Settings.Inherit)
                {
                    // Operations that were not inheriting are given the group's new settings
                    // object itself, not a clone, so later edits to the group's settings object
                    // also show in theirs.
                    operation.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings;
                }
            }
        }

        public ProgramGroupData GetProgramGroupData()
        {
            return _progrpdata;
        }
        public List<TargetInfo> GetToolPath()
        {
            return _progrpdata.ToolPath;
        }
        /// <summary>
        /// Both overloads that take an operation read its operation data, which must have been
        /// assigned.
        /// </summary>
        public List<TargetInfo> GetToolPath(Operation operation)
        {
            return operation.theOperationData.ToolPath;
        }
        public List<RobotInstructionNode> GetRobotPath()
        {
            return _progrpdata.RobotPath;
        }
        public List<RobotInstructionNode> GetRobotPath(Operation operation)
        {
            return operation.theOperationData.RobotPath;
        }
        public void DeleteCurrent_Operation(Operation _operation)
        {
            if (_operation == null)
            {
                return;
            }
            this.Operationlist.Remove(_operation);
        }
        /// <summary>
        /// Collects Target1 and Target2 of each instruction in path order, skipping nulls; a node
        /// with both targets adds two entries, and duplicates are kept.
        /// </summary>
        public List<RobotTarget> GetRobotTargets()
        {
            List<RobotTarget> listTarget = new List<RobotTarget>();
            List<RobotInstructionNode> list = GetRobotPath();
            foreach (RobotInstructionNode o in list)
            {
                if (o.Target1 != null)
                {
                    listTarget.Add(o.Target1);
                }
                if (o.Target2 != null)
                {
                    listTarget.Add(o.Target2);
                }
            }
            return listTarget;
        }

        /// <summary>
        /// True only when every operation's robot path is neither ToBeCalculated nor OutOfTime; an
        /// empty operation list gives true.
        /// </summary>
        public bool CheckRobotPath()
		{

            foreach (Operation o in Operationlist)
            {
                if (!o.CheckRobotPath())
                {
                    return false;
                }
            }
            return true;
		}

        public List<string> CheckSettings()
        {
            List<string> result = new List<string>();
            string msg;
            foreach (var o in Operationlist)
            {
                msg = o.CheckSettings();
                if (!string.IsNullOrEmpty(msg))
                {
                    result.Add(msg);
                }
            }
            return result;
        }

        public bool CheckTool()
        {
            // A CNC tool with no station tool mapped gets the base tooling (ToolSetup.GetToolData).
            RsToolData tool = this._progrpdata.ToolData;
            // The comparison is with != on the tool data, so a group whose data is the base
            // tooling object counts as having no proper tool.
            return tool != null && tool != GetConvertSettings()._robotConfigSettings.BaseTooling;
        }
        public string GetToolingName()
        {
            return Property.Tooling.Name;
        }
        public RsToolData GetRsToolData() 
        {
            return this._progrpdata.ToolData;
        }

        public void Convert()
        {
            // 最新生成的程序需要执行轨迹计算
            List<ProgramGroup> programGroups = new List<ProgramGroup>();
            // The list holds at most this group: it is added only when some operation still needs
            // calculation, otherwise the warning is shown and nothing is converted.
            if (!CheckRobotPath())
            {
                programGroups.Add(this);
            }
            if (programGroups.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(Resources.TXT_WARNING_ROBOT_PATH_READY);
                return;
            }
			// Stops here when the settings check on the groups fails; the simulation data is only
			// cleared after the checks pass.
			if (!UIItems.checksettings(programGroups))
			{
				return;
			}
            SimulationClear();
            ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, programGroups);
        }
        public void Simulation()
        {
            this._sim.ShowSimulation();
        }
        public void ShowTargetConfigSettings()
        {
            ConvertOptimize.ShowTargetConfig(
                Name,
                Property.TargetconfigSettings.Settings,
                GetParentConvertSettings()._targetConfigSettings,
                true, new SaveSettings(savehandle), PathGroupType.ProgramGroup, this);
        }
        public void savehandle(ref TargetConfigSetting config)
		{
			this.EnsureEmptyConvertSettings();

			// With inheritance the group takes the robot group's first target; without it, the
			// first target is set to the first operation's first target, and with no operations
			// the value is left as it was.
			if (config.Inherit)
			{

				this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = this.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
			}
			else if (this.Operationlist.Count > 0)
			{
				this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = Name + '/' + Operationlist[0].Name + '/' + Resources.FIRST_TARGET_NAME;
			}

			// Each inheriting operation gets its own clone of the new group settings, its cache is
			// dropped, and its robot path is flagged out of date unless it was user-edited or not
			// yet calculated. Operations with their own settings are left unchanged.
			foreach (var o in this.Operationlist)
			{
				// 更新子操作不能停留在烘焙时的参数状态
				if (o.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
				{
					o.EnsureEmptyConvertSettings();
					o.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
					o.Property.TargetconfigSettings.Settings.Inherit = true;
                    if (o.Robotpath.Status != NodeStatus.UserEdited && o.Robotpath.Status != NodeStatus.ToBeCalculated)
					{
						o.Robotpath.Status = NodeStatus.OutOfTime;
					}
				}
			}

			// Unlike the operation handler, the status here follows the dialog's config.Inherit.
			if (config.Inherit)
			{
				Property.TargetconfigSettings.Status = NodeStatus.Inherit;
			}
			else
			{
				Property.TargetconfigSettings.Status = NodeStatus.Right;
			}
		}
        public void ShowToolNode()
        {

        }

        /// <summary>
        /// True as soon as one operation's robot path is OutOfTime; false for an empty list.
        /// </summary>
        public bool IsExpiredOperationIncluded()
        {
            foreach (var ope in this.Operationlist)
            {
                if (ope.Robotpath.Status == NodeStatus.OutOfTime)
                {
                    return true;
                }
            }
            return false;
        }

        public void UpdatePreview()
        {
            // Every operation's preview is flagged out of date and its browser node refreshed; an
            // operation whose data is null throws here.
            for (int i = 0; i < Operationlist.Count; i++)
            {
                Operation ope = Operationlist[i];
                //更新预览数据
                ope.theOperationData.RobotPathPreviewOutofData = true;
                MainClass.Browser.UpdateOperationNode(ope, true);
            }
        }
    }

    [Serializable]
    public class ProgramProperty : Investor
    {
        public ProgramProperty()
        {
            TargetconfigSettings = new Target_Config();
            Tooling = new ToolNode();
        }
        public Target_Config TargetconfigSettings;
        public Robot_Config RobotConfig;
        public ToolNode Tooling;
    }
    public class ImportCADHelper
    {
        /// <summary>
        /// Opens the geometry import command first, then turns on curve drawing in the graphics
        /// view.
        /// </summary>
        public static void ImportCADWithRS()
        {
            OpenRSImportCADDlg();
            ActiveFreeHand();            
        }

        public static void OpenRSImportCADDlg()
        {
            // Runs the host's own import-geometry command by its command ID.
            RobotStudio.Environment.CommandBarButton button = RobotStudio.Environment.CommandBarButton.FromID("FileImportGeometry");
            button.Execute();

        }

        public static void ActiveFreeHand()
        {
            // Any exception is swallowed; options set before the failing line stay set.
            try
            {
                Station station = RobotStudio.Project.ActiveProject as Station;

                DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl graphicControl = SearchDocumentGraphicContorl();
                if (graphicControl != null)
                {
                    //Turn on the flags for enable user interaction
                    graphicControl.ShowButtons = true;
                    graphicControl.ShowCoordinateSystem = true;
                    graphicControl.PickingEnabled = true;
                    graphicControl.Picker.SelectionPreview = true;
                    graphicControl.Picker.EnableSelection = true;
                    // Picking snaps to grid, targets and edges together, within a selection radius
                    // of 20.
                    graphicControl.Picker.SnapMode = DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode.Grid | DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode.Target | DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode.Edge;
                    graphicControl.Picker.SelectionRadius = 20.0;
                    //Set to useit mode to active the 2D mouse function
                    graphicControl.Picker.FreehandMode = DRAVEVIO.Robotics.RobotStudio.Stations.Forms.FreehandMode.DrawCurve;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the control of the first document window that shows a GraphicControl, or null
        /// when none does.
        /// </summary>
        public static DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl SearchDocumentGraphicContorl()
        {
            foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window window in DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows)
            {
                if (window is DRAVEVIO.Robotics.RobotStudio.Environment.DocumentWindow && window.Control is DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl)
                {
                    return (DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl)window.Control;
                }
            }
            return null;
        }
    }
	/// <summary>
	/// used to manager the tool and rob layout preview;
	/// </summary>
	class LayoutPreviewManager
	{

		//添加RobotInstructionNode 后台线程。
		private bool _needRestartWorker = false;
		/// <summary>
		/// At most one worker runs at a time; a non-null value means a preview build is still
		/// running or has not finished cleanup.
		/// </summary>
		private System.ComponentModel.BackgroundWorker _bWorker = null;
        private RobotPathPreview _previewBuilder = new RobotPathPreview();
		/// <summary>
		/// Passed as the worker argument, where only its type is checked; each slice is drawn from
		/// its own new list object.
		/// </summary>
		private RobotInstructionListObj _instNodeListObj = new RobotInstructionListObj();

        /// <summary>
        /// Holds one slice of instructions to draw; Dispose clears only the instruction list.
        /// </summary>
        class RobotInstructionListObj : IDisposable
        {
            public List<RobotInstructionNode> ListRobotInstructions = new List<RobotInstructionNode>();
            public List<TargetInfo> ListTargetInfo = new List<TargetInfo>();

            public void UpdateRobotInstructionList(List<RobotInstructionNode> RobotInstructionNodes)
            {
                this.ListRobotInstructions.Clear();
                this.ListRobotInstructions.AddRange(RobotInstructionNodes);
            }
            public void UpdateTargetInfoList(List<TargetInfo> targetInfoList)
            {
                this.ListTargetInfo.Clear();
                this.ListTargetInfo.AddRange(targetInfoList);
            }
            #region IDisposable 成员

            void IDisposable.Dispose()
            {
                this.ListRobotInstructions.Clear();
            }

            #endregion
            public void Show(RobotPathPreview PreviewBuilder)
            {
                // An empty slice draws nothing, so a slice that converted to no instructions
                // leaves the preview as it is.
                if (PreviewBuilder == null || this.ListRobotInstructions.Count == 0)
                {
                    return;
                }
                PreviewBuilder.Draw(this.ListRobotInstructions, true, true);
                PreviewBuilder.Attach();
                PreviewBuilder.Show();
            }
        }
        /// <summary>
        /// If a worker is running, it is asked to cancel and restart instead of starting a second
        /// one; RunWorkerCompleted then clears the preview and starts a fresh worker.
        /// </summary>
        public void Update()
        {
            if (_bWorker != null)
            {
                _bWorker.CancelAsync();
                _needRestartWorker = true;
                return;
            }
            _previewBuilder.Clear();
            _startBackgroundWorker();
            _needRestartWorker = false;
        }
		private void _startBackgroundWorker()
		{
			_bWorker = new System.ComponentModel.BackgroundWorker();
			_bWorker.WorkerSupportsCancellation = true;
			_bWorker.WorkerReportsProgress = true;

			_bWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_bWorker_DoWork);
			_bWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_bWorker_RunWorkerCompleted);
			_bWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(_bWorker_ProgressChanged);

			// The worker reports progress, so each converted slice can be drawn while later ones
			// are still being computed.
			_bWorker.RunWorkerAsync(_instNodeListObj);
		}

		/// <summary>
		/// Runs after DoWork ends, whether it completed, was cancelled or failed. A pending restart
		/// starts a new worker and keeps the field set; otherwise the worker is disposed and the
		/// field cleared so Update can start another.
		/// </summary>
		void _bWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				_previewBuilder.Clear();
			}

			if (this._needRestartWorker)
			{
				this._needRestartWorker = false;
				_previewBuilder.Clear();
				_startBackgroundWorker();
				return;
			}
			_bWorker.Dispose();
			_bWorker = null;

		}

		/// <summary>
		/// BackgroundWorker raises this on the context that started it, so each slice is drawn
		/// there rather than on the worker thread.
		/// </summary>
		void _bWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if (e.UserState is RobotInstructionListObj)
			{
				RobotInstructionListObj obj = e.UserState as RobotInstructionListObj;
                obj.Show(this._previewBuilder);
			}
		}

		/// <summary>
		/// Walks every program group of the root robot group and every operation in order,
		/// converting each tool path in slices and reporting each converted slice for drawing.
		/// </summary>
		void _bWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			System.ComponentModel.BackgroundWorker w = null;
			if (sender is System.ComponentModel.BackgroundWorker)
			{
				w = sender as System.ComponentModel.BackgroundWorker;
			}
			if (w == null)
			{
				return;
			}

			RobotInstructionListObj obj = e.Argument as RobotInstructionListObj;
			if (obj == null)
			{
				return;
			}
		    try
		    {
                RobotGroup theRobotGroup = CAMConvertMainDatas.Instance.RobotGroupRoot;
                List<ProgramGroup> theProgramGroupInRobotGroup = theRobotGroup.Programlist;
                foreach (ProgramGroup pg in theProgramGroupInRobotGroup)
                {
                    List<Operation> theOperationInProgram = pg.Operationlist;
                    foreach (Operation op in theOperationInProgram)
                    {
                        ConfigurationResult result = new ConfigurationResult();
                        List<TargetInfo> inputTargetInfoList = new List<TargetInfo>();
                        // Works on a copy of the list, so slicing it never changes the operation's
                        // tool path.
                        inputTargetInfoList.AddRange(op.GetToolPath());

                        //deal with the preview data sliced
                        while (inputTargetInfoList.Count > 0)
                        {
                            // Cancellation is checked once per slice, so a cancel takes effect
                            // after at most one more slice conversion.
                            if (w.CancellationPending == true)
                            {
                                e.Cancel = true;
                                return;
                            }
                            // Waits 60 ms before each slice, spacing out conversion work and
                            // drawing.
                            System.Threading.Thread.Sleep(60);
                            List<TargetInfo> tmp = new List<TargetInfo>();
                            // Slices hold at most 3000 targets; for example 7500 targets give
                            // slices of 3000, 3000 and 1500. Each target is cloned, so conversion
                            // works on copies.
                            if (inputTargetInfoList.Count > 3000)
                            {
                                foreach (TargetInfo ti in inputTargetInfoList.Take(3000))
                                {
                                    tmp.Add(ti.Clone());
                                }
                                inputTargetInfoList = inputTargetInfoList.Skip(3000).ToList();
                            }
                            else
                            {
                                foreach (TargetInfo ti in inputTargetInfoList)
                                {
                                    tmp.Add(ti.Clone());
                                }
                                inputTargetInfoList.Clear();
                            }

                            List<RobotInstructionNode> sliceRobotpath;
                            // Only a return value of 0 is drawn; a slice with any other result is
                            // skipped and the loop goes on to the next slice.
                            if(ConvertCalculator.ConvertTargetInfo2RobotPathNode(tmp, op.GetConvertSettings(), out sliceRobotpath, ref result)==0)
                            {
                                // Each slice gets its own list object, handed to ProgressChanged,
                                // which draws whatever it holds when the handler runs.
                                RobotInstructionListObj sliceObj = new RobotInstructionListObj();
                                sliceObj.UpdateRobotInstructionList(sliceRobotpath);
                                w.ReportProgress(0, sliceObj);
                            }

                        }
			       }
		       }
		    }
		    catch (Exception)
		    {
			
		    }
		}

		/// <summary>
		/// Cancels without a restart and clears the preview now; the worker itself is disposed
		/// later in RunWorkerCompleted.
		/// </summary>
		public void Clean()
		{
            if (_bWorker != null) 
            {
                _needRestartWorker = false;
                _bWorker.CancelAsync();
            }

            _previewBuilder.Clear();
		}
    }
}
