/*
 * Defines four public string constants that name gripper sensor types, giving the code one shared
 * spelling for each name.
 */
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class SPA_Kit_Def
    {
        public const string GripperSensorType_Default_Line = "Default_Line";
        public const string GripperSensorType_Default_Plane = "Default_Plane";
        public const string GripperSensorType_SPA_Volume = "SPA_Volume";
        public const string GripperSensorType_SPA_Line = "SPA_Line";
    }
}
