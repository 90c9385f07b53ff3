namespace Dravirix.Util {
  using System;
  using System.Globalization;

  /// <summary>
  /// Trace lines by level, written through System.Diagnostics.Trace to its listeners.
  /// </summary>
  public static class Trace {
    public static void Info(string format, params object[] args) {
      Write("Info", format, args);
    }

    public static void Debug(string format, params object[] args) {
      Write("Debug", format, args);
    }

    public static void Error(Exception exc) {
      Write("Error", exc.ToString());
    }

    public static void Error(string message) {
      Write("Error", message);
    }

    // Without arguments the text is written as it is, so braces in it need no escaping.
    static void Write(string level, string format, params object[] args) {
      string message = args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
      System.Diagnostics.Trace.WriteLine(message, level);
    }
  }
}
