/*
 * Builds and maintains a three-level hierarchy of machining path data. A RobotGroupData holds
 * program groups, each program group holds operations, and each operation holds a tool path of
 * TargetInfo points plus a robot path of instruction nodes. RobotGroupData is filled step by step:
 * ChangeProgramGroupAndOperation reads path attributes and opens new program groups or operations,
 * and AddTargetInfo appends each point to the last operation of the last program group. When
 * merging is enabled, a trailing operation with fewer than MinPointCount points is folded into the
 * operation before it. External axis flags and angles are copied from each level down to the
 * levels it creates or updates, and each level's flattened ToolPath and RobotPath are rebuilt from
 * the level below on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ProtoBuf;
using System.IO;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// OperationData: operation targetInfos and corresponding robot targets
    /// </summary>
    [Serializable]
    [ProtoContract(SkipConstructor = true)]
    public class OperationData
    {
        /// <summary>
        /// Since 5.5.1017.956
        /// </summary>
        public RsWorkObject WorkObject { get; set; }

        /// <summary>
        /// Since 5.6.487.344, replace "MoveInstructionData toolData"
        /// </summary>
        public RsToolData ToolData { get; set; }
        /// <summary>
        /// OperationData name
        /// </summary>
        [ProtoMember(1)]
        public string Name { get; set; }
        /// <summary>
        /// OperationData's tool path
        /// </summary>
        [ProtoMember(2)]
        public List<TargetInfo> ToolPath { get; set; }

        /// <summary>
        /// generated robtargets by path
        /// </summary>
        [ProtoMember(3)]
        public List<RobotInstructionNode> RobotPath { get; set; }

        /// <summary>
        /// external axis angles
        /// </summary>
        [ProtoMember(4)]
        public List<double> ExAngles { get; set; }
        /// <summary>
        /// external axis flags
        /// </summary>
        [ProtoMember(5)]
        public List<bool> ExFlags { get; set; }
        /// <summary>
        /// whether the robot targets in RobotPath include flange pose or not. 
        /// If process app is too fresh to watch outputData, set this property to be true.
        /// It is in use for generation path with IsoCreatorGenerator which displays generated robtargets and path. 
        /// Default value is true.
        /// Since 5.5.1017.956, replace "IsRobotPathFlange" with "RobotPathPreviewOutofData"
        /// </summary>
        public bool RobotPathPreviewOutofData { get; set; }

        /// <summary>
        /// operation name
        /// </summary>
        [ProtoMember(7)]
        public string OperationName { get; set; }

        /// <summary>
        /// need to refresh toolpath
        /// </summary>
        [ProtoMember(8)]
        public bool NeedRecalculate { get; set; }

        /// <summary>
        /// in case of Fanuc, there will be "G65 P9810 START_NAME" 
        /// </summary>
        [ProtoMember(9)]
        public string StartEventName { get; set; }

        /// <summary>
        /// in case of Fanuc, there will be "G65 P9810 END_NAME" 
        /// </summary>
        [ProtoMember(10)]
        public string EndEventName { get; set; }


        /// <summary>
        /// for export file
        /// </summary>
        [ProtoMember(11)]
        public string ExportName { get; set; }

        /// <summary>
        /// Serialization hook that runs before writing and currently does nothing.
        /// </summary>
        [ProtoBeforeSerialization]
        public void ProtoBeforeSerialization()
        {
        }

        /// <summary>
        /// The contract skips the constructor, so lists absent from the stream would stay null;
        /// this restores the constructor's defaults of empty paths, six zero angles and six false
        /// flags. Non-member properties such as RobotPathPreviewOutofData, WorkObject and ToolData
        /// are not restored here and keep their type defaults.
        /// </summary>
        [ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            if (ToolPath == null)
            {
                ToolPath = new List<TargetInfo>();
            }
            if (RobotPath == null)
            {
                RobotPath = new List<RobotInstructionNode>();
            }
            if (ExAngles == null)
            {
                // Six entries, the same length the parameterless constructors use.
                ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            }
            if (ExFlags == null)
            {
                ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
            }
        }

        /// <summary>
        /// group constructor
        /// </summary>
        public OperationData()
        {
            ToolPath = new List<TargetInfo>();
            RobotPath = new List<RobotInstructionNode>();
            RobotPathPreviewOutofData = true;
            ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
        }
        /// <summary>
        /// operation constructor
        /// </summary>
        /// <param name="name"></param>
        public OperationData(string name)
        {
            Name = name;
            ToolPath = new List<TargetInfo>();
            RobotPath = new List<RobotInstructionNode>();
            RobotPathPreviewOutofData = true;
            ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
        }
        /// <summary>
        /// Set external axis settings with group 's settings
        /// </summary>
        /// <param name="exFlags"></param>
        /// <param name="exAngles"></param>
        public void SetExtAxisSettings(bool[] exFlags, double[] exAngles)
        {
            // ToList makes new lists, so later edits to the caller's arrays do not reach this
            // operation; null arrays make ToList throw.
            this.ExAngles = exAngles.ToList();
            this.ExFlags = exFlags.ToList();
        }
        /// <summary>
        /// operation constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="flags"></param>
        /// <param name="extAxisAngles"></param>
        public OperationData(string name, bool[] flags, double[] extAxisAngles)
        {
            Name = name;
            ToolPath = new List<TargetInfo>();
            RobotPath = new List<RobotInstructionNode>();
            RobotPathPreviewOutofData = true;
            // Lengths are taken as given, so these lists may hold more or fewer than six entries.
            ExAngles = extAxisAngles.ToList();
            ExFlags = flags.ToList();
        }
        /// <summary>
        /// Replaces one target of the node at index with a pose given in wobj0 and re-solves its
        /// configuration. bTarget1 true selects Target1; false selects Target2, which is only
        /// accepted for circular moves. An empty path or an out-of-range index returns without any
        /// change.
        /// </summary>
        public void UpdateFrMatWojb0(int index, bool bTarget1, Matrix4 matInWobj0, PathConvertSettings settings)
        {
            if (RobotPath.Count == 0)
            {
                return;
            }
            if (index < 0)
            {
                return;
            }
            if (index >= RobotPath.Count)
            {
                return;
            }
            // Example: with bTarget1 false and a linear node at index 2, the call returns here and
            // Target2 is never touched.
            if (!bTarget1 && RobotPath[index].MotionType != MoveType.Circular)
            {
                return;
            }
            try
            {
                // The solver must be prepared with robot, tool, wobj0, external axes and
                // configuration before any CalculateTarget call.
                TargetConfiguration tc = new TargetConfiguration();
                tc.PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData, settings._robotConfigSettings.Wobj0, settings._robotConfigSettings.ExAxisList, settings._targetConfigSettings.Config.config);
                if (bTarget1)
                {
                    // The pose is updated first so that CalculateTarget solves the new pose rather
                    // than the old one.
                    RobotPath[index].Target1.UpdateMatInActiveWobj(matInWobj0, settings);
                    tc.CalculateTarget(RobotPath[index].Target1);
                }
                else
                {
                    RobotPath[index].Target2.UpdateMatInActiveWobj(matInWobj0, settings);
                    tc.CalculateTarget(RobotPath[index].Target2);
                }
            }
            catch (Exception)
            {
                // Any failure in the update or the solve is only logged, so the caller gets no
                // exception and the target may be left half-updated.
                Logger.AddMessage("UpdateFrMatWojb0 fails.");
            }
        }
        #region IPathCollection

        /// <summary>
        /// Static, so one threshold applies to every operation; RobotGroupData compares the last
        /// operation's point count with it when deciding whether to open or merge operations.
        /// </summary>
        private static int _minPointCount = 100;
        public static int MinPointCount
        {
            get { return _minPointCount; }
            set { _minPointCount = value; }
        }
        /// <summary>
        /// Static switch shared by all instances; when false, every operation change opens a new
        /// operation and no merge happens.
        /// </summary>
        private static bool _mergeOperationEnabled = true;
        public static bool MergeOperationEnabled
        {
            get { return _mergeOperationEnabled; }
            set { _mergeOperationEnabled = value; }
        }

        /// <summary>
        /// get targets
        /// </summary>
        public List<RobotTarget> RobotTargets
        {
            get
            {
                // Builds a new flat list on each read, Target1 then Target2 for each node,
                // skipping nulls. Example: a linear node with only Target1 and a circular node
                // with both targets give three targets.
                List<RobotTarget> targets = new List<RobotTarget>();
                foreach (var item in RobotPath)
                {
                    if (item.Target1 != null)
                    {
                        targets.Add(item.Target1);
                    }
                    if (item.Target2 != null)
                    {
                        targets.Add(item.Target2);
                    }
                }

                return targets;
            }
        }
        /// <summary>
        /// target reachability
        /// </summary>
        public double Reachablity
        {
            get
            {
                // Stays -1 when there are no targets, so callers can tell an empty path from a
                // fully unreachable one.
                double reachability = -1;

                List<RobotTarget> targets = RobotTargets;
                if (targets.Count != 0)
                {
                    int nSolved = targets.Count(t => t.IsSolved);
                    // When this global option is on and the first target's error is
                    // LargeJointChange, that target counts as solved. Example: 10 targets, 7
                    // solved, first flagged gives 8/10 = 0.8.
                    if (RobotTarget.ConsiderLargeJointChangeAsUnreachability && targets[0].ErrorType == MotionErrorType.LargeJointChange)
                    {
                        nSolved++;
                    }
                    reachability = (double)nSolved / (double)targets.Count;
                }
                return reachability;
            }
        }
        #endregion
    }


    /// <summary>
    /// Cutter info 
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    public class ProgramGroupData
    {
        /// <summary>
        /// Backing field for ToolData; it is not a protobuf member, so it is not persisted.
        /// </summary>
        private RsToolData _toolData;
        #region Fields
        /// <summary>
        /// cutter tag
        /// </summary>
        [ProtoMember(1)]
        public string CutterTag { get; set; }
        /// <summary>
        /// for export file: path group name
        /// </summary>
        [ProtoMember(2)]
        public string FileName { get; set; }
        /// <summary>
        /// for export file: zero shift
        /// </summary>
        [ProtoMember(3)]
        public string ZeroShift { get; set; }
        /// <summary>
        /// for export file: fanuc 3_2 plane
        /// </summary>
        [ProtoMember(4)]
        public bool Fanuc3_2 { get; set; }
        
        /// <summary>
        /// Operations in order; RobotGroupData always appends new points to the last entry.
        /// </summary>
        [ProtoMember(5)]
        public List<OperationData> OperationDataList { get; set; }
        /// <summary>
        /// External axis
        /// </summary>
        [ProtoMember(6)]
        public List<double> ExAngles { get; set; }
        /// <summary>
        /// Flags paired by position with ExAngles.
        /// </summary>
        [ProtoMember(7)]
        public List<bool> ExFlags { get; set; }
        /// <summary>
        /// Since 5.5.1017.956
        /// </summary>
        [ProtoMember(9)]
        public string ProgName { get;  set; }
        #endregion

        #region memeber functions
        /// <summary>
        /// Same null-repair as OperationData's hook, because the constructor is skipped on
        /// deserialization.
        /// </summary>
        [ProtoAfterDeserialization]
         public void ProtoAfterDeserialization()
        {
            if (OperationDataList == null)
            {
                OperationDataList = new List<OperationData>();
            }
            if (ExAngles == null)
            {
                ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            }
            if (ExFlags == null)
            {
                ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
            }
        }
        /// <summary>
        /// Since 5.6.655.461
        /// </summary>
        public void ProgramGroupDataDelete()
        {
            // Empties the paths and axis lists of every operation but keeps the operations
            // themselves in the list; the cleared axis lists become empty rather than six
            // defaults.
            foreach (OperationData operation in this.OperationDataList)
            {
                operation.ToolPath.Clear();
                operation.RobotPath.Clear();
                operation.ExAngles.Clear();
                operation.ExFlags.Clear();
            }
            this.ExAngles.Clear();
            this.ExFlags.Clear();
        }

        /// <summary>
        /// Default group with cutter tag "T0", empty file name and zero shift, and six-entry axis
        /// defaults.
        /// </summary>
        public ProgramGroupData()
        {
            this.OperationDataList = new List<OperationData>();
            CutterTag = "T0";
            FileName = "";
            ZeroShift = "";
            Fanuc3_2 = false;
            ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
        }
        /// <summary>
        /// Sets this group's axis settings and pushes them to every existing operation; each level
        /// gets its own list copies.
        /// </summary>
        public void SetExtAxisSettings(bool[] exFlags, double[] exAngles)
        {
            ExAngles = exAngles.ToList();
            ExFlags = exFlags.ToList();
            foreach (var operation in OperationDataList)
            {
                operation.SetExtAxisSettings(exFlags, exAngles);
            }
        }

        public ProgramGroupData(string cutterTag, string fileName, string zeroShift, bool fanuc3_2)
        {
            this.OperationDataList = new List<OperationData>();

            // Normalizes the tag so it always starts with "T": "5" becomes "T5", and "T5" is kept.
            // A null tag throws here.
            if (cutterTag.StartsWith("T"))
            {
                this.CutterTag = cutterTag;
            }
            else
            {
                this.CutterTag = "T" + cutterTag;
            }
            this.FileName = fileName;
            this.ZeroShift = zeroShift;
            this.Fanuc3_2 = fanuc3_2;
            ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
        }
        /// <summary>
        /// Same tag normalization as above, with axis settings taken from the caller.
        /// </summary>
        public ProgramGroupData(string cutterTag, string fileName, string zeroShift, bool fanuc3_2, bool[] flags, double[] extAxisAngles)
        {
            this.OperationDataList = new List<OperationData>();
            if (cutterTag.StartsWith("T"))
            {
                this.CutterTag = cutterTag;
            }
            else
            {
                this.CutterTag = "T" + cutterTag;
            }
            this.FileName = fileName;
            this.ZeroShift = zeroShift;
            this.Fanuc3_2 = fanuc3_2;
            ExAngles = extAxisAngles.ToList();
            ExFlags = flags.ToList();
        }

        /// <summary>
        /// indexer
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public OperationData this[int index]
        {
            // Out-of-range indexes throw from the underlying list.
            get
            {
                return this.OperationDataList[index];
            }
            set
            {
                this.OperationDataList[index] = value;
            }
        }
        /// <summary>
        /// Add  OperationData
        /// </summary>
        /// <param name="od"></param>
        public void Add(OperationData od)
        {
            this.OperationDataList.Add(od);
        }
        /// <summary>
        /// add range
        /// </summary>
        /// <param name="odList"></param>
        public void AddRange(List<OperationData> odList)
        {
            this.OperationDataList.AddRange(odList);
        }
        /// <summary>
        /// delete
        /// </summary>
        /// <param name="_operationdata"></param>
        public void DeleteCurrent_OperationData(OperationData _operationdata)
        {
            // Null is ignored; otherwise the first equal entry is removed, and an absent entry
            // leaves the list unchanged.
            if (_operationdata == null)
            {
                return;
            }

            this.OperationDataList.Remove(_operationdata);
        }
        public int Count
        {
            get
            {
                return OperationDataList.Count;
            }
        }
        /// <summary>
        /// Sums tool path points over all operations. Example: operations with 40, 120 and 10
        /// points give 170.
        /// </summary>
        public int PointCount
        {
            get
            {
                int pointCount = 0;
                foreach (OperationData operationData in this.OperationDataList)
                {
                    pointCount += operationData.ToolPath.Count;
                }
                return pointCount;
            }
        }
        /// <summary>
        /// Throws when there are no operations, so RobotGroupData checks Count before calling it.
        /// </summary>
        public OperationData Last()
        {
            return this.OperationDataList.Last();
        }
        /// <summary>
        /// merge last two operation groups
        /// </summary>
        public void MergeLastOperation()
        {
            // Appends the last operation's tool and robot paths to the one before it and then
            // removes the last. The removed operation's name, event names and axis settings are
            // dropped. Example: point counts [150, 30] become [180].
            int count = OperationDataList.Count;
            if (count < 2)
            {
                return;
            }
            // Both paths are appended in the same order, so the merged operation keeps points and
            // robot nodes in sequence.
            OperationDataList[count - 2].ToolPath.AddRange(OperationDataList.Last().ToolPath);
            OperationDataList[count - 2].RobotPath.AddRange(OperationDataList.Last().RobotPath);
            OperationDataList.RemoveAt(count - 1);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not persisted; GetToolTagList reads it as the tool for this group's cutter tag.
        /// </summary>
        public RsToolData ToolData
        {
            get
            {
                return _toolData;
            }
            set
            {
                _toolData = value;
            }
        }

        /// <summary>
        /// get tool path
        /// </summary>
        public List<TargetInfo> ToolPath
        {
            get
            {
                // Builds a new list on each read, in operation order, so adding to it does not
                // change any operation.
                List<TargetInfo> tp = new List<TargetInfo>();
                foreach (var operationData in OperationDataList)
                {
                    tp.AddRange(operationData.ToolPath);
                }
                return tp;
            }
        }
        /// <summary>
        /// get robot path
        /// </summary>
        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                List<RobotInstructionNode> rp = new List<RobotInstructionNode>();
                foreach (var operationData in OperationDataList)
                {
                    rp.AddRange(operationData.RobotPath);
                }
                return rp;
            }
        }
        #endregion

    }

    /// <summary>
    /// collection of robot groups
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    public class RobotGroupData : PathGroupInterface
    {
        #region Fields
        /// <summary>
        /// Since 5.2.789.861
        /// </summary>
        [ProtoMember(1)]
        public List<ProgramGroupData> PathCollectionList { get; set; }

        /// <summary>
        /// Axis defaults copied into each program group this object creates.
        /// </summary>
        [ProtoMember(2)]
        public List<double> ExAngles { get; set; }

        [ProtoMember(3)]
        public List<bool> ExFlags { get; set; }
        #endregion

        #region memeber functions
        /// <summary>
        /// Same null-repair as the other hooks, needed because the constructor is skipped.
        /// </summary>
        [ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            if (PathCollectionList == null)
            {
                PathCollectionList = new List<ProgramGroupData>();
            }
            if (ExAngles == null)
            {
                ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            }
            if (ExFlags == null)
            {
                ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
            }

        }
        /// <summary>
        /// Cascades the settings down through every program group to every operation, each level
        /// holding its own copies.
        /// </summary>
        public void SetExtAxisSettings(bool[] exFlags, double[] exAngles)
        {
            ExAngles = exAngles.ToList();
            ExFlags = exFlags.ToList();
            foreach (var program in PathCollectionList)
            {
                program.SetExtAxisSettings(exFlags, exAngles);
            }
        }


        /// <summary>
        /// Working state for building groups and operations; none of these fields are protobuf
        /// members, so they are not persisted.
        /// </summary>
        private string _currentFileName;
        private string _toolName = "T0";
        private string _zeroShift = "G54";
        private bool _plane3_2 = false;
        private string _operationName = "G0";

        /// <summary>
        /// Reset sets up the empty group list and file name before the axis defaults are set.
        /// </summary>
        public RobotGroupData()
        {
            Reset();
            ExAngles = new double[6] { 0, 0, 0, 0, 0, 0 }.ToList();
            ExFlags = new bool[6] { false, false, false, false, false, false }.ToList();
        }
        public RobotGroupData(bool[] flags, double[] extAxisAngles)
        {
            Reset();
            ExAngles = extAxisAngles.ToList();
            ExFlags = flags.ToList();
        }
        /// <summary>
        /// Clears the groups and the file name but keeps the tool name, zero shift, plane flag,
        /// operation name and axis settings from earlier calls.
        /// </summary>
        public void Reset()
        {
            PathCollectionList = new List<ProgramGroupData>();
            _currentFileName = string.Empty;
        }
        /// <summary>
        /// Counts operations, not points. Example: groups with 2 and 3 operations give 5.
        /// </summary>
        public int PathCount
        {
            get
            {
                int pathCount = 0;
                foreach (var program in PathCollectionList)
                {
                    pathCount += program.Count;
                }
                return pathCount;
            }
        }

        public void SetFileName(string fileName)
        {
            // Keeps only the file name part of the path, so "folder/part.nc" is stored as
            // "part.nc".
            _currentFileName = System.IO.Path.GetFileName(fileName);
        }


        private void ChangeProgramGroup()
        {
           // The new group takes the current tool name, file name, zero shift and plane flag, plus
           // copies of this object's axis settings; its constructor adds the "T" prefix if it is
           // missing.
           PathCollectionList.Add(new ProgramGroupData(_toolName, _currentFileName, _zeroShift, _plane3_2, this.ExFlags.ToArray(), this.ExAngles.ToArray()));
        }
        /// <summary>
        /// create new operation data in the last program group.
        /// </summary>
        private void ChangeOperation()
        {
            // Ensures a program group exists before one is read with Last.
            if (PathCollectionList.Count == 0)
            {
                ChangeProgramGroup();
            }

            ProgramGroupData program = PathCollectionList.Last();

            /* one of three conditions to change operation:
             *  1. the program group has no operation yet.
             *  2. merging of operations is disabled.
             *  3. the last operation has enough points.
             */
            if (program.Count == 0
                || OperationData.MergeOperationEnabled == false
                || (OperationData.MergeOperationEnabled &&
                    program.Last().ToolPath.Count >= OperationData.MinPointCount))
            {
                // The new operation inherits the program group's axis settings. If no condition
                // holds, no operation is added and later points go into the current last
                // operation, which keeps its old name. Example: with merging on and a threshold of
                // 100, a last operation of 40 points is reused, and one of 120 points gets a new
                // operation.
                PathCollectionList.Last().Add(new OperationData(_operationName, program.ExFlags.ToArray(),
                    program.ExAngles.ToArray()));
            }
        }
        /// <summary>
        /// according to the PathAttributes changes program group and/or operation.
        /// </summary>
        /// <param name="attrs"></param>
        public void ChangeProgramGroupAndOperation(List<PathAttribute> attrs)
        {
            // A null list makes no change; an empty list only resets the plane flag.
            if (attrs == null)
            {
                return;
            }

            // Attribute type codes compared with attr.type for attributes that change the program
            // group.
            const int ToolPathAttribute = 1;
            const int Plan3_2PathAttribute = 3;
            const int ZeroShiftPathAttribute = 2;

            /* one should initiate each properties
             * for example PathAttribute plane3_2 could be called once during the loop.
             */
            _plane3_2 = false;
            // The plane flag is cleared on every call because only its presence sets it, while the
            // tool name and zero shift persist from earlier calls until an attribute replaces
            // them.
            bool programChange = false;
            bool operationChange = false;
            foreach (PathAttribute attr in attrs)
            {
                // Each attribute marks either an operation change or a group change. When several
                // attributes of one kind appear, the last one's param wins.
                if (attr.NeedChangeOperation) // need to change operation
                {
                    operationChange = true;
                    _operationName = attr.param;
                }
                else                          // need to change group
                {
                    programChange = true;
                    if (attr.type == ToolPathAttribute) //tool path attribute
                    {
                        _toolName = attr.param;
                    }
                    else if (attr.type == ZeroShiftPathAttribute)//zero shift
                    {
                        _zeroShift = attr.param;
                    }
                    else if (attr.type == Plan3_2PathAttribute)//plane 3_2
                    {
                        _plane3_2 = true;
                    }
                }
            }
            // The last group is tidied first, merging a short trailing operation, before the new
            // group is opened. A group change without an operation change leaves the new group
            // empty, and AddTargetInfo then opens an "Unknown" operation in it.
            if (programChange)
            {
                CheckTheLastProgramGroup();
                ChangeProgramGroup();
            }

            // Runs after any group change, so the new operation lands in the newly opened group.
            if (operationChange)
            {
                ChangeOperation();
            }
        }
        /// <summary>
        /// Appends one point to the last operation of the last group, creating both first if
        /// needed.
        /// </summary>
        public void AddTargetInfo(TargetInfo targetInfo)
        {
            if (PathCollectionList.Count == 0 || PathCollectionList.Last().Count == 0)
            {
                // ChangeOperation always adds an operation here, because the last group is empty
                // or has just been created.
                _operationName = "Unknown";
                ChangeOperation();
            }
            PathCollectionList.Last().Last().ToolPath.Add(targetInfo);
        }
        /// <summary>
        /// Merges only when the last group has at least two operations, merging is enabled, and its
        /// last operation has fewer than MinPointCount points; at most one merge happens per call.
        /// Example: [150, 30] merges to [180], while a lone [30] is left alone.
        /// </summary>
        public void CheckTheLastProgramGroup()
        {
            if (PathCollectionList.Count > 0)
            {
                if (PathCollectionList.Last().Count > 1)
                {
                    if (OperationData.MergeOperationEnabled)
                    {
                        if (PathCollectionList.Last().Last().ToolPath.Count < OperationData.MinPointCount)
                        {
                            PathCollectionList.Last().MergeLastOperation();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add a new collection
        /// </summary>
        /// <param name="collection"></param>
        public void Add(ProgramGroupData collection)
        {
            PathCollectionList.Add(collection);
        }

        /// <summary>
        /// delete
        /// </summary>
        /// <param name="groupdata"></param>
        public void DeleteCurrent_ProgramData(ProgramGroupData groupdata)
        {
            // After removal, the group's own lists are cleared, so any other holder of this object
            // sees empty operations. The clearing also happens if the group was not in the list.
            PathCollectionList.Remove(groupdata);
            //Since v5.6.655.461
            groupdata.ProgramGroupDataDelete();
        }
        public void AddRange(List<ProgramGroupData> groupDataList)
        {
            PathCollectionList.AddRange(groupDataList);
        }
        #endregion

        #region Properties
        /// <summary>
        /// get tool path
        /// </summary>
        public List<TargetInfo> ToolPath
        {
            get
            {
                // Flattens all groups in order; a new list is built on each read.
                List<TargetInfo> tp = new List<TargetInfo>();
                foreach (var programData in PathCollectionList)
                {
                    tp.AddRange(programData.ToolPath);
                }
                return tp;
            }
        }

        /// <summary>
        /// get robot path
        /// </summary>
        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                List<RobotInstructionNode> rp = new List<RobotInstructionNode>();
                foreach (var prorgamData in PathCollectionList)
                {
                    rp.AddRange(prorgamData.RobotPath);
                }
                return rp;
            }
        }
        #endregion
        /// <summary>
        /// Get tool tags in collection
        /// </summary>
        /// <returns>tools</returns>
        public Dictionary<string, RsToolData> GetToolTagList()
        {
            // The first group with a tag supplies that tag's tool; later groups with the same tag
            // are skipped.
            Dictionary<string, RsToolData> tools = new Dictionary<string, RsToolData>();
            for (int i = 0; i < PathCollectionList.Count; i++)
            {
                if (!tools.Keys.Contains(PathCollectionList[i].CutterTag))
                {
                    tools.Add(PathCollectionList[i].CutterTag, PathCollectionList[i].ToolData);
                }
            }
            //sort by order
            return (from x in tools orderby x.Key select x).ToDictionary(x => x.Key, x => x.Value);
        }

        public override string ToString()
        {
            // Writes the group count and total point count, then one indented line per program
            // group and a deeper-indented line per operation.
            StringBuilder log = new StringBuilder();
            // ToolPath flattens every point just to count them, so this costs time in proportion
            // to the total number of points.
            log.AppendLine(string.Format("RobotGroupData programGroup count: {0}, TargetInfo count:{1}", PathCollectionList.Count, this.ToolPath.Count));
            foreach (var pg in PathCollectionList)
            {
                log.AppendLine(string.Format("\tProgramGroupData: {0} operation count: {1}", pg.CutterTag, pg.Count));
                foreach (var od in pg.OperationDataList)
                {
                    log.AppendLine(string.Format("\t\tOperationData: {0} target count: {1}", od.Name, od.ToolPath.Count));
                }
            }
            return log.ToString();
        }
    }
}
