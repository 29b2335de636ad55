/*
 * Connects one ProgramGroup's converted robot paths to a Simulation and the UCProcessBar that
 * drives it. ShowSimulation checks the station, tool path, conversion, tool and controller, then
 * builds a Kin from the active mechanism, tool and work object. UpdatePath and
 * TransRobotPathToSiPath turn each operation's RobotInstructionNode list into a SimPathProcedure,
 * and the list is passed to the QuickSimulator before the window opens and the main UI is
 * disabled. Process bar events wired in the constructor handle close, recalculation, trackbar
 * moves, run/pause and preview, and copy LINEAR errors back to RobotTarget.Collision when the
 * simulation stops. AddTargets and UpdateTrackBar let the path editor insert points into the live
 * simulated paths and move the trackbar to a target.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The interface of simulation client to access simulation
    /// </summary>
    public class SimulationClient
    {
        /// <summary>
        /// The real simulation object
        /// </summary>
        Simulation _simulate;

        /// <summary>
        /// ProcessBar UI
        /// </summary>
        UCProcessBar _ctrl;
        /// <summary>
        /// Gets the process bar.
        /// </summary>
        /// <value>The process bar.</value>
        public UCProcessBar ProcessBar
        {
            get { return _ctrl; }
        }
        /// <summary>
        /// Gets the simulate.
        /// </summary>
        /// <value>The simulate.</value>
        public Simulation Simulate
        {
            get
            {
                // Created lazily on first access from the active station's mechanism and external
                // axis list; once set, the same instance is returned on every later access.
                if (_simulate == null)
                {
                    Station active = Project.ActiveProject as Station;
                    DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism robot = active.ActiveTask.Mechanism;
                    _simulate = new Simulation(robot, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList);
                }
                return _simulate;
            }
        }

        /// <summary>
        /// Holds one SimPathProcedure per operation that has a robot path, in operation order.
        /// UpdatePath rebuilds it and AddTargets edits it in place, so positions in it count only
        /// operations that had a path.
        /// </summary>
        List<SimPathProcedure> _paths = new List<SimPathProcedure>();
        string TAG = Resources.Simulate;
        ProgramGroup _progroup;
        /// <summary>
        /// Set to TAG in the constructor and used as the prefix of the simulation window title.
        /// </summary>
        string _name = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationClient"/> class.
        /// </summary>
        public SimulationClient(ProgramGroup progroup)
        {
            _progroup = progroup;
            _name = TAG;
            RobotGroup group = CAMConvertMainDatas.Instance.RobotGroupRoot;
            // Position of progroup in Programlist, passed to the process bar; it stays 0 if the
            // group is not found.
            int selectIndex = 0;
            for (int i = 0; i < group.Programlist.Count; i++)
            {
                if (progroup == group.Programlist[i])
                {
                    selectIndex = i;
                    break;
                }
            }
            _ctrl = new UCProcessBar(selectIndex);
            _ctrl.OnClose = new Action(this.OnSimClose);
            _ctrl.Recalculate += new EventHandler(this._updateSimulation);
            _ctrl.TrackBarUpdated += new Action<int, int>(_updatePathEdit);
            _ctrl.SimRunOrPause += new Action<bool>(OnSimRunOrPause);
            _ctrl.PreviewCheckChanged += new Action<bool>(PreviewCheckChanged);
            // OnClose and SimulationStopped are assigned rather than added, so they replace any
            // handler already set on the control.
            _ctrl.SimulationStopped = UpdateRobotpathAndPreview;
        }

        void UpdateRobotpathAndPreview()
        {
            int pathIndex = 0;
            for (int i = 0; i < _progroup.Operationlist.Count; i++)
            {
                // Path nodes hold one simulated path per operation that has a robot path, in the
                // same order; UpdatePath skips operations without a robot path, so they are skipped
                // here too.
                if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(_progroup.Operationlist[i]) == null)
                {
                    continue;
                }
                DRAVEVIO.Robotics.Process.Simulation.PathNode theSimPath = Simulate.QuickSimulator.Data.PathNodes[pathIndex++];
                List<RobotTarget> targets = _progroup.Operationlist[i].theOperationData.RobotTargets;
                // Target j of the operation is paired with point j of its simulated path, so the
                // loop reads as many points as the operation has targets.
                for (int j = 0; j < targets.Count; j++)
                {
                    DRAVEVIO.Robotics.Process.Simulation.EditPoint theSimTarget = theSimPath.Points[j];
                    // LINEAR is tested as a bit flag, so a point carrying LINEAR together with
                    // other error bits still counts. Points without it are set to false, which
                    // clears flags left by an earlier run.
                    if ((int)(theSimTarget.mError & SimPointError.LINEAR) == (int)SimPointError.LINEAR)
                    {
                        targets[j].Collision = true;
                    }
                    else
                    {
                        targets[j].Collision = false;
                    }
                }
            }
            // The path editor is refreshed only when open, while the preview is always updated so
            // the new Collision flags are shown.
            if (_progroup.Parent.PathEdit.Active)
            {
                _progroup.Parent.PathEdit.Update();
            }
            _progroup.UpdatePreview();
        }
        /// <summary>
        /// Shows the robot path simulation.
        /// </summary>
        public void ShowSimulation()
        {
            // Each guard below shows a message and returns before any simulator or UI state is
            // changed.
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }

            // A null or empty tool path means no points have been imported for this group.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_progroup) == null
                || CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_progroup).Count <= 0)
            {
                MessageBox.Show(Resources.TXT_WARNING_IMPORT_POINTS);
                return;
            }

            if (!CAMConvertMainDatas.Instance.RobotGroupRoot.HasConvert(_progroup))
            {
                MessageBox.Show(Resources.TXT_WARNING_NO_ROBOTPATH);
                return;
            }

            // Answering Yes to the out-of-date warning cancels the simulation; No continues with
            // the existing robot path.
            if (_progroup.IsExpiredOperationIncluded())
            {
                DialogResult result = MessageBox.Show(Resources.TXT_WARNING_ROBOTPATH_OUT_OF_DATE, Resources.Simulate,
                    MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    return;
                }
            }

            var toolData = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRsToolData(_progroup);
            if (null == toolData)
            {
                MessageBox.Show(Resources.TXT_WARNING_TOOL_IS_NOT_READY);
                return;
            }

            if (!SimulationGlobal.VCControllerReady())
            {
                MessageBox.Show(Resources.TXT_WARNING_CONTROL_IS_NOT_READY);
                return;
            }

            DRAVEVIO.Robotics.RobotStudio.Stations.Station active = Project.ActiveProject as DRAVEVIO.Robotics.RobotStudio.Stations.Station;
            DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism robot = active.ActiveTask.Mechanism;
            // Kin is set up in order: DH parameters from the robot, then the tool, then the work
            // object. PrepareIKCalculation runs last, after the cutter geometry is mounted.
            Kin _kin = new Kin();
            _kin.DefineRobotDH(robot);

            _kin.SetTool(toolData, robot);

            var stationSetting = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig;

            // A robot-held work object is used when RobotHold is set; otherwise Wobj0 is used.
            if (stationSetting.WorkObject.RobotHold)
            {
                _kin.SetWorkObject(stationSetting.WorkObject, robot);
            }
            else
            {
                _kin.SetWorkObject(stationSetting.Wobj0, robot);
            }

            CutterLib.Instance.MountCutterGeometry(toolData);

            _kin.PrepareIKCalculation();

            // Marks this group as the one being simulated; OnSimClose sets it back to null.
            CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram = _progroup;

            Simulate.QuickSimulator.SetMechanism(robot, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList);
            Simulate.QuickSimulator.kin = _kin;
            // Paths are rebuilt only when recalculation is flagged or none exist yet. Otherwise
            // the current _paths, including points inserted by AddTargets, are kept and the
            // simulator is only reset.
            if (Simulate.NeedRecalculation || _paths == null || _paths.Count == 0)
            {
                UpdatePath();
                Simulate.QuickSimulator.Setpath(_paths);
                Simulate.NeedRecalculation = false;
            }
            else
            {
                Simulate.Reset();
            }
            // The target configuration is applied on every call, whether or not the paths were
            // rebuilt.
            Simulate.QuickSimulator.Setconfig(_progroup.Property.TargetconfigSettings.Settings.Config.config);

            _ctrl.SetSimulate(Simulate);
            // The process bar receives the total robot target count and the operation count before
            // the simulation is prepared and shown.
            _ctrl.SetControl(_progroup.GetRobotTargets().Count, GetOperationCount());
            _ctrl.RefreshUI();
            Simulate.Prepare();
            UIItems.ExportVCRapid();
            Simulate.Show(String.Format("{0}: {1}", _name, _progroup.Name), _ctrl, "Addin_CamConvert_ID");
            // The main UI stays disabled while the window is open, except the two items re-enabled
            // below; OnSimClose restores it.
            MainClass.EnableUI(false);
            UIItems.SetEnableByID("Addin_CamConvert_ID", "PopTargetOptimize", true);
            UIItems.SetEnableByID("Addin_CamConvert_ID", "PopPathEditor", true);
            MainClass.Browser.Enabled = false;
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                // The path editor's player is disabled while the simulation window is open.
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.EnablePlayer(false);
            }
        }

        private int GetOperationCount()
        {
            // Also serves as the loop bound in UpdatePath and UpdateTrackBar, which index
            // Operationlist with it.
            return CAMConvertMainDatas.Instance.RobotGroupRoot.GetOperationCount(_progroup);
        }

        /// <summary>
        /// Maps a machining MoveType to the station MotionType; any value other than Linear, Joint
        /// or Circular becomes Absolute.
        /// </summary>
        DRAVEVIO.Robotics.RobotStudio.Stations.MotionType trans(DRAVEVIO.Robotics.Process.Machining.MoveType movetype)
        {
            DRAVEVIO.Robotics.RobotStudio.Stations.MotionType mt;
            switch (movetype)
            {
                case MoveType.Linear:
                    mt = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType.Linear;
                    break;
                case MoveType.Joint:
                    mt = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType.Joint;
                    break;
                case MoveType.Circular:
                    mt = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType.Circular;
                    break;
                default:
                    mt = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType.Absolute;
                    break;
            }
            return mt;
        }

        /// <summary>
        /// Copies a RobotTarget into an EditPoint. Both poses pass through MatMM2M before being
        /// stored, joints come from DoubleJoints, and the external flags and angles start from the
        /// operation's lists. The target's own ExAxisValues then overwrite the leading entries of
        /// ExAngles.
        /// </summary>
        public static void UpdataEditpoint(OperationData oprData,DRAVEVIO.Robotics.Process.Simulation.EditPoint point,DRAVEVIO.Robotics.Process.Machining.RobotTarget target)
        {
            var transMat = target.Mat;
            TargetInfoHelper.MatMM2M(ref transMat);
            point.Mat = transMat;


            // The robot-frame pose is stored as the point's MatInWobj0.
            var trunMat = target.MatInRobotFrame;
            TargetInfoHelper.MatMM2M(ref trunMat);
            point.MatInWobj0 = trunMat;

            point.Intype = target.ErrorType;
            point.Joints = target.DoubleJoints();

            point.ExFlags = oprData.ExFlags.ToArray();
            point.ExAngles = oprData.ExAngles.ToArray();
            for (int i = 0; i < target.ExAxisValues.Length; i++)
            {
                point.ExAngles[i] = target.ExAxisValues[i];
            }
        }

        /// <summary>
        /// Addins the targets.
        /// </summary>
        /// <param name="list">The targets.</param>
        public void AddTargets(int operationIndex,OperationData oprData,DRAVEVIO.Robotics.Process.Simulation.EditPoint refPoint, List<RobotInstructionNode> list)
        {
            try
            {
                // operationIndex is used directly as a position in _paths. Any exception in this
                // method is logged as an error and not rethrown.
                var path = _paths[operationIndex];
                // Names continue from MinValidNameIndex so inserted points get Target_N names not
                // yet used in this path. For example, with MinValidNameIndex 12, one node with two
                // targets gets Target_12 and Target_13, and 14 is stored back.
                int nameIndex = path.MinValidNameIndex;
                // New instructions go directly after the reference point's instruction. Each new
                // EditPoint's instructionindex is the position its instruction will occupy,
                // advancing by one per node.
                int insertPointIndex = refPoint.instructionindex + 1;

                List<DRAVEVIO.Robotics.Process.Simulation.SimMoveInstruction> instructions = new List<DRAVEVIO.Robotics.Process.Simulation.SimMoveInstruction>();

                foreach (var node in list)
                {
                    var newInstruction = new DRAVEVIO.Robotics.Process.Simulation.SimMoveInstruction(trans(node.MotionType));
                    if (node.Target1 != null)
                    {
                        newInstruction.Target1 = new DRAVEVIO.Robotics.Process.Simulation.EditPoint(insertPointIndex, true, "Target_" + nameIndex);
                        nameIndex++;

                        UpdataEditpoint(oprData, newInstruction.Target1, node.Target1);
                    }
                    if (node.Target2 != null)
                    {
                        newInstruction.Target2 = new DRAVEVIO.Robotics.Process.Simulation.EditPoint(insertPointIndex, false, "Target_" + nameIndex);
                        nameIndex++;

                        UpdataEditpoint(oprData, newInstruction.Target2, node.Target2);
                    }
                    instructions.Add(newInstruction);
                    ++insertPointIndex;
                }
                path.MinValidNameIndex = nameIndex;
                path.Instructions.InsertRange(refPoint.instructionindex + 1, instructions);
                {
                    int pointCount = list.Count;
                    // After InsertRange, insertPointIndex is the first instruction past the
                    // inserted block. For example, with the reference at 4 and three nodes
                    // inserted at 5 to 7, the loop starts at 8, and the instruction formerly at 5
                    // has its index raised from 5 to 8.
                    for (int i = insertPointIndex; i < path.Instructions.Count; i++)
                    {
                        var instruction = path.Instructions[i];
                        if (instruction.Target1 != null)
                        {
                            instruction.Target1.instructionindex += pointCount;
                        }
                        if (instruction.Target2 != null)
                        {
                            instruction.Target2.instructionindex += pointCount;
                        }
                    }
                    // The simulator recomputes and the UI refreshes only after every later
                    // instruction index has been shifted.
                    Simulate.QuickSimulator.UpdatePaths();
                    ProcessBar.RefreshUI();
                }
            }
            catch (Exception exp)
            {
                Logger.AddMessage(new LogMessage(exp.ToString(), LogMessageSeverity.Error));
            }
        }

        private SimPathProcedure TransRobotPathToSiPath(OperationData oprData,List<DRAVEVIO.Robotics.Process.Machining.RobotInstructionNode> list, string name)
        {
            // Builds instructions the same way AddTargets does but numbers them from 0. Target1
            // points are created with true and Target2 points with false, and names continue from
            // the new path's MinValidNameIndex.
            var ret = new SimPathProcedure(name);
            int nameIndex = ret.MinValidNameIndex;
            int index = 0;
            foreach (var node in list)
            {
                var newInstruction = new DRAVEVIO.Robotics.Process.Simulation.SimMoveInstruction(trans(node.MotionType));
                if (node.Target1 != null)
                {
                    newInstruction.Target1 = new DRAVEVIO.Robotics.Process.Simulation.EditPoint(index, true, "Target_" + nameIndex);
                    nameIndex++;

                    UpdataEditpoint(oprData, newInstruction.Target1, node.Target1);
                }
                if (node.Target2 != null)
                {
                    newInstruction.Target2 = new DRAVEVIO.Robotics.Process.Simulation.EditPoint(index, false, "Target_" + nameIndex);
                    nameIndex++;

                    UpdataEditpoint(oprData, newInstruction.Target2, node.Target2);
                }
                ++index;
                ret.Instructions.Add(newInstruction);
            }
            ret.MinValidNameIndex = nameIndex;
            return ret;
        }

        private void UpdatePath()
        {
            // _paths is replaced with a new list, so both callers pass it to Setpath afterwards.
            _paths = new List<SimPathProcedure>();
            int opCount = GetOperationCount();
            for (int i = 0; i < opCount; i++)
            {
                var op = _progroup.Operationlist[i];
                List<RobotInstructionNode> list = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(op);
                string name = CAMConvertMainDatas.Instance.RobotGroupRoot.GetOperationName(op);
                // Operations without a robot path add no entry, so _paths can be shorter than the
                // operation list.
                if (list == null)
                {
                    continue;
                }

                var newPath = TransRobotPathToSiPath(op.theOperationData, list,name);
                _paths.Add(newPath);
            }
        }

        /// <summary>
        /// Undoes ShowSimulation: clears SimulationProgram, re-enables the UI and browser, hides
        /// the previewed robot path and re-enables the path editor's player. It then re-runs the
        /// selected browser node's Action.
        /// </summary>
        private void OnSimClose()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram = null;
            MainClass.EnableUI(true);
            UIItems.SetEnableByID("Addin_CamConvert_ID", "PopTargetOptimize", false);
            MainClass.Browser.Enabled = true;
            MainClass.Browser.HideSelectedProgramGroupRobotPath();
            var node = MainClass.Browser.GetSelectedNode() as TreeNodeCAM;
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.EnablePlayer(true);
            }
            if (node != null)
            {
                node.Action();
            }
        }
        private void _updateSimulation(object sender, EventArgs e)
        {
            if (Simulate == null)
            {
                return;
            }
            // Robot paths are recalculated first, so that UpdatePath builds the simulated paths
            // from the fresh results before the process bar counts are reset and RAPID is
            // exported.
            CAMConvertMainDatas.Instance.RobotGroupRoot.RecalculateFromSim(sender, e);
            UpdatePath();

            Simulate.QuickSimulator.Setpath(_paths);
            Simulate.NeedRecalculation = false;

            _ctrl.SetControl(_progroup.GetRobotTargets().Count, GetOperationCount());
            UIItems.ExportVCRapid();

        }

        private void PreviewCheckChanged(bool isChecked)
        {
            if (isChecked)
            {
                MainClass.Browser.ShowSelectedProgramGroupRobotPath();
            }
            else
            {
                MainClass.Browser.HideSelectedProgramGroupRobotPath();
            }
        }
        private void _updatePathEdit(int oprIndex, int nodeIndex)
        {
            // A trackbar move is forwarded only when the path editor is open, no operation is
            // flagged Recalculate, and both indices are non-negative.
            if (!CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                return;
            }

            foreach (var op in _progroup.Operationlist)
            {
                if (op.Recalculate)
                {
                    return;
                }
            }
            if (oprIndex >= 0 && nodeIndex >= 0)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.UpdateSelectedNode(oprIndex, nodeIndex);
            }
        }

        void OnSimRunOrPause(bool run)
        {
            // The path editor is disabled while the simulation runs and enabled again when it
            // pauses.
            CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Enabled = !run;
        }
        /// <summary>
        /// Updates the track bar.
        /// </summary>
        /// <param name="selectedTarget">The selected target.</param>
        public void UpdateTrackBar(RobotTarget selectedTarget)
        {

            // index counts trackbar positions across operations in order: one per node and two per
            // circular node. A Target1 match stops at the node's first position, and a Target2
            // match adds one. For example, a linear node, then a circular node, then the Target2
            // of the next node gives 1 + 2 + 1 = 4.
            int index = 0;
            bool isFound = false;
            for (int k = 0; k < GetOperationCount(); k++)
            {
                Operation op = _progroup.Operationlist[k];
                List<RobotInstructionNode> dataSource = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(op);
                foreach (var node in dataSource)
                {
                    if (node.Target1 == selectedTarget)
                    {
                        isFound = true;
                        break;
                    }
                    else if (node.Target2 == selectedTarget)
                    {
                        isFound = true;
                        ++index;
                        break;
                    }
                    else if (node.MotionType == MoveType.Circular)
                    {
                        index += 2;
                    }
                    else
                    {
                        index++;
                    }
                }
                if (isFound)
                {
                    break;
                }
            }
            // The trackbar is moved only when the target was found in one of the robot paths.
            if (_ctrl != null)
            {
                if (isFound)
                {
                    _ctrl.PathEditSelectHandler(index);
                }
            }
        }
    }
}
