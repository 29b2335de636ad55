using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>Shows the add-in's name, version and the assembly it runs from.</summary>
    public class FrmAbout : Form
    {
        public FrmAbout()
        {
            App.RAApp app = MainClass.App;
            Assembly assembly = Assembly.GetExecutingAssembly();
            object[] copyright = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

            Text = Resources.About + " " + app.DisplayName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 150);

            Label label = new Label
            {
                Name = "lblInfo",
                Location = new Point(12, 12),
                Size = new Size(376, 90),
                Text = app.DisplayName + System.Environment.NewLine
                    + "Version " + app.Version + System.Environment.NewLine
                    + "Assembly " + assembly.GetName().Name + " " + assembly.GetName().Version + System.Environment.NewLine
                    + (copyright.Length > 0 ? ((AssemblyCopyrightAttribute)copyright[0]).Copyright : string.Empty)
            };
            Button ok = new Button { Text = App.Resources.OK, DialogResult = DialogResult.OK, Location = new Point(313, 115), Name = "btnOK" };
            Controls.Add(label);
            Controls.Add(ok);
            // The single button is both the accept and the cancel button, so Enter and Escape both
            // close the form with OK.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
