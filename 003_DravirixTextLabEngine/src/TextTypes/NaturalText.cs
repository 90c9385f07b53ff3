/*
 * Represents plain prose with no syntax: the string border is char.MinValue, the null character,
 * and every string member returns null, so any code reading them has to handle null. The private
 * constructor keeps Instance the only object.
 */
namespace Dravirix.TextLab.Engine.TextTypes
{
    public class NaturalText : TextType
    {
        public static TextType Instance { get { return instance; } }
        static readonly TextType instance = new NaturalText();
        private NaturalText()
        {

        }

        public override char StringLiteralBourderMark
        {
            get { return char.MinValue; }
        }


        public override string SpaceCharLiteral
        {
            get { return null; }
        }

        public override string QuotationCharLiteral
        {
            get { return null; }
        }


        public override string EndLineCommentMark
        {
            get { return null; }
        }


        public override string QuotationEscapeString
        {
            get { return null; }
        }
    }
}
