/*
 * Callback types for checking tooldata use and announcing cutter deletion, both keyed by tooldata
 * name.
 */
namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public delegate bool TooldataInUseChecker(string tooldataname);
    public delegate void DidDeleteCutterHandler(string toolDataName);
}
