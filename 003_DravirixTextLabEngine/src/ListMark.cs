namespace Dravirix.TextLab.Engine
{
    /// <summary>
    /// Explicit int base; member order sets the numeric values, so inserting or reordering members
    /// changes stored or compared numbers.
    /// </summary>
    public enum ListMark : int
    {
        NumbersAndPoint, /// 数字+小数点
        NumbersAndBracket, /// 数字+()
        CapitalLatinNumbers,   /// 大文字ローマ数字
        LatinNumbers,   /// 小文字ローマ数字
        CapitalLetterAndPoint, /// 大文字英+小数点
        CapitalLetterAndBracket, /// 大文字英+()
        LetterAndPoint, /// 小文字英+小数点
        LetterAndBracket, /// 小文字英+()
        CapitalCyrilicLetterAndPoint,    /// 大文字キリル文字+小数点
        CapitalCyrilicLetterAndBracket,     /// 大文字キリル文字+()
        CyrilicLetterAndPoint,    /// 小文字キリル文字+小数点
        CyrilicLetterAndBracket,     /// 小文字キリル文字+()
        Bullets, /// 黒丸
    }
}
