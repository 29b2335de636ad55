// Stand-in for the host program's SDK: a window of the document area (the graphics view).
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class DocumentWindow : Window
    {
        public DocumentWindow(string id, Control control, string caption)
            : base(id, control, caption)
        {
        }
    }
}
