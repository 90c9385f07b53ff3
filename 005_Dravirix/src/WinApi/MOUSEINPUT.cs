/*
 * Sequential-layout mirror of the Win32 MOUSEINPUT structure; dwExtraInfo is IntPtr so it matches
 * pointer width.
 */
namespace Dravirix.WinApi {
  using System;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct MOUSEINPUT {
    public int dx;
    public int dy;
    public uint mouseData;
    public uint dwFlags;
    public uint time;
    public IntPtr dwExtraInfo;
  }
}
