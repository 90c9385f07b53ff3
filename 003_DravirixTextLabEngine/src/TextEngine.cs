/*
 * Holds a stateless set of text transforms: column alignment, paragraph fill and justification,
 * list numbering, line sorting, tab and indent handling, end-of-line comment editing,
 * keyboard-layout conversion, transliteration and text statistics. Most public methods follow one
 * path. SplitHeaderAndFooter sets aside the leading and trailing blank lines, the body is split
 * into lines or blank-line-separated paragraphs, each piece is transformed, and the result is
 * rejoined and wrapped back in the header and footer. Word splitting goes through SplitToWords,
 * which reads the TextType's string-literal border, escape and end-of-line comment marks, so a
 * quoted string or a trailing comment stays one token. The only fields are constant key and letter
 * tables, so calls share no changing state.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Collections.Generic;

namespace Dravirix.TextLab.Engine
{
	public static class TextEngine
	{
		/// <summary>
		/// Lines are split into at most maxColumns tokens, each column is padded to its widest
		/// cell, and the lines are rebuilt with one space between cells under the indent of the
		/// first non-blank line. Example: "a bb" and "ccc d" give column widths 3 and 2, producing
		/// "a   bb" and "ccc d". A maxColumns below 2 is rejected because SplitToWords with a limit
		/// of 1 returns the whole line as a single token, leaving nothing to align.
		/// </summary>
		public static string Tablefy(string text, TextType textType, int maxColumns)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (maxColumns < 2)
				throw new ArgumentOutOfRangeException("maxColumns");

			string[] lines = SplitLines(text);
			string indent = FindIndent(lines);
			// The grid is indexed [column, line], so GetLength(0) is the column count and
			// GetLength(1) is the line count.
			string[,] words = SplitToTable(lines, textType, maxColumns);

			int[] maxWidths = new int[words.GetLength(0)];

			// update maxWidths
			for (int i = 0; i < words.GetLength(1); i++) {
				for (int j = 0; j < words.GetLength(0); j++) {
					// Null cells are positions a line has no token for, and they do not count
					// toward the column width.
					if (words[j, i] != null) {
						if (maxWidths[j] == 0) {
							maxWidths[j] = words[j, i].Length;
						} else if (maxWidths[j] < words[j, i].Length) {
							maxWidths[j] = words[j, i].Length;
						}
					}
				}
			}

			// align
			for (int i = 0; i < words.GetLength(1); i++) {
				for (int j = 0; j < words.GetLength(0); j++) {
					if (words[j, i] != null) {
						// The last cell of each line is padded as well; the Trim below removes
						// that trailing padding again.
						words[j, i] = words[j, i].PadRight(maxWidths[j], ' ');
					}
				}
			}

			// join into lines
			for (int i = 0; i < words.GetLength(1); i++) {
				string eachLine = "";
				for (int j = 0; j < words.GetLength(0); j++) {
					if (words[j, i] != null) {
						// Each cell is prefixed with one space. The first of these spaces, and the
						// padding of the last cell, are removed by Trim. Empty-string cells from
						// comment lines still add their padding, which keeps comments in their
						// column.
						eachLine += " " + words[j, i];
					}
				}
				// A line with only null cells, meaning a blank source line, becomes truly empty
				// instead of carrying the indent.
				lines[i] = eachLine.Length == 0 ? "" : indent + eachLine.Trim();
			}

			return JoinLines(lines);
		}

		/// <summary>
		/// Builds the [column, line] grid, sized to the line with the most tokens. If a line ends
		/// in an end-of-line comment, the slots between its last code token and the final column
		/// are filled with empty strings, and the comment goes in the final column. After padding,
		/// every comment therefore starts at the same column. Example with 3 columns: "x // c"
		/// becomes "x", "", "// c". Other lines leave their missing cells null.
		/// </summary>
		internal static string[,] SplitToTable(string[] lines, TextType textType, int maxColumns)
		{
			string[][] splittedLines = new string[lines.Length][];
			int columns = 0;
			for (int i = 0; i < lines.Length; i++) {
				string[] words = SplitToWords(lines[i], textType, maxColumns);
				splittedLines[i] = words;
				if (columns < words.Length)
					columns = words.Length;
			}

			string[,] tableWords = new string[columns, lines.Length];
			for (int j = 0; j < lines.Length; j++) {
				string[] words = splittedLines[j];
				// A blank line has no tokens, so its whole column of cells stays null.
				if (words.Length == 0)
					continue;
				string lastWord = words[words.Length - 1];
				if (IsEndLineComment(lastWord, textType)) {
					for (int i = 0; i < words.Length - 1; i++)
						tableWords[i, j] = words[i];
					for (int i = words.Length - 1; i < columns - 1; i++)
						tableWords[i, j] = string.Empty;
					tableWords[columns - 1, j] = lastWord;
				} else {
					for (int i = 0; i < words.Length; i++)
						tableWords[i, j] = words[i];
				}
			}
			return tableWords;
		}

		/// <summary>
		/// Returns the leading whitespace of the first line that has any non-whitespace character,
		/// or "" when every line is blank. TrimEnd makes lines of only whitespace count as blank.
		/// </summary>
		internal static string FindIndent(string[] lines)
		{
			foreach (string line in lines) {
				string del = line.TrimEnd();
				if (string.IsNullOrEmpty(del))
					continue;
				return GetLineIndent(del);
			}
			return "";
		}

		/// <summary>
		/// Re-joins the tokens with single spaces. This drops the indentation and collapses
		/// whitespace runs between tokens, but it keeps quoted strings and comments intact, because
		/// SplitToWords returns each of them as one token.
		/// </summary>
		internal static string UnalignLine(string line, TextType textType)
		{
			string[] words = SplitToWords(line, textType);
			if (words.Length == 0)
				return string.Empty;
			return string.Join(" ", words);
		}

		/// <summary>
		/// Each line keeps its own original leading whitespace, taken from the raw line, in front
		/// of its collapsed tokens. Lines with no tokens become empty.
		/// </summary>
		public static string Unalign(string text, TextType textType)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string[] lines = SplitLines(text);
			for (int i = 0; i < lines.Length; i++) {
				string line = UnalignLine(lines[i], textType);
				lines[i] = string.IsNullOrEmpty(line) ? string.Empty : GetLineIndent(lines[i]) + line;
			}
			return JoinLines(lines);
		}
		#region ChnageKeyboardLayout

		/// <summary>
		/// The two key strings are used as parallel tables. ConvertKeyboardLayout maps the
		/// character at index i of one string to the character at index i of the other.
		/// </summary>
		const string engKeys = "`1234567890-=\\qwertyuiop[]asdfghjkl;'zxcvbnm,./~!@#$%^&*()_+|QWERTYUIOP{}ASDFGHJKL:\"ZXCVBNM<>?";
		const string rusKeys = "ё1234567890-=\\йцукенгшщзхъфывапролджэячсмитьбю.Ё!\"№;%:?*()_+/ЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮ,";

		/// <summary>
		/// конвертация с переворачиванием раскладки
		/// </summary>
		internal static string ConvertKeyboardLayout(string text, string srcKeys, string tgtKeys)
		{
			char[] src = text.ToCharArray();
			char[] tgt = new char[src.Length];

			for (int stChar = 0; stChar < text.Length; stChar++) {
				int index = srcKeys.IndexOf(src[stChar]);
				if (index == -1) {
					tgt[stChar] = src[stChar];
					continue;
				}
				tgt[stChar] = tgtKeys[index];
			}

			return new string(tgt);
		}

		/// <summary>
		/// Returns the share of text characters that occur in the keyboard string, from 0 to 1.
		/// Example: 3 of 4 characters found gives 0.75. For empty text this is 0.0 / 0, which is
		/// NaN in double arithmetic.
		/// </summary>
		internal static double CalculateKeyboardProbability(string text, string keyboard)
		{
			int rightKeys = 0;
			char[] chars = text.ToCharArray();
			for (int stChar = 0; stChar < text.Length; stChar++) {
				if (keyboard.IndexOf(chars[stChar]) != -1)
					rightKeys++;
			}
			return (((double)rightKeys) / text.Length);
		}

		/// <summary>
		/// Digits and many punctuation marks occur in both key strings and raise both scores
		/// equally, so the letters decide the direction. A tie takes the rusKeys-to-engKeys branch,
		/// and so does empty text, because a NaN comparison is false. That branch returns an empty
		/// string for empty text.
		/// </summary>
		public static string ChangeKeyboardLayout(string text)
		{
			double engProb = CalculateKeyboardProbability(text, engKeys);
			double rusProb = CalculateKeyboardProbability(text, rusKeys);

			if (engProb > rusProb)
				return ConvertKeyboardLayout(text, engKeys, rusKeys);

			return ConvertKeyboardLayout(text, rusKeys, engKeys);
		}

		#endregion

		#region Translitiration

		/// <summary>
		/// Parallel to rusLetters by index: transPunto[i] is the Latin spelling written for
		/// rusLetters[i]. Some spellings repeat: "E" occurs three times, and "I" and "'" twice
		/// each. In those cases the reverse direction in StepOfBackTransliterate always produces
		/// the letter with the lowest index.
		/// </summary>
		static readonly string[] transPunto = new string [] {"A", "B", "V", "G", "D", "E", "E", "J", "Z", "I", "I", "K", "L", "M", "N",
														     "O", "P", "R", "S", "T", "U", "F", "H", "C",  "Ch", "Sh", "Sch", "'",
														     "Y", "'", "E", "Yu", "Ya"};
		/// <summary>
		/// Upper case only. Transliterate upper-cases each input character before the lookup.
		/// </summary>
		const string rusLetters = "АБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ";

		/// <summary>
		/// A character whose upper-case form is in rusLetters is replaced by its transPunto
		/// spelling; every other character passes through. Upper-case input keeps the table's
		/// capitalisation, so a multi-letter spelling such as "Sch" has only its first letter
		/// capital. Lower-case input gets the whole spelling lowered, giving "sch".
		/// </summary>
		public static string Transliterate(string text)
		{
			char[] chars = text.ToCharArray();
			string tr = "";
			foreach (char ch in chars) {
				int index = rusLetters.IndexOf(char.ToUpper(ch));
				tr += index == -1 ? new string(ch, 1) : (char.IsUpper(ch) ? transPunto[index] : transPunto[index].ToLower());
			}
			return tr;
		}

		/// <summary>
		/// One pass over spellings of exactly lenLetter characters, in table order. Every window of
		/// src that matches a spelling case-insensitively writes the Cyrillic letter into tgt at
		/// the window start. The letter is upper case if the window's first character is upper
		/// case. The window is then overwritten with '\0', so later matches and shorter-spelling
		/// passes cannot reuse those characters.
		/// </summary>
		internal static void StepOfBackTransliterate(int lenLetter, char[] src, string[] tgt)
		{
			for (int index = 0; index < transPunto.Length; index++) {
				string letter = transPunto[index];
				if (letter.Length != lenLetter)
					continue;
				letter = letter.ToUpper();
				// The bound keeps strCount + j inside src for every window of lenLetter
				// characters.
				for (int strCount = 0; strCount < src.Length-(lenLetter-1); strCount++) {
					string _strCollect = "";
					for (int j = 0; j < lenLetter; j++) {
						// A '\0' marks a character already consumed. The collected string then
						// stays shorter than the spelling and cannot match it.
						if (src[strCount + j] == '\0')
							break;
						_strCollect += src[strCount + j];
					}
					if (_strCollect.ToUpper() != letter)
						continue;
					tgt[strCount] = new string(char.IsUpper(_strCollect, 0) ? rusLetters[index] : char.ToLower(rusLetters[index]), 1);
					for (int j = 0; j < lenLetter; j++)
						src[strCount + j] = '\0';
				}
			}
		}
		/// <summary>
		/// The passes run from the longest spelling down, so "Sch" is consumed whole before "Sh",
		/// "Ch", "S" or "C" could claim part of it. Characters left unconsumed are copied into tgt
		/// at their own index. tgt is then concatenated in index order, skipping the null slots
		/// inside consumed windows, so the output keeps the source order.
		/// </summary>
		public static string BackTransliterate(string text)
		{
			char[] src = text.ToCharArray();
			string[] tgt = new string[src.Length];

			StepOfBackTransliterate(3, src, tgt);
			StepOfBackTransliterate(2, src, tgt);
			StepOfBackTransliterate(1, src, tgt);

			for (int i = 0; i < src.Length; i++) {
				if (src[i] == '\0')
					continue;
				tgt[i] = new string(src[i], 1);
			}
			string trStr = "";
			foreach (string token in tgt) {
				if (token == null)
					continue;
				trStr += token;
			}
			return trStr;
		}

		#endregion

		#region Nonformat

		/// <summary>
		/// Swaps the case of each character. Characters without case, such as digits, go through
		/// ToUpper and come back unchanged.
		/// </summary>
		public static string AlterCase(string text)
		{
			char[] src = text.ToCharArray();
			char[] tgt = new char[src.Length];
			for (int index = 0; index < src.Length; index++) {
				char ch = src[index];
				tgt[index] = char.IsUpper(ch) ? char.ToLower(ch) : char.ToUpper(ch);
			}
			return new string(tgt);
		}

		/// <summary>
		/// Greedy fill: the words of all lines flow into output lines of at most width characters
		/// after a margin of left spaces. A word that alone exceeds width still gets a line of its
		/// own. Example: left 2, width 10, words "aaa bbb ccc". "  aaa" is 5 long; adding " bbb"
		/// gives 9, which fits within 12. Adding " ccc" would give 13, so "  ccc" starts a new
		/// line.
		/// </summary>
		public static string AlignOneParagraphLeft(string text, int left, int width)
		{
			string[] lines = SplitLines(text);

			StringCollection wordList = new StringCollection();
			foreach (string line in lines) {
				wordList.AddRange(SplitToWords(line, TextTypes.NaturalText.Instance));
			}

			string dest = "";
			string left_text = new string(' ', left);
			string str = left_text;
			foreach (string word in wordList) {
				// str.Length == left means the current line holds only the margin so far, and the
				// word is placed regardless of its length.
				if (str.Length == left || str.Length + word.Length + 1 <= width + left) {
					str += (str.Length == left ? "" : " ")  + word;
				} else {
					// A line break is added only between output lines, so the result has no
					// trailing newline.
					if (dest != string.Empty)
						dest += Environment.NewLine;
					dest += str;
					str = left_text + word;
				}
			}
			if (dest != string.Empty)
				dest += Environment.NewLine;
			dest += str;
			return dest;
		}

		/// <summary>
		/// Each blank-line-separated paragraph of the body is refilled between a left margin and
		/// rightBorder. With commonLeftBorder, the first paragraph's first-word column (tabs
		/// expanded) is used for all paragraphs; otherwise each paragraph keeps its own. If a
		/// paragraph starts at or beyond rightBorder, width becomes zero or negative, and every
		/// word then lands on its own line.
		/// </summary>
		public static string AlignParagraphSetLeft(string text, bool commonLeftBorder, int rightBorder, int tabSize)
		{
			CheckFormatParams(text, rightBorder);

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			if (paragraphs.Length == 0)
				return string.Empty;

			// Each paragraph contains a non-blank line, so FindFirstWordTabbedPosition returns a
			// real column here and never -1.
			int left = commonLeftBorder ? FindFirstWordTabbedPosition(paragraphs[0], tabSize) : 0;

			for (int index = 0; index < paragraphs.Length; index++) {
				if (!commonLeftBorder)
					left = FindFirstWordTabbedPosition(paragraphs[index], tabSize);
				paragraphs[index] = AlignOneParagraphLeft(paragraphs[index], left, rightBorder - left);
			}

			// JoinParagraphs puts exactly one blank line between paragraphs, so several blank
			// lines inside the body collapse to one.
			return JoinHeaderAndFooter(JoinParagraphs(paragraphs), header, footer);
		}

		/// <summary>
		/// Uses the same greedy fill as the left variant. Each finished line is then padded on the
		/// left so that it ends at column left + width. A line that is already longer, such as one
		/// oversized word, gets no padding. Example: left 0, width 10, line "abc de" (6 characters)
		/// gets 4 leading spaces.
		/// </summary>
		public static string AlignOneParagraphRight(string text, int left, int width)
		{
			string[] lines = SplitLines(text);

			StringCollection wordList = new StringCollection();
			foreach (string line in lines) {
				wordList.AddRange(SplitToWords(line, TextTypes.NaturalText.Instance));
			}

			string dest = "";
			string left_text = new string(' ', left);
			string str = left_text;
			foreach (string word in wordList) {
				if (str.Length == left || str.Length + word.Length + 1 <= width + left) {
					str += (str.Length == left? "" : " ") + word;
				} else {
					if (dest != string.Empty)
						dest += Environment.NewLine;
					dest += (new string(' ', Math.Max(0, width + left - str.Length)) + str);
					str = left_text + word;
				}
			}
			if (dest != string.Empty)
				dest += Environment.NewLine;
			dest += (new string(' ', Math.Max(0, width + left - str.Length)) + str);
			return dest;
		}

		/// <summary>
		/// Same paragraph and margin handling as AlignParagraphSetLeft, with right alignment inside
		/// each paragraph.
		/// </summary>
		public static string AlignParagraphSetRight(string text, bool commonLeftBorder, int rightBorder, int tabSize)
		{
			CheckFormatParams(text, rightBorder);

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			if (paragraphs.Length == 0)
				return string.Empty;

			int left = commonLeftBorder ? FindFirstWordTabbedPosition(paragraphs[0], tabSize) : 0;

			for (int index = 0; index < paragraphs.Length; index++) {
				if (!commonLeftBorder)
					left = FindFirstWordTabbedPosition(paragraphs[index], tabSize);
				paragraphs[index] = AlignOneParagraphRight(paragraphs[index], left, rightBorder - left);
			}

			return JoinHeaderAndFooter(JoinParagraphs(paragraphs), header, footer);
		}

		/// <summary>
		/// Joins the line's words with single spaces, dropping its indentation, and left-pads the
		/// result to width. A blank line becomes width spaces. A line longer than width is returned
		/// unpadded.
		/// </summary>
		public static string AlignOneLineRight(string line, int width)
		{
			string str = string.Empty;
			foreach (string word in SplitToWords(line, TextTypes.NaturalText.Instance)) {
				str += (str == string.Empty ? "" : " ") + word;
			}
			str = new string(' ', Math.Max(0, width - str.Length)) + str;
			return str;
		}

		/// <summary>
		/// Aligns each body line on its own, without reflowing words between lines. Leading and
		/// trailing blank lines pass through as header and footer, but blank lines inside the body
		/// become textWidth spaces.
		/// </summary>
		public static string AlignLineSetRight(string sourceText, int textWidth)
		{
			if (sourceText == null)
				throw new ArgumentNullException("sourceText");

			string header, footer;
			string _text = SplitHeaderAndFooter(sourceText, out header, out footer);
			string[] lines = SplitLines(_text);

			if (lines.Length == 0)
				return string.Empty;

			for (int index = 0; index < lines.Length; index++)
				lines[index] = AlignOneLineRight(lines[index], textWidth);

			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}

		/// <summary>
		/// Uses the same fill as the left variant, but pads each line with half of the free space,
		/// rounded down. An odd leftover therefore leaves the extra column on the right. The margin
		/// spaces count as used, so with width + left = 10 and a 5-character line, 2 spaces are
		/// added.
		/// </summary>
		public static string AlignOneParagraphCenter(string paragraph, int left, int width)
		{
			string[] lines = SplitLines(paragraph);

			StringCollection wordList = new StringCollection();
			foreach (string line in lines) {
				wordList.AddRange(SplitToWords(line, TextTypes.NaturalText.Instance));
			}

			string dest = "";
			string left_text = new string(' ', left);
			string str = left_text;
			foreach (string word in wordList) {
				if (str.Length == left || str.Length + word.Length + 1 <= width + left) {
					str += (str.Length == left ? "" : " ") + word;
				} else {
					if (dest != string.Empty)
						dest += Environment.NewLine;
					dest += (new string(' ', Math.Max(0, width + left - str.Length) / 2)) + str;
					str = left_text + word;
				}
			}
			if (dest != string.Empty)
				dest += Environment.NewLine;
			dest += (new string(' ', Math.Max(0, width + left - str.Length) / 2)) + str;
			return dest;
		}

		/// <summary>
		/// Same paragraph and margin handling as AlignParagraphSetLeft, with centring inside each
		/// paragraph.
		/// </summary>
		public static string AlignParagraphSetCenter(string text, bool commonLeftBorder, int rightBorder, int tabSize)
		{
			CheckFormatParams(text, rightBorder);

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			if (paragraphs.Length == 0)
				return string.Empty;

			int left = commonLeftBorder ? FindFirstWordTabbedPosition(paragraphs[0], tabSize) : 0;

			for (int index = 0; index < paragraphs.Length; index++) {
				if (!commonLeftBorder)
					left = FindFirstWordTabbedPosition(paragraphs[index], tabSize);
				paragraphs[index] = AlignOneParagraphCenter(paragraphs[index], left, rightBorder - left);
			}

			return JoinHeaderAndFooter(JoinParagraphs(paragraphs), header, footer);
		}

		/// <summary>
		/// The halving happens before Math.Max, so an over-long line gets no padding. Example:
		/// width 11, "abcd" gets (11 - 4) / 2 = 3 spaces.
		/// </summary>
		public static string AlignOneLineCenter(string line, int width)
		{
			string str = string.Empty;
			foreach (string word in SplitToWords(line, TextTypes.NaturalText.Instance)) {
				str += (str == string.Empty ? "" : " ") + word;
			}
			str = new string(' ', Math.Max(0, (width - str.Length) / 2)) + str;
			return str;
		}

		/// <summary>
		/// Each body line is centred on its own. Inner blank lines become half of textWidth in
		/// spaces.
		/// </summary>
		public static string AlignLineSetCenter(string sourceText, int textWidth)
		{
			if (sourceText == null)
				throw new ArgumentNullException("sourceText");

			string header, footer;
			string _text = SplitHeaderAndFooter(sourceText, out header, out footer);
			string[] lines = SplitLines(_text);

			if (lines.Length == 0)
				return string.Empty;

			for (int index = 0; index < lines.Length; index++)
				lines[index] = AlignOneLineCenter(lines[index], textWidth);

			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		#region Justify

		/// <summary>
		/// Fills lines like the left variant, but pads each full line to exactly left + width by
		/// adding spaces to the gaps between words. The paragraph's last line is left unstretched.
		/// </summary>
		public static string JustifyOneParagraph(string text, int left, int width)
		{
			string[] lines = SplitLines(text);

			StringCollection wordList = new StringCollection();
			foreach (string line in lines) {
				wordList.AddRange(SplitToWords(line, TextTypes.NaturalText.Instance));
			}

			string dest = "";
			string left_text = new string(' ', left);
			string str = left_text;
			foreach (string word in wordList) {
				// The +1 reserves room for the separating space. The first word of a line goes in
				// whatever its length.
				if (str.Length == left || str.Length + word.Length + 1 <= width + left) {
					str += (str.Length == left ? "" : " ") + word;
				} else {
					// spaces is how many columns the finished line is short of left + width.
					int spaces = width + left - str.Length;
					while (0 < spaces) {
						int spacesBefore = spaces;
						// When the line begins with margin spaces, the first space-to-word
						// boundary is the end of the margin. start makes the loop skip that
						// boundary, so only gaps between words grow.
						bool start = str[0] == ' ';
						for (int i = 0; i < str.Length - 1; i++) {
							if (str[i] == ' ' && str[i + 1] != ' ') {
								if (start == false) {
									// Inserting at i puts the new space in front of the existing
									// one. i++ steps past it, so each gap gets at most one extra
									// space per round, spreading spaces from left to right.
									// Example: width 11, "ab cd ef" (8 characters) needs 3. Round
									// one makes "ab  cd  ef", and round two widens the first gap
									// to "ab   cd  ef".
									str = str.Insert(i, " ");
									i++;
									spaces--;
									if (spaces == 0)
										break;
								} else {
									start = false;
								}
							}
						}
						// A line with a single word has no gap to widen. Without this check the
						// while loop would never end.
						if (spaces == spacesBefore)
							break;
					}
					if (dest != string.Empty)
						dest += Environment.NewLine;
					dest += str;
					str = left_text + word;
				}
			}
			if (dest != string.Empty)
				dest += Environment.NewLine;
			dest += str;
			return dest;
		}

		/// <summary>
		/// Same paragraph and margin handling as AlignParagraphSetLeft, with justification inside
		/// each paragraph.
		/// </summary>
		public static string JustifyParagraphSet(string text, bool commonLeftBorder, int rightBorder, int tabSize)
		{
			CheckFormatParams(text, rightBorder);

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			if (paragraphs.Length == 0)
				return string.Empty;

			int left = commonLeftBorder ? FindFirstWordTabbedPosition(paragraphs[0], tabSize) : 0;

			for (int index = 0; index < paragraphs.Length; index++) {
				if (!commonLeftBorder)
					left = FindFirstWordTabbedPosition(paragraphs[index], tabSize);
				paragraphs[index] = JustifyOneParagraph(paragraphs[index], left, rightBorder - left);
			}

			return JoinHeaderAndFooter(JoinParagraphs(paragraphs), header, footer);
		}
		#endregion Justify

		/// <summary>
		/// Joins the lines with one space each, keeping each line's own leading and trailing
		/// whitespace. Single-line text is returned as is.
		/// </summary>
		internal static string JoinIntoOneLine(string text)
		{
			string[] lines = SplitLines(text);
			if (lines.Length == 1)
				return text;

			StringBuilder sb = new StringBuilder(lines[0]);
			for (int strCount = 1; strCount < lines.Length; strCount++) {
				sb.AppendFormat(" {0}", lines[strCount]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Each paragraph becomes one line. The first line's indent is kept, and every other
		/// whitespace run collapses to one space through UnalignLine. The resulting lines stay
		/// separated by one blank line.
		/// </summary>
		public static string JoinParagraphSetIntoLineSet(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			for (int index = 0; index < paragraphs.Length; index++) {
				string str = JoinIntoOneLine(paragraphs[index]);
				paragraphs[index] = GetLineIndent(str) + UnalignLine(str, TextTypes.NaturalText.Instance);
			}
			return JoinHeaderAndFooter(JoinParagraphs(paragraphs), header, footer);
		}

		/// <summary>
		/// Inserts an empty line after each body line except the last, so blank lines already
		/// inside the body are doubled as well. A single-line body returns the original text,
		/// header and footer included.
		/// </summary>
		public static string DoubleLineSpace(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] lines = SplitLines(_text);

			if (lines.Length == 1)
				return text;

			StringBuilder sb = new StringBuilder(lines[0]);
			for (int strCount = 1; strCount < lines.Length; strCount++) {
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				sb.Append(lines[strCount]);
			}
			return JoinHeaderAndFooter(sb.ToString(), header, footer);
		}

		/// <summary>
		/// Rejoins the paragraphs with single line breaks, which removes the blank lines between
		/// them. The lines themselves are unchanged. With no paragraphs, JoinLines yields null and
		/// only the header comes back.
		/// </summary>
		public static string JoinParagraphSetIntoOneParagraph(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] paragraphs = SplitParagraphs(_text);

			_text = JoinLines(paragraphs);
			return JoinHeaderAndFooter(_text, header, footer);
		}

		/// <summary>
		/// Shared argument checks for the paragraph-set alignment methods.
		/// </summary>
		internal static void CheckFormatParams(string text, int rigthBorder)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (rigthBorder <= 0)
				throw new ArgumentOutOfRangeException("rigthBorder", "rigthBorder can't be zero or negative.");
		}
		#endregion

		#region List
		/// <summary>
		/// Existing marks are stripped first with DeleteLineMarks, so running this again does not
		/// stack marks. The count advances only on non-blank lines. Example with NumbersAndPoint:
		/// "a", "", "b" becomes "1. a", "", "2. b". Every marked line is re-indented to the first
		/// non-blank line's indent, and blank lines stay in place unchanged. For bullets, only the
		/// first entry of bulletSet is used.
		/// </summary>
		public static string ListLines(string text, ListMark listMark, string bulletSet)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string bullet = listMark == ListMark.Bullets ? SplitBullets(bulletSet)[0] : "";
			string[] lines = SplitLines(DeleteLineMarks(text, bulletSet));
			string indent = FindIndent(lines);

			int count = 0;
			for (int strCount = 0; strCount < lines.Length; strCount++) {
				if (string.IsNullOrEmpty(lines[strCount].Trim()))
					continue;
				lines[strCount] = indent + GetListMarkString(count, listMark, bullet) + " " + lines[strCount].Trim();
				count++;
			}
			return JoinLines(lines);
		}

		public static string ListParagraphs(string text, ListMark listMark, string bulletSet, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize", "tabSize can't be zero or negative.");

			// Marks are stripped before the indent is measured, so the indent is that of the text
			// itself.
			text = DeleteParagraphMarks(text, bulletSet);

			string bullet = listMark == ListMark.Bullets ? SplitBullets(bulletSet)[0] : "";

			string indent = FindIndent(SplitLines(text));
			int tabpos1 = GetTabbedLength(indent, tabSize);
			// tabpos2 is the next tab stop strictly after the indent's display width. Example with
			// tabSize 4: indent width 2 gives 4, and width 4 gives 8. Continuation lines of each
			// paragraph are indented by the difference, so they start at that stop.
			int tabpos2 = (tabpos1 / tabSize + 1) * tabSize;

			string[] paragraphs = SplitParagraphs(text);

			for (int index = 0; index < paragraphs.Length; index++) {
				paragraphs[index] = SetIndent(GetListMarkString(index, listMark, bullet) + " " + paragraphs[index].Trim(), indent, tabpos2 - tabpos1, 0);
			}
			return JoinParagraphs(paragraphs);
		}

		#region Sort
		/// <summary>
		/// Keys are trimmed, so indentation does not affect order. The comparison is
		/// culture-sensitive. Leading and trailing blank lines stay where they are.
		/// </summary>
		public static string SortLines(string text, bool ascending)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			// Both sides are trimmed at every comparison. Blank body lines trim to "" and so sort
			// before all text when ascending. The descending delegate swaps the arguments instead
			// of negating the result.
			Comparison<string> comparison;
			if (ascending) {
				comparison = delegate(string x, string y)
				{
					return x.Trim().CompareTo(y.Trim());
				};
			} else {
				comparison = delegate(string x, string y)
				{
					return y.Trim().CompareTo(x.Trim());
				};
			}

			string header, footer;
			string[] lines = SplitLines(SplitHeaderAndFooter(text, out header, out footer));
			// Array.Sort is not a stable sort, so lines whose trimmed text is equal may change
			// their relative order.
			Array.Sort(lines, comparison);
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		#endregion

		/// <summary>
		/// Entries are separated by ',' or ';'. Empty entries are removed before trimming, so an
		/// entry of only spaces survives as "".
		/// </summary>
		internal static string[] SplitBullets(string bullets)
		{
			string[] bulltes = bullets.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			for (int index = 0; index < bulltes.Length; index++) {
				bulltes[index] = bulltes[index].Trim();
			}
			return bulltes;
		}

		/// <summary>
		/// Renders one decimal digit at place ord (0 ones, 1 tens, 2 hundreds) with the one, five
		/// and ten symbols of that place. Examples: digit 4 at ord 1 gives "XL", and 9 at ord 0
		/// gives "IX". Places above hundreds become repeated "M": digit 2 at ord 3 gives "MM", and
		/// digit 1 at ord 4 gives ten "M". Digit 0 returns "".
		/// </summary>
		internal static string CalculateLatinDigit(int number, int ord)
		{
			string[][] keys = new string[3][];
			keys[0] = new string[] { "I", "V", "X" };
			keys[1] = new string[] { "X", "L", "C" };
			keys[2] = new string[] { "C", "D", "M" };

			if (2 < ord) {
				string str = string.Empty;
				for (int index = 1; index <= number * Math.Pow(10, ord - 3); index++) {
					str += 'M';
				}
				return str;
			}

			string[] key = keys[ord];
			switch (number) {
				case 1:
					return key[0];
				case 2:
					return key[0] + key[0];
				case 3:
					return key[0] + key[0] + key[0];
				case 4:
					return key[0] + key[1];
				case 5:
					return key[1];
				case 6:
					return key[1] + key[0];
				case 7:
					return key[1] + key[0] + key[0];
				case 8:
					return key[1] + key[0] + key[0] + key[0];
				case 9:
					return key[0] + key[2];
			}

			return string.Empty;
		}

		/// <summary>
		/// Processes the decimal digits from the left, counting ord down to 0. Example: 1994 gives
		/// "M" + "CM" + "XC" + "IV" = "MCMXCIV". Zero gives "".
		/// </summary>
		internal static string ToLatinNumbers(int number)
		{
			if (number < 0)
				throw new ArgumentOutOfRangeException("number");

			string str = number.ToString();
			string latin = string.Empty;
			for (int index = 0; index < str.Length; index++) {
				latin += CalculateLatinDigit(int.Parse(str.Substring(index, 1)), str.Length - index - 1);
			}
			return latin;
		}

		/// <summary>
		/// idx is zero-based, and numeric marks show idx + 1. Letter marks come from the code-point
		/// range that starts at 'a' or 'а'. Once idx passes the end of the range it is clamped, so
		/// every later item repeats the last letter; for Latin, items 26 and beyond all get "z".
		/// The default case returns the bare number with no punctuation.
		/// </summary>
		internal static string GetListMarkString(int idx, ListMark listMark, string bullet)
		{
			int ltonA = Char.ConvertToUtf32("a", 0);
			int ltonZ = Char.ConvertToUtf32("z", 0);
			int ltonZa = ltonZ - ltonA;

			int rtonA = Char.ConvertToUtf32("а", 0);
			int rtonZ = Char.ConvertToUtf32("я", 0);
			int rtonZa = rtonZ - rtonA;

			switch (listMark) {
				case ListMark.NumbersAndPoint:
					return (idx + 1) + ".";

				case ListMark.NumbersAndBracket:
					return (idx + 1) + ")";

				case ListMark.LatinNumbers:
					return ToLatinNumbers(idx + 1).ToLower() + ".";

				case ListMark.CapitalLatinNumbers:
					return ToLatinNumbers(idx + 1) + ".";

				case ListMark.LetterAndPoint:
					if (ltonZa < idx)
						idx = ltonZa;
					return Char.ConvertFromUtf32(ltonA + idx) + ".";

				case ListMark.LetterAndBracket:
					if (ltonZa < idx)
						idx = ltonZa;
					return Char.ConvertFromUtf32(ltonA + idx) + ")";

				case ListMark.CapitalLetterAndPoint:
					if (ltonZa < idx)
						idx = ltonZa;
					return Char.ConvertFromUtf32(ltonA + idx).ToUpper() + ".";

				case ListMark.CapitalLetterAndBracket:
					if (ltonZa < idx)
						idx = ltonZa;
					return Char.ConvertFromUtf32(ltonA + idx).ToUpper() + ")";

				case ListMark.CyrilicLetterAndPoint:
					if (rtonZa < idx)
						idx = rtonZa;
					return Char.ConvertFromUtf32(rtonA + idx) + ".";

				case ListMark.CyrilicLetterAndBracket:
					if (rtonZa < idx)
						idx = rtonZa;
					return Char.ConvertFromUtf32(rtonA + idx) + ")";

				case ListMark.CapitalCyrilicLetterAndPoint:
					if (rtonZa < idx)
						idx = rtonZa;
					return Char.ConvertFromUtf32(rtonA + idx).ToUpper() + ".";

				case ListMark.CapitalCyrilicLetterAndBracket:
					if (rtonZa < idx)
						idx = rtonZa;
					return Char.ConvertFromUtf32(rtonA + idx).ToUpper() + ")";

				case ListMark.Bullets:
					return bullet;

				default:
					return (idx + 1).ToString();
			}
		}
		/// <summary>
		/// Removes the first whitespace-delimited word and the single whitespace character that
		/// ends it, keeping the leading indentation. Example: "  1. text" becomes "  text", while "
		/// 1.  text" keeps one of its two spaces, giving "   text". A word with nothing after it
		/// leaves only the indent. Text without words is returned unchanged.
		/// </summary>
		internal static string RemoveFirstWord(string text)
		{
			int wordStart = -1;
			int wordEnd = -1;
			for (int strCount = 0; strCount < text.Length; strCount++) {
				if (wordStart == -1) {
					if (!char.IsWhiteSpace(text[strCount])) {
						wordStart = strCount;
					}
				} else if (wordEnd == -1) {
					if (char.IsWhiteSpace(text[strCount])) {
						wordEnd = strCount;
					}
				} else if (!char.IsWhiteSpace(text[strCount])) {
					return text.Substring(0, wordStart) + text.Substring(wordEnd + 1);
				}
			}
			if (wordStart != -1)
				if (wordEnd != -1)
					return text.Substring(0, wordStart) + text.Substring(wordEnd + 1);
				else
					return text.Substring(0, wordStart);
			return text;
		}
		/// <summary>
		/// Removes the first word of each line that is one of the bullets or looks like a number
		/// mark. Line breaks and blank lines stay as they are.
		/// </summary>
		public static string DeleteLineMarks(string text, string bulletSet)
		{
			string[] lines = SplitLines(text);
			for (int strCount = 0; strCount < lines.Length; strCount++) {
				string firstWord = GetFirstWord(lines[strCount]);
				if (!IsNumerationOrBullet(firstWord, bulletSet))
					continue;
				lines[strCount] = RemoveFirstWord(lines[strCount]);
			}
			return JoinLines(lines);
		}
		/// <summary>
		/// Checks only the first word of each paragraph. Rejoining through JoinParagraphs drops
		/// leading and trailing blank lines and leaves exactly one blank line between paragraphs.
		/// </summary>
		public static string DeleteParagraphMarks(string text, string bulletSet)
		{
			string[] paragraphs = SplitParagraphs(text);
			for (int strCount = 0; strCount < paragraphs.Length; strCount++) {
				string firstWord = GetFirstWord(paragraphs[strCount]);
				if (!IsNumerationOrBullet(firstWord, bulletSet))
					continue;
				paragraphs[strCount] = RemoveFirstWord(paragraphs[strCount]);
			}
			return JoinParagraphs(paragraphs);
		}
		/// <summary>
		/// An exact bullet match counts. Otherwise a mark needs at least 2 characters and must end
		/// in '.' or ')'. Before that ending it must be all Roman-numeral letters in either case
		/// ("iv.", and also a word such as "mix."); or, for ')', a single letter or digit or only
		/// digits ("b)", "12)"); or, for '.', a single letter or only digits and dots ("a.",
		/// "1.2.").
		/// </summary>
		internal static bool IsNumerationOrBullet(string firstWord, string bullets)
		{
			foreach (string bullet in SplitBullets(bullets)) {
				if (firstWord == bullet)
					return true;
			}

			// numeration
			if (firstWord.Length < 2)
				return false;

			if (firstWord[firstWord.Length - 1] != '.' && firstWord[firstWord.Length - 1] != ')')
				return false;

			// roman numbers
			bool ok = true;
			List<char> latYNums = new List<char>(new char[] { 'I', 'V', 'X', 'L', 'C', 'D', 'M' });
			for (int index = 0; index < firstWord.Length - 1; index++) {
				if (!latYNums.Contains(char.ToUpper(firstWord[index]))) {
					ok = false;
					break;
				}
			}
			if (ok)
				return true;

			// number and symbol
			if (firstWord[firstWord.Length - 1] == ')') {
				if (firstWord.Length == 2) {
					return char.IsLetterOrDigit(firstWord[0]);
				}
				for (int index = 0; index < firstWord.Length - 1; index++) {
					if (!char.IsDigit(firstWord[index]))
						return false;
				}
				return true;
			}

			if (firstWord.Length == 2 && char.IsLetter(firstWord[0]))
				return true;

			for (int index = 0; index < firstWord.Length - 1; index++) {
				if (!char.IsDigit(firstWord[index]) && firstWord[index] != '.')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Groups the non-blank lines into items. A line whose first word starts left of column
		/// (indentLevel + level + 1) * tabSize opens a new item, and deeper lines join the current
		/// one. Example: tabSize 4, indentLevel 0, level 0 gives a threshold of 4, so lines at
		/// columns 0, 4 and 0 become the items [line1, line2] and [line3]. The first non-blank line
		/// always opens an item, whatever its column.
		/// </summary>
		internal static string[] SplitLevelLines(string text, int level, int indentLevel, int tabSize)
		{
			string[] lines = SplitLines(text);
			List<string> paras = new List<string>();
			List<string> strs = new List<string>();

			int indentPosition = (indentLevel + level + 1) * tabSize;

			for (int index = 0; index < lines.Length; index++) {
				if (string.IsNullOrEmpty(lines[index].Trim())) {
					continue;
				}

				int tabbedPosition = FindFirstWordTabbedPosition(lines[index], tabSize);
				if (tabbedPosition < indentPosition && strs.Count != 0) {
					paras.Add(JoinLines(strs.ToArray()));
					strs.Clear();
				}
				strs.Add(lines[index]);
			}

			if (strs.Count != 0) {
				paras.Add(JoinLines(strs.ToArray()));
			}
			return paras.ToArray();
		}

		/// <summary>
		/// Same grouping as SplitLevelLines. Only the first line of each paragraph is measured, and
		/// blank lines inside an item are normalised to one by JoinParagraphs.
		/// </summary>
		public static string[] SplitLevelParagraphs(string text, int level, int indentLevel, int tabSize)
		{
			string[] paragraphs = SplitParagraphs(text);
			List<string> paras = new List<string>();
			List<string> strs = new List<string>();

			int indentPosition = (indentLevel + level + 1) * tabSize;

			for (int index = 0; index < paragraphs.Length; index++) {
				if (string.IsNullOrEmpty(paragraphs[index].Trim())) {
					continue;
				}

				int tabbedPosition = FindFirstWordTabbedPosition(paragraphs[index], tabSize);
				if (tabbedPosition < indentPosition && strs.Count != 0) {
					paras.Add(JoinParagraphs(strs.ToArray()));
					strs.Clear();
				}
				strs.Add(paragraphs[index]);
			}

			if (strs.Count != 0) {
				paras.Add(JoinParagraphs(strs.ToArray()));
			}
			return paras.ToArray();
		}

		/// <summary>
		/// Level n uses the n-th bullet, and levels past the end reuse the last one.
		/// </summary>
		internal static string GetBullet(int level, string bulletSet)
		{
			string[] bullets = SplitBullets(bulletSet);
			return bullets[level < bullets.Length ? level : bullets.Length - 1];
		}

		/// <summary>
		/// Builds a nested list from paragraph indentation, with one level per tabSize columns. The
		/// root level is the first word's column divided by tabSize. Without listLowLevel, maxLevel
		/// is the deepest paragraph's level relative to the root, and items at that level are
		/// re-indented but not marked. With listLowLevel, every level is marked.
		/// </summary>
		public static string MultiParagraphList(string text, ListMark listMark, string bulletSet, int tabSize, bool listLowLevel)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize", "tabSize can't be zero or negative.");

			text = DeleteLineMarks(text, bulletSet);

			// DeleteLineMarks returns null when text splits into no lines, so this check covers
			// both null and "".
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			int rootLevel = FindFirstWordTabbedPosition(text, tabSize) / tabSize;
			int maxLevel = listLowLevel ? int.MaxValue : FindMostIndentParagraph(text, tabSize) / tabSize - rootLevel;

			string[] paras = SplitLevelParagraphs(text, 0, rootLevel, tabSize);
			for (int index = 0; index < paras.Length; index++) {
				paras[index] = MultilevelListParagraphItem(paras[index], index, 0, "", rootLevel, maxLevel, listMark, bulletSet, tabSize);
			}

			return JoinParagraphs(paras);
		}

		/// <summary>
		/// The item's first paragraph gets the indent and its mark, and its continuation lines are
		/// indented tabSize further. The remaining paragraphs are grouped into children at level +
		/// 1 and processed recursively. For non-bullet styles the parent mark is prefixed, so child
		/// 0 of "1." becomes "1.1.".
		/// </summary>
		internal static string MultilevelListParagraphItem(string itemText, int itemIndex, int level, string upperItemMark, int indentLevel, int maxLevel, ListMark listMark, string bulletSet, int tabSize)
		{
			// useTab is fixed to false, so list indents are always spaces here.
			const bool useTab = false;
			int tabRatio = tabSize;

			string indent = Indent((indentLevel + level) * tabSize, useTab, tabRatio);
			// Level 0 is always marked, even when maxLevel is 0, because the level != 0 test comes
			// first.
			if (level != 0 && level == maxLevel) {
				return SetIndent(itemText, indent, 0, 0);
			}

			string[] itemLines = SplitParagraphs(itemText);

			string levelBullet = listMark == ListMark.Bullets ? GetBullet(level, bulletSet) : "";
			string myMark = GetListMarkString(itemIndex, listMark, levelBullet);
			string itemMark = (listMark == ListMark.Bullets ? "" : upperItemMark) + myMark;

			itemLines[0] = SetIndent(itemMark + " " + itemLines[0].Trim(), indent, tabSize, 0);
			if (itemLines.Length == 1) {
				return itemLines[0];
			}

			string[] childItems = SplitLevelParagraphs(JoinParagraphs(itemLines, 1), level + 1, indentLevel, tabSize);
			for (int childIndex = 0; childIndex < childItems.Length; childIndex++) {
				childItems[childIndex] = MultilevelListParagraphItem(childItems[childIndex], childIndex, level + 1, itemMark, indentLevel, maxLevel, listMark, bulletSet, tabSize);
			}
			for (int childIndex = 0; childIndex < childItems.Length; childIndex++) {
				itemLines[childIndex + 1] = childItems[childIndex];
			}
			// Only the first childItems.Length + 1 slots are joined. The slots after them held
			// paragraphs whose text is already inside the grouped children.
			return JoinParagraphs(itemLines, 0, childItems.Length + 1);
		}
		/// <summary>
		/// Line-based counterpart of MultiParagraphList. Empty lines are removed first, so every
		/// remaining line belongs to some item. RemoveEmptyLines returns null when nothing is left,
		/// which the IsNullOrEmpty check catches.
		/// </summary>
		public static string MultiLineList(string text, ListMark listMark, string bulletSet, int tabSize, bool listLowLevel)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize", "tabSize can't be zero or negative.");

			text = RemoveEmptyLines(DeleteLineMarks(text, bulletSet));

			if (string.IsNullOrEmpty(text))
				return string.Empty;

			int rootLevel = FindFirstWordTabbedPosition(text, tabSize) / tabSize;
			int maxLevel = listLowLevel ? int.MaxValue : FindMostIndentLine(text, tabSize) / tabSize - rootLevel;

			string[] lines = SplitLevelLines(text, 0, rootLevel, tabSize);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = MultilevelListLineItem(lines[index], index, 0, "", rootLevel, maxLevel, listMark, bulletSet, tabSize);
			}

			return JoinLines(lines);
		}

		/// <summary>
		/// Each line is its own unit. The first line gets indent and mark, and the following lines
		/// are grouped into children at level + 1 and processed recursively. Unlike the paragraph
		/// variant, continuation lines get no extra indent of their own.
		/// </summary>
		internal static string MultilevelListLineItem(string itemText, int itemIndex, int level, string upperItemMark, int indentLevel, int maxLevel, ListMark listMark, string bulletSet, int tabSize)
		{
			const bool useTab = false;
			int tabRatio = tabSize;

			string indent = Indent((indentLevel + level) * tabSize, useTab, tabRatio);
			if (level != 0 && level == maxLevel) {
				return indent + itemText.Trim();
			}

			string[] itemLines = SplitLines(itemText);

			string levelBullet = listMark == ListMark.Bullets ? GetBullet(level, bulletSet) : "";
			string myMark = GetListMarkString(itemIndex, listMark, levelBullet);
			string itemMark = (listMark == ListMark.Bullets ? "" : upperItemMark) + myMark;

			itemLines[0] = indent + itemMark + " " + itemLines[0].Trim();
			if (itemLines.Length == 1) {
				return itemLines[0];
			}

			string[] childItems = SplitLevelLines(JoinLines(itemLines, 1), level + 1, indentLevel, tabSize);
			for (int childIndex = 0; childIndex < childItems.Length; childIndex++) {
				childItems[childIndex] = MultilevelListLineItem(childItems[childIndex], childIndex, level + 1, itemMark, indentLevel, maxLevel, listMark, bulletSet, tabSize);
			}
			for (int childIndex = 0; childIndex < childItems.Length; childIndex++) {
				itemLines[childIndex + 1] = childItems[childIndex];
			}
			return JoinLines(itemLines, 0, childItems.Length + 1);
		}
		#endregion

		#region SomeTextTransforms
		/// <summary>
		/// Splits only on Environment.NewLine. Where that is "\r\n", a lone "\n" does not break a
		/// line. Empty text yields a single empty line.
		/// </summary>
		public static string[] SplitLines(string text)
		{
			return text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
		}

		/// <summary>
		/// Returns null, not "", for an empty array. SplitHeaderAndFooter and JoinHeaderAndFooter
		/// use that null to mean "no header" or "no footer".
		/// </summary>
		internal static string JoinLines(string[] lines)
		{
			if (lines.Length == 0)
				return null;

			return string.Join(Environment.NewLine, lines);
		}
		/// <summary>
		/// Joins the lines from startIndex to the end.
		/// </summary>
		internal static string JoinLines(string[] lines, int startIndex)
		{
			return string.Join(Environment.NewLine, lines, startIndex, lines.Length - startIndex);
		}
		internal static string JoinLines(string[] lines, int startIndex, int count)
		{
			return string.Join(Environment.NewLine, lines, startIndex, count);
		}
		/// <summary>
		/// A paragraph is a run of lines containing non-whitespace characters. Blank lines,
		/// including lines of only whitespace, only separate paragraphs and are dropped. Text with
		/// no such line yields an empty array.
		/// </summary>
		internal static string[] SplitParagraphs(string text)
		{
			List<string> paragraphs = new List<string>();
			List<string> paragraph = new List<string>();

			string[] lines = SplitLines(text);

			foreach (string line in lines) {
				if (!string.IsNullOrEmpty(line.Trim())) {
					paragraph.Add(line);
					continue;
				}

				if (paragraph.Count != 0) {
					paragraphs.Add(JoinLines(paragraph.ToArray()));
					paragraph.Clear();
				}
			}
			if (paragraph.Count != 0) {
				paragraphs.Add(JoinLines(paragraph.ToArray()));
			}
			return paragraphs.ToArray();
		}
		internal static string JoinParagraphs(string[] pgs)
		{
			return JoinParagraphs(pgs, 0, pgs.Length);
		}
		internal static string JoinParagraphs(string[] pgs, int startIndex)
		{
			return JoinParagraphs(pgs, startIndex, pgs.Length - startIndex);
		}
		/// <summary>
		/// Two AppendLine calls leave one empty line between paragraphs. The separator depends on
		/// sb.Length, not on the index, so an empty first entry does not produce a leading blank
		/// line.
		/// </summary>
		internal static string JoinParagraphs(string[] pgs, int startIndex, int count)
		{
			StringBuilder sb = new StringBuilder();
			for (int strCount = startIndex; strCount < startIndex + count; strCount++) {
				if (sb.Length != 0) {
					sb.AppendLine();
					sb.AppendLine();
				}
				sb.Append(pgs[strCount]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Only zero-length lines are removed; lines of only whitespace stay. Returns null if no
		/// line is left.
		/// </summary>
		internal static string RemoveEmptyLines(string text)
		{
			List<string> lines = new List<string>();
			foreach (string line in SplitLines(text)) {
				if (!string.IsNullOrEmpty(line)) {
					lines.Add(line);
				}
			}
			return JoinLines(lines.ToArray());
		}
		/// <summary>
		/// SplitParagraphs never returns an empty string, so this mainly normalises the separators
		/// to a single blank line.
		/// </summary>
		internal static string RemoveEmptyParagraphs(string text)
		{
			List<string> paragraphs = new List<string>();
			foreach (string paragraph in SplitParagraphs(text)) {
				if (!string.IsNullOrEmpty(paragraph)) {
					paragraphs.Add(paragraph);
				}
			}
			return JoinParagraphs(paragraphs.ToArray());
		}

		#region Header And Footer
		/// <summary>
		/// Leading blank lines go to header and trailing blank lines to footer; everything between
		/// is the body. A blank line after the body starts is held in footerLines until a later
		/// non-blank line shows it is inner, and it then moves into the body. Example: "", "a", "",
		/// "b", "", "" gives header "", body "a", "", "b", and a footer of two empty lines. header
		/// and footer are null when there are none. All-blank text gives an empty body with every
		/// line in header.
		/// </summary>
		public static string SplitHeaderAndFooter(string text, out string header, out string footer)
		{
			List<string> headerLines = new List<string>();
			List<string> bodyLines = new List<string>();
			List<string> footerLines = new List<string>();
			foreach (string line in SplitLines(text)) {
				if (bodyLines.Count == 0) {
					if (string.IsNullOrEmpty(line.Trim()))
						headerLines.Add(line);
					else
						bodyLines.Add(line);
				} else {
					if (string.IsNullOrEmpty(line.Trim())) {
						footerLines.Add(line);
					} else {
						if (footerLines.Count != 0) {
							bodyLines.AddRange(footerLines);
							footerLines.Clear();
						}
						bodyLines.Add(line);
					}
				}
			}

			header = JoinLines(headerLines.ToArray());
			footer = JoinLines(footerLines.ToArray());
			return JoinLines(bodyLines.ToArray()) ?? string.Empty;
		}

		/// <summary>
		/// Reverses SplitHeaderAndFooter with one line break at each seam, so the original count of
		/// leading and trailing blank lines comes back. If the body transformed to nothing, only
		/// the header is returned (null when there was none), and the footer is dropped.
		/// </summary>
		public static string JoinHeaderAndFooter(string core, string header, string footer)
		{
			if (string.IsNullOrEmpty(core)) {
				return header;
			}
			if (header != null)
				core = header + Environment.NewLine + core;
			if (footer != null)
				core = core + Environment.NewLine + footer;
			return core;
		}
		#endregion Header And Footer

		/// <summary>
		/// Returns the display column of charPosition, with each tab advancing to the next multiple
		/// of tabSize. Example with tabSize 4: in "a\tb", 'a' reaches column 1 and the tab jumps to
		/// 4, so position 2 is column 4. charPosition may equal line.Length; a negative value
		/// returns 0 because the loop does not run.
		/// </summary>
		internal static int GetTabbedPosition(string line, int charPosition, int tabSize)
		{
			if (line.Length < charPosition)
				throw new ArgumentOutOfRangeException("charPosition");

			if (charPosition == 0)
				return 0;

			int pos = 0;
			for (int index = 0; index < charPosition; index++) {
				if (line[index] != '\t') {
					pos++;
					continue;
				}
				pos += tabSize;
				pos = (pos / tabSize) * tabSize;
			}
			return pos;
		}
		/// <summary>
		/// The display width of the whole string with tabs expanded.
		/// </summary>
		internal static int GetTabbedLength(string line, int tabSize)
		{
			return GetTabbedPosition(line, line.Length, tabSize);
		}
		/// <summary>
		/// Index of the first non-whitespace character at or after startPosition, or -1.
		/// </summary>
		internal static int FindFirstWordPosition(string line, int startPosition)
		{
			for (int index = startPosition; index < line.Length; index++) {
				if (!char.IsWhiteSpace(line[index])) {
					return index;
				}
			}
			return -1;
		}
		/// <summary>
		/// Index of the first whitespace character at or after startPosition, or -1.
		/// </summary>
		internal static int FindFirstSpacePosition(string line, int startPosition)
		{
			for (int index = startPosition; index < line.Length; index++) {
				if (char.IsWhiteSpace(line[index])) {
					return index;
				}
			}
			return -1;
		}
		internal static int FindFirstWordPosition(string line)
		{
			return FindFirstWordPosition(line, 0);
		}
		/// <summary>
		/// Position of the first occurrence of the comment mark, or -1. Unlike SplitToWords, this
		/// ignores string literals, so a mark inside quotes also counts. The match is an exact
		/// character comparison.
		/// </summary>
		internal static int FindEndLineComment(string line, TextType textType)
		{
			if (string.IsNullOrEmpty(textType.EndLineCommentMark))
				return -1;

			string endLine = textType.EndLineCommentMark;
			int endLineLen = endLine.Length;
			for (int index = 0; index <= line.Length - endLineLen; index++) {
				if (line.Substring(index, endLineLen) == endLine)
					return index;
			}
			return -1;
		}

		/// <summary>
		/// Returns the first word's position, or -1 when the line is blank or its first
		/// non-whitespace text is the comment mark.
		/// </summary>
		internal static int FindLineEssence(string line, TextType textType)
		{
			int _begin = FindFirstWordPosition(line, 0);
			if (_begin == -1)
				return -1;
			int _end = FindEndLineComment(line, textType);
			return _begin != _end ? _begin : -1;
		}

		/// <summary>
		/// The essence is the code part of the line: from the first non-whitespace character up to
		/// the comment mark or the end of the line. It includes any whitespace before the mark.
		/// Returns false for blank lines and for lines that start with the comment.
		/// </summary>
		internal static bool GetLineEssence(string line, TextType textType, out int lineEssencePos, out int lineEssenceLen)
		{
			lineEssencePos = -1;
			lineEssenceLen = 0;
			int _begin = FindFirstWordPosition(line, 0);
			if (_begin == -1)
				return false;
			int _end = FindEndLineComment(line, textType);
			if (_begin == _end)
				return false;
			lineEssencePos = _begin;
			lineEssenceLen = (_end == -1 ? line.Length : _end) - _begin;
			return true;
		}

		/// <summary>
		/// Column of the first word with tabs expanded, or -1 for a blank line.
		/// </summary>
		internal static int FindFirstWordTabbedPosition(string line, int tabSize)
		{
			int pos = FindFirstWordPosition(line);
			if (pos != -1)
				return GetTabbedPosition(line, pos, tabSize);
			return -1;
		}
		/// <summary>
		/// Returns null, not "", for a blank line. CompactSizeLine and ComputeTabSaving use that
		/// null to detect blank lines.
		/// </summary>
		internal static string GetLineIndent(string line)
		{
			int pos = FindFirstWordPosition(line);
			if (pos != -1) {
				return line.Substring(0, pos);
			}
			return null;
		}
		/// <summary>
		/// The first whitespace-delimited word, or "" for a blank line.
		/// </summary>
		internal static string GetFirstWord(string line)
		{
			int begin = FindFirstWordPosition(line);
			if (begin == -1)
				return string.Empty;

			int end = FindFirstSpacePosition(line, begin);
			return line.Substring(begin, (end == -1 ? line.Length : end) - begin);
		}
		/// <summary>
		/// Drops leading and trailing blank lines and keeps inner ones. Blank lines are held in
		/// spaces and written out only when a later non-blank line arrives. Returns null when no
		/// line has text.
		/// </summary>
		internal static string TrimLines(string text)
		{
			string[] lines = TextEngine.SplitLines(text);
			List<string> _lines = new List<string>();
			List<string> spaces = new List<string>();
			foreach (string line in lines) {
				if (!string.IsNullOrEmpty(line.Trim())) {
					_lines.AddRange(spaces);
					_lines.Add(line);
					spaces.Clear();
				} else {
					if (_lines.Count != 0) {
						spaces.Add(line);
					}
				}
			}
			return JoinLines(_lines.ToArray());
		}
		#endregion

		#region TrimTrailingSpaces
		/// <summary>
		/// TrimEnd removes tabs and all other trailing whitespace, not only spaces.
		/// </summary>
		public static string TrimTrailingSpaces(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = lines[index].TrimEnd();
			}
			return JoinLines(lines);
		}
		#endregion

		#region TabUnTabify
		/// <summary>
		/// Counts the trailing whitespace characters of every line, which is what
		/// TrimTrailingSpaces would remove. Lines of only whitespace count in full, and the line
		/// breaks themselves are not counted.
		/// </summary>
		public static int ComputeCleanupSave(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			int numSpaces = 0;

			string[] lines = SplitLines(text);
			foreach (string line in lines) {
				char[] strs = line.ToCharArray();
				for (int k = strs.Length - 1; k >= 0; k--) {
					if (!Char.IsWhiteSpace(strs[k])) {
						break;
					}
					++numSpaces;
				}
			}

			return numSpaces;
		}

		/// <summary>
		/// Each tab becomes enough spaces to reach the next multiple of tabSize in the output built
		/// so far. Example with tabSize 4: "ab\tc" becomes "ab  c", and a tab at column 4 becomes 4
		/// spaces.
		/// </summary>
		internal static string UntabifyLine(string src, int tabSize)
		{
			StringBuilder sb = new StringBuilder(src.Length);
			for (int index = 0; index < src.Length; index++) {
				if (src[index] == '\t') {
					sb.Append(' ', tabSize - (sb.Length % tabSize));
				} else {
					sb.Append(src[index]);
				}
			}
			return sb.ToString();
		}

		public static string Untabify(string text, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = UntabifyLine(lines[index], tabSize);
			}
			return JoinLines(lines);
		}

		/// <summary>
		/// Only the leading whitespace is converted: every tabSize consecutive spaces become a tab,
		/// and the rest of the line is copied unchanged from its first other character. Counting
		/// starts at 0 at the line start and after each tab, so every counted run begins on a tab
		/// stop. That is why spaces counted before a tab can be dropped: the tab reaches the same
		/// stop. Example with tabSize 4: six spaces then "x" becomes "\t  x".
		/// </summary>
		internal static string TabifyLine(string src, int tabSize)
		{
			int numSpaces = 0;

			StringBuilder dest = new StringBuilder(src.Length);
			for (int i = 0; i < src.Length; i++) {
				char ch = src[i];
				if (ch == '\t') {
					dest.Append('\t');
					numSpaces = 0;
				} else if (ch == ' ') {
					if (++numSpaces == tabSize) {
						dest.Append('\t');
						numSpaces = 0;
					}
				} else {
					return dest.Append(' ', numSpaces).Append(src.Substring(i)).ToString();
				}
			}

			return dest.Append(' ', numSpaces).ToString();
		}

		public static string Tabify(string text, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = TabifyLine(lines[index], tabSize);
			}
			return JoinLines(lines);
		}
		#endregion

		#region Indent
		/// <summary>
		/// Adds one tab or tabSize spaces in front of each non-empty line. Lines of only whitespace
		/// count as non-empty and get the prefix too.
		/// </summary>
		public static string IncreaseIndent(string text, bool useTab, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize");

			string[] lines = SplitLines(text);
			string headIndent = useTab ? "\t" : new string(' ', tabSize);
			for (int index = 0; index < lines.Length; index++) {
				if (string.IsNullOrEmpty(lines[index]))
					continue;
				lines[index] = headIndent + lines[index];
			}
			return JoinLines(lines);
		}
		/// <summary>
		/// Removes one indent step: a leading tab, or up to tabSize leading spaces. If a tab
		/// follows fewer than tabSize spaces, that tab is removed as well. Examples with tabSize 4:
		/// "  \tx" becomes "x", six spaces then "x" becomes "  x", and three spaces alone become
		/// "".
		/// </summary>
		internal static string DecreaseIndentLine(string line, int tabSize)
		{
			if (string.IsNullOrEmpty(line))
				return line;

			if (line[0] == '\t')
				return line.Substring(1);

			for (int index = 0; ; index++) {
				if (index == tabSize) {
					return line.Substring(index);
				}
				if (index == line.Length) {
					return "";
				}
				if (line[index] != ' ') {
					return line.Substring(index + (line[index] == '\t' ? 1 : 0));
				}
			}
		}
		public static string DecreaseIndent(string text, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = DecreaseIndentLine(lines[index], tabSize);
			}
			return JoinLines(lines);
		}
		#endregion

		#region Comment
		/// <summary>
		/// Inserts one space just before the first character that is not a space or tab. Blank
		/// lines are left as they are.
		/// </summary>
		internal static string MoveRightLine(string line)
		{
			if (string.IsNullOrEmpty(line))
				return line;

			for (int index = 0; index < line.Length; index++) {
				if (line[index] != ' ' && line[index] != '\t') {
					return line.Substring(0, index) + ' ' + line.Substring(index);
				}
			}
			return line;
		}
		public static string MoveRight(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = MoveRightLine(lines[index]);
			}
			return JoinLines(lines);
		}
		/// <summary>
		/// The largest first-word column over all lines. Blank lines give -1 and never win, so text
		/// without words returns 0.
		/// </summary>
		internal static int FindMostIndentLine(string text, int tabSize)
		{
			string[] lines = SplitLines(text);
			int moreIndent = 0;
			foreach (string line in lines) {
				int postmp = FindFirstWordTabbedPosition(line, tabSize);
				if (moreIndent < postmp)
					moreIndent = postmp;
			}
			return moreIndent;
		}

		/// <summary>
		/// The smallest first-word column over non-blank lines. Returns int.MaxValue when there is
		/// none.
		/// </summary>
		internal static int FindLeastIndentLine(string text, int tabSize)
		{
			string[] lines = SplitLines(text);
			int lessIndent = int.MaxValue;
			foreach (string line in lines) {
				int postmp = FindFirstWordTabbedPosition(line, tabSize);
				if (postmp != -1 && postmp < lessIndent)
					lessIndent = postmp;
			}
			return lessIndent;
		}

		/// <summary>
		/// Only the first line of each paragraph is measured.
		/// </summary>
		internal static int FindMostIndentParagraph(string text, int tabSize)
		{
			string[] pgs = SplitParagraphs(text);
			int moreIndent = 0;
			foreach (string line in pgs) {
				int postmp = FindFirstWordTabbedPosition(line, tabSize);
				if (moreIndent < postmp)
					moreIndent = postmp;
			}
			return moreIndent;
		}
		/// <summary>
		/// Moves the first word one column left. A space just before it is removed. A tab just
		/// before it is replaced by spaces one column short of the tab's width. Example with
		/// tabSize 4: "\tx" becomes "   x", and "  \tx" becomes "   x". A tab only one column wide
		/// is removed outright. Lines that start with text, and blank lines, are returned
		/// unchanged.
		/// </summary>
		internal static string MoveLeftLine(string line, int tabSize)
		{
			if (string.IsNullOrEmpty(line))
				return line;

			for (int index = 0; index < line.Length; index++) {
				if (line[index] == ' ' || line[index] == '\t')
					continue;
				if (index == 0)
					return line;

				if (line[index - 1] == ' ') {
					return line.Remove(index - 1, 1);
				}
				int thisPos = GetTabbedPosition(line, index, tabSize);
				int prevPos = GetTabbedPosition(line, index - 1, tabSize);
				string spaces = new string(' ', thisPos - prevPos - 1);
				return line.Substring(0, index - 1) + spaces + line.Substring(index);
			}
			return line;
		}
		public static string MoveLeft(string text, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize");

			string[] lines = SplitLines(text);
			for (int index = 0; index < lines.Length; index++) {
				lines[index] = MoveLeftLine(lines[index], tabSize);
			}
			return JoinLines(lines);
		}
		/// <summary>
		/// Example: indentSize 10 with tabs and tabSize 4 gives two tabs and two spaces.
		/// </summary>
		internal static string Indent(int indentSize, bool useTab, int tabSize)
		{
			if (!useTab)
				return new string(' ', indentSize);

			return new string('\t', indentSize / tabSize) + new string(' ', indentSize % tabSize);
		}
		/// <summary>
		/// Every line is trimmed and re-indented. The first line gets indentBase plus
		/// indentFirstLine spaces, and the others get indentBase plus indentSize spaces. A null
		/// indentBase counts as empty, and blank lines inside the text end up holding only the
		/// indent.
		/// </summary>
		internal static string SetIndent(string text, string indentBase, int indentSize, int indentFirstLine)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (indentSize < 0)
				throw new ArgumentOutOfRangeException("indentSize", "indentSize can't be negative");

			string indent = (indentBase == null ? string.Empty : indentBase) + new string(' ', indentSize);
			string indentFirst = (indentBase == null ? string.Empty : indentBase) + new string(' ', indentFirstLine);
			string[] lines = SplitLines(text);
			lines[0] = indentFirst + lines[0].Trim();
			for (int index = 1; index < lines.Length; index++) {
				lines[index] = indent + lines[index].Trim();
			}
			return JoinLines(lines);
		}

		/// <summary>
		/// Marks all body lines as comments, with the marks lined up at the smallest indent and the
		/// relative indentation kept after the mark. Example: least indent 4, line of six spaces
		/// plus "x" becomes four spaces, the mark, then "  x". The indent before the mark may use
		/// tabs; the text after it has been untabified to spaces. Blank lines become empty.
		/// </summary>
		public static string Comment(string text, TextType textType, bool useTab, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize", "tabSize can't be zero or negative.");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			// This is measured on the tabbed text with the same tabSize that Untabify uses next,
			// so the column equals the character index in the untabified lines.
			int leastIndent = FindLeastIndentLine(_text, tabSize);
			string newIndent = Indent(leastIndent, useTab, tabSize);

			_text = TextEngine.Untabify(_text, tabSize);
			string[] lines = SplitLines(_text);

			for (int index = 0; index < lines.Length; index++) {
				string str = lines[index];
				str = str.Length <= leastIndent ? "" : str.Substring(leastIndent);
				lines[index] = str.Trim() == "" ? "" : (newIndent + textType.EndLineCommentMark + str);
			}
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		/// <summary>
		/// Removes the mark only where it is the first non-whitespace text of a line, keeping the
		/// indent before it and everything after it, spacing included. Without a mark defined, the
		/// text is returned unchanged.
		/// </summary>
		public static string Uncomment(string text, TextType textType)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (string.IsNullOrEmpty(textType.EndLineCommentMark))
				return text;

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string startCommnet = textType.EndLineCommentMark;
			int len = startCommnet.Length;

			string[] lines = SplitLines(_text);
			for (int index = 0; index < lines.Length; index++) {
				int first = FindFirstWordPosition(lines[index]);
				if (first != -1 && first + len <= lines[index].Length && lines[index].Substring(first, len) == startCommnet) {
					lines[index] = lines[index].Substring(0, first) + lines[index].Substring(first + len);
				}
			}
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		/// <summary>
		/// End index of the code part with the whitespace before the comment trimmed, or -1 for
		/// blank and comment-only lines. The substring starts at non-whitespace, so Trim only
		/// shortens it at the end. Example: "x = 1;   // c" gives 6.
		/// </summary>
		internal static int FindLineEssenceEnd(string line, TextType textType)
		{
			int pos, len;
			if (!GetLineEssence(line, textType, out pos, out len))
				return -1;
			return pos + line.Substring(pos, len).Trim().Length;
		}

		/// <summary>
		/// The furthest code end over all lines, in display columns. The -1 of blank lines maps to
		/// column 0 through GetTabbedPosition.
		/// </summary>
		internal static int FindMaxLineEssenceEnd(string text, TextType textType, int tabSize)
		{
			string[] lines = TextEngine.SplitLines(text);
			int maxpos = 0;
			foreach (string line in lines) {
				int pos = GetTabbedPosition(line, FindLineEssenceEnd(line, textType), tabSize);
				if (maxpos < pos)
					maxpos = pos;
			}
			return maxpos;
		}

		/// <summary>
		/// Keeps only each line's code part, without the whitespace that preceded the comment.
		/// Comment-only and blank body lines become empty.
		/// </summary>
		public static string DeleteCommentArea(string text, TextType textType)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			string[] lines = SplitLines(_text);
			for (int i = 0; i < lines.Length; i++) {
				string str = lines[i];
				int end = FindLineEssenceEnd(str, textType);
				lines[i] = end == -1 ? "" : str.Substring(0, end);
			}
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		/// <summary>
		/// Collects the text after the mark on each line, mark excluded, one output line per body
		/// line. Lines without a comment contribute empty lines. The newline added before every
		/// entry creates a leading empty line, which TrimLines drops together with the other
		/// leading and trailing blank lines. The result is null when no line has comment text.
		/// </summary>
		public static string CopyCommentArea(string text, TextType textType)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);

			string comment = "";
			foreach (string str in SplitLines(_text)) {
				comment += Environment.NewLine;
				int pos = FindEndLineComment(str, textType);
				if (pos != -1) {
					pos += textType.EndLineCommentMark.Length;
					comment += str.Substring(pos, str.Length - pos);
				}
			}

			return TrimLines(comment);
		}
		/// <summary>
		/// Lines all comments up in one column: each line's code part is padded to the widest code
		/// end plus one space, then its existing comment, or a bare mark, is appended. Example:
		/// code ends at columns 6 and 10, so both comments start at column 11. Blank body lines get
		/// a bare mark at that column too.
		/// </summary>
		public static string AddCommentArea(string text, TextType textType, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (tabSize <= 0)
				throw new ArgumentOutOfRangeException("tabSize", "tabSize can't be zero or negative.");

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			int pos = FindMaxLineEssenceEnd(_text, textType, tabSize);

			string[] lines = SplitLines(_text);
			for (int j = 0; j < lines.Length; j++) {
				string str = lines[j];
				int end = FindLineEssenceEnd(str, textType);
				string line = end == -1 ? "" : str.Substring(0, end);
				int pos2 = FindEndLineComment(str, textType);
				string comment = pos2 == -1 ? textType.EndLineCommentMark : str.Substring(pos2, str.Length - pos2);
				// The gap is measured against the display column of the code part, so a tab in the
				// code counts at its expanded width.
				int space = pos - GetTabbedPosition(str, line.Length, tabSize);
				lines[j] = line + new string(' ', space) + " " + comment;
			}
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}

		/// <summary>
		/// Aligns like AddCommentArea. Line j of the body takes line j of the pasted body, behind a
		/// mark, whenever that pasted line is non-empty, replacing any existing comment. Otherwise
		/// the existing comment is kept, or a bare mark is added. Pasted lines past the body's end
		/// are ignored.
		/// </summary>
		public static string PasteCommentArea(string text, string pasted, TextType textType, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (pasted == null)
				throw new ArgumentNullException("pasted");

			string pHeader, pFooter;
			string _pText = SplitHeaderAndFooter(pasted, out pHeader, out pFooter);
			string[] pLines = SplitLines(_pText);

			string header, footer;
			string _text = SplitHeaderAndFooter(text, out header, out footer);
			int pos = FindMaxLineEssenceEnd(_text, textType, tabSize);

			string[] lines = SplitLines(_text);
			for (int j = 0; j < lines.Length; j++) {
				string pcmmt = j < pLines.Length ? pLines[j] : "";
				string str = lines[j];
				int end = FindLineEssenceEnd(str, textType);
				string lin = end == -1 ? "" : str.Substring(0, end);
				int pos2 = pcmmt != ""? -1 : FindEndLineComment(str, textType);
				string cmmt = pos2 == -1 ? textType.EndLineCommentMark + pcmmt : str.Substring(pos2, str.Length - pos2);
				int space = pos - GetTabbedPosition(str, lin.Length, tabSize);
				lines[j] = lin + new string(' ', space) + " " + cmmt;
			}
			return JoinHeaderAndFooter(JoinLines(lines), header, footer);
		}
		#endregion

		#region CompactSize
		/// <summary>
		/// Splits at whitespace outside string literals. An end-of-line comment outside a literal
		/// becomes a single token that runs to the end of the input. Once maxWords - 1 tokens
		/// exist, the untouched rest becomes the last token, so with maxWords 2, "a b c" gives "a"
		/// and "b c". Trailing whitespace is removed first, so no empty final token appears.
		/// </summary>
		internal static string[] SplitToWords(string line, TextType textType, int maxWords)
		{
			line = line.TrimEnd();

			List<string> wordList = new List<string>();

			bool isQuotation = false;
			int lastTokenBegin = 0;
			for (int span = 0; span < line.Length; span++) {
				// Checked before every character, so the last token is the rest of the line from
				// lastTokenBegin, with its inner spacing kept.
				if (wordList.Count == maxWords - 1)
					break;

				char ch = line[span];
				// escape sequences
				if (isQuotation && textType.QuotationEscapeString != null
				&& line.Substring(span).StartsWith(textType.QuotationEscapeString)) {
					// Skip one char at the next for-loop
					span += textType.QuotationEscapeString.Length - 1;
					// Inside a literal, an escape sequence is skipped whole, so an escaped border
					// mark does not end the literal.
					continue;
				}

				if (ch == textType.StringLiteralBourderMark) {
					// Each border mark toggles the literal state. While it is on, whitespace does
					// not split and comment marks are not recognised.
					isQuotation = !isQuotation;
				}
				// A space-char or quote-char literal at a token start is emitted as its own token,
				// and inside a token stays part of it, so the space or quote inside it is not taken
				// as a separator or a string border.
				if (textType.SpaceCharLiteral != null && line.Substring(span).StartsWith(textType.SpaceCharLiteral)) {
					if (span == lastTokenBegin) {
						wordList.Add(textType.SpaceCharLiteral);
						lastTokenBegin += textType.SpaceCharLiteral.Length;
					}
					span += textType.SpaceCharLiteral.Length - 1;
					continue;
				} else if (textType.QuotationCharLiteral != null && line.Substring(span).StartsWith(textType.QuotationCharLiteral)) {
					if (span == lastTokenBegin) {
						wordList.Add(textType.QuotationCharLiteral);
						lastTokenBegin += textType.QuotationCharLiteral.Length;
					}
					span += textType.QuotationCharLiteral.Length - 1;
					continue;
				}

				// The comment check is skipped at the last character, so a mark there stays part
				// of the current token.
				if (!isQuotation && span < line.Length - 1) {
					string endLine = line.Substring(span);
					if (IsEndLineComment(endLine, textType)) {
						// Code written against the mark with no space between becomes its own
						// token before the comment token.
						if (span != lastTokenBegin)
							wordList.Add(line.Substring(lastTokenBegin, span - lastTokenBegin));
						wordList.Add(endLine);
						return wordList.ToArray();
					}
				}

				if (!isQuotation && Char.IsWhiteSpace(ch)) {
					// Leading whitespace and runs of whitespace only move lastTokenBegin forward,
					// so no empty tokens are produced.
					if (span == lastTokenBegin) {
						lastTokenBegin++;
						continue;
					}
					string str = line.Substring(lastTokenBegin, span - lastTokenBegin);
					wordList.Add(str.Trim());
					lastTokenBegin = span + 1;
				}
			}
			if (lastTokenBegin < line.Length) {
				string str = line.Substring(lastTokenBegin, line.Length - lastTokenBegin);
				wordList.Add(str.Trim());
			}
			return wordList.ToArray();
		}

		/// <summary>
		/// Splits without a token limit.
		/// </summary>
		internal static string[] SplitToWords(string line, TextType textType)
		{
			return SplitToWords(line, textType, int.MaxValue);
		}

		internal static bool IsEndLineComment(string endOfLine, TextType textType)
		{
			// Returns false when the text type has no end-of-line comment mark.
			return textType.EndLineCommentMark != null && endOfLine.StartsWith(textType.EndLineCommentMark);
		}

		/// <summary>
		/// The length the line would have with its indent kept and its tokens joined by single
		/// spaces. Returns 0 for a blank line. Example: "  a   b" gives 2 + 1 + (1 + 1) = 5.
		/// </summary>
		public static int CompactSizeLine(string line, TextType textType)
		{
			string indent = GetLineIndent(line);
			if (indent == null)
				return 0;

			int numChars = indent.Length;
			string[] words = SplitToWords(line, textType);

			numChars += words[0].Length;
			for (int i = 1; i < words.Length; i++) {
				numChars += words[i].Length + 1;
			}
			return numChars;
		}
		/// <summary>
		/// Sums CompactSizeLine over all lines, plus one Environment.NewLine length between each
		/// pair of lines.
		/// </summary>
		public static int CompactSize(string text, TextType textType)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (text.Length == 0)
				return 0;

			int numChars = 0;

			string[] lines = SplitLines(text);

			numChars += CompactSizeLine(lines[0], textType);
			for (int i = 1; i < lines.Length; i++) {
				numChars += Environment.NewLine.Length;
				numChars += CompactSizeLine(lines[i], textType);
			}
			return numChars;
		}

		/// <summary>
		/// How many characters would be saved if each indent were rewritten as whole tabs plus
		/// leftover spaces. Example with tabSize 4: an indent of 8 spaces saves 8 - (2 + 0) = 6. A
		/// blank line has a null indent and adds its full length.
		/// </summary>
		public static int ComputeTabSaving(string text, int tabSize)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (text.Length == 0)
				return 0;

			int numChars = 0;
			int numTabified = 0;

			foreach (string line in SplitLines(text)) {
				string indent = GetLineIndent(line);
				numChars += (indent == null ? line : indent).Length;
				if (indent != null) {
					int indentLen = GetTabbedLength(indent, tabSize);
					numTabified += indentLen / tabSize + indentLen % tabSize;
				}
			}
			return numChars - numTabified;
		}

		/// <summary>
		/// Counts the characters that are not whitespace, so line-break characters are excluded.
		/// </summary>
		public static int ComputeNonspaceChars(string text)
		{
			int count = 0;
			foreach (char ch in text) {
				if (!char.IsWhiteSpace(ch)) {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Words runs SplitToWords over the whole text at once. Line breaks act as separators, and
		/// an end-of-line comment token extends to the end of the text. CompactSize already leaves
		/// out trailing whitespace, so subtracting UselessSpaces counts those characters only once,
		/// as useless rather than alignment spaces.
		/// </summary>
		public static TextStatistics GetTextInfo(string text, TextType textType, int tabSize)
		{
			int unefSpaces = ComputeCleanupSave(text);
			return new TextStatistics {
				Chars = text.Length,
				Words = SplitToWords(text, textType).Length,
				Lines = SplitLines(text).Length,
				NonspaceChars = ComputeNonspaceChars(text),
				AlignSpaces = text.Length - CompactSize(text, textType) - unefSpaces,
				TabSavedSpaces = ComputeTabSaving(text, tabSize),
				UselessSpaces = unefSpaces
			};
		}
		#endregion
	}
}
