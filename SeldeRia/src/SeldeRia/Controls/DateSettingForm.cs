/*
 * Lets the user bind a worksheet picture to a date or date-interval parameter and style it, then
 * renders that style as a PNG and inserts it into the active sheet. The caller constructs the form
 * with an existing or null ControlField, may copy an existing shape's geometry through SetPositon,
 * and must call HaveParam before showing it, because the Load path reads DateParams. On Load the
 * option lists are filled and the stored DateStyle is copied back into the controls, while
 * comboBoxDataParam_SelectedIndexChanged keeps CurrentParam and the visible style groups in step
 * with the chosen parameter. buttonOK_Click validates, writes the controls into controlField,
 * draws the image through DrawDateImage and its two helpers, and adds the picture with its name
 * and placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using static SeldeRia.ExcelAddin;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia.Resource;
using Application = NetOffice.ExcelApi.Application;
using FileUitl = WordAddInBase.Util.FileUitl;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using TextBox = System.Windows.Forms.TextBox;
using Button = System.Windows.Forms.Button;
using Parameter = Talsarix.WebClient.Parameter;

namespace SeldeRia.Controls
{
    public partial class DateSettingForm : SettingBase
    {


        /// <summary>
        /// Parameters of type DATE or DATE_INTERVAL, built by HaveParam in the same order as the
        /// aliases in comboBoxDataParam. CurrentParam is looked up in this list by alias.
        /// </summary>
        List<Parameter> DateParams { get; set; }

        /// <summary>
        /// Location of groupBoxDate as laid out by the designer. The DATE_INTERVAL branch of
        /// comboBoxDataParam_SelectedIndexChanged moves the group back here after the DATE branch
        /// has moved it up.
        /// </summary>
        private System.Drawing.Point DateOrgPosition { get; set; }

        /// <summary>
        /// 当前的选中的值
        /// </summary>
        private Parameter CurrentParam { get; set; }

        /// <summary>
        /// Creates the dialog for a new control when field is null, or for editing the given field
        /// otherwise.
        /// </summary>
        public DateSettingForm(ControlField field)
        {
            // Must run before any control is touched, since every control field is created inside
            // it.
            InitializeComponent();

            // Captured straight after InitializeComponent, before any parameter switch can move
            // the group, so it holds the designer position.
            DateOrgPosition = groupBoxDate.Location;
            // A null field means a new control: a blank ControlField with an empty DateStyle is
            // created so the Load handlers can read DateStyle without null checks.
            if (field == null)
            {
                this.controlField = new ControlField();
                this.controlField.DateStyle = new DateStyle();
                InitPosition();
            }
            else
            {
                // Kept as the object that InitCustomData reads from and buttonOK_Click writes
                // into.
                this.controlField = field;
            }
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="shape"></param>
        public void SetPositon(Shape shape)
        {
            // Copies the shape's placement into the radio buttons. A placement other than these
            // two leaves the designer default, which is free-floating, checked.
            if (shape.Placement == XlPlacement.xlFreeFloating)
            {
                radioButtonXlFreeFloating.Checked = true;
            }
            else if (shape.Placement == XlPlacement.xlMove)
            {
                radioButtonXlMove.Checked = true;
            }

            // These values later size both the rendered bitmap and the picture that buttonOK_Click
            // adds. shapeName is the name reused for an edited, as opposed to new, control.
            this.left = shape.Left;
            this.top = shape.Top;
            this.width = shape.Width;
            this.height = shape.Height;
            this.shapeName = shape.Name;
        }

        /// <summary>
        /// 检查参数是否满足
        /// </summary>
        /// <returns></returns>
        public bool HaveParam()
        {
            // Fills paramsObjs, which the filter below and InitCustomData both read.
            GetParamsObject();
            // Null entries are skipped; only DATE and DATE_INTERVAL parameters can be bound by
            // this form.
            DateParams =
                paramsObjs.WholeParamDict.Values.ToList().Where(p => p != null
                                                                  && (p.componentType == ComponentType.DATE
                                                                      || p.componentType == ComponentType.DATE_INTERVAL)).ToList();

            var validFlag = DateParams.Count != 0;
            if (validFlag)
            {
                // Aliases go into the list in DateParams order, so an alias shown in the combo can
                // be mapped back with DateParams.Find.
                comboBoxDataParam.Items.AddRange((from pn in DateParams
                                                  select pn.alias).ToArray());
                // Selecting the first alias raises comboBoxDataParam_SelectedIndexChanged, which
                // sets CurrentParam. IsInitFinish is not yet set at this point, so that handler
                // does no resizing.
                comboBoxDataParam.SelectedIndex = 0;
            }
            // With no date parameters the user is told and false is returned, so the caller can
            // avoid showing an empty dialog.
            if (!validFlag)
            {
                MessageBox.Show(SeldaRa.DateSettingForm_HaveNoDateControl);
            }

            return validFlag;
        }

        /// <summary>
        /// 窗口加载完后初始化各控件
        /// </summary>
        private void ControlsSettingForm_Load(object sender, EventArgs e)
        {
            // The lists must be filled before InitCustomData restores values into them.
            InitSystemDefault();
            InitCustomData();
        }

        /// <summary>
        /// 系统默认值初始化
        /// </summary>
        private void InitSystemDefault()
        {
            Bitmap image = RibbonUI.TableSelectCell;
            image = RibbonUI.getColor;
            buttonFrequencyBackgroundColor.Image = image;
            buttonFrequencyBorderColour.Image = image;
            buttonFrequencyArrowColor.Image = image;
            buttonFrequencyFontColour.Image = image;
            buttonDateBackgroundColor.Image = image;
            buttonDateBorderColour.Image = image;
            buttonDateArrowColor.Image = image;
            buttonDateFontColour.Image = image;

            // Both font combos receive the same list of font names. CheckSettings later checks
            // typed names against that same source.
            FontUtils fontUtils = new FontUtils();
            talsarixComboBoxFrequencyFont.Items.AddRange(fontUtils.GetAllFontNames());
            talsarixComboBoxDateFont.Items.AddRange(fontUtils.GetAllFontNames());

            // The combos show the keys of fontFigure; the matching values are what DateStyle
            // stores.
            talsarixComboBoxFrequencyFontFigure.Items.AddRange(fontFigure.Keys.ToArray());
            talsarixComboBoxDateFontFigure.Items.AddRange(fontFigure.Keys.ToArray());

            // Adds alpha choices 0 to 255 inclusive, 256 items per combo, as ints.
            // DrawCommonDatePart and DrawFrequencyPart later parse the stored text back with
            // int.Parse.
            for (int i = 0; i <= 255; i++)
            {
                comboBoxFrequencyBackgroundAlpha.Items.Add(i);
                comboBoxDateBackgroundAlpha.Items.Add(i);
            }
            talsarixComboBoxFrequencyFontSize.Items.AddRange(fontSize);
            talsarixComboBoxDateFontSize.Items.AddRange(fontSize);
        }

        /// <summary>
        /// 初始化上次处理的值
        /// </summary>
        private void InitCustomData()
        {
            // Values are set through Text, so a stored value that is missing from the list still
            // appears in the combo.
            comboBoxFrequencyBackgroundAlpha.Text = controlField.DateStyle.FrequencyBackgroundAlpha;
            comboBoxDateBackgroundAlpha.Text = controlField.DateStyle.DateBackgroundAlpha;
            talsarixComboBoxFrequencyFontSize.Text = controlField.DateStyle.FrequencyFontSize;
            talsarixComboBoxDateFontSize.Text = controlField.DateStyle.DateFontSize;


            // DateStyle stores a fontFigure value, and the display key is found at the same index
            // among the keys. A null or empty value leaves the combo blank.
            var figure = controlField.DateStyle.FrequencyFontFigure;
            var index = 0;
            if (!string.IsNullOrEmpty(figure))
            {
                index = fontFigure.Values.ToList().FindIndex(a => a == figure);
                if (index > 0)
                {
                    talsarixComboBoxFrequencyFontFigure.Text = fontFigure.Keys.ToArray()[index];
                }
            }

            figure = controlField.DateStyle.DateFontFigure;
            if (!string.IsNullOrEmpty(figure))
            {
                index = fontFigure.Values.ToList().FindIndex(a => a == figure);
                if (index > 0)
                {
                    talsarixComboBoxDateFontFigure.Text = fontFigure.Keys.ToArray()[index];
                }
            }

            // Font names are restored as plain text; CheckSettings re-validates them when OK is
            // pressed.
            talsarixComboBoxDateFont.Text = controlField.DateStyle.DateFont;
            talsarixComboBoxFrequencyFont.Text = controlField.DateStyle.FrequencyFont;

            // Loads each stored colour into its text box through RGB. textBoxColour_TextChanged
            // then tints the box when its text is a valid hex colour.
            RGB(textBoxFrequencyBackgroundColor, controlField.DateStyle.FrequencyBackgroundColor);
            RGB(textBoxFrequencyBorderColour, controlField.DateStyle.FrequencyBorderColor);
            RGB(textBoxFrequencyArrowColor, controlField.DateStyle.FrequencyArrowColor);
            RGB(textBoxFrequencyFontColour, controlField.DateStyle.FrequencyFontColor);


            RGB(textBoxDateBackgroundColor, controlField.DateStyle.DateBackgroundColor);
            RGB(textBoxDateBorderColour, controlField.DateStyle.DateBorderColor);
            RGB(textBoxDateArrowColor, controlField.DateStyle.DateArrowColor);
            RGB(textBoxDateFontColour, controlField.DateStyle.DateFontColor);

            // Restores the bound parameter, first by ID and then, if no ID matches, by alias.
            if (controlField.DataSource != null)
            {
                if (!string.IsNullOrEmpty(controlField.DataSource.ParamID))
                {
                    var isFindByid = false;
                    foreach (var item in paramsObjs.ParamDict)
                    {
                        // Two IDs are treated as the same parameter when their first and third
                        // dot-separated segments agree, so a differing middle segment still
                        // matches. Every ID compared here needs at least three segments. The first
                        // match wins.
                        var reportIdPart = item.Value.Id.Split('.');
                        var sourceReportIdPart = controlField.DataSource.ParamID.Split('.');
                        if (reportIdPart[0] == sourceReportIdPart[0] &&
                            reportIdPart[2] == sourceReportIdPart[2])
                        {
                            comboBoxDataParam.Text = item.Value.Alias;
                            isFindByid = true;
                            break;
                        }
                    }
                    if (!isFindByid)
                    {
                        // Alias fallback, used when no ID matched.
                        var paramObj = GetParamByAlias(controlField.DataSource.ParamAlias, paramsObjs.ParamDict);
                        if (paramObj != null)
                        {
                            comboBoxDataParam.Text = paramObj.Alias;
                        }
                    }
                }
            }
            // From here on, parameter switches may resize the date group; the call below applies
            // that layout once for the restored selection.
            IsInitFinish = true;
            // Called directly because setting Text during loading may fire the event before
            // IsInitFinish was true, when its resizing was skipped.
            comboBoxDataParam_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// 点击保存按钮时的校验
        /// </summary>
        /// <returns></returns>
        private bool CheckSettings()
        {
            // Both font-style combos must hold a key of fontFigure or be empty. The frequency one
            // is checked only while its group is enabled, that is, for DATE_INTERVAL parameters.
            var validFlag = !string.IsNullOrEmpty(talsarixComboBoxDateFontFigure.Text);
            if (validFlag &&
                !fontFigure.Keys.ToArray().Contains(talsarixComboBoxDateFontFigure.Text))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontFigure_NotExist);
                return false;
            }

            validFlag = talsarixComboBoxFrequencyFontFigure.Enabled && !string.IsNullOrEmpty(talsarixComboBoxFrequencyFontFigure.Text);
            if (validFlag &&
                !fontFigure.Keys.ToArray().Contains(talsarixComboBoxFrequencyFontFigure.Text))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontFigure_NotExist);
                return false;
            }

            int sizeResult = 0;
            // Here validFlag means invalid: true when a non-empty size is not an integer or falls
            // outside 1 to 409. For example "12" passes, while "0", "410" and "abc" fail. Empty
            // passes and leaves the drawing default of 12. Both sizes are checked whatever the
            // parameter type.
            validFlag = !string.IsNullOrEmpty(talsarixComboBoxFrequencyFontSize.Text) && (!int.TryParse(talsarixComboBoxFrequencyFontSize.Text, out sizeResult) || sizeResult > 409 || sizeResult < 1);
            validFlag = validFlag || (!string.IsNullOrEmpty(talsarixComboBoxDateFontSize.Text) && (!int.TryParse(talsarixComboBoxDateFontSize.Text, out sizeResult) || sizeResult > 409 || sizeResult < 1));
            if (validFlag)
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontSize_OutOfRange);
                return false;
            }

            // A non-empty font name, trimmed, must be installed. The frequency font is again
            // checked only while its combo is enabled.
            validFlag = false;
            var fonts = new FontUtils();
            var installFonts = fonts.GetAllFontNames();
            validFlag = !string.IsNullOrEmpty(talsarixComboBoxDateFont.Text) &&
                        !installFonts.Contains(talsarixComboBoxDateFont.Text.Trim());
            validFlag |= talsarixComboBoxFrequencyFont.Enabled && !string.IsNullOrEmpty(talsarixComboBoxFrequencyFont.Text) &&
                         !installFonts.Contains(talsarixComboBoxFrequencyFont.Text.Trim());
            if (validFlag)
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_Font_NotExist);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 单击确定按钮
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs the field checks above, then CheckTextBoxVallue over every control on the tabs.
            // Either failing keeps the dialog open with nothing saved to the sheet.
            if (!CheckSettings())
                return;

            if (!CheckTextBoxVallue(this.tabControl))
            {
                return;
            }
            // An edited field may carry no DateStyle, and every assignment below writes into it.
            if (this.controlField.DateStyle == null)
            {
                this.controlField.DateStyle = new DateStyle();
            }
            this.controlField.DateStyle.FrequencyBackgroundAlpha = comboBoxFrequencyBackgroundAlpha.Text;
            this.controlField.DateStyle.DateBackgroundAlpha = comboBoxDateBackgroundAlpha.Text;
            this.controlField.DateStyle.FrequencyFontSize = talsarixComboBoxFrequencyFontSize.Text;
            this.controlField.DateStyle.DateFontSize = talsarixComboBoxDateFontSize.Text;
            this.controlField.DateStyle.DateFont = talsarixComboBoxDateFont.Text;
            this.controlField.DateStyle.FrequencyFont = talsarixComboBoxFrequencyFont.Text;

            // The displayed key is translated to the stored fontFigure value; CheckSettings has
            // already ensured the key exists. An empty combo leaves the previous value unchanged.
            if (!string.IsNullOrEmpty(talsarixComboBoxDateFontFigure.Text))
            {
                this.controlField.DateStyle.DateFontFigure = fontFigure[talsarixComboBoxDateFontFigure.Text];
            }
            if (!string.IsNullOrEmpty(talsarixComboBoxFrequencyFontFigure.Text))
            {
                this.controlField.DateStyle.FrequencyFontFigure = fontFigure[talsarixComboBoxFrequencyFontFigure.Text];
            }
            // ParseRGB signals a bad colour with PropertyException. The message is shown with a
            // hint, and the dialog stays open without a picture being drawn.
            try
            {
                this.controlField.DateStyle.FrequencyBackgroundColor = ParseRGB(textBoxFrequencyBackgroundColor);
                this.controlField.DateStyle.FrequencyBorderColor = ParseRGB(textBoxFrequencyBorderColour);
                this.controlField.DateStyle.FrequencyArrowColor = ParseRGB(textBoxFrequencyArrowColor);
                this.controlField.DateStyle.FrequencyFontColor = ParseRGB(textBoxFrequencyFontColour);

                this.controlField.DateStyle.DateBackgroundColor = ParseRGB(textBoxDateBackgroundColor);
                this.controlField.DateStyle.DateBorderColor = ParseRGB(textBoxDateBorderColour);
                this.controlField.DateStyle.DateArrowColor = ParseRGB(textBoxDateArrowColor);
                this.controlField.DateStyle.DateFontColor = ParseRGB(textBoxDateFontColour);
            }
            catch (PropertyException exception)
            {
                MessageBox.Show(exception.Message + SeldaRa.ControlsSettingForm_RGB);
                return;
            }

            // The data source is rebuilt on each OK press, so a cleared parameter selection leaves
            // it with only SourceType set.
            this.controlField.DataSource = new MappedSource();
            controlField.DataSource.SourceType = "2";
            if (!string.IsNullOrEmpty(comboBoxDataParam.Text))
            {
                // The first ParamDict entry whose alias equals the selection supplies the stored
                // ID and alias, and CheckParamsIsUsed is given both.
                foreach (var item in paramsObjs.ParamDict)
                {
                    if (item.Value.Alias == comboBoxDataParam.Text)
                    {
                        this.controlField.DataSource.ParamID = item.Value.Id;
                        this.controlField.DataSource.ParamAlias = item.Value.Alias;
                        CheckParamsIsUsed(item.Value.Id, item.Value.Alias);
                        break;
                    }
                }
            }

            // The PNG is drawn at a larger pixel size than the shape. AddPicture below scales it
            // into left, top, width and height from SetPositon or InitPosition.
            var path = DrawDateImage(this.controlField);
            Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            var dateShape = worksheet.Shapes.AddPicture(path, NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue,
                NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue, this.left, this.top, this.width,
                this.height);

            // The temporary PNG is removed once the picture has been added.
            FileUitl.SafeDelete(path);

            this.controlField.ShapeId = dateShape.ID;
            // Becomes "DATE" or "DATE_INTERVAL" and, lowercased, the prefix of a new shape's name.
            this.controlField.Type = CurrentParam.componentType.ToString().ToUpper();
            if (newControl)
            {
                // A new shape is named from the type plus the index returned by getSameSharpIndex,
                // for example "date" followed by that number. An edited shape keeps the name
                // captured in SetPositon.
                var index = ExcelAddin.ThisAddin.getSameSharpIndex(1, this.controlField.Type.ToLower(), worksheet.Shapes);
                dateShape.Name = this.controlField.Type.ToLower() + index;
            }
            else
            {
                dateShape.Name = this.shapeName;
            }
            if (radioButtonXlFreeFloating.Checked)
            {
                dateShape.Placement = XlPlacement.xlFreeFloating;
            }
            else if (radioButtonXlMove.Checked)
            {
                dateShape.Placement = XlPlacement.xlMove;
            }
            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 根据用户界面的参数画出导入的图形
        /// </summary>
        /// <param name="controlField"></param>
        /// <returns></returns>
        private string DrawDateImage(ControlField controlField)
        {
            // Pixel size of the bitmap: 1.4 times the width and 1.32 times the height, rounded.
            // For example, a 100 by 20 shape gives 140 by 26, since 26.4 rounds to 26.
            var totalWidth = (int)Math.Round(this.width * 1.4);
            var totalHeight = (int)Math.Round(this.height * 1.32);
            Bitmap totalBitmap = new Bitmap(totalWidth, totalHeight);

            Graphics g = Graphics.FromImage(totalBitmap);
            g.SmoothingMode = SmoothingMode.HighQuality;
            var margin = 1;
            var radius = 1;


            // A DATE parameter draws only the date box. A DATE_INTERVAL draws the frequency box,
            // which itself calls DrawCommonDatePart for the date box to its right. Other types
            // leave the bitmap blank.
            if (CurrentParam.componentType == ComponentType.DATE)
            {
                DrawCommonDatePart(totalWidth, totalHeight, margin, radius, g);
            }
            else if (CurrentParam.componentType == ComponentType.DATE_INTERVAL)
            {
                DrawFrequencyPart(totalWidth, totalHeight, margin, radius, g);
            }


            // Saved as PNG to a fresh temp file; buttonOK_Click deletes it after inserting.
            var path = Path.GetTempFileName();
            totalBitmap.Save(path, ImageFormat.Png);
            return path;
        }



        /// <summary>
        /// Draws the date box into g: a rounded rectangle, a drop-down mark or calendar image at
        /// the right, and the date text. offetWidth shifts the box's left edge to the right so the
        /// frequency box can sit in front of it. dateImageWidth places the calendar image for
        /// DATE_INTERVAL.
        /// </summary>
        private void DrawCommonDatePart(int width, int height, int margin, int radius, Graphics g, int offetWidth = 0, int dateImageWidth = 0)
        {
            GraphicsPath dateBoxGraphicsPath = new GraphicsPath();
            // Outline runs clockwise from the top-left: top edge, top-right arc, right edge, and
            // so on. x spans margin+offetWidth to width-2*margin and y spans margin to
            // height-2*margin. With width 140, height 26, margin 1, radius 1 and no offset, the
            // top edge runs from (2,1) to (137,1) and the bottom edge lies at y 24.
            dateBoxGraphicsPath.AddLine(new Point(margin + radius + offetWidth, margin),
                new Point(width - margin * 2 - radius, margin));
            dateBoxGraphicsPath.AddArc(new Rectangle(width - margin * 2 - radius * 2, margin, radius * 2, radius * 2), 270, 90);

            dateBoxGraphicsPath.AddLine(new Point(width - margin * 2, margin + radius),
                new Point(width - margin * 2, height - margin * 2 - radius));
            dateBoxGraphicsPath.AddArc(new Rectangle(width - margin * 2 - radius * 2, height - margin * 2 - radius * 2, radius * 2, radius * 2), 0, 90);

            dateBoxGraphicsPath.AddLine(new Point(width - margin * 2 - radius, height - margin * 2),
                new Point(margin + radius + offetWidth, height - margin * 2));
            dateBoxGraphicsPath.AddArc(new Rectangle(margin + offetWidth, height - margin * 2 - radius * 2, radius * 2, radius * 2), 90, 90);

            dateBoxGraphicsPath.AddLine(new Point(margin + offetWidth, height - margin * 2 - radius),
                new Point(margin + offetWidth, margin + radius));
            dateBoxGraphicsPath.AddArc(new Rectangle(margin + offetWidth, margin, radius * 2, radius * 2), 180, 90);

            // Background defaults to opaque white. A stored colour goes through a scratch TextBox,
            // whose BackColor holds the result of RGB. Its alpha is the stored 0 to 255 value, or
            // 255 when that value is empty.
            Color dateBoxBackgroundColor = Color.White;
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateBackgroundColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.DateBackgroundColor);
                dateBoxBackgroundColor = Color.FromArgb(string.IsNullOrEmpty(controlField.DateStyle.DateBackgroundAlpha) ? 255 : int.Parse(controlField.DateStyle.DateBackgroundAlpha), tb.BackColor);
            }

            g.FillPath(new SolidBrush(dateBoxBackgroundColor), dateBoxGraphicsPath);
            dateBoxBackgroundColor = Color.FromArgb(-6965017);
            // The border uses the stored border colour, or a fixed fallback colour when none is
            // stored.
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateBorderColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.DateBorderColor);
                dateBoxBackgroundColor = tb.BackColor;
            }
            else
            {
                dateBoxBackgroundColor = Color.FromArgb(-4473925);
            }

            Pen borderPen = new Pen(dateBoxBackgroundColor, 1);
            g.DrawPath(borderPen, dateBoxGraphicsPath);
            GraphicsPath triangleGraphicsPath = new GraphicsPath();

            // A V-shaped mark made of two 2-pixel strokes, centred vertically near the right edge.
            // With width 140, height 26, margin 1 and no offset, it runs (126,11) to (131,15) to
            // (136,11).
            triangleGraphicsPath = new GraphicsPath();
            triangleGraphicsPath.AddLine(new Point(width - margin - 14 + offetWidth, height / 2 - 2), new Point(width - margin - 9 + offetWidth, height / 2 + 2));
            triangleGraphicsPath.AddLine(new Point(width - margin - 9 + offetWidth, height / 2 + 2), new Point(width - margin - 4 + offetWidth, height / 2 - 2));
            dateBoxBackgroundColor = Color.Black;

            // For DATE_INTERVAL the calendar image replaces the mark, placed at x = width -
            // dateImageWidth - margin, for example 140-16-1 = 123, and y = margin. The mark and
            // DateArrowColor apply only to DATE, which is why
            // comboBoxDataParam_SelectedIndexChanged shows the arrow-colour panel only for DATE.
            if (CurrentParam.componentType == ComponentType.DATE_INTERVAL)
            {
                g.DrawImage(SeldaRa.dateControl, new Point(width - dateImageWidth - margin, margin));
            }
            else
            {
                if (!string.IsNullOrEmpty(controlField.DateStyle.DateArrowColor))
                {
                    TextBox tb = new TextBox();
                    RGB(tb, controlField.DateStyle.DateArrowColor);
                    dateBoxBackgroundColor = tb.BackColor;
                }
                else
                {
                    dateBoxBackgroundColor = Color.Black;
                }

                borderPen = new Pen(dateBoxBackgroundColor, 2);
                g.DrawPath(borderPen, triangleGraphicsPath);
            }

            #region 写文本
            // The text area starts just inside the box's left edge and is vertically centred and
            // left-aligned. Sizes are in pixels because the Font below uses GraphicsUnit.Pixel.
            var rectangleF = new RectangleF(margin * 2 + offetWidth, 0, width, height);
            var format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Near;
            var fontType = "宋体";
            var fontSize = 12;
            var fontStyle = FontStyle.Regular;
            var fontColor = Color.Black;
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateFont))
            {
                fontType = controlField.DateStyle.DateFont;
            }
            // Only the stored values "Bold", "Italic" and "Bold|Italic" change the style; anything
            // else draws regular.
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateFontFigure))
            {
                if (controlField.DateStyle.DateFontFigure == "Bold")
                {
                    fontStyle = FontStyle.Bold;
                }

                if (controlField.DateStyle.DateFontFigure == "Italic")
                {
                    fontStyle = FontStyle.Italic;
                }
                if (controlField.DateStyle.DateFontFigure == "Bold|Italic")
                {
                    fontStyle = FontStyle.Bold | FontStyle.Italic;
                }
            }
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateFontSize))
            {
                // int.Parse throws on non-numeric text; values saved through buttonOK_Click have
                // passed the 1 to 409 check.
                fontSize = int.Parse(controlField.DateStyle.DateFontSize);
            }
            if (!string.IsNullOrEmpty(controlField.DateStyle.DateFontColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.DateFontColor);
                fontColor = tb.BackColor;
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Today's date in yyyy-MM-dd is shown unless the parameter's default value is a JSON
            // array whose first element is itself indexable. In that case its first inner item is
            // shown, so [["x"]] displays x. Any parse or index failure is swallowed and keeps
            // today's date.
            var text = DateTime.Now.ToString("yyyy-MM-dd");
            if (!string.IsNullOrEmpty(CurrentParam.defaultValue))
            {
                try
                {
                    var jArray = JArray.Parse(CurrentParam.defaultValue);
                    text = jArray[0][0].ToString();
                }
                catch
                {
                }
            }
            g.DrawString(text, new System.Drawing.Font(fontType, fontSize, fontStyle, GraphicsUnit.Pixel),
                new SolidBrush(fontColor), rectangleF, format);
            #endregion
        }


        /// <summary>
        /// 根据用户界面上填写的颜色等画出图像
        /// </summary>
        /// <param name="totalWidth"></param>
        /// <param name="height"></param>
        /// <param name="margin"></param>
        /// <param name="radius"></param>
        /// <param name="g"></param>
        private string DrawFrequencyPart(int totalWidth, int height, int margin, int radius, Graphics g)
        {
            #region  设置频度长度
            Bitmap frequencyBitmap = new Bitmap(totalWidth, height);
            g.SmoothingMode = SmoothingMode.HighQuality;
            var frequencyBoxGraphicsPath = new GraphicsPath();

            var format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Near;
            // Same font defaults and fontFigure mapping as the date part, but read from the
            // Frequency* settings.
            var fontType = "宋体";
            var fontSize = 12;
            var fontStyle = FontStyle.Regular;
            var fontColor = Color.Black;
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyFont))
            {
                fontType = controlField.DateStyle.FrequencyFont;
            }
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyFontFigure))
            {
                if (controlField.DateStyle.FrequencyFontFigure == "Bold")
                {
                    fontStyle = FontStyle.Bold;
                }

                if (controlField.DateStyle.FrequencyFontFigure == "Italic")
                {
                    fontStyle = FontStyle.Italic;
                }
                if (controlField.DateStyle.FrequencyFontFigure == "Bold|Italic")
                {
                    fontStyle = FontStyle.Bold | FontStyle.Italic;
                }
            }
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyFontSize))
            {
                fontSize = int.Parse(controlField.DateStyle.FrequencyFontSize);
            }
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyFontColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.FrequencyFontColor);
                fontColor = tb.BackColor;
            }
            // The label is chosen from the multiCalendarType bitmask in componentDefine. Bit i
            // selects entry i of the array below, and the lowest set bit wins. For example, 12
            // (binary 1100) has bit 2 as its lowest set bit and shows Season. A mask with none of
            // the seven low bits set, or an empty componentDefine, keeps Year.
            var text = SeldaRa.Year;

            var dateMultType = new string[] { SeldaRa.Year,
                SeldaRa.HalfYear,SeldaRa.Season,
                SeldaRa.Month,SeldaRa.TenDays,
                SeldaRa.Week,SeldaRa.Day };
            if (CurrentParam.componentDefine != null && CurrentParam.componentDefine != "")
            {
                var cd = JToken.Parse(CurrentParam.componentDefine);
                // componentDefine must be JSON with a multiCalendarType value that parses as an
                // int, or this line throws.
                var calendarType = int.Parse(cd["multiCalendarType"].ToString());
                for (int i = 0; i < dateMultType.Count(); i++)
                {
                    var result = (int)Math.Pow(2, i) & calendarType;
                    if (result != 0)
                    {
                        text = dateMultType[i];
                        break;
                    }
                }
            }

            var textSizeF = g.MeasureString(text, new System.Drawing.Font(fontType, fontSize, fontStyle, GraphicsUnit.Pixel));

            // The frequency box is the measured label width, truncated, plus 20 pixels for padding
            // and the drop-down mark. A label measuring 24.7 gives 44.
            var widthOfFirstPart = (int)textSizeF.Width + 20;

            // Same clockwise rounded outline as the date box, spanning x from margin to
            // widthOfFirstPart-2*margin.
            frequencyBoxGraphicsPath.AddLine(new Point(margin + radius, margin),
                new Point(widthOfFirstPart - margin * 2 - radius, margin));
            frequencyBoxGraphicsPath.AddArc(new Rectangle(widthOfFirstPart - margin * 2 - radius * 2, margin, radius * 2, radius * 2), 270, 90);

            frequencyBoxGraphicsPath.AddLine(new Point(widthOfFirstPart - margin * 2, margin + radius),
                new Point(widthOfFirstPart - margin * 2, height - margin * 2 - radius));
            frequencyBoxGraphicsPath.AddArc(new Rectangle(widthOfFirstPart - margin * 2 - radius * 2, height - margin * 2 - radius * 2, radius * 2, radius * 2), 0, 90);

            frequencyBoxGraphicsPath.AddLine(new Point(widthOfFirstPart - margin * 2 - radius, height - margin * 2),
                new Point(margin + radius, height - margin * 2));
            frequencyBoxGraphicsPath.AddArc(new Rectangle(margin, height - margin * 2 - radius * 2, radius * 2, radius * 2), 90, 90);

            frequencyBoxGraphicsPath.AddLine(new Point(margin, height - margin * 2 - radius),
                new Point(margin, margin + radius));
            frequencyBoxGraphicsPath.AddArc(new Rectangle(margin, margin, radius * 2, radius * 2), 180, 90);

            Color frequencyBoxBackgroundColor = Color.White;
            // Fill colour and alpha follow the same rule as the date box, using the Frequency*
            // settings.
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyBackgroundColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.FrequencyBackgroundColor);
                frequencyBoxBackgroundColor = Color.FromArgb(string.IsNullOrEmpty(controlField.DateStyle.FrequencyBackgroundAlpha) ? 255 : int.Parse(controlField.DateStyle.FrequencyBackgroundAlpha), tb.BackColor);
            }

            g.FillPath(new SolidBrush(frequencyBoxBackgroundColor), frequencyBoxGraphicsPath);

            GraphicsPath triangleGraphicsPath = new GraphicsPath();

            triangleGraphicsPath = new GraphicsPath();
            // Drop-down mark at the right end of the frequency box, drawn with the same offsets as
            // the date box mark.
            triangleGraphicsPath.AddLine(new Point(widthOfFirstPart - margin - 14, height / 2 - 2), new Point(widthOfFirstPart - margin - 9, height / 2 + 2));
            triangleGraphicsPath.AddLine(new Point(widthOfFirstPart - margin - 9, height / 2 + 2), new Point(widthOfFirstPart - margin - 4, height / 2 - 2));
            frequencyBoxBackgroundColor = Color.FromArgb(-6965017);

            // Border colour falls back to the same fixed colour as the date box when none is
            // stored.
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyBorderColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.FrequencyBorderColor);
                frequencyBoxBackgroundColor = tb.BackColor;
            }
            else
            {
                frequencyBoxBackgroundColor = Color.FromArgb(-4473925);
            }

            Pen borderPen = new Pen(frequencyBoxBackgroundColor, 1);
            g.DrawPath(borderPen, frequencyBoxGraphicsPath);
            frequencyBoxBackgroundColor = Color.Black;
            // The frequency arrow is always drawn, in the stored arrow colour or black.
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyArrowColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.FrequencyArrowColor);
                frequencyBoxBackgroundColor = tb.BackColor;
            }
            else
            {
                frequencyBoxBackgroundColor = Color.Black;
            }

            borderPen = new Pen(frequencyBoxBackgroundColor, 2);
            g.DrawPath(borderPen, triangleGraphicsPath);

            // The label area starts 2 pixels in and is as wide as the frequency box, vertically
            // centred.
            var rectangleF = new RectangleF(margin * 2, 0, widthOfFirstPart, height);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            if (!string.IsNullOrEmpty(controlField.DateStyle.FrequencyFontColor))
            {
                TextBox tb = new TextBox();
                RGB(tb, controlField.DateStyle.FrequencyFontColor);
                frequencyBoxBackgroundColor = tb.BackColor;
            }
            else
            {
                frequencyBoxBackgroundColor = Color.Black;
            }
            g.DrawString(text, new System.Drawing.Font(fontType, fontSize, fontStyle, GraphicsUnit.Pixel),
                new SolidBrush(frequencyBoxBackgroundColor), rectangleF, format);

            #endregion

            // The date box starts at offset widthOfFirstPart - margin, so its left edge at margin
            // + offset sits just right of the frequency box. With widthOfFirstPart 44 the
            // frequency box ends at x 42 and the date box begins at x 44. Passing 16 places the
            // calendar image 16 pixels in from the right.
            DrawCommonDatePart(totalWidth, height, margin, radius, g, widthOfFirstPart - margin, 16);

            var path = Path.GetTempFileName();
            frequencyBitmap.Save(path, ImageFormat.Png);
            return path;
        }



        /// <summary>
        /// 单击取消按钮
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog with Cancel; controlField and the sheet are left untouched.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 颜色文本框内容改变时同步背景色
        /// </summary>
        private void textBoxColour_TextChanged(object sender, EventArgs e)
        {
            // Shared by all eight colour boxes. Six bare hex digits get a "#" prefix; that
            // assignment raises TextChanged again, and the second pass handles the prefixed text.
            TextBox colourTb = sender as TextBox;
            if (new Regex("^[0-9a-fA-F]{6}$").IsMatch(colourTb.Text))
            {
                colourTb.Text = "#" + colourTb.Text;
                return;
            }
            // Empty or malformed text resets the box to a new TextBox's default BackColor.
            if (colourTb.Text == "" || !new Regex("^#[0-9a-fA-F]{6}$").IsMatch(colourTb.Text))
            {
                colourTb.BackColor = new TextBox().BackColor;
                return;
            }
            // Adds 0xFF000000 to make the colour opaque; the unchecked cast back to int keeps the
            // ARGB bits. For example, "#FF8800" becomes 0xFFFF8800, which is R 255, G 136, B 0.
            colourTb.BackColor = Color.FromArgb((int)(Convert.ToInt32(colourTb.Text.Substring(1), 16) + 0xFF000000L));
        }

        /// <summary>
        /// 单击显示颜色设置窗体
        /// </summary>
        private void buttonColorClick(object sender, EventArgs e)
        {
            // Shared by all eight colour buttons. The paired text box is found by name, with
            // "button" replaced by "textBox"; for example buttonDateFontColour pairs with
            // textBoxDateFontColour. Find searches nested panels too, and [0] throws if no box has
            // the derived name.
            Button btn = sender as Button;
            TextBox dateDateBackgroundColorTb =
                (TextBox)this.Controls.Find("textBox" + btn.Name.Substring("button".Length), true)[0];

            ColorDialog cd = new ColorDialog();
            if (!CheckBasicColor(dateDateBackgroundColorTb.BackColor))
            {
                // A colour that CheckBasicColor rejects is offered as a custom colour.
                // CustomColors takes 0x00BBGGRR values, hence the blue-green-red shifts.
                cd.CustomColors = new int[] { dateDateBackgroundColorTb.BackColor.B << 16 | dateDateBackgroundColorTb.BackColor.G << 8 | dateDateBackgroundColorTb.BackColor.R };
            }
            cd.Color = dateDateBackgroundColorTb.BackColor;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                dateDateBackgroundColorTb.BackColor = cd.Color;
                // ToArgb in hex is eight digits, for example FFFF0000 for red. Dropping the alpha
                // pair gives "#FF0000". Setting Text then re-runs textBoxColour_TextChanged.
                dateDateBackgroundColorTb.Text = "#" + cd.Color.ToArgb().ToString("X").Substring(2);
            }
        }

        /// <summary>
        /// 切换参数时调整样式面板
        /// </summary>
        private void comboBoxDataParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Finds the parameter with the chosen alias. Null, possible when the text matches no
            // alias, leaves the layout as it is.
            CurrentParam = DateParams.Find(i => i.alias == comboBoxDataParam.Text);

            if (CurrentParam != null)
            {
                // For DATE the frequency group is hidden and the date group moves up into its
                // place.
                if (CurrentParam.componentType == ComponentType.DATE)
                {
                    this.groupBoxFrequency.Enabled = this.groupBoxFrequency.Visible = false;
                    // The Enabled check makes the resize happen only on a real switch from
                    // DATE_INTERVAL, so repeated DATE selections don't grow the group twice.
                    // Before IsInitFinish nothing is resized.
                    if (!this.panelDateArrowColor.Enabled && IsInitFinish)
                    {
                        this.groupBoxDate.Height += panelDateArrowColor.Height;
                        this.panelFont.Top += panelDateArrowColor.Height;
                        this.panelDateArrowColor.Enabled = this.panelDateArrowColor.Visible = true;
                    }

                    this.groupBoxDate.Top = this.groupBoxFrequency.Top;
                }
                else if (CurrentParam.componentType == ComponentType.DATE_INTERVAL)
                {
                    // For DATE_INTERVAL the frequency group is shown and the date group returns to
                    // DateOrgPosition.
                    this.groupBoxFrequency.Enabled = this.groupBoxFrequency.Visible = true;
                    this.groupBoxDate.Top = DateOrgPosition.Y;
                    this.groupBoxDate.Left = DateOrgPosition.X;

                    // Hides the arrow-colour panel, which DATE_INTERVAL drawing does not use, and
                    // shrinks the group by its height. The Enabled check keeps this from running
                    // twice in a row.
                    if (this.panelDateArrowColor.Enabled && IsInitFinish)
                    {
                        this.groupBoxDate.Height -= panelDateArrowColor.Height;
                        this.panelFont.Top -= panelDateArrowColor.Height;
                        this.panelDateArrowColor.Enabled = this.panelDateArrowColor.Visible = false;
                    }
                }
            }
        }
    }
}
