// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the spelling options the add-in saves, turns off and restores.
namespace NetOffice.ExcelApi
{
    public class SpellingOptions : COMObject
    {
        public bool IgnoreCaps { get; set; } = true;
        public bool IgnoreFileNames { get; set; } = true;
        public bool IgnoreMixedDigits { get; set; } = true;
        public bool SuggestMainOnly { get; set; }
    }
}
