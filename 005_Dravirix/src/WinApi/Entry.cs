/*
 * Declares the user32 functions that the helpers use: hot-key registration, input blocking, the
 * foreground window, synthetic keystrokes, key state, window showing and posted messages. The two
 * hot-key imports are private and are reached only through their wrappers. Each wrapper turns a
 * false return into a Win32Exception built from the thread's last error. That last error is only
 * kept because those imports, like SendInput, set SetLastError. The constants are the message,
 * system-command and show-window values that WindowsEx passes to PostMessage and ShowWindow.
 */
namespace Dravirix.WinApi {
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// The user32 imports and their wrappers.
  /// </summary>
  public static class Entry {
    /// <summary>
    /// WindowsEx posts WM_SYSCOMMAND with SC_MOVE or SC_SIZE as wParam to the foreground window,
    /// which then starts a keyboard move or size, as if chosen from its system menu.
    /// </summary>
    public const uint WM_SYSCOMMAND = 0x0112;
    public const int SC_SIZE = 0xF000;
    public const int SC_MOVE = 0xF010;
    public const int SW_MINIMIZE = 6;
    public const int SW_MAXIMIZE = 3;
    public const int SW_RESTORE = 9;

    [DllImport("user32.dll", SetLastError = true)]
    static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, VK vk);

    [DllImport("user32.dll", SetLastError = true)]
    static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    [DllImport("user32.dll")]
    public static extern bool BlockInput(bool fBlockIt);

    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// Returns the number of events inserted; SendCtrlAnd treats any count below the array length
    /// as failure and reads the last error.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

    /// <summary>
    /// The high bit of the result, 0x8000, is set while the key is down; IsDown tests only that
    /// bit.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern short GetAsyncKeyState(VK vKey);

    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    public static extern bool IsZoomed(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Throws Win32Exception when the combination cannot be registered, for example when another
    /// program holds it.
    /// </summary>
    public static void RegisterHotKeySafe(IntPtr hwnd, int id, KeyModifiers modifiers, VK vk) {
      if (!RegisterHotKey(hwnd, id, modifiers, vk))
        throw new Win32Exception(Marshal.GetLastWin32Error());
    }

    public static void UnregisterHotKeySafe(IntPtr hwnd, int id) {
      if (!UnregisterHotKey(hwnd, id))
        throw new Win32Exception(Marshal.GetLastWin32Error());
    }
  }
}
