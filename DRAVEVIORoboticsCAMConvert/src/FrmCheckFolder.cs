/*
 * A Yes/No question built in code; the caller reads the answer from the dialog result, and nothing
 * is written or deleted here.
 */
using System.Drawing;
using System.Windows.Forms;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>Asks before exporting into a module folder that already holds .mod files: Yes overwrites, No keeps them.</summary>
    public class FrmCheckFolder : Form
    {
        public FrmCheckFolder()
        {
            Text = App.Resources.ExportFolder;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 110);

            Label label = new Label
            {
                Text = "The export folder already contains RAPID modules (*.mod). Files with the same names will be overwritten. Do you want to continue?",
                Location = new Point(12, 12),
                Size = new Size(356, 48)
            };
            Button yes = new Button { Text = App.Resources.Yes, DialogResult = DialogResult.Yes, Location = new Point(212, 72), Name = "btnYes" };
            Button no = new Button { Text = App.Resources.No, DialogResult = DialogResult.No, Location = new Point(293, 72), Name = "btnNo" };
            Controls.Add(label);
            Controls.Add(yes);
            Controls.Add(no);
            // Enter answers Yes and Escape answers No. Closing by the title bar returns Cancel
            // instead, which is neither answer.
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
