using System;
using System.Drawing;
using System.Windows.Forms;
using Dravirix.TextLab.Engine;

namespace Dravirix.TextLab.App.Forms
{
    /// <summary>
    /// Statistics of the selected text: its counts, the shares of each kind of space and the
    /// averages. Setting TextInfo while the window is open shows the new statistics.
    /// </summary>
    public class TextInfoForm : Form
    {
        private static readonly string[] captions =
            {
                "Lines:", "Words:", "Characters:", "Non-space characters:", "Spaces:",
                "Alignment spaces:", "Useless spaces:", "Spaces a tab would save:",
                "Characters per line:", "Words per line:", "Characters per word:"
            };

        private readonly Label[] values = new Label[captions.Length];
        private TextStatistics textInfo;

        public TextInfoForm()
        {
            Text = "Text Statistics";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 22 * captions.Length + 50);

            for (int i = 0; i < captions.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Location = new Point(12, 12 + 22 * i), Size = new Size(150, 20) });
                values[i] = new Label { Location = new Point(165, 12 + 22 * i), Size = new Size(150, 20) };
                Controls.Add(values[i]);
            }
            var closeButton = new Button { Text = "Close", Location = new Point(233, 22 * captions.Length + 17) };
            closeButton.Click += (sender, e) => Close();
            Controls.Add(closeButton);
            CancelButton = closeButton;
        }

        public TextStatistics TextInfo
        {
            get { return textInfo; }
            set
            {
                textInfo = value;
                string[] texts =
                    {
                        value.Lines.ToString(), value.Words.ToString(), value.Chars.ToString(),
                        value.NonspaceCharsF, value.SpacesF, value.AlignSpacesF, value.UselessSpacesF,
                        value.TabSavedSpacesF, value.AvrCharInLineF, value.AvrWordInLineF, value.AvrCharInWordF
                    };
                for (int i = 0; i < texts.Length; i++)
                    values[i].Text = texts[i];
            }
        }

        /// <summary>
        /// The main form keeps its info window until this one closes, so the next statistics open
        /// a new window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            var mainForm = Owner as MainForm;
            if (mainForm != null && mainForm.textInfoForm == this)
                mainForm.textInfoForm = null;
            base.OnFormClosed(e);
        }
    }
}
