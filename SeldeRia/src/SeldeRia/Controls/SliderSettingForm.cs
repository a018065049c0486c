/*
 * Moves a slider's settings between this dialog and controlField.SliderStyle. LoadStyle copies the
 * stored strings into the controls, and SaveStyle writes them back. The two drop-downs go through
 * the label-to-value tables below, flags are stored as "true"/"false", colours pass through RGB
 * and ParseRGB, and the minimum and maximum go through ToSource.
 */
using System.Collections.Generic;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard slider bound to a report parameter: range, step, ruler, shape and
    /// colours (controlField.SliderStyle). A minimum or maximum written as Sheet!Cell is read from
    /// that cell, any other text is the value itself.
    /// </summary>
    public partial class SliderSettingForm : ControlSettingBase
    {
        /// <summary>
        /// Maps each display label to the value stored for the slider type; InitChoice and
        /// GetChoice translate between the two.
        /// </summary>
        private static readonly Dictionary<string, string> sliderTypes = new Dictionary<string, string>
        {
            { "单值", "single" },
            { "区间", "range" },
        };

        /// <summary>
        /// The same mapping for the slider shape.
        /// </summary>
        private static readonly Dictionary<string, string> sliderShapes = new Dictionary<string, string>
        {
            { "水滴", "molded" },
            { "方形", "squared" },
            { "圆角", "rounded" },
            { "圆形", "circle" },
        };

        public SliderSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, true);
            // The style is created only when the field has none, so existing settings are kept and
            // the style members can read its fields without null checks.
            if (controlField.SliderStyle == null)
            {
                controlField.SliderStyle = new SliderStyle();
            }
        }

        protected override void LoadStyle()
        {
            SliderStyle style = controlField.SliderStyle;
            InitChoice(comboBoxSliderType, sliderTypes, style.SliderType);
            InitChoice(comboBoxSliderShape, sliderShapes, style.SliderShape);
            // A missing source shows as an empty box.
            textBoxMinValue.Text = style.MinValue == null ? "" : style.MinValue.ValueRange;
            textBoxMaxValue.Text = style.MaxValue == null ? "" : style.MaxValue.ValueRange;
            textBoxStepSize.Text = style.StepSize;
            checkBoxShowRuler.Checked = style.ShowRuler == "true";
            textBoxRulerCount.Text = style.RulerCount;
            checkBoxShowLabel.Checked = style.ShowLabel == "true";
            RGB(textBoxLeftSliderColor, style.LeftSliderColor);
            RGB(textBoxRightSliderColor, style.RightSliderColor);
            RGB(textBoxSliderBackgroundColor, style.SliderBackgroundColor);
            RGB(textBoxSliderBorderColor, style.SliderBorderColor);
        }

        /// <summary>
        /// After trimming, text containing "!" is marked as a cell reference (SourceType "1") and
        /// anything else as a literal (SourceType "0"). For example, " Sheet1!B2 " gives
        /// "1"/"Sheet1!B2", "100" gives "0"/"100", and an empty box gives "0"/"".
        /// </summary>
        private static MappedSource ToSource(string text)
        {
            text = text.Trim();
            return new MappedSource() { SourceType = text.Contains("!") ? "1" : "0", ValueRange = text };
        }

        protected override bool SaveStyle()
        {
            SliderStyle style = controlField.SliderStyle;
            style.SliderType = GetChoice(comboBoxSliderType, sliderTypes);
            style.SliderShape = GetChoice(comboBoxSliderShape, sliderShapes);
            // Both bounds are always replaced with a new source, even when the box is empty, so a
            // saved field never keeps a null MinValue or MaxValue.
            style.MinValue = ToSource(textBoxMinValue.Text);
            style.MaxValue = ToSource(textBoxMaxValue.Text);
            style.StepSize = textBoxStepSize.Text.Trim();
            style.ShowRuler = checkBoxShowRuler.Checked ? "true" : "false";
            style.RulerCount = textBoxRulerCount.Text.Trim();
            style.ShowLabel = checkBoxShowLabel.Checked ? "true" : "false";
            style.LeftSliderColor = ParseRGB(textBoxLeftSliderColor);
            style.RightSliderColor = ParseRGB(textBoxRightSliderColor);
            style.SliderBackgroundColor = ParseRGB(textBoxSliderBackgroundColor);
            style.SliderBorderColor = ParseRGB(textBoxSliderBorderColor);
            // Nothing here is validated, so this save always succeeds.
            return true;
        }
    }
}
