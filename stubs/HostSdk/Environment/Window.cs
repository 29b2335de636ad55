// Stand-in for the host program's SDK: a window of the host (tool window or document window).
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public abstract class Window
    {
        private bool _visible = true;

        protected Window(string id, Control control, string caption)
        {
            Id = id;
            Control = control;
            Caption = caption;
        }

        public event EventHandler VisibleChanged;

        // The window the host shows in front.
        public static Window ActiveWindow { get; set; }

        public string Id { get; }

        public string Caption { get; set; }

        public Control Control { get; set; }

        public string HelpId { get; set; }

        // While locked the window cannot be hidden.
        public bool VisibleLocked { get; set; }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible == value || (!value && VisibleLocked))
                {
                    return;
                }
                _visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
