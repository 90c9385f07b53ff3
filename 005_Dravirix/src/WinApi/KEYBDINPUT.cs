namespace Dravirix.WinApi {
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sequential layout; wVk is a virtual-key code, dwFlags holds KEYEVENTF_KEYUP for a release.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct KEYBDINPUT {
    public ushort wVk;
    public ushort wScan;
    public uint dwFlags;
    public uint time;
    public IntPtr dwExtraInfo;
  }
}
