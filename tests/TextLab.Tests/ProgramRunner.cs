/*
 * Starts a built program from the test output folder under mono, writes the input to stdin as
 * UTF-8 without a BOM, closes stdin, and collects stdout and stderr. Run hands back both streams,
 * and RunCmd adds the UTF-8 code page switch and turns any stderr output into an exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Dravirix.TextLab.Tests
{
    /// <summary>Runs a built program of the solution under Mono, as a user does, with text on stdin.</summary>
    static class ProgramRunner
    {
        public static string Run(string exe, string input, out string error, params string[] args)
        {
            // Arguments are joined with single spaces and no quoting, so each must be one token.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
            };
            using (var process = Process.Start(info))
            {
                var stdin = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false));
                stdin.Write(input);
                // Closing stdin marks the end of input for programs that read to the end.
                stdin.Close();
                // Stderr is read in the background while stdout is drained, so neither pipe can
                // fill up and block the child.
                var errorTask = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                error = errorTask.Result;
                // A BOM the program writes at the start of stdout is stripped before comparing.
                return output.TrimStart('\uFEFF');
            }
        }

        /// <summary>TextLabCmd with UTF-8 on both streams; fails the test when anything reaches stderr.</summary>
        public static string RunCmd(string input, params string[] args)
        {
            string error;
            var all = new string[args.Length + 1];
            args.CopyTo(all, 0);
            all[args.Length] = "-cp:65001";
            string output = Run("TextLabCmd.exe", input, out error, all);
            // Stderr holding only a BOM counts as empty.
            if (error.Trim('\uFEFF').Length != 0)
                throw new Exception(error);
            return output;
        }
    }
}
