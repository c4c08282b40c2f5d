/*
 * Asks for a password and closes with OK only when the typed text equals an entry of passwords,
 * ignoring case. Cancel closes through its own DialogResult, while OK runs buttonOK_Click, which
 * either sets OK or shows a message and keeps the dialog open.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ScanTrustServiceGui.Dialogs
{
    /// <summary>
    /// Asks for the service password. OK with an accepted password returns DialogResult.OK, a
    /// wrong one is refused and the dialog stays open; Cancel returns DialogResult.Cancel.
    /// </summary>
    public class EnterPasswordDialog : Form
    {
        /// <summary>
        /// The accepted service passwords, compared ignoring case.
        /// </summary>
        public static readonly string[] passwords = { "service" };

        private TextBox textBoxPassword;

        public EnterPasswordDialog()
        {
            textBoxPassword = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };
            var buttonOK = new Button { Text = "OK" };
            // OK has no DialogResult of its own, so only the click handler can close with OK.
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(buttonCancel);
            // With RightToLeft flow the first-added Cancel sits at the right edge and OK sits left
            // of it.
            buttons.Controls.Add(buttonOK);
            Controls.Add(textBoxPassword);
            Controls.Add(buttons);

            Text = "Enter password";
            ClientSize = new System.Drawing.Size(260, 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // For example "SERVICE" matches "service", while empty text matches no entry.
            if (passwords.Any(x => textBoxPassword.Text.Equals(x, StringComparison.OrdinalIgnoreCase)))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            MessageBox.Show("Wrong password.", Text);
            // DialogResult stays unset here, so the dialog remains open for another try.
            textBoxPassword.Clear();
        }
    }
}
