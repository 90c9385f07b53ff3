/*
 * Runs Word's spell checker over a text: a new Word instance gets a blank document, the text is
 * put into it, tagged with the -lang: culture and checked, and the checked text is read back with
 * its line breaks normalised. WinWord processes are listed before and after so that the instance
 * started here can be waited on once it quits without saving.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Office.Interop.Word;

namespace Dravirix.TextLab.Adapters {
	static class SpellChecker {
		public const string Usage = @"
Adapter for Microsoft Office 2007 Spell Checker. Copyright by Dravirix 2010.

Read source text from stdin, put result text to stdout.

Usage: 
	Adapter.SpellChecker.exe <options>

Options are:
	-lang:<language code>;
	-cp:<code page number> - by default is 1251;

Example:
	Adapter.SpellChecker.exe -lang:en-us < In.txt > Out.txt
";

		public static string Check(string source, string[] args) {
			object missed = System.Reflection.Missing.Value;
			Process[] oldWords = Process.GetProcessesByName("WinWord");

			var app = new ApplicationClass();
			try {
				var doc = app.Documents.Add(ref missed, ref missed, ref missed, ref missed);

				var range = doc.Range(Start: 0, End: 1);
				range.Text = source;
				// If the checked text ends with a newline that the source lacked, that newline is
				// removed further down, so "abc" comes back without a trailing line break.
				bool removeLastNlFlag = source.Length >= 2 && source.Substring(source.Length - 2) == Environment.NewLine;
				doc.LanguageDetected = false;
				doc.SpellingChecked = false;
				range.LanguageID = (WdLanguageID) new CultureInfo(Lang(args)).LCID;
				doc.CheckSpelling(ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed, ref missed);
				string workResult = CorrectNewLines(range.Text);
				if (!removeLastNlFlag && workResult.Length >= 2 && workResult.Substring(workResult.Length - 2) == Environment.NewLine)
					workResult = workResult.Substring(0, workResult.Length - 2);
				return workResult;
			}
			finally {
				// A WinWord process whose Id is not in the earlier snapshot counts as the one
				// started here; if several are new, the last one found is kept.
				Process newWordProc = null;
				Process[] newWords = Process.GetProcessesByName("WinWord");
				foreach (var newWord in newWords) {
					var isNew = true;
					foreach (var oldWord in oldWords)
						if (newWord.Id == oldWord.Id)
							isNew = false;
					if (isNew)
						newWordProc = newWord;
				}
				var saveOpt = (object) false;
				app.Quit(ref saveOpt, ref missed, ref missed);
				// Waits at most 2000 ms for that process to exit.
				if (newWordProc != null)
					newWordProc.WaitForExit(2000);
			}
		}

		static string CorrectNewLines(string src) {
			string result = "";
			for (int i = 0; i < src.Length; i++) {
				// A lone \r or \n becomes Environment.NewLine, e.g. "a\rb" gives "a\r\nb"; a \r\n
				// pair is copied unchanged.
				if (src[i] == '\n' && (i == 0 || src[i-1] != '\r') || src[i] == '\r' && (i + 1 == src.Length || src[i+1] != '\n'))
					result += Environment.NewLine;
				else
					result += src[i];
			}
			return result;
		}

		static string Lang(string[] args) {
			return Program.StrOpt(args, "-lang:", default(string));
		}
	}
}
