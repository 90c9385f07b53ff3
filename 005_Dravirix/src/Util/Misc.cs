namespace Dravirix.Util {
  using System;
  using System.Windows.Forms;
  using Microsoft.Win32;

  public static class Misc {
    const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

    /// <summary>
    /// Collects garbage and runs pending finalizers, so an idle tray program holds little memory.
    /// </summary>
    public static void CompactMemory() {
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
    }

    /// <summary>
    /// Adds the program to, or removes it from, the current user's Run key, under its product name.
    /// </summary>
    public static void SetApplicationStartingOnSystemStartup(bool start) {
      using (var key = Registry.CurrentUser.CreateSubKey(RunKey)) {
        if (start)
          key.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\"");
        else
          key.DeleteValue(Application.ProductName, false);
      }
    }
  }
}
