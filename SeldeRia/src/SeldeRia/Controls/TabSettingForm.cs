using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Settings of a dashboard tab strip bound to a report parameter: each tab is a parameter
    /// value (its name) showing one object of the sheet (controlField.SubSources), plus the tab
    /// look (controlField.TabStyle).
    /// </summary>
    public partial class TabSettingForm : ControlSettingBase
    {
        private static readonly Dictionary<string, string> tabTypes = new Dictionary<string, string>
        {
            { "横向", "0" },
            { "纵向", "1" },
        };

        private static readonly Dictionary<string, string> borderStyles = new Dictionary<string, string>
        {
            { "实线", "solid" },
            { "虚线", "dashed" },
        };

        public TabSettingForm(ControlField field)
        {
            InitializeComponent();
            InitCommon(field, rowsBottom, true);
            if (controlField.TabStyle == null)
            {
                controlField.TabStyle = new TabsStyle();
            }
        }

        /// <summary>
        /// Lists the other objects of the active sheet as possible tab targets, each with its tab
        /// name when it already is one. False (after a message) when the sheet has none.
        /// </summary>
        public bool Init()
        {
            NetOffice.ExcelApi.Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet;
            foreach (NetOffice.ExcelApi.Shape shape in worksheet.Shapes)
            {
                if (shape.Name == shapeName) continue;
                TabSubSource target = new TabSubSource() { SheetName = worksheet.Name, PicName = shape.Name, ShapeId = shape.ID.ToString() };
                TabSubSource used = controlField.SubSources == null ? null : controlField.SubSources.FirstOrDefault(s => s.ShapeId == target.ShapeId);
                int row = dataGridViewTabs.Rows.Add(used == null ? "" : used.Key, shape.Name);
                dataGridViewTabs.Rows[row].Tag = target;
            }
            if (dataGridViewTabs.Rows.Count == 0)
            {
                MessageBox.Show(SeldaRa.TabSettingForm_NoResource, StringResource.SystemTip);
                return false;
            }
            return true;
        }

        protected override void LoadStyle()
        {
            TabsStyle style = controlField.TabStyle;
            InitChoice(comboBoxTabType, tabTypes, style.TabType);
            InitChoice(comboBoxBorderStyle, borderStyles, style.BorderStyle);
            RGB(textBoxOutLineColor, style.OutLineColor);
            RGB(textBoxSelectedColor, style.SelectedColor);
            RGB(textBoxSelectedFontColor, style.SelectedFontColor);
            textBoxTabWidth.Text = style.Width;
            textBoxTabHeight.Text = style.Height;
        }

        /// <summary>
        /// Rows with a tab name become the tabs, in grid order. At least one is needed and names
        /// must differ.
        /// </summary>
        protected override bool SaveStyle()
        {
            dataGridViewTabs.EndEdit();
            List<TabSubSource> tabs = new List<TabSubSource>();
            foreach (DataGridViewRow row in dataGridViewTabs.Rows)
            {
                string key = ((row.Cells[0].Value as string) ?? "").Trim();
                if (key.Length == 0) continue;
                if (tabs.Any(t => t.Key == key))
                {
                    MessageBox.Show(SeldaRa.TabSettingForm_TabDisplayName_Repeat, StringResource.SystemTip);
                    return false;
                }
                TabSubSource target = (TabSubSource)row.Tag;
                tabs.Add(new TabSubSource() { Key = key, SheetName = target.SheetName, PicName = target.PicName, ShapeId = target.ShapeId });
            }
            if (tabs.Count == 0)
            {
                MessageBox.Show(SeldaRa.TabSettingForm_Object_Chooed_Used, StringResource.SystemTip);
                return false;
            }
            TabsStyle style = controlField.TabStyle;
            style.TabType = GetChoice(comboBoxTabType, tabTypes);
            style.BorderStyle = GetChoice(comboBoxBorderStyle, borderStyles);
            style.OutLineColor = ParseRGB(textBoxOutLineColor);
            style.SelectedColor = ParseRGB(textBoxSelectedColor);
            style.SelectedFontColor = ParseRGB(textBoxSelectedFontColor);
            style.Width = textBoxTabWidth.Text.Trim();
            style.Height = textBoxTabHeight.Text.Trim();
            controlField.SubSources = tabs;
            return true;
        }
    }
}
