using NetOffice.ExcelApi.Enums;

namespace SeldeRia.Module
{
    /// <summary>
    /// Stored Excel application options. The defaults match Excel's own defaults: automatic
    /// calculation and every flag on.
    /// </summary>
    public class ExcelSettingInfo
    {
        public XlCalculation Calculation = XlCalculation.xlCalculationAutomatic;

        /// <summary>
        /// Each nested option class mirrors the same-named Excel option object field by field.
        /// </summary>
        public AutoCorrect AutoCorrect = new AutoCorrect();

        public SpellingOptions SpellingOptions = new SpellingOptions();

        public ErrorCheckingOptions ErrorCheckingOptions = new ErrorCheckingOptions();
    }

    public class AutoCorrect
    {
		/// <summary>
		/// 替换前两个字母都大写的拼写
		/// </summary>
        public bool TwoInitialCapitals = true;
		/// <summary>
		/// 替换有小写的第一个字母没有大写的句子中的拼写
		/// </summary>
        public bool CorrectSentenceCap = true;
		/// <summary>
		/// 替换首字母大写的日期名称
		/// </summary>
        public bool CapitalizeNamesOfDays = true;
		/// <summary>
		/// 自动更正意外的“大写字母锁定”开关键的使用
		/// </summary>
        public bool CorrectCapsLock = true;
		/// <summary>
		/// 替换进行中的文本
		/// </summary>
        public bool ReplaceText = true;
		/// <summary>
		/// 插入选项按钮
		/// </summary>
        public bool DisplayAutoCorrectOptions = true;
		/// <summary>
		/// 扩展列表格式和公式
		/// </summary>
        public bool AutoExpandListRange = true;
		/// <summary>
		/// 填充列表中的公式
		/// </summary>
        public bool AutoFillFormulasInLists = true;
    }

    public class SpellingOptions
    {
		/// <summary>
		/// 建议使用主词典
		/// </summary>
        public bool SuggestMainOnly = true;
		/// <summary>
		/// 忽略含大写字母的单词
		/// </summary>
        public bool IgnoreCaps = true;
		/// <summary>
		/// 忽略包含数字的单词
		/// </summary>
        public bool IgnoreMixedDigits = true;
		/// <summary>
		/// 忽略文件和Internet地址中的拼写
		/// </summary>
        public bool IgnoreFileNames = true;
    }

    public class ErrorCheckingOptions
    {
		/// <summary>
		/// 导致内部错误的公式
		/// </summary>
        public bool EvaluateToError = true;
		/// <summary>
		/// 引用的单元格包含两位数的文本年份
		/// </summary>
        public bool TextDate = true;
		/// <summary>
		/// 数字存储为文本
		/// </summary>
        public bool NumberAsText = true;
		/// <summary>
		/// 公式与该区域中的其他公式不一致
		/// </summary>
        public bool InconsistentFormula = true;
		/// <summary>
		/// 公式引用空单元格
		/// </summary>
        public bool OmittedCells = true;
		/// <summary>
		/// 包含公式的锁定单元格
		/// </summary>
        public bool UnlockedFormulaCells = true;
		/// <summary>
		/// 输入数据无效
		/// </summary>
        public bool ListDataValidation = true;
        /// <summary>
        /// 表格列公式不一致
        /// </summary>
        public bool InconsistentTableFormula = true;
    }
}
