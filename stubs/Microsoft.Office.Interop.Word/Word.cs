// Stand-in for Microsoft Word, which these machines lack: only the members that the spell-check
// adapter calls, with no COM. Spelling is checked by Debian's hunspell ("hunspell -a"), which must
// have the dictionary of the text's language installed (hunspell-en-us, hunspell-ru, ...).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdLanguageID
    {
        wdEnglishUS = 1033,
        wdRussian = 1049
    }

    public class ApplicationClass
    {
        public ApplicationClass()
        {
            Documents = new Documents();
        }

        public Documents Documents { get; private set; }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Documents.Items.Clear();
        }
    }

    public class Documents
    {
        internal readonly List<Document> Items = new List<Document>();

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new Document();
            Items.Add(document);
            return document;
        }
    }

    public class Document
    {
        // A new document holds one empty paragraph: its paragraph mark.
        internal string Content = "\r";
        internal readonly List<Range> Ranges = new List<Range>();

        public bool LanguageDetected { get; set; }
        public bool SpellingChecked { get; set; }

        public Range Range(object Start = null, object End = null)
        {
            int start = Start == null ? 0 : Convert.ToInt32(Start);
            var range = new Range(this, start, End == null ? Content.Length : Convert.ToInt32(End));
            Ranges.Add(range);
            return range;
        }

        /// <summary>
        /// Checks the text of every range in the language given to it, and replaces each word that
        /// hunspell reports misspelled with hunspell's first suggestion.
        /// </summary>
        public void CheckSpelling(ref object CustomDictionary, ref object IgnoreUppercase, ref object AlwaysSuggest,
            ref object CustomDictionary2, ref object CustomDictionary3, ref object CustomDictionary4,
            ref object CustomDictionary5, ref object CustomDictionary6, ref object CustomDictionary7,
            ref object CustomDictionary8, ref object CustomDictionary9, ref object CustomDictionary10)
        {
            foreach (var range in Ranges.ToArray())
            {
                var corrections = Hunspell.Corrections(range.Text, range.LanguageID);
                // From the end backwards, so the offsets still to be applied stay valid.
                for (int i = corrections.Count - 1; i >= 0; i--)
                    Replace(range.Start + corrections[i].Offset, corrections[i].Word.Length, corrections[i].Suggestion);
            }
            SpellingChecked = true;
        }

        internal void Replace(int start, int length, string text)
        {
            Content = Content.Substring(0, start) + text + Content.Substring(start + length);
            int delta = text.Length - length;
            foreach (var range in Ranges)
            {
                if (range.Start > start)
                    range.Start += delta;
                if (range.End >= start + length)
                    range.End += delta;
            }
        }
    }

    public class Range
    {
        private readonly Document document;

        internal Range(Document document, int start, int end)
        {
            this.document = document;
            Start = start;
            End = end;
        }

        internal int Start { get; set; }
        internal int End { get; set; }

        public WdLanguageID LanguageID { get; set; }

        public string Text
        {
            get { return document.Content.Substring(Start, End - Start); }
            set
            {
                int start = Start;
                document.Replace(Start, End - Start, value);
                Start = start;
                End = start + value.Length;
            }
        }
    }

    internal class Correction
    {
        public int Offset;
        public string Word;
        public string Suggestion;
    }

    /// <summary>Runs "hunspell -a" (its ispell pipe mode) over a text.</summary>
    internal static class Hunspell
    {
        public static List<Correction> Corrections(string text, WdLanguageID language)
        {
            var lineStarts = new List<int>();
            // An empty first line: Mono may write a byte order mark to a child's stdin, and this
            // line takes it, so every line of the text starts clean. Its result is skipped below.
            var input = new StringBuilder("\n");
            for (int start = 0; start <= text.Length;)
            {
                int end = text.IndexOfAny(new[] { '\r', '\n' }, start);
                if (end == -1)
                    end = text.Length;
                lineStarts.Add(start);
                // "^" makes hunspell take the line as text, never as a command.
                input.Append('^').Append(text, start, end - start).Append('\n');
                start = end + 1;
            }

            string dictionary = new CultureInfo((int)language).Name.Replace('-', '_');
            var info = new ProcessStartInfo("hunspell", "-a -i UTF-8 -d " + dictionary)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            string output, error;
            using (var process = Process.Start(info))
            {
                var reading = process.StandardOutput.ReadToEndAsync();
                var errorReading = process.StandardError.ReadToEndAsync();
                using (var stdin = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false)))
                    stdin.Write(input.ToString());
                output = reading.Result;
                error = errorReading.Result;
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("hunspell failed: " + error);
            }

            // After the banner line, each input line gives one line per checked word, then a blank line.
            var corrections = new List<Correction>();
            string[] lines = output.Split('\n');
            int textLine = 0;
            for (int i = 2; i < lines.Length && textLine < lineStarts.Count; i++)
            {
                string line = lines[i];
                if (line.Length == 0)
                {
                    textLine++;
                    continue;
                }
                if (line[0] != '&')
                    continue;
                // "& word count offset: first, second, ..."; the offset counts the leading "^".
                int colon = line.IndexOf(": ");
                string[] head = line.Substring(2, colon - 2).Split(' ');
                string[] suggestions = line.Substring(colon + 2).Split(new[] { ", " }, StringSplitOptions.None);
                corrections.Add(new Correction
                {
                    Word = head[0],
                    Offset = lineStarts[textLine] + int.Parse(head[2]) - 1,
                    Suggestion = suggestions[0]
                });
            }
            return corrections;
        }
    }
}
