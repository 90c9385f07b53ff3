/*
 * Trace listener that appends lines to a per-day log file beside the configured path, prefixing
 * each WriteLine with the local time. A file is opened on construction and reopened only when
 * Flush runs on a new date, so lines written after midnight but before a flush still go to the
 * previous day's file.
 */
namespace Dravirix.Diagnostics {
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.IO;

  public class DailyFileTraceListener : TextWriterTraceListener {
    public DailyFileTraceListener(string pathFile) {
      if (!Path.IsPathRooted(pathFile))
        throw new ArgumentException(null, "pathFile");

      FilePath = pathFile;
      // MinValue never equals today, so the first UpdateWriter call always opens a file.
      this.dateLastFlush = DateTime.MinValue;
      UpdateWriter();
    }

    void UpdateWriter() {
      var dateNow = DateTime.Now.Date;

      if (dateLastFlush == dateNow)
        return;

      if (Writer != null) {
        Writer.Close();
        Writer = null;
      }

      // If the dated file cannot be opened, the attempt counter adds a numeric suffix, e.g.
      // yyyy-MM-dd_app_1.log, and retries; once the counter passes 255 it gives up with
      // FileNotFoundException.
      for (int tryCount = 0; Writer == null; tryCount++) {
        try {
          string pathFile = LogPathFile(dateNow, tryCount);
          string dirFile = Path.GetDirectoryName(pathFile);

          if (!Directory.Exists(dirFile))
            Directory.CreateDirectory(dirFile);

          Writer = File.AppendText(pathFile);
        }
        catch (Exception exc) {
          if (tryCount > 255) {
            Trace.TraceWarning("Max count (256) of trying open file reached");
            throw new FileNotFoundException(null, exc);
          }
        }
      }

      dateLastFlush = dateNow;
    }

    public string FilePath {
      get;
      private set;
    }

    public override void Flush() {
      UpdateWriter();
      base.Flush();
    }

    /// <summary>
    /// Only WriteLine adds the time prefix; plain Write calls pass through unstamped.
    /// </summary>
    public override void WriteLine(string msg) {
      Write(FormatDate());
      base.WriteLine(msg);
    }

    /// <summary>
    /// An empty file name yields just the date plus extension, with no underscore.
    /// </summary>
    protected virtual string LogPathFile(DateTime dateNow, int tryCount) {
      string pathName = Path.GetFileNameWithoutExtension(FilePath);
      string pathFile = Path.GetDirectoryName(FilePath) +
                        Path.DirectorySeparatorChar +
                        string.Format(CultureInfo.InvariantCulture,
                                      "{0,4:0000}-{1,2:00}-{2,2:00}",
                                      dateNow.Year,
                                      dateNow.Month,
                                      dateNow.Day) +
                        (pathName.Length == 0 ? "" : "_") +
                        pathName +
                        (tryCount == 0 ? "" : "_" + tryCount.ToString(CultureInfo.InvariantCulture)) +
                        Path.GetExtension(FilePath);

      return pathFile;
    }

    protected virtual string FormatDate() {
      var now = DateTime.Now;
      var time = now.TimeOfDay;
      return string.Format(CultureInfo.InvariantCulture,
                           "{0,2:00}:{1,2:00}:{2,2:00} ",
                           time.Hours,
                           time.Minutes,
                           time.Seconds);
    }

    DateTime dateLastFlush;
  }
}
