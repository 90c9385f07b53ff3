/*
 * Defines the built-in catalogue of commands as one private array of 64 entries. Text entries
 * (TextAction) hold a TextChanger delegate that turns the input text s into a result t. The
 * delegate can also write c, read p, or call the form through op.Form. Non-text entries (Action)
 * hold an ActionProc that works on windows or the application and does not touch text. Each entry
 * also carries its menu data (name, category, description, image, separator flag) and its hotkey
 * data (HotKeyAssigned, KeyModifiers, Keys). The array itself never leaves the class: callers get
 * a fresh array of per-entry clones from Clone, in the same order as the //n markers.
 */
using System;
using Dravirix.TextLab.Engine;
using Dravirix.WinApi;
using System.Windows.Forms;
using Dravirix.Util;
using Dravirix.TextLab.App.Properties;

namespace Dravirix.TextLab.App
{
	/// <summary>
	/// Static holder with no instances. Outside code reaches it only through the public category
	/// constants, CategoryOrder and Clone.
	/// </summary>
	public static class DefaultActions
	{
		/// <summary>
		/// Each constant below is the text that entries put into Category. The names do not always
		/// match their text: FormattingCategory holds "Paragraph", TablingCategory holds "Table"
		/// and CharacterCategory holds "Characters". Whatever is displayed or compared is the
		/// value, not the constant name.
		/// </summary>
		public const string FormattingCategory = "Paragraph";
		/// <summary>
		/// In this group the numbered entries pass op.ListMark, so the mark style comes from the
		/// options. The bulleted entries always pass ListMark.Bullets. The multilevel numbered
		/// entries fix ListMark.NumbersAndPoint and ignore op.ListMark. Every multilevel entry
		/// passes !op.NoListLowLevel, so setting that option to true turns the flag off.
		/// </summary>
		public const string ListCategory = "List";
		/// <summary>
		/// Every table entry calls Tablefy with op.TextType and a column limit. "Any Columns"
		/// passes int.MaxValue, "N Columns" passes op.MaxColumns, and the rest pass a fixed 2 to 5.
		/// Their hotkeys are Control|Alt plus a digit: D0 and D1 go to the unlimited and
		/// option-driven entries, and D2 to D5 match the fixed counts.
		/// </summary>
		public const string TablingCategory = "Table";
		/// <summary>
		/// "Clear All Formatting" in this group chains four transforms in one delegate, rather than
		/// having its own engine call.
		/// </summary>
		public const string WhitespacesCategory = "Whitespaces";
		/// <summary>
		/// "Calculate Statistics..." sits in this group. It sets NeedChange to false and its
		/// delegate assigns neither t nor c; it only passes the result of GetTextInfo to
		/// op.Form.ShowTextInfoDialog.
		/// </summary>
		public const string CharacterCategory = "Characters";
		/// <summary>
		/// Every entry in this group passes op.TextType to the engine. "Cut Comments" and "Copy
		/// Comments" set NeedCopy and write c. "Paste Comments" sets NeedPaste and is the only
		/// delegate in the array that reads p.
		/// </summary>
		public const string ProgrammingCategory = "Programming";
		/// <summary>
		/// No entry in this array has this category; it appears only in CategoryOrder.
		/// </summary>
		public const string ExternalCategory = "Custom Actions";
		/// <summary>
		/// The entries in this group are plain Action objects with IsMenuItem set to false and a
		/// Windows-key hotkey. Their ActionProc calls into WindowsEx and does not use either
		/// parameter.
		/// </summary>
		public const string WindowsCategory = "Window control";
		/// <summary>
		/// Of the four entries in this group, only "TextLab Options..." leaves IsMenuItem unset;
		/// the other three set it to false.
		/// </summary>
		public const string ApplicationCategory = "TextLab";
		/// <summary>
		/// Used as the Name of the last entry, whose ActionProc calls
		/// op.Form.ExecuteLastExecutedAction. Because that Name comes from this one public
		/// constant, changing the text here also renames the entry.
		/// </summary>
		public const string RepeateActionName = "Repeat Action";

