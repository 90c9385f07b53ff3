/*
 * Runs the built TextLabCmd.exe once per call, feeding text on stdin and comparing stdout with
 * exact strings, with one test per group of actions. No state is shared between tests because each
 * call starts a new process. RunCmd appends a UTF-8 code page switch and throws if anything
 * reaches stderr, so each RunCmd assertion also checks that the action wrote no error. The
 * expected strings use "\n" line breaks and fix spacing to the character.
 */
using Xunit;
using static Dravirix.TextLab.Tests.ProgramRunner;

namespace Dravirix.TextLab.Tests
{
    /// <summary>Jobs C1-C10: the built TextLabCmd.exe on stdin.</summary>
    public class CmdTests
    {
        [Fact]
        public void C1_HelpSwitchesPrintUsage()
        {
            // All three help spellings must print the same usage banner; stdin is empty because
            // help does not read the input.
            foreach (var help in new[] { "-help", "-?", "/?" })
                Assert.Contains("TextLabCmd.exe <options>", RunCmd("", help));
        }

        [Fact]
        public void C2_ErrorsGoWhereTheUsageSays()
        {
            string error;
            // Run is used here instead of RunCmd because RunCmd would throw on stderr output; with
            // no -action, both the message and the usage go to stdout.
            string output = Run("TextLabCmd.exe", "text", out error);
            Assert.Contains("Action Name is not specified.", output);
            Assert.Contains("TextLabCmd.exe <options>", output);

            // An unknown action writes nothing to stdout and puts its message on stderr.
            output = Run("TextLabCmd.exe", "text", out error, "-action:NoSuchAction");
            Assert.Equal("", output);
            Assert.Contains("Unknown action NoSuchAction", error);

            // A non-numeric -textwidth leaves stdout empty, and stderr carries the FormatException
            // type name from the failed parse.
            output = Run("TextLabCmd.exe", "text", out error, "-action:AlignLeft", "-textwidth:wide");
            Assert.Equal("", output);
            Assert.Contains("FormatException", error);
        }

        [Fact]
        public void C3_Paragraphs()
        {
            // With width 10, "one two" is 7 characters and adding " three" would make 13, so the
            // line breaks there.
            Assert.Equal("one two\nthree four\nfive six", RunCmd("one two three four five six", "-action:AlignLeft", "-textwidth:10"));
            // With width 6, "ab" gets 4 leading spaces and "cdef" gets 2, and no spaces are added
            // on the right.
            Assert.Equal("    ab\n  cdef", RunCmd("ab\ncdef", "-action:AlignRight", "-textwidth:6"));
            // With width 8, "ab" has 6 spare columns and gets 3 of them on the left; "cdef" has 4
            // spare and gets 2, and no trailing padding is added.
            Assert.Equal("   ab\n  cdef", RunCmd("ab\ncdef", "-action:AlignCenter", "-textwidth:8"));
            // With width 20, "one two three four" is 18 characters, so the 2 extra spaces go to
            // the first two gaps from the left; the last line of each paragraph and the
            // single-line "alpha beta" are left unpadded.
            Assert.Equal("one  two  three four\nfive six seven eight\nnine ten\n\nalpha beta",
                RunCmd("one two three four five six seven eight nine ten\n\nalpha beta", "-action:Justify", "-textwidth:20"));
            // -keepleft lets each paragraph keep its own left border.
            Assert.Equal("  a b\n\nc d", RunCmd("  a b\n\nc d", "-action:AlignLeft", "-keepleft"));
            // Without -keepleft, the second paragraph takes the first paragraph's two-space left
            // border.
            Assert.Equal("  a b\n\n  c d", RunCmd("  a b\n\nc d", "-action:AlignLeft"));
            // A first word wider than the text goes on the first line.
            Assert.Equal("  abcdefghijkl\n  mn", RunCmd("  abcdefghijkl mn", "-action:AlignLeft", "-textwidth:10"));
        }

        [Fact]
        public void C4_JoiningAndSpacing()
        {
            // JoinLinesInOne joins the lines inside each paragraph with one space and keeps the
            // blank line between paragraphs, while JoinParagraphs only drops the blank lines.
            Assert.Equal("a b\n\nc d", RunCmd("a\nb\n\nc\nd", "-action:JoinLinesInOne"));
            Assert.Equal("a\nb\nc\nd", RunCmd("a\nb\n\nc\nd", "-action:JoinParagraphs"));
            Assert.Equal("a\n\nb", RunCmd("a\nb", "-action:DoubleLineSpace"));
            // A line holding only spaces comes back unchanged, trailing newline included.
            Assert.Equal("  \n", RunCmd("  \n", "-action:DoubleLineSpace"));
        }

