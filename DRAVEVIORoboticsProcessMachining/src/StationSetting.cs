/*
 * Tracks the robot, base tool, work object and two external-axis slots used for machining, taking
 * them from the active station task. Live RobotStudio objects sit in non-serialized fields, and
 * the XmlIgnore object properties mirror each assigned object's name, plus an axis offset, into
 * plain fields exposed through read/write properties. Restore turns those stored names back into
 * objects in the task that owns the named robot mechanism, falling back to Init when no such task
 * is found. Clean drops the live references.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class StationSetting
    {
        /// <summary>
        /// Slot indices into ExAxisList, and the array size that Init and Restore build (slot 0
        /// rotary table, slot 1 track).
        /// </summary>
        public const int kRotaryTable = 0;
        public const int kTrack = 1;
        public const int kExAxisCount = 2;

        /// <summary>
        /// Live objects marked NonSerialized so the binary formatter skips them; Restore rebuilds
        /// them from the name fields below.
        /// </summary>
        [NonSerialized] private Mechanism _robot;
        [NonSerialized] private RsWorkObject _wobj0;
        [NonSerialized] private RsToolData _baseTooling;
        [NonSerialized] private RsWorkObject _workObject;
        [NonSerialized] private RsMechanicalUnit[] _exAxisList;

        /// <summary>
        /// Names and offsets kept in step by the object-property setters; these are what Restore
        /// looks up.
        /// </summary>
        private string _robotName;
        private string _workObjectName;
        private string _baseToolingName;
        private string[] _exAxisNameList;
        private int[] _exAxisIndexList;

        private List<ExternalAxis> _externalAxis;
        /// <summary>
        /// Built once on first read from the current ExAxisList, skipping units for which the
        /// factory returns null; because the cache is filled only while null, later ExAxisList
        /// assignments do not change it.
        /// </summary>
        public List<ExternalAxis> ExternalAxis
        {
            get
            {
                if (_externalAxis == null)
                {
                    _externalAxis = new List<ExternalAxis>();
                    if (_exAxisList != null)
                    {
                        foreach (var item in _exAxisList)
                        {
                            var axis = ExternalAxisFactory.Create(item);
                            if (axis != null)
                            {
                                _externalAxis.Add(axis);
                            }
                        }
                    }
                }
                return _externalAxis;
            }
        }

        public StationSetting()
        {
            Init();
        }

        /// <summary>
        /// Compares names exactly and case-sensitively against "wobj0"; when no declaration
        /// matches, _wobj0 keeps whatever it held before.
        /// </summary>
        private void InitWobj0()
        {
            var task = StationEntity.GetCurrentTask();
            var list = task.FindDataDeclarationsByType(typeof(RsWorkObject));
            foreach (RsDataDeclaration item in list)
            {
                var wobj = (RsWorkObject)item;
                if (string.Equals(wobj.Name, "wobj0"))
                {
                    _wobj0 = wobj;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs from the constructor, when the tool and work-object names are still unset; the
        /// setters then record the names of whatever the lookups return.
        /// </summary>
        private void Init()
        {
            var station = Station.ActiveStation;
            var task = station.ActiveTask;
            Robot = task.Mechanism;
            InitWobj0();
            BaseTooling = StationEntity.GetToolData(task, _baseToolingName);
            WorkObject = StationEntity.GetWorkObject(task, _workObjectName);
            var exAxes = new RsMechanicalUnit[StationSetting.kExAxisCount];
            for (int i = 0; i < StationSetting.kExAxisCount; i++)
            {
                exAxes[i] = null;
            }

            // Reads WorkObject through its getter, which falls back to the task's active work
            // object. Only when the user frame is not programmed and names a mechanical unit is
            // the matching non-track external axis placed in slot 0; slot 1 always stays null
            // here.
            if (!WorkObject.UserFrameProgrammed && WorkObject.UserFrameMechanicalUnit != string.Empty)
            {
                var exAxisattachedWithWorkobj = GetExAxisAttachedWithWorkobj();
                if (exAxisattachedWithWorkobj != null)
                {
                    exAxes[0] = exAxisattachedWithWorkobj;
                }
            }

            ExAxisList = exAxes;
        }

        /// <summary>
        /// Assigns tool and work object to the fields directly, bypassing the setters, so the
        /// stored names are not rewritten by the lookup results.
        /// </summary>
        public void Restore()
        {
            var station = Project.ActiveProject as Station;
            var task = StationEntity.GetTaskByMechanism(_robotName);
            if (task != null)
            {
                Robot = task.Mechanism;
                _baseTooling = StationEntity.GetToolData(task, _baseToolingName);
                _workObject = StationEntity.GetWorkObject(task, _workObjectName);
                InitWobj0();
                var exAxes = new RsMechanicalUnit[kExAxisCount];
                // With no stored name list both slots stay null; otherwise the loop reads
                // kExAxisCount entries, so the stored list needs at least two.
                if (_exAxisNameList != null)
                {
                    for (int i = 0; i < kExAxisCount; i++)
                    {
                        if (_exAxisNameList[i] == null)
                        {
                            exAxes[i] = null;
                        }
                        else
                        {
                            exAxes[i] = StationEntity.GetExternalAxisUnit(task, _exAxisNameList[i]);
                        }
                    }
                }
                // The setter recomputes names and index offsets from the units actually found and
                // switches each found unit's activation off.
                ExAxisList = exAxes;

                // Makes the restored task active before applying tool and work object, each
                // applied only if its lookup succeeded.
                station.ActiveTask = task;
                if (_baseTooling != null)
                {
                    task.ActiveTool = _baseTooling;
                }
                if (_workObject != null)
                {
                    task.ActiveWorkObject = _workObject;
                }

                // Looks the tool up again by name after the task and tool have been activated.
                if (!string.IsNullOrEmpty(_baseToolingName))
                {
                    _baseTooling = StationEntity.GetToolData(task, _baseToolingName);
                }
            }
            else
            {
                Init();
            }
        }

        [XmlIgnore]
        public Mechanism Robot
        {
            get
            {
                return _robot;
            }
            // Unlike the tool and work-object setters, a null mechanism stores an empty string
            // rather than null.
            set
            {
                _robot = value;
                if (_robot != null)
                {
                    _robotName = _robot.Name;
                }
                else
                {
                    _robotName = string.Empty;
                }
            }
        }

        [XmlIgnore]
        public RsWorkObject Wobj0
        {
            get
            {
                return _wobj0;
            }
        }

        [XmlIgnore]
        public RsToolData BaseTooling
        {
            get
            {
                // Falls back to the current task's active tool and caches it, but leaves
                // _baseToolingName unchanged, so the fallback is not remembered by name.
                if (_baseTooling == null)
                {
                    _baseTooling = StationEntity.GetCurrentTask().ActiveTool;
                }

                return _baseTooling;
            }
            set
            {
                _baseTooling = value;
                _baseToolingName = _baseTooling != null ? _baseTooling.Name : null;
            }
        }

        [XmlIgnore]
        public RsWorkObject WorkObject
        {
            get
            {
                if (_workObject == null)
                {
                    // Same fallback as BaseTooling: the cached active work object does not update
                    // _workObjectName.
                    _workObject = StationEntity.GetCurrentTask().ActiveWorkObject;
                }
                return _workObject;
            }
            set
            {
                _workObject = value;
                _workObjectName = _workObject != null ? _workObject.Name : null;
            }
        }

        [XmlIgnore]
        public RsMechanicalUnit[] ExAxisList
        {
            get
            {
                return _exAxisList;
            }
            // Assigning null leaves the previous name and index arrays in place. For each non-null
            // unit the offset is its first logical axis minus 7, e.g. logical axis 7 gives 0 and 8
            // gives 1; units without logical axes, and empty slots, get -1, with a null name for
            // empty slots.
            set
            {
                _exAxisList = value;
                if (_exAxisList != null)
                {
                    _exAxisNameList = new string[_exAxisList.Length];
                    _exAxisIndexList = new int[_exAxisList.Length];
                    for (int i = 0; i < _exAxisList.Length; i++)
                    {
                        var item = _exAxisList[i];
                        if (item != null)
                        {
                            item.ActivationMode = MechanicalUnitActivationMode.Off;
                            int logicalAxisOffset = -1;
                            if (item.GetLogicalAxis().Length > 0)
                            {
                                logicalAxisOffset = item.GetLogicalAxis()[0] - 7;
                            }
                            _exAxisIndexList[i] = logicalAxisOffset;
                            _exAxisNameList[i] = item.Mechanism.Name;
                        }
                        else
                        {
                            _exAxisIndexList[i] = -1;
                            _exAxisNameList[i] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both slot accessors index ExAxisList directly, so they need it to be non-null, which
        /// Init and Restore ensure and Clean undoes.
        /// </summary>
        [XmlIgnore]
        public RsMechanicalUnit RotaryTable
        {
            get
            {
                return ExAxisList[kRotaryTable];
            }
        }

        [XmlIgnore]
        public RsMechanicalUnit Track
        {
            get 
            {
                return ExAxisList[kTrack];
            }
        }

        [XmlIgnore]
        public bool HasExAxis
        {
            // True when at least one slot holds a unit; reading it after Clean throws, because
            // Count is called on a null array.
            get
            {
                return _exAxisList.Count(item => item != null) > 0;
            }
        }

        /// <summary>
        /// Plain accessors for the serializer; setting them does not touch the live objects until
        /// Restore runs.
        /// </summary>
        public string RobotName
        {
            get
            {
                return _robotName;
            }

            set
            {
                _robotName = value;
            }
        }

        public string WorkObjectName
        {
            get
            {
                return _workObjectName;
            }

            set
            {
                _workObjectName = value;
            }
        }

        public string BaseToolingName
        {
            get
            {
                return _baseToolingName;
            }

            set
            {
                _baseToolingName = value;
            }
        }

        public string[] ExAxisNameList
        {
            get
            {
                return _exAxisNameList;
            }

            set
            {
                _exAxisNameList = value;
            }
        }

        public int[] ExAxisIndexList
        {
            get
            {
                return _exAxisIndexList;
            }

            set
            {
                _exAxisIndexList = value;
            }
        }

        /// <summary>
        /// Scans the units of the current task and returns the first match, or null when none
        /// qualifies.
        /// </summary>
        private RsMechanicalUnit GetExAxisAttachedWithWorkobj()
        {
            var task = StationEntity.GetCurrentTask();
            RsMechanicalUnit exAxis = null;
            RsMechanicalUnit[] mechanicalUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            foreach (var item in mechanicalUnits)
            {
                // Only an external axis unit that is no track and whose name equals the work
                // object's user frame unit counts.
                if (item.Mechanism.MechanismType == MechanismType.ExternalAxis && !App.RAHelper.IsTrack(item) &&
                    item.Name == WorkObject.UserFrameMechanicalUnit)
                {
                    exAxis = item;
                    break;
                }
            }

            return exAxis;
        }

        /// <summary>
        /// ExAxisList=null keeps the old name arrays, Robot=null empties _robotName, the tool field
        /// is cleared without its name, and WorkObject=null also clears its name. The BaseTooling
        /// and WorkObject getters will refill from the current task afterwards.
        /// </summary>
        public void Clean()
        {
            ExAxisList = null;
            Robot = null;
            _baseTooling = null;
            WorkObject = null;
        }
    }
}
