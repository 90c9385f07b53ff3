/*
 * Sequential-layout structure for the hardware-input member of a Win32 INPUT record.
 */
namespace Dravirix.WinApi {
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct HARDWAREINPUT {
    public int uMsg;
    public short wParamL;
    public short wParamH;
  }
}
