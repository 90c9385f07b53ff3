namespace Dravirix.WinApi {
  using System.Runtime.InteropServices;

  /// <summary>
  /// One input event for SendInput: type 0 is mouse, 1 keyboard, 2 hardware, and the union
  /// holds the matching struct.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct INPUT {
    public const uint INPUT_KEYBOARD = 1;
    public const uint KEYEVENTF_KEYUP = 2;

    public uint type;
    public INPUTUNION u;
  }

  [StructLayout(LayoutKind.Explicit)]
  public struct INPUTUNION {
    [FieldOffset(0)]
    public MOUSEINPUT mi;
    [FieldOffset(0)]
    public KEYBDINPUT ki;
    [FieldOffset(0)]
    public HARDWAREINPUT hi;
  }
}
