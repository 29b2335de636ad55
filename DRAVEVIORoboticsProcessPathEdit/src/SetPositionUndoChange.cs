/*
 * Records one Set Position edit for undo. The constructor snapshots each target's current
 * MatInActiveWobj as the before state and keeps the supplied matrices as the after state. Undo and
 * Redo hand one list or the other to PathEdit.ApplyNewPositionImpl. The object must be built
 * before the new positions are applied, or the snapshot already holds them.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System.Collections.Generic;

    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.Process.App;
    using DRAVEVIO.Robotics.Process.Machining;

    /// <summary>
    /// Undo/Redo support of SetPositionTool
    /// </summary>
    public class SetPositionUndoChange : RAUndoChange
    {
        private List<RobotTarget> _targets;
        private List<Matrix4> _matrices; // target position, in related workobject coordinate
        private PathEdit _pathEdit;
        /// <summary>
        /// Positions at construction time, parallel by index to _targets and _matrices; Undo
        /// restores these.
        /// </summary>
        private List<Matrix4> _curMatrices;

        public SetPositionUndoChange(List<RobotTarget> targets, List<Matrix4> matrices, PathEdit pathEdit)
            : base("Set Position")
        {
            _targets = targets;
            _matrices = matrices;
            _pathEdit = pathEdit;

            _curMatrices = new List<Matrix4>();
            foreach (RobotTarget target in targets)
            {
                _curMatrices.Add(target.MatInActiveWobj);
            }
        }

        public override void Undo()
        {
            base.Undo();
            _pathEdit.ApplyNewPositionImpl(_targets, _curMatrices);
        }

        public override void Redo()
        {
            base.Redo();
            _pathEdit.ApplyNewPositionImpl(_targets, _matrices);
        }
    } 
}
