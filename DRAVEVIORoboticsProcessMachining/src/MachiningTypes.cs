/*
 * Shared declarations for the machining namespace: enums for move kinds, process phases, input
 * checks, path grouping and CNC behaviour keys, delegates for reporting errors, warnings and line
 * text, and interfaces for frame translation and path grouping. Most enums leave their values
 * implicit, so members count up from the first one; where numbers are written out they fix the
 * integer each member converts to. The types hold no state and impose no call order of their own.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The error and warning handlers share one signature, a line number plus the keywords
    /// involved, so one method can be attached to either.
    /// </summary>
    public delegate void AddErrorTextHandler(int lineNo, List<string> keyWords);

    /// <summary>
    /// Members use the same integers as Linear, Joint and Circular in MoveType (0, 1, 2), so a cast
    /// between the two keeps the meaning.
    /// </summary>
    public enum CL_MoveType
    {
        Linear = 0,
        Joint = 1,
        Circular = 2
    }

    public interface ITranslateOriginMat2Wobj0
    {
        void SetRobotBaseFrame(DRAVEVIO.Robotics.Math.Matrix4 MatRobotBaseFrame);
        void Prepare(List<TargetInfo> targets);
        void Translate(TargetInfo target, int targetIndex);
    }

    public interface ITranslateWobj02ActWobj
    {
        /// <summary>
        /// The result is written into matInActWobj through the ref parameter rather than returned.
        /// </summary>
        void Translate(DRAVEVIO.Robotics.Math.Matrix4 matInWobj0, ref DRAVEVIO.Robotics.Math.Matrix4 matInActWobj, double dExAxisValue); 
        void SetRobotBaseFrame(DRAVEVIO.Robotics.Math.Matrix4 MatRobotBaseFrame);
    }


    public delegate void AddWarningTextHandler(int lineNo, List<string> keyWords);

    public enum InputErrorType
    {
        OK,
        EmptyString,
        LengthTooLong,
        InvalidCharacter1,
        InvalidCharecter2,
        FormatError,
        InvalidRapidName,
        UnknownError
    }

    public enum InputType
    {
        ProgramName,
        GripperName,
        MouldName,
        ProgramDescription,
        ToolName,
        StationName,
        CycleName,
        PathName,
        PositionName,
        GeneralString
    }

    public enum MotionDir
    {
        Positive,
        Negative
    }

    public enum MoveType
    {
        /// <summary>
        /// None is -1, so Linear starts at 0 and AbsJoint ends at 3.
        /// </summary>
        None = -1,
        Linear,
        Joint,
        Circular,
        AbsJoint
    } 

    public enum NC_MoveType
    {
        Rapid = 0,
        Linear = 1,
        CW_Arc = 2,
        CCW_Arc = 3,
        /// <summary>
        /// None is listed last but holds -1; the motion kinds keep 0 to 3.
        /// </summary>
        None = -1
    }

    public interface PathGroupInterface
    {
        void SetFileName(string fileName);

        void ChangeProgramGroupAndOperation(List<PathAttribute> attrs);

        void AddTargetInfo(TargetInfo targetInfo);

        void CheckTheLastProgramGroup();
    }  

    public enum PathGroupType
    {
        RobotGroup = 0,
        ProgramGroup,
        Operation
    }

    public enum ProcessType
    {
        None = 0,
        ProcStart,
        ProcVia,
        ProcEnd,
        ApproachStart,
        ApproachVia,
        ApproachEnd,
        DepartStart,
        DepartVia,
        DepartEnd,
        HomePosition,
        SafePosition,
        StartSearch,
        Virtual,
        /// <summary>
        /// Max is the last member and equals 14, one more than Virtual.
        /// </summary>
        Max
    }

    public enum RuleStatus : int
    {
        None = 0,
        KeyWords,
        Attribute,
        /// <summary>
        /// KeyWordsAndAttributes is 3, the bitwise OR of KeyWords (1) and Attribute (2).
        /// </summary>
        KeyWordsAndAttributes
    }

    public enum SettingType : int
    {
        NONE = 0,
        POSITIONER,
        TRACK
    }

    public delegate void ShowLineTextHandler(string line, IndexRangeCollection indexRange);
     
    public enum SourceFileType
    {
        GCode = 0,
        APT
    }

    public enum ToolRollInterpolationType
    {
        FOLLOW_TYPE = 0,
        FIXED_TOOL_AXIS = 1,
        Z_AXIS_ROTATION = 2,
    }

    public enum e_CNCBehavior
    {
        /// <summary>
        /// Every member has an explicit value, running without gaps from X = 0 to STARTSEARCH = 99,
        /// so a new member taking 100 keeps the sequence unbroken.
        /// </summary>
        X = 0,
        Y = 1,
        Z = 2,
        I = 3,
        J = 4,
        K = 5,
        A = 6,
        B = 7,
        C = 8,
        F = 9,
        S = 10,
        D = 11,
        H = 12,
        RAPID = 13,
        LINEAR = 14,
        ABSJ = 15,
        CW_ARC = 16,
        CCW_ARC = 17,
        PLANE_XY = 18,
        PLANE_ZX = 19,
        PLANE_ZY = 20,
        MachineCoord = 21,
        SubCoord0 = 22,
        SubCoord1 = 23,
        SubCoord2 = 24,
        SubCoord3 = 25,
        SubCoord4 = 26,
        SubCoord5 = 27,
        UNIT_MM = 28,
        UNIT_INCH = 29,
        ABSOLUTE = 30,
        INCREMENTAL = 31,
        ZERORESET = 32,
        RADIUS_ARC = 33,
        SPEED1 = 34,
        SPEED2 = 35,
        SPEED3 = 36,
        SPINDLE_CW = 37,
        SPINDLE_CCW = 38,
        SPINDLE_STOP = 39,
        TOOL_CHANGE = 40,
        TOOL_NUMBER = 41,
        EXPORTTYPE = 42,
        FILEHEAD = 43,
        FORCELOADDATA = 44,
        FORCEBOOLDECLARE = 45,
        FORCEBEFOREMAINPROC = 46,
        FORCEOPRSTART = 47,
        FORCEOPREND = 48,
        APPROSTARTLINEAR = 49,
        APPROSTARTRAPID = 50,
        APPROSTARTARC = 51,
        APPROVIALINEAR = 52,
        APPROVIARAPID = 53,
        APPROVIAARC = 54,
        APPROENDLINEAR = 55,
        APPROENDRAPID = 56,
        APPROENDARC = 57,
        PROCESSSTARTLINEAR = 58,
        PROCESSSTARTRAPID = 59,
        PROCESSSTARTARC = 60,
        PROCESSVIALINEAR = 61,
        PROCESSVIARAPID = 62,
        PROCESSVIAARC = 63,
        PROCESSENDLINEAR = 64,
        PROCESSENDRAPID = 65,
        PROCESSENDARC = 66,
        DEPARTSTARTLINEAR = 67,
        DEPARTSTARTRAPID = 68,
        DEPARTSTARTARC = 69,
        DEPARTVIALINEAR = 70,
        DEPARTVIARAPID = 71,
        DEPARTVIAARC = 72,
        DEPARTENDLINEAR = 73,
        DEPARTENDRAPID = 74,
        DEPARTENDARC = 75,
        SUBFILEHEAD = 76,
        SPLITMAINFILEHEAD = 77,
        PROHEAD = 78,
        SUBPROHEAD = 79,
        PROCODEHEAD = 80,
        AXISACT = 81,
        SPLITMAINPROBODY = 82,
        AXISDEACT = 83,
        PROCODEEND = 84,
        PROEND = 85,
        FILEEND = 86,
        ARC = 87,
        UDE = 88,
        TOOL_HEIGHT_COMP = 89,
        TOOL_HEIGHT_COMP_CANCEL = 90,
        FANUC_3_2 = 91,
        TCPMode = 92,
        AxisName = 93,
        TARGETDEF = 94,
        ABSJTARGETDEF = 95,
        LOCALTARGETDEF = 96,
        RAPID_DIRECT = 97,
        LINEAR_DIRECT = 98,
        STARTSEARCH = 99
    }

    public enum e_CNCType
    {
        MOTION = 0,
        NOMOTION,
        STATE
    }

    public enum e_MotionType
    {
        /// <summary>
        /// Joint is 0 and Linear 1 here, the reverse of MoveType and CL_MoveType, so casts between
        /// these enums do not map by name.
        /// </summary>
        Joint = 0,
        Linear,
        CircularVia,
        Circular
    }

    public enum e_acceptType
    {
        KeyWord = 0,
        KeyWordOrAtts,
        KeyWordAndAtts
    } 
}
