/*
 * Solves robot joint values for machining targets, with helpers for tool and work-object text and
 * for frame orientation. TargetConfiguration builds kinematics from a robot, tool and work object,
 * records an optional track axis and turns TargetInfo entries into instruction nodes. It then
 * solves each target's inverse kinematics in one fixed configuration, writes joints, configuration
 * and error onto the target, and tallies errors in a ConfigurationResult. The last solved joints
 * seed the choice for the next target, so targets are solved in path order.
 * SphericalInterpolationHelper keeps each frame's z axis while deriving x and y from a reference
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    #region TargetConfiguration Class
    /// <summary>
    /// PrepareCalculation must run first, because every solve uses the kinematics and track data it
    /// sets up. For the parameterless CalculatePath, set Path or call PrepareRobotPath beforehand.
    /// One instance carries joint history and the result tally between calls, so interleaving two
    /// paths on it mixes their history and tallies.
    /// </summary>
    public class TargetConfiguration
    {
        /// <summary>
        /// Marks an unused slot in _trackAxis. It is compared by exact equality, so it must be
        /// assigned verbatim and never computed.
        /// </summary>
        const double INVALID_VALUE = 9e+09;

        /// <summary>
        /// Null until PrepareCalculation runs; KIN, RobotTypes and every solve read it.
        /// </summary>
        Kin _kin;
        /// <summary>
        /// Three configuration values copied from the caller in PrepareCalculation and passed to
        /// every inverse-kinematics call, so all targets are solved in the same configuration.
        /// </summary>
        int[] _config = new int[3];
        /// <summary>
        /// Joint values of the most recently solved target; GetJointsClose2Prev picks the solution
        /// nearest to them. Each entry point zeroes or seeds it first, and a failed solve leaves it
        /// at the last successful joints.
        /// </summary>
        double[] _prevJoints = new double[6];
        List<RobotInstructionNode> _listPathNode;
        /// <summary>
        /// Returned by value, so callers get a copy. Count comes from PrepareRobotPath or from the
        /// list overload of CalculatePath; the solve methods only reset and fill the error
        /// counters.
        /// </summary>
        ConfigurationResult _result;
        /// <summary>
        /// For each track joint, the index into the target's ExAxisValues (logical axis number
        /// minus 7), or INVALID_VALUE when that joint does not exist. An invalid x means there is
        /// no track at all.
        /// </summary>
        Vector3 _trackAxis;
        /// <summary>
        /// Current track joint values scaled by 1000, the same factor the frames get from MatM2MM.
        /// </summary>
        Vector3 _trackJoints;
        /// <summary>
        /// Both frames feed TransformVector when a track offset becomes TranslationForTrack.
        /// _wobj0Frame is set only by the settings overload of PrepareCalculation.
        /// </summary>
        Matrix4 _exAxisFrame;
        Matrix4 _wobj0Frame;
        
        #region Public Methods

        public TargetConfiguration()
        {
        }

        public Kin KIN
        {
            get { return _kin; }
        }
        public List<string> RobotTypes
        {
            get { return _kin.RobotTypes; }
        }

        public List<RobotInstructionNode> Path
        {
            get { return _listPathNode; }
            set { _listPathNode = value; }
        }

        /// <summary>
        /// The robot, tool and work object are defined first because PrepareIKCalculation prepares
        /// inverse kinematics from what is already set.
        /// </summary>
        public Kin CreateKin( Mechanism robot, RobotStudio.Stations.RsToolData rsTool, RobotStudio.Stations.RsWorkObject rsWobj)
        {
            Kin kin = new Kin();
            kin.DefineRobotDH(robot);
            kin.SetTool(rsTool, robot);
            kin.SetWorkObject(rsWobj, robot);
            kin.PrepareIKCalculation();


            return kin;
        }

        /// <summary>
        /// Index 1 of exAxisList is read as the track, so the array needs at least two entries, and
        /// config needs at least three. A track with one to three joints has its logical axes and
        /// current joint values recorded; any other joint count leaves _trackAxis and _trackJoints
        /// at their previous values.
        /// </summary>
        public void PrepareCalculation(Mechanism robot, RobotStudio.Stations.RsToolData rsTool, RobotStudio.Stations.RsWorkObject rsWobj, RsMechanicalUnit[] exAxisList, int[] config)
        {
            _kin = CreateKin(robot, rsTool, rsWobj);

            if (exAxisList[1] != null)
            {
                RsMechanicalUnit track = exAxisList[1];

                int[] axisNo = track.GetLogicalAxis();

                double[] jointValue = track.Mechanism.GetJointValues();

                int n = jointValue.Length;
                if (n == 1)
                {
                    // Example: logical axis 8 becomes index 1 into the target's external axis
                    // values; unused slots get INVALID_VALUE.
                    _trackAxis = new Vector3(axisNo[0] - 7, INVALID_VALUE, INVALID_VALUE);
                    _trackJoints = new Vector3(jointValue[0] * 1000.0, 0, 0);
                }
                else if (n == 2)
                {
                    _trackAxis = new Vector3(axisNo[0] - 7, axisNo[1] - 7, INVALID_VALUE);
                    _trackJoints = new Vector3(jointValue[0] * 1000.0, jointValue[1] * 1000.0, 0);
                }
                else if (n == 3)
                {
                    _trackAxis = new Vector3(axisNo[0] - 7, axisNo[1] - 7, axisNo[2] - 7);
                    _trackJoints = new Vector3(jointValue[0] * 1000.0, jointValue[1] * 1000.0, jointValue[2] * 1000.0);
                }

                _exAxisFrame = RAHelper.GetTrackFrame(track);
                // The track frame is converted in place to the same scale as the targets before
                // CalculateSolution uses it.
                TargetInfoHelper.MatM2MM( ref _exAxisFrame );
            }
            else
            {
                // CalculateSolution tests only the x slot, so setting it to INVALID_VALUE turns
                // off the track offset entirely.
                _trackAxis = new Vector3(INVALID_VALUE, INVALID_VALUE, INVALID_VALUE);
            }

            // Copied element by element, so later changes to the caller's array do not affect
            // solving.
            for ( int i = 0; i < 3; i++ )
                _config[i] = config[i];
        }

        /// <summary>
        /// _wobj0Frame is captured here because the other overload does not set it. The kinematics
        /// get the configured work object when it is robot-held, and Wobj0 otherwise.
        /// </summary>
        public void PrepareCalculation(Machining.PathConvertSettings settings)
        {
            _wobj0Frame = settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix;
            TargetInfoHelper.MatM2MM( ref _wobj0Frame );

            PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData,
                                settings._robotConfigSettings.WorkObject.RobotHold ? settings._robotConfigSettings.WorkObject : settings._robotConfigSettings.Wobj0,
                                settings._robotConfigSettings.ExAxisList,
                                settings._targetConfigSettings.Config.config);
        }

        /// <summary>
        /// Count is set to the number of input entries, via points included, and the node list is
        /// rebuilt from scratch. Joint and linear entries give one node each, and a CircularVia
        /// entry takes the next entry as its end point. Any other type, including a Circular with
        /// no via before it, gives no node. UDE attributes and UDEs come from the first entry of
        /// each node, and listTarget is only read.
        /// </summary>
        public void PrepareRobotPath(ref List<TargetInfo> listTarget)
        {
            _listPathNode = new List<RobotInstructionNode>();

            _result.Count = listTarget.Count;

            for (int i = 0; i < listTarget.Count; i++)
            {
                TargetInfo target = listTarget[i];

                RobotInstructionNode node = null;

                if (target.Type == e_MotionType.Joint)
                {
                    node = new RobotInstructionNode(MoveType.Joint, new RobotTarget(target, i), (double)target.Federate);
                }
                else if (target.Type == e_MotionType.Linear)
                {
                    node = new RobotInstructionNode(MoveType.Linear, new RobotTarget(target, i), (double)target.Federate);
                }
                else if(target.Type == e_MotionType.CircularVia)
                {
                    // Example: a via at index 4 and a Circular at 5 make one node holding targets
                    // 4 and 5, and the loop resumes at 6. If the partner is not Circular, the
                    // continue skips both entries. A via at the end of the list stops the loop.
                    i++;
                    if (i >= listTarget.Count)
                        break;
                    TargetInfo temp = listTarget[i];
                    if (temp.Type != e_MotionType.Circular)
                        continue;

                    node = new RobotInstructionNode(MoveType.Circular, new RobotTarget(target, i - 1), new RobotTarget(temp, i), (double)target.Federate);
                }

                if (node != null)
                {
                    node.AddUDEAtts(target.UDEAttList);
                    node.AddUDEs(target.UDElist);
                    _listPathNode.Add(node);
                }
            }
        }

        /// <summary>
        /// Treats the target as the start of a path: zeroing the previous joints means the solution
        /// nearest to all-zero joints is chosen. The returned tally holds only this target's error,
        /// with Count kept from earlier.
        /// </summary>
        public ConfigurationResult CalculateTarget(RobotTarget target)
        {
            for (int i = 0; i < 6; i++)
                _prevJoints[i] = 0;

            _result.ResetError();
            MotionErrorType error = CalculateSolution(target);
            target.ErrorType = error;

            _result.SetError(error);

            return _result;
        }

        /// <summary>
        /// A null prevTarget behaves like the single-target overload; otherwise its stored joints
        /// seed the nearest-solution choice.
        /// </summary>
        public ConfigurationResult CalculateTarget(RobotTarget curTarget, RobotTarget prevTarget)
        {
            if (prevTarget == null)
            {
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = 0;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = prevTarget.Joints[i];
            }

            _result.ResetError();
            MotionErrorType error = CalculateSolution(curTarget);
            curTarget.ErrorType = error;

            _result.SetError(error);

            return _result;
        }

        /// <summary>
        /// Requires Path to be set. Joints start at zero, and each successful solve becomes the
        /// reference for the next target. Targets are solved in list order, with a circular node's
        /// via point before its end point. Count is not changed here.
        /// </summary>
        public ConfigurationResult CalculatePath()
        {
            MotionErrorType error;

            for (int i = 0; i < 6; i++)
                _prevJoints[i] = 0;

            _result.ResetError();
            foreach (RobotInstructionNode node in _listPathNode)
            {
                if (node.MotionType == MoveType.Circular)
                {
                    error = CalculateSolution(node.Target1);
                    node.Target1.ErrorType = error;
                    _result.SetError(error);

                    error = CalculateSolution(node.Target2);
                    node.Target2.ErrorType = error;
                    _result.SetError(error);
                }
                else
                {
                    error = CalculateSolution(node.Target1);
                    node.Target1.ErrorType = error;
                    _result.SetError(error);
                }
            }

            return _result;
        }

        /// <summary>
        /// Example: three linear nodes and one circular node count 1 + 1 + 1 + 2 = 5 targets. The
        /// caller's list becomes Path, and results are written into its targets.
        /// </summary>
        public ConfigurationResult CalculatePath(List<RobotInstructionNode> robotPath)
        {
            int nCount = 0;
            foreach (RobotInstructionNode node in robotPath)
            {
                if (node.Target1 != null)
                    nCount++;
                if (node.Target2 != null)
                    nCount++;
            }

            _result.Count = nCount;

            Path = robotPath;

            return CalculatePath();
        }

        /// <summary>
        /// Solves a second pose, offset along the target's local z by SimTolerance, and stores it
        /// as SimJoints. The tolerance is divided by 1000 because matSim is already scaled down by
        /// 1000. It uses the same configuration and only reads _prevJoints, so the next target's
        /// reference is unchanged. Called from CalculateSolution after a success, _prevJoints
        /// already holds this target's own joints. If inverse kinematics fails, SimJoints is left
        /// as it was.
        /// </summary>
        void CalculateSimJoint( RobotTarget target, Matrix4 matSim)
        {
            matSim.TranslateLocal(0, 0, -ConvertCalculator.SimTolerance / 1000);
            double[] sols, joints = null;
            string curConfig;

            MotionErrorType error = _kin.GetIKSolutionInConfig(matSim, _config, out sols, out curConfig);

            if (error == MotionErrorType.None)
            {
                error = _kin.GetJointsClose2Prev(sols, _prevJoints, ref joints, ref curConfig);
                for (int i = 0; i < 6; i++)
                    target.SimJoints[i] = (float)joints[i];
            }
        }

        /// <summary>
        /// Recomputes only SimJoints for every target, nearest to whatever _prevJoints holds, which
        /// is not reset here. Each pose is built the same way as in CalculateSolution.
        /// </summary>
        public void CalculateSimJoints(List<RobotInstructionNode> robotPath)
        {
            foreach (RobotInstructionNode node in robotPath)
            {
                foreach (RobotTarget target in node.Targets)
                {
                    Matrix4 matSim;
                    if (_kin.RobotHoldTool)
                    {
                        Matrix4 matInRobotFrame = target.MatInRobotFrame;
                        matSim = new Matrix4(matInRobotFrame.Translation / 1000, target.MatInRobotFrame.Quaternion);
                    }
                    else
                    {
                        matSim = new Matrix4(target.MatInActiveWobj.Translation / 1000, target.MatInActiveWobj.Quaternion);
                    }

                    CalculateSimJoint(target, matSim);
                }
            }
        }

        /// <summary>
        /// Get Joints Value and Configuration Value (If Exist) of Target, Store to Target
        /// </summary>
        /// <param name="target">Target Configured</param>
        /// <returns>Configuration Result</returns>
        public MotionErrorType CalculateSolution(RobotTarget target)
        {
            MotionErrorType error;
            double[] sols, joints = null;
            string curConfig;
            Vector3 exAxisMove;

            // With a track, each joint's offset is its current value minus the target's value for
            // that axis; for example, 1000 now and 400 at the target gives 600. The offsets are
            // mapped through the track and Wobj0 frames and stored as TranslationForTrack.
            if (_trackAxis.x != INVALID_VALUE)
            {
                exAxisMove = new Vector3(0,0,0);
                for (int i = 0; i < 3; i++)
                {
                    if (_trackAxis[i] != INVALID_VALUE)
                    {
                        exAxisMove[i] = _trackJoints[i] - target.ExAxisValues[(int)_trackAxis[i]];
                    }
                }

                target.TranslationForTrack = exAxisMove.TransformVector(_exAxisFrame, _wobj0Frame);              
            }

            Matrix4 matSim;
            // A robot-held tool is solved in the robot frame, otherwise in the active work object.
            // The translation is divided by 1000 and the rotation is taken from the quaternion.
            if (_kin.RobotHoldTool)
            {
                Matrix4 matInRobotFrame = target.MatInRobotFrame;
                matSim = new Matrix4( matInRobotFrame.Translation / 1000, target.MatInRobotFrame.Quaternion );
            }
            else
            {
                matSim = new Matrix4(target.MatInActiveWobj.Translation / 1000, target.MatInActiveWobj.Quaternion);
            }


            // An error here leaves Joints, Config and _prevJoints unchanged, so the next target is
            // compared with the last successful joints.
            error = _kin.GetIKSolutionInConfig(matSim, _config, out sols, out curConfig);
         
            if (error == MotionErrorType.None)
            {
                // The chosen array holds six joint values followed by four configuration values at
                // indices 6 to 9. Joints are written whatever error this call returns, and they
                // become the reference for the next target.
                error = _kin.GetJointsClose2Prev(sols, _prevJoints, ref joints, ref curConfig);

                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = target.Joints[i] = (float)joints[i];

                for (int i = 0; i < 4; i++)
                    target.Config[i] = (short)joints[i + 6];
            }

            // Runs after every solve, failed or not, and after _prevJoints has been updated.
            CalculateSimJoint(target, matSim);

            return error;
        }

        /// <summary>
        /// Seeds the reference joints from prevTarget, or zeroes them when it is null, then solves.
        /// Unlike CalculateTarget, it leaves the tally untouched.
        /// </summary>
        public MotionErrorType CalculateSolution(RobotTarget target, RobotTarget prevTarget)
        {
            if (prevTarget == null)
            {
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = 0;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = prevTarget.Joints[i];
            }

            return CalculateSolution(target);
        }

        /// <summary>
        /// Copies the first six values, so value needs at least six. Lets a caller seed the
        /// nearest-solution reference before CalculateSolution.
        /// </summary>
        public double[] PrevJoints
        {
            set
            {
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = value[i];
            }
        }
        #endregion

    }
    #endregion    

    #region MachToolDataInfo Class
    /// <summary>
    /// Tool description with default values, written out by ToString as a tooldata declaration.
    /// </summary>
    public class MachToolDataInfo
    {
        public string Name;
        public bool RobotHold;
        public Vector3 ToolFramePos;
        public Quaternion ToolFrameRotate;
        public double Mass;
        public Vector3 CenterOfGravity;
        public Quaternion AxesOfMoment;
        public Vector3 Inertia;

        /// <summary>
        /// The defaults give a robot-held tool of mass 3 with zero inertia. Name stays null until
        /// set, and string concatenation writes null as nothing.
        /// </summary>
        public MachToolDataInfo()
        {
            RobotHold = true;
            ToolFramePos = new Vector3(70, 0, 200);
            ToolFrameRotate = new Quaternion(0, System.Math.PI / 4, 0);
            Mass = 3;
            CenterOfGravity = new Vector3(20, 0, 70);
            AxesOfMoment = Quaternion.Identity;
            Inertia = Vector3.ZeroVector;
        }
        /// <summary>
        /// Emits a declaration like "PERS tooldata t1 :=
        /// [TRUE,[[pos],[quat]],[3,[cog],[axes],0,0,0]]". Mass and inertia are written with the
        /// invariant culture.
        /// </summary>
        public override string ToString()
        {            
            string str = "PERS tooldata " + Name + " := ";

            str += "[";
            // bool.ToString gives "True" or "False", upper-cased here to TRUE or FALSE.
            str += RobotHold.ToString().ToUpper() + ",";
            
            // Vector and quaternion text comes from ExportHelper, so their number format is
            // decided there.
            str += "[" + ExportHelper.GetStringFromVector3(ToolFramePos) + "," + ExportHelper.GetStringFromQuaternion(ToolFrameRotate) + "],";

            str += "[";
            str += Mass.ToString(CultureInfo.InvariantCulture) + ",";
            str += ExportHelper.GetStringFromVector3(CenterOfGravity) + ",";
            str += ExportHelper.GetStringFromQuaternion(AxesOfMoment) + ",";
            str += Inertia.x.ToString(CultureInfo.InvariantCulture) + ",";
            str += Inertia.y.ToString(CultureInfo.InvariantCulture) + ",";
            str += Inertia.z.ToString(CultureInfo.InvariantCulture);
            str += "]";
            
            str += "]";

            return str;
        }

    }
    #endregion

    #region WorkObjectInfo Class
    /// <summary>
    /// Work object description written by ToString as a wobjdata declaration: robot hold,
    /// programmed user frame, the quoted mechanical unit, then the user and object frames, each as
    /// position and quaternion.
    /// </summary>
    public class WorkObjectInfo
    {
        public string Name;
        public bool RobotHold;
        public bool UserFrameProgrammed;

        public string MechanicalUnit;
        public Vector3 UserFramePos;
        public Quaternion UserFrameRotate;
        public Vector3 ObjectFramePos;
        public Quaternion ObjectFrameRotate;

        /// <summary>
        /// The defaults describe a fixed work object with an empty mechanical unit, written as "",
        /// a user frame at (600, 0, 100) and identity orientations.
        /// </summary>
        public WorkObjectInfo()
        {
            RobotHold = false;
            UserFrameProgrammed = true;
            MechanicalUnit = string.Empty;
            UserFramePos = new Vector3(600,0,100);
            UserFrameRotate = Quaternion.Identity;
            ObjectFramePos = Vector3.ZeroVector;
            ObjectFrameRotate = Quaternion.Identity;
        }
        public override string ToString()
        {
            string str = "PERS wobjdata " + Name + " := ";
            str += "[";
            str += RobotHold.ToString().ToUpper() + ",";
            str += UserFrameProgrammed.ToString().ToUpper() + ",";
            str += "\"" + MechanicalUnit + "\",";
            str += "[";
            str += ExportHelper.GetStringFromVector3(UserFramePos) + ",";
            str += ExportHelper.GetStringFromQuaternion(UserFrameRotate);
            str += "],";            
            str += "[";
            str += ExportHelper.GetStringFromVector3(ObjectFramePos) + ",";
            str += ExportHelper.GetStringFromQuaternion(ObjectFrameRotate);
            str += "]";
            str += "]";

            return str;
        }

    }
    #endregion


    /// <summary>
    /// Reorients frames so each keeps its own z axis and position, while x and y come from tilting
    /// a base frame onto that z. In WithZRotation mode the base frame is fixed. In NoZRotation mode
    /// it is first turned about z toward the heading of the target z in the XY plane. When a
    /// direction gives no usable tilt, the last adjusted frame is reused, so frames must be passed
    /// in path order.
    /// </summary>
    public class SphericalInterpolationHelper
    {
        struct QuadrantInfo
        {
            public int Index;
            public double Angle;
        }

        public enum eSphericalInterpType
        {
            WithZRotation,
            NoZRotation
        }
        enum eUserValueType
        {
            RCS,
            TCP
        }

        /// <summary>
        /// _preType is the mode the base list was built for; a mismatch with _type forces a
        /// rebuild.
        /// </summary>
        eSphericalInterpType _type;
        eSphericalInterpType _preType;
        /// <summary>
        /// Always TCP, as set in the constructor, so both conversions flip y and z.
        /// </summary>
        eUserValueType _userValueType;

        /// <summary>
        /// Set when the last adjusted frame was stored in _matPreviousTarget as a reference.
        /// Cleared when a frame is adjusted without using one, or when a frame consumes it.
        /// </summary>
        bool _bSetPreviousTarget;
        Matrix4 _matPreviousTarget = Matrix4.Identity;
        /// <summary>
        /// Five base frames per mode; the adjust methods read only the first.
        /// </summary>
        List<Matrix4> _listBaseMatrix = new List<Matrix4>();

        public SphericalInterpolationHelper()
        {
            _type = eSphericalInterpType.WithZRotation;
            _preType = _type;
            _userValueType = eUserValueType.TCP;
            BuildBaseMatrixList(true);
        }
        /// <summary>
        /// Only stores the mode; the base list is rebuilt on the next ApplyInterpolation.
        /// </summary>
        public void SetInterpConfiguration(eSphericalInterpType type)
        {
            _type = type;
        }

        /// <summary>
        /// Refreshes the base list, flips the matrix to internal form, adjusts it and flips it
        /// back. It then spins the matrix by rotatedAng about its own z, through its own position.
        /// </summary>
        public void ApplyInterpolation( ref Matrix4 mat, double rotatedAng, bool bAdjustFirstPoint )
        {
            BuildBaseMatrixList(false);
            ConvertUserTypeToInternalType(ref mat);
            mat = GetAdjustedMatrix(mat);
            ConvertInternalTypeToUserType(ref mat);
            if (rotatedAng != 0)
                mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);

            if ( bAdjustFirstPoint == true )
            {
                if (_bSetPreviousTarget == false)
                    pvAdjustFirstPoint(ref mat, rotatedAng);
            }
        }

        /// <summary>
        /// Adjusts every matrix in place, in list order. If no reference frame exists after the
        /// first matrix, the first one is redone once the second has been adjusted, provided the
        /// second set a reference. A first point that could not be tilted from a reference then
        /// follows its neighbour.
        /// </summary>
        public void ApplyInterpolation(ref List<Matrix4> listMat, double rotatedAng)
        {
            bool bAdjustFirstPoint = false;
            BuildBaseMatrixList(false);
            for (int i = 0; i < listMat.Count; i++)
            {
                bAdjustFirstPoint = false;
                if ( i == 1 )
                {
                    if (_bSetPreviousTarget == false)
                        bAdjustFirstPoint = true;
                }

                Matrix4 mat = listMat[i];
                ConvertUserTypeToInternalType(ref mat);
                mat = GetAdjustedMatrix(mat);
                ConvertInternalTypeToUserType(ref mat);
                if (rotatedAng != 0)
                    mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);

                listMat[i] = mat;

                if (bAdjustFirstPoint == true)
                    pvAdjustFirstPoint(ref listMat, rotatedAng);
            }
        }

        /// <summary>
        /// force rebuilds unconditionally; otherwise the list is rebuilt only when it is empty or
        /// the mode has changed.
        /// </summary>
        void BuildBaseMatrixList( bool force )
        {
            if (force == false && _listBaseMatrix.Count > 0 && _preType == _type )
                return;

            _listBaseMatrix.Clear();
            _preType = _type;

            if (_type == eSphericalInterpType.WithZRotation)
            {
                Matrix4 mat = new Matrix4(Vector3.XVector, Vector3.YVector, Vector3.ZVector, Vector3.ZVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(-Vector3.ZVector, Vector3.YVector, Vector3.XVector, Vector3.XVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(Vector3.XVector, -Vector3.ZVector, Vector3.YVector, Vector3.YVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(Vector3.ZVector, Vector3.YVector, -Vector3.XVector, -Vector3.XVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(Vector3.XVector, Vector3.ZVector, -Vector3.YVector, -Vector3.YVector);
                _listBaseMatrix.Add(mat);
            }
            else
            {
                Matrix4 mat = new Matrix4(Vector3.XVector, Vector3.YVector, Vector3.ZVector, Vector3.ZVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(-Vector3.ZVector, Vector3.YVector, Vector3.XVector, Vector3.XVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(-Vector3.ZVector, -Vector3.XVector, Vector3.YVector, Vector3.YVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(-Vector3.ZVector, -Vector3.YVector, -Vector3.XVector, -Vector3.XVector);
                _listBaseMatrix.Add(mat);

                mat = new Matrix4(-Vector3.ZVector, Vector3.XVector, -Vector3.YVector, -Vector3.YVector);
                _listBaseMatrix.Add(mat);
            }
        }

        /// <summary>
        /// Negating y and z is a half turn about x, and applying it twice restores the matrix, so
        /// the same step converts in both directions.
        /// </summary>
        void ConvertUserTypeToInternalType(ref Matrix4 mat)
        {
            if (_userValueType == eUserValueType.TCP)
            {
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        void ConvertInternalTypeToUserType(ref Matrix4 mat)
        {
            if (_userValueType == eUserValueType.TCP)
            {
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        Matrix4 GetAdjustedMatrix( Matrix4 targetMat )
        {
            Matrix4 newMat;
            if (_type == eSphericalInterpType.WithZRotation)
            {
                newMat = AdjustMatrixWithZRotation(targetMat);
            }
            else
            {
                newMat = AdjustMatrixNoZRotation(targetMat);
            }

            return newMat;
        }

        // Adjust Matrix with Z rotation
        Matrix4 AdjustMatrixWithZRotation(Matrix4 targetMat)
        {
            // A target z straight up gives the first base frame itself and drops the reference.
            // Straight down has no defined tilt axis, so the reference is reused if there is one,
            // else the target is returned untouched. Any other direction tilts the first base
            // frame onto it and stores the result as the new reference. Example: z = (1,0,0) tilts
            // about Y by 90 degrees.
            Vector3 zVecOfTargetMat = targetMat.GetAxisVector(Math.Axis.Az);
            zVecOfTargetMat.Normalize();
            Vector3 tmpVec = Vector3.ZVector;
            if (zVecOfTargetMat.AlmostEquals(tmpVec))
            {
                _bSetPreviousTarget = false;
                Matrix4 newMat = _listBaseMatrix[0];
                newMat.Translation = targetMat.Translation;
                return newMat;
            }
            else
            {
                // Using the Base Matrix 1
                Matrix4 baseMat = _listBaseMatrix[0];
                if (zVecOfTargetMat.AlmostEquals(-tmpVec))
                {
                    if (!_bSetPreviousTarget)
                        return targetMat;

                    _bSetPreviousTarget = false;
                    baseMat = _matPreviousTarget;
                }
                else
                    _bSetPreviousTarget = true;

                Matrix4 newMat = RotateMatrix(baseMat, zVecOfTargetMat);
                newMat.Translation = targetMat.Translation;
                if (_bSetPreviousTarget)
                    _matPreviousTarget = newMat;

                return newMat;
            }
        }

        // Adjust Matrix without Z rotation
        Matrix4 AdjustMatrixNoZRotation(Matrix4 targetMat)
        {
            // A vertical z has no heading in the XY plane, so the reference frame is reused if
            // there is one; otherwise the target is returned unchanged.
            Matrix4 baseMat = _listBaseMatrix[0];

            Vector3 zVecOfTargetMat = targetMat.GetAxisVector(Math.Axis.Az);
            zVecOfTargetMat.Normalize();
            QuadrantInfo quadInfo;
            bool bRet = GetQuadrantInfoInXYPlane(zVecOfTargetMat, out quadInfo);
            if (bRet == false)
            {
                if (!_bSetPreviousTarget)
                    return targetMat;

                _bSetPreviousTarget = false;
                baseMat = _matPreviousTarget;
            }
            else
            {
                _bSetPreviousTarget = true;
                // ang is the heading measured counterclockwise from +X. Example: z along
                // (0,1,1)/√2 gives index 1 and angle 0, so the base turns π/2 about its z before
                // tilting.
                double ang = quadInfo.Angle + (double)(quadInfo.Index) * System.Math.PI/2;
                baseMat.Rotate(baseMat.Translation, baseMat.GetAxisVector(Math.Axis.Az), ang);
            }

            Matrix4 newMat = RotateMatrix(baseMat, zVecOfTargetMat);
            newMat.Translation = targetMat.Translation;
            if (_bSetPreviousTarget)
                _matPreviousTarget = newMat;

            return newMat;
        }

        /// <summary>
        /// Turns mat about base z × destination z by the angle between the two axes, the shortest
        /// tilt taking its z onto destZVec. The rotation is about the world origin, so callers
        /// overwrite Translation afterwards. destZVec must already be normalized for the Acos to
        /// give the angle.
        /// </summary>
        Matrix4 RotateMatrix( Matrix4  mat, Vector3 destZVec)
        {
            Vector3 zVecOfBaseMat = mat.GetAxisVector(Math.Axis.Az);
            zVecOfBaseMat.Normalize();
            Vector3 vecForRotateAxis = zVecOfBaseMat.Cross(destZVec);
            vecForRotateAxis.Normalize();
            double rotateAng = System.Math.Acos(zVecOfBaseMat.Dot(destZVec));
            Vector3 vecForRotateTarget = destZVec;
            vecForRotateTarget.Normalize();
            mat.Rotate(Vector3.ZeroVector, vecForRotateAxis, rotateAng);

            return mat;
        }

        /// <summary>
        /// Reports the heading of vec's XY projection as a quadrant index 0 to 3 plus an angle
        /// within it. The angle is measured counterclockwise from +X, +Y, −X or −Y respectively, so
        /// Index · π/2 + Angle is the full heading. Example: (−1, 1) gives index 1 and angle π/4, a
        /// heading of 3π/4. Returns false when the projection is nearly zero.
        /// </summary>
        bool GetQuadrantInfoInXYPlane(Vector3 vec, out QuadrantInfo quadInfo)
        {
            quadInfo = new QuadrantInfo();
            vec.z = 0;
            if( vec.AlmostEquals( Vector3.ZeroVector ) )
                return false;

            vec.Normalize();

            if (vec.AlmostEquals(Vector3.ZeroVector))
                return false;

            // A projection lying on an axis gets angle 0 and that axis's index.
            if (Globals.AlmostEquals(vec.x, 0))
            {
                quadInfo.Index = vec.y > 0 ? 1 : 3;
                quadInfo.Angle = 0;
            }
            else if (Globals.AlmostEquals(vec.y, 0))
            {
                quadInfo.Index = vec.x > 0 ? 0 : 2;
                quadInfo.Angle = 0;
            }
            else
            {
                Vector3 baseVec;
                if (vec.x * vec.y > 0)
                {
                    if (vec.x > 0)
                    {
                        quadInfo.Index = 0;
                        baseVec = Vector3.XVector;
                    }
                    else
                    {
                        quadInfo.Index = 2;
                        baseVec = -Vector3.XVector;
                    }
                }
                else
                {
                    if (vec.x > 0)
                    {
                        quadInfo.Index = 3;
                        baseVec = -Vector3.YVector;
                    }
                    else
                    {
                        quadInfo.Index = 1;
                        baseVec = Vector3.YVector;
                    }
                }

                quadInfo.Angle = System.Math.Acos(baseVec.Dot(vec));
            }

            return true;
        }

        /// <summary>
        /// Rebuilds Mat by tilting the stored reference frame onto Mat's own z and keeping Mat's
        /// position. It then converts back and applies rotatedAng as ApplyInterpolation does. Does
        /// nothing without a reference.
        /// </summary>
        void pvAdjustFirstPoint( ref Matrix4 Mat, double rotatedAng)
        {
            if (_bSetPreviousTarget == false)
                return;

            Matrix4 targetMat = Mat;
            ConvertUserTypeToInternalType(ref targetMat);
            Vector3 zVecOfTargetMat = targetMat.GetAxisVector(Math.Axis.Az);
            zVecOfTargetMat.Normalize();

            Matrix4 newMat = RotateMatrix(_matPreviousTarget, zVecOfTargetMat);
            newMat.Translation = Mat.Translation;
            ConvertInternalTypeToUserType(ref newMat);
            if (rotatedAng != 0)
                newMat.Rotate(newMat.Translation, new Vector3(newMat.z), rotatedAng);

            Mat = newMat;
        }

        /// <summary>
        /// Same as the single-matrix version, applied to the first list entry.
        /// </summary>
        void pvAdjustFirstPoint(ref List<Matrix4> listMat, double rotatedAng)
        {
            if (_bSetPreviousTarget == false)
                return;

            Matrix4 targetMat = listMat[0];
            ConvertUserTypeToInternalType(ref targetMat);
            Vector3 zVecOfTargetMat = targetMat.GetAxisVector(Math.Axis.Az);
            zVecOfTargetMat.Normalize();
            Matrix4 newMat = RotateMatrix(_matPreviousTarget, zVecOfTargetMat);
            newMat.Translation = listMat[0].Translation;
            ConvertInternalTypeToUserType(ref newMat);
            if (rotatedAng != 0)
                newMat.Rotate(newMat.Translation, new Vector3(newMat.z), rotatedAng);
            listMat[0] = newMat;
        }
    }
}
