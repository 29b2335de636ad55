// Stand-in for the host program's SDK: the graphics view (keeps its view settings and camera, draws no 3D).
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using global::RobotStudio.API.Internal;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicControl : Control
    {
        // Vertical opening angle of the camera, used to fit a sphere into the view.
        private const double FieldOfView = System.Math.PI / 4;

        public GraphicControl()
        {
            Picker = new GraphicPicker();
            Buttons = new GraphicButtonCollection(this);
            LookAt = new Vector3(0, 0, 0);
            LookFrom = new Vector3(5, 5, 5);
        }

        // Raised when a graphic button is clicked; the click then raises no MouseClick.
        public event Action<GraphicButton> GraphicButtonClicked;

        // The graphics view of the active document window, else of the first one; null if none.
        public static GraphicControl ActiveGraphicControl
        {
            get
            {
                DocumentWindow active = Window.ActiveWindow as DocumentWindow;
                if (active != null && active.Control is GraphicControl)
                {
                    return (GraphicControl)active.Control;
                }
                foreach (Window window in UIEnvironment.Windows)
                {
                    if (window is DocumentWindow && window.Control is GraphicControl)
                    {
                        return (GraphicControl)window.Control;
                    }
                }
                return null;
            }
        }

        public GraphicPicker Picker { get; }

        public GraphicButtonCollection Buttons { get; }

        // What the view shows: the station or a single component.
        public ProjectObject RootObject { get; set; }

        public bool ShowFloor { get; set; } = true;

        public bool ShowUCSFrame { get; set; } = true;

        public bool ShowUCSGrid { get; set; }

        public bool ShowButtons { get; set; } = true;

        public bool ShowCoordinateSystem { get; set; } = true;

        public bool PickingEnabled { get; set; } = true;

        // Camera target point and eye position, in station coordinates (metres).
        public Vector3 LookAt { get; private set; }

        public Vector3 LookFrom { get; private set; }

        // Redraws every graphics view the host shows.
        public static void UpdateAll()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                GraphicControl view = window.Control as GraphicControl;
                if (view != null)
                {
                    view.Invalidate();
                }
            }
        }

        // Copies the display flags and the camera; not the root object.
        public static void CopySettings(GraphicControl source, GraphicControl target)
        {
            target.ShowFloor = source.ShowFloor;
            target.ShowUCSFrame = source.ShowUCSFrame;
            target.ShowUCSGrid = source.ShowUCSGrid;
            target.ShowButtons = source.ShowButtons;
            target.ShowCoordinateSystem = source.ShowCoordinateSystem;
            target.PickingEnabled = source.PickingEnabled;
            target.SetCamera(source.LookAt, source.LookFrom);
        }

        public IApiGfxView GetView()
        {
            return new View(this);
        }

        // Moves the camera so the point is in the centre, keeping the viewing direction and distance.
        public void ViewCenter(Vector3 center, float time)
        {
            SetCamera(center, center + (LookFrom - LookAt));
        }

        // Moves the camera towards its target by the factor (2 halves the distance).
        public void Zoom(float amount, float time)
        {
            if (amount > 0)
            {
                SetCamera(LookAt, LookAt + (LookFrom - LookAt) / amount);
            }
        }

        // Looks at the point from the current direction, far enough to see a sphere of the radius.
        public void ExaminePoint(Vector3 center, double radius, float time)
        {
            Vector3 direction = LookAt - LookFrom;
            Examine(center, radius, direction);
        }

        // Fits the component's global bounding box into the view.
        public void ExamineObject(GraphicComponent component, float time)
        {
            BoundingBox box = component.GetBoundingBox(true);
            Examine((box.min + box.max) / 2, (box.max - box.min).Length() / 2, LookAt - LookFrom);
        }

        // The view as an image of the control.
        public Bitmap ScreenShot()
        {
            Bitmap bitmap = new Bitmap(System.Math.Max(1, Width), System.Math.Max(1, Height));
            DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ShowButtons)
            {
                return;
            }
            foreach (GraphicButton button in Buttons)
            {
                if (button.Image != null)
                {
                    e.Graphics.DrawImage(button.Image, button.Bounds);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (ShowButtons)
            {
                foreach (GraphicButton button in Buttons)
                {
                    if (button.Bounds.Contains(e.Location))
                    {
                        GraphicButtonClicked?.Invoke(button);
                        return;
                    }
                }
            }
            base.OnMouseClick(e);
        }

        private void Examine(Vector3 center, double radius, Vector3 direction)
        {
            if (direction.Length() < 1e-12)
            {
                direction = new Vector3(-1, -1, -1);
            }
            direction.Normalize();
            double distance = System.Math.Max(radius, 1e-3) / System.Math.Sin(FieldOfView / 2);
            SetCamera(center, center - direction * distance);
        }

        private void SetCamera(Vector3 lookAt, Vector3 lookFrom)
        {
            LookAt = lookAt;
            LookFrom = lookFrom;
            Invalidate();
        }

        // The host-internal view interface over this control's camera.
        private class View : IApiGfxView
        {
            private readonly GraphicControl _owner;

            public View(GraphicControl owner)
            {
                _owner = owner;
            }

            // Looks along the direction at the box, fitting it into the view.
            public void ExamineBox(BoundingBox box, Vector3 dir, float time)
            {
                _owner.Examine((box.min + box.max) / 2, (box.max - box.min).Length() / 2, dir);
            }
        }
    }
}
