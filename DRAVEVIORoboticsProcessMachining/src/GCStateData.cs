/*
 * Tracks the modal and per-block state of a G-code interpreter and turns one block's words into
 * one tool-path record, a CLBaseInfo or a CLCircleInfo. The keyword handlers (UpdateGBehavior and
 * the Update*Keyword methods) store each word's value together with a flag. PrepareNext clears
 * those flags, while motion mode, units, plane, distance mode, feed mode, spindle state, tool
 * height compensation and position carry over between blocks. UpdateNoModalState applies a work
 * offset choice or a zero reset, SkipFlag tells whether the block yields motion, and Execute
 * builds the record from the current motion mode, feed and pending path attributes. Position is
 * kept in both machine and program coordinates, with machine equal to program plus origin on each
 * axis.
 */
#region Using directives
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
#endregion

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Record and execute a lot of CNC states
    /// </summary>
    public class GCStateData
    {
        #region private members
        /// <summary>
        /// Tool direction used when not in 5-axis mode, and the starting value in 5-axis mode; each
        /// 5-axis move overwrites it with the direction it computes.
        /// </summary>
        private Vector3 _InitToolVector = Vector3.ZVector;
        /// <summary>
        /// Current machine position in millimeters, X Y Z; every update keeps it equal to
        /// _CurProgCoordPos plus _CurProgCoordSys on each axis.
        /// </summary>
        private double[] _MachCoordPos = new double[3];
        private double[] _MachCoordRot = new double[3];

        /// <summary>
        /// Origin of the program coordinates, given in machine coordinates; set from a work offset
        /// entry or by a zero reset.
        /// </summary>
        private double[] _CurProgCoordSys = new double[3];
        private double[] _CurProgCoordPos = new double[3];

        /// <summary>
        /// Work offset table indexed by _CoordIndex (0 to 5). The constructor keeps the caller's
        /// list reference, and each entry that is used needs at least three values.
        /// </summary>
        private List<double[]> _listSubCoordSys;

        /// <summary>
        /// X Y Z values of the current block, already converted to millimeters; the matching flag
        /// tells whether the word appeared in the block.
        /// </summary>
        private double[] _CommPos = new double[3];
        private bool[] _CommFlagPos = new bool[3];
        /// <summary>
        /// A B C values, stored unconverted. PrepareNext clears only the flags, so the last angles
        /// given stay here and feed every later 5-axis forward kinematics call.
        /// </summary>
        private double[] _CommRot = new double[3];
        private bool[] _CommFlagRot = new bool[3];
        /// <summary>
        /// Arc center offsets I J K in millimeters, indexed 0 to 2 by letter.
        /// </summary>
        private double[] _CommIJK = new double[3];
        private bool[] _CommFlagIJK = new bool[3];
        private double _CommRadius;
        private bool _CommFlagRadius;

        private bool _Is5Axis;

        /// <summary>
        /// True when X Y Z words are absolute positions; false when they are increments added to
        /// the previous position.
        /// </summary>
        private bool AbsoluteMode;

        /// <summary>
        /// Read by GetMillimeterValue at the moment a word is converted.
        /// </summary>
        private bool MMUnit;

        /// <summary>
        /// Set once any motion mode command is seen; SkipFlag reports every block as skipped until
        /// then.
        /// </summary>
        private bool _IsMotion;
        /// <summary>
        /// Set by a zero reset in UpdateNoModalState so that block produces no motion; PrepareNext
        /// clears it.
        /// </summary>
        private bool _skipflag;

        private bool _ToolHeightCompEnabled;
        private int _H;
        /// <summary>
        /// Offset in millimeters looked up from the H number; added to Z words only while
        /// _ToolHeightCompEnabled is true.
        /// </summary>
        private double _toolHeightComp;

        /// <summary>
        /// Normal of the active arc plane: Z for XY, Y for ZX, X for ZY. It selects which IJK words
        /// count for an arc.
        /// </summary>
        private Axis PlaneNormalAxis;

        /// <summary>
        /// Motion mode at the last Execute call; it stays None until Execute has run once, which
        /// SkipFlag checks.
        /// </summary>
        private NC_MoveType PreMotionMode = NC_MoveType.None;
        private NC_MoveType MotionMode = NC_MoveType.None;

        /// <summary>
        /// Holds an e_Federate value as int and selects how pvCalculateFeed reads the F word.
        /// </summary>
        private int FederateType;
        private double _CommFederate;
        private bool _IsSetFederate;

        /// <summary>
        /// Feed written to every record; it keeps its value across blocks when no F or S word
        /// changes it.
        /// </summary>
        private float _feedRate;

        /// <summary>
        /// Holds an e_Spindle value as int; after Init only CW and CCW are ever set.
        /// </summary>
        private int SpindleType;
        private double _CommSpindle;
        private bool _IsSetSpindle;

        /// <summary>
        /// Per-block switch: the X Y Z words of this block are machine coordinates rather than
        /// program coordinates.
        /// </summary>
        private bool _InMachineCoord;
        private int _CoordIndex;
        /// <summary>
        /// Pending work offset change, consumed by UpdateNoModalState.
        /// </summary>
        private bool _ChangeSubCoord;

        private bool _IsSetG92;

        /// <summary>
        /// Pending path attributes, each attached once to the next record by Execute. In the
        /// integer fields -1 means nothing pending, so the first record reports tool 0 and work
        /// offset 0.
        /// </summary>
        private bool _newPath = true;
        private int _newToolNumber = 0;
        private int _newSubCoord = 0;
        private bool _new3_2 = false;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listSubCoord"></param>
        /// <param name="is5Axis"></param>
        public GCStateData(List<double[]> listSubCoord, bool is5Axis)
        {
            _listSubCoordSys = listSubCoord;
            _Is5Axis = is5Axis;
            Init();
        }

        /// <summary>
        /// Initialize modal states
        /// </summary>
        private void Init()
        {
            AbsoluteMode = true;
            MMUnit = true;
            _IsMotion = false;
            PlaneNormalAxis = Axis.Z;
            FederateType = (int)e_Federate.E_FEDERATE_G94;
            SpindleType = (int)e_Spindle.E_SPINDLE_STOP;

            _newPath = true;
            _newToolNumber = 0;
            _newSubCoord = 0;
            _new3_2 = false;

            _ToolHeightCompEnabled = false;
            _H = 0;
            _toolHeightComp = 0.0;
        }

        /// <summary>
        /// Prepare all command flags and states before excute commands in one block(row)
        /// </summary>
        public void PrepareNext()
        {
            // Clears only flags and per-block switches. Stored values in _CommPos, _CommIJK, feed
            // and spindle stay, but without their flags they are not applied again.
            _InMachineCoord = false;
            _skipflag = false;

            _CommFlagIJK[0] = _CommFlagIJK[1] = _CommFlagIJK[2] = false;
            _CommFlagRadius = false;
            _CommFlagPos[0] = _CommFlagPos[1] = _CommFlagPos[2] = false;
            _CommFlagRot[0] = _CommFlagRot[1] = _CommFlagRot[2] = false;

            _IsSetFederate = false;
            _IsSetSpindle = false;
        }

        /// <summary>
        /// Rapid and linear modes give a CLBaseInfo and arc modes a CLCircleInfo; any other mode
        /// leaves cl null. The stored user-defined events and attributes are added, the feed is
        /// recomputed, and pending path attributes are attached once and reset.
        /// </summary>
        public CLBaseInfo Execute()
        {
            // Recorded before the switch, so SkipFlag sees afterwards that a block ran in this
            // mode.
            PreMotionMode = MotionMode;

            CLBaseInfo cl = null;

            try
            {
                switch (MotionMode)
                {
                    case NC_MoveType.Rapid:
                        cl = pvGetRapidLinearCL(true);
                        cl.AddUDEAtts(UDEAttList);
                        cl.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.Linear:
                        cl = pvGetRapidLinearCL(false);
                        cl.AddUDEAtts(UDEAttList);
                        cl.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.CW_Arc:
                        cl = pvGetCircularCL(true);
                        cl.AddUDEAtts(UDEAttList);
                        cl.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.CCW_Arc:
                        cl = pvGetCircularCL(false);
                        cl.AddUDEAtts(UDEAttList);
                        cl.AddUDEs(UDElist);
                        break;
                }

                // Runs for every mode, so an F or S word in a block without motion still updates
                // _feedRate for later records.
                pvCalculateFeed();

                if (cl != null)
                {
                    cl.Feed = _feedRate;
                    // _newPath starts true and is set again by each rapid command, so the first
                    // record, and the first after each rapid command, carries the rapid-move
                    // attribute.
                    if (_newPath)
                    {
                        cl.AddPathAttr(PathAttribute.rapidMove());
                        _newPath = false;
                    }
                    // Example: T5 sets _newToolNumber to 5; the next record gets toolChange(5),
                    // and the field drops to -1 so later records carry no tool attribute.
                    if (_newToolNumber >= 0)
                    {
                        cl.AddPathAttr(PathAttribute.toolChange(_newToolNumber));
                        _newToolNumber = -1;
                    }
                    if (_newSubCoord >= 0)
                    {
                        cl.AddPathAttr(PathAttribute.planeChange(_newSubCoord));
                        _newSubCoord = -1;
                    }
                    if (_new3_2)
                    {
                        cl.AddPathAttr(PathAttribute.planeChange3_2());
                        _new3_2 = false;
                    }
                }
            }
            catch
            {

            }

            // Any exception during record building ends the block here, and cl is returned as it
            // stood, for example null when pvGetCircularCL returned null.
            return cl;
        }

        /// <summary>
        /// Calculate feed rate
        /// </summary>
        private void pvCalculateFeed()
        {
            // G93 takes the reciprocal of F, G94 takes F itself and G95 takes F times S. Each is
            // converted to millimeters and divided by 60, turning a per-minute rate into a
            // per-second one. Example: G94 in inch mode with F60 gives 60 × 25.4 / 60 = 25.4.
            if ( _IsSetFederate )
            {
                switch ((e_Federate)FederateType)
                { 
                    case e_Federate.E_FEDERATE_G93:
                        _feedRate = (float)GetMillimeterValue(1.0 / _CommFederate)/60f;
                        break;
                    case e_Federate.E_FEDERATE_G94:
                        _feedRate = (float)GetMillimeterValue(_CommFederate)/60f;
                        break;
                    case e_Federate.E_FEDERATE_G95:
                        // Under G95 the rate changes only while the spindle state is CCW;
                        // otherwise the previous _feedRate stays.
                        if ((e_Spindle)SpindleType == e_Spindle.E_SPINDLE_CCW)
                        {
                            _feedRate = (float)GetMillimeterValue(_CommFederate * _CommSpindle)/60f;
                        }
                        break;
                }
            }

            // With the spindle CW, an S word in the block replaces the feed computed above with S
            // converted and divided by 60; S1200 in millimeter mode gives 20.
            if ( _IsSetSpindle && (e_Spindle)SpindleType == e_Spindle.E_SPINDLE_CW )
            {
                _feedRate = (float)GetMillimeterValue(_CommSpindle) / 60f;
            }
        }

        /// <summary>
        /// Update state of no modal commands
        /// </summary>
        public void UpdateNoModalState()
        {
            // A work offset choice takes precedence over a zero reset in the same call; _IsSetG92
            // then stays set and is applied by a later call.
            if (_ChangeSubCoord)
            {
                _ChangeSubCoord = false;
                // Requires an entry at _CoordIndex. The program position is recomputed so the
                // machine position stays put: machine X 100 with offset X 30 gives program X 70.
                double[] coord = _listSubCoordSys[_CoordIndex];
                for (int i = 0; i < 3; i++)
                {
                    _CurProgCoordSys[i] = coord[i];
                    _CurProgCoordPos[i] = _MachCoordPos[i] - _CurProgCoordSys[i];
                }
            }
            else if (_IsSetG92)
            {
                _IsSetG92 = false;
                // The reset block itself makes no move; SkipFlag returns true for it.
                _skipflag = true;
                for (int i = 0; i < 3; i++)
                {
                    // Shifts the origin so the current machine position reads as the given value.
                    // Example: machine X 100 and X20 give origin 80 and program X 20; an axis not
                    // given keeps its origin and program position. A Z word gets the tool height
                    // offset.
                    if (i == 2 && _CommFlagPos[2] && _ToolHeightCompEnabled)
                    {
                        _CommPos[2] += _toolHeightComp;
                    }
                    _CurProgCoordSys[i] = (_CommFlagPos[i]) ? _MachCoordPos[i] - _CommPos[i] : _CurProgCoordSys[i];
                    _CurProgCoordPos[i] = (_CommFlagPos[i]) ? _CommPos[i] : _CurProgCoordPos[i];
                }
            }
        }

        /// <summary>
        /// Calculae new target path point of the motion
        /// </summary>
        /// <returns></returns>
        private Vector3 pvUpdateMachineCoordinatePos()
        {
            // Axes without a word keep their previous position. Example in absolute mode with
            // origin X 50: X10 gives program 10 and machine 60; then an incremental X5 gives
            // program 15 and machine 65.
            for (int i = 0; i < 3; i++)
            {
                if (_CommFlagPos[i])
                {
                    // The tool height offset, taken as millimeters, is added to an absolute Z word
                    // only; it is added here, once the block's G90/G91 is known.
                    if (i == 2 && _ToolHeightCompEnabled && AbsoluteMode)
                    {
                        _CommPos[2] += _toolHeightComp;
                    }
                    // After G53 the word is a machine position, and the program position is
                    // derived from it using the same origin.
                    if (_InMachineCoord)
                    {
                        _MachCoordPos[i] = (AbsoluteMode) ? _CommPos[i] : _MachCoordPos[i] + _CommPos[i];
                        _CurProgCoordPos[i] = _MachCoordPos[i] - _CurProgCoordSys[i];
                    }
                    else
                    {
                        _CurProgCoordPos[i] = (AbsoluteMode) ? _CommPos[i] : _CurProgCoordPos[i] + _CommPos[i];
                        _MachCoordPos[i] = _CurProgCoordPos[i] + _CurProgCoordSys[i];
                    }
                    // Clearing the flag stops the same word from being applied twice if the
                    // position is rebuilt within this block.
                    _CommFlagPos[i] = false;
                }
            }

            // Returns machine coordinates; in 5-axis mode they are passed on to forward
            // kinematics.
            return new Vector3(_MachCoordPos[0], _MachCoordPos[1], _MachCoordPos[2]);
        }

        /// <summary>
        /// Get the current tool vector of the motion
        /// </summary>
        /// <returns></returns>
        private Vector3 pvUpdateMachineCoordinateRot()
        {
            // Returns the stored direction: the Z vector until it is set through InitToolVector or
            // by a 5-axis move.
            Vector3 rot = _InitToolVector;
            return rot;
        }

        /// <summary>
        /// Calculate new point position and direction of the linear motion
        /// </summary>
        /// <param name="position"></param>
        /// <param name="direction"></param>
        private void pvGetWCSPosDir(out Vector3 position, out Vector3 direction)
        {
            position = pvUpdateMachineCoordinatePos();
            direction = pvUpdateMachineCoordinateRot();

            // Forward kinematics of the shared five-axis model turns the machine position and the
            // A B C angles into a pose. Its translation becomes the position and its Z axis
            // becomes the tool direction.
            if (_Is5Axis)
            {
                Matrix4 pose = Kin5AxisCNCM.shared5AxisCNCM.ForwardKin(position, new Vector3(_CommRot));
                position = pose.Translation;
                direction = pose.GetAxisVector(Axis.Z);

                _CommFlagRot[0] = false;
                _CommFlagRot[1] = false;
                _CommFlagRot[2] = false;

                // Kept as the direction for later moves.
                _InitToolVector = direction;
            }
        }

        /// <summary>
        /// Create a CLBaseInfo of rapid or linear motion
        /// </summary>
        /// <param name="isRapid"></param>
        /// <returns></returns>
        private CLBaseInfo pvGetRapidLinearCL(bool isRapid)
        {
            CLBaseInfo cl = new CLBaseInfo();
            // Position and Direction are filled through out parameters; a rapid move is tagged as
            // a joint move.
            pvGetWCSPosDir(out cl.Position, out cl.Direction);
            cl.Type = isRapid ? CL_MoveType.Joint : CL_MoveType.Linear;

            return cl;
        }

        /// <summary>
        /// Determine if get any position info command
        /// </summary>
        /// <returns></returns>
        private bool pvIsSetPosition()
        {
            // True when any X Y Z word is still flagged in the block.
            return _CommFlagPos[0] || _CommFlagPos[1] || _CommFlagPos[2];
        }

        /// <summary>
        /// Determine if get any rotate info command
        /// </summary>
        /// <returns></returns>
        private bool pvIsSetRotation()
        {
            // True when any A B C word is flagged in the block.
            return _CommFlagRot[0] || _CommFlagRot[1] || _CommFlagRot[2];
        }

        /// <summary>
        /// Determine if get any IJK offset info command
        /// </summary>
        /// <returns></returns>
        private bool pvIsSetAnyIJK()
        {
            int index0 = 0;
            int index1 = 1;

            switch (PlaneNormalAxis)
            {
                case Axis.Y:
                    index1 = 2;
                    break;
                case Axis.X:
                    index0 = 2;
                    break;
                case Axis.Z:
                    // Do nothing, using default indices
                    break;
            }

            return _CommFlagIJK[index0] || _CommFlagIJK[index1];
        }

        /// <summary>
        /// Get IJK value by axis index
        /// </summary>
        /// <param name="index">axis index</param>
        /// <returns></returns>
        private double pvGetIJKValue(int index)
        {
            // Returns zero for a word that was not given and for the component along the plane
            // normal, so the offset vector lies in the arc plane.
            double val = 0.0;
            if (_CommFlagIJK[index])
            {
                switch (index)
                {
                    case 0:
                        if (PlaneNormalAxis != Axis.X)
                        {
                            val = _CommIJK[0];
                        }
                        break;
                    case 1:
                        if (PlaneNormalAxis != Axis.Y)
                        {
                            val = _CommIJK[1];
                        }
                        break;
                    case 2:
                        if (PlaneNormalAxis != Axis.Z)
                        {
                            val = _CommIJK[2];
                        }
                        break;
                }
            }

            return val;
        }

        /// <summary>
        /// Create a CLBaseInfo of circle motion
        /// </summary>
        /// <param name="isCW"></param>
        /// <returns></returns>
        private CLBaseInfo pvGetCircularCL(bool isCW)
        {
            // Without R or an in-plane offset no arc is built, and the position is left unchanged.
            if (!(pvIsSetAnyIJK() || _CommFlagRadius))
            {
                return null;
            }

            CLCircleInfo circle = new CLCircleInfo();
            pvGetWCSPosDir(out circle.Position, out circle.Direction);

            // R takes priority when both R and IJK words are given.
            if (_CommFlagRadius)
            {
                circle.Radius = _CommRadius;
            }
            else
            {
                double x = pvGetIJKValue(0);
                double y = pvGetIJKValue(1);
                double z = pvGetIJKValue(2);

                // The radius is the length of the start-to-center offset: I3 J4 gives 5. IsIJKFlag
                // stays false when that length is almost zero.
                circle.Radius = System.Math.Sqrt(x * x + y * y + z * z);
                circle.IsIJKFlag = !Globals.AlmostEquals(circle.Radius, 0.0);
                circle.IJKOffset = new Vector3(x, y, z);
            }
            circle.IsClockwise = (MotionMode == NC_MoveType.CW_Arc);
            // Unit vector of the plane normal taken from the identity matrix, for example (0, 0,
            // 1) for the XY plane.
            circle.RefNormal = Matrix4.Identity.GetAxisVector(PlaneNormalAxis);

            return circle;
        }

        /// <summary>
        /// Filled by UpdataUDE; nothing in this class clears it, so Execute adds every entry
        /// gathered so far to each record.
        /// </summary>
        public List<UDE> UDElist = new List<UDE>();

        /// <summary>
        /// Filled by UpdateUDEAtt and added to each record in the same way as UDElist.
        /// </summary>
        public List<UDEAtt> UDEAttList = new List<UDEAtt>();

        /// <summary>
        /// Appends an attribute built from behavior and the keyword's decimal text, then returns
        /// true.
        /// </summary>
        public bool UpdateUDEAtt(StructKeyword keyword, string behavior)
        {
            bool flag = false;
            UDEAtt uDEAtt = new UDEAtt(behavior, keyword.Decimal.ToString());
            this.UDEAttList.Add(uDEAtt);
            if (uDEAtt != null)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Appends an event built from behavior and the keyword's decimal text, with null as its
        /// third argument, then returns true.
        /// </summary>
        public bool UpdataUDE(StructKeyword keyword, string behavior)
        {
            bool flag = false;
            UDE uDE = new UDE(behavior, keyword.Decimal.ToString(), null);
            this.UDElist.Add(uDE);
            if (uDE != null)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Handles one parsed word. Modal commands change the stored state, and value words go to
        /// the Update*Keyword methods. Returns false for an unhandled behavior or when a value
        /// handler rejects the word; TOOL_CHANGE and TCPMode are accepted without any state change.
        /// </summary>
        public bool UpdateGBehavior(StructKeyword keyword, e_CNCBehavior behavior)
        {
            bool result = true;
            switch (behavior)
            {
                case e_CNCBehavior.RAPID:
                    MotionMode = NC_MoveType.Rapid;
                    _IsMotion = true;
                    _newPath = true;
                    break;
                case e_CNCBehavior.LINEAR:
                    MotionMode = NC_MoveType.Linear;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.CW_ARC:
                    MotionMode = NC_MoveType.CW_Arc;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.CCW_ARC:
                    MotionMode = NC_MoveType.CCW_Arc;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.PLANE_XY:
                    PlaneNormalAxis = Axis.Z;
                    break;
                case e_CNCBehavior.PLANE_ZX:
                    PlaneNormalAxis = Axis.Y;
                    break;
                case e_CNCBehavior.PLANE_ZY:
                    PlaneNormalAxis = Axis.X;
                    break;
                case e_CNCBehavior.MachineCoord:
                    // Lasts only for this block, because PrepareNext clears it.
                    _InMachineCoord = true;
                    break;
                case e_CNCBehavior.SubCoord0:
                    // The index is used by UpdateNoModalState; the _newSubCoord copy becomes the
                    // plane-change attribute that Execute attaches.
                    _CoordIndex = 0;
                    _ChangeSubCoord = true;
                    _newSubCoord = 0;
                    break;
                case e_CNCBehavior.SubCoord1:
                    _CoordIndex = 1;
                    _ChangeSubCoord = true;
                    _newSubCoord = 1;
                    break;
                case e_CNCBehavior.SubCoord2:
                    _CoordIndex = 2;
                    _ChangeSubCoord = true;
                    _newSubCoord = 2;
                    break;
                case e_CNCBehavior.SubCoord3:
                    _CoordIndex = 3;
                    _ChangeSubCoord = true;
                    _newSubCoord = 3;
                    break;
                case e_CNCBehavior.SubCoord4:
                    _CoordIndex = 4;
                    _ChangeSubCoord = true;
                    _newSubCoord = 4;
                    break;
                case e_CNCBehavior.SubCoord5:
                    _CoordIndex = 5;
                    _ChangeSubCoord = true;
                    _newSubCoord = 5;
                    break;
                case e_CNCBehavior.UNIT_INCH:
                    MMUnit = false;
                    break;
                case e_CNCBehavior.UNIT_MM:
                    MMUnit = true;
                    break;
                case e_CNCBehavior.ABSOLUTE:
                    AbsoluteMode = true;
                    break;
                case e_CNCBehavior.INCREMENTAL:
                    AbsoluteMode = false;
                    break;
                case e_CNCBehavior.ZERORESET:
                    _IsSetG92 = true;
                    break;
                case e_CNCBehavior.SPEED1:
                    FederateType = (int)e_Federate.E_FEDERATE_G93;
                    break;
                case e_CNCBehavior.SPEED2:
                    FederateType = (int)e_Federate.E_FEDERATE_G94;
                    break;
                case e_CNCBehavior.SPEED3:
                    FederateType = (int)e_Federate.E_FEDERATE_G95;
                    break;
                case e_CNCBehavior.SPINDLE_CW:
                    SpindleType = (int)e_Spindle.E_SPINDLE_CW;
                    break;
                case e_CNCBehavior.SPINDLE_CCW:
                    SpindleType = (int)e_Spindle.E_SPINDLE_CCW;
                    break;
                case e_CNCBehavior.TOOL_NUMBER:
                    // A negative number leaves nothing pending, since Execute attaches a tool only
                    // for values of zero or more.
                    _newToolNumber = keyword.IntValue;
                    break;
                case e_CNCBehavior.X:
                case e_CNCBehavior.Y:
                case e_CNCBehavior.Z:
                    result = UpdateXYZKeyword(behavior, ref keyword);
                    break;
                case e_CNCBehavior.A:
                case e_CNCBehavior.B:
                case e_CNCBehavior.C:
                    result = UpdateABCKeyword(behavior, ref keyword);
                    break;
                case e_CNCBehavior.I:
                case e_CNCBehavior.J:
                case e_CNCBehavior.K:
                    result = UpdateIJKKeyword(ref keyword);
                    break;
                case e_CNCBehavior.RADIUS_ARC:
                    result = UpdateRKeyword(ref keyword);
                    break;
                case e_CNCBehavior.F:
                    result = UpdateFeedKeyword(ref keyword);
                    break;
                case e_CNCBehavior.S:
                    result = UpdateSpindleKeyword(ref keyword);
                    break;
                case e_CNCBehavior.H:
                    // The lookup happens at once, but the offset reaches Z words only after
                    // TOOL_HEIGHT_COMP enables it.
                    _H = keyword.IntValue;
                    _toolHeightComp = GCodeParser.GetToolHeightCompByNumber(_H);
                    break;
                case e_CNCBehavior.TOOL_HEIGHT_COMP:
                    _ToolHeightCompEnabled = true;
                    break;
                case e_CNCBehavior.TOOL_HEIGHT_COMP_CANCEL:
                    _ToolHeightCompEnabled = false;
                    _H = 0;
                    _toolHeightComp = 0.0;
                    break;
                case e_CNCBehavior.FANUC_3_2:
                    _new3_2 = true;
                    break;
                case e_CNCBehavior.TOOL_CHANGE:
                case e_CNCBehavior.TCPMode:
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        public bool UpdateIJKKeyword(ref StructKeyword keyword)
        {
            // 'I', 'J' and 'K' map to 0, 1 and 2, so Key must be one of these letters. The value
            // is converted using the unit mode in effect at this moment.
            _CommIJK[keyword.Key - 'I'] = GetMillimeterValue(keyword.DoubleValue);
            _CommFlagIJK[keyword.Key - 'I'] = true;
            return true;
        }

        private static double MM_PER_INCH = 25.4;

        /// <summary>
        /// Converter double value to millmeter
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private double GetMillimeterValue(double val)
        {
            // Example: in inch mode 2.0 becomes 50.8. Words are converted as they are read, so a
            // unit change later in the same block does not affect words already stored.
            return (MMUnit) ? val : val * MM_PER_INCH;
        }

        public bool UpdateXYZKeyword(e_CNCBehavior behavior, ref StructKeyword keyword)
        {
            switch (behavior)
            {
                case e_CNCBehavior.X:
                    // Only X Y Z reach the position arrays; any other behavior returns false.
                    _CommPos[0] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[0] = true;
                    break;
                case e_CNCBehavior.Y:
                    _CommPos[1] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[1] = true;
                    break;
                case e_CNCBehavior.Z:
                    _CommPos[2] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[2] = true;
                    break;
                default:
                    return false;
            }



            return true;
        }

        public bool UpdateABCKeyword(e_CNCBehavior behavior, ref StructKeyword keyword)
        {
            switch (behavior)
            {
                case e_CNCBehavior.A:
                    // Angles are stored unconverted, since the unit mode applies to lengths only.
                    _CommRot[0] = keyword.DoubleValue;
                    _CommFlagRot[0] = true;
                    break;
                case e_CNCBehavior.B:
                    _CommRot[1] = keyword.DoubleValue;
                    _CommFlagRot[1] = true;
                    break;
                case e_CNCBehavior.C:
                    _CommRot[2] = keyword.DoubleValue;
                    _CommFlagRot[2] = true;
                    break;
                default:
                    return false;
            }

            return true;
        }

        public bool UpdateFeedKeyword(ref StructKeyword keyword)
        {
            // F is stored raw; pvCalculateFeed converts it during Execute, using the unit mode in
            // effect then.
            _CommFederate = keyword.DoubleValue;
            _IsSetFederate = true;
            return true;
        }

        public bool UpdateSpindleKeyword(ref StructKeyword keyword)
        {
            // S is stored raw; pvCalculateFeed uses it as a factor under G95 and, with the spindle
            // CW, as the rate itself.
            _CommSpindle = keyword.DoubleValue;
            _IsSetSpindle = true;
            return true;
        }

        public bool UpdateRKeyword(ref StructKeyword keyword)
        {
            // Converted now and used as the arc radius instead of IJK when flagged.
            _CommRadius = GetMillimeterValue(keyword.DoubleValue);
            _CommFlagRadius = true;
            return true;
        }

        public Vector3 InitToolVector
        {
            set
            {
                // Also becomes the starting direction in 5-axis mode until the first move
                // overwrites it.
                _InitToolVector = value;
            }
        }

        public bool SkipFlag
        {
            get
            {
                // A block is skipped when no motion mode has been seen, when it is a zero reset
                // block, or when it has none of the X Y Z A B C I J K or R words.
                if (!_IsMotion)
                    return true;
                if (_skipflag)
                    return true;
                if (!pvIsSetAnyIJK() && !pvIsSetPosition() && !pvIsSetRotation() && !_CommFlagRadius)
                    return true;

                // Before any Execute call has run, a block with only rotation words is skipped as
                // well.
                if (PreMotionMode == NC_MoveType.None && !pvIsSetAnyIJK() && !pvIsSetPosition() && !_CommFlagRadius)
                {
                    return true;
                }

                return false;
            }
        }

        public NC_MoveType GetMotionMode
        {
            get
            {
                // Returns the modal motion mode, which persists until another motion command
                // changes it.
                return MotionMode;
            }
        }
    }
}
