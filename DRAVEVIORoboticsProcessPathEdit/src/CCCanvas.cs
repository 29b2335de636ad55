using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Preview drawing in the station's temporary graphics: frames of target poses given in
    /// millimetres in the active selection's work object (CCSelection.ActiveSelection.ActiveWobj).
    /// </summary>
    public class CCCanvas
    {
        private readonly List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();

        /// <summary>Removes everything this canvas drew.</summary>
        public void Clear()
        {
            foreach (TemporaryGraphic graphic in _graphics)
                graphic.Delete();
            _graphics.Clear();
        }

        /// <summary>
        /// Draws each pose as its x (red), y (green) and z (blue) axes, size metres long.
        /// </summary>
        public void DrawFrames(List<Matrix4> matrices, double size)
        {
            Station station = Station.ActiveStation;
            if (station == null || matrices == null)
                return;
            RsWorkObject wobj = CCSelection.ActiveSelection.ActiveWobj;
            Matrix4 wobjMatrix = wobj != null ? wobj.ObjectFrame.GlobalMatrix : Matrix4.Identity;
            foreach (Matrix4 matrix in matrices)
            {
                Matrix4 m = matrix;
                TargetInfoHelper.MatMM2M(ref m);
                Matrix4 global = wobjMatrix * m;
                Vector3 origin = global.Translation;
                _graphics.Add(station.TemporaryGraphics.DrawLine(origin, origin + global.GetAxisVector(Axis.X) * size, 1, Color.Red));
                _graphics.Add(station.TemporaryGraphics.DrawLine(origin, origin + global.GetAxisVector(Axis.Y) * size, 1, Color.Green));
                _graphics.Add(station.TemporaryGraphics.DrawLine(origin, origin + global.GetAxisVector(Axis.Z) * size, 1, Color.Blue));
            }
        }
    }
}
