/*
 * Edits the row height, column count and four colours of a choice control, kept in
 * controlField.ChoiceBoxStyle. InitCommon from the base class adds the shared rows below
 * rowsBottom. LoadStyle copies the style into the boxes, and SaveStyle copies trimmed or parsed
 * values back.
 */
namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard radio or checkbox group bound to a report parameter: rows, columns
    /// and colours (controlField.ChoiceBoxStyle).
    /// </summary>
    public partial class ChoiceSettingForm : ControlSettingBase
    {
        public ChoiceSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, true);
            // LoadStyle and SaveStyle read ChoiceBoxStyle without a null check, so it is created
            // here when missing.
            if (controlField.ChoiceBoxStyle == null)
            {
                controlField.ChoiceBoxStyle = new ChoiceBoxStyle();
            }
        }

        protected override void LoadStyle()
        {
            ChoiceBoxStyle style = controlField.ChoiceBoxStyle;
            textBoxRowHeight.Text = style.RowHeight;
            textBoxColumnCount.Text = style.ColumnCount;
            RGB(textBoxOutLineColor, style.OutLineColor);
            RGB(textBoxSelectedColor, style.SelectedColor);
            RGB(textBoxBoxBackgroundColor, style.BoxBackgroundColor);
            RGB(textBoxBoxSelectedFontColor, style.BoxSelectedFontColor);
        }

        protected override bool SaveStyle()
        {
            ChoiceBoxStyle style = controlField.ChoiceBoxStyle;
            style.RowHeight = textBoxRowHeight.Text.Trim();
            style.ColumnCount = textBoxColumnCount.Text.Trim();
            style.OutLineColor = ParseRGB(textBoxOutLineColor);
            style.SelectedColor = ParseRGB(textBoxSelectedColor);
            style.BoxBackgroundColor = ParseRGB(textBoxBoxBackgroundColor);
            style.BoxSelectedFontColor = ParseRGB(textBoxBoxSelectedFontColor);
            // Always succeeds; the row height and column count stay strings, trimmed but not
            // parsed here.
            return true;
        }
    }
}
