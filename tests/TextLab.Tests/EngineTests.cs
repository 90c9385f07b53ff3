/*
 * Calls the engine's static methods directly, in-process, to pin down the rules behind the command
 * jobs: list mark sequences, mark recognition, header and footer splitting, literal-aware
 * unaligning, text statistics and justification. Marks reduces a generated list to its marks
 * alone, so the list tests compare only the marks.
 */
using System;
using System.Linq;
using Dravirix.TextLab.Engine;
using Dravirix.TextLab.Engine.TextTypes;
using Xunit;

namespace Dravirix.TextLab.Tests
{
    /// <summary>The engine rules that the TextLabCmd jobs rest on.</summary>
    public class EngineTests
    {
        /// <summary>
        /// Builds count lines of "x", lists them with the given style and bullet "*", and joins the
        /// first word of each line with spaces.
        /// </summary>
        static string Marks(ListMark mark, int count)
        {
            string text = string.Join("\n", Enumerable.Repeat("x", count));
            return string.Join(" ", TextEngine.ListLines(text, mark, "*").Split('\n').Select(line => line.Split(' ')[0]));
        }

        [Fact]
        public void ListMarksCountRomanAndStopAtTheLastLetter()
        {
            Assert.Equal("I. II. III. IV. V. VI. VII. VIII. IX. X. XI. XII. XIII. XIV.", Marks(ListMark.CapitalLatinNumbers, 14));
            // 90 in lowercase Roman numerals is xc.
            Assert.Equal("xc.", Marks(ListMark.LatinNumbers, 90).Split(' ').Last());
            // 2444 is MM + CD + XL + IV.
            Assert.Equal("MMCDXLIV.", Marks(ListMark.CapitalLatinNumbers, 2444).Split(' ').Last());
            // Marks 25 to 28 are y, z, z, z: after the 26th letter, the last letter repeats.
            Assert.Equal("y) z) z) z)", string.Join(" ", Marks(ListMark.LetterAndBracket, 28).Split(' ').Skip(24)));
            // The 32nd and 33rd Cyrillic marks are both Я, so the sequence runs out before 33 and
            // repeats its last letter.
            Assert.Equal("Я. Я.", string.Join(" ", Marks(ListMark.CapitalCyrilicLetterAndPoint, 33).Split(' ').Skip(31)));
            Assert.Equal("* *", Marks(ListMark.Bullets, 2));
        }

        [Fact]
        public void ListMarksAreRecognisedBeforeRenumbering()
        {
            // A word of Roman-numeral letters counts as a mark, other words do not.
            Assert.Equal("1. x\n2. y\n3. Max. z", TextEngine.ListLines("iv. x\nDim. y\nMax. z", ListMark.NumbersAndPoint, "*"));
            // "1.2." and "b)" count as marks and are removed, while "1.2" without a final point
            // stays as text.
            Assert.Equal("x\ny\n1.2 z", TextEngine.DeleteLineMarks("1.2. x\nb) y\n1.2 z", "*"));
        }

        [Fact]
        public void HeaderAndFooterAreSplitOffAndRejoined()
        {
            string header, footer;
            // The leading blank lines "\n \n" give the header "\n ", and the trailing "\n\n" gives
            // the footer "\n"; joining puts back the exact original around the changed body.
            string body = TextEngine.SplitHeaderAndFooter("\n \na\n\nb\n\n", out header, out footer);
            Assert.Equal("a\n\nb", body);
            Assert.Equal("\n ", header);
            Assert.Equal("\n", footer);
            Assert.Equal("\n \nA\n\nB\n\n", TextEngine.JoinHeaderAndFooter(body.ToUpper(), header, footer));

            // A text with no blank lines at either edge yields null for both header and footer.
            body = TextEngine.SplitHeaderAndFooter("a", out header, out footer);
            Assert.Null(header);
            Assert.Null(footer);
            // With an empty body, the result here is just "\n", and the footer "x" does not
            // appear.
            Assert.Equal("\n", TextEngine.JoinHeaderAndFooter("", "\n", "x"));
            // The empty first and last lines are kept, and only "x" is padded to width 3.
            Assert.Equal("\n  x\n", TextEngine.AlignLineSetRight("\nx\n", 3));
        }

        [Fact]
        public void CommentMarkInsideAStringLiteralIsText()
        {
            // Spaces inside the string literal and after the comment mark are kept, and only the
            // code between them is collapsed.
            Assert.Equal("s = \"a  //  b\" // c  d", TextEngine.Unalign("s   =  \"a  //  b\"   // c  d", CLikeText.Instance));
            Assert.Equal("s = 'a -- b' -- c", TextEngine.Unalign("s  =  'a -- b'  -- c", Sql.Instance));
            // A character literal holding a space counts as a literal too, so its space survives.
            Assert.Equal("c = ' ' // x", TextEngine.Unalign("c  =  ' '  // x", CLikeText.Instance));
            Assert.Equal("f(' ') x", TextEngine.Unalign("f(' ')   x", CLikeText.Instance));
            // The escaped quote does not end the string, so "// r" stays literal text.
            Assert.Equal("s = \"q\\\" // r\"", TextEngine.Unalign("s  = \"q\\\" // r\"", CLikeText.Instance));
        }

        [Fact]
        public void StatisticsCountTheSelectionAndFormatItsShares()
        {
            // Tab size 4: "ab cd\n" (6) plus "    ef  " (8) is 14 characters, 6 are not spaces,
            // the 2 trailing spaces are useless, and four leading spaces as one tab save 3.
            TextStatistics info = TextEngine.GetTextInfo("ab cd\n    ef  ", NaturalText.Instance, 4);
            Assert.Equal(new[] { 2, 3, 14, 6, 2 }, new[] { info.Lines, info.Words, info.Chars, info.NonspaceChars, info.UselessSpaces });
            Assert.Equal(3, info.TabSavedSpaces);
            // Shares are shown as the count followed by a percentage with three decimals, here
            // 6/14.
            Assert.Equal(string.Format("6 ({0:F3}%)", 600.0 / 14), info.NonspaceCharsF);
            // The average is 14 characters over 2 lines, which is 7.
            Assert.Equal(7.0.ToString("F3"), info.AvrCharInLineF);
            // An empty statistics object formats its spaces share as plain "0".
            Assert.Equal("0", new TextStatistics().SpacesF);
        }

        [Fact]
        public void JustifyPadsGapsFromTheLeftAndLeavesTheLastLine()
        {
            // "aa bb cc" is 8 characters for width 10, so one extra space goes to each of the two
            // gaps from the left, and the last line stays as it is.
            Assert.Equal("aa  bb  cc\ndd", TextEngine.JustifyOneParagraph("aa bb cc dd", 0, 10));
            // The width excludes the indent: "a b c" (5) is padded to 6 as "a  b c", and then the
            // 2-space indent is added.
            Assert.Equal("  a  b c\n  d", TextEngine.JustifyOneParagraph("a b c d", 2, 6));
            // "abcdefgh x" would be 10 characters for width 9, so x moves to the next line, and a
            // one-word line gets no padding.
            Assert.Equal("abcdefgh\nx", TextEngine.JustifyOneParagraph("abcdefgh x", 0, 9));
            Assert.Throws<ArgumentOutOfRangeException>(() => TextEngine.JustifyParagraphSet("a", true, 0, 4));
        }
    }
}
