namespace DRAVEVIO.Robotics.CAMConvert
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using DRAVEVIO.Robotics.AppFx;
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.Process.App;
    using DRAVEVIO.Robotics.Process.Machining;
    using DRAVEVIO.Robotics.Process.PathEdit;
    using DRAVEVIO.Robotics.Process.Simulation;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;

    /// <summary>
    /// The robot group node holding the program groups.
    /// </summary>
    [Serializable]
    public class RobotGroup : Investor, IPathEdit
    {
        /// <summary>
        /// The property of robot node
        /// </summary>
        public RobotProperty Property;

        /// <summary>
        ///  program list
        /// </summary>
        public List<ProgramGroup> Programlist;

        [NonSerialized]
        private RobotGroupData _rgData = new RobotGroupData();
        [NonSerialized]
        private PathConvertSettings _Settings;
        [NonSerialized]
        public PathEdit PathEdit = new PathEdit();

        [NonSerialized]
        private ProgramGroup _simulationprog;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotGroup"/> class.
        /// </summary>
        public RobotGroup()
        {
            this.Property = new RobotProperty();
            this.Programlist = new List<ProgramGroup>();
            this.Property.ExportConfig.Status = NodeStatus.None;
            this.Property.Files.Status = NodeStatus.Right;
            this.Property.TargetconfigSettings.Status = NodeStatus.Right;
            this.Property.TargetconfigSettings.Settings.Inherit = false;
            this.Property.RobotConfig.Status = NodeStatus.Right;
        }

        /// <summary>
        /// Gets or sets program group for simulation.
        /// </summary>
        /// <value> Program group for simulation. </value>
        public ProgramGroup SimulationProgram
        {
            get
            {
                return this._simulationprog;
            }

            set
            {
                this._simulationprog = value;
            }
        }

        /// <summary>
        /// Sets or gets path project data
        /// </summary>
        /// <value>
        ///     Returns the data structure.
        /// </value>
        public RobotGroupData RgData
        {
            get
            {
                return this._rgData;
            }

            set
            {
                this._rgData = value;
                // The list count drives the loop, so the new data needs at least as many
                // collections as there are programs, and each collection at least as many
                // operations.
                for (int i = 0; i < this.Programlist.Count; i++)
                {
                    ProgramGroup pg = this.Programlist[i];
                    // Reads RgData, which is the value just assigned, so it is the new data that
                    // gets bound.
                    pg.programdata = this.RgData.PathCollectionList[i];
                    for (int j = 0; j < pg.Operationlist.Count; j++)
                    {
                        pg.Operationlist[j].theOperationData = this.RgData.PathCollectionList[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Gets the program index of last.
        /// </summary>
        /// <value>
        /// The program index of last.
        /// </value>
        public int LastProgramIndex
        {
            get
            {
                // An empty list gives 0, so the first imported program is numbered 1.
                if (this.Programlist.Count == 0) return 0;
                ProgramGroup pg = this.Programlist.Last();
                // Program names are built as "Program N (file)..." in AddList, so the second
                // space-separated part is N. For "Program 3 (a.nc)" parts[1] is "3" and the result
                // is 3.
                string[] parts = pg.Name.Split(' ');
                int programIndex = 0;
                // A name that does not parse as a number there gives 0, and new programs then
                // restart at 1. A name with no space makes parts[1] throw.
                if (int.TryParse(parts[1], out programIndex)) return programIndex;
                return 0;

            }
        }

        /// <summary>
        /// Updates the ext axis settings.
        /// </summary>
        public void UpdateExtAxisSettings()
        {
            // Both values come from the robot-level convert settings, which are rebuilt first if
            // they are missing or the node is not Right.
            this.RgData.SetExtAxisSettings(this.GetConvertSettings()._targetConfigSettings.ExFlags, this.GetConvertSettings()._targetConfigSettings.ExAngle);
        }
        /// <summary>
        /// to esensure the ConvertSettings NULL
        /// </summary>
        public void EnsureEmptyConvertSettings()
        {
            this._Settings = null;
        }
        /// <summary>
        /// to get convert settings
        /// </summary>
        /// <returns></returns>
        public PathConvertSettings GetConvertSettings()
        {
            if (this._Settings == null || this.Property.Status != NodeStatus.Right)
            {
                this._Settings = new PathConvertSettings(
                    this.Property.TargetconfigSettings.Settings,
                    this.Property.RobotConfig.Robotconfig,
                    this.Property.RobotConfig.Robotconfig.BaseTooling);
                // The children are added in Programlist order, so a program added after the cache
                // was built does not appear until the cache is cleared or the status changes.
                foreach (ProgramGroup pg in this.Programlist)
                {
                    this._Settings._childs.Add(pg.GetConvertSettings());
                }
            }

            return this._Settings;
        }

        /// <summary>
        /// Restore the connection of protobuf deserialization.
        /// </summary>
        public void Restore()
        {
            this.Property.RobotConfig.Robotconfig.Restore();
            this.PathEdit = new PathEdit();
            this.SimulationProgram = null;
            foreach (ProgramGroup pg in this.Programlist)
            {
                pg.Parent = this;
                foreach (Operation op in pg.Operationlist)
                {
                    op.Parent = pg;
                }
            }
        }

        /// <summary>
        /// Ribbon menu "Convert" changed event
        /// </summary>
        /// <param name="sender">
        ///     Sender
        /// </param>
        /// <param name="e">
        ///     Event arguments.
        /// </param>
        public void UIEnvironment_ActiveRibbonTabChanged(object sender, EventArgs e)
        {
            this.PathEdit.UIEnvironment_ActiveRibbonTabChanged();
        }

        /// <summary>
        /// Shows the path editor.
        /// </summary>
        /// <param name="pg">The pg.</param>
        /// <param name="opr">The opr.</param>
        public void ShowPathEditor(ProgramGroup pg, Operation opr)
        {
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }

            if (pg == null)
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM);
                return;
            }
            else
            {
                if (!CAMConvertMainDatas.Instance.RobotGroupRoot.HasConvert(pg))
                {
                    MessageBox.Show(Resources.TXT_WARNING_NO_ROBOTPATH);
                    return;
                }
            }

            StationSetting config = pg.GetConvertSettings()._robotConfigSettings;

            int opsIndex = -1;
            if (opr != null)
            {
                opsIndex = pg.Operationlist.IndexOf(opr);
            }

            // Task, external axes, speeds and the delegate must be set before ShowTargetsView,
            // because the editor reads them when it opens.
            PathEdit.Task = Station.ActiveStation.ActiveTask;
            this.PathEdit.ExAxisList = config.ExAxisList;
            this.PathEdit.SpeedList = UICAMConverterSettings.Instance.Options.SpeedList;
            this.PathEdit.Delegate = this;
            this.PathEdit.IsPositionRelative = (UICAMConverterSettings.Instance.Options.PositionMethod == CCOptions.kFreehandMoveModeRelative);
            // Editing is only allowed when the program's simulation is not running.
            this.PathEdit.ShowTargetsView(pg.programdata.ProgName, opsIndex, pg.Sim.Simulate.State != SimulationState.Running);

            // While a program is bound to simulation, the editor's own player is turned off.
            if (this.SimulationProgram != null && this.SimulationProgram.Sim != null)
            {
                this.PathEdit.EnablePlayer(false);
            }
        }

        /// <summary>
        /// Updates the path editor.
        /// </summary>
        /// <param name="pgData">The pg data.</param>
        /// <param name="opData">The op data.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <param name="updateComboBox">if set to <c>true</c> [update combo box].</param>
        public void UpdatePathEditor(ProgramGroupData pgData, OperationData opData, bool force, bool updateComboBox)
        {
            int opIndex = pgData.OperationDataList.IndexOf(opData);
            this.PathEdit.Update(pgData.ProgName, opIndex, force, updateComboBox);
        }

        /// <summary>
        /// To recalculate operation
        /// </summary>
        /// <param name="operation">The name of operation.</param>
        public void Recalculate(Operation operation)
        {
            ConfigurationResult result = new ConfigurationResult();
            // The result is not used. The same call is made again on the next line.
            operation.GetConvertSettings();
            ConvertCalculator.RecalculateRobotPath(operation.GetRobotPath(), operation.GetConvertSettings(), ref result);
            if (!operation.Recalculate)
            {
                return;
            }

            // The path is Right only when every target got a configuration. For example, 40
            // targets with 39 configured marks it Wrong.
            if (result.HasConfig == result.Count)
            {
                operation.Robotpath.Status = NodeStatus.Right;
            }
            else
            {
                operation.Robotpath.Status = NodeStatus.Wrong;
            }

            if (this.PathEdit.Active)
            {
                this.PathEdit.Update();
            }
                
            // Clearing the flag last means an operation that is not flagged has already returned
            // at the guard above and keeps its status.
            operation.Recalculate = false;
        }

        /// <summary>
        /// Recalculate all operation
        /// </summary>
        /// <param name="programGroup">program group to recalculate</param>
        public void Recalculate(ProgramGroup programGroup)
        {
            // Unlike RecalculateOperation, this visits every operation, including ones that are
            // not flagged.
            foreach (Operation operation in programGroup.Operationlist)
            {
                this.Recalculate(operation);
            }
        }

        /// <summary>
        /// To recalculate operation
        /// </summary>
        /// <param name="group">Null Recalculate all operation
        /// No null Recalculate group operation</param>
        public void RecalculateOperation(ProgramGroup group)
        {
            if (group == null)
            {
                foreach (ProgramGroup pg in this.Programlist)
                {
                    foreach (Operation op in pg.Operationlist)
                    {
                        if (op.Recalculate)
                        {
                            this.Recalculate(op);
                        }
                    }
                }
            }
            else
            {
                foreach (Operation op in group.Operationlist)
                {
                    if (op.Recalculate)
                    {
                        this.Recalculate(op);
                    }
                }
            }
        }

        /// <summary>
        /// Recalculate after simulation configure changed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        public void RecalculateFromSim(object sender, EventArgs e)
        {
            // Nothing happens until a program is bound to simulation.
            if (this._simulationprog != null)
            {
                this.Recalculate(this._simulationprog);
            }
        }

        /// <summary>
        /// Updates the VC sim data.
        /// </summary>
        /// <param name="proGrp">The pro GRP.</param>
        public void UpdateVCSimData(ProgramGroup proGrp)
        {
            string speed;
            string speedValue;
            string zone;
            string zoneValue;

            RapidGenerator generator = UIItems.Instance.Generator;
            if (generator == null)
            {
                return;
            }

            // With no speed record, the name shown is either the default speed or the CNC wording,
            // and the value stays empty. With a record, the value lists its four fields in
            // brackets.
            if (generator._ExportSettings.exportUserDefinedAtts.Speed == null)
            {
                if (generator._ExportSettings.exportUserDefinedAtts.UseSpeed)
                {
                    speed = generator._ExportSettings.exportBaseAtts._strdefaultSpeed;
                }
                else
                {
                    speed = "Use CNC speed";
                }

                speedValue = string.Empty;
            }
            else
            {
                Speedinfo info = generator._ExportSettings.exportUserDefinedAtts.Speed;
                speed = info.Name;
                speedValue = string.Format("[ {0} {1} {2} {3} ]", info.TCP, info.Ori, info.Leax, info.Reax);
            }

            // The zone display follows the same rule: the plain zone name with an empty value, or
            // the record's name and its six fields.
            if (generator._ExportSettings.exportUserDefinedAtts.ZONE == null)
            {
                zone = generator._ExportSettings.exportUserDefinedAtts.Zone;
                zoneValue = string.Empty;
            }
            else
            {
                Zoneinfo info = generator._ExportSettings.exportUserDefinedAtts.ZONE;
                zone = info.Name;
                zoneValue = string.Format("[ {0} {1} {2} {3} {4} {5} ]", info.PathTcpPath, info.PathOrientation, info.PathExiAxis, info.Orientation, info.LinearAxis, info.RotatingAxis);
            }

            // A null argument updates every program that has a simulation progress bar. A given
            // program's Sim and ProcessBar are used as they are, without checks.
            if (proGrp == null)
            {
                foreach (ProgramGroup pg in this.Programlist)
                {
                    if (pg.Sim != null && pg.Sim.ProcessBar != null)
                    {
                        pg.Sim.ProcessBar.UpdateVCSimParam(speed, speedValue, zone, zoneValue);
                    }
                }
            }
            else
            {
                proGrp.Sim.ProcessBar.UpdateVCSimParam(speed, speedValue, zone, zoneValue);
            }
        }
        
        #region IPathEdit members

        /// <summary>
        /// Gets the operations list if the PathEditor requested information
        /// </summary>
        /// <returns> An operations list. </returns>
        List<string> IPathEdit.GetOperationNames()
        {
            // Names come from the program selected in the browser, not from this group's data, and
            // a null selection is not handled here.
            ProgramGroup pg = MainClass.Browser.GetCurrentProgramGroup();
            List<string> opsNames = new List<string>();
            foreach (Operation op in pg.Operationlist)
            {
                opsNames.Add(op.Name);
            }

            return opsNames;
        }

        /// <summary>
        /// Gets the current edit operation.
        /// </summary>
        /// <param name="operationId">The operation id.</param>
        /// <returns></returns>
        public Operation GetCurrentEditOperation(int operationId)
        {
            ProgramGroup pg = MainClass.Browser.GetCurrentProgramGroup();
            if (pg != null)
            {
                return pg.Operationlist[operationId];
            }

            return null;
        }

        /// <summary>
        /// Gets the operation info for the specified operation Id (index in operations list).
        /// </summary>
        /// <param name="operationId">
        ///     Corresponding to the specified operation.
        /// </param>
        /// <param name="name">
        ///     Corresponding operation name.
        /// </param>
        /// <param name="robotPath">
        ///     Corresponding operation's robot path.
        /// </param>
        /// <param name="task">
        ///     Corresponding operation's task.
        /// </param>
        /// <param name="workObj">
        ///     Corresponding operation's working object.
        /// </param>
        /// <param name="toolData">
        ///     Corresponding operation's tool data.
        /// </param>
        /// <param name="supportFlag">
        ///     Supported information flag.
        /// </param>
        /// <param name="locked">
        ///     Whether supported lock path or not.
        /// </param>
        void IPathEdit.GetOperationInfo(int operationId, out string name, out IEnumerable<RobotInstructionNode> robotPath, out RsTask task, out RsWorkObject workObj, out RsToolData toolData, out int supportFlag, ref bool locked)
        {
            Operation operation = this.GetCurrentEditOperation(operationId);
            name = operation.Name;
            robotPath = operation.GetRobotPath();
            PathConvertSettings opsSetting = operation.GetConvertSettings();
            task = opsSetting._robotConfigSettings.Robot.Task;
            workObj = opsSetting._robotConfigSettings.WorkObject;
            toolData = opsSetting._robotConfigSettings.BaseTooling;
            // Always 0, so no optional editing features are reported.
            supportFlag = 0x0;
            // A user-edited path is reported to the editor as locked.
            locked = operation.Robotpath.Status == NodeStatus.UserEdited;
            CCSelection.ActiveSelection.Targets = operation.GetRobotTargets();
            CCSelection.ActiveSelection.ActiveWobj = workObj;
            // Each handler is removed before it is added, so calling this more than once never
            // attaches the same handler twice.
            CCSelection.ActiveSelection.OnClear -= PathEdit.OnMouseClear;
            CCSelection.ActiveSelection.OnClear += PathEdit.OnMouseClear;
            CCSelection.ActiveSelection.OnSelect -= PathEdit.OnMouseSelect;
            CCSelection.ActiveSelection.OnSelect += PathEdit.OnMouseSelect;
        }

        /// <summary>
        /// Gets the tool info for the specified operation Id (index in operations list).
        /// </summary>
        /// <param name="operationId">
        ///     Corresponding to the specified operation.
        /// </param>
        /// <param name="toolPart">
        ///     Corresponding operation's tool part.
        /// </param>
        /// <param name="sideMachining">
        ///     Side machining flag.
        /// </param>
        /// <param name="hLimit">
        ///     H limitation value.
        /// </param>
        void IPathEdit.GetToolInfo(int operationId, out Part toolPart, out bool sideMachining, out double hLimit)
        {
            // No tool part and no side machining; the contact height can reach from the tool's tip
            // up to the flange, so its limit is the TCP's distance from the flange (metres).
            toolPart = null;
            sideMachining = false;
            hLimit = this.GetCurrentEditOperation(operationId).GetConvertSettings().ToolData.Frame.Matrix.Translation.Length();
        }
        
        /// <summary>
        /// Event handler which is called when the target selection is changed in the pathEdit's grid.
        /// </summary>
        /// <param name="targets">The selected target(s) list.</param>
        public void TargetSelectionChanged(List<RobotTarget> targets)
        {
            // Only a selection of one or two targets moves the track bar, and the first target
            // sets its position.
            if (targets.Count != 1 && targets.Count != 2)
            {
                return;
            }

            if (this._simulationprog == null)
            {
                return;
            }
            
            // Stops while any operation of the simulated program is waiting for recalculation,
            // because the simulation may not match the path yet.
            foreach (Operation op in this._simulationprog.Operationlist)
            {
                if (op.Recalculate)
                {
                    return;
                }
            }

            if (this._simulationprog != null && this._simulationprog.Sim != null)
            {
                this._simulationprog.Sim.UpdateTrackBar(targets[0]);
            }
        }

        /// <summary>
        /// Event handler which is called when targets are updated.
        /// </summary>
        /// <param name="operationId">Corresponding to the specified operation.</param>
        /// <param name="targets">Updated robot targets collection.</param>
        /// <param name="matrices">Updated target Matrix4 collection.</param>
        public void TargetsUpdated(int operationId, List<RobotTarget> targets, List<Matrix4> matrices)
        {
            Operation operation = this.GetCurrentEditOperation(operationId);

            // The first current target is passed as the reference for the update, so an operation
            // with no targets makes the [0] index throw.
            ConvertCalculator.UpdateRobotPath(operation.GetRobotTargets()[0], targets, matrices, operation.GetConvertSettings());

            this.UpdateAfterEdit(operation);
        }

        /// <summary>
        /// Event handler which is called when targets H values are updated.
        /// </summary>
        /// <param name="operationId"> Corresponding to the specified operation. </param>
        /// <param name="nodes"> The updated nodes list. </param>
        /// <param name="hValues"> The updated nodes h value collection. </param>
        /// <param name="toolAxisFixed"> The flag of whether tool axis fixed or not. </param>
        public void TargetsHValuesUpdated(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed)
        {
            List<Matrix4> matrices;
            this.TargetsConvertHValue(operationId, nodes, hValues, toolAxisFixed, out matrices);
            this.TargetsUpdated(operationId, PathEdit.GetRobotTargets(nodes), matrices);
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i].ToolContactHeight = hValues[i];
            }
        }

        /// <summary>
        /// Event handler which is called when a request to convert targets H values to Matrix4 collection.
        /// </summary>
        /// <param name="operationId"> Corresponding to the specified operation. </param>
        /// <param name="nodes"> The updated nodes list. </param>
        /// <param name="hValues"> The updated nodes h value collection. </param>
        /// <param name="toolAxisFixed"> The flag of whether tool axis fixed or not. </param>
        /// <param name="matrices"> The output H values converted Matrix4 collection. </param>
        public void TargetsConvertHValue(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed, out List<Matrix4> matrices)
        {
            // The contact point lies h (mm) up the tool from its tip, along the target's z axis.
            // Keeping it on the path point moves the target by the change of h against its z axis (the
            // tool axis), or against the tool path's own axis (the surface normal) when that is fixed.
            List<TargetInfo> toolPath = this.GetCurrentEditOperation(operationId).GetToolPath();
            matrices = new List<Matrix4>();
            for (int i = 0; i < nodes.Count; i++)
            {
                foreach (RobotTarget target in nodes[i].Targets)
                {
                    Vector3 axis = toolAxisFixed ? target.MatInActiveWobj.GetAxisVector(Axis.Z) : toolPath[target.TargetInfoIndex].Mat.GetAxisVector(Axis.Z);
                    Matrix4 mat = target.MatInActiveWobj;
                    mat.Translation = mat.Translation - axis * (hValues[i] - nodes[i].ToolContactHeight);
                    matrices.Add(mat);
                }
            }
        }

        /// <summary>
        /// Event handler which is called when targets tool rotation angles are updated.
        /// </summary>
        /// <param name="operationId"> Corresponding to the specified operation. </param>
        /// <param name="nodes"> The updated nodes list. </param>
        /// <param name="angles"> The updated nodes angle collection. </param>
        public void TargetsRotationUpdated(int operationId, List<RobotInstructionNode> nodes, double[] angles)
        {
            List<Matrix4> matrices;
            this.TargetsConvertContactAngle(operationId, nodes, angles, out matrices);
            this.TargetsUpdated(operationId, PathEdit.GetRobotTargets(nodes), matrices);
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i].ToolContactAngle = angles[i];
            }
        }

        /// <summary>
        /// Event handler which is called when a request to convert targets tool rotation angles to Matrix4 collection.
        /// </summary>
        /// <param name="operationId"> Corresponding to the specified operation. </param>
        /// <param name="nodes"> The updated nodes list. </param>
        /// <param name="angles"> The updated nodes angle collection. </param>
        /// <param name="matrices"> The output angles converted Matrix4 collection. </param>
        public void TargetsConvertContactAngle(int operationId, List<RobotInstructionNode> nodes, double[] angles, out List<Matrix4> matrices)
        {
            // The tool turns about its own axis (the target's z axis) by the change of the angle
            // (radians); the contact point on that axis stays where it is.
            matrices = new List<Matrix4>();
            for (int i = 0; i < nodes.Count; i++)
            {
                foreach (RobotTarget target in nodes[i].Targets)
                {
                    matrices.Add(target.MatInActiveWobj * new Matrix4(Vector3.ZeroVector, new Vector3(0, 0, angles[i] - nodes[i].ToolContactAngle)));
                }
            }
        }

        /// <summary>
        /// Move toolpart.
        /// </summary>
        /// <param name="toolPart"> The editing toolpart. </param>
        /// <param name="matInWobj0"> Moved UCF. </param>
        public void MoveToolPart(Part toolPart, Matrix4 matInWobj0)
        {
        }

        /// <summary>
        /// Event handler which is called when the new operation nodes are added.
        /// </summary>
        /// <param name="operationId">Corresponding to the specified operation.</param>
        /// <param name="index">The index of the node.</param>
        /// <param name="node">The new added robot instruction node.</param>
        public void TargetsAdded(int operationId, int index, RobotInstructionNode node)
        {
            Operation operation = this.GetCurrentEditOperation(operationId);
            List<RobotInstructionNode> curNodes = operation.GetRobotPath();
            // index is a position in the operation's robot path list, and it must be between 0 and
            // Count.
            curNodes.Insert(index, node);
            
            this.UpdateAfterEdit(operation);
        }

        /// <summary>
        /// Event handler which is called when the specific operation nodes are deleted.
        /// </summary>
        /// <param name="operationId">Corresponding to the specified operation.</param>
        /// <param name="nodes">Collection to be deleted robot instruction nodes.</param>
        public void TargetsDeleted(int operationId, List<RobotInstructionNode> nodes)
        {
            Operation operation = this.GetCurrentEditOperation(operationId);
            List<RobotInstructionNode> curNodes = operation.GetRobotPath();
            foreach (RobotInstructionNode node in nodes)
            {
                // Nodes are removed by reference. A node that is not in the path is skipped.
                curNodes.Remove(node);
            }
            
            this.UpdateAfterEdit(operation);
        }

        /// <summary>
        /// Update param after edit.
        /// </summary>
        /// <param name="operation">Operation to update.</param>
        private void UpdateAfterEdit(Operation operation)
        {
            operation.theOperationData.RobotPathPreviewOutofData = true;
            
            MainClass.Browser.UpdateOperationNode(operation, true);
            operation.Recalculate = true;
            operation.Parent.Sim.Simulate.NeedRecalculation = true;
            // An empty path becomes None. Otherwise the status changes only between Wrong and
            // Right, so UserEdited and OutOfTime are left as they are.
            if (operation.GetRobotPath().Count > 0)
            {
                bool solved = true;
                // This counts as solved only when every target solved, and it stops at the first
                // one that did not.
                foreach (RobotTarget target in operation.theOperationData.RobotTargets)
                {
                    if (!target.IsSolved)
                    {
                        solved = false;
                        break;
                    }
                }
                
                if (operation.Robotpath.Status == NodeStatus.Wrong)
                {
                    if (solved)
                    {
                        operation.Robotpath.Status = NodeStatus.Right;
                    }
                }
                else if (operation.Robotpath.Status == NodeStatus.Right)
                {
                    if (!solved)
                    {
                        operation.Robotpath.Status = NodeStatus.Wrong;
                    }
                }
            }
            else
            {
                operation.Robotpath.Status = NodeStatus.None;
            }
        }
        #endregion

        /// <summary>
        /// Shows the robot files.
        /// </summary>
        public void ShowFiles()
        {
            FrmRobotfiles frm = new FrmRobotfiles();
            frm.ShowDialog();
        }

        /// <summary>
        /// Shows the station setting.
        /// </summary>
        public void ShowStation()
        {
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }

            FrmEditStation station = new FrmEditStation();
            station.UpdateControls(this.GetConvertSettings());
            station.ShowDialog();
        }

        /// <summary>
        /// the setting of robotpath is out of date.
        /// </summary>
        public void RobotpathOut()
        {            
            foreach (ProgramGroup pg in this.Programlist)
            {
                foreach (Operation op in pg.Operationlist)
                {
                    // Paths the user edited and paths not converted yet keep their status. Every
                    // other path becomes OutOfTime.
                    if (op.Robotpath.Status != NodeStatus.UserEdited && op.Robotpath.Status != NodeStatus.None)
                    {
                        op.Robotpath.Status = NodeStatus.OutOfTime;
                    }
                }
            }
        }

        /// <summary>
        /// to set convert setting is out of time
        /// </summary>
        public void ConvertSettingOut()
        {
            this.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
            foreach (ProgramGroup pg in this.Programlist)
            {
                // Program and operation settings marked Inherit keep their status. An inheriting
                // program's operations are not visited at all.
                if (pg.Property.TargetconfigSettings.Status != NodeStatus.Inherit)
                {
                    pg.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
                    foreach (Operation op in pg.Operationlist)
                    {
                        if (op.Property.TargetconfigSettings.Status != NodeStatus.Inherit)
                        {
                            op.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To update extaxis
        /// </summary>
        /// <param name="exAxisLsit">
        ///  exaxis list.
        /// </param>
        public void UpdateExtAxisData(RsMechanicalUnit[] exAxisLsit)
        {
            // Pushes the axes to the robot, each program and each operation, then refreshes the
            // robot-level external axis settings. That refresh reads convert settings, which may
            // be cached.
            this.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisLsit);
            for (int i = 0; i < this.Programlist.Count; i++)
            {
                // program group
                ProgramGroup pg = this.Programlist[i];
                pg.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisLsit);
                for (int j = 0; j < pg.Operationlist.Count; j++)
                {
                    // operation
                    Operation op = pg.Operationlist[j];
                    op.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisLsit);
                }
            }

            this.UpdateExtAxisSettings();
        }

        /// <summary>
        /// Shows the export setting.
        /// </summary>
        public void ShowExportSetting()
        {
            ExportEntity.ShowSettingFrm(UIItems.Instance.Generator);
        }

        /// <summary>
        /// Shows the export.
        /// </summary>
        public void ShowExport()
        {
            // update recalculate data
            this.RecalculateOperation(null);
            ExportEntity.Export(this.GetConvertSettings());
        }

        /// <summary>
        /// Gets the tool path.
        /// </summary>
        /// <returns>  </returns>
        public List<TargetInfo> GetToolPath()
        {
            return this._rgData.ToolPath;
        }

        /// <summary>
        /// Gets the program groups' tool path.
        /// </summary>
        /// <param name="progroup"> program group </param>
        /// <returns>    </returns>
        public List<TargetInfo> GetToolPath(ProgramGroup progroup)
        {
            return progroup.GetToolPath();
        }

        /// <summary>
        /// Gets the operationss' tool path.
        /// </summary>
        /// <param name="operation"> </param>
        /// <returns> operation  </returns>
        public List<TargetInfo> GetToolPath(Operation operation)
        {
            return operation != null ? operation.GetToolPath() : null;
        }

        /// <summary>
        /// Gets the operation count.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        /// <returns> operation count  </returns>
        public int GetOperationCount(ProgramGroup proggroup)
        {
            return proggroup != null ? proggroup.Operationlist.Count : 0;
        }

        /// <summary>
        /// Gets the robot path.
        /// </summary>
        /// <returns> robot path  </returns>
        public List<RobotInstructionNode> GetRobotPath()
        {
            return this._rgData.RobotPath;
        }

        /// <summary>
        /// Gets the robot path.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        /// <returns> programgroup robot path  </returns>
        public List<RobotInstructionNode> GetRobotPath(ProgramGroup proggroup)
        {
            return proggroup != null ? proggroup.GetRobotPath() : null;
        }

        /// <summary>
        /// Gets the robot path.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns> operation robot path </returns>
        public List<RobotInstructionNode> GetRobotPath(Operation operation)
        {
            return operation != null ? operation.GetRobotPath() : null;
        }

        /// <summary>
        /// Gets the name of the operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns> operation name  </returns>
        public string GetOperationName(Operation operation)
        {
            return operation != null ? operation.Name : "";
        }

        /// <summary>
        /// Gets the name of the tooling.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        /// <returns>tooling name </returns>
        public string GetToolingName(ProgramGroup proggroup)
        {
            return proggroup != null ? proggroup.GetToolingName() : string.Empty;
        }

        /// <summary>
        /// Gets the tooldata.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        /// <returns> tooldata  </returns>
        public RsToolData GetRsToolData(ProgramGroup proggroup)
        {
            return proggroup != null ? proggroup.GetRsToolData() : null;
        }

        /// <summary>
        /// Checks the using data of tool.
        /// </summary>
        /// <param name="tooldataname">The tooldataname.</param>
        /// <returns></returns>
        public bool CheckRsTooldataUsing(string tooldataname)
        {
            foreach (ProgramGroup pg in this.Programlist)
            {
                // Logs each program's tool name while searching.
                Logger.AddMessage(string.Format("{0}: {1}", pg.Name, pg.GetRsToolData().Name));

                // Returns true at the first program whose tool has this name.
                if (pg.GetRsToolData().Name == tooldataname)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// To do somthing after delete a tool in auto tool setting.
        /// </summary>
        /// <param name="toolDataName">to be deleted tool name</param>
        public void DidDeleteCutter(string toolDataName)
        {
            ToolSetup ts = CAMConvertMainDatas.Instance.ToolSetup;
            StationSetting config = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings;
            // If the deleted tool is the base tool, it is replaced with the first tool data found
            // in the active task. With none left, this throws.
            if (config.BaseTooling.Name == toolDataName)
            {
                RsTask task = Station.ActiveStation.ActiveTask;
                RsDataDeclaration[] dataDeclarations = task.FindDataDeclarationsByType(typeof(RsToolData));
                if (dataDeclarations.Length > 0)
                {
                    RsToolData tooldata = dataDeclarations[0] as RsToolData;
                    config.BaseTooling = tooldata;
                    task.ActiveTool = config.BaseTooling;
                }
                else
                {
                    throw new Exception("no tooldata in station");
                }
            }

            // Every mapping that pointed at the deleted tool is moved to the base tool, which is
            // the replacement if one was picked above.
            foreach (ToolMapping toolmapper in ts.ToolMappingList)
            {
                if (toolmapper.ToolDataName == toolDataName)
                {
                    toolmapper.ToolData = config.BaseTooling;
                }
            }

            ts.UpdateRobotGroup();
        }

        /// <summary>
        /// Shows the target configure dialog.
        /// </summary>
        public void ShowTargetConfigSettings()
        {
            ConvertOptimize.ShowTargetConfig(
                Resources.TREENODE_PROP_TARGET,
                this.Property.TargetconfigSettings.Settings,
                null,
                false,
                savehandle,
                PathGroupType.RobotGroup,
                this);
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        /// <param name="config">The config.</param>
        private void savehandle(ref TargetConfigSetting config)
        {
            // Clears the cache so that the new robot settings take effect on the next
            // GetConvertSettings.
            this.EnsureEmptyConvertSettings();
            this.Property.TargetconfigSettings.Status = NodeStatus.Right;

            // The first-target reference points at the first operation of the first program, in
            // the form "Program/Operation/first target".
            if (this.Programlist.Count > 0 && this.Programlist[0].Operationlist.Count > 0)
            {
                this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = this.Programlist[0].Name + '/' + this.Programlist[0].Operationlist[0].Name + '/' + Resources.FIRST_TARGET_NAME;
            }

            foreach (ProgramGroup pg in this.Programlist)
            {
                // Only inheriting programs, and their inheriting operations, get a copy of the
                // robot settings. Inheriting operations under a non-inheriting program are left
                // unchanged.
                if (pg.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
                {
                    pg.EnsureEmptyConvertSettings();
                    pg.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                    pg.Property.TargetconfigSettings.Settings.Inherit = true;
                    foreach (Operation op in pg.Operationlist)
                    {
                        if (op.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
                        {
                            op.EnsureEmptyConvertSettings();
                            op.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                            op.Property.TargetconfigSettings.Settings.Inherit = true;
                            // Paths of operations that took the new settings go OutOfTime unless
                            // they were user-edited or never converted.
                            if (op.Robotpath.Status != NodeStatus.UserEdited && op.Robotpath.Status != NodeStatus.None)
                            {
                                op.Robotpath.Status = NodeStatus.OutOfTime;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the program group target configure dialog.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        public void ShowTargetConfigSettings(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                proggroup.ShowTargetConfigSettings();
            }
        }

        /// <summary>
        /// Shows the operations' target configure dialog.
        /// </summary>
        /// <param name="operation"> The operation. </param>
        public void ShowTargetConfigSettings(Operation operation)
        {
            if (operation != null)
            {
                operation.ShowTargetConfigSettings();
            }
        }

        /// <summary>
        /// Program group simulation
        /// </summary>
        /// <param name="proggroup">Program to be simulated</param>
        public void Simulation(ProgramGroup proggroup)
        {
            // Flagged operations are recalculated before simulating. A null program recalculates
            // everything and then does not simulate.
            this.RecalculateOperation(proggroup);
            if (proggroup != null)
            {
                proggroup.Simulation();
            }
        }

        /// <summary>
        /// Shows the edit station dialog.
        /// </summary>
        public void ShowEditCSFrm()
        {
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }

            DRAVEVIO.Robotics.Process.Simulation.FrmEditCS frm = new DRAVEVIO.Robotics.Process.Simulation.FrmEditCS();
            frm.Tolerance = UICAMConverterSettings.Instance.Options.SimTolerance;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                double sim = frm.Tolerance;
                // Joints are recalculated only when the tolerance really changed. The new value is
                // stored both in the options and in the calculator before the loop uses it.
                if (UICAMConverterSettings.Instance.Options.SimTolerance != sim)
                {
                    UICAMConverterSettings.Instance.Options.SimTolerance = sim;
                    ConvertCalculator.SimTolerance = sim;
                    foreach (ProgramGroup pg in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
                    {
                        foreach (Operation op in pg.Operationlist)
                        {
                            ConvertCalculator.RecalculateSimJoints(op.GetRobotPath(), op.GetConvertSettings());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To interpolation path
        /// </summary>
        /// <param name="proggroup">program group</param>
        public void ReinterpolationPath(ProgramGroup proggroup)
        {
            // Only the given program's data is loaded into the reinterpolation window. A null
            // program throws here.
            UCReinterpolation.ResetPath(new List<ProgramGroupData>() { proggroup.programdata });
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add("PopReinterpolation", Resources.BTN_REINTERPOLATION_CAP, (new UCReinterpolation()), DockStyle.Right, "Addin_CamConvert_ID");
        }

        /// <summary>
        /// show target optimize dialog
        /// </summary>
        /// <param name="proggroup">NULL: all items in programGroup
        /// programgroup: given program</param>
        public void OptimizeTargets(ProgramGroup proggroup)
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                MessageBox.Show("The robot group is empty!");
                return;
            }

            // A null program means all programs are optimized.
            UCTargetOptimize.ProgramGroup = proggroup;
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add("PopTargetOptimize", Resources.BTN_TARGETOPTIMIZE_CAP, (new UCTargetOptimize()), DockStyle.Right, "Addin_CamConvert_ID");
        }

        /// <summary>
        /// delete programgroup
        /// </summary>
        /// <param name="proggroup"></param>
        public void DeleteCurrent_Program(ProgramGroup proggroup)
        {
            // Matched by reference. A program that is not in the list is ignored.
            ProgramGroup tobeDelete = null;
            foreach (ProgramGroup tempprogramgroup in this.Programlist)
            {
                if (tempprogramgroup == proggroup)
                {
                    tobeDelete = tempprogramgroup;
                    break;
                }
            }

            if (tobeDelete == null) return;

            this.Programlist.Remove(tobeDelete);
        }

        /// <summary>
        /// start to convert
        /// </summary>
        public void Convert()
        {
            if (this.Programlist.Count == 0)
            {
                MessageBox.Show(Resources.TXT_WARNING_NO_PROGRAM);
                return;
            }
            
            List<ProgramGroup> converts = new List<ProgramGroup>();
            // Only programs whose robot path check fails are converted.
            foreach (ProgramGroup pgroup in this.Programlist)
            {
                if (!pgroup.CheckRobotPath())
                {
                    converts.Add(pgroup);
                }
            }

            if (0 == converts.Count)
            {
                MessageBox.Show(Resources.TXT_WARNING_ALL_PATH_READY);
                return;
            }

            if (!UIItems.checksettings(converts))
            {
                return;
            }

            // The simulation of each program to be converted is cleared before the convert dialog
            // opens.
            foreach (ProgramGroup pgroup in converts)
            {
                pgroup.SimulationClear();
            }

            ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, converts);
        }

        /// <summary>
        /// Determines whether the specified ProgramGroup has convert.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        /// <returns>
        ///     <c>true</c> if the specified ProgramGroup has convert; otherwise, <c>false</c>.
        /// </returns>
        public bool HasConvert(ProgramGroup proggroup)
        {
            return proggroup != null && proggroup.HasConvert();
        }

        /// <summary>
        /// Convert the specified ProgramGroup.
        /// </summary>
        /// <param name="proggroup">The proggroup.</param>
        public void Convert(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                proggroup.Convert();
            }
        }

        /// <summary>
        /// the user control's close button's cl`ick function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolSetup_CloseEvent(object sender, EventArgs e)
        {
            string strID = string.Empty;
            if (sender is Button)
            {
                Button btn = sender as Button;
                UCToolSetupOnly toolUC = btn.Parent as UCToolSetupOnly;
                if (toolUC != null)
                {
                    strID = toolUC.strID;
                    // Detaches the handler so that the closed control no longer calls back.
                    toolUC.CloseEvent -= new EventHandler(this.ToolSetup_CloseEvent);
                }
            }

            if (strID != string.Empty)
            {
                ToolWindowManager.Hide(strID);
            }
        }

        /// <summary>
        /// show toolsetup form
        /// </summary>
        /// <param name="cmd"></param>
        public void ShowToolSetup(DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton cmd)
        {
            // Any existing window with the same command id is removed before a new one is added,
            // so there is only ever one.
            ToolWindow tw = ToolWindowManager.SearchToolWindow(cmd.Id);
            if (tw != null)
            {
                ToolWindowManager.Remove(tw);
            }

            UCToolSetupOnly ucTool = new UCToolSetupOnly(cmd.Id);
            ucTool.CloseEvent += new EventHandler(ToolSetup_CloseEvent);
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add(cmd.Id, cmd.Caption, ucTool, DockStyle.Right, "Addin_CamConvert_ID");
        }

        /// <summary>
        /// Add new rgdata
        /// </summary>
        /// <param name="paths"> </param>
        public void AddList(RobotGroupData paths)
        {
            // Null or empty data is ignored, and no programs are created.
            if (paths == null || paths.PathCount == 0)
            {
                return;
            }

            // The first-target reference uses fixed names here, and it is set before programs are
            // created so that inheriting programs copy it.
            this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = "ProgramGroup1" + '/' + "Operation1" + '/' + Resources.FIRST_TARGET_NAME;
            this._rgData.AddRange(paths.PathCollectionList);
            // The export node is Wrong when the robot root has no tool path after the new data is
            // added, and Right when it has one.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath() == null || CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath().Count == 0)
            {
                this.Property.ExportConfig.Status = NodeStatus.Wrong;
            }
            else
            {
                this.Property.ExportConfig.Status = NodeStatus.Right;
            }

            // New programs are numbered after the last existing one. For example, if the last
            // program is "Program 3 ...", two imports become Program 4 and Program 5.
            int startIndex = this.LastProgramIndex;

            string programNameSurfix = "";
            if (this.Programlist.Count == 0)
            {
                programNameSurfix = "";
            }
            else
            {
                // Matches existing names ending in the first imported file name plus ")", with an
                // optional "_n". The suffix is one more than the highest n found, and a name with
                // no "_n" counts as 0. For "Program 1 (a.nc)" and "Program 2 (a.nc)_1", the new
                // programs get "_2".
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(paths.PathCollectionList[0].FileName) + "\\)(_(?<value>\\d+))?$", System.Text.RegularExpressions.RegexOptions.Compiled);

                int MaxNum1 = -1;
                foreach (ProgramGroup pg in Programlist)
                {
                    System.Text.RegularExpressions.MatchCollection matches = regex.Matches(pg.Name);

                    if (matches.Count == 1)
                    {
                        int currentNum = 0;
                        System.Text.RegularExpressions.Group group = matches[0].Groups["value"];
                        if (group != null)
                        {
                            if (group.Value.Length > 0)
                            {
                                currentNum = int.Parse(group.Value);
                            }
                        }

                        if (MaxNum1 < currentNum)
                        {
                            MaxNum1 = currentNum;
                        }
                    }
                }

                if (MaxNum1 == -1)
                {
                    programNameSurfix = "";
                }
                else
                {
                    programNameSurfix = "_" + (MaxNum1 + 1).ToString();
                }
            }

            for (int i = 0; i < paths.PathCollectionList.Count; i++)
            {
                ProgramGroup pg = new ProgramGroup(this, i + startIndex);
                pg.Name = "Program " + (i + startIndex + 1).ToString() + " (" + paths.PathCollectionList[i].FileName + ")" + programNameSurfix;
                pg.Property.Tooling.Name = paths.PathCollectionList[i].CutterTag;
                pg.Property.RobotConfig = this.Property.RobotConfig;
                if (pg.Property.TargetconfigSettings.Settings.Inherit)
                {
                    // FirstMatInfo is copied from the parent and then replaced by the clone on the
                    // next line, so the clone's value is the one kept.
                    pg.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = pg.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                    pg.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                    pg.Property.TargetconfigSettings.Settings.Inherit = true;
                }
                else if (pg.Operationlist.Count > 0)
                {
                    pg.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = pg.Name + '/' + pg.Operationlist[0].Name + '/' + Resources.FIRST_TARGET_NAME;
                }

                // The data objects are shared by reference with _rgData.
                pg.programdata = paths.PathCollectionList[i];
                for (int j = 0; j < paths.PathCollectionList[i].Count; j++)
                {
                    Operation op = new Operation(pg);
                    op.Property.RobotConfig = this.Property.RobotConfig;
                    op.Name = "Operation " + (j + 1).ToString();
                    if (op.Property.TargetconfigSettings.Settings.Inherit)
                    {
                        op.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = op.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                        op.Property.TargetconfigSettings.Settings = pg.Property.TargetconfigSettings.Settings.Clone();
                        op.Property.TargetconfigSettings.Settings.Inherit = true;
                    }
                    else
                    {
                        op.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = op.Parent.Name + '/' + op.Name + '/' + Resources.FIRST_TARGET_NAME;
                    }

                    op.theOperationData = paths.PathCollectionList[i].OperationDataList[j];
                    // The operation data takes the operation's name, so both keep the same
                    // "Operation n" name.
                    op.theOperationData.OperationName = op.Name;
                    pg.AddOperation(op);
                }

                this.Programlist.Add(pg);
            }
        }

        /// <summary>
        /// Reset all data after tool setting
        /// </summary>
        public void Reset()
        {
            this._rgData.Reset();
            this.Programlist.Clear();
            UIItems.Instance.Generator.ZoneList = new List<Zoneinfo>();
            UIItems.Instance.Generator.AddCustomizedZone();
            this.Property.ExportConfig.Rapid = null;
            this.Property.ExportConfig.Status = NodeStatus.None;
            UIItems.Instance.Config = null;
            this.Property.TargetconfigSettings.Settings = UIItems.Instance.Config;
            this.Property.TargetconfigSettings.Status = NodeStatus.Right;
        }
    }
}
