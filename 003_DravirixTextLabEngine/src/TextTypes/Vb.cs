/*
 * Supplies Visual Basic syntax through its single Instance: double quotes bound strings and '
 * begins a line comment. Char literals carry the c suffix: " "c for a space and "\""c for a quote.
 * The escaped quote is \".
 */
namespace Dravirix.TextLab.Engine.TextTypes
{
    public class Vb : TextType
    {
        public static TextType Instance { get { return instance; } }
        readonly static TextType instance = new Vb();
        private Vb()
        {

        }

        public override char StringLiteralBourderMark
        {
            get { return '\"'; }
        }

        public override string SpaceCharLiteral
        {
            get { return "\" \"c"; }
        }

        public override string QuotationCharLiteral
        {
            get { return @"""\""""c"; }
        }

        public override string EndLineCommentMark
        {
            get { return @"'"; }
        }

        public override string QuotationEscapeString
        {
            get { return @"\"""; }
        }
    }
}
