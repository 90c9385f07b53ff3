/*
 * Holds line, word, character and non-space character counts set by a caller, plus AlignSpaces,
 * UselessSpaces and TabSavedSpaces counts, and derives everything else from them on each read.
 * Spaces is Chars minus NonspaceChars. Each fraction divides by Chars, and each average divides by
 * Lines or Words; every one returns 0 when its divisor is 0. The string properties format these
 * values for display: counts get a percentage and averages get three decimals, both in the current
 * culture's number format.
 */
using System;

namespace Dravirix.TextLab.Engine
{
    public class TextStatistics
    {
        /// <summary>行数</summary>
        public int Lines
        {
            get;
            set;
        }

        public int Words
        {
            get;
            set;
        }

        public int Chars
        {
            get;
            set;
        }

        public int NonspaceChars
        {
            get;
            set;
        }

        /// <summary>
        /// Computed on each read, not stored: Chars 120 and NonspaceChars 90 give 30.
        /// </summary>
        public int Spaces
        {
            get
            {
                return Chars - NonspaceChars;
            }
        }

        /// <summary>整列スペース        </summary>
        public int AlignSpaces
        {
            get;
            set;
        }

        /// <summary>無駄スペース</summary>
        public int UselessSpaces
        {
            get;
            set;
        }

        ///<summary>タブ文字削減スペース</summary>
        public int TabSavedSpaces
        {
            get;
            set;
        }

        public double NonspaceCharsFraction
        {
            get
            {
                // Without this guard, 0.0 / 0.0 would yield NaN for an empty text, so every
                // fraction returns 0 instead.
                if (Chars == 0) return 0;
                // Converting both operands to double keeps the division from truncating: 90 of 120
                // gives 0.75, not 0.
                return Convert.ToDouble(NonspaceChars) / Convert.ToDouble(Chars);
            }
        }

        public double SpacesFraction
        {
            get
            {
                if (Chars == 0) return 0;
                return Convert.ToDouble(Spaces) / Convert.ToDouble(Chars);
            }
        }

        public double UselessSpacesFraction
        {
            get
            {
                if (Chars == 0) return 0;
                return Convert.ToDouble(UselessSpaces) / Convert.ToDouble(Chars);
            }
        }

        public double AlignSpacesFraction
        {
            get
            {
                if (Chars == 0) return 0;
                return Convert.ToDouble(AlignSpaces) / Convert.ToDouble(Chars);
            }
        }

        public double TabSavedSpacesFraction
        {
            get
            {
                if (Chars == 0) return 0;
                return Convert.ToDouble(TabSavedSpaces) / Convert.ToDouble(Chars);
            }
        }

        public double AvrCharInLine
        {
            get
            {
                // Chars here includes spaces, and with no lines the average is 0 rather than
                // infinity or NaN.
                if (Lines == 0) return 0;
                return Convert.ToDouble(Chars) / Convert.ToDouble(Lines);
            }
        }

        public double AvrWordInLine
        {
            get
            {
                if (Lines == 0) return 0;
                return Convert.ToDouble(Words) / Convert.ToDouble(Lines);
            }
        }

        public double AvrCharInWord
        {
            get
            {
                // Divides NonspaceChars, not Chars, so the spaces between words do not add to word
                // length: 90 non-space chars over 15 words gives 6.
                if (Words == 0) return 0;
                return Convert.ToDouble(NonspaceChars) / Convert.ToDouble(Words);
            }
        }

        // ===============================================================================

        public string NonspaceCharsF
        {
            get
            {
                // A zero count prints a bare 0 with no percentage.
                if (NonspaceChars == 0) return "0";

                // The fraction is scaled to a percentage with three decimals: 90 of 120 prints 90
                // (75.000%).
                return string.Format("{0} ({1:F3}%)", NonspaceChars, 100 * NonspaceCharsFraction);
            }
        }

        public string SpacesF
        {
            get
            {
                if (Spaces == 0) return "0";

                return string.Format("{0} ({1:F3}%)", Spaces, 100 * SpacesFraction);
            }
        }

        public string UselessSpacesF
        {
            get
            {
                if (UselessSpaces == 0) return "0";

                // The percentage is of all Chars, not of Spaces: 6 useless spaces out of 120 chars
                // prints 6 (5.000%).
                return string.Format("{0} ({1:F3}%)", UselessSpaces, 100 * UselessSpacesFraction);
            }
        }

        public string AlignSpacesF
        {
            get
            {
                if (AlignSpaces == 0) return "0";

                return string.Format("{0} ({1:F3}%)", AlignSpaces, 100 * AlignSpacesFraction);
            }
        }

        public string TabSavedSpacesF
        {
            get
            {
                if (TabSavedSpaces == 0) return "0";

                return string.Format("{0} ({1:F3}%)", TabSavedSpaces, 100 * TabSavedSpacesFraction);
            }
        }

        public string AvrCharInLineF
        {
            get
            {
                // Three decimals; 30 prints "30.000".
                return string.Format("{0:F3}", AvrCharInLine);
            }
        }

        public string AvrWordInLineF
        {
            get
            {
                return string.Format("{0:F3}", AvrWordInLine);
            }
        }

        public string AvrCharInWordF
        {
            get
            {
                // Uses the non-space average per word, so 90 over 15 words prints 6.000.
                return string.Format("{0:F3}", AvrCharInWord);
            }
        }
    }
}