		/// <summary>
		/// Order of the category groups. It is not the order of the array: Whitespaces comes before
		/// Characters here, although the array lists its Character entries first. It also includes
		/// ExternalCategory, which no entry below uses. Each category constant appears exactly
		/// once.
		/// </summary>
		public static string[] CategoryOrder = new string[]{ FormattingCategory, ListCategory,
			TablingCategory, WhitespacesCategory, CharacterCategory, ProgrammingCategory,
			ExternalCategory, WindowsCategory, ApplicationCategory };

		/// <summary>
		/// Master list of defaults. readonly fixes only the array reference, not the elements, so
		/// the entries are handed out only as copies through Clone. The //n markers give each
		/// entry's index, 0 to 63, and Clone keeps that order. Separator entries set only Name,
		/// Category and IsMenuSeparator, with no delegate. Several keys are reused with different
		/// modifiers, for example U with Control versus Control|Shift, and Right with Control|Alt
		/// versus Control|Shift|Alt. A new hotkey must differ from every existing key and modifier
		/// pair.
		/// </summary>
		private static readonly Action[] all = new Action[] {
			//=== Paragraph////////////////////////////////////////////////////////////////////////////////
			new TextAction { //0
				// In every TextChanger, s is the text the transform reads, t is the result written
				// back, c is a second output that only the comment-cutting and comment-copying
				// entries set, and p is read only by "Paste Comments". TabSize is cast to int at
				// each use. KeepLeft is passed negated, so KeepLeft = true sends false to the
				// alignment and justify calls. Entries without a hotkey set KeyModifiers to 0 and
				// Keys to Keys.None.
				Name = "Align Left",
				Category = FormattingCategory,
				Description = "Align left.",
				MenuImage = Resources.AlignLeftImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.L,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.AlignParagraphSetLeft(s, !op.KeepLeft, op.TextWidth, (int)op.TabSize); }
			},
			new TextAction { //1
				Name = "Align Right",
				Category = FormattingCategory,
				Description = "Align right.",
				MenuImage = Resources.AlignRightImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.R,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.AlignLineSetRight(s, op.TextWidth); }
			},
			new TextAction { //2
				Name = "Align Center",
				Category = FormattingCategory,
				Description = "Align center.",
				MenuImage = Resources.AlignCenterImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.E,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.AlignLineSetCenter(s, op.TextWidth); }
			},
			new TextAction { //3
				Name = "Justify",
				Category = FormattingCategory,
				Description = "Justify.",
				MenuImage = Resources.JustifyImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.J,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.JustifyParagraphSet(s, !op.KeepLeft, op.TextWidth, (int)op.TabSize); }
			},
			new TextAction { //4
				Name = "Paragraph1",
				Category = FormattingCategory,
				IsMenuSeparator = true
			},
			new TextAction { //5
				Name = "Join Lines in One",
				Category = FormattingCategory,
				Description = "Join all lines of paragraph in one line.",
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.JoinParagraphSetIntoLineSet(s); }
			},
			new TextAction { //6
				Name = "Paragraph2",
				Category = FormattingCategory,
				IsMenuSeparator = true
			},
			new TextAction { //7
				Name = "Double Line Space",
				Category = FormattingCategory,
				MenuImage = Resources.DoubleLineSpaceImage,
				Description = "Inclease vertical space between lines.",
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.DoubleLineSpace(s); }
			},
			new TextAction { //8
				Name = "Join Paragraphs",
				Category = FormattingCategory,
				MenuImage = Resources.JoinParagraphsImage,
				Description = "Join several paragraphs into one.",
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.JoinParagraphSetIntoOneParagraph(s); }
			},
			//=== List////////////////////////////////////////////////////////////////////////////////
			new TextAction { //9
				Name = "Numbered Lines",
				Category = ListCategory,
				Description = "Make list of linens with numeric or alphabet labels.",
				MenuImage = Resources.ListLineImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.ListLines(s, op.ListMark, op.ListBullets); }
			},
			new TextAction { //10
				Name = "Bulleted Lines",
				Category = ListCategory,
				Description = "Make list of lines with bullets.",
				MenuImage = Resources.BulletsLineImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.ListLines(s, ListMark.Bullets, op.ListBullets); }
			},
			new TextAction { //11
				Name = "Multilevel Numbered Lines",
				Category = ListCategory,
				Description = "Make multilevel list of lines with numeric or alphabet marks.",
				MenuImage = Resources.MultiListLineImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MultiLineList(s, ListMark.NumbersAndPoint, op.ListBullets, (int)op.TabSize, !op.NoListLowLevel); }
			},
			new TextAction { //12
				Name = "Multilevel Bulleted Lines",
				Category = ListCategory,
				Description = "Make multilevel list of lines with bullets.",
				MenuImage = Resources.MultiBulletsLineImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MultiLineList(s, ListMark.Bullets, op.ListBullets, (int)op.TabSize, !op.NoListLowLevel); }
			},
			new TextAction { //13
				Name = "Clean Line Bullets and Numbers",
				Category = ListCategory,
				Description = "Delete all list numeration marks or bullet.",
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.DeleteLineMarks(s, op.ListBullets); }
			},
			new TextAction { //14
				Name = "Sort Lines",
				Category = ListCategory,
				Description = "Sorting lines in alphabet order.",
				MenuImage = Resources.SortLineImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.SortLines(s, true); }
			},
			new TextAction { //15
				Name = "List1",
				Category = ListCategory,
				IsMenuSeparator = true
			},
			new TextAction { //16
				Name = "Numbered Paragraphs",
				Category = ListCategory,
				Description = "Make list of paragraphs with numeric or alphabet labels.",
				MenuImage = Resources.ListPgesImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.ListParagraphs(s, op.ListMark, op.ListBullets, (int)op.TabSize); }
			},
			new TextAction { //17
				Name = "Bulleted Paragraphs",
				Category = ListCategory,
				Description = "Make list of paragraphs with bullets.",
				MenuImage = Resources.BulletsPgesImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.ListParagraphs(s, ListMark.Bullets, op.ListBullets, (int)op.TabSize); }
			},
			new TextAction { //18
				Name = "Multilevel Numbered Paragraphs",
				Category = ListCategory,
				Description = "Make multilevel list of paragraphs with numeric or alphabet marks.",
				MenuImage = Resources.MultiListPgesImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MultiParagraphList(s, ListMark.NumbersAndPoint, op.ListBullets, (int)op.TabSize, !op.NoListLowLevel); }
			},
			new TextAction { //19
				Name = "Multilevel Bulleted Paragraphs",
				Category = ListCategory,
				Description = "Make multilevel list of paragraphs with bullets.",
				MenuImage = Resources.MultiBulletsPgesImage,
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MultiParagraphList(s, ListMark.Bullets, op.ListBullets, (int)op.TabSize, !op.NoListLowLevel); }
			},
			new TextAction { //20
				Name = "Clean Paragraph Bullets and Numbers",
				Category = ListCategory,
				Description = "Delete all list numeration marks or bullet.",
				HotKeyAssigned = false,
				KeyModifiers = 0,
				Keys = Keys.None,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.DeleteParagraphMarks(s, op.ListBullets); }
			},

			//=== Table////////////////////////////////////////////////////////////////////////////////
			new TextAction { //21
				Name = "Any Columns",
				Category = TablingCategory,
				Description = "Format text like table unlimited column count.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D0,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, int.MaxValue); }
			},
			new TextAction { //22
				Name = "N Columns",
				Category = TablingCategory,
				Description = "Format text like table with column amount specified in Options.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D1,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, op.MaxColumns); }
			},
			new TextAction { //23
				Name = "Table1",
				Category = TablingCategory,
				IsMenuSeparator = true
			},
			new TextAction { //24
				Name = "2 Columns",
				Category = TablingCategory,
				Description = "Format text like table with 2 columns.",
				MenuImage = Resources.Table2Image,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D2,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, 2); }
			},
			new TextAction { //25
				Name = "3 Columns",
				Category = TablingCategory,
				Description = "Format text like table with 3 columns.",
				MenuImage = Resources.Table3Image,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D3,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, 3); }
			},
			new TextAction { //26
				Name = "4 Columns",
				Category = TablingCategory,
				Description = "Format text like table with 4 columns.",
				MenuImage = Resources.Table4Image,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D4,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, 4); }
			},
			new TextAction { //27
				Name = "5 Columns",
				Category = TablingCategory,
				Description = "Format text like table with 5 columns.",
				MenuImage = Resources.Table5Image,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.D5,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tablefy(s, op.TextType, 5); }
			},


			//=== Text ////////////////////////////////////////////////////////////////////////////////
			new TextAction { //28
				Name = "Alter Case",
				Category = CharacterCategory,
				Description = "Make uppercase letters lowercase and vice versa.",
				MenuImage = Resources.CaseImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Alt,
				Keys = Keys.Pause,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.AlterCase(s); }
			},
			new TextAction { //29
				Name = "Make Uppercase",
				Category = CharacterCategory,
				Description = "Replace text with uppercase equivalent.",
				MenuImage = Resources.UpperImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Shift,
				Keys = Keys.U,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = s.ToUpper(); }
			},
			new TextAction { //30
				Name = "Make Lowercase",
				Category = CharacterCategory,
				Description = "Replace text with lowercase equivalent.",
				MenuImage = Resources.LowerImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control,
				Keys = Keys.U,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = s.ToLower(); }
			},
			new TextAction { //31
				Name = "Characters1",
				Category = CharacterCategory,
				IsMenuSeparator = true
			},
			new TextAction { //32
				Name = "Cyrilic Keyboard Layout Change",
				Category = CharacterCategory,
				Description = "Change text as typed on different keyboard Layout.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Shift,
				Keys = Keys.Pause,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.ChangeKeyboardLayout(s); }
			},
			new TextAction { //33
				Name = "Cyrilic Transliterate",
				Category = CharacterCategory,
				Description = "Change text as typed on different keyboard Layout.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Alt,
				Keys = Keys.Scroll,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Transliterate(s); }
			},
			new TextAction { //34
				Name = "Cyrilic Back Transliterate",
				Category = CharacterCategory,
				Description = "Change text as typed on different keyboard Layout.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Shift | KeyModifiers.Alt,
				Keys = Keys.Scroll,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.BackTransliterate(s); }
			},
			new TextAction { //35
				Name = "Characters2",
				Category = CharacterCategory,
				IsMenuSeparator = true
			},
			new TextAction { //36
				Name = "Calculate Statistics...",
				Category = CharacterCategory,
				Description = "",
				NeedChange = false,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.I,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ op.Form.ShowTextInfoDialog(TextEngine.GetTextInfo(s, op.TextType, (int)op.TabSize)); }
			},

			//=== Whitespaces  ////////////////////////////////////////////////////////////////////////////////
			new TextAction { //37
				Name = "Tabify",
				Category = WhitespacesCategory,
				Description = "Keep indentions replacing SPACE sequencies by TAB characters.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.T,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Tabify(s, (int)op.TabSize); }
			},
			new TextAction { //38
				Name = "Untabify",
				Category = WhitespacesCategory,
				Description = "Replace any TAB characters with an appropriate number of SPACEs.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Shift | KeyModifiers.Alt,
				Keys = Keys.T,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Untabify(s, (int)op.TabSize); }
			},
			new TextAction { //39
				Name = "Whitespaces1",
				Category = WhitespacesCategory,
				IsMenuSeparator = true
			},
			new TextAction { //40
				Name = "Increase Indent",
				Category = WhitespacesCategory,
				Description = "Move text right by one indent position.",
				MenuImage = Resources.IncreaseIndentImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.Right,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.IncreaseIndent(s, op.IsTabUsed, (int)op.TabSize); }
			},
			new TextAction { //41
				Name = "Decrease Indent",
				Category = WhitespacesCategory,
				Description = "Move text left by one indent position.",
				MenuImage = Resources.DecreaseIndentImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.Left,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.DecreaseIndent(s, (int)op.TabSize); }
			},
			new TextAction { //42
				Name = "Move Right",
				Category = WhitespacesCategory,
				Description = "Move text right by one character position.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Shift | KeyModifiers.Alt,
				Keys = Keys.Right,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MoveRight(s); }
			},
			new TextAction { //43
				Name = "Move Left",
				Category = WhitespacesCategory,
				Description = "Move text left by one character position.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Shift | KeyModifiers.Alt,
				Keys = Keys.Left,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.MoveLeft(s, (int)op.TabSize); }
			},
			new TextAction { //44
				Name = "Whitespaces2",
				Category = WhitespacesCategory,
				IsMenuSeparator = true
			},
			new TextAction { //45
				Name = "Unalign",
				Category = WhitespacesCategory,
				Description = "Remove repeating and trailing white spaces, keeping indentions.",
				MenuImage = Resources.CompactImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.C,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Unalign(s, op.TextType); }
			},
			new TextAction { //46
				Name = "Trim Trailing Spaces",
				Category = WhitespacesCategory,
				Description = "Remove non-essential white spaces, keeping text appearance.",
				MenuImage = Resources.CleanImage,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.S,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.TrimTrailingSpaces(s); }
			},
			new TextAction { //47
				Name = "Clear All Formatting",
				Category = WhitespacesCategory,
				Description = "Remove all tabulation, indents, all bullets and list numeration.",
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ s = TextEngine.Untabify(s, (int)op.TabSize);
					// The steps pass their output along by reassigning the by-value parameter s,
					// which does not affect the caller's string. Untabify runs first, with
					// op.TabSize, so Unalign receives text whose tabs have already been replaced.
					s = TextEngine.Unalign(s, op.TextType);
					// Line marks are deleted with the same op.ListBullets that the list entries
					// use, after the whitespace has been collapsed.
					s = TextEngine.DeleteLineMarks(s, op.ListBullets);
					// Only this last step writes t, so changing the order of the chain changes
					// what each step sees. Trimming last means it acts on the output of all three
					// earlier steps.
					t = TextEngine.TrimTrailingSpaces(s);
				}
			},

			//=== Programming  //////////////////////////////////////////////////////////////////////////////
			new TextAction { //48
				Name = "Comment",
				Category = ProgrammingCategory,
				Description = "",
				MenuImage = Resources.CommentImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Comment(s, op.TextType, op.IsTabUsed, (int)op.TabSize); }
			},
			new TextAction { //49
				Name = "Uncomment",
				Category = ProgrammingCategory,
				Description = "",
				MenuImage = Resources.UncommentImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.Uncomment(s, op.TextType); }
			},
			new TextAction { //50
				Name = "Programming1",
				Category = ProgrammingCategory,
				IsMenuSeparator = true
			},
			new TextAction { //51
				Name = "Align Comments",
				Category = ProgrammingCategory,
				Description = "",
				MenuImage = Resources.AlignCommentImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.AddCommentArea(s, op.TextType, (int)op.TabSize); }
			},
			new TextAction { //52
				Name = "Cut Comments",
				Category = ProgrammingCategory,
				Description = "",
				NeedCopy = true,
				MenuImage = Resources.CutImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ c = TextEngine.CopyCommentArea(s, op.TextType);
					// Both calls read the unchanged s. So c receives the comment area of the
					// input, and t receives the input with that area removed; swapping the two
					// lines would not change either value.
					t = TextEngine.DeleteCommentArea(s, op.TextType);
				}
			},
			new TextAction { //53
				Name = "Copy Comments",
				Category = ProgrammingCategory,
				Description = "",
				NeedCopy = true,
				MenuImage = Resources.CopyImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = s;
					// t is set to the input unchanged, so the text result is the same as before.
					// Only c carries new content, which is the comment area copied from s.
					c = TextEngine.CopyCommentArea(s, op.TextType);
				}
			},
			new TextAction { //54
				Name = "Paste Comments",
				Category = ProgrammingCategory,
				Description = "",
				NeedPaste = true,
				MenuImage = Resources.PasteImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.PasteCommentArea(s, p, op.TextType, (int)op.TabSize); }
			},
			new TextAction { //55
				Name = "Delete Comments",
				Category = ProgrammingCategory,
				Description = "",
				MenuImage = Resources.DeleteImage,
				TextChanger = delegate (string s, string p, ref string t, ref string c, TextAction a, Options op)
				{ t = TextEngine.DeleteCommentArea(s, op.TextType); }
			},


			//=== Window control ////////////////////////////////////////////////////////////////////////////////
			new Action { //56
				Name = "Move Active Window",
				Category = WindowsCategory,
				IsMenuItem = false,
				Description = "Start moving active window without mouse touching.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Windows,
				Keys = Keys.PageUp,
				ActionProc = delegate (Action a, Options op)
				{ WindowsEx.StartWindowMove(); }
			},
			new Action { //57
				Name = "Resize Active Window",
				Category = WindowsCategory,
				IsMenuItem = false,
				Description = "Start resizing active window without mouse touching.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Windows,
				Keys = Keys.PageDown,
				ActionProc = delegate (Action a, Options op)
				{ WindowsEx.StartWindowResize(); }
			},
			new Action { //58
				Name = "Maximize Active Window",
				Category = WindowsCategory,
				IsMenuItem = false,
				Description = "Maximize active window, if it restored.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Windows,
				Keys = Keys.Up,
				ActionProc = delegate (Action a, Options op)
				{ WindowsEx.MaximizeWindow(); }
			},
			new Action { //59
				Name = "Restore/Minimize Active Window",
				Category = WindowsCategory,
				IsMenuItem = false,
				Description = "Restore active window, if it miximized and minimize active window if it restored.",
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Windows,
				Keys = Keys.Down,
				ActionProc = delegate (Action a, Options op)
				{ WindowsEx.RestoreOrMinimizeWindow(); }
			},

			//=== Application  ////////////////////////////////////////////////////////////////////////////
			new Action { //60
				Name = "Exit TextLab Application",
				Category = ApplicationCategory,
				IsMenuItem = false,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.F4,
				ActionProc = delegate (Action a, Options op) { Application.Exit(); }
			},
			new Action { //61
				Name = "TextLab Options...",
				Category = ApplicationCategory,
				MenuImage = Resources.OptionsImage,
				ActionProc = delegate (Action action, Options option) { option.Form.ShowOptionDialog(); }
			},
			new Action { //62
				Name = "Show Popup menu",
				Category = ApplicationCategory,
				IsMenuItem = false,
				HotKeyAssigned = true,
				KeyModifiers = KeyModifiers.Control | KeyModifiers.Alt,
				Keys = Keys.Oemtilde,
				ActionProc = delegate (Action action, Options option) { option.Form.ShowPopupMenu(); }
			},
			new Action { //63
				Name = RepeateActionName,
				Category = ApplicationCategory,
				IsMenuItem = false,
				MenuImage = Resources.RepeatActionImage,
				ActionProc = delegate (Action action, Options option) { option.Form.ExecuteLastExecutedAction(); }
			},
		};
		/// <summary>
		/// Returns a new array with the same length and order as all, holding whatever each entry's
		/// Clone returns. Index n in the result is the entry marked //n above. Each call builds a
		/// new array, so replacing an element of one copy does not affect all or any other copy.
		/// </summary>
		public static Action[] Clone()
		{
			// Sized to all.Length, so index i in the copy always matches index i in all.
			Action[] copy = new Action[all.Length];
			// No entry is skipped, separators included, so the menu layout built from a copy keeps
			// its separators in place.
			for (int i = 0; i < all.Length; i++)
				copy[i] = all[i].Clone();
			// Only this new array leaves the class; the private all itself is never returned.
			return copy;
		}
	}
}
