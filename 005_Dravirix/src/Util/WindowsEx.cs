namespace Dravirix.Util {
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Threading;
  using System.Windows.Forms;
  using Dravirix.WinApi;

  /// <summary>
  /// Clipboard, keyboard and window helpers over Windows Forms and user32. Every wait is given as
  /// a total time and a polling period, both in milliseconds.
  /// </summary>
  public static class WindowsEx {
    #region External program

    /// <summary>
    /// Runs the program with the text on its stdin and returns its stdout, both UTF-8. A program
    /// that exits with a non-zero code, or runs past the timeout, is an exception.
    /// </summary>
    public static string ExtProgramProcess(string path, string args, string text, int timeout) {
      var info = new ProcessStartInfo(path, args) {
        UseShellExecute = false,
        CreateNoWindow = true,
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        StandardOutputEncoding = Encoding.UTF8,
        StandardErrorEncoding = Encoding.UTF8
      };
      using (var process = Process.Start(info)) {
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEndAsync();
        try {
          var input = process.StandardInput.BaseStream;
          var bytes = new UTF8Encoding(false).GetBytes(text);
          input.Write(bytes, 0, bytes.Length);
          input.Close();
        }
        catch (System.IO.IOException) {
          // The program ended without reading all its input; its exit code tells the rest.
        }
        if (!process.WaitForExit(timeout)) {
          process.Kill();
          throw new TimeoutException(string.Format("{0} did not finish in {1} ms.", path, timeout));
        }
        process.WaitForExit();
        if (process.ExitCode != 0)
          throw new ApplicationException(string.Format("{0} failed with exit code {1}: {2}", path, process.ExitCode, error.Result));
        // A byte order mark is never part of the text.
        return output.Result.TrimStart('\uFEFF');
      }
    }

    #endregion

    #region Clipboard

    // Runs the clipboard call again while the clipboard is busy, until maxWait runs out.
    static T Retry<T>(Func<T> call, int maxWait, int period) {
      var watch = Stopwatch.StartNew();
      while (true) {
        try {
          return call();
        }
        catch (ExternalException) {
          if (watch.ElapsedMilliseconds >= maxWait)
            throw;
        }
        Thread.Sleep(period);
      }
    }

    public static string GetClipboardText(int maxWait, int period) {
      return Retry(() => Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty, maxWait, period);
    }

    /// <summary>
    /// Waits until the clipboard holds text; throws TimeoutException when none arrives in time.
    /// </summary>
    public static string GetNotEmptyClipboardText(int maxWait, int period) {
      var watch = Stopwatch.StartNew();
      while (true) {
        string text = GetClipboardText(maxWait, period);
        if (!string.IsNullOrEmpty(text))
          return text;
        if (watch.ElapsedMilliseconds >= maxWait)
          throw new TimeoutException("The clipboard holds no text.");
        SleepWithDoEvents(period, period);
      }
    }

    public static void ClearClipboardText(int maxWait, int period) {
      Retry(() => { Clipboard.Clear(); return true; }, maxWait, period);
    }

    public static void SetClipboardText(string text, int maxWait, int period) {
      Retry(() => { Clipboard.SetText(text); return true; }, maxWait, period);
    }

    #endregion

    #region Keyboard

    static INPUT Key(VK vk, bool up) {
      var input = new INPUT { type = INPUT.INPUT_KEYBOARD };
      input.u.ki.wVk = (ushort)vk;
      input.u.ki.dwFlags = up ? INPUT.KEYEVENTF_KEYUP : 0;
      return input;
    }

    static void SendCtrlAnd(VK vk) {
      // The message loop passes on this program's own pending requests first, such as a new
      // clipboard owner, so that the other window sees them before the keys.
      Application.DoEvents();
      var inputs = new[] { Key(VK.CONTROL, false), Key(vk, false), Key(vk, true), Key(VK.CONTROL, true) };
      if (Entry.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(INPUT))) != inputs.Length)
        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
    }

    public static void SendCtrlC() {
      SendCtrlAnd(VK.KEY_C);
    }

    public static void SendCtrlV() {
      SendCtrlAnd(VK.KEY_V);
    }

    static bool IsDown(VK vk) {
      return (Entry.GetAsyncKeyState(vk) & 0x8000) != 0;
    }

    /// <summary>
    /// Waits, at most the timeout, until Ctrl, Alt, Shift and Win are all released.
    /// </summary>
    public static void WaitUntilModifierKeyPressed(int timeout, int period) {
      var watch = Stopwatch.StartNew();
      while ((IsDown(VK.CONTROL) || IsDown(VK.MENU) || IsDown(VK.SHIFT) || IsDown(VK.LWIN) || IsDown(VK.RWIN))
             && watch.ElapsedMilliseconds < timeout)
        Thread.Sleep(period);
    }

    /// <summary>
    /// Sleeps for the given time while the message loop keeps running.
    /// </summary>
    public static void SleepWithDoEvents(int time, int period) {
      var watch = Stopwatch.StartNew();
      while (true) {
        Application.DoEvents();
        long left = time - watch.ElapsedMilliseconds;
        if (left <= 0)
          return;
        Thread.Sleep((int)Math.Min(left, period));
      }
    }

    #endregion

    #region Windows

    /// <summary>
    /// Brings the window to the front and waits until it is the foreground window; false when it
    /// is not after the timeout.
    /// </summary>
    public static bool SetForegroundWindow(IntPtr hwnd, int timeout, int period) {
      var watch = Stopwatch.StartNew();
      while (true) {
        Entry.SetForegroundWindow(hwnd);
        if (Entry.GetForegroundWindow() == hwnd)
          return true;
        if (watch.ElapsedMilliseconds >= timeout)
          return false;
        SleepWithDoEvents(period, period);
      }
    }

    public static void StartWindowMove() {
      Entry.PostMessage(Entry.GetForegroundWindow(), Entry.WM_SYSCOMMAND, (IntPtr)Entry.SC_MOVE, IntPtr.Zero);
    }

    public static void StartWindowResize() {
      Entry.PostMessage(Entry.GetForegroundWindow(), Entry.WM_SYSCOMMAND, (IntPtr)Entry.SC_SIZE, IntPtr.Zero);
    }

    public static void MaximizeWindow() {
      var hwnd = Entry.GetForegroundWindow();
      if (!Entry.IsZoomed(hwnd))
        Entry.ShowWindow(hwnd, Entry.SW_MAXIMIZE);
    }

    public static void RestoreOrMinimizeWindow() {
      var hwnd = Entry.GetForegroundWindow();
      Entry.ShowWindow(hwnd, Entry.IsZoomed(hwnd) ? Entry.SW_RESTORE : Entry.SW_MINIMIZE);
    }

    #endregion
  }
}
