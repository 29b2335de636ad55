using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Freehand moving of the editor's selected target. While loaded, the graphics view's freehand
    /// drags the selected station target (the RsTarget the editor puts in the selection); a move
    /// given in the reference frame RefCoordSysIndex (0 local, 1 world, 2 UCS, 3 work object,
    /// 4 tool) is applied to that target, and OnApply then hands its new pose to the editor.
    /// </summary>
    public class FreehandWrapper
    {
        private bool _loaded;
        private GraphicControl _view;
        private FreehandMode _previousMode;

        /// <summary>Called after the selected target was moved.</summary>
        public Action OnApply { get; set; }

        /// <summary>Reference frame of moves: 0 local, 1 world, 2 UCS, 3 work object, 4 tool.</summary>
        public int RefCoordSysIndex { get; set; }

        /// <summary>Turns freehand dragging on in the graphics view.</summary>
        public void Load()
        {
            if (_loaded)
                return;
            _loaded = true;
            _view = GraphicControl.ActiveGraphicControl;
            if (_view != null)
            {
                _previousMode = _view.Picker.FreehandMode;
                _view.Picker.FreehandMode = FreehandMode.FreehandAlways;
            }
        }

        /// <summary>Gives the graphics view its former freehand mode back.</summary>
        public void Unload()
        {
            if (!_loaded)
                return;
            _loaded = false;
            if (_view != null)
                _view.Picker.FreehandMode = _previousMode;
            _view = null;
        }

        /// <summary>
        /// Moves the selected target by move (metres and radians), whose axes are those of the
        /// reference frame and whose origin is the target's own: a translation runs along the
        /// frame's axes, a rotation turns the target about its own origin. Returns false, moving
        /// nothing, when not loaded or no station target is selected.
        /// </summary>
        public bool Move(Matrix4 move)
        {
            RsTarget target = RobotStudio.Selection.SelectedObjects.SingleSelectedObject as RsTarget;
            if (!_loaded || target == null)
                return false;
            Matrix4 pose = target.Transform.GlobalMatrix;
            Matrix4 axes = ReferenceFrame(target, pose);
            axes.Translation = pose.Translation;
            target.Transform.GlobalMatrix = axes * move * axes.Inverse() * pose;
            if (OnApply != null)
                OnApply();
            return true;
        }

        private Matrix4 ReferenceFrame(RsTarget target, Matrix4 pose)
        {
            Station station = Station.ActiveStation;
            switch (RefCoordSysIndex)
            {
                case 0:
                    return pose;
                case 1:
                    return Matrix4.Identity;
                case 2:
                    return station.UCS.GlobalMatrix;
                case 3:
                    return target.WorkObject != null ? target.WorkObject.ObjectFrame.GlobalMatrix : Matrix4.Identity;
                case 4:
                    return station.ActiveTask.ActiveTool.Frame.GlobalMatrix;
                default:
                    throw new ArgumentOutOfRangeException("RefCoordSysIndex");
            }
        }
    }
}
