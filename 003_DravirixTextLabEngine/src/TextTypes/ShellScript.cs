/*
 * Supplies shell syntax through its single Instance: single quotes bound strings, # begins a line
 * comment, and the escaped quote is \". There are no space or quote char literals, so those two
 * members return null and readers have to handle that.
 */
namespace Dravirix.TextLab.Engine.TextTypes
{
    public class ShellScript : TextType
    {
        public static TextType Instance { get { return instance; } }
        readonly static TextType instance = new ShellScript();
        private ShellScript()
        {

        }

        public override char StringLiteralBourderMark
        {
            get { return '\''; }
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
            get { return @"#"; }
        }


        public override string QuotationEscapeString
        {
            get { return @"\""" ; }
        }
    }
}
