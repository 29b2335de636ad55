/*
 * A WinForms control that gathers CAM import settings: which work offsets the G-code uses and the
 * rotary-axis kinematics of a 4- or 5-axis machine. InitPageCampara reads a GcodeDigest, shows or
 * hides the two groups, fills the combos, and either restores the saved Kin5AxisParam or picks
 * defaults from the axis letters. Combo event handlers keep the 4th and 5th axes apart in name and
 * plane and refresh the axis vectors. ValidateParams returns a message for bad input, or null, and
 * SaveData publishes the result to CAMConvertMainDatas.Instance and Kin5AxisCNCM.shared5AxisCNCM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.CAMConvert
{
  public partial class UCMachineParam : UserControl
  {
    /// <summary>
    /// Set by InitPageCampara; its SubCoords and AxisList decide which groups are shown and what
    /// the name combos hold.
    /// </summary>
    private GcodeDigest _gcodeDigest;
    /// <summary>
    /// MachineType maps combo index i to enum value i + 1, so this order must follow the
    /// MachineType enum from its value 1 onward.
    /// </summary>
    public static readonly string[] MachineTypeArray = new string[]{Process.App.Resources.IMPORT_5AXIS_PARA_DUAL_HEAD, 
                                                                    Process.App.Resources.IMPORT_5AXIS_PARA_DUAL_TABLE, 
                                                                    Process.App.Resources.IMPORT_5AXIS_PARA_HEAD_TABLE,
                                                                    Process.App.Resources.IMPORT_4AXIS_PARA_HEAD,
                                                                    Process.App.Resources.IMPORT_4AXIS_PARA_TABLE};
    /// <summary>
    /// Axis4Plane and Axis5Plane cast the combo index straight to the enum, so index 0 is XY, 1 ZX,
    /// 2 YZ and 3 OTHER; the plane handlers also step to neighbours by adding or subtracting one.
    /// </summary>
    public static readonly string[] RotoaryAxisPlaneArray = new string[] { "XY", "ZX", "YZ" , "OTHER"};
    /// <summary>
    /// Index 0 is selected by default in InitParams and is cast directly to AxisRotation.
    /// </summary>
    public static readonly string[] AxisRotationArray = new string[]{Process.App.Resources.IMPORT_5AXIS_PARA_STANDARD,
                                                                     Process.App.Resources.IMPORT_5AXIS_PARA_REVERSE};
    /// <summary>
    /// These stay zero vectors until a saved config is restored, a plane is picked or the advanced dialog
    /// returns OK. ValidateParams and SaveData use them without a null check.
    /// </summary>
    private Vector3 _axis4Vector, _axis4Offset, _axis5Vector, _axis5Offset;

    public UCMachineParam()
    {
      // Order matters: controls must exist before BuildControls sets their text, and InitParams
      // must fill the plane, rotation and type combos before any index-based property setter is
      // used.
      InitializeComponent();
      BuildControls();
      InitParams();
    }
    /// <summary>
    /// Replaces the designer's fixed captions with resource strings; both type buttons start as
    /// head and ResetUI changes them later.
    /// </summary>
    private void BuildControls()
    {
      //PRP caption
      _subCoordGroup.Text = Process.App.Resources.IMPORT_CAMPARA_RELATED_PARAS;
      _subCoordinateLabel.Text = Process.App.Resources.IMPORT_CAMPARA_SUB_COORDINATE;
      _subCoordButton.Text = Process.App.Resources.IMPORT_CAMPARA_SETTING;
      //5axis
      _5axisGroup.Text = Process.App.Resources.IMPORT_CAMPARA_5AXIS_MACHINE_PARAMETER;
      _advancedButton.Text = Process.App.Resources.IMPORT_CAMPARA_OPTIONS;
      _axis4Group.Text = Process.App.Resources.IMPORT_5AXIS_PARA_4TH_AXIS;
      _axis4TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_HEAD;
      _axis4Label.Text = Process.App.Resources.IMPORT_5AXIS_PARA_AXIS_ROTATION;
      _axis4PlaneLabel.Text = Process.App.Resources.IMPORT_5AXIS_PARA_PLANE_ROTATION;
      _axis5Group.Text = Process.App.Resources.IMPORT_5AXIS_PARA_5TH_AXIS;
      _axis5TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_HEAD;
      _axis5Label.Text = Process.App.Resources.IMPORT_5AXIS_PARA_AXIS_ROTATION;
      _axis5PlaneLabel.Text = Process.App.Resources.IMPORT_5AXIS_PARA_PLANE_ROTATION;
    }
    /// <summary>
    /// True only when a saved config has a known machine type and every rotary letter in this
    /// G-code matches its saved axis4 or axis5 name. Example: saved A and C, file uses C only gives
    /// true; file uses B gives false.
    /// </summary>
    private bool CanUseTheLastConfig()
    {
      bool isSame = false;
      if (CAMConvertMainDatas.Instance.Kin5AxisParam.type != Kin5AxisCNCM.MachineType.Unknown)
      {
        isSame = true;
        foreach (Kin5AxisCNCM.RotoaryAxisName n in _axisList)
        {
          if (n != CAMConvertMainDatas.Instance.Kin5AxisParam.axis4_name && n != CAMConvertMainDatas.Instance.Kin5AxisParam.axis5_name)
          {
            isSame = false;
          }
        }
      }

      return isSame;
    }
    /// <summary>
    /// Six XYZ offsets, index 0 for G54 through index 5 for G59; the same index is passed to
    /// SetSubCoordSys and shown as G(54 + index).
    /// </summary>
    private List<double[]> _listOffset = new List<double[]>();
    /// <summary>
    /// Rotary axes in digest order; index i in either name combo stands for _axisList[i].
    /// </summary>
    private List<Kin5AxisCNCM.RotoaryAxisName> _axisList = new List<Kin5AxisCNCM.RotoaryAxisName>();
    /// <summary>
    /// Zeroes all six offsets each time the page is initialised, so edits from an earlier dialog
    /// are dropped.
    /// </summary>
    private void InitSubCoords()
    {
      _listOffset.Clear();
      _listOffset.Add(new double[3]); //G54
      _listOffset.Add(new double[3]);
      _listOffset.Add(new double[3]);
      _listOffset.Add(new double[3]);
      _listOffset.Add(new double[3]);
      _listOffset.Add(new double[3]); //G59

    }
    public void InitPageCampara(GcodeDigest gcodeDigest)
    {
      _gcodeDigest = gcodeDigest;
      // The parser's used-offset list is reset first and replaced only when the digest found
      // sub-coordinates.
      CAMConvertHandlers.Instance.Parser.InitUsedSubCoordIndexList();
      if (_gcodeDigest.SubCoords.Count > 0)
      {
        CAMConvertHandlers.Instance.Parser.ListUsedSubCoordIndex = _gcodeDigest.SubCoords;
        _subCoordGroup.Visible = true;
      }
      else
      {
        _subCoordGroup.Visible = false;
        // With no sub-coordinates the 5-axis group moves to the top-left into the freed space.
        _5axisGroup.Location = new System.Drawing.Point(0, 0);
      }
      if (_gcodeDigest.AxisList.Count > 0)
      {
        _5axisGroup.Visible = true;
      }
      else
      {
        _5axisGroup.Visible = false;
      }
      //PRP
      if (_subCoordGroup.Visible)
      {
        InitSubCoords();
        List<string> listSubCoordOrg = new List<string>();
        foreach (int i in CAMConvertHandlers.Instance.Parser.ListUsedSubCoordIndex)
        {
          // Index 0 becomes "G54", index 3 "G57"; joined, these give e.g. "G54,G57".
          listSubCoordOrg.Add(string.Format("G{0}", 54 + i));
        }
        _subCoordText.Text = string.Join(",", listSubCoordOrg);
      }
      //5axis
      if (_5axisGroup.Visible)
      {
        _tcpModeCombo.Items.Clear();
        _tcpModeCombo.Items.Add(Process.App.Resources.IMPORT_5AXIS_PARA_TCP_MODE);
        _tcpModeCombo.Items.Add(Process.App.Resources.IMPORT_5AXIS_PARA_NOT_TCP_MODE);
        // Setting the index raises _tcpModeCombo_SelectedIndexChanged, which disables the pivot
        // entry when TCP mode (index 0) is chosen.
        _tcpModeCombo.SelectedIndex = _gcodeDigest.TcpMode ? 0 : 1;
        _axis4NameCombo.Items.Clear();
        foreach (char c in _gcodeDigest.AxisList)
        {
          _axis4NameCombo.Items.Add(Convert.ToString(c));
        }
        _axis5NameCombo.Items.Clear();
        foreach (char c in _gcodeDigest.AxisList)
        {
          _axis5NameCombo.Items.Add(Convert.ToString(c));
        }
        _axisList.Clear();
        foreach (char c in _gcodeDigest.AxisList)
        {
          // Letter to enum by offset: 'A' becomes value 1, 'B' 2, 'C' 3.
          _axisList.Add((Kin5AxisCNCM.RotoaryAxisName)(1 + (c - 'A')));
        }
        // Same test as Axis5Exists; with one rotary letter only the 4th axis is edited.
        _axis5Group.Visible = _axisList.Count >= 2;

        // Property setters fire the combo handlers, and the plane handlers overwrite the axis
        // vectors, so the saved vectors and offsets are assigned after the planes to keep the
        // restored values.
        if (CanUseTheLastConfig())
        {
          Kin5AxisParam kin5axisParam = CAMConvertMainDatas.Instance.Kin5AxisParam;

          MachineType = kin5axisParam.type;
          PivotLength = kin5axisParam.pivot_distance;
          Axis4Name = kin5axisParam.axis4_name;
          Axis4Plane = kin5axisParam.axis4_plane;
          Axis4Rotation = kin5axisParam.axis4_rotation;
          _axis4Vector = kin5axisParam.axis4_vector;
          _axis4Offset = kin5axisParam.axis4_center_offset;

          if (_axis5Group.Visible)
          {
            Axis5Name = kin5axisParam.axis5_name;
            Axis5Plane = kin5axisParam.axis5_plane;
            Axis5Rotation = kin5axisParam.axis5_rotation;
            _axis5Vector = kin5axisParam.axis5_vector;
            _axis5Offset = kin5axisParam.axis5_center_offset;
          }
        }
        else
        {
          // Defaults: one axis gives a 4-axis head machine, two or more a dual-head machine;
          // planes come from the letters, falling back to ZX for the 4th and XY for the 5th.
          // Setting the planes fires handlers that set both vectors, while rotation keeps its
          // current index.
          if (_axisList.Count == 1)
          {
            MachineType = Kin5AxisCNCM.MachineType._4_Axis_Head;
          }
          else
          {
            MachineType = Kin5AxisCNCM.MachineType._5_Axis_Dual_Head;
          }
          Axis4Name = _axisList[0];
          Kin5AxisCNCM.RotoaryAxisPlane plane = GetPlaneOfName(_axisList[0]);
          if (plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER)
          {
            Axis4Plane = plane;
          }
          else
          {
            Axis4Plane = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
          }
          if (_axis5Group.Visible)
          {
            Axis5Name = _axisList[1];
            plane = GetPlaneOfName(_axisList[1]);
            if (plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER)
            {
              Axis5Plane = plane;
            }
            else
            {
              Axis5Plane = Kin5AxisCNCM.RotoaryAxisPlane.XY;
            }
          }
        }
      }
    }

    /// <summary>
    /// Opens the offset dialog seeded with the current list; on OK with changes it keeps the
    /// dialog's whole list but sends only changed indices the G-code uses to the parser. Example:
    /// G55 and G58 edited, file uses only G55, so only index 1 is sent.
    /// </summary>
    private void _subCoordinateButton_Click(object sender, EventArgs e)
    {
      FormSubCoordinateSetting frm = new FormSubCoordinateSetting();
      frm.SetInitValue(_listOffset);
      if (frm.ShowDialog() == DialogResult.OK)
      {
        List<int> listChangedSubCoordIndex = frm.GetChangedSubCoordIndex();
        if (listChangedSubCoordIndex.Count > 0)
        {
          _listOffset = frm.GetSubCoordOffsetList();
          foreach (int i in listChangedSubCoordIndex)
          {
            if (CAMConvertHandlers.Instance.Parser.ListUsedSubCoordIndex.Contains(i))
            {
              CAMConvertHandlers.Instance.Parser.SetSubCoordSys(i, _listOffset[i]);
            }
          }
        }
      }
    }


    /// <summary>
    /// Sets the type captions and picture for the three 5-axis types; any other type, such as
    /// _4_Axis_Head, leaves them unchanged.
    /// </summary>
    private void ResetUI(Kin5AxisCNCM.MachineType machineType)
    {
      switch (machineType)
      {
        case Kin5AxisCNCM.MachineType._5_Axis_Dual_Head:
          _axis4TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_HEAD;
          _axis5TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_HEAD;
          _pictureBox.Image = Resources.ppImages.machinetool_doublehead;
          break;
        case Kin5AxisCNCM.MachineType._5_Axis_Dual_Table:
          _axis4TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_TABLE;
          _axis5TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_TABLE;
          _pictureBox.Image = Resources.ppImages.machinetool_doubletable;
          break;
        case Kin5AxisCNCM.MachineType._5_Axis_Head_Table:
          _axis4TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_HEAD;
          _axis5TypeButton.Text = Process.App.Resources.IMPORT_5AXIS_PARA_TABLE;
          _pictureBox.Image = Resources.ppImages.machinetool_headtable;
          break;
      }
    }
    /// <summary>
    /// A turns in YZ, B in ZX, C in XY; any other name yields OTHER so callers pick their own
    /// fallback.
    /// </summary>
    private Kin5AxisCNCM.RotoaryAxisPlane GetPlaneOfName(Kin5AxisCNCM.RotoaryAxisName name)
    {
      Kin5AxisCNCM.RotoaryAxisPlane plane = Kin5AxisCNCM.RotoaryAxisPlane.OTHER;
      switch (name)
      {
        case Kin5AxisCNCM.RotoaryAxisName.A:
          plane = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
          break;
        case Kin5AxisCNCM.RotoaryAxisName.B:
          plane = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
          break;
        case Kin5AxisCNCM.RotoaryAxisName.C:
          plane = Kin5AxisCNCM.RotoaryAxisPlane.XY;
          break;
      }
      return plane;
    }
    /// <summary>
    /// Based on the detected letters, not on what the combos show.
    /// </summary>
    public bool Axis5Exists
    {
      get { return _axisList.Count >= 2; }
    }
    #region TCPKin5AxisParams
    public Kin5AxisCNCM.MachineType MachineType
    {
      // Combo index 0 gives enum value 1; with nothing selected (-1) it gives value 0.
      get { return (Kin5AxisCNCM.MachineType)(_machineTypeCombo.SelectedIndex + 1); }
      set
      {
        _machineTypeCombo.SelectedIndex = (int)value - 1;
      }
    }
    public bool TCPMode
    {
      get
      {
        // Index 0 is the TCP entry added first in InitPageCampara; any other index, including -1,
        // means no TCP.
        if (_tcpModeCombo.SelectedIndex == 0)
        {
          return true;
        }
        return false;
      }
    }
    public Kin5AxisCNCM.RotoaryAxisName Axis4Name
    {
      // With nothing selected it falls back to the first detected axis, so handlers can read it
      // early; setting a name not in _axisList gives IndexOf -1 and clears the selection.
      get { return _axis4NameCombo.SelectedIndex < 0 ? _axisList[0] : _axisList[_axis4NameCombo.SelectedIndex];}
      set { _axis4NameCombo.SelectedIndex = _axisList.IndexOf(value); }
    }
    public Kin5AxisCNCM.RotoaryAxisPlane Axis4Plane
    {
      // Setting this raises _axis4PlaneCombo_SelectedIndexChanged, which may move the 5th plane
      // and resets _axis4Vector.
      get { return (Kin5AxisCNCM.RotoaryAxisPlane)_axis4PlaneCombo.SelectedIndex; }
      set
      {
        _axis4PlaneCombo.SelectedIndex = (int)value;
      }
    }

    public Kin5AxisCNCM.AxisRotation Axis4Rotation
    {
      get { return (Kin5AxisCNCM.AxisRotation)_axis4RotationCombo.SelectedIndex; }
      set
      {
        _axis4RotationCombo.SelectedIndex = (int)value;
      }
    }
      
    public Kin5AxisCNCM.RotoaryAxisName Axis5Name
    {
      // Falls back to _axisList[0], the same default as Axis4Name, when nothing is selected.
      get { return _axis5NameCombo.SelectedIndex < 0 ? _axisList[0] : _axisList[_axis5NameCombo.SelectedIndex]; }
      set { _axis5NameCombo.SelectedIndex = _axisList.IndexOf(value); }
    }
    public Kin5AxisCNCM.RotoaryAxisPlane Axis5Plane
    {
      get { return (Kin5AxisCNCM.RotoaryAxisPlane)_axis5PlaneCombo.SelectedIndex; }
      set
      {
        _axis5PlaneCombo.SelectedIndex = (int)value;
      }
    }
    public Kin5AxisCNCM.AxisRotation Axis5Rotation
    {
      get { return (Kin5AxisCNCM.AxisRotation)_axis5RotationCombo.SelectedIndex; }
      set
      {
        _axis5RotationCombo.SelectedIndex = (int)value;
      }
    }
    public double PivotLength
    {
        // Parsed with the current culture; text that isn't a number makes double.Parse throw.
        // SaveData reads it only when TCP mode is off.
        get { return double.Parse(_pivotText.Text); }
      set
      {
        _pivotText.Text = Convert.ToString(value);
      }
    }
    #endregion

    /// <summary>
    /// Items are added once here; only the rotation combos get a default, while plane and type stay
    /// unselected until InitPageCampara sets them.
    /// </summary>
    private void InitParams()
    {
      _axis4PlaneCombo.Items.AddRange(RotoaryAxisPlaneArray);
      _axis4RotationCombo.Items.AddRange(AxisRotationArray);
      _axis4RotationCombo.SelectedIndex = 0;
      _axis5PlaneCombo.Items.AddRange(RotoaryAxisPlaneArray);
      _axis5RotationCombo.Items.AddRange(AxisRotationArray);
      _axis5RotationCombo.SelectedIndex = 0;
      _machineTypeCombo.Items.AddRange(MachineTypeArray);
    }
    /// <summary>
    /// Returns null when the 5-axis group is hidden or all checks pass, else the first problem
    /// found. Equal planes are accepted when both are OTHER, since their vectors then come from the
    /// advanced dialog.
    /// </summary>
    public string ValidateParams()
    {
      string message = null;
      if (_5axisGroup.Visible)
      {
        if (_axis4Vector.AlmostEquals(Vector3.ZeroVector))
        {
          message = "The axis vector is invalid";
        }
        else if (Axis5Exists)
        {
          if (Axis4Name == Axis5Name)
          {
            message = Process.App.Resources.IMPORT_CAMPARA_NAME_SAME;
          }
          else if (Axis4Plane == Axis5Plane && Axis4Plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER)
          {
            message = Process.App.Resources.IMPORT_CAMPARA_NAME_SAME;
          }
          else if (_axis5Vector.AlmostEquals(Vector3.ZeroVector) )
          {
            message = "The axis vector is invalid";
          }
        }
      }
      return message;
    }
    /// <summary>
    /// Does nothing while the 5-axis group is hidden. With two axes on standard planes and zero
    /// offsets, the vectors are rebuilt from the planes; otherwise the stored vectors and offsets
    /// are used, and the 4-axis case always uses them.
    /// </summary>
    public void SaveData()
    {
      if (_5axisGroup.Visible)
      {
        Kin5AxisCNCM.Kin5AxisData kin5axisParam;
        if (Axis5Exists)
        {
          if (Axis4Plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER 
            && Axis5Plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER
            && _axis4Offset == Vector3.ZeroVector 
            && _axis5Offset == Vector3.ZeroVector)
          {
            kin5axisParam = Kin5AxisCNCM.CreateKin5AxisData(MachineType, Axis4Name, Kin5AxisHelper.GetVectorFromPlane(Axis4Plane), Vector3.ZeroVector, Axis4Rotation, Axis5Name, Kin5AxisHelper.GetVectorFromPlane(Axis5Plane), Vector3.ZeroVector, Axis5Rotation);
          }
          else
          {
            kin5axisParam = Kin5AxisCNCM.CreateKin5AxisData(MachineType, Axis4Name, _axis4Vector, _axis4Offset, Axis4Rotation, Axis5Name, _axis5Vector, _axis5Offset, Axis5Rotation);
          }
        }
        else
        {
          kin5axisParam = Kin5AxisCNCM.CreateKin5AxisDataFor4Axis(MachineType, Axis4Name, _axis4Vector, _axis4Offset, Axis4Rotation);
        }
        kin5axisParam.TCPMode = TCPMode;
        if (!kin5axisParam.TCPMode)
        {
            // Pivot distance matters only without TCP, so it is read only then.
            kin5axisParam.pivot_distance = PivotLength;
        }
        // Replaces both the saved config, read later by CanUseTheLastConfig, and the shared
        // kinematics object.
        CAMConvertMainDatas.Instance.Kin5AxisParam = new Kin5AxisParam(kin5axisParam);
        Kin5AxisCNCM.shared5AxisCNCM = Kin5AxisCNCM.CreateKin5AxisCNCM(kin5axisParam);

      }
    }
    private void _advancedForm_OnLoad(object sender, EventArgs e)
    {
      Frm5AxisAdvancedOption frm = sender as Frm5AxisAdvancedOption;
      // Places the dialog just right of this control's parent and level with its top, from the
      // parent's Location and Width.
      frm.Location = new System.Drawing.Point(this.Parent.Location.X + this.Parent.Size.Width, this.Parent.Location.Y);
    }
    private void _advancedButton_Click(object sender, EventArgs e)
    {
      Frm5AxisAdvancedOption frm = new Frm5AxisAdvancedOption();
      frm.Load += new EventHandler(_advancedForm_OnLoad);
      // The dialog gets current planes, vectors and offsets; only OK overwrites all four fields,
      // and cancel leaves them.
      frm.SetParams(Axis5Exists, Axis4Plane, _axis4Vector, _axis4Offset, Axis5Plane, _axis5Vector, _axis5Offset);
      if ( frm.ShowDialog() == DialogResult.OK)
      {
        frm.GetParams(out _axis4Vector, out _axis4Offset, out _axis5Vector, out _axis5Offset);
      }
    }
    private void _machineTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Keeps type captions and picture in step with the chosen machine.
      ResetUI(MachineType);
    }

    private void _tcpModeCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox comboBox = sender as ComboBox;
      if (_pivotPanel != null)
      {
        // Index 0 is TCP mode, where no pivot distance is needed.
        if (comboBox.SelectedIndex == 0)
        {
          _pivotPanel.Enabled = false;
        }
        else
        {
          _pivotPanel.Enabled = true;
        }
      }
    }

    private void _axis4NameCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_axis5Group.Visible)
      {
        // Gives the 5th axis the other of the first two detected letters. Example with [A, C]:
        // choosing C for the 4th sets the 5th to A; the 5th handler then finds the 4th already C,
        // and the inequality check ends the exchange.
        Kin5AxisCNCM.RotoaryAxisName axis5Name = _axisList[0] == Axis4Name ? _axisList[1] : _axisList[0];
        if (Axis5Name != axis5Name)
        {
          Axis5Name = axis5Name;
        }
      }
    }
    private void _axis5NameCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Mirror of the 4th-axis handler, so changing either name keeps the pair distinct.
      Kin5AxisCNCM.RotoaryAxisName axis4Name = _axisList[0] == Axis5Name ? _axisList[1] : _axisList[0];
      if (Axis4Name != axis4Name)
      {
        Axis4Name = axis4Name;
      }
    }
    private void _axis4PlaneCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (Axis4Plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER)
      {
        if (Axis4Plane == Axis5Plane)
        {
          // On a clash the 5th plane moves one index down, or up from index 0. Example: 4th XY (0)
          // makes the 5th ZX (1); 4th YZ (2) makes it ZX (1).
          Axis5Plane = ((int)(Axis4Plane - 1) < 0 ? (Kin5AxisCNCM.RotoaryAxisPlane)((int)Axis4Plane + 1) : Axis4Plane - 1);
        }
        // OTHER leaves the vector untouched so a custom one from the advanced dialog survives.
        _axis4Vector = Kin5AxisHelper.GetVectorFromPlane(Axis4Plane);
      }
    }
    private void _axis5PlaneCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (Axis5Plane != Kin5AxisCNCM.RotoaryAxisPlane.OTHER)
      {
        if (Axis4Plane == Axis5Plane)
        {
          // Same neighbour rule applied to the 4th plane; its handler then resets _axis4Vector
          // without a further clash.
          Axis4Plane = ((int)(Axis5Plane - 1) < 0 ? (Kin5AxisCNCM.RotoaryAxisPlane)((int)Axis5Plane + 1) : Axis5Plane - 1);
        }
        _axis5Vector = Kin5AxisHelper.GetVectorFromPlane(Axis5Plane);
      }
    }
  }
}
