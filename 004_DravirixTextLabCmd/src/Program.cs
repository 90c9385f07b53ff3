/*
 * Reads all of stdin as text, transforms it with one TextEngine operation chosen by the -action:
 * argument, and writes the result to stdout. Main first checks for a help switch, then ReadOptions
 * turns the arguments into an Options object, and Process dispatches on its ActionName to the
 * matching engine call. Every option lookup goes through StrOpt, which matches argument prefixes
 * ignoring case. The code page is read apart from Options and is applied to both console streams
 * before the input is read. Any exception, including a bad number or an unknown action, ends up as
 * text on stderr.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dravirix.TextLab.Engine;
using TextTypes = Dravirix.TextLab.Engine.TextTypes;

namespace Dravirix.TextLab.Cmd
{
    /// <summary>
    /// Command-line entry point. It keeps no state between calls; every helper works only on the
    /// argument array passed to it.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Printed unchanged for help and when no action is given. Its stated defaults match the
        /// literals in ReadOptions and CodePage, so a changed default has to be changed in both
        /// places.
        /// </summary>
        const string Usage = @"
TextLab Command Line Utility. Copyright by Dravirix 2010.

Read source text from stdin, put result text into stdout.

Usage: 
	TextLabCmd.exe <options>

Options are:

	-action:<action name>, see bellow list of actions;

	-texttype:<text type code>, codes: 
		1 - natural language, 
		2 - c-like, 
		3 - shell, 
		4 - vb, 
		5 - sql, 
		by default - natural language; 

	-textwidth:<max text width>, by default - 80;

	-usetab - switch of usage tabulation character, by default - on;

	-tabsize:<tab size>, by default - 4;

	-bullets:<list of bullets>, coma-separated list of bullet chars, 
		by default - o,*,+,-,¤,·,√,<>,[];

	-listmark:<list mark code>, codes: 
		1  - 1. 2. 3. ...
		2  - 1) 2) 3) ...
		3  - I. II. III. ...
		4  - i. ii. iii. ...
		5  - A. B. C. ...
		6  - A) B) C) ...
		7  - a. b. c. ...
		8  - a) b) c) ...
		9  - А. Б. В. ...
		10 - А) Б) В) ...
		11 - а. б. в. ...
		12 - а) б) в) ...
		by default - 1. 2. 3. ...; 

	-columns:<number of columns>, by default - 3;	

	-keepleft, switch of uniform left border of paragraphs, 
		by default - false;

	-nlistBtm, switch of ignore numerate low lever item of list, 
		by default - false;

	-cp:<code page number> - by default is 1251;

Actions:
	AlignLeft, AlignRight, AlignCenter, Justify,
	JoinLinesInOne, DoubleLineSpace, JoinParagraphs,

	NumberedLines, BulletedLines, MultiNumberedLines, 
	MultiBulletedLines, CleanLineBullets, SortLines, NumberedPgs, 
	BulletedPgs, MultiNumberedPgs, MultiBulletedPgs, CleanPgsBullets
    
	Columns

	AlterCase, UpperCase, Lowercase
	CorrectKbLayout, Translit, BackTranslit

	Tabify, Untabify, IncIndent, DecIndent, MoveRight, MoveLeft,
	Unalign, TrimTrailSpaces

	Comment, Uncomment, AlignComments, DeleteComments, OnlyComments

Example:
	type source.txt | TextLabCmd.exe -action:UpperCase > target.txt

Look for more info - http://vendor.example/TextLab/Cmd.htm

";
        static void Main(string[] args)
        {
            try
            {
                // Each help check is a prefix match, so an argument such as "-helpful" also shows
                // the usage, while "-help-" does not (BoolOpt reads the trailing "-" as off).
                if (Help(args) || Help2(args) || Help3(args))
                {
                    Console.Write(Usage);
                    return;
                }
                // An action is required, but other options are not checked here; a malformed
                // number only fails later when IntOpt parses it, and the catch below reports it.
                var ops = ReadOptions(args);
                if (ops.ActionName == null)
                {
                    Console.WriteLine();
                    Console.WriteLine("Action Name is not specified.");
                    Console.WriteLine();
                    Console.Write(Usage);
                    return;
                }
                // The encodings must be set before ReadToEnd, or stdin would be decoded with the
                // console's default encoding instead of the chosen code page.
                var cp = Encoding.GetEncoding(CodePage(args));
                Console.InputEncoding = cp;
                Console.OutputEncoding = cp;
                // Reads the whole input into memory at once, because every action works on the
                // complete text.
                var src = Console.In.ReadToEnd();
                var res = Process(src, ops);
                Console.Write(res);
            }
            catch (Exception x)
            {
                // Errors go to stderr, so a failed run writes nothing to stdout and a redirected
                // target file stays empty.
                Console.Error.Write(x.ToString());
            }
            return;
        }
        /// <summary>
        /// Code page from "-cp:", 1251 when the option is absent; GetEncoding in Main throws for a
        /// number it does not know.
        /// </summary>
        static int CodePage(string[] args)
        {
            return IntOpt(args, "-cp:", 1251);
        }
        #region Access to command-line parameters
        /// <summary>
        /// Returns what follows the prefix in the first argument that starts with opt, comparing
        /// both in upper case, so "-ACTION:Justify" gives "Justify". Later duplicates are ignored,
        /// and no match returns def, which may be null.
        /// </summary>
        internal static string StrOpt(string[] args, string opt, string def)
        {
            foreach (string x in args)
                if (x.ToUpper().StartsWith(opt.ToUpper()))
                    return x.Substring(opt.Length);
            return def;
        }
        /// <summary>
        /// Int32.Parse throws FormatException for text like "-tabsize:four" and for an empty value
        /// such as a bare "-tabsize:".
        /// </summary>
        internal static int IntOpt(string[] args, string opt, int def)
        {
            return Int32.Parse(StrOpt(args, opt, def.ToString()));
        }
        /// <summary>
        /// The default is encoded as "" for true and "-" for false, and only the value "-" means
        /// false. A bare "-usetab" leaves "" and gives true, and "-usetab-" leaves "-" and gives
        /// false, which is the only way to switch off an option whose default is true.
        /// </summary>
        internal static bool BoolOpt(string[] args, string opt, bool def)
        {
            return StrOpt(args, opt, def ? "" : "-") != "-";
        }
        #endregion
        /// <summary>
        /// True for "-help" and for any argument starting with it, in any letter case.
        /// </summary>
        static bool Help(string[] args)
        {
            return BoolOpt(args, "-help", false);
        }
        static bool Help2(string[] args)
        {
            return BoolOpt(args, "-?", false);
        }
        static bool Help3(string[] args)
        {
            return BoolOpt(args, "/?", false);
        }
        /// <summary>
        /// Builds an Options object with every property set. Unknown numeric codes fall back to
        /// defaults instead of failing.
        /// </summary>
        public static Options ReadOptions(string[] args)
        {
            // Codes 1 to 5 select a text type in the initializer below; any other integer, such as
            // 0 or 9, selects natural text, the same as code 1.
            var textTypeCode = IntOpt(args, "-texttype:", 1);
            // Any code not listed as a key falls back to ListMark.NumbersAndPoint further down.
            // Each code gives the mark the usage lists for it.
            var marks = new Dictionary<int, ListMark>() {
                { 1, ListMark.NumbersAndPoint},
                { 2, ListMark.NumbersAndBracket},
                { 3, ListMark.CapitalLatinNumbers},
                { 4, ListMark.LatinNumbers},
                { 5, ListMark.CapitalLetterAndPoint},
                { 6, ListMark.CapitalLetterAndBracket},
                { 7, ListMark.LetterAndPoint},
                { 8, ListMark.LetterAndBracket},
                { 9, ListMark.CapitalCyrilicLetterAndPoint},
                { 10, ListMark.CapitalCyrilicLetterAndBracket},
                { 11, ListMark.CyrilicLetterAndPoint},
                { 12, ListMark.CyrilicLetterAndBracket}
            };
            var listMarkCode = IntOpt(args, "-listmark:", 1);
            // Both flags are negated, so passing "-nlistBtm" sets ListLowLevel to false, and
            // passing "-keepleft" sets CommonLeftBorder to false.
            var listLowLevel = !BoolOpt(args, "-nlistBtm", false);
            var commonLeftBorder = !BoolOpt(args, "-keepleft", false);
            // ActionName keeps the text after "-action:" in the case it was typed, while Process
            // compares it case-sensitively. ListBullets stays one comma-separated string and is
            // passed on as it is.
            var options = new Options
            {
                ActionName = StrOpt(args, "-action:", null),
                TextWidth = IntOpt(args, "-textwidth:", 80),
                IsTabUsed = BoolOpt(args, "-usetab", true),
                TabSize = IntOpt(args, "-tabsize:", 4),
                Columns = IntOpt(args, "-columns:", 3),
                ListBullets = StrOpt(args, "-bullets:", "o,*,+,-,¤,·,√,<>,[]"),
                CommonLeftBorder = commonLeftBorder,
                ListLowLevel = listLowLevel,
                TextType =
                    textTypeCode == 1 ? TextTypes.NaturalText.Instance :
                    textTypeCode == 2 ? TextTypes.CLikeText.Instance :
                    textTypeCode == 3 ? TextTypes.ShellScript.Instance :
                    textTypeCode == 4 ? TextTypes.Vb.Instance :
                    textTypeCode == 5 ? TextTypes.Sql.Instance :
                    TextTypes.NaturalText.Instance,
                ListMark =
                    marks.ContainsKey(listMarkCode)
                    ? marks[listMarkCode]
                    : ListMark.NumbersAndPoint,
            };
            return options;
        }
        /// <summary>
        /// Maps an action name to one engine call and returns its result. Names must match a case
        /// label exactly, so "uppercase" reaches the default branch and throws.
        /// </summary>
        static string Process(string s, Options op)
        {
            switch (op.ActionName)
            {
                case "AlignLeft":
                    return TextEngine.AlignParagraphSetLeft(s,
                        op.CommonLeftBorder, op.TextWidth, op.TabSize);
                case "AlignRight":
                    return TextEngine.AlignLineSetRight(s, op.TextWidth);
                case "AlignCenter":
                    return TextEngine.AlignLineSetCenter(s, op.TextWidth);
                case "Justify":
                    return TextEngine.JustifyParagraphSet(s,
                        op.CommonLeftBorder, op.TextWidth, op.TabSize);
                case "JoinLinesInOne":
                    return TextEngine.JoinParagraphSetIntoLineSet(s);
                case "JoinParagraphs":
                    return TextEngine.JoinParagraphSetIntoOneParagraph(s);
                case "DoubleLineSpace":
                    return TextEngine.DoubleLineSpace(s);
                case "NumberedLines":
                    return TextEngine.ListLines(s, op.ListMark, op.ListBullets);
                case "BulletedLines":
                    return TextEngine.ListLines(s, ListMark.Bullets, op.ListBullets);
                // The Multi list actions always use NumbersAndPoint or Bullets, so "-listmark:"
                // only affects NumberedLines and NumberedPgs.
                case "MultiNumberedLines":
                    return TextEngine.MultiLineList(s,
                        ListMark.NumbersAndPoint, op.ListBullets, op.TabSize, op.ListLowLevel);
                case "MultiBulletedLines":
                    return TextEngine.MultiLineList(s,
                        ListMark.Bullets, op.ListBullets, op.TabSize, op.ListLowLevel);
                case "CleanLineBullets":
                    return TextEngine.DeleteLineMarks(s, op.ListBullets);
                case "SortLines":
                    // Always passes true; no command-line option changes this argument.
                    return TextEngine.SortLines(s, true);
                case "NumberedPgs":
                    return TextEngine.ListParagraphs(s,
                        op.ListMark, op.ListBullets, op.TabSize);
                case "BulletedPgs":
                    return TextEngine.ListParagraphs(s,
                        ListMark.Bullets, op.ListBullets, op.TabSize);
                case "MultiNumberedPgs":
                    return TextEngine.MultiParagraphList(s,
                        ListMark.NumbersAndPoint, op.ListBullets, op.TabSize, op.ListLowLevel);
                case "MultiBulletedPgs":
                    return TextEngine.MultiParagraphList(s,
                        ListMark.Bullets, op.ListBullets, op.TabSize, op.ListLowLevel);
                case "CleanPgsBullets":
                    return TextEngine.DeleteParagraphMarks(s, op.ListBullets);
                case "Columns":
                    return TextEngine.Tablefy(s, op.TextType, op.Columns);
                case "AlterCase":
                    return TextEngine.AlterCase(s);
                // These two use the string's own ToUpper and ToLower, which follow the current
                // culture and do not need TextEngine.
                case "UpperCase":
                    return s.ToUpper();
                case "Lowercase":
                    return s.ToLower();
                case "CorrectKbLayout":
                    return TextEngine.ChangeKeyboardLayout(s);
                case "Translit":
                    return TextEngine.Transliterate(s);
                case "BackTranslit":
                    return TextEngine.BackTransliterate(s);
                case "Tabify":
                    return TextEngine.Tabify(s, op.TabSize);
                case "Untabify":
                    return TextEngine.Untabify(s, op.TabSize);
                case "IncIndent":
                    return TextEngine.IncreaseIndent(s, op.IsTabUsed, op.TabSize);
                case "DecIndent":
                    return TextEngine.DecreaseIndent(s, op.TabSize);
                case "MoveRight":
                    return TextEngine.MoveRight(s);
                case "MoveLeft":
                    return TextEngine.MoveLeft(s, op.TabSize);
                case "Unalign":
                    return TextEngine.Unalign(s, op.TextType);
                case "TrimTrailSpaces":
                    return TextEngine.TrimTrailingSpaces(s);
                case "Comment":
                    return TextEngine.Comment(s,
                        op.TextType, op.IsTabUsed, op.TabSize);
                case "Uncomment":
                    return TextEngine.Uncomment(s, op.TextType);
                case "AlignComments":
                    return TextEngine.AddCommentArea(s, op.TextType, op.TabSize);
                case "DeleteComments":
                    return TextEngine.DeleteCommentArea(s, op.TextType);
                case "OnlyComments":
                    return TextEngine.CopyCommentArea(s, op.TextType);
                // The exception reaches the catch in Main, so the name is reported on stderr and
                // nothing is written to stdout.
                default:
                    throw new Exception(String.Format("Unknown action {0}", op.ActionName));
            }
        }
    }

    /// <summary>
    /// Holds the parsed command-line values that Process hands to TextEngine. ReadOptions is the
    /// only code shown that fills it.
    /// </summary>
    class Options
    {
        public string ActionName { get; set; }
        /// <summary>
        /// One of the shared instances chosen from the -texttype: code. Process passes it to the
        /// column, comment and unalign actions.
        /// </summary>
        public TextType TextType { get; set; }
        public int Columns { get; set; }
        public int TabSize { get; set; }
        public bool IsTabUsed { get; set; }
        public int TextWidth { get; set; }
        /// <summary>
        /// Comma-separated bullet list, for example "o,*,+" from "-bullets:o,*,+"; the same string
        /// is used to add and to delete bullets.
        /// </summary>
        public string ListBullets { get; set; }
        public ListMark ListMark { get; set; }
        /// <summary>
        /// True unless "-nlistBtm" is given. Only the multi-level list actions use it.
        /// </summary>
        public bool ListLowLevel { get; set; }
        /// <summary>
        /// True unless "-keepleft" is given. Only AlignLeft and Justify use it.
        /// </summary>
        public bool CommonLeftBorder { get; set; }
    }
}
