using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// What the path editor asks of the application that owns the robot paths (CAMConvert's RobotGroup):
    /// the operations it may show, and the edits it hands back. operationId is the index of the
    /// operation in the list GetOperationNames returns.
    /// </summary>
    public interface IPathEdit
    {
        List<string> GetOperationNames();

        void GetOperationInfo(int operationId, out string name, out IEnumerable<RobotInstructionNode> robotPath, out RsTask task,
            out RsWorkObject workObj, out RsToolData toolData, out int supportFlag, ref bool locked);

        void GetToolInfo(int operationId, out Part toolPart, out bool sideMachining, out double hLimit);

        void TargetSelectionChanged(List<RobotTarget> targets);

        /// <summary>The targets get the matrices (millimetres, in the operation's work object), index by index.</summary>
        void TargetsUpdated(int operationId, List<RobotTarget> targets, List<Matrix4> matrices);

        void TargetsHValuesUpdated(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed);

        void TargetsConvertHValue(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed, out List<Matrix4> matrices);

        void TargetsRotationUpdated(int operationId, List<RobotInstructionNode> nodes, double[] angles);

        void TargetsConvertContactAngle(int operationId, List<RobotInstructionNode> nodes, double[] angles, out List<Matrix4> matrices);

        void MoveToolPart(Part toolPart, Matrix4 matInWobj0);

        void TargetsAdded(int operationId, int index, RobotInstructionNode node);

        void TargetsDeleted(int operationId, List<RobotInstructionNode> nodes);
    }
}
