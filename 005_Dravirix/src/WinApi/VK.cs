/*
 * Lists the virtual-key codes as a ushort enum, so a member fits KEYBDINPUT.wVk and passes
 * straight to the hot-key and key-state imports.
 */
namespace Dravirix.WinApi {
  /// <summary>
  /// Virtual-key codes; their values are those of System.Windows.Forms.Keys without modifiers.
  /// </summary>
  public enum VK : ushort {
    BACK = 0x08, TAB = 0x09, RETURN = 0x0D, SHIFT = 0x10, CONTROL = 0x11, MENU = 0x12,
    PAUSE = 0x13, CAPITAL = 0x14, ESCAPE = 0x1B, SPACE = 0x20, PRIOR = 0x21, NEXT = 0x22,
    END = 0x23, HOME = 0x24, LEFT = 0x25, UP = 0x26, RIGHT = 0x27, DOWN = 0x28,
    SNAPSHOT = 0x2C, INSERT = 0x2D, DELETE = 0x2E,
    /// <summary>
    /// Members after an explicit value count up by one: KEY_0 = 0x30 gives KEY_9 = 0x39, and KEY_A
    /// = 0x41 gives KEY_Z = 0x5A, the ASCII digits and capitals.
    /// </summary>
    KEY_0 = 0x30, KEY_1, KEY_2, KEY_3, KEY_4, KEY_5, KEY_6, KEY_7, KEY_8, KEY_9,
    KEY_A = 0x41, KEY_B, KEY_C, KEY_D, KEY_E, KEY_F, KEY_G, KEY_H, KEY_I, KEY_J, KEY_K, KEY_L, KEY_M,
    KEY_N, KEY_O, KEY_P, KEY_Q, KEY_R, KEY_S, KEY_T, KEY_U, KEY_V, KEY_W, KEY_X, KEY_Y, KEY_Z,
    LWIN = 0x5B, RWIN = 0x5C,
    NUMPAD0 = 0x60, NUMPAD1, NUMPAD2, NUMPAD3, NUMPAD4, NUMPAD5, NUMPAD6, NUMPAD7, NUMPAD8, NUMPAD9,
    /// <summary>
    /// No member takes 0x6C; SUBTRACT is set explicitly to 0x6D.
    /// </summary>
    MULTIPLY = 0x6A, ADD = 0x6B, SUBTRACT = 0x6D, DECIMAL = 0x6E, DIVIDE = 0x6F,
    F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    NUMLOCK = 0x90, SCROLL = 0x91,
    /// <summary>
    /// These are the left and right keys; WindowsEx tests the generic SHIFT, CONTROL and MENU,
    /// which read as down when either side is.
    /// </summary>
    LSHIFT = 0xA0, RSHIFT = 0xA1, LCONTROL = 0xA2, RCONTROL = 0xA3, LMENU = 0xA4, RMENU = 0xA5,
    OEM_1 = 0xBA, OEM_PLUS = 0xBB, OEM_COMMA = 0xBC, OEM_MINUS = 0xBD, OEM_PERIOD = 0xBE,
    OEM_2 = 0xBF, OEM_3 = 0xC0, OEM_4 = 0xDB, OEM_5 = 0xDC, OEM_6 = 0xDD, OEM_7 = 0xDE
  }
}
