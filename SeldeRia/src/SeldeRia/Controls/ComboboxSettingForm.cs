/*
 * Edits a combobox control's drop-down width and height and its six colours, all held in
 * controlField.ComboBoxStyle, beside the base's parameter-binding and placement rows. The base
 * Load handler calls LoadStyle to fill the boxes. Its OK handler calls SaveStyle before it stores
 * the binding and draws the sheet picture.
 */
namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard drop-down bound to a report parameter: its sizes and colours
    /// (controlField.ComboBoxStyle).
    /// </summary>
    public partial class ComboboxSettingForm : ControlSettingBase
    {
        public ComboboxSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, true);
            // This check must come after InitCommon, which sets controlField (a new field when
            // none is passed). After it, LoadStyle and SaveStyle read the style without null
            // checks.
            if (controlField.ComboBoxStyle == null)
            {
                controlField.ComboBoxStyle = new ComboBoxStyle();
            }
        }

        protected override void LoadStyle()
        {
            ComboBoxStyle style = controlField.ComboBoxStyle;
            textBoxDropDownWidth.Text = style.DropDownWidth;
            textBoxDropDownHeight.Text = style.DropDownHeight;
            RGB(textBoxDropDownColor, style.DropDownColor);
            RGB(textBoxSelectedColor, style.SelectedColor);
            RGB(textBoxMouseHovertColor, style.MouseHovertColor);
            RGB(textBoxArrowColor, style.ArrowColor);
            RGB(textBoxBackgroundColor, style.BackgroundColor);
            RGB(textBoxBorderColor, style.BorderColor);
        }

        protected override bool SaveStyle()
        {
            ComboBoxStyle style = controlField.ComboBoxStyle;
            // The sizes are stored as trimmed text and are not parsed.
            style.DropDownWidth = textBoxDropDownWidth.Text.Trim();
            style.DropDownHeight = textBoxDropDownHeight.Text.Trim();
            // A PropertyException from these parses reaches the base OK handler, which shows a
            // message and keeps the form open.
            style.DropDownColor = ParseRGB(textBoxDropDownColor);
            style.SelectedColor = ParseRGB(textBoxSelectedColor);
            style.MouseHovertColor = ParseRGB(textBoxMouseHovertColor);
            style.ArrowColor = ParseRGB(textBoxArrowColor);
            style.BackgroundColor = ParseRGB(textBoxBackgroundColor);
            style.BorderColor = ParseRGB(textBoxBorderColor);
            return true;
        }
    }
}
