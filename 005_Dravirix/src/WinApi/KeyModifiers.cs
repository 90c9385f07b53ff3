/*
 * Bit flags for modifier keys; values can be combined with bitwise OR.
 */
namespace Dravirix.WinApi {
  using System;

  [Flags]
  public enum KeyModifiers {
    None = 0,
    Alt = 1,
    Control = 2,
    Shift = 4,
    Windows = 8
  }
}
