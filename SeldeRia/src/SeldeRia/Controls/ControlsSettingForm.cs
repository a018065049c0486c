/*
 * Runs a dialog that edits one ControlField and then places that control's picture on the active
 * Excel sheet. The constructor adopts the given field, or makes a new one and takes its position
 * from the current selection; SetPositon can instead copy the position of an existing shape. On
 * Load, IniteSystemDefault fills the lists, and then IniteCustomData copies the stored field
 * values into the controls. The paired checkbox handlers keep the parameter and cell-region
 * sources exclusive and load workbook parameters once into paramsObjs. OK validates with
 * CheckSettings, writes everything back into controlsField, may rewrite the workbook settings XML
 * through CheckParamsIsUsed, adds a picture shape and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOffice.ExcelApi.Enums;
using SeldeRia.FiledProperty;
using Talsarix.WebClient.Util;
using System.Drawing;
using NetOffice.ExcelApi;
using System.Xml;
using SeldeRia.Helper;

namespace SeldeRia.Controls
{
    public partial class ControlsSettingForm : FormBase
    {
        /// <summary>
        /// The field this dialog edits. When the constructor receives a field, this is that same
        /// object, so buttonOK_Click changes it in place rather than returning a copy.
        /// </summary>
        public ControlField controlsField { get; protected set; }
        /// <summary>
        /// Sizes offered in listBoxFontSize. They are only suggestions: CheckSettings accepts any
        /// whole number from 1 to 409 typed into textBoxFontSize.
        /// </summary>
        private string[] fontSize = new string[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "26", "28", "36", "48", "72" };
        /// <summary>
        /// Maps localised display text, shown in listBoxFigure and textBoxFontFigure, to the value
        /// stored in Style.FontFigure. The bold-and-italic entry is stored as the combined
        /// "Bold|Italic". Any display text that is not a key is rejected by CheckSettings.
        /// </summary>
        private Dictionary<string, string> fontFigure = new Dictionary<string, string>
        {
            {SeldaRa.ControlsSettingForm_FontFigure_Regular, "Regular"},
            {SeldaRa.ControlsSettingForm_FontFigure_Italic, "Italic"},
            {SeldaRa.ControlsSettingForm_FontFigure_Bold, "Bold"},
            {SeldaRa.ControlsSettingForm_FontFigure_BoldAndItalic, "Bold|Italic"},
        };
        /// <summary>
        /// Maps display text in comboBoxBrowserHeigh to the stored ChoiceBoxStyle.Height value,
        /// "auto" or "fix". IniteCustomData and buttonOK_Click take First() of its keys or values
        /// as the fallback, so the entry enumerated first acts as the default.
        /// </summary>
        private Dictionary<string, string> comboBoxBrowserHeighDic = new Dictionary<string, string>
        {
            {SeldaRa.ControlsSettingForm_Front_SelfAdaption, "auto"},
            {SeldaRa.ControlsSettingForm_Front_Fix, "fix"},
        };
        /// <summary>
        /// 全局对象（可能无有效对象）
        /// </summary>
        GlobalResObjDict paramsObjs { get; set; }
        /// <summary>
        /// With a null field, it builds a new ControlField and takes the picture geometry from the
        /// selection. With a given field, left, top, width and heigh stay 0 unless SetPositon is
        /// called before OK, and AddPicture uses those values.
        /// </summary>
        public ControlsSettingForm(ControlField field)
        {
            InitializeComponent();
            if (field == null)
            {
                // A new field gets the choice-box style that OK writes the browser height into.
                controlsField = new ControlField() { ChoiceBoxStyle = new ChoiceBoxStyle() };
                // The selection may be something other than cells, such as a shape. Only a Range
                // supplies a usable position and size.
                object sele = ThisAddin.Application.Selection;
                if (sele is Range)
                {
                    Range sele_r = sele as Range;
                    // Each value is converted to float through its text form. A cell at 48 points
                    // from the left, for example, gives left = 48.
                    width = float.Parse(sele_r.Width.ToString());
                    heigh = float.Parse(sele_r.Height.ToString());
                    top = float.Parse(sele_r.Top.ToString());
                    left = float.Parse(sele_r.Left.ToString());
                    // Releases the COM proxy for the selection. The four values copied above are
                    // all that is kept.
                    sele_r.Dispose();
                }
                else
                {
                    // Fallback geometry in points when the selection is not a Range: a 100 by 50
                    // picture with its corner at (100, 100).
                    left = 100;
                    top = 100;
                    width = 100;
                    heigh = 50;
                }
            }
            else
            {
                // An existing field is edited directly. The Load handlers read its Style,
                // DataSource and LinkSource to prefill the controls.
                controlsField = field;
            }
        }

        /// <summary>
        /// Lets an existing shape define where the new picture goes. Its placement selects the
        /// matching radio button, and a placement other than these two leaves the designer default,
        /// free floating. Its bounds are copied for use by AddPicture in buttonOK_Click.
        /// </summary>
        public void SetPositon(Shape shape)
        {
            if (shape.Placement == XlPlacement.xlFreeFloating)
            {
                radioButtonXlFreeFloating.Checked = true;
            }
            else if (shape.Placement == XlPlacement.xlMove)
            {
                radioButtonXlMove.Checked = true;
            }
            this.left = shape.Left;
            this.top = shape.Top;
            this.width = shape.Width;
            this.heigh = shape.Height;
        }

        /// <summary>
        /// Picture geometry in points. It is set by the constructor or SetPositon and read only
        /// when buttonOK_Click adds the shape.
        /// </summary>
        float left { get; set; }
        float top { get; set; }
        float width { get; set; }
        float heigh { get; set; }

        /// <summary>
        /// Stays false while IniteCustomData sets the checkboxes. During that time the parameter
        /// handlers still uncheck themselves when no parameters exist, but they skip the message
        /// box. After that it is true, and a user click on such a box shows the message.
        /// </summary>
        bool IsIniteFinish { get; set; }

        private delegate void HideInvoke();

        /// <summary>
        /// Runs on a worker thread started by each cell-picking button. The 200 ms sleep gives the
        /// click handler time to enter the cell-selection call first. Hide is sent to the UI thread
        /// with Invoke, because a form must be hidden from the thread that owns it.
        /// </summary>
        private void HideLazy()
        {
            System.Threading.Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new HideInvoke(this.Hide));
                return;
            }
            this.Hide();
        }

        /// <summary>
        /// The order matters. The combo boxes with DropDownList style accept a Text value only when
        /// it matches an existing item, so the items must be added before IniteCustomData assigns
        /// the stored values.
        /// </summary>
        private void ControlsSettingForm_Load(object sender, EventArgs e)
        {
            IniteSystemDefault();
            IniteCustomData();
        }

        /// <summary>
        /// 加载系统默认值
        /// </summary>
        void IniteSystemDefault()
        {
            var image = SeldeRia.Resource.RibbonUI.TableSelectCell;
            buttonTitle.Image = image;
            //远程浏览器高度
            if (controlsField.Type.ToLower() == "radio" || controlsField.Type.ToLower() == "checkbox")
            {
                // Only radio and checkbox controls show the browser-height row and fill its list.
                // For other types the combo stays empty, and buttonOK_Click sets the height to
                // null.
                this.labelBrowserHeigh.Visible = this.comboBoxBrowserHeigh.Visible = true;
                this.comboBoxBrowserHeigh.Items.AddRange(comboBoxBrowserHeighDic.Keys.ToArray());
            }
            //字体
            foreach (var item in new FontUtils().GetAllFontNames())
            {
                // This list also serves as the set of allowed fonts. CheckSettings rejects a typed
                // font name that matches none of these entries.
                listBoxFont.Items.Add(item);
            }
            //字形
            foreach (var item in fontFigure)
            {
                // Only the display keys are listed. The stored values are looked up again through
                // fontFigure when OK is pressed.
                listBoxFigure.Items.Add(item.Key);
            }
            //字号
            this.listBoxFontSize.Items.AddRange(fontSize);
            //边框宽度
            for (int i = 1; i <= 20; i++)
            {
                // Produces the items "1px" to "20px", so the index selected below is "1px".
                this.comboBoxBorderWidth.Items.Add(i.ToString() + "px");
            }
            this.comboBoxBorderWidth.SelectedIndex = 0;
            //主题
            this.comboBoxTheme.SelectedIndex = 0;
            //透明度
            for (int i = 0; i <= 255; i++)
            {
                // Opacity items 0 to 255. The combo is editable, so its text can be typed as well
                // as picked.
                this.comboBoxFontAlpha.Items.Add(i);
            }

        }

        /// <summary>
        /// 加载自定义数据
        /// </summary>
        private void IniteCustomData()
        {
            //远程浏览器高度
            if (controlsField.Type.ToLower() == "radio" || controlsField.Type.ToLower() == "checkbox")
            {
                // An empty height, or "auto" in any case with surrounding spaces, shows the first
                // entry. Any other value is matched exactly against the dictionary values. A value
                // that matches nothing leaves the combo unselected, and OK then stores the first
                // value.
                if (string.IsNullOrEmpty(controlsField.ChoiceBoxStyle.Height) || controlsField.ChoiceBoxStyle.Height.Trim().ToLower() == "auto")
                {
                    this.comboBoxBrowserHeigh.Text = comboBoxBrowserHeighDic.Keys.ToArray().First();
                }
                else
                {
                    foreach (var item in comboBoxBrowserHeighDic)
                    {
                        if (item.Value == controlsField.ChoiceBoxStyle.Height)
                        {
                            this.comboBoxBrowserHeigh.Text = item.Key;
                        }
                    }
                }
            }
            //样式
            // Colours are stored as "r,g,b"; a label whose colour was never set keeps its own.
            if (!string.IsNullOrEmpty(controlsField.Style.BackgroundColor)) this.labelBackGroundColour.BackColor = RGB(controlsField.Style.BackgroundColor);
            if (!string.IsNullOrEmpty(controlsField.Style.FontColor)) this.labelFontColour.BackColor = RGB(controlsField.Style.FontColor);
            if (!string.IsNullOrEmpty(controlsField.Style.BorderColor)) this.labelBorderColour.BackColor = RGB(controlsField.Style.BorderColor);
            // The background label gets its colour first. If the stored alpha, such as "128",
            // matches an item, it becomes selected, and comboBoxAlpha_SelectedIndexChanged
            // reapplies that alpha to the colour just set.
            this.comboBoxFontAlpha.Text = controlsField.Style.Alpha;
            // Font name and size are copied without checks. CheckSettings validates them only when
            // OK is pressed.
            this.textBoxFont.Text = controlsField.Style.Font;
            this.textBoxFontSize.Text = controlsField.Style.FontSize;

            // Reverse lookup from stored value to display text. A stored "Bold|Italic" shows the
            // bold-and-italic label. A value that matches nothing leaves the box empty, and
            // CheckSettings will reject it.
            foreach (var item in fontFigure)
            {
                if (item.Value == controlsField.Style.FontFigure)
                {
                    this.textBoxFontFigure.Text = item.Key;
                }
            }
            //绑定数据源
            if (controlsField.DataSource != null)
            {
                // "0" means no source, "1" a pair of cell regions, and "2" a workbook parameter.
                // Any other value leaves the checkboxes as they are.
                string s = controlsField.DataSource.SourceType;
                switch (s)
                {
                    case "0":
                        {
                            checkBoxDataParam.Checked = checkBoxDataRegion.Checked = false;
                            break;
                        }
                    case "1":
                        {
                            // Setting Checked fires checkBoxDataRegion_CheckedChanged. That
                            // handler unchecks the parameter box and enables the region textboxes
                            // and buttons.
                            checkBoxDataRegion.Checked = buttonDisplayDataRegion.Enabled = true;
                            this.textBoxDisplayDataRegion.Text = controlsField.DataSource.DisplayValueRange;
                            this.textBoxReallyDataRegion.Text = controlsField.DataSource.ValueRange;
                            break;
                        }
                    case "2":
                        {
                            // Parameters are loaded before the box is checked so that the alias
                            // lookup below can use paramsObjs. Checking the box fills
                            // comboBoxDataParam through its handler, and the loop then selects the
                            // alias whose Id equals the stored ParamID.
                            GetParamsObject();
                            checkBoxDataParam.Checked = comboBoxDataParam.Enabled = true;
                            if (!string.IsNullOrEmpty(controlsField.DataSource.ParamID) && paramsObjs != null)
                            {
                                foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                                {
                                    if (p.Value.Id == controlsField.DataSource.ParamID)
                                    {
                                        comboBoxDataParam.Text = p.Value.Alias; break;
                                    }
                                }
                            }
                            break;
                        }
                }

            }
            else
            {
                // A field without a data source starts in parameter mode. The handler fills the
                // list and selects the first alias, or quietly unchecks the box when the workbook
                // has no parameters.
                checkBoxDataParam.Checked = true;
            }
            //绑定值
            if (controlsField.LinkSource != null)
            {
                string s = controlsField.LinkSource.SourceType;
                switch (s)
                {
                    case "0":
                        {
                            // This branch mirrors the data-source branch above, but for the linked
                            // value.
                            checkBoxLinkParam.Checked = checkBoxLinkRegion.Checked = false;
                            break;
                        }
                    case "1":
                        {
                            checkBoxLinkRegion.Checked = buttonDisplayLinkRegion.Enabled = true;
                            this.textBoxDisplayLinkRegion.Text = controlsField.LinkSource.DisplayValueRange;
                            this.textBoxReallyLinkRegion.Text = controlsField.LinkSource.ValueRange;
                            break;
                        }
                    case "2":
                        {
                            // Same order as for the data source: load paramsObjs, check the box so
                            // the list is filled, then select the alias whose Id equals
                            // LinkSource.ParamID.
                            GetParamsObject();
                            checkBoxLinkParam.Checked = comboBoxLinkParam.Enabled = true;
                            if (!string.IsNullOrEmpty(controlsField.LinkSource.ParamID) && paramsObjs != null)
                            {
                                foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                                {
                                    if (p.Value.Id == controlsField.LinkSource.ParamID)
                                    {
                                        comboBoxLinkParam.Text = p.Value.Alias; break;
                                    }
                                }
                            }
                            break;
                        }
                }

            }
            else
            {
                // Without a link source, the dialog defaults to parameter mode, as it does for the
                // data source.
                checkBoxLinkParam.Checked = true;
            }
            // From here on the parameter handlers show their "no parameter" message to the user.
            this.IsIniteFinish = true;   //初始化完成
        }

        #region 事件

        /// <summary>
        /// Combines the picked RGB with the opacity currently typed or selected in
        /// comboBoxFontAlpha. Alpha 128 with a picked (255,0,0), for example, gives a
        /// half-transparent red. ColourText later saves only "255,0,0", and the alpha is stored
        /// separately in Style.Alpha.
        /// </summary>
        private void labelBackGroundColour_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                Color c = Color.FromArgb(int.Parse(comboBoxFontAlpha.Text), cd.Color.R, cd.Color.G, cd.Color.B);
                this.labelBackGroundColour.BackColor = c;
            }
        }

        /// <summary>
        /// The label's BackColor is itself the stored setting. ColourText reads it back as "r,g,b"
        /// when OK is pressed.
        /// </summary>
        private void labelFontColour_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                Color c = cd.Color;
                this.labelFontColour.BackColor = c;
            }
        }

        /// <summary>
        /// The border colour is kept the same way, in the label's BackColor, and saved by
        /// ColourText.
        /// </summary>
        private void labelBorderColour_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                Color c = cd.Color;
                this.labelBorderColour.BackColor = c;
            }
        }

        /// <summary>
        /// Copies the selected font into the textbox. The textbox can still be edited by hand, and
        /// CheckSettings validates whatever it holds.
        /// </summary>
        private void listFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            textBoxFont.Text = listBox.Text;
        }

        private void listFigure_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            this.textBoxFontFigure.Text = listBox.Text;
        }

        private void listBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            this.textBoxFontSize.Text = listBox.Text;
        }

        /// <summary>
        /// When checked, the width combo and colour label are enabled and the colour label is
        /// shown. When unchecked, textBoxBorderColour is shown instead and the colour label is
        /// hidden.
        /// </summary>
        private void checkBoxAddBorder_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox textBox = (CheckBox)sender;
            this.comboBoxBorderWidth.Enabled = this.labelBorderColour.Enabled = this.labelBorderColour.Visible = textBox.Checked;
            this.textBoxBorderColour.Visible = !textBox.Checked;
        }

        /// <summary>
        /// When checked, it unchecks the parameter box, which fires that box's handler and disables
        /// its combo. The four region controls follow this box's state. With both boxes unchecked,
        /// buttonOK_Click sets DataSource to null.
        /// </summary>
        private void checkBoxDataRegion_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            if (c.Checked)  //其他两个分支不能同时存在
            {
                this.checkBoxDataParam.Checked = false;
                this.comboBoxDataParam.Enabled = false;
            }
            this.buttonDisplayDataRegion.Enabled = this.textBoxDisplayDataRegion.Enabled = this.textBoxReallyDataRegion.Enabled = this.buttonReallyDataRegion.Enabled = c.Checked;
        }

        /// <summary>
        /// The list is filled only on the first successful check, while it is still empty, so later
        /// checks reuse the same aliases. With no parameters, the box unchecks itself; that
        /// re-entrant call only disables the combo. If loading fails, the box stays checked with an
        /// empty list.
        /// </summary>
        private void checkBoxDataParam_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            this.comboBoxDataParam.Enabled = c.Checked;
            if (c.Checked)  //其他两个分支不能同时存在
            {
                this.checkBoxDataRegion.Checked = false;
                if (GetParamsObject() && comboBoxDataParam.Items.Count == 0)
                {
                    if (paramsObjs.ParamDict.Count == 0)
                    {
                        if (this.IsIniteFinish)
                        {
                            MessageBox.Show(SeldaRa.ExcelAddin_ReferenceParam_NoParam, StringResource.SystemTip);
                        }
                        c.Checked = false;
                        return;
                    }
                    else
                    {
                        foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                        {
                            comboBoxDataParam.Items.Add(p.Value.Alias);
                        }
                        // Selects the first alias by default, so OK can map it back to a parameter
                        // Id.
                        comboBoxDataParam.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as checkBoxDataRegion_CheckedChanged, applied to the link-source controls.
        /// </summary>
        private void checkBoxLinkRegion_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            if (c.Checked)  //其他两个分支不能同时存在
            {
                this.checkBoxLinkParam.Checked = false;
                this.comboBoxLinkParam.Enabled = false;
            }
            this.buttonReallyLinkRegion.Enabled = this.textBoxReallyLinkRegion.Enabled = this.buttonDisplayLinkRegion.Enabled = this.textBoxDisplayLinkRegion.Enabled = c.Checked;
        }

        /// <summary>
        /// Same rules as checkBoxDataParam_CheckedChanged, applied to comboBoxLinkParam, including
        /// filling the list only once.
        /// </summary>
        private void checkBoxLinkParam_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            this.comboBoxLinkParam.Enabled = c.Checked;
            if (c.Checked)  //其他两个分支不能同时存在
            {
                this.checkBoxLinkRegion.Checked = false;
                if (GetParamsObject() && comboBoxLinkParam.Items.Count == 0)
                {
                    if (paramsObjs.ParamDict.Count == 0)
                    {
                        if (this.IsIniteFinish)
                        {
                            MessageBox.Show(SeldaRa.ExcelAddin_ReferenceParam_NoParam, StringResource.SystemTip);
                        }
                        c.Checked = false;
                        return;
                    }
                    else
                    {
                        foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                        {
                            comboBoxLinkParam.Items.Add(p.Value.Alias);
                        }
                        comboBoxLinkParam.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the workbook parameters lazily and caches them in paramsObjs. It returns true when
        /// they are already cached or load successfully. On an exception it shows
        /// StringResource.ShouldExitEditCell and returns false, leaving paramsObjs null so that the
        /// next call tries again.
        /// </summary>
        private bool GetParamsObject()
        {
            if (paramsObjs == null)
            {
                try
                {
                    paramsObjs = ExcelAddin.GetWorkbookResObjects(ThisAddin.ActiveWorkbook, ThisAddin.WebConnect, false, true);
                }
                catch
                {
                    MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查设置信息是否正确
        /// </summary>
        /// <returns></returns>
        private bool CheckSettings()
        {
            // existerror becomes true when the typed font is found in listBoxFont. A false value
            // after the loop therefore means the font is missing.
            bool existerror = false;
            //检查字体是否存在
            for (int i = 0; i < listBoxFont.Items.Count; i++)
            {
                if (listBoxFont.Items[i].ToString() == this.textBoxFont.Text.Trim())
                {
                    existerror = true;
                    break;
                }
            }
            if (!existerror)
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_Font_NotExist);
                return false;
            }
            //检查字形是否存在
            if (!fontFigure.ContainsKey(this.textBoxFontFigure.Text.Trim()))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontFigure_NotExist);
                return false;
            }
            //检查字号是否位于范围内
            int size = 0;
            // The size must be a whole number from 1 to 409. For example, "8" and "409" pass,
            // while "0", "410", "12.5" and an empty box fail.
            if (!int.TryParse(this.textBoxFontSize.Text, out size) || size > 409 || size < 1)
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontSize_OutOfRange);
                return false;
            }
            //是否选择了绑定数据
            if (this.checkBoxDataRegion.Checked && string.IsNullOrEmpty(this.textBoxReallyDataRegion.Text))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_Data_NotSetRealValue);
                return false;
            }
            //是否选择了绑定值
            if (this.checkBoxLinkRegion.Checked && string.IsNullOrEmpty(this.textBoxReallyLinkRegion.Text))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_Data_NotSetRealValue);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The label's colour as "r,g,b", or the stored text while the label still shows the
        /// system colour it starts with.
        /// </summary>
        private string ColourText(Label label, string stored)
        {
            // The label starts out with a system colour. Once the label is set from a dialog or
            // through RGB, IsSystemColor is false and the current components are saved; a picked
            // (12,34,56), for example, becomes "12,34,56".
            Color c = label.BackColor;
            return c.IsSystemColor ? stored : string.Format("{0},{1},{2}", c.R, c.G, c.B);
        }

        /// <summary>
        /// Parses "r,g,b" into a colour with the given alpha, opaque by default. Fewer than three
        /// parts, or parts that are not numbers, leave those components at 0, so "255,128" gives
        /// black. Parts after the third are ignored. A component outside 0 to 255 makes
        /// Color.FromArgb throw.
        /// </summary>
        private Color RGB(string colorStr, int alpha = 255)
        {
            int r = 0, g = 0, b = 0;
            if (!string.IsNullOrEmpty(colorStr))
            {
                string[] rgbArr = colorStr.Split(',');
                if (rgbArr.Length >= 3)
                {
                    int.TryParse(rgbArr[0], out r);
                    int.TryParse(rgbArr[1], out g);
                    int.TryParse(rgbArr[2], out b);
                }
            }
            return Color.FromArgb(alpha, r, g, b);
        }

        /// <summary>
        /// Hides a parameter that now supplies a linked value, by rewriting the workbook's settings
        /// XML. It always returns true. Its fallback branch reads paramsObjs, so it must run after
        /// parameters have been loaded, as they are on the OK path that calls it.
        /// </summary>
        private bool CheckParamsIsUsed(string paramId)
        {
            string xml = ReportHelper.GetSettingsXml(ThisAddin.ActiveWorkbook);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch any external resources that the stored XML
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);
            // Settings that differ from the default already contain a parameter layout to edit.
            // Default settings get a new layout built from paramsObjs in the else branch.
            if (xml != ReportHelper.DefaultSettingsXml)      //复杂表格保存
            {
                #region 复杂表格保存
                bool canremove = false;
                XmlElement layout_node = xmlDoc.SelectSingleNode("//Layout") as XmlElement;
                if (layout_node != null)
                {
                    var cdata = layout_node.FirstChild;
                    // The Layout payload may be stored as CDATA or as plain text. Either way, it
                    // is JSON for a jagged array of layout cells.
                    var jsonStr = cdata is XmlCDataSection ? (cdata as XmlCDataSection).Value : (cdata as XmlText).Value;
                    CellJsonObj[][] datas = JsonConvert.DeserializeObject<CellJsonObj[][]>(jsonStr);
                    if (datas != null)
                    {
                        for (int i = 0; i < datas.Length; i++)
                        {
                            for (int j = 0; j < datas[i].Length; j++)
                            {
                                var cell_data = datas[i][j];
                                // Only the first cell whose id matches is blanked to "EMPTY". Both
                                // loops then stop, and Layout is rewritten as a plain text node.
                                // Calling this again for the same id finds no such cell, so the id
                                // is not appended to Hidden a second time.
                                if (cell_data.id == paramId)
                                {
                                    canremove = true;//可以隐藏
                                    cell_data.id = "EMPTY";
                                    cell_data.name = string.Empty;
                                    break;
                                }
                            }
                            if (canremove)
                            {
                                layout_node.RemoveAll();
                                layout_node.AppendChild(xmlDoc.CreateTextNode(JsonConvert.SerializeObject(datas)));
                                break;
                            }
                        }
                    }
                }
                if (canremove)
                {
                    XmlElement hidden_node = xmlDoc.SelectSingleNode("//Hidden") as XmlElement;
                    if (hidden_node != null)
                    {
                        // Hidden holds a JSON array of parameter ids, and the id is appended to
                        // it. For example, ["a"] becomes ["a","b"] when hiding "b".
                        var jsonStr = hidden_node.ChildNodes[0].Value;
                        var dataArr = JsonConvert.DeserializeObject<string[]>(jsonStr);
                        if (dataArr == null)
                        {
                            dataArr = new string[] { paramId };
                        }
                        else
                        {
                            var temp_ids = new string[dataArr.Length + 1];
                            dataArr.CopyTo(temp_ids, 0);
                            temp_ids[dataArr.Length] = paramId;
                            dataArr = temp_ids;
                        }
                        hidden_node.ChildNodes[0].Value = JsonConvert.SerializeObject(dataArr);
                    }
                    else
                    {
                        // When there is no Hidden element yet, one is created under Params holding
                        // a one-item JSON array such as ["b"].
                        XmlElement p_node = xmlDoc.SelectSingleNode("//Params") as XmlElement;
                        hidden_node = xmlDoc.CreateElement("Hidden");
                        p_node.AppendChild(hidden_node);
                        hidden_node.AppendChild(hidden_node.OwnerDocument.CreateTextNode(new JArray(paramId).ToString(Newtonsoft.Json.Formatting.None)));
                    }
                }
                #endregion
            }
            else  //传统保存
            {
                // Each remaining parameter gets its own row with a single left-aligned cell.
                // Hiding B from parameters A, B and C gives a Layout of [[A],[C]] and a Hidden of
                // ["B"].
                List<List<CellJsonObj>> rabjects = new List<List<CellJsonObj>>();

                foreach (var item in paramsObjs.ParamDict)
                {
                    if (item.Value.Id != paramId)
                    {
                        var cell = new List<CellJsonObj>();
                        cell.Add(new CellJsonObj()
                        {
                            align = "left",
                            name = item.Value.Name,
                            colspan = 1,
                            id = item.Value.Id
                        });
                        rabjects.Add(cell);
                    }
                }
                XmlElement param_element = xmlDoc.CreateElement("Params");
                xmlDoc.DocumentElement.AppendChild(param_element);

                XmlElement hidden_element = xmlDoc.CreateElement("Hidden");
                param_element.AppendChild(hidden_element);
                hidden_element.AppendChild(hidden_element.OwnerDocument.CreateTextNode(new JArray(paramId).ToString(Newtonsoft.Json.Formatting.None)));

                XmlElement layout_element = xmlDoc.CreateElement("Layout");
                param_element.AppendChild(layout_element);
                // Null properties of the cells are left out of the serialized layout JSON.
                layout_element.AppendChild(xmlDoc.CreateTextNode(JsonConvert.SerializeObject(rabjects, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                })));
            }
            // The rewritten document replaces the workbook's settings on every call, including
            // when nothing matched.
            ReportHelper.SetSettingsXml(ThisAddin.ActiveWorkbook, xmlDoc.InnerXml);
            return true;
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // When validation fails, nothing has been written to controlsField, and the dialog
            // stays open because DialogResult is not set.
            if (!CheckSettings())
                return;
            //前端浏览器高度
            if (controlsField.Type.ToLower() == "radio" || controlsField.Type.ToLower() == "checkbox")
            {
                // Text that matches no display key stores the first value of the dictionary.
                if (comboBoxBrowserHeighDic.ContainsKey(comboBoxBrowserHeigh.Text.Trim()))
                {
                    controlsField.ChoiceBoxStyle.Height = comboBoxBrowserHeighDic[comboBoxBrowserHeigh.Text.Trim()];
                }
                else
                {
                    controlsField.ChoiceBoxStyle.Height = comboBoxBrowserHeighDic.Values.ToArray().First();
                }
            }
            else
            {
                controlsField.ChoiceBoxStyle.Height = null;
            }
            //主题字体
            controlsField.Style.Font = this.textBoxFont.Text;
            controlsField.Style.FontSize = this.textBoxFontSize.Text.Trim();
            // This lookup cannot miss, because CheckSettings already required the trimmed text to
            // be a key.
            controlsField.Style.FontFigure = fontFigure[this.textBoxFontFigure.Text.Trim()];
            // An empty opacity box keeps the alpha stored before.
            if (!string.IsNullOrEmpty(this.comboBoxFontAlpha.Text)) controlsField.Style.Alpha = this.comboBoxFontAlpha.Text;
            // Each colour keeps its old stored text while its label still has the system colour it
            // started with.
            controlsField.Style.BackgroundColor = ColourText(this.labelBackGroundColour, controlsField.Style.BackgroundColor);
            controlsField.Style.FontColor = ColourText(this.labelFontColour, controlsField.Style.FontColor);
            controlsField.Style.BorderColor = ColourText(this.labelBorderColour, controlsField.Style.BorderColor);
            //绑定数据源
            if (checkBoxDataParam.Checked)
            {
                // A fresh MappedSource replaces the old one, so region fields left over from a
                // previous setting are dropped. The alias is matched back to its Id, and the first
                // parameter with that alias wins.
                controlsField.DataSource = new MappedSource() { SourceType = "2" };
                if (!string.IsNullOrEmpty(comboBoxDataParam.Text))
                {
                    // comboBoxDataParam uses the DropDownList style and is filled only from
                    // paramsObjs, so non-empty text means paramsObjs is loaded.
                    foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                    {
                        if (p.Value.Alias == comboBoxDataParam.Text)
                        {
                            controlsField.DataSource.ParamID = p.Value.Id; break;
                        }
                    }
                }
            }
            else if (checkBoxDataRegion.Checked)
            {
                // Both region strings are saved as picked, in "Sheet!address" form.
                controlsField.DataSource = new MappedSource() { SourceType = "1" };
                controlsField.DataSource.DisplayValueRange = textBoxDisplayDataRegion.Text;
                controlsField.DataSource.ValueRange = textBoxReallyDataRegion.Text;
            }
            else
            {
                controlsField.DataSource = null;
            }
            //绑定值
            if (checkBoxLinkParam.Checked)
            {
                // The link source follows the same rules as the data source. In addition, the
                // chosen parameter is hidden in the settings XML.
                controlsField.LinkSource = new MappedSource() { SourceType = "2" };
                if (!string.IsNullOrEmpty(comboBoxLinkParam.Text))
                {
                    foreach (KeyValuePair<string, ResObject> p in paramsObjs.ParamDict)
                    {
                        if (p.Value.Alias == comboBoxLinkParam.Text)
                        {
                            controlsField.LinkSource.ParamID = p.Value.Id;
                            ///参数获取绑定值则原参数不显示
                            this.CheckParamsIsUsed(p.Value.Id);
                            break;
                        }
                    }
                }
            }
            else if (checkBoxLinkRegion.Checked)
            {
                controlsField.LinkSource = new MappedSource() { SourceType = "1" };
                controlsField.LinkSource.ValueRange = textBoxReallyLinkRegion.Text;
                controlsField.LinkSource.DisplayValueRange = textBoxDisplayLinkRegion.Text;
            }
            else
            {
                controlsField.LinkSource = null;
            }
            // The icon comes from the add-in's own folder. A field of type "Radio", for example,
            // uses Resource\img\radio.png next to the assembly.
            string fileName = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) + @"\Resource\img\" + controlsField.Type.ToLower() + ".png";
            NetOffice.ExcelApi.Worksheet workSheet = ThisAddin.ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet;
            // The picture is linked to the file and also saved with the document, and it is placed
            // at the stored geometry. Each OK adds a new shape; this method does not remove an
            // earlier one.
            NetOffice.ExcelApi.Shape shapePic = (NetOffice.ExcelApi.Shape)workSheet.Shapes.AddPicture(fileName, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, left, top, width, heigh);
            // The shape id links the field to its picture. The name joins the type and id, giving
            // for example "radio12".
            controlsField.ShapeId = shapePic.ID;
            shapePic.Name = controlsField.Type.ToLower() + shapePic.ID;
            // Applies the placement chosen on the style tab. The radio buttons are grouped, so
            // only one of them can be checked.
            if (radioButtonXlFreeFloating.Checked)
            {
                shapePic.Placement = XlPlacement.xlFreeFloating;
            }
            else if (radioButtonXlMove.Checked)
            {
                shapePic.Placement = XlPlacement.xlMove;
            }

            // Setting DialogResult closes the modal dialog and reports success to ShowDialog.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer already gives this button DialogResult.Cancel, so the dialog closes the
            // same way whether or not this handler runs.
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// 选择数据区域(显示)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDisplayDataRegion_Click(object sender, EventArgs e)
        {
            // Each picker follows the same pattern. It does nothing without an active workbook.
            // Otherwise it hides this form from a worker thread, opens the cell picker with the
            // current text as its starting address, and always shows the form again in finally,
            // even when the picker throws.
            if (ThisAddin.ActiveWorkbook == null) return;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(HideLazy));
            th.Start();
            try
            {
                Range range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, textBoxDisplayDataRegion.Text);
                if (range != null)
                {
                    // The region is stored as the sheet name plus the Excel address, for example
                    // "Sheet1!$A$1:$B$5". A cancelled picker returns null, and the old text is
                    // kept.
                    this.textBoxDisplayDataRegion.Text = range.Worksheet.Name + "!" + range.Address;
                    range.Dispose();
                }
            }
            finally
            {
                this.Show();
            }
        }
        /// <summary>
        /// 选择数据区域(真实)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReallyDataRegion_Click(object sender, EventArgs e)
        {
            // Same flow as the display-region picker, but it fills the real-value region that
            // CheckSettings requires when region mode is checked.
            if (ThisAddin.ActiveWorkbook == null) return;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(HideLazy));
            th.Start();
            try
            {
                Range range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, textBoxReallyDataRegion.Text);
                if (range != null)
                {
                    this.textBoxReallyDataRegion.Text = range.Worksheet.Name + "!" + range.Address;
                    range.Dispose();
                }
            }
            finally
            {
                this.Show();
            }
        }

        /// <summary>
        /// 选择绑定值(显示)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDisplayLinkRegion_Click(object sender, EventArgs e)
        {
            // The loop reopens the picker until a single cell is chosen or the picker is
            // cancelled. Picking A1:A3 shows the "more than one" message and asks again.
            if (ThisAddin.ActiveWorkbook == null) return;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(HideLazy));
            th.Start();
            try
            {
                Range range;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, textBoxDisplayLinkRegion.Text);
                    if (range != null)
                    {
                        if (range.Count > 1)
                        {
                            MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                            range.Dispose();
                            continue; ;
                        }
                        this.textBoxDisplayLinkRegion.Text = range.Worksheet.Name + "!" + range.Address;
                        range.Dispose();
                    }
                    break;
                }
            }
            finally
            {
                this.Show();
            }
        }
        /// <summary>
        /// 选择绑定值(真实)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReallyLinkRegion_Click(object sender, EventArgs e)
        {
            // Same single-cell loop, but it fills the real-value textbox for the linked value.
            if (ThisAddin.ActiveWorkbook == null) return;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(HideLazy));
            th.Start();
            try
            {
                Range range;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, textBoxReallyLinkRegion.Text);
                    if (range != null)
                    {
                        if (range.Count > 1)
                        {
                            MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                            range.Dispose();
                            continue; ;
                        }
                        this.textBoxReallyLinkRegion.Text = range.Worksheet.Name + "!" + range.Address;
                        range.Dispose();
                    }
                    break;
                }
            }
            finally
            {
                this.Show();
            }

        }
        /// <summary>
        /// 字体颜色Alpha变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxAlpha_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the background colour's RGB and replaces only its alpha. Selecting 0, for
            // example, makes the label fully transparent.
            var comboBox = (ComboBox)sender;
            var originColor = this.labelBackGroundColour.BackColor;
            Color c = Color.FromArgb(int.Parse(comboBox.Text), originColor.R, originColor.G, originColor.B);
            this.labelBackGroundColour.BackColor = c;
        }

        /// <summary>
        /// 选择抬头单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonTitle_Click(object sender, EventArgs e)
        {
            // Same single-cell loop as the link pickers. The chosen cell address goes into
            // textBoxTitle.
            if (ThisAddin.ActiveWorkbook == null) return;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(HideLazy));
            th.Start();
            try
            {
                Range range;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, textBoxTitle.Text);
                    if (range != null)
                    {
                        if (range.Count > 1)
                        {
                            MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                            range.Dispose();
                            continue; ;
                        }
                        this.textBoxTitle.Text = range.Worksheet.Name + "!" + range.Address;
                        range.Dispose();
                    }
                    break;
                }
            }
            finally
            {
                this.Show();
            }
        }

        #endregion

    }
}
