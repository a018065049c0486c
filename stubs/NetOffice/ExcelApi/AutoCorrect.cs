// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the AutoCorrect options the add-in saves, turns off and restores.
namespace NetOffice.ExcelApi
{
    public class AutoCorrect : COMObject
    {
        public bool AutoExpandListRange { get; set; } = true;
        public bool AutoFillFormulasInLists { get; set; } = true;
        public bool CapitalizeNamesOfDays { get; set; } = true;
        public bool CorrectCapsLock { get; set; } = true;
        public bool CorrectSentenceCap { get; set; } = true;
        public bool DisplayAutoCorrectOptions { get; set; } = true;
        public bool ReplaceText { get; set; } = true;
        public bool TwoInitialCapitals { get; set; } = true;
    }
}