        [Fact]
        public void C5_Lists()
        {
            // The -listmark codes 1 to 12 map in order to these first marks, so the array index is
            // code - 1.
            string[] firstMarks = { "1.", "1)", "I.", "i.", "A.", "A)", "a.", "a)", "А.", "А)", "а.", "а)" };
            for (int code = 1; code <= 12; code++)
                Assert.Equal(firstMarks[code - 1] + " x", RunCmd("x", "-action:NumberedLines", "-listmark:" + code));

            // The first entry of -bullets marks top-level lines.
            Assert.Equal("+ a\n+ b", RunCmd("a\nb", "-action:BulletedLines", "-bullets:+,-"));
            // A four-space indent makes a nested level, numbered 1.1. under its parent while
            // keeping the indent; the next top-level line continues with 2.
            Assert.Equal("1. a\n    1.1. b\n2. c", RunCmd("a\n    b\nc", "-action:MultiNumberedLines"));
            // With -nlistBtm, the indented line gets no mark, and the top level still counts 1 and
            // 2.
            Assert.Equal("1. a\n    b\n2. c", RunCmd("a\n    b\nc", "-action:MultiNumberedLines", "-nlistBtm"));
            Assert.Equal("+ a\n    - b", RunCmd("a\n    b", "-action:MultiBulletedLines", "-bullets:+,-"));
            // Both a number mark and a listed bullet are removed together with the space after
            // them.
            Assert.Equal("a\nb", RunCmd("1. a\n+ b", "-action:CleanLineBullets", "-bullets:+"));
            // The trailing newline of the input survives the sort.
            Assert.Equal("apple\nbanana\ncherry\n", RunCmd("cherry\napple\nbanana\n", "-action:SortLines"));
            // In paragraph mode, only a paragraph's first line gets the mark, its continuation
            // line is indented by four spaces, and the blank separator stays.
            Assert.Equal("I. a\n    b\n\nII. c", RunCmd("a\nb\n\nc", "-action:NumberedPgs", "-listmark:3"));
            Assert.Equal("* a\n\n* c", RunCmd("a\n\nc", "-action:BulletedPgs", "-bullets:*"));
            Assert.Equal("1. a\n\n    1.1. b", RunCmd("a\n\n    b", "-action:MultiNumberedPgs"));
            Assert.Equal("* a\n\n    - b", RunCmd("a\n\n    b", "-action:MultiBulletedPgs", "-bullets:*,-"));
            // Number marks are removed even though no -bullets switch is given.
            Assert.Equal("a\n\nc", RunCmd("1. a\n\n2. c", "-action:CleanPgsBullets"));
        }

        [Fact]
        public void C6_Columns()
        {
            // The first column is as wide as "ccc", so "a" is padded to 3 characters plus one
            // separating space, and the second column pads "d" to the width of "bb"; the last
            // column is not padded.
            Assert.Equal("a   bb c d\nccc d  e", RunCmd("a bb c d\nccc d e", "-action:Columns"));
            // With -columns:2, only the first column is aligned, and the rest of each line keeps
            // single spaces.
            Assert.Equal("a   bb c d\nccc d e", RunCmd("a bb c d\nccc d e", "-action:Columns", "-columns:2"));
            // With -texttype:2, the first column is padded to the 6 characters of "longer", and
            // the quoted "a // b" stays one piece instead of being read as a comment.
            Assert.Equal("x      = 1 // one\nlonger = \"a // b\" // two",
                RunCmd("x = 1 // one\nlonger = \"a // b\" // two", "-action:Columns", "-texttype:2"));
        }

        [Fact]
        public void C7_Case()
        {
            Assert.Equal("hELLO wORLD", RunCmd("Hello World", "-action:AlterCase"));
            Assert.Equal("HELLO", RunCmd("Hello", "-action:UpperCase"));
            Assert.Equal("hello", RunCmd("Hello", "-action:Lowercase"));
        }

        [Fact]
        public void C8_Cyrillic()
        {
            // Each Latin key is retyped as the Russian letter on the same key of the standard
            // layouts.
            Assert.Equal("привет", RunCmd("ghbdtn", "-action:CorrectKbLayout"));
            Assert.Equal("Schuka", RunCmd("Щука", "-action:Translit"));
            Assert.Equal("Щука", RunCmd("Schuka", "-action:BackTranslit"));
        }

        [Fact]
        public void C9_WhiteSpace()
        {
            // By default, eight leading spaces become two tabs, which implies a tab size of 4, and
            // two spaces short of a tab stop stay as spaces.
            Assert.Equal("\t\tx\n  y", RunCmd("        x\n  y", "-action:Tabify"));
            Assert.Equal("      x", RunCmd("\tx", "-action:Untabify", "-tabsize:6"));
            Assert.Equal("\tx", RunCmd("x", "-action:IncIndent"));
            // With -usetab- the indent is made of spaces, and its width follows -tabsize.
            Assert.Equal("  x", RunCmd("x", "-action:IncIndent", "-usetab-", "-tabsize:2"));
            // Four spaces, one default tab width, are removed by one decrease.
            Assert.Equal("x", RunCmd("    x", "-action:DecIndent"));
            Assert.Equal(" x", RunCmd("x", "-action:MoveRight"));
            Assert.Equal(" x", RunCmd("  x", "-action:MoveLeft"));
            // Unalign keeps the leading indent, collapses inner runs of spaces to one and drops
            // trailing spaces.
            Assert.Equal("  a b", RunCmd("  a    b   ", "-action:Unalign"));
            Assert.Equal("a\nb", RunCmd("a  \nb\t", "-action:TrimTrailSpaces"));
        }

        [Fact]
        public void C10_Comments()
        {
            // For -texttype:3, the "#" mark goes in column 0 before any indent, with no space
            // after it.
            Assert.Equal("#a\n#  b", RunCmd("a\n  b", "-action:Comment", "-texttype:3"));
            // Uncomment removes only the "#", so the spaces before and after it remain: "  # b"
            // becomes "   b".
            Assert.Equal(" a\n   b", RunCmd("# a\n  # b", "-action:Uncomment", "-texttype:3"));
            // Comments line up one space after the longest code, "yy = 22;" with 8 characters, and
            // a line without a comment gets a bare "--" at that column.
            Assert.Equal("x = 1;   --\nyy = 22; -- d", RunCmd("x = 1;\nyy = 22; -- d", "-action:AlignComments", "-texttype:5"));
            // Deleting the trailing comment also drops the space before it, and the comment-only
            // line becomes empty while its line break stays.
            Assert.Equal("int a;\n", RunCmd("int a; // c\n// only", "-action:DeleteComments", "-texttype:2"));
            // Only the text after the "'" mark is kept, including its leading space.
            Assert.Equal(" c", RunCmd("Dim a ' c", "-action:OnlyComments", "-texttype:4"));
        }
    }
}
