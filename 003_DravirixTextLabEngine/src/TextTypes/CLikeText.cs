/*
 * Supplies C-style syntax through its single Instance: double quotes bound strings, the space char
 * literal is ' ', the quote char literal is '"', // begins a line comment, and the escaped quote
 * is \". The private constructor keeps Instance the only object.
 */
namespace Dravirix.TextLab.Engine.TextTypes
{
    public class CLikeText : TextType
    {
        public static TextType Instance { get { return instance; } }
        readonly static TextType instance = new CLikeText();
        private CLikeText()
        {

        }

        public override char StringLiteralBourderMark
        {
            get { return '"'; }
        }

        public override string SpaceCharLiteral
        {
            get { return "\' \'"; }
        }

        public override string QuotationCharLiteral
        {
            get { return "\'\"\'"; }
        }


        public override string EndLineCommentMark
        {
            get { return @"//"; }
        }


        public override string QuotationEscapeString
        {
            get { return @"\""" ; }
        }
    }
}
