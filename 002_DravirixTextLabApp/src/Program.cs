using System;
using System.IO;
using System.Windows.Forms;
using Dravirix.Diagnostics;

namespace Dravirix.TextLab.App
{
    static class Program
    {
        /// <summary>
        /// An unregistered copy changes selections of at most this many lines.
        /// </summary>
        private const int TrialLineLimit = 10;

        [STAThread]
        static void Main()
        {
            // One log file a day in the user's application data, e.g. "2010-05-01_TextLab.log".
            string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dravirix", "TextLab", "TextLab.log");
            System.Diagnostics.Trace.Listeners.Add(new DailyFileTraceListener(logPath));
            System.Diagnostics.Trace.AutoFlush = true;

            MainForm.MaxLineRestriction = TrialLineLimit;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Disposing the form disposes its tray icon too.
            using (var form = new MainForm())
            {
                // Under Mono a minimized form cannot be hidden, and a form that its Load hides is
                // mapped after it: the form starts normal (out of sight) and is hidden once shown.
                form.WindowState = FormWindowState.Normal;
                form.Shown += delegate { form.Hide(); };
                Application.Run(form);
            }
        }
    }
}
