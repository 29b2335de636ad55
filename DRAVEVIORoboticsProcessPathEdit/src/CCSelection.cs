using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Target selection in the graphics view. While active, the targets of the edited operation
    /// are drawn as points in their work object, the selected ones larger and highlighted; a click
    /// in the view picks the target drawn nearest to it. A plain click clears the selection
    /// (OnClear) and then selects what was hit (OnSelect, empty when nothing was); with Ctrl held
    /// the hit target is added to the selection.
    /// </summary>
    public class CCSelection
    {
        // Half the vertical opening angle of the view's camera and the pick distance in pixels.
        private const double kHalfFieldOfView = System.Math.PI / 8;
        private const double kPickRadius = 8;

        private static CCSelection _activeSelection;

        private bool _active;
        private GraphicControl _view;
        private readonly List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();

        /// <summary>Targets picked in the view or the editor's list, in selection order.</summary>
        public static readonly List<RobotTarget> SelectedTargets = new List<RobotTarget>();

        /// <summary>The selection the editor works with; a new one is made when none is set.</summary>
        public static CCSelection ActiveSelection
        {
            get
            {
                if (_activeSelection == null)
                    _activeSelection = new CCSelection();
                return _activeSelection;
            }
            set
            {
                if (_activeSelection != null && _activeSelection != value)
                    _activeSelection.OnDeactivate();
                _activeSelection = value;
            }
        }

        public event Action<object> OnClear;

        public event Action<object, List<RobotTarget>> OnSelect;

        /// <summary>Targets that can be picked: those of the operation in the editor.</summary>
        public List<RobotTarget> Targets { get; set; }

        /// <summary>Work object the targets' matrices (MatInActiveWobj, millimetres) are given in.</summary>
        public RsWorkObject ActiveWobj { get; set; }

        /// <summary>Starts drawing the targets and picking them in the graphics view.</summary>
        public void OnActivate()
        {
            _active = true;
            GraphicControl view = GraphicControl.ActiveGraphicControl;
            if (view != _view)
            {
                if (_view != null)
                    _view.MouseClick -= View_MouseClick;
                _view = view;
                if (_view != null)
                    _view.MouseClick += View_MouseClick;
            }
            UpdateGraphic();
        }

        /// <summary>Stops picking and removes the drawn targets.</summary>
        public void OnDeactivate()
        {
            _active = false;
            if (_view != null)
                _view.MouseClick -= View_MouseClick;
            _view = null;
            ClearGraphics();
        }

        /// <summary>Draws the targets again at their current positions with the current selection.</summary>
        public void UpdateGraphic()
        {
            ClearGraphics();
            Station station = Station.ActiveStation;
            if (!_active || station == null || Targets == null)
                return;
            Matrix4 origin = WobjMatrix();
            _graphics.Add(station.TemporaryGraphics.DrawPointCloud(origin, Positions(Targets), Color.Blue, 3));
            if (SelectedTargets.Count > 0)
                _graphics.Add(station.TemporaryGraphics.DrawPointCloud(origin, Positions(SelectedTargets), Color.Yellow, 7));
            GraphicControl.UpdateAll();
        }

        private void View_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || Targets == null)
                return;
            RobotTarget hit = Pick((GraphicControl)sender, e.Location);
            bool add = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            if (add && hit == null)
                return;
            if (!add && OnClear != null)
                OnClear(this);
            List<RobotTarget> picked = new List<RobotTarget>();
            if (hit != null)
                picked.Add(hit);
            if (OnSelect != null)
                OnSelect(this, picked);
            UpdateGraphic();
        }

        // The target whose projection into the view lies nearest to the point, within the pick radius.
        private RobotTarget Pick(GraphicControl view, Point point)
        {
            Vector3 eye = view.LookFrom;
            Vector3 forward = view.LookAt - eye;
            if (forward.Length() < 1e-12 || view.Height <= 0)
                return null;
            forward.Normalize();
            Vector3 right = forward.Cross(Vector3.ZVector);
            if (right.Length() < 1e-9)
                right = forward.Cross(Vector3.YVector);
            right.Normalize();
            Vector3 up = right.Cross(forward);
            double scale = view.Height / 2.0 / System.Math.Tan(kHalfFieldOfView);

            Matrix4 origin = WobjMatrix();
            RobotTarget best = null;
            double bestDistance = kPickRadius;
            foreach (RobotTarget target in Targets)
            {
                Vector3 d = origin.MultiplyPoint(target.MatInActiveWobj.Translation / 1000) - eye;
                double depth = d.Dot(forward);
                if (depth <= 0)
                    continue;
                double x = view.Width / 2.0 + d.Dot(right) / depth * scale;
                double y = view.Height / 2.0 - d.Dot(up) / depth * scale;
                double distance = System.Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
                if (distance <= bestDistance)
                {
                    bestDistance = distance;
                    best = target;
                }
            }
            return best;
        }

        private Matrix4 WobjMatrix()
        {
            return ActiveWobj != null ? ActiveWobj.ObjectFrame.GlobalMatrix : Matrix4.Identity;
        }

        private static Vector3[] Positions(List<RobotTarget> targets)
        {
            Vector3[] points = new Vector3[targets.Count];
            for (int i = 0; i < points.Length; i++)
                points[i] = targets[i].MatInActiveWobj.Translation / 1000;
            return points;
        }

        private void ClearGraphics()
        {
            foreach (TemporaryGraphic graphic in _graphics)
                graphic.Delete();
            _graphics.Clear();
        }
    }
}
