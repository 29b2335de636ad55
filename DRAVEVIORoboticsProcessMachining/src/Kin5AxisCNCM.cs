using System;
using System.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining {
  /// <summary>
  /// 
  /// A class for managing five-axis kinematics in a CNC Machine.
  /// 
  /// This class provides a foundational structure for forward kinematic solving
  /// in various configurations of five-axis CNC machines. Supported configurations include:
  /// - Dual Head Machines: These machines have two rotary head axes for precise tool positioning.
  /// - Dual Table Machines: In this configuration, the workpiece rotates on two independent table axes.
  /// - Head-Table Machines: A hybrid approach where one rotary axis belongs to the tool (head) and the other to the workpiece (table).
  /// 
  /// While most machines will use standard rotary tables or heads, the class supports 
  /// flexibility for more unconventional configurations as required.
  /// 
  /// Kinematic Modes:
  /// ----------------
  /// - TCP Mode (Tool Center Point): In this mode the tool's tip (or the point of interest)
  ///   is positioned independently of the rotary movements. 
  ///   
  ///   This mode is useful for when  the workpiece in a robot station is being moved and 
  ///   we don't have the flexibility to adjust the fixed offset based on the workpiece coordinate system.
  ///   
  ///   In this mode, Pivot Distance and axis offsets are ignored.
  ///   
  /// - Machine Center Mode: This is the default mode. Here, the location reference is the machine center rather than the tool tip. 
  ///   
  ///   The position of the tool relative to the rotary axes is considered to compute the correct movements.
  ///   
  ///   The Pivot Distance and axis offsets are used in this mode.
  /// 
  /// </summary>
  public class Kin5AxisCNCM {

    public enum MachineType {
      Unknown,
      _5_Axis_Dual_Head,
      _5_Axis_Dual_Table,
      _5_Axis_Head_Table,
      _4_Axis_Head,
      _4_Axis_Table
    }

    public enum RotoaryAxisName {
      None,
      A,
      B,
      C
    }

    public enum RotoaryAxisType {
      None,
      Head,
      Table
    }

    public enum RotoaryAxisPlane {
      XY,
      ZX,
      YZ,
      OTHER
    }
    public enum AxisRotation {
      Standard,
      Reverse
    }

    public struct RotaryAxis {
      public RotoaryAxisType axis_type;
      public RotoaryAxisName axis_name;
      public RotoaryAxisPlane axis_plane;
      public Vector3 axis_center_offset;
      public AxisRotation axis_rotation;
      public double axis_zero_position;
      public Vector3 axis_vector; //vector indicating the rotation axis

      //constructor
      public RotaryAxis(RotoaryAxisType axis_type, RotoaryAxisName name, RotoaryAxisPlane plane, AxisRotation rotation) {
        this.axis_type = axis_type;
        this.axis_name = name;
        this.axis_plane = plane;
        this.axis_rotation = rotation;; 
        this.axis_center_offset = Vector3.ZeroVector;
        this.axis_zero_position = 0.0;
        this.axis_vector = Vector3.ZeroVector;
        // The setter also recomputes axis_vector from the plane, so it replaces the zero vector
        // assigned just above. This assignment has to come after all fields are set, because a
        // struct constructor cannot call a member before then.
        this.AxisPlane = plane;
      }

      public RotaryAxis(RotoaryAxisType axis_type, RotoaryAxisName name, Vector3 vector, Vector3 offset, AxisRotation rotation) {
        this.axis_type = axis_type;
        this.axis_name = name;
        this.axis_plane = RotoaryAxisPlane.OTHER;
        this.axis_rotation = rotation;
        this.axis_center_offset = offset;
        this.axis_zero_position = 0.0;
        this.axis_vector = vector;
        // This overwrites the OTHER set above with a plane derived from the vector, so a vector
        // lying along a principal axis still takes the Euler path in GetAxisMatrix.
        this.axis_plane = Kin5AxisHelper.GetPlaneFromVector(vector);
      }

      public RotoaryAxisPlane AxisPlane {
        set {
          this.axis_plane = value;
          axis_vector = Kin5AxisHelper.GetVectorFromPlane(axis_plane);
        }
        get {
          return axis_plane;
        }
      }

    }

    /// <summary>
    /// Represents the kinematics configuration for a 5-axis CNC machine.
    /// This structure offers the flexibility to accommodate a range of 5-axis machine configurations, ensuring adaptability to different setups.
    /// For a 4 axis machine, the axis5 parameter can be ignored.
    /// </summary>
    public struct Kin5AxisData {

      public MachineType Type;
      public Boolean TCPMode;
      public RotaryAxis Axis4;
      public RotaryAxis Axis5;
      public double pivot_distance;
      public double tool_length;

      public Kin5AxisData(MachineType type, RotaryAxis axis4, RotaryAxis axis5) {
        this.Type = type;
        this.Axis4 = axis4;
        this.Axis5 = axis5;
        this.TCPMode = false;
        this.pivot_distance = 0.0;
        this.tool_length = 0.0;
      }


      public bool Validate() {
        if (Type ==  MachineType._4_Axis_Head || Type == MachineType._4_Axis_Table) {
          //we only have 4-aixs
          if (Type == MachineType._4_Axis_Head && (Axis4.axis_type != RotoaryAxisType.Head || Axis5.axis_type != RotoaryAxisType.None)) {
            return false;
          }
          if (Type == MachineType._4_Axis_Table && (Axis4.axis_type != RotoaryAxisType.Table || Axis5.axis_type != RotoaryAxisType.None)) {
            return false;
          }
          return true;
        }
        // Two axes with the same name would both read the same A/B/C value, so the pair is
        // rejected.
        if (Axis4.axis_name == Axis5.axis_name) {
          return false;
        }

        // Two axes in the same principal plane would rotate about the same axis. Two OTHER planes
        // are allowed because their vectors can still differ.
        if (Axis4.axis_plane == Axis5.axis_plane && Axis4.axis_plane != RotoaryAxisPlane.OTHER) {
          return false;
        }

        if (Type == MachineType._5_Axis_Dual_Head && (Axis4.axis_type != RotoaryAxisType.Head ||
                            Axis5.axis_type != RotoaryAxisType.Head)) {
          return false;
        }

        if (Type == MachineType._5_Axis_Dual_Table && (Axis4.axis_type != RotoaryAxisType.Table ||
                            Axis5.axis_type != RotoaryAxisType.Table)) {
          return false;
        }

        if (Type == MachineType._5_Axis_Head_Table && (Axis4.axis_type != RotoaryAxisType.Head ||
                            Axis5.axis_type != RotoaryAxisType.Table)) {
          return false;
        }
        return true;
      }
    }

    private Kin5AxisData _kinData;
    /// <summary>
    /// Nothing in this class sets this field.
    /// </summary>
    public static Kin5AxisCNCM shared5AxisCNCM;

    /// <summary>
    /// 
    ///  constructor to create a 5axis machining kinematics
    /// </summary>
    /// <param name="data">the kinematics data of the machine</param>
    private Kin5AxisCNCM(Kin5AxisData data) {
      // Validation happens only here. A default Kin5AxisData has type Unknown and axis names None,
      // so it fails at the name-equality check.
      if (!data.Validate()) {
        throw new Exception("Invalide Kin5AxisData");
      }
     
      _kinData = data;
    }

    /// <summary>
    /// ForwardKin the given position of the TCP and orientation into a transformation matrix
    /// </summary>
    /// <param name="position">The position of the TCP in cartesian (mm)</param>
    /// <param name="direction">The angle of the axis (degree)</param>
    /// <returns> the transformation matrix</returns>
    public Matrix4 ForwardKin(Vector3 position, Vector3 direction) {
      Vector3 axesRad = new Vector3(Globals.DegToRad(direction.x), Globals.DegToRad(direction.y), Globals.DegToRad(direction.z));

      double axis4, axis5;
      // The angles are converted to radians before mapping, so the Reverse sign flips also act on
      // radians.
      MapABCtoAxis45(axesRad, out axis4, out axis5);


      switch (_kinData.Type) {
        case MachineType._5_Axis_Dual_Head:
          return ForwardKinHeadHead(position, axis4, axis5);
        case MachineType._5_Axis_Dual_Table:
          return ForwardKinTableTable(position, axis4, axis5);
        case MachineType._5_Axis_Head_Table:
          return ForwardKinHeadTable(position, axis4, axis5);
        case MachineType._4_Axis_Head:
          return ForwardKin4Head(position, axis4);
        case MachineType._4_Axis_Table:
          return ForwardKin4Table(position, axis4);
        default: 
          throw new Exception("Unknown Machine Type");        
      }
    }
    // <summary>
    // Map the ABC angles into the axis 4 and axis5 based on the configurations
    // </summary>
    // <param name="direction"> the ABC angle in rad</param>
    // <param name="axis5"> two outputs for the axis4 and axis5 
    private void MapABCtoAxis45(Vector3 direction, out double axis4, out double axis5) {
      //first, based on the axis name, we will get the correct angle values
      switch (_kinData.Axis4.axis_name) {
        case RotoaryAxisName.A: axis4 = direction.x; break;
        case RotoaryAxisName.B: axis4 = direction.y; break;
        case RotoaryAxisName.C: axis4 = direction.z; break;
        // If an axis has no A/B/C name it reads 0. The unused axis5 on a 4-axis machine therefore
        // contributes no rotation.
        default: axis4 = 0.0;break;
      }

      switch (_kinData.Axis5.axis_name) {
        case RotoaryAxisName.A: axis5 = direction.x; break;
        case RotoaryAxisName.B: axis5 = direction.y; break;
        case RotoaryAxisName.C: axis5 = direction.z; break;
        default: axis5 = 0.0; break;
      }

      //then based on the axis rotation
      if (_kinData.Axis4.axis_rotation == AxisRotation.Reverse) axis4 = -axis4;
      if (_kinData.Axis5.axis_rotation == AxisRotation.Reverse) axis5 = -axis5;
    }

    private Matrix4 GetAxisMatrix(double value, RotoaryAxisPlane plane, Vector3 axis) {

      Vector3 euler = new Vector3();
      Matrix4 m = new Matrix4(Vector3.ZeroVector);



      // The three named planes are built from a single Euler component, so each yields a rotation
      // about exactly one of Z, Y or X. Only OTHER uses the stored free vector, and that vector
      // should be non-zero for the rotation to be defined.
      switch (plane) {
        //rotate about Z
        case RotoaryAxisPlane.XY: 
          euler.z = value; 
          m.EulerXYZ = euler;
          break;
        //rotate about Y 
        case RotoaryAxisPlane.ZX: 
          euler.y = value;
          m.EulerXYZ = euler;
          break;
        //rotate about X 
        case RotoaryAxisPlane.YZ: 
          euler.x = value; 
          m.EulerXYZ = euler;
          break;
        default:
          m.Rotate(axis, value);
          break;
      }
      return m;
    }

    /// <summary>
    /// Calculate the transformation matrix for the  ASEA,AYZ,XYZ kinematic
    /// http://www.tec-science.com/mechanics/gears/rotation-matrix/
    /// </summary>
    /// <param name="axis4"></param>
    /// <param name="axis5"></param>
    /// <returns></returns>
    private Matrix4 ForwardKinHeadHead(Vector3 position, double axis4, double axis5) {
      Matrix4 r = new Matrix4(Vector3.ZeroVector);
      Matrix4 m1 = GetAxisMatrix(axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);
      Matrix4 m2 = GetAxisMatrix(axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);

      r = m1*m2;

      if (_kinData.TCPMode) {
        // In TCP mode the rotation is kept and the translation is replaced outright, so pivot
        // distance and axis offsets have no effect.
        r.Translation = position;
      }
      else {
        Vector3 axis4_offset = new Vector3();

        if(_kinData.Axis4.axis_center_offset != (Vector3.ZeroVector)) {
          // Both the axis4 and the axis5 offsets are turned by the axis4 rotation before they are
          // subtracted, since axis5 is carried by axis4. A zero offset skips the
          // multiplication, and the result is the same either way.
          axis4_offset = m1.MultiplyVector(_kinData.Axis4.axis_center_offset);
        }
        r.Translation = position - axis4_offset - m1.MultiplyVector(_kinData.Axis5.axis_center_offset);

        // The pivot is applied last in the rotated tool frame, along local -Z. For example, a
        // pivot of 100 with no rotation moves the pose 100 down in Z.
        r = r * new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));

      }

      return r;
    }

    /// <summary>
    /// This kinematics repsent the table on the axis4 and table on the axis five
    /// </summary>
    /// <param name="position"></param>
    /// <param name="axis4"></param>
    /// <param name="axis5"></param>
    /// <returns></returns>
    private Matrix4 ForwardKinTableTable(Vector3 position, double axis4, double axis5) {
      Matrix4 r = new Matrix4(Vector3.ZeroVector);
      Matrix4 m1 = GetAxisMatrix(-axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);
      Matrix4 m2 = GetAxisMatrix(-axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);

      // Each table axis is built from its negated angle and then inverted, so the workpiece turns
      // under a tool that stays fixed. Axis5 is inverted first, which puts the axis5 rotation on
      // the left of axis4's.
      r = m2.Inverse() * m1.Inverse();

      if (_kinData.TCPMode) {
        r.Translation = position;
      }
      else {
        Vector3 axis_offset = new Vector3();

        if (_kinData.Axis5.axis_center_offset != (Vector3.ZeroVector)) {
          axis_offset = m1.MultiplyVector(_kinData.Axis5.axis_center_offset);
        }
        
        // The tool-centre translation is negated and inverted again below, so it is applied as
        // +(position - axis4 offset - rotated axis5 offset). Only the axis5 offset is rotated by
        // axis4.
        Matrix4 tcp = new Matrix4(-(position - _kinData.Axis4.axis_center_offset - axis_offset));         
        r = r * tcp.Inverse();

        r = r * new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));

      }
      return r;
    }

    /// <summary>
    /// This kinematics repsent the head on the axis4 and table on the axis five
    /// This implies that axis4 is ASEA or ASSEB
    /// </summary>
    /// <param name="position"></param>
    /// <param name="axis4"></param>
    /// <param name="axis5"></param>
    /// <returns></returns>
    private Matrix4 ForwardKinHeadTable(Vector3 position, double axis4, double axis5) {
      Matrix4 r = new Matrix4(Vector3.ZeroVector);
      Matrix4 m1 = GetAxisMatrix(axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);
      Matrix4 m2 = GetAxisMatrix(-axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);

      if (_kinData.TCPMode) {
        r = m2.Inverse() * m1;
        r.Translation = position;       
      }
      else {
        Matrix4 tcp = new Matrix4(-(position - _kinData.Axis4.axis_center_offset - _kinData.Axis5.axis_center_offset));
        // Here the order is table inverse, then translation, then head rotation, so the head turns
        // about the shifted point while the table rotation acts on everything after it.
        r = m2.Inverse() * tcp.Inverse() * m1;

        r = r * new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));

      }
      return r;
    }

    private Matrix4 ForwardKin4Head(Vector3 position, double axisH) {
      Matrix4 r = new Matrix4(Vector3.ZeroVector);
      Matrix4 m1 = GetAxisMatrix(axisH, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);

      if (_kinData.TCPMode) {
        r = m1;
        r.Translation = position;
      }
      else {
        Matrix4 tcp = new Matrix4(-(position - _kinData.Axis4.axis_center_offset));
        r = tcp.Inverse() * m1;
        r = r * new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
      }
      return r;
    }

    private Matrix4 ForwardKin4Table(Vector3 position, double axisT) {
      Matrix4 r = new Matrix4(Vector3.ZeroVector);
      Matrix4 m1 = GetAxisMatrix(-axisT, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);

      if (_kinData.TCPMode) {
        r = m1.Inverse();
        r.Translation = position;
      }
      else {
        Matrix4 tcp = new Matrix4(-(position - _kinData.Axis4.axis_center_offset));
        r = m1.Inverse() * tcp.Inverse();
        r = r * new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
      }
      return r;
    }


    /// <summary>
    /// Create five-axis kinematics data
    /// </summary>
    /// <param name="machineType"></param>
    /// <param name="axis4Name"></param>
    /// <param name="axis4Vec"></param>
    /// <param name="axis4Off"></param>
    /// <param name="axis4Rotation"></param>
    /// <param name="axis5Name"></param>
    /// <param name="axis5Vec"></param>
    /// <param name="axis5Off"></param>
    /// <param name="axis5Rotation"></param>
    /// <returns></returns>
    public static Kin5AxisData CreateKin5AxisData(MachineType machineType,
      RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation,
      RotoaryAxisName axis5Name, Vector3 axis5Vec, Vector3 axis5Off, AxisRotation axis5Rotation) {

      RotoaryAxisType t1, t2;

      switch (machineType) {
        case MachineType._5_Axis_Dual_Head:
          t1 = RotoaryAxisType.Head; t2 = RotoaryAxisType.Head;
          break;
        case MachineType._5_Axis_Dual_Table:
          t1 = RotoaryAxisType.Table; t2 = RotoaryAxisType.Table;
          break;
        case MachineType._5_Axis_Head_Table:
          t1 = RotoaryAxisType.Head; t2 = RotoaryAxisType.Table;
          break;
        case MachineType._4_Axis_Head:
          t1 = RotoaryAxisType.Head; t2 = RotoaryAxisType.None;
          break;
        case MachineType._4_Axis_Table:
          t1 = RotoaryAxisType.Table; t2 = RotoaryAxisType.None;
          break;

        // An Unknown type falls back to Head/Head, but the data keeps type Unknown, so ForwardKin
        // would still throw on it.
        default: t1 = RotoaryAxisType.Head; t2 = RotoaryAxisType.Head;
          break;

      }

      RotaryAxis a4 = new RotaryAxis(t1, axis4Name, axis4Vec, axis4Off, axis4Rotation);
      RotaryAxis a5 = new RotaryAxis(t2, axis5Name, axis5Vec, axis5Off, axis5Rotation);

      return new Kin5AxisData(machineType, a4, a5);

    }

    public static Kin5AxisData CreateKin5AxisDataFor4Axis(MachineType machineType,
    RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation) {

      if(machineType != MachineType._4_Axis_Head && machineType != MachineType._4_Axis_Table) {
        // A non-4-axis type returns default data, and building a machine from that data fails
        // validation.
        return default(Kin5AxisData);
      }
      RotoaryAxisType t1;            
      if(machineType == MachineType._4_Axis_Head) {
        t1 = RotoaryAxisType.Head;
      }
      else {
        t1 = RotoaryAxisType.Table;
      }


      RotaryAxis a4 = new RotaryAxis(t1, axis4Name, axis4Vec, axis4Off, axis4Rotation);
      RotaryAxis a5 = new RotaryAxis();

      return new Kin5AxisData(machineType, a4, a5);

    }

    /// <summary>
    /// Create a five-axis kinematics  from given axis definitions
    /// </summary>
    /// <param name="machineType"></param>
    /// <param name="axis4Name"></param>
    /// <param name="axis4Plane"></param>
    /// <param name="axis4Rotation"></param>
    /// <param name="axis5Name"></param>
    /// <param name="axis5Plane"></param>
    /// <param name="axis5Rotation"></param>
    /// <returns></returns>
    public static Kin5AxisCNCM CreateKin5AxisCNCM(MachineType machineType,
      RotoaryAxisName axis4Name, RotoaryAxisPlane axis4Plane, AxisRotation axis4Rotation,
      RotoaryAxisName axis5Name, RotoaryAxisPlane axis5Plane, AxisRotation axis5Rotation) {
      // The offsets are zero here, so the machine-centre mode reduces to the pivot alone until
      // OffsetOfAxis4 or OffsetOfAxis5 is set.
      return CreateKin5AxisCNCM(machineType, axis4Name, Kin5AxisHelper.GetVectorFromPlane(axis4Plane), Vector3.ZeroVector, axis4Rotation,
        axis5Name, Kin5AxisHelper.GetVectorFromPlane(axis5Plane), Vector3.ZeroVector, axis5Rotation);
    }

    /// <summary>
    /// Create a five-axis kinemtaics from given axis definitions
    /// </summary>
    /// <param name="machineType"></param>
    /// <param name="axis4Name"></param>
    /// <param name="axis4Vec"></param>
    /// <param name="axis4Off"></param>
    /// <param name="axis4Rotation"></param>
    /// <param name="axis5Name"></param>
    /// <param name="axis5Vec"></param>
    /// <param name="axis5Off"></param>
    /// <param name="axis5Rotation"></param>
    /// <returns></returns>
    public static Kin5AxisCNCM CreateKin5AxisCNCM(MachineType machineType,
      RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation,
      RotoaryAxisName axis5Name, Vector3 axis5Vec, Vector3 axis5Off, AxisRotation axis5Rotation) {

      Kin5AxisData k = CreateKin5AxisData(machineType,
        axis4Name, axis4Vec, axis4Off, axis4Rotation,
      axis5Name, axis5Vec, axis5Off, axis5Rotation);

      return new Kin5AxisCNCM(k);
    }

    /// <summary>
    /// Create a 5axis CNC machine from the kin5ais data
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Kin5AxisCNCM CreateKin5AxisCNCM(Kin5AxisData data) {
      return new Kin5AxisCNCM(data);
    }

    /// <summary>
    /// TRUE means we will be using USRCS for the toolpath i.e. the TCP is fixed, and no pivot
    /// FALSE means we are using the machine CS of this five-axis machine.
    /// </summary>
    public Boolean TCPMode {
      // These setters change the stored copy of the struct after construction without validating
      // again. TCP mode, pivot and offsets are read on every ForwardKin call.
      set {
        _kinData.TCPMode = value;
      }
      get {
        return _kinData.TCPMode;
      }
    }
    public double PivotLength {
      set {
        _kinData.pivot_distance = value;
      }
      get {
        return _kinData.pivot_distance;
      }
    }

    public Vector3 OffsetOfAxis4 {
      set {
        _kinData.Axis4.axis_center_offset = value;
      }

      get {
        return _kinData.Axis4.axis_center_offset; ;
      }
    }

    public Vector3 OffsetOfAxis5 {
      set {
        _kinData.Axis5.axis_center_offset = value;
      }

      get {
        return _kinData.Axis5.axis_center_offset;
      }
    }
  }


}
