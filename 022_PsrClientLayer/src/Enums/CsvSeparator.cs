/*
 * Separator choices for CSV: space, tab, semicolon, comma or custom.
 */
namespace PsrClientLayer.Enums
{
    public enum CsvSeparator
    {
        SeparatorSpace,
        SeparatorTabStop,
        SeparatorSemicolon,
        SeparatorComma,
        SeparatorCustom
    }
}
