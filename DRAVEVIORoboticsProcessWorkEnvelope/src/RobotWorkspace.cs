/*
 * Builds a solid part showing the reachable work envelope of the active robot in a station, and
 * lets callers show or hide it. GetRobotWorkspaceContour traces a closed outline in the robot's
 * vertical plane by driving the second and third joints around the edges of their limits. Each
 * outline point is stored as a two-value RangeInfo in a RangeInfoCollection. createpart stands
 * that outline at the first joint's start angle, splits it along the base axis, and sweeps it
 * around z over the first joint's range to make a Part placed at the robot's location. The
 * singleton RobotWorkspace keeps the robot and tool wrappers, the limit settings and the point
 * lists between calls. Create must run first: it builds the part that Show adds and Hide removes,
 * and sets the robot that EnvironmentChanged reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Collections;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// RangeInfo describes  the parameter values of work range in a line.
    /// First parameter is the plane vertical to a ground plane.
    /// In some case , the parameters are like this:
    /// surface 0: first parameter is distance of horizontal direction from base
    /// surface 1; first parameter is angle of rotation direction;
    /// </summary>
    public class RangeInfo
    {
        /// <summary>
        /// constructor: parse a line with split char of '\t' into  number of parameter and make a RangeInfo instance
        /// </summary>
        /// <param name="line">description line of file</param>
        /// <param name="axisSpdRatio">speed ratio to the first axis speed</param>
        public RangeInfo(string line , double axisSpdRatio)
        {
            // A null or empty line leaves the instance with no values.
            if (string.IsNullOrEmpty(line)) return;
            _paraValues.Clear();
            // Each tab-separated field must parse as a double, or double.Parse throws.
            string[] strValues = line.Split('\t');
            for (int i = 0; i < strValues.Length; ++i)
            {
                // Only the second field is divided by the ratio; for example "100\t90\t5" with
                // ratio 2 gives 100, 45 and 5.
                if (i == 1)//converte the first axis of angle velocity to linear velocity
                {
                    _paraValues.Add(double.Parse(strValues[i])/axisSpdRatio);
                    continue;
                }
                _paraValues.Add(double.Parse(strValues[i]));
            }
        }

        /// <summary>
        /// Parses every tab-separated field as a double, with no scaling. A null or empty string
        /// gives an empty list.
        /// </summary>
        public RangeInfo(string lineContent)
        {
            if (string.IsNullOrEmpty(lineContent)) return;
            _paraValues.Clear();
            string[] strValues = lineContent.Split('\t');
            for (int i = 0; i < strValues.Length; ++i)
            {
                _paraValues.Add(double.Parse(strValues[i]));
            }
        }

        /// <summary>
        /// createpart reads value 0 as the horizontal distance from the base axis and value 1 as
        /// the height.
        /// </summary>
        public RangeInfo(double offset_x, double offset_z)
        {
            _paraValues.Clear();
            _paraValues.Add(offset_x);
            _paraValues.Add(offset_z);
        }

        /// <summary>
        /// Copies the given values into this instance's own list, so later changes to the caller's
        /// list do not reach it.
        /// </summary>
        public RangeInfo(List<double> values)
        {
            _paraValues.AddRange(values.ToArray());
        }

        private readonly List<double> _paraValues = new List<double>();

        /// <summary>
        /// get the values of the parameter
        /// </summary>
        public List<double> ParaValues
        {
            get { return _paraValues; }
        }

        /// <summary>
        /// get number of the parameter values minus one
        /// </summary>
        public int ParaCount
        {
            // One less than the number of values, so a two-value point such as one from the offset
            // constructor reports 1.
            get { return _paraValues.Count-1; }
        }
    }

    /// <summary>
    /// RangeInfoCollection presents a group of RangeInfos
    /// Every RangeInfo has the same parameters name
    /// </summary>
    public class RangeInfoCollection : ICollection
    {
        /// <summary>
        /// constructor
        /// </summary>
        public RangeInfoCollection()
        {
        }

        private string _name = string.Empty;
        /// <summary>
        /// get or set the name of the collection
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// constructor: parse a line with split char of '\t' into  number of parameter names and make a collection instance
        /// </summary>
        /// <param name="titleLine">description line of file</param>
        public RangeInfoCollection(string titleLine)
        {
            // Any names already set are dropped, even when the title line is empty.
            _paraNames.Clear();
            if (string.IsNullOrEmpty(titleLine)) return;
            string[] strValues = titleLine.Split('\t');
            if (strValues.Length > 0)
            {
                // The first name keeps only the text after the first '%'. For example "%X\tZ"
                // gives X and Z; with no '%', IndexOf gives -1, so the whole field is kept.
                string temp = strValues[0];
                //start the first paramters name after the char of '%'
                strValues[0] = temp.Substring(temp.IndexOf('%')+1);
                _paraNames.AddRange(strValues.ToArray());
            }
        }

        private List<string> _paraNames = new List<string>();
        /// <summary>
        /// get or set the parameters names
        /// </summary>
        public List<string> ParaNames
        {
            get { return _paraNames; }
            set { _paraNames = value; }
        }

        /// <summary>
        /// Items enter only through Add and Insert, which accept RangeInfo, so the cast in the
        /// indexer holds for every stored item.
        /// </summary>
        private readonly ArrayList _rangeInfos = new ArrayList();
        /// <summary>
        /// indexer to get every item of RangeInfo in collection
        /// </summary>
        public RangeInfo this[int index]
        {
            get { return (RangeInfo)_rangeInfos[index]; }
        }
        /// <summary>
        /// copy list to an Array
        /// </summary>
        public void CopyTo(Array a, int index)
        {
            _rangeInfos.CopyTo(a, index);
        }
        /// <summary>
        /// get number of items
        /// </summary>
        public int Count
        {
            get { return _rangeInfos.Count; }
        }
        /// <summary>
        /// Returns the collection itself, and IsSynchronized reports false, so callers must do
        /// their own locking.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }
        public bool IsSynchronized
        {
            get { return false; }
        }
        /// <summary>
        /// get enumerator over the items of the collection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _rangeInfos.GetEnumerator();
        }
        public void Add(RangeInfo newObject)
        {
            _rangeInfos.Add(newObject);
        }
        public void Clear()
        {
            _rangeInfos.Clear();
        }
        public int IndexOf(RangeInfo rangeInfo)
        {
            return _rangeInfos.IndexOf(rangeInfo);
        }
        public void Insert(int index, RangeInfo rangeInfo)
        {
            _rangeInfos.Insert(index, rangeInfo);
        }
        public void Remove(RangeInfo rangeInfo)
        {
            _rangeInfos.Remove(rangeInfo);
        }
        public void RemoveAt(int index)
        {
            _rangeInfos.RemoveAt(index);
        }
        /// <summary>
        /// Builds a new array holding the same RangeInfo references in list order.
        /// </summary>
        public RangeInfo[] ToArray()
        {
            RangeInfo[] arrRangeInfo = new RangeInfo[_rangeInfos.Count];
            _rangeInfos.CopyTo(arrRangeInfo);
            return arrRangeInfo;
        }
    }

    /// <summary>
    /// During painting, we can make a volume WorkRange to check if the part will attact the robot range limit.
    /// The vloume is made by rotate a surface in z-axis of certain start/end degree.
    /// The surface can be made by a range of point with equal paramters value.
    /// </summary>
    public class RobotWorkspace
    {
        /// <summary>
        /// Reached only through this field because the constructor is private, so all callers share
        /// one robot, tool, limit set and part.
        /// </summary>
        public static RobotWorkspace Instance = new RobotWorkspace();
        /// <summary>
        /// Cached by the WristExtention getter each time it is read.
        /// </summary>
        private double _wristExtention = 0.0;
        private WS_Robot _wsRobot = null;
        private WS_Tool _wsTool = null;
        private RobotWorkspace() { }

        /// <summary>
        /// The contour pass appends to these lists and never clears them itself; Init empties them
        /// before each new build.
        /// </summary>
        private readonly List<double> _bwdPosX = new List<double>();
        private readonly List<double> _bwdPosZ = new List<double>();
        private readonly List<double> _posX = new List<double>();
        private readonly List<double> _posZ = new List<double>();
        private Part _partWorkspace = null;
        private eRobotType _robotType;
        private double _opacity=0.25;
        private Color _color = Color.Green;
        /// <summary>
        /// Wrist and first-axis settings read by both the contour pass and createpart.
        /// </summary>
        private WS_Limit _wsLimit = new WS_Limit();
        public DRAVEVIO.Robotics.Process.WorkEnvelope.WS_Limit WSLimit
        {
            get { return _wsLimit; }
            set {
                // Assigning a new limit empties the point lists but does not rebuild the part;
                // Create has to be called again to apply it.
                this.Init();
                _wsLimit = value; }
        }

        public double WristExtention
        {
            get {
                // Returns 0 before any Create. Once a robot is set, the tool wrapper must also be
                // set, because its frame is read next.
                if (_wsRobot == null) return 0;
                Vector3 temp = _wsTool.RsToolData.Frame.Translation;
                // Adds the sixth arm length along the tool z. For example a tool offset of (0, 0,
                // 0.1) with an arm length of 0.085 gives (0, 0, 0.185) and an extension of 0.185.
                temp.z = temp.z + this._wsRobot.Arms[5].Length;
                _wristExtention = temp.Length();
                return _wristExtention; 
            }
        }
        public bool IsShown
        {
            get 
            { 
                // True only if a part was built and a component with the same name is in the
                // active station, so Hide makes this false while IsCreated stays true.
                return ((_partWorkspace != null) &&
                    this.IsPartInStation(_partWorkspace.Name));
            }
        }
        public bool IsCreated
        {
            get { return _partWorkspace != null; }
        }
        public double Opacity
        {
            set { 
                // The value is always stored, but it reaches the part only when it lies between 0
                // and 1.
                _opacity = value;
                if (value >= 0 && value <= 1)
                {
                    if (_partWorkspace != null)
                        _partWorkspace.Opacity = _opacity;
                }
            }
            get { return _opacity; }
        }
        public Color Color
        {
            // Opacity is applied again together with the colour, so the part keeps the stored
            // opacity.
            set { _color = value;
            if (_partWorkspace != null)
            {
                _partWorkspace.Color = _color;
                _partWorkspace.Opacity = _opacity;
            }
            }
        }
        public bool EnvironmentChanged
        {
            get
            {
                Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
                // Reads _wsRobot and _wsTool directly, so Create must have run first. A different
                // mechanism name or a different active tool counts as a change.
                if (this._wsRobot.Name != ws.ActiveTask.Mechanism.Name) return true;
                if (this._wsTool.RsToolData != ws.ActiveTask.ActiveTool) return true;
                return false;
            }
        }
        private bool IsPartInStation(string partname)
        {
            // Components are matched by name with a linear scan over the active station.
            if (partname == "") return false;
            Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
            foreach (GraphicComponent p in ws.GraphicComponents)
            {
                if (p.Name == partname)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// After finish setting the parameters, call this method to create a Part.
        /// </summary>
        public void Create()
        {
            // Clearing first stops points from an earlier build from piling up, since the contour
            // pass appends to the lists.
            this.Init();
            Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
            _wsRobot = new WS_Robot(ws.ActiveTask.Mechanism);
            _wsTool = new WS_Tool(ws.ActiveTask.ActiveTool);
            // The previous part is taken out of the station and deleted before it is replaced.
            if (_partWorkspace != null)
            {
                ws.GraphicComponents.Remove(_partWorkspace,false);
                _partWorkspace.Delete();
                _partWorkspace = null;
            }
            // The new part is not added to the station here; Show adds it. The 0.1 is the radius
            // of the circle or arc used as the sweep path.
            _partWorkspace = this.createpart(true, 0.1);
            _partWorkspace.Color = _color;
            _partWorkspace.Opacity = _opacity;
        }
        /// <summary>
        /// Same as Create, but uses the given robot and tool wrappers instead of the active task's.
        /// The station is read only when an old part must be removed.
        /// </summary>
        public void Create(DRAVEVIO.Robotics.Process.WorkEnvelope.WS_Robot wr,DRAVEVIO.Robotics.Process.WorkEnvelope.WS_Tool wt)
        {
            this.Init();
            _wsRobot = wr;
            _wsTool = wt;
            if (_partWorkspace != null) 
            {
                Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
                ws.GraphicComponents.Remove(_partWorkspace,false);
                _partWorkspace.Delete();
                _partWorkspace = null;
            }
            _partWorkspace = this.createpart(true, 0.1);
            _partWorkspace.Color = _color;
            _partWorkspace.Opacity = _opacity;
        }
        public void Show()
        {
            Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
            // Adds the part only when it is not already present, so calling Show twice adds it
            // once.
            if ((_partWorkspace != null)&&
                (!this.IsPartInStation(_partWorkspace.Name)))
            {
                ws.GraphicComponents.Add(_partWorkspace);//refresh the workspace
            }
        }
        /// <summary>
        /// Removes the part from the station but keeps the reference, so Show can add the same part
        /// again.
        /// </summary>
        public void Hide()
        {
            if (_partWorkspace != null)
            {
                Station ws = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
                ws.GraphicComponents.Remove(_partWorkspace,false);
            }
        }
        private void Init()
        {
            _posX.Clear();
            _posZ.Clear();
            _bwdPosX.Clear();
            _bwdPosZ.Clear();
        }
        /// <summary>
        /// computing the contour of the robot workspace in the vertical plane from the arm and joint data, making a collection of RangeInfo
        /// </summary>
        private RangeInfoCollection GetRobotWorkspaceContour(bool forward)
        {
            //analyse the first axis 
            double b = 0;
            double de = 0;
            double a = 0;
            double dcs = 0;

            Vector3 vtool = new Vector3(0, 0, 0);
            if (_wsTool != null)
            {
                vtool = _wsTool.RsToolData.Frame.Translation;
            }
            RangeInfoCollection collection = new RangeInfoCollection();
            collection.Name = _wsRobot.Name;
            double[] dd = new double[6];
            double[] tDDCs = new double[6];

            if (_wsRobot == null)
            {
                return collection;
            }
            // The contour is only filled for these two types, and a and b are only set for
            // eStandard, so eHLW_paint sweeps with zero wrist reach; any other type returns an empty
            // collection.
            if (_robotType == eRobotType.eStandard || _robotType == eRobotType.eHLW_paint)
            {
                if (_robotType == eRobotType.eStandard)
                {
                    // dcs is the same distance that WristExtention returns: the tool offset with
                    // the sixth arm length added along z.
                    vtool.z = vtool.z + _wsRobot.Arms[5].Length;
                    dcs = vtool.Length();
                    // With the wrist horizontal the tool reach extends the third arm. WristDown is
                    // checked second, so when both flags are set a is the bare arm length.
                    if (_wsLimit.WristHorizontal)
                    {
                        a = _wsRobot.Arms[2].Length + dcs;
                    }
                    if (_wsLimit.WristDown)
                    {
                        a = _wsRobot.Arms[2].Length;
                    }
                    // b is the tilt of the third arm from its z offset over reach a; a zero a
                    // gives a quarter turn, or no tilt when the offset is zero too.
                    b = System.Math.Atan2(_wsRobot.Arms[2].Offset_z, a);
                    // de is the height of the second joint above the base, the first arm length
                    // plus its z offset.
                    de = _wsRobot.Arms[0].Length + _wsRobot.Arms[0].Offset_z;
                }
                // At the start angles the arm points straight up. For example a = 1.0 and offset
                // 0.2 give b = atan2(0.2, 1.0) ≈ 0.197, and the first point works out to x =
                // Arms[1].Offset_x and z = de + Arms[1].Length + sqrt(1.0² + 0.2²) ≈ de +
                // Arms[1].Length + 1.02.
                tDDCs[1] = 0;
                tDDCs[2] = -System.Math.PI / 2 + b;
                dd[1] = (_wsRobot.Joints[1].Upper - tDDCs[1]) / 100.0;

                // First edge: joint 2 goes from 0 toward its upper limit in 100 equal steps, with
                // joint 3 held at its start angle. Each point is that planar position.
                for (int i = 0; i < 100; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[1] += dd[1];
                }
                tDDCs[1] = _wsRobot.Joints[1].Upper;
                tDDCs[2] = -System.Math.PI / 2 + b;
                dd[2] = (_wsRobot.Joints[2].Upper - tDDCs[2]) / 100.0;
                // Second edge: joint 2 is held at its upper limit while joint 3 steps from its
                // start angle toward its upper limit.
                for (int i = 100; i < 200; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[2] += dd[2];
                }
                tDDCs[1] = _wsRobot.Joints[1].Upper;
                tDDCs[2] = _wsRobot.Joints[2].Upper;
                dd[1] = (_wsRobot.Joints[1].Lower - tDDCs[1]) / 100.0;
                // Third edge: joint 3 is held at its upper limit while joint 2 steps back from its
                // upper limit toward its lower limit.
                for (int i = 200; i < 300; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[1] += dd[1];
                }
                tDDCs[1] = _wsRobot.Joints[1].Lower;
                tDDCs[2] = _wsRobot.Joints[2].Upper;
                dd[2] = (-System.Math.PI / 2 + b - tDDCs[2]) / 100.0;
                // Fourth edge: joint 2 is held at its lower limit while joint 3 steps back toward
                // its start angle.
                for (int i = 300; i < 400; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[2] += dd[2];
                }
                tDDCs[1] = _wsRobot.Joints[1].Lower;
                tDDCs[2] = -System.Math.PI / 2 + b;
                dd[1] = (0 - tDDCs[1]) / 100.0;
                // The last edge runs 101 points, so its last point lands exactly on joint 2 = 0.
                // The outline ends where it began, with 501 points in all.
                for (int i = 400; i < 501; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[1] += dd[1];
                }

                tDDCs[1] = _wsRobot.Joints[1].Lower;
                tDDCs[2] = -System.Math.PI / 2 + b;
                dd[2] = (_wsRobot.Joints[2].Lower - tDDCs[2]) / 100.0;
                // The same kind of walk on the other side of the start angle: joint 3 toward its
                // lower limit, then joint 2 across its range, then joint 3 back. The results go
                // into the _bwd lists, 301 points.
                for (int i = 0; i < 100; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[2] += dd[2];
                }
                tDDCs[1] = _wsRobot.Joints[1].Lower;
                tDDCs[2] = _wsRobot.Joints[2].Lower;
                dd[1] = (_wsRobot.Joints[1].Upper - tDDCs[1]) / 100.0;
                for (int i = 100; i < 200; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[1] += dd[1];
                }
                tDDCs[1] = _wsRobot.Joints[1].Upper;
                tDDCs[2] = _wsRobot.Joints[2].Lower;
                dd[2] = (-System.Math.PI / 2 + b - tDDCs[2]) / 100.0;
                for (int i = 200; i < 301; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(tDDCs[1]) + a * System.Math.Sin(System.Math.PI / 2 - tDDCs[1] - tDDCs[2]) + _wsRobot.Arms[2].Offset_z * (System.Math.Sin(tDDCs[1] + tDDCs[2])) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * (System.Math.Cos(tDDCs[1])) - a * (System.Math.Cos(System.Math.PI / 2 - tDDCs[1] - tDDCs[2])) + _wsRobot.Arms[2].Offset_z * (System.Math.Cos(tDDCs[1] + tDDCs[2])) + de);
                    tDDCs[2] += dd[2];
                }
            }

            // Each point from _posX and _posZ becomes one two-value RangeInfo, in tracing order.
            // For a type outside the two handled above, the lists are empty and so is the
            // collection.
            for (int i = 0; i < _posX.Count; i++)
            {
                collection.Add(new RangeInfo(_posX[i], _posZ[i]));
            }
            return collection;
        }
        private Part createpart(bool forward,double radius)
        {
            RangeInfoCollection collection = GetRobotWorkspaceContour(forward);
            if (collection == null) return null;

            // The first-axis limits are used unless WS_Limit gives its own start and end.
            double upper = _wsRobot.Joints[0].Upper;
            double lower = _wsRobot.Joints[0].Lower;
            if (_wsLimit.Axis1Limited)
            {
                upper = _wsLimit.Axis1Start;
                lower = _wsLimit.Axis1End;
            }
            // After the swap, upper holds the smaller angle and lower the larger one, and the
            // sweep runs from upper to lower.
            if (upper > lower)
            {
                double temp = upper;
                upper = lower;
                lower = temp;
            }
            List<Vector3> lvect = new List<Vector3>();
            for (int i = 0; i < collection.Count; i++)
            {
                // Rotates each outline point into the vertical plane at angle upper by treating
                // its first value as a radius.
                double x = collection[i].ParaValues[0] * System.Math.Cos(upper);
                double y = collection[i].ParaValues[0] * System.Math.Sin(upper);
                // Points on the rotation axis are left out, so the profile has no vertices on the
                // z axis.
                if (System.Math.Abs(collection[i].ParaValues[0]) > SPAHelper.ALMOST_ZERO)
                {
                    lvect.Add(new Vector3(x, y, collection[i].ParaValues[1]));
                }
            }
            Body bodyip = null;
            Vector3[] vectors = lvect.ToArray();
            // With no offset between axes 1 and 2 the points are filled as a polygon. Otherwise a
            // polyline is built and a surface is made from its first wire.
            if (!_wsRobot.Axis12_Exist_offset)
            {
                bodyip = Body.CreateSurfacePolygon(vectors);
            }
            else
            {
                Body polyline = Body.CreatePolyLine(vectors);
                bodyip = Body.CreateSurfaceFromCurve(polyline.Wires[0]);
            }
            // A thin strip 4 mm wide, reaching from z = -10 to 10 through the base axis in the
            // same plane, is used to split the profile where it crosses the axis.
            double halfWidth = 0.002;
            List<Vector3> lvectBase = new List<Vector3>();//robot base points
            lvectBase.Add(new Vector3(halfWidth * System.Math.Cos(upper), halfWidth * System.Math.Sin(upper), -10));
            lvectBase.Add(new Vector3(halfWidth * System.Math.Cos(upper + System.Math.PI), halfWidth * System.Math.Sin(upper + System.Math.PI), -10));
            lvectBase.Add(new Vector3(halfWidth * System.Math.Cos(upper + System.Math.PI), halfWidth * System.Math.Sin(upper + System.Math.PI), 10));
            lvectBase.Add(new Vector3(halfWidth * System.Math.Cos(upper), halfWidth * System.Math.Sin(upper), 10));
            Body bodyBase = Body.CreateSurfacePolygon(lvectBase.ToArray());

            // Cut2 splits the profile face by the strip, and each resulting body is swept on its
            // own below.
            Body[] bodies = bodyip.Cut2(bodyBase);//part that we don't need.


            Body circle = null;
            // A span of just under two pi or more sweeps along a full circle; any smaller span
            // uses an arc.
            if (System.Math.Abs(upper - lower) >= 6.283175307179587)
            {
                circle = Body.CreateCircle(Matrix4.Identity, radius);
                circle.Name = "Circle";
            }
            else
            {
                // The arc passes through the start, end and mean angles at the sweep radius. For
                // example, upper -π/2 and lower π/2 give a middle of 0, so the arc goes through
                // (radius, 0, 0).
                Vector3 arcp1 = new Vector3(System.Math.Cos(upper) * radius, System.Math.Sin(upper) * radius, 0);
                Vector3 arcp2 = new Vector3(System.Math.Cos(lower) * radius, System.Math.Sin(lower) * radius, 0);
                double middle = (upper + lower) / 2;

                Vector3 arcp3 = new Vector3(System.Math.Cos(middle) * radius, System.Math.Sin(middle) * radius, 0);
                circle = Body.CreateArc(arcp1, arcp2, arcp3);
                circle.Name = "Arc";
            }

            SweepOptions options = new SweepOptions();
            // Each piece's first face is extruded along the path wire with MakeSolid set, so every
            // sweep gives a closed body.
            options.MakeSolid = true;
            List<Body> bodyLists = new List<Body>();
            foreach (Body bd in bodies)
            {
                Body[] bds = Body.Extrude(bd.Faces[0], new Vector3(0, 0, 1), circle.Wires[0], options);
                foreach (Body b in bds)
                {
                    bodyLists.Add(b);
                }
            }

            {
                List<Body> lb = new List<Body>();

                // The first swept body starts the result. Each later body is joined to the current
                // head of lb, and that head is replaced by the join results. With no swept bodies,
                // the part ends up with no bodies.
                if (bodyLists.Count > 0)
                {
                    lb.Add(bodyLists[0]);
                    bodyLists.RemoveAt(0);
                }

                for (int i = bodyLists.Count - 1; i >= 0; i--)
                {
                    Body[] bd1 = lb[0].Join(bodyLists[i], false);
                    lb.RemoveAt(0);
                    foreach (Body bdd in bd1)
                    {
                        lb.Add(bdd);
                    }
                    bodyLists.RemoveAt(i);
                }
                Part p = new Part();
                // IsShown and IsPartInStation find the part in the station by this name.
                p.Name = "WorkSpace_" + _wsRobot.Name;
                foreach (Body b in lb)
                {
                    p.Bodies.Add(b);
                }
                p.Transform.GlobalMatrix = _wsRobot.Location;
                Matrix4 matRobot = _wsRobot.Location;
                // With the wrist down, the part is lowered by WristExtention along the robot
                // frame's own z axis, because the offset is multiplied on the right.
                if (_wsLimit.WristDown)
                {
                    Matrix4 mt = Matrix4.Identity;
                    mt.Translation = new Vector3(0, 0, -this.WristExtention);
                    p.Transform.GlobalMatrix = matRobot.Multiply(mt);
                }
                // When both wrist flags are set, this later assignment decides the placement, and
                // the part sits at the robot location with no offset.
                if (_wsLimit.WristHorizontal)
                {
                    p.Transform.GlobalMatrix = matRobot;
                }
                return p;
            }
        }
    }
}
