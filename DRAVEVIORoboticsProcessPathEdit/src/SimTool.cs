/*
 * Draws a gray position marker from three temporary graphics: a cone, a long cylinder and a short
 * crosswise "handler" cylinder. Create builds them at identity and places them through the Matrix
 * setter, which derives all three poses from one frame. Attach binds the graphics to a work
 * object, and Delete removes them from the station and deletes them.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

    /// <summary>
    /// Position indicator
    /// </summary>
    public class SimTool
    {
        private TemporaryGraphic _handler;
        private TemporaryGraphic _cylinder;
        private TemporaryGraphic _cone;

        private const double kRadius = 0.005;
        private const double kConeHeight = 0.02;

        private Matrix4 _mat;

        private RsWorkObject _workObj;

        private SimTool()
        {
            System.Drawing.Color color = System.Drawing.Color.Gray;
            _handler = Station.ActiveStation.TemporaryGraphics.DrawCylinder(Matrix4.Identity, kRadius, -0.03, color);
            _cylinder = Station.ActiveStation.TemporaryGraphics.DrawCylinder(Matrix4.Identity, kRadius, -0.1, color);
            _cone = Station.ActiveStation.TemporaryGraphics.DrawCone(Matrix4.Identity, kRadius, kConeHeight, color);
            _workObj = null;
        }

        /// <summary>
        /// The constructor draws at identity; assigning Matrix then moves all parts to the
        /// requested frame.
        /// </summary>
        public static SimTool Create(Matrix4 mat)
        {
            SimTool instance = new SimTool();
            instance.Matrix = mat;
            return instance;
        }

        public Matrix4 Matrix
        {
            get
            {
                return _mat;
            }
            set
            {
                _mat = value;
                
                // Cone and long cylinder share a pose 0.02 (kConeHeight) back along the frame's
                // local Z axis.
                Matrix4 cMat = value;
                cMat.TranslateLocal(new Vector3(0, 0, -kConeHeight));
                _cylinder.Matrix = cMat;
                _cone.Matrix = cMat;

                // The handler sits a further 0.06 back, 0.08 from the frame in total. It is turned
                // by π/2 about its own X axis at its own origin, so it lies across the marker's
                // axis.
                cMat.TranslateLocal(new Vector3(0, 0, -3*kConeHeight));
                cMat.Rotate(cMat.Translation, cMat.GetAxisVector(Axis.X), System.Math.PI/2);
                _handler.Matrix = cMat;
            }
        }

        public void Delete()
        {
            // Graphics are removed from the station only while one is active, but each graphic is
            // deleted in every case.
            if(Station.ActiveStation != null)
            {
                Station.ActiveStation.TemporaryGraphics.Remove(_handler);
                Station.ActiveStation.TemporaryGraphics.Remove(_cylinder);
                Station.ActiveStation.TemporaryGraphics.Remove(_cone);
            }            

            _handler.Delete();
            _cylinder.Delete();
            _cone.Delete();
        }

        public void Attach(RsWorkObject workObj)
        {
            // Rebinding happens only when the work object changes, so repeated calls with the same
            // one do nothing.
            if (_workObj != workObj)
            {
                _workObj = workObj;
                _handler.Attach(workObj);
                _cylinder.Attach(workObj);
                _cone.Attach(workObj);
            }
        }
    }
}
