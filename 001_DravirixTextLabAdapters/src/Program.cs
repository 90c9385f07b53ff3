/*
 * Reads all of standard input in the code page given by -cp:, passes it with the arguments to
 * SpellChecker.Check and writes the result to standard output; -help, -? or /? print the usage
 * text instead, and any exception goes to standard error.
 */
using System;
using System.Text;

namespace Dravirix.TextLab.Adapters {
	class Program {
		static void Main(string[] args) {
			try {
				if (Help(args) || Help2(args) || Help3(args)) {
					Console.Write(SpellChecker.Usage);
					return;
				}

				Encoding encoding = Encoding.GetEncoding(CodePage(args));
				Console.OutputEncoding = encoding;
				Console.InputEncoding  = encoding;

				string source = Console.In.ReadToEnd();
				string result = SpellChecker.Check(source, args);
				Console.Write(result);
			}
			catch (Exception e) {
				Console.Error.Write(e);
			}
		}

		static int CodePage(string[] args) {
			return IntOpt(args, "-cp:", 1251);
		}

		/// <summary>
		/// Matches by prefix without regard to case, the first match wins, and returns the rest of
		/// the argument, e.g. "-LANG:en-us" with "-lang:" gives "en-us".
		/// </summary>
		static public string StrOpt(string[] args, string opt, string def) {
			foreach (var kv in args)
				if (kv.ToUpper().StartsWith(opt.ToUpper()))
					return kv.Substring(opt.Length);
			return def;
		}

		static public int IntOpt(string[] args, string opt, int def) {
			return int.Parse(StrOpt(args, opt, def.ToString()));
		}

		static public bool BoolOpt(string[] args, string opt, bool def) {
			return StrOpt(args, opt, def ? "" : "-") != "-";
		}

		static bool Help(string[] args) {
			return BoolOpt(args, "-help", false);
		}

		static bool Help2(string[] args) {
			return BoolOpt(args, "-?", false);
		}

		static bool Help3(string[] args) {
			return BoolOpt(args, "/?", false);
		}
	}
}
