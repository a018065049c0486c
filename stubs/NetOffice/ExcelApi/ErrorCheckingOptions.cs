// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the error-checking options the add-in saves, turns off and restores.
namespace NetOffice.ExcelApi
{
    public class ErrorCheckingOptions : COMObject
    {
        public bool EvaluateToError { get; set; } = true;
        public bool InconsistentFormula { get; set; } = true;
        public bool InconsistentTableFormula { get; set; } = true;
        public bool ListDataValidation { get; set; } = true;
        public bool NumberAsText { get; set; } = true;
        public bool OmittedCells { get; set; } = true;
        public bool TextDate { get; set; } = true;
        public bool UnlockedFormulaCells { get; set; } = true;
    }
}
