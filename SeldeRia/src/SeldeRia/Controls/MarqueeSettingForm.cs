/*
 * Edits a marquee control. The cell range, font and colours go into controlField.TitleStyle, and
 * the direction, speed and pause go into controlField.MarqueeStyle. InitCommon is called without
 * binding, so it adds only the placement and OK/Cancel rows below the designer rows, and OK leaves
 * DataSource untouched.
 */
using System.Collections.Generic;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard marquee: the cell range its texts come from, font and colours
    /// (controlField.TitleStyle), and the scrolling (controlField.MarqueeStyle).
    /// </summary>
    public partial class MarqueeSettingForm : ControlSettingBase
    {
        /// <summary>
        /// Maps each shown label to its stored value. InitChoice selects the first entry, "up",
        /// when the stored direction matches none, and GetChoice maps the selection back.
        /// </summary>
        private static readonly Dictionary<string, string> directions = new Dictionary<string, string>
        {
            { SeldaRa.MarqueeSettingForm_To_Up, "up" },
            { SeldaRa.MarqueeSettingForm_To_Down, "down" },
            { SeldaRa.MarqueeSettingForm_To_Left, "left" },
            { SeldaRa.MarqueeSettingForm_To_Right, "right" },
        };

        public MarqueeSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, false);
            // Replaces the designer title. AddControlPicture draws this.Text into the placeholder
            // picture it puts on the sheet.
            this.Text = SeldaRa.MarqueeSettingForm_Control;
            if (controlField.TitleStyle == null)
            {
                controlField.TitleStyle = new TitleStyle();
            }
            if (controlField.MarqueeStyle == null)
            {
                controlField.MarqueeStyle = new MarqueeStyle();
            }
        }

        protected override void LoadStyle()
        {
            TitleStyle title = controlField.TitleStyle;
            // A missing source shows as an empty box.
            textBoxTitleSource.Text = title.TitleSource == null ? "" : title.TitleSource.ValueRange;
            textBoxFont.Text = title.Font;
            textBoxFontSize.Text = title.FontSize;
            RGB(textBoxColor, title.Color);
            RGB(textBoxBackgroundColor, title.BackgroundColor);
            InitChoice(comboBoxDirection, directions, controlField.MarqueeStyle.Direction);
            textBoxSpreed.Text = controlField.MarqueeStyle.Spreed.ToString();
            textBoxPauseTime.Text = controlField.MarqueeStyle.PauseTime.ToString();
        }

        protected override bool SaveStyle()
        {
            TitleStyle title = controlField.TitleStyle;
            // Each save replaces the source with a new one of type "1" that holds the trimmed
            // range.
            title.TitleSource = new MappedSource() { SourceType = "1", ValueRange = textBoxTitleSource.Text.Trim() };
            title.Font = textBoxFont.Text.Trim();
            title.FontSize = textBoxFontSize.Text.Trim();
            title.Color = ParseRGB(textBoxColor);
            title.BackgroundColor = ParseRGB(textBoxBackgroundColor);
            controlField.MarqueeStyle.Direction = GetChoice(comboBoxDirection, directions);
            decimal value;
            // Text that does not parse as a decimal, such as "fast" or an empty box, is saved as
            // 0.
            controlField.MarqueeStyle.Spreed = decimal.TryParse(textBoxSpreed.Text, out value) ? value : 0;
            controlField.MarqueeStyle.PauseTime = decimal.TryParse(textBoxPauseTime.Text, out value) ? value : 0;
            return true;
        }
    }
}
