/*
 * Keeps a single library of cutter parts and keeps it in step with the tool data declarations in
 * the active station's task. A cutter is tied to its tool data by a GUID attribute that both
 * carry. `CutterLib` loads the list through `CutterSerializer` and then syncs it. Its mount
 * methods take the first cutter component off the target tool and attach the chosen cutter at the
 * frame that `MountingInfor` resolves from a mechanism, link and frame name. The mount methods
 * that also replace tool data rebuild it from that frame. `OnProjectSaving` detaches mounted
 * cutters and remembers them, and `OnProjectSaved` remounts them, so the two must be called as a
 * pair in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class CutterLib
    {
        /// <summary>
        /// Shared instance; the constructor is private, so this is the only library.
        /// </summary>
        public static CutterLib Instance = new CutterLib();

        public List<Cutter> CutterList { get { return _list; } }
        /// <summary>
        /// `Load` replaces this list wholesale, so a list taken from `CutterList` before a `Load`
        /// is no longer the library's list.
        /// </summary>
        List<Cutter> _list = new List<Cutter>();
        /// <summary>
        /// Holds the cutters detached by `OnProjectSaving` until `OnProjectSaved` remounts them.
        /// </summary>
        List<Cutter> _backupList = new List<Cutter>();

        CutterLib()
        {
        }
        /// <summary>
        /// Runs two passes. The first drops library cutters whose tool data
        /// `SearchTooldataOfCutterInStation` does not find. The second deletes each tool data
        /// declaration that `IsCreateByToolBuilder` accepts but no library cutter matches by GUID.
        /// Without an active station nothing changes.
        /// </summary>
        public void SyncCutterLibWithRobotStudio()
        {
            Station station = Station.ActiveStation;
            if (station != null)
            {
                // Walks backward so that `RemoveAt` does not shift the next unvisited cutter into
                // the index just checked.
                for (int i = _list.Count - 1; i >= 0; i--)
                {
                    Cutter cutter = _list[i];
                    if (CutterHelper.SearchTooldataOfCutterInStation(cutter) == null)
                        _list.RemoveAt(i);
                }

                foreach (RsDataDeclaration dd in station.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    RsToolData rd = (RsToolData)dd;
                    if (CutterHelper.IsCreateByToolBuilder(rd))
                        if (GetCutterByRsTooldata(rd) == null)
                            DeleteTooldataInStation(rd.Name);
                }
            }
        }
        /// <summary>
        /// Returns true whenever it returns; any exception from the serializer or the sync
        /// propagates to the caller.
        /// </summary>
        public bool Load()
        {
            CutterSerializer s = new CutterSerializer();
            _list = s.Load();
            
            SyncCutterLibWithRobotStudio();

            return true;
        }
        public void Save()
        {
            CutterSerializer s = new CutterSerializer();
            s.Save(_list);
        }

        /// <summary>
        /// Tries indexes 0, 1, 2 and so on, and returns the first name that is neither in the
        /// library nor the base of an existing station data name. The loop has no upper bound.
        /// </summary>
        public string GetUniqueCutterName()
        {
            int i = 0;
            while (true)
            {
                string name = CutterHelper.MakeCutterName(i);
                bool a = IsLibIncludeCutter(name);
                bool b = CutterHelper.IsDataInStation(CutterHelper.MakeToolDataNameOfCutter(name));
                if (a == false && b == false)
                    return name;
                i++;
            }
        }
        public string GetUniqueCutterName(double diameter, double length)
        {
            int i = 0;
            while (true)
            {
                string name = CutterHelper.MakeCutterName(diameter, length, i);
                bool a = IsLibIncludeCutter(name);
                bool b = CutterHelper.IsDataInStation(CutterHelper.MakeToolDataNameOfCutter(name));
                if (a == false && b == false)
                    return name;
                i++;
            }
        }
        /// <summary>
        /// The first candidate is the increment of `refname`, so `refname` itself is never returned
        /// even when it is free.
        /// </summary>
        public string GetUniqueCutterName(string refname)
        {
            string name = refname;
            int i = 0;
            while (true)
            {
                name = StringIncrement.Inc(name);
                bool a = IsLibIncludeCutter(name);
                bool b = CutterHelper.IsDataInStation(CutterHelper.MakeToolDataNameOfCutter(name));
                if (a == false && b == false)
                    return name;
                i++;
            }
        }
        public Cutter GetCutterByName(string cuttername)
        {
            foreach (Cutter c in _list)
            {
                if (c.Name == cuttername)
                    return c;
            }
            return null;
        }
        /// <summary>
        /// Returns null for tool data that `IsCreateByToolBuilder` rejects. Otherwise it returns
        /// the first library cutter whose GUID attribute equals the one read from the tool data.
        /// </summary>
        public Cutter GetCutterByRsTooldata(RsToolData rt)
        {
            bool b = CutterHelper.IsCreateByToolBuilder(rt);
            if (b == true)
            {
                string id = CutterHelper.ReadGuid(rt);
                foreach (Cutter g in _list)
                {
                    string gid = CutterHelper.ReadGuid(g);
                    if (id == gid)
                        return g;
                }
            }
            return null;
        }
        /// <summary>
        /// Removes only the first cutter with that name. Returning right after `Remove` keeps the
        /// foreach from continuing over a modified list.
        /// </summary>
        public void DeleteCutterInLibrary(string cuttername)
        {
            foreach (Cutter g in _list)
            {
                if (g.Name == cuttername)
                {
                    _list.Remove(g);
                    return;
                }
            }
        }
        public Cutter CreateCutterInLibrary(string cuttername, Color color, double radius, double length, bool roundtip, MountingInfor mountinfo)
        {
            Cutter g = new Cutter(cuttername, color, radius, length, roundtip, mountinfo);
            _list.Add(g);
            return g;
        }
        public void AddCutterInLibrary(Cutter cutter)
        {
            _list.Add(cutter);
        }
        /// <summary>
        /// The tool found by `ToolGcName` and the mount frame must both exist. `GetMountFrame`
        /// returns null otherwise, so callers check `MountInfo.Exist()` first.
        /// </summary>
        public void AddCutterGeometryInStation(Cutter cutter)
        {
            Mechanism tool = CutterHelper.GetToolInStationByName(cutter.MountInfo.ToolGcName);
            tool.AdditionalComponents.Add(cutter);

            MountingInfor infor = cutter.MountInfo;
            Frame frame = infor.GetMountFrame();
            frame.Attach(cutter, true, Matrix4.Identity);
        }
        /// <summary>
        /// Clears old declarations both by the derived data name and by GUID, so a stale
        /// declaration that matches on only one of them is removed before the new one is added.
        /// </summary>
        public void AddCutterTooldataInStation(Cutter cutter)
        {
            DeleteTooldataInStation(CutterHelper.MakeToolDataNameOfCutter(cutter.Name));
            DeleteTooldataOfCutterInStation(cutter);

            RsToolData toolData = cutter.GetRsToolData();
            Station.ActiveStation.ActiveTask.DataDeclarations.Add(toolData);
        }
        /// <summary>
        /// Only the first `Cutter` found among the tool's additional components is removed. The
        /// break is required because the collection was just modified.
        /// </summary>
        public void DeleteAllCutterGeometryOfTooLInStation(string toolname)
        {
            Mechanism tool = CutterHelper.GetToolInStationByName(toolname);
            foreach (GraphicComponent gc in tool.AdditionalComponents)
            {
                if (gc is Cutter == true)
                {
                    tool.AdditionalComponents.Remove(gc);
                    break;  // do not use iterator after removed element
                }
            }
        }
        /// <summary>
        /// Looks only in the "user" module scope; a name that is not found there is ignored.
        /// </summary>
        public void DeleteTooldataInStation(string tooldataname)
        {
            // delete in workspace -> record to sync data
            Station s = Station.ActiveStation;
            RsDataDeclarationCollection ddc = s.ActiveTask.DataDeclarations;

            RsDataDeclaration dd = s.ActiveTask.FindDataDeclarationFromModuleScope(tooldataname, "user");
            if (dd != null)
            {
                ddc.Remove(dd);
            }
        }
        
        /// <summary>
        /// Removes the first declaration whose GUID attribute equals the cutter's.
        /// </summary>
        public void DeleteTooldataOfCutterInStation(Cutter cutter)
        {
            // delete in workspace -> record to sync data
            Station s = Station.ActiveStation;
            RsDataDeclarationCollection ddc = s.ActiveTask.DataDeclarations;

            string id = CutterHelper.ReadGuid(cutter);
            foreach (RsDataDeclaration dd in ddc)
            {
                string did = CutterHelper.ReadGuid(dd);
                if (id == did)
                {
                    ddc.Remove(dd);
                    return;
                }
            }
        }
        /// <summary>
        /// Remove, attach, replace tool data: the same sequence as the name-based overload, with
        /// the cutter found by GUID instead. Returns false when no cutter matches or its mount
        /// frame is missing, and then the station is unchanged.
        /// </summary>
        public bool ChangeCutterBy(RsToolData rt)
        {
            Cutter cutter = GetCutterByRsTooldata(rt);
            if (cutter != null && cutter.MountInfo.Exist())
            {
                DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                AddCutterGeometryInStation(cutter);
                AddCutterTooldataInStation(cutter);
                return true;
            }
            return false;
        }
        public bool ChangeCutterBy(string newcuttername)
        {
            Cutter cutter = GetCutterByName(newcuttername);
            if (cutter != null && cutter.MountInfo.Exist())
            {
                DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                AddCutterGeometryInStation(cutter);
                AddCutterTooldataInStation(cutter);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same as `ChangeCutterBy`, but the station's tool data is left as it is.
        /// </summary>
        public bool MountCutterGeometry(string newcuttername)
        {
            Cutter cutter = GetCutterByName(newcuttername);
            if (cutter != null && cutter.MountInfo.Exist())
            {
                DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                AddCutterGeometryInStation(cutter);
                return true;
            }
            return false;
        }
        public bool MountCutterGeometry(RsToolData rd)
        {
            Cutter cutter = GetCutterByRsTooldata(rd);
            if (cutter != null && cutter.MountInfo.Exist())
            {
                DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                AddCutterGeometryInStation(cutter);
                return true;
            }
            return false;
        }

        bool IsLibIncludeCutter(string cuttername)
        {
            if (_list != null)
            {
                foreach (Cutter g in _list)
                {
                    if (g.Name == cuttername)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Compares by reference, so a different cutter object with the same name does not count as
        /// mounted. An unknown tool gives false.
        /// </summary>
        bool IsCutterMounted(Cutter c)
        {
            Mechanism tool = CutterHelper.GetToolInStationByName(c.MountInfo.ToolGcName);
            if (tool != null)
            {
                foreach (GraphicComponent gc in tool.AdditionalComponents)
                {
                    if ((object)gc == (object)c)
                        return true;
                }
            }
            return false;
        }
        public void RemoveAllCutterGeometry()
        {
            foreach (Cutter c in _list)
            {
                if (IsCutterMounted(c) == true)
                {
                    DeleteAllCutterGeometryOfTooLInStation(c.MountInfo.ToolGcName);
                }
            }
        }
        /// <summary>
        /// Detaches each mounted cutter before `Save`, so cutter geometry is off the tools while
        /// the project is saved, and records each one for `OnProjectSaved`.
        /// </summary>
        public void OnProjectSaving()
        {
            _backupList.Clear();
            foreach (Cutter c in _list)
            {
                if (IsCutterMounted(c) == true)
                {
                    DeleteAllCutterGeometryOfTooLInStation(c.MountInfo.ToolGcName);
                    _backupList.Add(c);
                }
            }
            Save();
        }

        /// <summary>
        /// Remounts by name. A cutter removed from the library or left without its mount frame in
        /// between makes `MountCutterGeometry` return false and is skipped.
        /// </summary>
        public void OnProjectSaved()
        {
            foreach (Cutter c in _backupList)
            {
                MountCutterGeometry(c.Name);
            }
            _backupList.Clear();
        }
    }

    /// <summary>
    /// Dimensions are kept in millimetres, and geometry is built in metres by dividing by 1000.
    /// </summary>
    public class Cutter : Part
    {
        public double Radius { get { return _radius; } }
        public double Length { get { return _length; } }
        public bool BallTip { get { return _balltip; } }
        public MountingInfor MountInfo { get; set; }

        double _radius;
        double _length;
        bool _balltip;
        /// <summary>
        /// Millimetres taken off the modelled body length; the tip frame still sits at the full
        /// `Length`.
        /// </summary>
        double _tempCompdist = 0.2;

        /// <summary>
        /// Reuses tool data that is already in the station if one is found; otherwise it builds a
        /// new declaration that is not added to the station.
        /// </summary>
        public RsToolData GetRsToolData()
        {
            RsToolData toolData = CutterHelper.SearchTooldataOfCutterInStation(this);
            if (toolData == null)
            {
                toolData = CreateToolData();
            }
            return toolData;
        }
        /// <summary>
        /// The tool frame is the mount frame's transform multiplied by this cutter's first frame,
        /// the tip frame made by `createFrame`. The tagged GUID is what lets
        /// `GetCutterByRsTooldata` and `DeleteTooldataOfCutterInStation` match the data back to
        /// this cutter.
        /// </summary>
        RsToolData CreateToolData()
        {
            string name = CutterHelper.MakeToolDataNameOfCutter(Name);
            Frame frame = MountInfo.GetMountFrame();
            if (MountInfo.ToolData == null) // a library read back from the station keeps no tooldata: take the tool's
                MountInfo.ToolData = CutterHelper.SearchAttachedtoolFrames().Find(m => m.Infor == MountInfo.Infor)?.ToolData;
            RsToolData toolData = createToolDataBasedOn(name, frame.Transform,
                Frames[0].Transform.Matrix, MountInfo.ToolData.LoadData);

            string cutterguid = CutterHelper.ReadGuid(this);

            CutterHelper.AddAttributeCreator(toolData);
            CutterHelper.AddAttributeGUID(toolData, cutterguid);

            return toolData;
        }

        /// <summary>
        /// Takes the GUID as given instead of generating one, so tool data already tagged with that
        /// GUID still matches this cutter.
        /// </summary>
        public Cutter(string cuttername, Color color, double radius, double length, bool roundtip, MountingInfor mountinfo, string guid)
            :base(true)
        {
            MountInfo = mountinfo;

            createPart(cuttername, color, radius, length, roundtip);
            createFrame(length);
            CutterHelper.AddAttributeCreator(this);
            CutterHelper.AddAttributeGUID(this, guid);
        }

        public Cutter(string cuttername, Color color, double radius, double length, bool roundtip, MountingInfor mountinfo)
            :base(true)
        {
            MountInfo = mountinfo;

            createPart(cuttername, color, radius, length, roundtip);
            createFrame(length);
            string cutterguid = CutterHelper.GenerateGUID();
            CutterHelper.AddAttributeCreator(this);
            CutterHelper.AddAttributeGUID(this, cutterguid);

            // The tool data is built here but never added to the station. It is built only
            // after the GUID is assigned, and only when the mount frame exists.
            RsToolData toolData = MountInfo.Exist() ? CreateToolData() : null;
        }

        /// <summary>
        /// Example: radius 5 and length 30 with roundtip. The length becomes 29.8, which is at
        /// least 10, so the cylinder is 24.8 mm (0.0248 m) long. A 0.005 m sphere centred at its
        /// end gives a tip reaching 29.8 mm, and the pieces of `sphere.Cut2(cylinder)` are added
        /// next to the cylinder. With radius 20 the check fails and a plain 29.8 mm cylinder is
        /// built, while `BallTip` still reports true.
        /// </summary>
        void createPart(string cuttername, Color color, double radius, double length, bool roundtip)
        {
            Visible = true;
            UIVisible = true;
            Name = cuttername;
            Color = color;

            _radius = radius;
            _length = length;

            _balltip = roundtip;
            length -= _tempCompdist;            
            if (roundtip == true && length >= 2 * radius)
            {
                //if the cutter is too short, it is not a ball end cutter!
                //length must be greater or equal to twice of radius

                double cylinderlength = length - radius;
                Body cylinder = Body.CreateSolidCylinder
                    (Matrix4.Identity, radius / 1000.0, cylinderlength / 1000.0);
                cylinder.Color = color;
                Bodies.Add(cylinder);

                Body sphere = Body.CreateSolidSphere
                    (new Vector3(0, 0, cylinderlength / 1000.0), radius / 1000.0);
                sphere.Color = color;

                Body[] newbody = sphere.Cut2(cylinder);
                foreach (Body b in newbody)
                {
                    b.Color = color;
                    Bodies.Add(b);
                }
            }
            else
            {
                Body cylinder = Body.CreateSolidCylinder
                    (Matrix4.Identity, radius / 1000.0, length / 1000.0);
                cylinder.Color = color;
                Bodies.Add(cylinder);
            }

        }
        /// <summary>
        /// Puts the tip frame on the z axis at the full length, for example 30 mm gives 0.03 m. It
        /// becomes `Frames[0]`, which `CreateToolData` reads.
        /// </summary>
        void createFrame(double length)
        {
            Frame frame = new Frame();
            Matrix4 ma = new Matrix4(new Vector3(0, 0, length / 1000.0));
            frame.Transform.Matrix = ma;
            frame.Visible = true;
            frame.UIVisible = true;
            frame.Name = CutterHelper.MakeFrameNameOfCutter(Name);
            Frames.Add(frame);
        }
        /// <summary>
        /// TCP = parent × relative, so the cutter tip is expressed in the mount frame's parent
        /// coordinates. The frame size is doubled from the new declaration's default.
        /// </summary>
        RsToolData createToolDataBasedOn(string tooldataname, Transform parentCoordinate, Matrix4 mRelative,RsLoadData loadData)
        {
            RsToolData td = new RsToolData();
            td.Name = tooldataname;
            td.RobotHold = true;

            Matrix4 ma = parentCoordinate.Matrix.Multiply(mRelative);
            td.Frame.Matrix = ma;
            td.LoadData = loadData;
            td.FrameSize = td.FrameSize * 2;

            td.ShowName = true;
            td.Visible = false; // do not show coordinate
            td.UIVisible = true;
            return td;
        }
    }

    /// <summary>
    /// `Infor` joins the three names with commas and `Load` splits them back. A name that contains
    /// a comma gives more than three parts, so `Load` returns null for it.
    /// </summary>
    public class MountingInfor
    {
        // example: Yumi_IRB_14000_Piece_Holder_Left_Link,Cutter,T_ROB_L
        // mechanism name: Yumi_IRB_14000_Piece_Holder_Left_Link
        // link name of mechanism: Cutter
        // frame name of mechanism: T_ROB_L

        public RsToolData ToolData { get; set; }
        public string ToolGcName { get { return _toolGcName; } }
        public string LinkName { get { return _linkname; } }
        public string FrameName { get { return _framename; } }
        public string Infor
        {
            get { return _toolGcName + "," + _linkname + "," + _framename; }
        }
        string _toolGcName;
        string _linkname;
        string _framename;

        public MountingInfor()
        {
        }
        public MountingInfor(string mecname, string linkname, string framename)
        {
            _toolGcName = mecname;
            _linkname = linkname;
            _framename = framename;
        }
        public static MountingInfor Load(string info)
        {
            string[] array = info.Split(new char[] { ',' });
            if (array.Length != 3)
                return null;

            string mechanismname = array[0];
            string linkname = array[1];
            string framename = array[2];
            
            return new MountingInfor(mechanismname, linkname, framename);
        }
        /// <summary>
        /// Gives the same answer as `GetMountFrame() != null`, through the same mechanism, link and
        /// frame lookup.
        /// </summary>
        public bool Exist()
        {            
            Mechanism mec = CutterHelper.GetAttachedToolInStationByName(_toolGcName);
            if (mec == null)
                return false;

            GraphicComponent linkgc = SearchLink(mec.GraphicComponents, _linkname);
            if (linkgc == null)
                return false;

            Frame fr = SearchFrame(linkgc.Frames, _framename);
            if (fr == null)
                return false;

            return true;
        }
        public Frame GetMountFrame()
        {
            Mechanism mec = CutterHelper.GetAttachedToolInStationByName(_toolGcName);
            if (mec == null)
                return null;

            GraphicComponent linkgc = SearchLink(mec.GraphicComponents, _linkname);
            if (linkgc == null)
                return null;

            Frame fr = SearchFrame(linkgc.Frames, _framename);
            if (fr == null)
                return null;

            return fr;
        }

        /// <summary>
        /// First component with a matching name; a duplicate name later in the collection is never
        /// reached.
        /// </summary>
        GraphicComponent SearchLink(GraphicComponentCollection gcc, string linkname)
        {
            foreach (GraphicComponent gc in gcc)
            {
                if (gc.Name == linkname)
                    return (gc);
            }
            return null;
        }
        Frame SearchFrame(FrameCollection fc, string framename)
        {
            foreach (Frame f in fc)
            {
                if (f.Name == framename)
                    return f;
            }
            return null;
        }
    }


}
