namespace Dravirix.Util {
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// Message boxes titled with the product name; an error is traced as well.
  /// </summary>
  public static class Messages {
    public static void Error(IWin32Window owner, Exception exc) {
      Trace.Error(exc);
      string text = exc.Message;
      for (var inner = exc.InnerException; inner != null; inner = inner.InnerException)
        text += Environment.NewLine + inner.Message;
      MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void Info(IWin32Window owner, string text) {
      MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
  }
}
