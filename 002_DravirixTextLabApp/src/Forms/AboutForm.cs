using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dravirix.TextLab.App.Forms
{
    /// <summary>
    /// Product name, version and copyright.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(
                Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));

            Text = "About " + Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 120);

            Controls.Add(new Label
                             {
                                 Location = new Point(12, 12),
                                 Size = new Size(276, 60),
                                 Text = Application.ProductName + Environment.NewLine +
                                        "Version " + Application.ProductVersion + Environment.NewLine +
                                        copyright.Copyright
                             });
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(213, 85) };
            Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = okButton;
        }
    }
}
