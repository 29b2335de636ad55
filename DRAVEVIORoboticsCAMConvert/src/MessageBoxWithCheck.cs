/*
 * Builds a message box whose form auto-sizes around a one-column table: the message, a check box,
 * then a row of buttons on the right. Each button carries its DialogResult, so clicking it closes
 * the modal dialog with that result, and the caller reads Checked afterwards. The default button
 * comes from defaultButton, with the first button as fallback. Escape is bound to a Cancel button
 * when there is one.
 */
using System.Drawing;
using System.Windows.Forms;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>A message box with a check box under the text (e.g. "Don't show this message again").</summary>
    public class MessageBoxWithCheck : Form
    {
        private Label _label;
        private CheckBox _check;
        private FlowLayoutPanel _buttons;

        public MessageBoxWithCheck(string message, string caption, string checkText, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            // Width 400 with height 0 lets the auto-sized label wrap at 400 pixels and grow
            // downward as far as the text needs.
            _label = new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(3, 3, 3, 12) };
            _check = new CheckBox { Text = checkText, AutoSize = true, Margin = new Padding(3, 3, 3, 12) };
            // Right-to-left flow plus the right anchor keeps the buttons against the form's right
            // edge.
            _buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right };
            TableLayoutPanel layout = new TableLayoutPanel { ColumnCount = 1, RowCount = 3, AutoSize = true, Location = new Point(12, 12) };
            layout.Controls.Add(_label, 0, 0);
            layout.Controls.Add(_check, 0, 1);
            layout.Controls.Add(_buttons, 0, 2);
            Controls.Add(layout);

            Button[] created = AddButtons(buttons);
            // Maps Button1, Button2 and Button3 to indices 0, 1 and 2. An index past the end falls
            // back to 0, e.g. Button3 with OKCancel gives index 2, beyond the two buttons, so OK
            // becomes the default.
            int index = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            AcceptButton = created[index < created.Length ? index : 0];
            foreach (Button b in created)
            {
                // Only a Cancel result gets Escape, plus the lone OK button of a one-button box.
                // YesNo and AbortRetryIgnore have none, so Escape does not close them.
                if (b.DialogResult == DialogResult.Cancel || (created.Length == 1 && b.DialogResult == DialogResult.OK))
                {
                    CancelButton = b;
                }
            }
            // Puts initial focus on the default button rather than on the check box.
            ActiveControl = (Control)AcceptButton;
        }

        /// <summary>
        /// Can be set before showing to pre-tick the box, and read after ShowDialog returns.
        /// </summary>
        public bool Checked
        {
            get { return _check.Checked; }
            set { _check.Checked = value; }
        }

        /// <summary>The buttons in the reading order of MessageBoxButtons (the panel lays them out right to left).</summary>
        private Button[] AddButtons(MessageBoxButtons buttons)
        {
            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    results = new[] { DialogResult.OK, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.YesNo:
                    results = new[] { DialogResult.Yes, DialogResult.No };
                    break;
                case MessageBoxButtons.YesNoCancel:
                    results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.RetryCancel:
                    results = new[] { DialogResult.Retry, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    break;
                // Covers MessageBoxButtons.OK and any value not listed above.
                default:
                    results = new[] { DialogResult.OK };
                    break;
            }
            Button[] created = new Button[results.Length];
            // The array is indexed in reading order but filled back to front. In a right-to-left
            // panel the first-added button lands rightmost, so YesNoCancel adds Cancel, No, Yes
            // and shows Yes No Cancel.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                // Names follow the result, e.g. "btnYes", "btnCancel".
                created[i] = new Button { DialogResult = results[i], Text = ButtonText(results[i]), Name = "btn" + results[i] };
                _buttons.Controls.Add(created[i]);
            }
            return created;
        }

        private static string ButtonText(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK: return App.Resources.OK;
                case DialogResult.Cancel: return App.Resources.Cancel;
                case DialogResult.Yes: return App.Resources.Yes;
                case DialogResult.No: return App.Resources.No;
                // Retry, Abort and Ignore have no resource text and show the enum name.
                default: return result.ToString();
            }
        }
    }
}
