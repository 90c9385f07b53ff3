using System;
using System.Drawing;
using System.Windows.Forms;
using Dravirix.Util;

namespace Dravirix.TextLab.App.Forms
{
    /// <summary>
    /// Takes the user name and the registration key; OK keeps them only when Registrator accepts
    /// the key, else the dialog stays open.
    /// </summary>
    public class RegistrationForm : Form
    {
        private readonly TextBox nameBox = new TextBox { Location = new Point(100, 12), Width = 308 };
        private readonly TextBox keyBox = new TextBox { Location = new Point(100, 40), Size = new Size(308, 60), Multiline = true };

        public RegistrationForm()
        {
            Text = "TextLab Registration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 150);

            Controls.Add(new Label { Text = "User name:", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(nameBox);
            Controls.Add(new Label { Text = "Key:", Location = new Point(12, 43), AutoSize = true });
            Controls.Add(keyBox);

            var requestLink = new LinkLabel { Text = "Request a registration key", Location = new Point(12, 118), AutoSize = true };
            requestLink.LinkClicked += RequestLink_LinkClicked;
            Controls.Add(requestLink);

            var okButton = new Button { Text = "OK", Location = new Point(252, 113) };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 113) };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void RequestLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                MainForm.NavigateToRequestKeyPage();
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!Registrator.Register(nameBox.Text, keyBox.Text))
            {
                Messages.Info(this, "The registration key is not valid for this user name.");
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
