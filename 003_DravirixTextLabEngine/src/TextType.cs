/*
 * Describes a language's string, char-literal and line-comment syntax as abstract members; each
 * subclass supplies fixed values through one shared instance.
 */
namespace Dravirix.TextLab.Engine
{
    public abstract class TextType
    {
        //文字列リテラル枠
        public abstract char StringLiteralBourderMark { get; }

        public abstract string SpaceCharLiteral { get; }

        public abstract string QuotationCharLiteral { get; }

        public abstract string EndLineCommentMark { get; }

        public abstract string QuotationEscapeString { get; }


    }
}
