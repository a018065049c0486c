/*
 * Lets the user choose which other shapes of the active sheet a carousel shows, and how it cycles.
 * Init fills targets and the checked list in the same loop, so list index i always names
 * targets[i]; SaveStyle relies on that to turn checked indices into controlField.SubSources.
 * LoadStyle and SaveStyle move the cycling options to and from controlField.SwiperStyle, storing
 * flags as "true"/"false".
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard carousel: the objects of the sheet it cycles through, in list order
    /// (controlField.SubSources, keyed by position), and how it cycles (controlField.SwiperStyle).
    /// </summary>
    public partial class SwiperSettingForm : ControlSettingBase
    {
        /// <summary>
        /// This is the largest interval SaveStyle accepts: 88888 passes and 88889 is rejected.
        /// </summary>
        private const int maxInterval = 88888;

        private static readonly Dictionary<string, string> positions = new Dictionary<string, string>
        {
            { "底部", "bottom" },
            { "顶部", "top" },
        };

        /// <summary>
        /// Holds the candidate slides in listing order, with the same index as
        /// checkedListBoxShapes.Items.
        /// </summary>
        private readonly List<TabSubSource> targets = new List<TabSubSource>();

        public SwiperSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, false);
            this.Text = SeldaRa.SwiperSettingForm_Control.Trim();
            if (controlField.SwiperStyle == null)
            {
                controlField.SwiperStyle = new SwiperStyle();
            }
        }

        /// <summary>
        /// Lists the other objects of the active sheet, the current slides checked. False (after a
        /// message) when the sheet has none.
        /// </summary>
        public bool Init()
        {
            NetOffice.ExcelApi.Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet;
            foreach (NetOffice.ExcelApi.Shape shape in worksheet.Shapes)
            {
                // The shape whose name equals shapeName is skipped, so it never becomes a slide.
                if (shape.Name == shapeName) continue;
                TabSubSource target = new TabSubSource() { SheetName = worksheet.Name, PicName = shape.Name, ShapeId = shape.ID.ToString() };
                targets.Add(target);
                // An item starts checked when the stored slides already hold a shape with the same
                // ID; matching is by ID, not by name.
                checkedListBoxShapes.Items.Add(shape.Name, controlField.SubSources != null && controlField.SubSources.Any(s => s.ShapeId == target.ShapeId));
            }
            if (targets.Count == 0)
            {
                MessageBox.Show(SeldaRa.TabSettingForm_NoResource, StringResource.SystemTip);
                return false;
            }
            return true;
        }

        protected override void LoadStyle()
        {
            SwiperStyle style = controlField.SwiperStyle;
            checkBoxIsAutoBroadcast.Checked = style.IsAutoBroadcast == "true";
            textBoxBroadcastInterval.Text = style.BroadcastInterval;
            checkBoxIsShowSwitchButton.Checked = style.IsShowSwitchButton == "true";
            checkBoxIsShowPagination.Checked = style.IsShowPagination == "true";
            InitChoice(comboBoxPaginationPosition, positions, style.PaginationPosition);
        }

        protected override bool SaveStyle()
        {
            // Every check runs before any field is written, so a rejected save leaves SwiperStyle
            // and SubSources as they were.
            if (checkedListBoxShapes.CheckedIndices.Count == 0)
            {
                MessageBox.Show(SeldaRa.TabSettingForm_NoResource_Choosed, StringResource.SystemTip);
                return false;
            }
            int interval;
            // Only text that parses as an int is range-checked. For example, "90000" is rejected,
            // while empty or non-numeric text gets past this check.
            if (int.TryParse(textBoxBroadcastInterval.Text, out interval) && interval > maxInterval)
            {
                MessageBox.Show(string.Format(SeldaRa.SwiperSettingForm_OverMaxLazySecond, interval), StringResource.SystemTip);
                return false;
            }
            List<TabSubSource> slides = new List<TabSubSource>();
            // Keys number the checked shapes by their position among the checked items. With A, B
            // and C listed and A and C checked, A gets "0" and C gets "1".
            foreach (int index in checkedListBoxShapes.CheckedIndices)
            {
                TabSubSource target = targets[index];
                slides.Add(new TabSubSource() { Key = slides.Count.ToString(), SheetName = target.SheetName, PicName = target.PicName, ShapeId = target.ShapeId });
            }
            SwiperStyle style = controlField.SwiperStyle;
            style.IsAutoBroadcast = checkBoxIsAutoBroadcast.Checked ? "true" : "false";
            style.BroadcastInterval = textBoxBroadcastInterval.Text.Trim();
            style.IsShowSwitchButton = checkBoxIsShowSwitchButton.Checked ? "true" : "false";
            style.IsShowPagination = checkBoxIsShowPagination.Checked ? "true" : "false";
            style.PaginationPosition = GetChoice(comboBoxPaginationPosition, positions);
            controlField.SubSources = slides;
            return true;
        }
    }
}
