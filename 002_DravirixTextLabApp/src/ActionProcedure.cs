/*
 * Declares the callback types for running an action with its options and for transforming selected
 * text, which returns replacement and clipboard text through ref parameters; also lists nine
 * screen positions.
 */
using System;
using System.Windows.Forms;
using Dravirix.Util;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App {
    public delegate void ActionProcedure(Action action, Options options);

    public delegate void TextChangeProc(string sourceText, string pasteText, ref string targetText, ref string copyText, TextAction action, Options options);

    public enum ScreenPoint {
        TopLeft,
        TopCenter,
        CenterLeft,
        Center,
        BottomLeft,
        BottomCenter,
        TopRight,
        CenterRight,
        BottomRight
    }
}
