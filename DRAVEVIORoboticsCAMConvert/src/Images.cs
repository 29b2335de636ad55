/*
 * Maps the operation-tree icon names onto ProgBrowser.NodeImageIndex, so a member cast to int is
 * the same image-list index as the NodeImageIndex entry it copies.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>Tree icons of the operation nodes: indices into ProgBrowser's image list (see ProgBrowser.NodeImageIndex).</summary>
    public enum Images
    {
        /// <summary>
        /// The Path members cover robot path states and follow the RobotPath image entries.
        /// </summary>
        NodeProgramDataTypes_Path_None = (int)ProgBrowser.NodeImageIndex.RobotPathNone,
        NodeProgramDataTypes_Path_Failed = (int)ProgBrowser.NodeImageIndex.RobotPathWrong,
        NodeProgramDataTypes_Path_Deprecated = (int)ProgBrowser.NodeImageIndex.RobotPathOutoftime,
        NodeProgramDataTypes_Path_Completed = (int)ProgBrowser.NodeImageIndex.RobotPathRight,
        NodeProgramDataTypes_Path_Edited = (int)ProgBrowser.NodeImageIndex.RobotPathUseredited,
        NodeProgramDataTypes_Tool = (int)ProgBrowser.NodeImageIndex.ToolPath,
        /// <summary>
        /// The operation members reuse the target-configuration images.
        /// </summary>
        NodeOperationDataTypes_Solvedoutofdate = (int)ProgBrowser.NodeImageIndex.TargetCfgOutOfTime,
        NodeOperationDataTypes_Solvedok = (int)ProgBrowser.NodeImageIndex.TargetCfgRight,
        NodeOperationDataTypes_Defaultstatus = (int)ProgBrowser.NodeImageIndex.TargetCfgInherit
    }
}
