/*
 * Tests two library parts: WindowsEx.ExtProgramProcess, which pipes text through an external
 * program, and DailyFileTraceListener, which writes to a log file whose name starts with today's
 * date. The runner tests start cat, sh and sleep, so they need those commands on the path. The
 * listener tests work in a new temp folder and read back the file named with the date prefix and
 * an underscore.
 */
using System;
using System.Globalization;
using System.IO;
using Dravirix.Diagnostics;
using Dravirix.Util;
using Xunit;

namespace Dravirix.TextLab.Tests
{
    /// <summary>Library 005: the external program runner and the daily trace file.</summary>
    public class LibraryTests
    {
        [Fact]
        public void ExtProgramProcessPassesTextThroughTheProgram()
        {
            // The Cyrillic line checks that text passes through the program and back without loss.
            Assert.Equal("line one\nстрока два\n", WindowsEx.ExtProgramProcess("cat", "", "line one\nстрока два\n", 5000));
            // A non-zero exit with stderr output becomes an ApplicationException whose message
            // carries the stderr text.
            var failed = Assert.Throws<ApplicationException>(() => WindowsEx.ExtProgramProcess("sh", "-c \"echo broken >&2; exit 3\"", "x", 5000));
            Assert.Contains("broken", failed.Message);
            // A 300 ms limit against a 5 second sleep must end in TimeoutException.
            Assert.Throws<TimeoutException>(() => WindowsEx.ExtProgramProcess("sleep", "5", "", 300));
        }

        static string TempFolder()
        {
            // A GUID folder name keeps runs from sharing log files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string Dated(string folder, string name)
        {
            return Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + name);
        }

        [Fact]
        public void TraceLinesReachTheDatedLogFile()
        {
            string folder = TempFolder();
            var listener = new DailyFileTraceListener(Path.Combine(folder, "TextLab.log"));
            // The listener is added to the global System.Diagnostics listeners so the Trace calls
            // below reach it, and the finally block removes it again.
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                Trace.Info("started {0} with {1} actions", "TextLab", 64);
                // With no arguments, the message is written as it is, braces included, rather than
                // being formatted.
                Trace.Info("no arguments {braces}");
                Trace.Error(new InvalidOperationException("boom"));
                listener.Flush();
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
                listener.Close();
            }
            string[] lines = File.ReadAllLines(Dated(folder, "_TextLab.log"));
            Assert.Matches(@"^\d\d:\d\d:\d\d Info: started TextLab with 64 actions$", lines[0]);
            Assert.EndsWith("Info: no arguments {braces}", lines[1]);
            Assert.Contains("Error: System.InvalidOperationException: boom", lines[2]);
            // A relative log path is rejected when the listener is built.
            Assert.Throws<ArgumentException>(() => new DailyFileTraceListener("relative.log"));
        }

        [Fact]
        public void ListenerTakesANumberedNameWhenTheDatedFileCannotBeOpened()
        {
            string folder = TempFolder();
            // A directory with the dated file's name makes that file impossible to open, so the
            // listener falls back to the name with "_1".
            Directory.CreateDirectory(Dated(folder, "_app.log"));
            using (var listener = new DailyFileTraceListener(Path.Combine(folder, "app.log")))
            {
                listener.WriteLine("kept");
                listener.Flush();
            }
            // Each written line ends with its text after a prefix.
            Assert.EndsWith(" kept", File.ReadAllText(Dated(folder, "_app_1.log")).TrimEnd());
        }
    }
}
