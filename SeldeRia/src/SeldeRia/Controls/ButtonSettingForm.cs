/*
 * Edits a button's font, font size and three colours held in controlField.Style. InitCommon from
 * the base class adds the shared rows below rowsBottom. LoadStyle and SaveStyle copy values
 * between the text boxes and the style.
 */
namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard button: its font and colours (controlField.Style).
    /// </summary>
    public partial class ButtonSettingForm : ControlSettingBase
    {
        public ButtonSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, false);
        }

        protected override void LoadStyle()
        {
            textBoxFont.Text = controlField.Style.Font;
            textBoxFontSize.Text = controlField.Style.FontSize;
            RGB(textBoxFontColor, controlField.Style.FontColor);
            RGB(textBoxBackgroundColor, controlField.Style.BackgroundColor);
            RGB(textBoxBorderColor, controlField.Style.BorderColor);
        }

        protected override bool SaveStyle()
        {
            controlField.Style.Font = textBoxFont.Text.Trim();
            controlField.Style.FontSize = textBoxFontSize.Text.Trim();
            controlField.Style.FontColor = ParseRGB(textBoxFontColor);
            controlField.Style.BackgroundColor = ParseRGB(textBoxBackgroundColor);
            controlField.Style.BorderColor = ParseRGB(textBoxBorderColor);
            // Always succeeds because nothing here is validated; the font and font size are saved
            // as typed, only trimmed.
            return true;
        }
    }
}
