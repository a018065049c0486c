/*
 * Runs the page settings dialog for one Excel workbook. Init loads a PageConfig from the workbook
 * into the tabs for refresh, zoom, report type, watermark, toolbar colours and print titles.
 * buttonOK_Click validates every tab, writes the controls back into that same PageConfig and
 * closes with DialogResult.OK. The workbook is held only by name and looked up among the open
 * workbooks on each access. The report-type radios sit in separate panels, so
 * ChangeReportTypeEnable keeps them exclusive by hand, and SetPageEnable saves and disables most
 * other controls for the Excel analysis type. Print-title regions are edited per sheet in a
 * detached copy that reaches the sheets' page setup only on OK.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using NLog;
using Talsarix.WebClient.Data;
using Excel = NetOffice.ExcelApi;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Talsarix.WebClient;
using System.Threading;
using Talsarix.WebClient.Http;
using SeldeRia.Helper;
using SeldeRia.Controls;
using System.Text;
using SeldeRia.Resource;
using WordAddInBase.Util;

namespace SeldeRia
{
    public partial class PageConfigForm : SettingBase
    {
        /// <summary>
        /// Fixes the window size, hides what the license or system configuration does not allow,
        /// and assigns the shared button images. It reads no workbook data; Init does that.
        /// </summary>
        public PageConfigForm()
        {
            InitializeComponent();
            // Setting both limits to the designed size keeps the user from resizing the dialog.
            this.MaximumSize = this.MinimumSize = this.Size;
			// 这样写是为了让ExcelImport设置覆盖label，这样label可以自动处理长度
			buttonExcelImportSelect.BringToFront();
			buttonExcelImportClear.BringToFront();

            // Without the data import license the import group is hidden, and the font size group
            // moves up into its slot so no gap is left.
            if (LicenseHelper.License.HasDataImportLicense == false)
            {
                groupBoxExcelImport.Visible = false;
                groupBoxGraphicFontSize.Top = groupBoxExcelImport.Top;
            }

            // The watermark tab is removed when this system setting is off. buttonOK_Click reads
            // the same setting again, so WriteWaterMark runs only when the tab was shown. The
            // removed tab's controls still exist, and SetPageEnable still walks them.
            SystemConfig<bool> useLevelWaterMarkResult = SystemConfigProvider.Retrieve<bool>("USE_SPREADSHEET_REPORT_LEVEL_WATERMARK");
            if (!useLevelWaterMarkResult.Value)
            {
                tabControl1.Controls.Remove(this.waterMarkkSetting);
            }

            // Every colour button on the toolbar tab gets the same picker image. buttonColorClick
            // later finds each button's text box by name.
            var getColorImg = global::SeldeRia.Resource.RibbonUI.getColor;
            this.buttonToolBarColor.Image = getColorImg;
            this.buttonToolBarFontColor.Image = getColorImg;
            this.buttonSheetNameColor.Image = getColorImg;
            this.buttonSheetNameHonorColor.Image = getColorImg;
            this.buttonSheetBackGround.Image = getColorImg;
            this.buttonSheetBackGroundHonor.Image = getColorImg;
            this.buttonSheetBorderBottomColor.Image = getColorImg;
            this.buttonSheetBorderBottomHonorColor.Image = getColorImg;

            // The four print-title buttons share the cell-selection image, and each opens
            // ShowSelectParentCellBox.
            var TableSelectCellImg = RibbonUI.TableSelectCell;
            this.btnTopRegion.Image = TableSelectCellImg;
            this.btnRightRegion.Image = TableSelectCellImg;
            this.btnBottomRegion.Image = TableSelectCellImg;
            this.btnLeftRegion.Image = TableSelectCellImg;
        }

		/// <summary>
		/// Name of the edited workbook. The workbook property turns it into a live object on each
		/// read.
		/// </summary>
		private string workbookName;

        /// <summary>
        /// Report-type radio whose settings were last applied. ChangeReportTypeEnable skips its
        /// confirmation prompt when this same radio is applied again.
        /// </summary>
        private Control LastClickRadioControl;

		/// <summary>
		/// Each get walks Application.Workbooks and returns the first workbook whose Name equals
		/// workbookName, or null when none matches. The set keeps only the name, so it needs a
		/// non-null workbook. Loops that touch workbook repeat this lookup on every access.
		/// </summary>
		private Excel.Workbook workbook 
        {
            get 
            {
                foreach (Excel.Workbook w in ExcelAddin.ThisAddin.Application.Workbooks)
                {
                    if (w.Name == this.workbookName)
                    {
                        return w;
                    }
                }
                return null;
            }
            set 
            {
                this.workbookName = value.Name; 
            }
        }

        /// <summary>
        /// Loads the workbook's PageConfig and copies it into the controls. The watermark tab is
        /// read first because it also fills the lists. The report-type radios are set before
        /// IsInitFinish is assigned further down, so they raise no prompt. The license-dependent
        /// layout runs last because it may disable whole tabs for the Excel analysis type.
        /// </summary>
        public void Init(Excel.Workbook Wb)
        {
            workbook = Wb;
            PageConfig = new PageConfig();
            PageConfig.Read(Wb);

            // ReadWaterMark fills the watermark lists before selecting stored values in them, so
            // it has to come before anything else touches that tab.
            ReadWaterMark();
            // Paging is stored as 0 (off), 1 (paging) or 2 (paging with columns). For example, 2
            // checks both boxes and 1 checks only the paging box. The column box is usable only
            // while paging is on.
            this.checkBoxPaging.Checked = PageConfig.Paging > 0;
            this.checkBoxColumn.Checked = PageConfig.Paging == 2;
            this.checkBoxColumn.Enabled = checkBoxPaging.Checked;
            this.checkBoxAlignCenter.Checked = PageConfig.AlignCenter;
            this.checkBoxUserOP.Checked = PageConfig.UserOperation;
            // A value other than AUTO or MANUAL, AJAX included, selects the Ajax radio.
            if (PageConfig.AutoRefresh == AutoRefreshType.AUTO)
            {
                this.radioButtonAutoRefresh.Checked = true;
            }
            else if (PageConfig.AutoRefresh == AutoRefreshType.MANUAL)
            {
                this.radioButtonManualRefresh.Checked = true;
            }
			else
			{
				this.radioButtonAjaxRefresh.Checked = true;
			}

			//页面打开时刷新
			if (PageConfig.OpenRefresh == OpenRefreshType.AUTO)
            {
                this.radioButtonOpenRefresh.Checked = true;
            }
            else if (PageConfig.OpenRefresh == OpenRefreshType.MANUAL)
            {
                this.radioButtonOpenNotRefresh.Checked = true;
            }
            else if (PageConfig.OpenRefresh == OpenRefreshType.REFRESHSTYLE)
            {
                this.radioButtonRefreshStyle.Checked = true;
            }
            else
            {
                // Any open-refresh value other than AUTO, MANUAL or REFRESHSTYLE shows as the
                // system option.
                this.radioButtonOpenSystem.Checked = true;
            }

            // Both zoom switches map ZOOM, ZOOMIN, ZOOMOUT and FIX to their own radio, and every
            // other value to the system radio. The second switch does the same for the PC group.
            switch (PageConfig.AutoSize)
            {
                case AutoSizeType.ZOOM:
                    this.radioButtonZoom.Checked = true;
                    break;
                case AutoSizeType.ZOOMIN:
                    this.radioButtonZoomIn.Checked = true;
                    break;
                case AutoSizeType.ZOOMOUT:
                    this.radioButtonZoomOut.Checked = true;
                    break;
                case AutoSizeType.FIX:
                    this.radioButtonNoZoom.Checked = true;
                    break;
                default:
                    this.radioButtonZoomSystem.Checked = true;
                    break;
            }

            switch (PageConfig.PCAutoSize)
            {
                case AutoSizeType.ZOOM:
                    this.radioButtonPCZoom.Checked = true;
                    break;
                case AutoSizeType.ZOOMIN:
                    this.radioButtonPCZoomIn.Checked = true;
                    break;
                case AutoSizeType.ZOOMOUT:
                    this.radioButtonPCZoomOut.Checked = true;
                    break;
                case AutoSizeType.FIX:
                    this.radioButtonPCNoZoom.Checked = true;
                    break;
                default:
                    this.radioButtonPCZoomSystem.Checked = true;
                    break;
            }

            // PngShapes holds "*" when SVG output is off and otherwise the shape selection, which
            // is kept in the box's Tag. The Tag is assigned after Checked because
            // checkBoxSVG_CheckedChanged clears the Tag whenever the check state changes.
            checkBoxSVG.Checked = PageConfig.PngShapes != "*";
            checkBoxSVG.Tag = PageConfig.PngShapes;

            // SvgEcharts is null when the option is off. Any non-null value, even an empty one,
            // checks the box and is kept in Tag for EchartsSelectForm.
            checkBoxSVGEcharts.Checked = PageConfig.SvgEcharts != null;
            checkBoxSVGEcharts.Tag = PageConfig.SvgEcharts;
            buttonSVGEchartsExcept.Enabled = checkBoxSVGEcharts.Checked;

            checkBoxFixedPositions.Checked = PageConfig.FixedPositions;
			checkBoxPrintCharts.Checked = PageConfig.PrintCharts;

			// These three radios sit in separate panels, so WinForms does not uncheck the others
			// for them; each is set from its own flag.
			radioButtonGroupReport.Checked = PageConfig.GroupReport;
			radioButtonListReport.Checked = PageConfig.ListReport;
            radioButtonExcelReport.Checked = PageConfig.ExcelReport;
			// A positive RowsPerPage selects the custom radio and shows the number. Zero or less
			// leaves the box empty.
			textBoxRowsPerPage.Text = PageConfig.RowsPerPage > 0 ? PageConfig.RowsPerPage.ToString() : "";
			radioButtonRowsPerPage.Checked = PageConfig.RowsPerPage > 0;
			// GetRowsCount is 1 for yes, 0 for no and -1 for system. Any other value leaves all
			// three radios unchecked.
			radioButtonRowsCountYes.Checked = PageConfig.GetRowsCount == 1;
			radioButtonRowsCountNo.Checked = PageConfig.GetRowsCount == 0;
			radioButtonRowsCountSystem.Checked = PageConfig.GetRowsCount == -1;
			// Null Regions means default regions. Stored regions check the custom radio and enable
			// its button in one chained assignment.
			radioButtonRegionsDefault.Checked = PageConfig.Regions == null;
			buttonRegionsCustom.Enabled = radioButtonRegionsCustom.Checked = PageConfig.Regions != null;
			// The handler is called directly because CheckedChanged does not fire when the
			// designer already had the same radio checked, yet the panels' enabled states must
			// match the stored type. IsInitFinish is assigned only further down, so no conversion
			// prompt appears here.
			if (PageConfig.GroupReport)
            {
                radioButtonGroupReport_CheckedChanged(null, null);
            }
            else if (PageConfig.ExcelReport)
            {
                radioButtonExcelReport_CheckedChanged(null, null);
            }
            else
            {
                radioButtonListReport_CheckedChanged(null, null);
            }
			// WordRowHeighExactly selects the fixed-value row height radio; otherwise the default
			// radio is selected.
			if (PageConfig.WordRowHeighExactly)
			{
				this.radioButtonWordDefault.Checked = false;
				this.radioButtonFixedValue.Checked = true;
			}
			else
			{
				this.radioButtonWordDefault.Checked = true;
				this.radioButtonFixedValue.Checked = false;
			}
			
			// The label's designer text is kept as the placeholder that
			// buttonExcelImportClear_Click restores.
			this.emptyText = labelExcelImport.Text;
			if (PageConfig.ExcelImport != null)
			{
				// The stored import id is turned into a catalog path through the web connection
				// for display. When the lookup returns null, a bind-error text is shown instead,
				// and the text is shortened to fit the label.
				CatalogService service = new CatalogService(ExcelAddin.ThisAddin.WebConnect);
				string path = service.getCatalogElementFullPath(PageConfig.ExcelImport);
                if (path == null)
                {
                    path = SeldaRa.PropertyForm_Bind_BindFieldErr;
                }
                labelExcelImport.Text = path;
                AdaptLabelExcelImportTextWith();
            }

            // GraphicFontSize true selects the automatic font size radio; false selects the fixed
            // one.
            if (PageConfig.GraphicFontSize)
            {
                radioButtonFontSizeAuto.Checked = true;
            }
            else
            {
                radioButtonFontSizeFix.Checked = true;
            }

            // Only the value "auto" selects the automatic background size radio. Anything else
            // keeps the designer default.
            if (PageConfig.backGroundImageSize == "auto")
            {
                radioButtonAuto.Checked = true;
            }
            // From here on, report-type changes ask for confirmation, and picks in the function
            // combo insert text.
            IsInitFinish = true;
            IniteToolBar(PageConfig);

            // Needs both workbook and PageConfig, which are set above.
            InitHeaderFooterSetting();

            // The licensed report panels are stacked top to bottom with a 3 pixel gap. For
            // example, a group panel at Top 10 with Height 80 puts the list panel at 93. The first
            // visible panel takes the group panel's Top.
            Control topControl = null;

            if (LicenseHelper.License.HasGroupReportLicense)
            {
                panelGroupReport.Visible = true;
                topControl = panelGroupReport;
            }
            else
            {
                panelGroupReport.Visible = false;
            }

            if(LicenseHelper.License.HasListReportLicense)
            {
                this.panelListReport.Visible = true;
                if (topControl != null)
                {
                    this.panelListReport.Top = topControl.Top + topControl.Height + 3;
                }
                else
                {
                    this.panelListReport.Top = this.panelGroupReport.Top;
                }
                topControl = this.panelListReport;
            }
            else
            {
                this.panelListReport.Visible = false;
            }
            if (LicenseHelper.License.HasExcelAnalysisLicense)
            {
                this.panelExcelAnalysis.Visible = true;
                if (topControl != null)
                {
                    this.panelExcelAnalysis.Top = topControl.Top + topControl.Height + 3;
                }
                else
                {
                    this.panelExcelAnalysis.Top = this.panelGroupReport.Top;
                }
                // SetPageEnable does nothing when asked for the state it already holds, and
                // lastEnable starts false. So the earlier call made through
                // radioButtonExcelReport_CheckedChanged disabled nothing. Calling true and then
                // false first records the enabled state, then saves and disables the other tabs.
                // Finally the report tab is brought to the front.
                if (PageConfig.ExcelReport)
                {
                    this.SetPageEnable(true);
                    this.SetPageEnable(false);
                    tabControl1.SelectedTab = tabPage1;
                }
            }
            else
            {
                this.panelExcelAnalysis.Visible = false;
            }

        }
        /// <summary>
        /// Fills the toolbar tab. The RGB helper gets each colour text box with its stored value,
        /// and the three transparency combos get their stored text plus the choices 0 through 255,
        /// which is 256 items.
        /// </summary>
        private void IniteToolBar(PageConfig PageConfig)
        {

            RGB(textBoxSheetBackGround, PageConfig.SheetBackGround);
            RGB(textBoxSheetBackGroundHonor, PageConfig.SheetBackGroundHonor);
            RGB(textBoxSheetNameColor, PageConfig.SheetNameColor);
            RGB(textBoxSheetNameHonorColor, PageConfig.SheetNameHonorColor);
            RGB(textBoxToolBarColor, PageConfig.ToolBarColor);
            RGB(textBoxToolBarFontColor, PageConfig.ToolBarFontColor);
            RGB(textBoxSheetBorderBottomColor, PageConfig.SheetBorderBottomColor);
            RGB(this.textBoxSheetBorderBottomHonorColor, PageConfig.SheetBorderBottomHonorColor);


            // The combo text is set before the items exist. These combos are plain drop-downs, so
            // the text is kept as given.
            this.comboBoxSheetBackGroundHonorT.Text = PageConfig.SheetBackGroundHonorT;
            this.comboBoxSheetBackGroundT.Text = PageConfig.SheetBackGroundT;
            this.comboBoxToolBarColorT.Text = PageConfig.ToolBarColorT;
            for (int i = 0; i <= 255; i++)
            {
                this.comboBoxSheetBackGroundT.Items.Add(i);
                this.comboBoxSheetBackGroundHonorT.Items.Add(i);
                this.comboBoxToolBarColorT.Items.Add(i);
            }
        }

        #region 表头表尾设置

        /// <summary>
        /// Lists every worksheet name and selects the active one. That selection raises
        /// cmbSheetName_SelectedIndexChanged while CurrentWorksheetName is still empty, so its save
        /// step stores nothing. The two calls after it then build the detached copy and fill the
        /// boxes for the active sheet.
        /// </summary>
        private void InitHeaderFooterSetting()
        {
            List<string> sheetNames = new List<string>();
            foreach (Worksheet sheet in this.workbook.Worksheets)
            {
                sheetNames.Add(sheet.Name);
            }
            this.cmbSheetName.Items.AddRange(sheetNames.ToArray());

            Worksheet activeSheet = this.workbook.ActiveSheet as Worksheet;
            // When the active sheet is not a worksheet, the empty string matches no listed name.
            this.cmbSheetName.SelectedItem = activeSheet != null ? activeSheet.Name : "";

            HeaderFooterSettingSetDetached();
            HeaderFooterSettingFillData();
        }

		#endregion

		/// <summary>
		/// Init replaces this with a fresh object read from the workbook. buttonOK_Click writes the
		/// edited values back into the same object.
		/// </summary>
		public PageConfig PageConfig { get; protected set; }

		/// <summary>
		/// Used when the report is saved as a list report. Every used-range cell bound to a dataset
		/// field with a non-empty field id is reset to vertical extension, list control type,
		/// default left and top parent cells, and no write-back. An exception while walking a sheet
		/// skips the rest of that sheet, and the next sheet is still processed.
		/// </summary>
		private void RefreshAllCell()
		{
			// 刷新报表中所有单元格的控件形式为列表
			foreach (Excel.Worksheet sheet in workbook.Worksheets)
			{
				if (sheet == null)
				{
					continue;
				}
				try
				{
                    foreach (Excel.Range cell in SheetHelper.GetSheetUsedRange(sheet))
					{
						if (!string.IsNullOrEmpty(cell.ID))
						{
							DatasetField df = CellHelper.GetDatasetFieldByCell(cell);
							if (df != null && df.Field != null && df.Field.Id.Length > 0)
							{
								// 扩展方向 ------> 纵向
								df.ExtensionDir = ExtensionDirection.TopToBottom;
								//控件形式 ------> 列表
								df.DataConfig.Type = DataConfigType.List;
								//左维度单元格 ------> 默认
								df.LeftParentCell.Type = ParentCellType.Default;
								df.LeftParentCell.SetText(SeldaRa.ParentCell_Default);
								//上维度单元格 ------> 默认
								df.TopParentCell.Type = ParentCellType.Default;
								df.TopParentCell.SetText(SeldaRa.ParentCell_Default);
								//去除写回
								df.WriteBack = null;
							}
						}
					}
				}
				catch
				{
					//do nothing
				}
			}
			
			ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
		}

		/// <summary>
		/// Validation runs in this order: Excel analysis tables, watermark, report-type fields,
		/// toolbar colours, then print titles. Any failure shows a message and returns with the
		/// dialog still open. DialogResult.OK is set only after every step passes.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
        {
            if (radioButtonExcelReport.Checked)
            {
                // The Excel analysis type cannot be saved without its license, even when it was
                // loaded from the workbook.
                if (LicenseHelper.License.HasExcelAnalysisLicense == false)
                {
                    MessageBox.Show(String.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }
                //判断参数个数是否正确
                // 2015/01/28 修改，查询范围内有多表头报表的情况
                ExcelAddin.ThisAddin.Application.EnableEvents = false;
                // Worksheets and ListObjects are 1-based in Excel, hence the + 1 on each index.
                // Events stay off during the scan and are switched back on before each return
                // shown here.
                for (int idx1 = 0; idx1 < workbook.Worksheets.Count; idx1++)
                {
                    Excel.Worksheet sheet = workbook.Worksheets[idx1 + 1] as Worksheet;
                    // Maps each table name on this sheet to its first and last column. A table
                    // starting at column 3 with 4 columns is stored as [3, 6].
                    Dictionary<string, List<int>> tempTable = new Dictionary<string, List<int>>();
                    for (int idx = 0; idx < sheet.ListObjects.Count; idx++)
                    {
                        ListObject lo = sheet.ListObjects[idx + 1];
                        tempTable.Add(lo.Name, new List<int>() { lo.Range.Column, lo.Range.Columns.Count + lo.Range.Column - 1 });
                        List<DatasetField> lsDf = RangeHelper.GetTableField(lo.Range, true);
                        for (int i = 0; i < lsDf.Count; i++)
                        {
                            var df = lsDf[i];
                            // A field is refused when more than one other field of the same table
                            // sits in its column on a different row.
                            if (lsDf.Count(t => t.Column == df.Column && !t.Row.Equals(df.Row)) > 1)
                            {
                                string strSheetName = sheet.Name;
                                string strTableName = lo.Name;
                                MessageBox.Show(string.Format(SeldaRa.PageConfigForm_TableRangeFieldMoreThenOne, strSheetName, strTableName, df.Column), SeldaRa.System_Tip);
                                ExcelAddin.ThisAddin.Application.EnableEvents = true;
                                return;
                            }
                        }
                        // All fields of one table must come from a single dataset.
                        List<string> dataSetStr = ExcelAddin.ThisAddin.GetDataSetByDf(lsDf);
                        if (dataSetStr.Count() > 1)
                        {
                            string strTipsMsg = string.Format(SeldaRa.ExcelAddIn_DataSetMoreThenOne, sheet.Name, lo.Name) + "\r\n";
                            MessageBox.Show(strTipsMsg, SeldaRa.System_Tip);
                            ExcelAddin.ThisAddin.Application.EnableEvents = true;
                            return;
                        }
                    }
                    // Second pass over the same tables, once every span is known. A table is
                    // refused when more than one other table has a span containing this table's
                    // first or last column.
                    for (int idx = 0; idx < sheet.ListObjects.Count; idx++)
                    {
                        var listObject = sheet.ListObjects[idx + 1];
                        var mincol = listObject.Range.Column;
                        var maxcol = listObject.Range.Cells.Columns.Count + mincol - 1;
                        if (tempTable.Count(t => t.Key != listObject.Name && ((mincol >= t.Value[0] && mincol <= t.Value[1]) || (maxcol >= t.Value[0] && !(maxcol > t.Value[1])))) > 1)
                        {
                            string strSheetName = sheet.Name;
                            string strTableName = listObject.Name;
                            MessageBox.Show(string.Format(SeldaRa.PageConfigForm_TableMoreThenOne, strSheetName, strTableName), SeldaRa.System_Tip);
                            ExcelAddin.ThisAddin.Application.EnableEvents = true;
                            return;
                        }
                    }
                }
                ExcelAddin.ThisAddin.Application.EnableEvents = true;
            }
			// 写水印
			SystemConfig<bool> useLevelWaterMarkResult = SystemConfigProvider.Retrieve<bool>("USE_SPREADSHEET_REPORT_LEVEL_WATERMARK");
            // The watermark is written only when the watermark tab was kept. A false result
            // cancels the save.
            if (useLevelWaterMarkResult.Value&& !WriteWaterMark()) 
			{
				return;
			}

            // Nested ternary: paging with columns gives 2, paging alone gives 1, and no paging
            // gives 0.
            this.PageConfig.Paging = checkBoxPaging.Checked ? checkBoxColumn.Checked ? 2 : 1 : 0;
            this.PageConfig.AlignCenter = checkBoxAlignCenter.Checked;
            // If neither the Ajax radio nor the auto radio is checked, MANUAL is saved.
            if (radioButtonAjaxRefresh.Checked)
            {
                this.PageConfig.AutoRefresh = AutoRefreshType.AJAX;
            }
            else if (radioButtonAutoRefresh.Checked)
            {
                this.PageConfig.AutoRefresh = AutoRefreshType.AUTO;
            }
			else
			{
				this.PageConfig.AutoRefresh = AutoRefreshType.MANUAL;
            }

            //页面打开时刷新
            if (radioButtonOpenRefresh.Checked)
            {
                this.PageConfig.OpenRefresh = OpenRefreshType.AUTO;
            }
            else if (radioButtonOpenNotRefresh.Checked)
            {
                this.PageConfig.OpenRefresh = OpenRefreshType.MANUAL;
            }
            else if (radioButtonRefreshStyle.Checked)
            {
                this.PageConfig.OpenRefresh = OpenRefreshType.REFRESHSTYLE;
            }
            else
            {
                // If no open-refresh radio is checked, SYSTEM is saved.
                this.PageConfig.OpenRefresh = OpenRefreshType.SYSTEM;
            }

            // Init's mapping in reverse for both zoom groups. When no specific radio is checked,
            // SYSTEM is saved.
            if (radioButtonZoom.Checked)
            {
                this.PageConfig.AutoSize = AutoSizeType.ZOOM;
            }
            else if (radioButtonZoomIn.Checked)
            {
                this.PageConfig.AutoSize = AutoSizeType.ZOOMIN;
            }
            else if (radioButtonZoomOut.Checked)
            {
                this.PageConfig.AutoSize = AutoSizeType.ZOOMOUT;
            }
            else if (radioButtonNoZoom.Checked)
            {
                this.PageConfig.AutoSize = AutoSizeType.FIX;
            }
            else
            {
                this.PageConfig.AutoSize = AutoSizeType.SYSTEM;
            }

            if (radioButtonPCZoom.Checked)
            {
                this.PageConfig.PCAutoSize = AutoSizeType.ZOOM;
            }
            else if (radioButtonPCZoomIn.Checked)
            {
                this.PageConfig.PCAutoSize = AutoSizeType.ZOOMIN;
            }
            else if (radioButtonPCZoomOut.Checked)
            {
                this.PageConfig.PCAutoSize = AutoSizeType.ZOOMOUT;
            }
            else if (radioButtonPCNoZoom.Checked)
            {
                this.PageConfig.PCAutoSize = AutoSizeType.FIX;
            }
            else
            {
                this.PageConfig.PCAutoSize = AutoSizeType.SYSTEM;
            }

            this.PageConfig.UserOperation = checkBoxUserOP.Checked;
            // When SVG is on, the Tag carries the shape list from ShapeSelectForm, or null if none
            // was picked. Off is stored as "*".
            this.PageConfig.PngShapes = checkBoxSVG.Checked ? checkBoxSVG.Tag as string : "*";

            // Checked without a selection stores an empty string, checked with a selection stores
            // it, and unchecked stores null. These match how Init reads the value back.
            if (checkBoxSVGEcharts.Checked && checkBoxSVGEcharts.Tag == null)
            {
                this.PageConfig.SvgEcharts = "";
            }
            else if (checkBoxSVGEcharts.Checked && checkBoxSVGEcharts.Tag != null)
            {
                this.PageConfig.SvgEcharts = checkBoxSVGEcharts.Tag.ToString();
            }
            else
            {
                this.PageConfig.SvgEcharts = null;
            }

            this.PageConfig.FixedPositions = checkBoxFixedPositions.Checked;
			this.PageConfig.PrintCharts = checkBoxPrintCharts.Checked;

			this.PageConfig.GroupReport = radioButtonGroupReport.Checked;
			this.PageConfig.ListReport = radioButtonListReport.Checked;
            this.PageConfig.ExcelReport = radioButtonExcelReport.Checked;
            // Group reports drop rows per page (-1) and clear regions only when the default radio
            // is chosen. Custom regions were already written by buttonRegionsCustom_Click.
            if (this.PageConfig.GroupReport)
			{
				this.PageConfig.RowsPerPage = -1;
				if (radioButtonRegionsDefault.Checked)
				{
					this.PageConfig.Regions = null;
				}
            } else if(this.PageConfig.ListReport) {
				// List reports never page by sheet and have no regions. Rows per page must be an
				// integer from 1 to 2000: "0" or "2001" is refused and focus returns to the box,
				// and non-numeric text is caught as FormatException.
				this.PageConfig.Paging = 0;
				this.PageConfig.Regions = null;
				try
				{
					if (radioButtonRowsPerPage.Checked)
					{
						this.PageConfig.RowsPerPage = int.Parse(textBoxRowsPerPage.Text);
						if (this.PageConfig.RowsPerPage <= 0 || this.PageConfig.RowsPerPage > 2000)
						{
							MessageBox.Show(SeldeRia.SeldaRa.PageCongif_RowsPerPage);
							textBoxRowsPerPage.Focus();
							return;
						}
					}
					else
					{
						this.PageConfig.RowsPerPage = -1;
					}
				}
				catch (FormatException)
				{
					MessageBox.Show(SeldeRia.SeldaRa.PageCongif_RowsPerPage);
					return;
				}
				// 1 for yes, 0 for no, and -1 when the system radio or no radio is checked.
				this.PageConfig.GetRowsCount = radioButtonRowsCountYes.Checked ? 1 : radioButtonRowsCountNo.Checked ? 0 : -1;
				// Bound cells are converted to list form here, before the remaining checks below
				// run.
				this.RefreshAllCell();
            } else if (this.PageConfig.ExcelReport) {
                // Excel analysis reports always save paging as 1, whatever the paging boxes show.
                this.PageConfig.Paging = 1;
            }
            this.PageConfig.GraphicFontSize = radioButtonFontSizeAuto.Checked;
			this.PageConfig.WordRowHeighExactly = radioButtonFixedValue.Checked;
            // "auto" for automatic background size, an empty string otherwise.
            this.PageConfig.backGroundImageSize = radioButtonAuto.Checked ? "auto" : "";

            if (SaveToolBarConfig() == false)
            {
                return;
            }
            // The current sheet's boxes are checked here so an invalid address keeps the dialog
            // open. HeaderFooterSettingsSave itself returns without saving on failure.
            if (!HeaderFooterSettingsValid())
            {
                return;
            }
            HeaderFooterSettingsSave();

            this.DialogResult = DialogResult.OK;

            // Refreshes the add-in UI so the new settings apply to the current selection.
            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
        }

        /// <summary>
        /// Placeholder text of the import label, captured in Init.
        /// </summary>
        private string emptyText;
        /// <summary>
        /// State last applied by SetPageEnable. It starts false, so a first call with false does
        /// nothing.
        /// </summary>
        private bool lastEnable;
        /// <summary>
        /// Enabled state of each control that SetPageEnable disabled, keyed by control Name, so the
        /// restore can put each one back as it was.
        /// </summary>
        private Dictionary<string, bool> controlenable = new Dictionary<string, bool>();

        /// <summary>
        /// Moving from enabled to disabled clears the map, then records and disables the top
        /// controls of the watermark, toolbar and print-title tabs and of the general tab. The
        /// refresh group stays usable, and inside the chart group the SVG box and its exceptions
        /// button are left alone. Enabling restores the recorded states only when something was
        /// recorded. Names must be unique across these pages, since Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        private void SetPageEnable(bool enable)
        {
            if (this.lastEnable == enable)
            {
                return;
            }
            if (this.lastEnable && !enable)
            {
                controlenable.Clear();
                foreach (Control c in waterMarkkSetting.Controls)
                {
                    controlenable.Add(c.Name, c.Enabled);
                    c.Enabled = false;
                }
                foreach (Control c in toolSetting.Controls)
                {
                    controlenable.Add(c.Name, c.Enabled);
                    c.Enabled = false;
                }
                foreach (Control c in this.tabPage2.Controls)
                {
                    if (c.Name == this.headerGroupBox6.Name)
                    {
                        foreach (Control cc in c.Controls)
                        {
                            if (cc.Name != this.checkBoxSVG.Name && cc.Name != this.buttonExcept.Name)
                            {
                                controlenable.Add(cc.Name, cc.Enabled);
                                cc.Enabled = false;
                            }
                        }
                    }
                    else if (c.Name != this.headerGroupBox1.Name)
                    {
                        controlenable.Add(c.Name, c.Enabled);
                        c.Enabled = false;
                    }
                }

                foreach(Control c in this.HeaderFooterSetting.Controls)
                {
                    controlenable.Add(c.Name, c.Enabled);
                    c.Enabled = false;
                }
            }
            else if (enable && !this.lastEnable && controlenable.Count>0)
            {
                foreach (Control c in waterMarkkSetting.Controls)
                {
                    c.Enabled = controlenable[c.Name];
                }
                foreach (Control c in toolSetting.Controls)
                {
                    c.Enabled = controlenable[c.Name];
                }
                foreach (Control c in this.tabPage2.Controls)
                {
                    if (c.Name == this.headerGroupBox6.Name)
                    {
                        foreach (Control cc in c.Controls)
                        {
                            if (cc.Name != this.checkBoxSVG.Name && cc.Name != this.buttonExcept.Name)
                            {
                                cc.Enabled = controlenable[cc.Name];
                            }
                        }
                    }
                    else if (c.Name != this.headerGroupBox1.Name)
                    {
                        c.Enabled = controlenable[c.Name];
                    }
                }

                foreach (Control c in this.HeaderFooterSetting.Controls)
                {
                    c.Enabled = controlenable[c.Name];
                }
            }
            this.lastEnable = enable;
        }
		#region 工具栏配置验证
		/// <summary>
		/// CheckControlCollection runs over the toolbar tab first and can stop the save. Each
		/// colour box is then parsed with ParseRGB, and the transparency combos are copied as text.
		/// A PropertyException shows its message with the RGB hint and returns false.
		/// </summary>
		private bool SaveToolBarConfig()
        {
            if (!CheckControlCollection(this.tabControl1.TabPages["toolSetting"].Controls))
            {
                return false;
            }
            try
            {
                PageConfig.ToolBarColor = ParseRGB(this.textBoxToolBarColor);
                PageConfig.ToolBarColorT = this.comboBoxToolBarColorT.Text;
                PageConfig.ToolBarFontColor = ParseRGB(this.textBoxToolBarFontColor);
                PageConfig.SheetNameColor = ParseRGB(this.textBoxSheetNameColor);
                PageConfig.SheetNameHonorColor = ParseRGB(this.textBoxSheetNameHonorColor);
                PageConfig.SheetBackGround = ParseRGB(this.textBoxSheetBackGround);
                PageConfig.SheetBackGroundT = this.comboBoxSheetBackGroundT.Text;
                PageConfig.SheetBackGroundHonor = ParseRGB(this.textBoxSheetBackGroundHonor);
                PageConfig.SheetBackGroundHonorT = this.comboBoxSheetBackGroundHonorT.Text;
                this.PageConfig.SheetBorderBottomColor = ParseRGB(this.textBoxSheetBorderBottomColor);
                this.PageConfig.SheetBorderBottomHonorColor = ParseRGB(this.textBoxSheetBorderBottomHonorColor);
            }
            catch (PropertyException ex)
            {
                MessageBox.Show(ex.Message + SeldaRa.ControlsSettingForm_RGB);
                return false;
            }
            return true;
        }
        #endregion
        #region 表头表尾验证

        /// <summary>
        /// Accepts only absolute whole-row addresses such as "$1:$3" or "$5:$5". "A1:C3" and "1:3"
        /// fail.
        /// </summary>
        bool ValidRowRegion(string address)
        {
            bool valid = true;

            string pattern = @"^\$\d+:\$\d+$";
            if (!Regex.IsMatch(address, pattern))
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Accepts only absolute whole-column addresses made of letters, such as "$A:$C".
        /// "$A$1:$C$1" fails.
        /// </summary>
        bool ValidColumnRegion(string address)
        {
            bool valid = true;

            string pattern = @"^\$[a-zA-Z]+:\$[a-zA-Z]+$";
            if (!Regex.IsMatch(address, pattern))
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Top and bottom boxes must be row ranges, left and right boxes column ranges, and empty
        /// boxes pass. All errors are joined and shown in a single message box.
        /// </summary>
        private bool HeaderFooterSettingsValid()
        {
            StringBuilder sb = new StringBuilder();
            bool ret = true;

            if (!string.IsNullOrEmpty(this.txtTopRegion.Text)
                && !ValidRowRegion(this.txtTopRegion.Text))
            {
                sb.Append(SeldaRa.PagetConfigForm_IncorrectTopHeaderRowFormat + "\n");
            }

            if (!string.IsNullOrEmpty(this.txtRightRegion.Text)
                && !ValidColumnRegion(this.txtRightRegion.Text))
            {
                sb.Append(SeldaRa.PagetConfigForm_IncorrectRightHeaderRowFormat + "\n");
            }

            if (!string.IsNullOrEmpty(this.txtBottomRegion.Text)
                && !ValidRowRegion(this.txtBottomRegion.Text))
            {
                sb.Append(SeldaRa.PagetConfigForm_IncorrectBottomHeaderRowFormat + "\n");
            }

            if (!string.IsNullOrEmpty(this.txtLeftRegion.Text)
                && !ValidColumnRegion(this.txtLeftRegion.Text))
            {
                sb.Append(SeldaRa.PagetConfigForm_IncorrectLeftHeaderRowFormat + "\n");
            }

            if (sb.Length > 0)
            {
                MessageBox.Show(sb.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Validates the boxes, then stores them in the detached entry for CurrentWorksheetName,
        /// creating that entry if needed. With no current sheet it succeeds without storing. It
        /// runs both on OK and before the sheet combo switches, so edits made to each sheet survive
        /// switching.
        /// </summary>
        private bool HeaderFooterSettingsSaveDetached()
        {
            if (!HeaderFooterSettingsValid())
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.CurrentWorksheetName))
            {
                return true;
            }

            Worksheet sheet = this.workbook.Sheets[this.CurrentWorksheetName] as Worksheet;
            TitleFixed titleFixed = this.PageConfigDetached.TitleFixedSettings.FirstOrDefault(f => f.SheetName == sheet.Name);
            if (titleFixed == null)
            {
                titleFixed = new TitleFixed();
                this.PageConfigDetached.TitleFixedSettings.Add(titleFixed);
            }

            titleFixed.SheetName = sheet.Name;
            titleFixed.Top = this.txtTopRegion.Text;
            titleFixed.Right = this.txtRightRegion.Text;
            titleFixed.Bottom = this.txtBottomRegion.Text;
            titleFixed.Left = this.txtLeftRegion.Text;

            return true;

        }
        /// <summary>
        /// Commits the detached copy. Each worksheet with an entry gets its print title rows from
        /// Top and its print title columns from Left. The entry is cloned into PageConfig only if
        /// any of its four regions is non-empty; Right and Bottom are kept there but never written
        /// to page setup. Nothing happens when PageConfig has no title list, and a sheet that
        /// throws is logged and skipped.
        /// </summary>
        private void HeaderFooterSettingsSave()
        {
            if (!HeaderFooterSettingsSaveDetached())
            {
                return;
            }
            if (this.PageConfigDetached.TitleFixedSettings == null)
            {
                return;
            }
            if (this.PageConfig.TitleFixedSettings != null)
            {
                this.PageConfig.TitleFixedSettings.Clear();

                TitleFixed item;

                foreach (Worksheet sheet in this.workbook.Worksheets)
                {
                    item = this.PageConfigDetached.TitleFixedSettings.FirstOrDefault(f => f.SheetName == sheet.Name);
                    if (item != null)
                    {
                        try
                        {
                            sheet.PageSetup.PrintTitleRows = item.Top;
                            sheet.PageSetup.PrintTitleColumns = item.Left;

                            // Concatenation is a quick test for any non-empty region; null parts
                            // count as empty in C# string concatenation.
                            string conditionAll = item.Top + item.Right + item.Bottom + item.Left;
                            if (!string.IsNullOrEmpty(conditionAll))
                            {
                                this.PageConfig.TitleFixedSettings.Add((TitleFixed)item.Clone());
                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.GetCurrentClassLogger().Error(ex);
                        }
                    }
                }
            }
        }
        #endregion
        #region 表头表尾设置
        private void HeaderFooterSettingClear()
        {
            this.txtTopRegion.Text = string.Empty;
            this.txtRightRegion.Text = string.Empty;
            this.txtBottomRegion.Text = string.Empty;
            this.txtLeftRegion.Text = string.Empty;
        }
        /// <summary>
        /// Shows the detached entry of the active Excel sheet, or empty boxes when that sheet has
        /// none, and makes the sheet current. If there is no detached list or the active sheet is
        /// not a worksheet, the boxes stay cleared and CurrentWorksheetName is unchanged.
        /// </summary>
        private void HeaderFooterSettingFillData()
        {
            HeaderFooterSettingClear();

            if (this.PageConfigDetached.TitleFixedSettings == null)
            {
                return;
            }
            Worksheet sheet = this.workbook.ActiveSheet as Worksheet;
            if (sheet == null)
            {
                return;
            }
            TitleFixed t = this.PageConfigDetached.TitleFixedSettings.FirstOrDefault(f => f.SheetName == sheet.Name);
            if (t != null)
            {
                this.txtTopRegion.Text = t.Top;
                this.txtRightRegion.Text = t.Right;
                this.txtBottomRegion.Text = t.Bottom;
                this.txtLeftRegion.Text = t.Left;
            }
            this.CurrentWorksheetName = sheet.Name;
        }

        /// <summary>
        /// Clones each stored entry into the working copy. Each worksheet's current print title
        /// rows and columns are then laid over Top and Left, and sheets with titles but no stored
        /// entry get a new one, so titles set in Excel win over stored ones. With no stored list,
        /// page setup is not read at all.
        /// </summary>
        private void HeaderFooterSettingSetDetached()
        {
            try
            {
                this.PageConfigDetached.TitleFixedSettings = new List<TitleFixed>();
                if (this.PageConfig.TitleFixedSettings == null)
                {
                    return;
                }
                TitleFixed item;

                foreach (var t in this.PageConfig.TitleFixedSettings)
                {
                    try
                    {
                        item = (TitleFixed)t.Clone();
                        this.PageConfigDetached.TitleFixedSettings.Add(item);
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error(ex);
                    }
                }

                foreach (Worksheet sheet in this.workbook.Worksheets)
                {
                    try
                    {
                        string top = sheet.PageSetup.PrintTitleRows;
                        string left = sheet.PageSetup.PrintTitleColumns;

                        if (string.IsNullOrEmpty(top) && string.IsNullOrEmpty(left))
                        {
                            continue;
                        }
                        TitleFixed target = this.PageConfigDetached.TitleFixedSettings.FirstOrDefault(f => f.SheetName == sheet.Name);
                        if (target == null)
                        {
                            target = new TitleFixed();
                            this.PageConfigDetached.TitleFixedSettings.Add(target);
                        }

                        target.SheetName = sheet.Name;

                        target.Top = top;
                        target.Left = left;
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }

        }
        #endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void checkBoxPaging_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxColumn.Enabled = checkBoxPaging.Checked;
        }

        /// <summary>
        /// Any change of the SVG box drops the stored shape selection, including the change made
        /// while Init loads it.
        /// </summary>
        private void checkBoxSVG_CheckedChanged(object sender, EventArgs e)
        {
            buttonExcept.Enabled = checkBoxSVG.Checked;
            checkBoxSVG.Tag = null;
        }

        /// <summary>
        /// Passes the current selection to ShapeSelectForm and takes its PngShapes back into the
        /// Tag after Show returns.
        /// </summary>
        private void buttonExcept_Click(object sender, EventArgs e)
        {
            var form = new ShapeSelectForm();
            form.Show(workbook, checkBoxSVG.Tag as string);
            checkBoxSVG.Tag = form.PngShapes;
        }
        
        /// <summary>
        /// Each report-type radio acts only when it becomes checked. The uncheck events raised when
        /// ChangeReportTypeEnable clears the other radios do nothing.
        /// </summary>
        private void radioButtonGroupReport_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonGroupReport.Checked)
            {
                ChangeReportTypeEnable(1);
            }
        }

        private void radioButtonListReport_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonListReport.Checked)
            {
                ChangeReportTypeEnable(2);
            }
        }

        private void radioButtonExcelReport_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonExcelReport.Checked)
            {
                ChangeReportTypeEnable(3);
            }
        }

        /// <summary>
        /// Type 1 is the group report, 2 the list report and 3 Excel analysis. After Init,
        /// switching to a type other than the last applied one asks for confirmation. No unchecks
        /// the clicked radio, and the earlier one stays checked because it was never cleared. On
        /// Yes the matching panels are enabled, the other two radios are unchecked by hand, and the
        /// other tabs are restored for types 1 and 2 or saved and disabled for type 3.
        /// </summary>
        private void ChangeReportTypeEnable(int type)
        {
            if (type == 1)
            {
                if (IsInitFinish && this.LastClickRadioControl != this.radioButtonGroupReport)
                {
                    if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        // Unchecking raises CheckedChanged again, but the handler ignores radios
                        // that are unchecked.
                        this.radioButtonGroupReport.Checked = false;
                        return;
                    }
                }
                this.panelPaging.Enabled = true;
                this.panelRegions.Enabled = true;
                this.panelRowsCount.Enabled = false;
                this.panelRowsPerPage.Enabled = false;
                this.checkBoxUserOP.Enabled = true;
                this.panelExcelAnalysPage.Enabled = false;
                this.radioButtonListReport.Checked = false;
                this.radioButtonExcelReport.Checked = false;
                this.SetPageEnable(true);
                LastClickRadioControl = this.radioButtonGroupReport;
            }
            else if (type == 2)
            {
                if (IsInitFinish && this.LastClickRadioControl != this.radioButtonListReport)
                {
                    if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        this.radioButtonListReport.Checked = false;
                        return;
                    }
                }
                this.panelPaging.Enabled = false;
                this.panelRegions.Enabled = false;
                this.panelRowsCount.Enabled = true;
                this.panelRowsPerPage.Enabled = true;
                this.checkBoxUserOP.Enabled = false;
                this.panelExcelAnalysPage.Enabled = false;
                this.radioButtonGroupReport.Checked = false;
                this.radioButtonExcelReport.Checked = false;
                this.SetPageEnable(true);
                LastClickRadioControl = this.radioButtonListReport;
            }
            else
            {
                if (IsInitFinish && this.LastClickRadioControl != this.radioButtonExcelReport)
                {
                    if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        this.radioButtonExcelReport.Checked = false;
                        return;
                    }
                }
                this.radioButtonGroupReport.Checked = false;
                this.radioButtonListReport.Checked = false;
                this.panelPaging.Enabled = false;
                this.panelRegions.Enabled = false;
                this.panelRowsCount.Enabled = false;
                this.panelRowsPerPage.Enabled = false;
                this.checkBoxUserOP.Enabled = false;
                this.panelExcelAnalysPage.Enabled = true;
                this.SetPageEnable(false);
                LastClickRadioControl = this.radioButtonExcelReport;
            }
        }

        /// <summary>
        /// Wired to both rows-per-page radios, so the box follows the custom radio whichever one
        /// changed.
        /// </summary>
        private void radioButtonRowsPerPage_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxRowsPerPage.Enabled = this.radioButtonRowsPerPage.Checked;
        }

        /// <summary>
        /// Signature used to marshal Hide onto the UI thread.
        /// </summary>
        private delegate void LazyInvoke();

        /// <summary>
        /// Runs on a background thread. It waits 200 ms, by which time the caller's picker is open,
        /// then hides the form through Invoke because controls may only be touched on their own
        /// thread.
        /// </summary>
        private void HideLazy()
        {
            Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new LazyInvoke(this.Hide));
            }
            else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Hides this dialog while RegionsForm is open, and regions are replaced only on OK. The
        /// finally block refreshes the add-in UI and shows the dialog again even if RegionsForm
        /// throws.
        /// </summary>
        private void buttonRegionsCustom_Click(object sender, EventArgs e)
        {
            new Thread(new ThreadStart(this.HideLazy)).Start();
            try
            {
                RegionsForm Form = new RegionsForm(this.PageConfig.Regions);
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    this.PageConfig.Regions = Form.Regions;
                }
            }
            finally
            {
                ExcelAddin.ThisAddin.OnUpateUI();
                this.Show();
            }
        }

        /// <summary>
        /// Wired to both region radios. The custom button follows the custom radio, and choosing
        /// default discards custom regions at once rather than on OK.
        /// </summary>
        private void radioButtonRegionsDefault_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonRegionsCustom.Enabled = radioButtonRegionsCustom.Checked;
            if (radioButtonRegionsDefault.Checked)
            {
                this.PageConfig.Regions = null;
            }
        }

        /// <summary>
        /// Also wired to the import label's Click. On OK the chosen template id is stored and its
        /// path shown, shortened to fit.
        /// </summary>
        private void buttonExcelImportSelect_Click(object sender, EventArgs e)
        {
            var form = new SelectExcelImportForm(this.PageConfig.ExcelImport);
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.PageConfig.ExcelImport = form.ExcelTemplateId;
                this.labelExcelImport.Text = form.ExcelTemplatePath;
                AdaptLabelExcelImportTextWith();
            }
            form.Dispose();
        }

        /// <summary>
        /// Drops one trailing character at a time until the label's preferred width is at most 290
        /// pixels. It appends "..." if anything was cut, so the final text can end slightly wider
        /// than 290.
        /// </summary>
        private void AdaptLabelExcelImportTextWith()
        {
            bool isTooLong = labelExcelImport.PreferredWidth > 290;
            while (labelExcelImport.PreferredWidth > 290)
            {
                labelExcelImport.Text = labelExcelImport.Text.Substring(0, labelExcelImport.Text.Length - 1);
            }
            if (isTooLong)
            {
                labelExcelImport.Text += "...";
            }
        }

        /// <summary>
        /// Clears the import and restores the placeholder captured in Init.
        /// </summary>
        private void buttonExcelImportClear_Click(object sender, EventArgs e)
        {
            this.PageConfig.ExcelImport = null;
            this.labelExcelImport.Text = this.emptyText;
        }

        /// <summary>
        /// Images wider or taller than 400 pixels are refused. The preview zooms when the image is
        /// larger than the picture box and shows at natural size otherwise.
        /// </summary>
        private void buttonChoosePicture_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Image Files|*.bmp;*.ico;*.gif;*.jpeg;*.jpg;*.png|" +
                     "Windows Bitmap(*.bmp)|*.bmp|Windows Icon(*.ico)|*.ico|" +
                     "Graphics Interchange Format (*.gif)|(*.gif)|JPEG File Interchange Format (*.jpg)|*.jpg;*.jpeg|" +
                     "Portable Network Graphics (*.png)|*.png";
            openFileDialog.Title = SeldaRa.PageConfigForm_Thumbnail;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                byte[] buff = File.ReadAllBytes(openFileDialog.FileName);
                Image img = Image.FromFile(openFileDialog.FileName);
                if (img.Width > 400 || img.Height > 400)
                {
                    MessageBox.Show(SeldaRa.PageConfigForm_WaterMark_SizeTooLarge);
                    return;
                }
                this.pictureBoxWatermark.Image = img;
                this.buttonChoosePicture.Text = SeldaRa.PageConfigForm_ChangePicture;
                if (this.pictureBoxWatermark.Image.Width > this.pictureBoxWatermark.Width || this.pictureBoxWatermark.Image.Height > this.pictureBoxWatermark.Height)
                {
                    this.pictureBoxWatermark.SizeMode = PictureBoxSizeMode.Zoom;
                }
                else
                {
                    this.pictureBoxWatermark.SizeMode = PictureBoxSizeMode.Normal;
                }
            }
        }

        #region 水印相关
        /// <summary>
        /// Caret position in the static text box, recorded when the box gains focus.
        /// </summary>
        private int ConcentCursor { get; set; }
        /// <summary>
        /// Set by a mouse wheel turn over the function combo, so the selection change that the
        /// wheel causes inserts nothing.
        /// </summary>
        private bool IsComboBoxFunctionWheeling { get; set; }
        /// <summary>
        /// Maps the localized name shown in the function combo to the token inserted into the
        /// watermark text. For example, the current date entry inserts CurrentDate().
        /// </summary>
        private Dictionary<string, string> systemFunction = new Dictionary<string, string>
        {
            {SeldaRa.PageConfigForm_CurrentUserID, "CurrentUserID()"},
            {SeldaRa.PageConfigForm_CurrentUserAlias, "CurrentUserAlias()"},
            {SeldaRa.PageConfigForm_CurrentUserName, "CurrentUserName()"},
            {SeldaRa.PageConfigForm_CurrentReportName, "CurrentReportName()"},
            {SeldaRa.PageConfigForm_CurrentUserDefaultDepartmentName, "CurrentUserDefaultDepartmentName()"},
            {SeldaRa.PageConfigForm_CurrentTime, "CurrentTime()"},
            {SeldaRa.PageConfigForm_CurrentDate, "CurrentDate()"}
        };

        /// <summary>
        /// Keys are font family names and values are the texts listed in the font list.
        /// CheckWaterMarkSettings compares the typed font with those listed values.
        /// </summary>
        private Dictionary<string, string> font = new Dictionary<string, string>
        {
            {"Arial", "Arial"},
            {"Courier","Courier"},
            {"Cursive","Cursive"},
            {"Georgia", "Georgia"},
            {"Monospace", "Monospace"},
            {"Tahoma", "Tahoma"},
            {"Verdana", "Verdana"},
            {"Simsun", SeldaRa.Font_Simsun},
            {"SimHei", SeldaRa.Font_SimHei},
            {"KaiTi", SeldaRa.Font_KaiTi},
            {"Microsoft YaHei", SeldaRa.Font_Microsoft_YaHei},
        };

        /// <summary>
        /// Fills the watermark tab once. It hooks the wheel handler, moves the picture group onto
        /// the characters group so only one shows at a time, and loads fonts, figures and sizes
        /// with default picks, size 22 among them. The placeholder goes first in the function
        /// combo, and selecting it here inserts nothing because IsInitFinish is not yet set.
        /// </summary>
        private void initWaterMark()
        {
            this.comboBoxFunctions.MouseWheel += ComboBoxFunctions_MouseWheel;
            var getColorImg = global::SeldeRia.Resource.RibbonUI.getColor;
            this.buttonFontColour.Image = getColorImg;

            //换个位置
            groupBoxPicture.Top = this.groupBoxCharacters.Top;
            groupBoxPicture.Left = this.groupBoxCharacters.Left;

            foreach (var k in font.Values)
            {
                this.listBoxFont.Items.Add(k);
            }
            this.listBoxFont.Text = SeldaRa.Font_Microsoft_YaHei;

            foreach (var k in fontFigure)
            {
                this.listBoxFigure.Items.Add(k.Key);
            }
            this.listBoxFigure.Text = SeldaRa.ControlsSettingForm_FontFigure_Bold;

            this.listBoxFontSize.Items.AddRange(fontSize);
            int idx = this.listBoxFontSize.Items.IndexOf("22");
            if (idx >= 0)
            {
                this.listBoxFontSize.SelectedIndex = idx;
            }
            // One loop fills both lists: 361 rotation values, and alpha values for the first 256
            // iterations.
            for(int idx2 = 0; idx2 <= 360; idx2++) 
            {
                this.comboBoxRotate.Items.Add(idx2);
                if (idx2 <= 255)
                {
                    this.comboBoxFontAlpha.Items.Add(idx2);
                }
            }
            this.comboBoxFunctions.Items.Add(SeldaRa.PageConfigForm_Choose_Select);
            this.comboBoxFunctions.Items.AddRange(systemFunction.Keys.ToArray());

            this.comboBoxFunctions.SelectedIndex = 0;

            // A separate balloon tooltip explains the two render modes on their radios.
            ToolTip tips = new ToolTip();
            tips.InitialDelay = 200;
            tips.AutoPopDelay = 10000;
            tips.ReshowDelay = 200;
            tips.ShowAlways = true;
            tips.IsBalloon = true;

            string strTips = SeldaRa.PageConfigForm_MergeBackgroundTip;
            tips.SetToolTip(this.radioButtonBackGround, strTips);
            strTips = SeldaRa.PageConfigForm_FrontEndRenderingTip;
            tips.SetToolTip(this.radioButtonPutDiv, strTips);
        }

        private void ComboBoxFunctions_MouseWheel(object sender, MouseEventArgs e)
        {
            IsComboBoxFunctionWheeling = true;
        }
        //颜色控件事件
        private void textBoxColour_TextChanged(object sender, EventArgs e)
        {
            // Shared by every colour box. Six bare hex digits get a "#" prefix, which raises
            // TextChanged again and tints the box on that second pass. A valid "#RRGGBB" becomes
            // an opaque back colour: "#1A2B3C" gives 0x1A2B3C + 0xFF000000, which is ARGB
            // FF1A2B3C. Anything else resets the box to the default text box colour.
            TextBox textBoxRgb = sender as TextBox;
            var regex2 = new Regex("^[0-9a-fA-F]{6}$");
            if (regex2.IsMatch(textBoxRgb.Text))
            {
                textBoxRgb.Text = "#" + textBoxRgb.Text;
                return;
            }
            var regex = new Regex("^#[0-9a-fA-F]{6}$");
            if (textBoxRgb.Text == "" || !regex.IsMatch(textBoxRgb.Text))
            {
                textBoxRgb.BackColor = new TextBox().BackColor;
                return;
            }
            textBoxRgb.BackColor = Color.FromArgb((int)(Convert.ToInt32(textBoxRgb.Text.Substring(1),16) + 0XFF000000));
        }

        /// <summary>
        /// Replaces PageConfig.WaterMark with a new setting built from the tab. The system option
        /// only sets UseDefault. For custom, Mode is "1" for background and "2" for front-end div,
        /// and Type is "1" for characters and "2" for picture. Positions and text are stored as
        /// typed, and a picture is stored as Base64 of the image in its own format.
        /// </summary>
        private bool WriteWaterMark()
        {
			// Both checks run before anything is replaced, so a failure leaves the previous
			// watermark in place.
			if(!CheckWaterMarkSettings() || !CheckControlCollection(this.tabControl1.TabPages["waterMarkkSetting"].Controls))
			{
				return false;
			}
			PageConfig.WaterMark = new WaterMarkSetting();
            if (this.radioButtonSystemWaterMark.Checked)
            {
                PageConfig.WaterMark.UseDefault = this.radioButtonSystemWaterMark.Checked;
                return true;
            }
            else if (this.radioButtonDisableWaterMark.Checked)
            {
                PageConfig.WaterMark.WaterMarkStrategy = "2"; //参见WaterMarkSetting
                return true;
            }
            else
            {
                PageConfig.WaterMark.WaterMarkStrategy = "1"; //参见WaterMarkSetting
            }
            PageConfig.WaterMark.Mode = radioButtonBackGround.Checked ? "1" : "2";
            PageConfig.WaterMark.Type = radioButtonTypeCharacters.Checked ? "1" : "2";

            if (PageConfig.WaterMark.UseDefault)
            {
                return true;
            }

            try
            {
                PageConfig.WaterMark.WaterMarkBase = new WaterMarkBase();
                PageConfig.WaterMark.WaterMarkBase.Xinterval = this.textBoxXinterval.Text;
                PageConfig.WaterMark.WaterMarkBase.Yinterval = this.textBoxYinterval.Text;
                PageConfig.WaterMark.WaterMarkBase.Rotate = this.comboBoxRotate.Text;
                PageConfig.WaterMark.WaterMarkBase.IsUseDefaultPositon = this.checkBoxDefaultPositon.Checked;

                if (this.radioButtonTypeCharacters.Checked)
                {
                    PageConfig.WaterMark.Picture = null;

                    PageConfig.WaterMark.WaterMarkCharacters = new WaterMarkCharacters();
                    PageConfig.WaterMark.WaterMarkCharacters.Content = this.textBoxStaticCharacters.Text;
                    PageConfig.WaterMark.WaterMarkCharacters.Alpha = this.comboBoxFontAlpha.Text;
                    PageConfig.WaterMark.WaterMarkCharacters.FontColor = ParseRGB(this.textBoxFontColour);
                    PageConfig.WaterMark.WaterMarkCharacters.Font = textBoxFont.Text;

                    if (!string.IsNullOrEmpty(this.textBoxFontFigure.Text)
                        && fontFigure.ContainsKey(this.textBoxFontFigure.Text.Trim()))
                    {
                        PageConfig.WaterMark.WaterMarkCharacters.FontFigure = fontFigure[this.textBoxFontFigure.Text.Trim()];
                    }

                    PageConfig.WaterMark.WaterMarkCharacters.FontSize = textBoxFontSize.Text;
                }
                else
                {
                    PageConfig.WaterMark.WaterMarkCharacters = null;
                    //Convert WaterMark to Base64
                    MemoryStream ms = new MemoryStream();
                    // Saves in the image's raw format, then reads the stream back from position 0
                    // into an array of exactly its length.
                    pictureBoxWatermark.Image.Save(ms, pictureBoxWatermark.Image.RawFormat);
                    byte[] arr = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(arr, 0, (int)ms.Length);
                    ms.Close();
                    PageConfig.WaterMark.Picture = Convert.ToBase64String(arr);
                }
            }
            catch (PropertyException ex)
            {
                MessageBox.Show(ex.Message + SeldaRa.ControlsSettingForm_RGB);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the lists, then shows the stored watermark. Null or UseDefault selects the system
        /// option. Strategy "1" or an empty strategy selects custom, and any other strategy selects
        /// disabled and stops. For custom, each stored font, figure and size is also selected in
        /// its list when it is found there.
        /// </summary>
        private void ReadWaterMark()
        {
            initWaterMark();
            if (PageConfig.WaterMark == null || PageConfig.WaterMark.UseDefault)
            {
                this.radioButtonSystemWaterMark.Checked = true;
                return;
            }
            if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkStrategy))
            {
                if (PageConfig.WaterMark.WaterMarkStrategy == "1")
                {
                    radioButtonCustomWaterMark.Checked = true;
                }
                else
                {
                    radioButtonDisableWaterMark.Checked = true;
                    return;
                }
            } else
            {
                radioButtonCustomWaterMark.Checked = true;
            }

            // Mode "2" checks the front-end div radio and Type "2" the picture radio. Other values
            // keep the designer defaults, background and characters.
            this.radioButtonPutDiv.Checked = PageConfig.WaterMark.Mode == "2";
            this.radioButtonSystemWaterMark.Checked = PageConfig.WaterMark.UseDefault;

            radioButtonTypePicture.Checked = PageConfig.WaterMark.Type == "2";

            if (radioButtonSystemWaterMark.Checked)
            {
                return;
            }
            
            if (PageConfig.WaterMark.WaterMarkBase == null)
            {
                return;
            }
            this.comboBoxRotate.Text

                = PageConfig.WaterMark.WaterMarkBase.Rotate;

            //调整无可见的位置间距
            var tempExist = false;
            // Each position box shows the stored size plus the stored interval for its axis. For
            // example, Width "100" and Xinterval "250" display 350. A box is left alone when both
            // values are empty.
            int tempValue = 0;
            if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkBase.Width))
            {
                tempExist = true;
                tempValue = Convert.ToInt32(PageConfig.WaterMark.WaterMarkBase.Width);
            }
            if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkBase.Xinterval))
            {
                tempExist = true;
                tempValue += Convert.ToInt32(PageConfig.WaterMark.WaterMarkBase.Xinterval);
            }
            if (tempExist)
            {
                this.textBoxXinterval.Text = tempValue.ToString();
            }
            tempExist = false;
            tempValue = 0;
            if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkBase.Height))
            {
                tempExist = true;
                tempValue = Convert.ToInt32(PageConfig.WaterMark.WaterMarkBase.Height);
            }
            if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkBase.Yinterval))
            {
                tempExist = true;
                tempValue += Convert.ToInt32(PageConfig.WaterMark.WaterMarkBase.Yinterval);
            }
            if (tempExist)
            {
                this.textBoxYinterval.Text = tempValue.ToString();
            }

            this.checkBoxDefaultPositon.Checked = PageConfig.WaterMark.WaterMarkBase.IsUseDefaultPositon;

            if (this.radioButtonTypeCharacters.Checked)
            {
                if (PageConfig.WaterMark.WaterMarkCharacters == null) {
                    return;
                }
                this.comboBoxFontAlpha.Text = PageConfig.WaterMark.WaterMarkCharacters.Alpha;
                this.textBoxStaticCharacters.Text = PageConfig.WaterMark.WaterMarkCharacters.Content;

                this.textBoxFont.Text = PageConfig.WaterMark.WaterMarkCharacters.Font;
                if (!string.IsNullOrEmpty(this.textBoxFont.Text))
                {
                    int idx = this.listBoxFont.Items.IndexOf(this.textBoxFont.Text);
                    if (idx >= 0)
                    {
                        this.listBoxFont.SelectedIndex = idx;
                    }
                }

                // When newControl is false, the stored figure value is mapped back to its list key
                // by searching the map's values.
                if (!newControl)
                {
                    if (!string.IsNullOrEmpty(PageConfig.WaterMark.WaterMarkCharacters.FontFigure))
                    {
                        foreach (var kkk in fontFigure)
                        {
                            if (kkk.Value == PageConfig.WaterMark.WaterMarkCharacters.FontFigure)
                            {
                                this.textBoxFontFigure.Text = kkk.Key;
                                int idx2 = this.listBoxFigure.Items.IndexOf(kkk.Key);
                                if (idx2 >= 0)
                                {
                                    this.listBoxFigure.SelectedIndex = idx2;
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.textBoxFontFigure.Text = "";
                    }
                }

                this.textBoxFontSize.Text = PageConfig.WaterMark.WaterMarkCharacters.FontSize;
                if (!string.IsNullOrEmpty(this.textBoxFontSize.Text))
                {
                    int idx = this.listBoxFontSize.Items.IndexOf(this.textBoxFontSize.Text);
                    if (idx >= 0)
                    {
                        this.listBoxFontSize.SelectedIndex = idx;
                    }
                }

                RGB(this.textBoxFontColour, PageConfig.WaterMark.WaterMarkCharacters.FontColor);
            }
            else
            {
                // A picture watermark is decoded from Base64 into a bitmap. The preview zooms only
                // when the bitmap is larger than the box.
                this.buttonChoosePicture.Text = SeldaRa.PageConfigForm_ChangePicture;
                byte[] byt = Convert.FromBase64String(PageConfig.WaterMark.Picture);
                MemoryStream ms = new MemoryStream(byt);
                this.pictureBoxWatermark.Image = new Bitmap(ms);
                if (this.pictureBoxWatermark.Image.Width > this.pictureBoxWatermark.Width || this.pictureBoxWatermark.Image.Height > this.pictureBoxWatermark.Height)
                {
                    this.pictureBoxWatermark.SizeMode = PictureBoxSizeMode.Zoom;
                }
                else
                {
                    this.pictureBoxWatermark.SizeMode = PictureBoxSizeMode.Normal;
                }
            }
        }

        /// <summary>
        /// Shows a message and returns false at the first invalid field. A picture must be chosen
        /// when the picture type is active, the font must be empty or match a list entry after
        /// trimming, and the figure must be empty or a known key. Size must be 1 to 409, rotation 0
        /// to 360, and each interval at least 30; empty numeric boxes pass. These checks read the
        /// custom fields whichever strategy is checked.
        /// </summary>
        private bool CheckWaterMarkSettings()
        {
            if (this.radioButtonTypePicture.Enabled
                && this.radioButtonTypePicture.Checked
                && this.pictureBoxWatermark.Image == null)
            {
                MessageBox.Show(SeldaRa.PageConfigForm_PictureNoSelected);
                return false;
            }

            // exist starts true for an empty font box, so an empty font is accepted. Otherwise it
            // turns true only on a match.
            bool exist = string.IsNullOrEmpty(this.textBoxFont.Text);
            if (!exist)
            {
                for(int i = 0; i < this.listBoxFont.Items.Count; i++)
                {
                    if (this.listBoxFont.Items[i].ToString() == this.textBoxFont.Text.Trim())
                    {
                        exist = true;
                        break;
                    }
                }
            }

            if (!exist)
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_Font_NotExist);
                return false;
            }

            if (!string.IsNullOrEmpty(this.textBoxFontFigure.Text)
                && !fontFigure.ContainsKey(this.textBoxFontFigure.Text.Trim()))
            {
                MessageBox.Show(SeldaRa.ControlsSettingForm_FontFigure_NotExist);
                return false;
            }

            int num = 0;

            if (!string.IsNullOrEmpty(this.textBoxFontSize.Text))
            {
                if (!int.TryParse(this.textBoxFontSize.Text, out num) || num > 409 || num < 1)
                {
                    MessageBox.Show(SeldaRa.ControlsSettingForm_FontSize_OutOfRange);
                    return false;
                }

            }
            if (!string.IsNullOrEmpty(this.comboBoxRotate.Text))
            {
                if (!int.TryParse(this.comboBoxRotate.Text, out num) || num > 360 || num < 0)
                {
                    MessageBox.Show(SeldaRa.PageConfigForm_RotateOutOfRange);
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(this.textBoxXinterval.Text))
            {
                if (!int.TryParse(this.textBoxXinterval.Text, out num) || num < 30)
                {
                    MessageBox.Show(SeldaRa.PageConfigForm_XInternal_OutOfRange);
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(this.textBoxYinterval.Text))
            {
                if (!int.TryParse(this.textBoxYinterval.Text, out num) || num < 30)
                {
                    MessageBox.Show(SeldaRa.PageConfigForm_YInternal_OutOfRange);
                    return false;
                }
            }

            return true;
        }

        private void checkBoxUseWaterMark_CheckedChanged(object sender, EventArgs e)
        {
            this.panelWaterMarkType.Enabled = this.groupBoxPosition.Enabled = panelMode.Enabled
                = this.groupBoxCharacters.Enabled
                = radioButtonCustomWaterMark.Checked;
            checkBoxUseDefault_CheckedChanged(null, null);
        }

        /// <summary>
        /// While the default position box is checked, any change of the render mode, or of that
        /// box, resets the fields to 350, 300 and a rotation of 15.
        /// </summary>
        private void radioButtonPutDiv_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxDefaultPositon.Checked)
            {
                this.textBoxXinterval.Text = "350";
                this.textBoxYinterval.Text = "300";
                this.comboBoxRotate.Text = "15";
            }
        }

        /// <summary>
        /// Shows the group for the chosen watermark type and places the position group 15 pixels
        /// below it.
        /// </summary>
        private void radioButtonTypeCharacters_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxCharacters.Visible = this.radioButtonTypeCharacters.Checked;
            groupBoxPicture.Visible = !this.radioButtonTypeCharacters.Checked;
            if (groupBoxCharacters.Visible)
            {
                groupBoxPosition.Location = new Point(groupBoxCharacters.Location.X, groupBoxCharacters.Location.Y + groupBoxCharacters.Height + 15);
            }
            else
            {
                groupBoxPosition.Location = new Point(groupBoxPicture.Location.X, groupBoxPicture.Location.Y + groupBoxPicture.Height + 15);
            }
        }

        /// <summary>
        /// The three list boxes only copy their selection into the matching text box. The text
        /// boxes are what WriteWaterMark and CheckWaterMarkSettings read.
        /// </summary>
        private void listFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBoxFont = (ListBox)sender;
            textBoxFont.Text = listBoxFont.Text;
        }

        private void listFigure_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBoxFont = (ListBox)sender;
            textBoxFontFigure.Text = listBoxFont.Text;
        }

        private void listBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBoxFontSize = (ListBox)sender;
            textBoxFontSize.Text = listBoxFontSize.Text;
        }

        /// <summary>
        /// Finds the text box by swapping the "button" prefix for "textBox", so buttonFontColour
        /// edits textBoxFontColour; a button not named this way finds no box. The dialog opens on
        /// the box's current colour, which is also offered as a custom colour when CheckBasicColor
        /// returns false.
        /// </summary>
        private void buttonFontColour_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            TextBox t = Controls.Find("textBox" + b.Name.Substring("button".Length), true)[0] as TextBox;

            ColorDialog colorDialog = new ColorDialog();
            if (CheckBasicColor(t.BackColor) == false)
            {
                // ColorDialog custom colours are 0x00BBGGRR values. R 0x12, G 0x34, B 0x56 becomes
                // 0x563412.
                colorDialog.CustomColors = new int[] { (t.BackColor.B << 16) | (t.BackColor.G << 8) | t.BackColor.R };
            }
            colorDialog.Color = t.BackColor;

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                t.BackColor = colorDialog.Color;
                // ToArgb().ToString("X") gives eight digits, such as FF123456 for an opaque
                // colour. Dropping the first two leaves "#123456".
                t.Text = "#" + colorDialog.Color.ToArgb().ToString("X").Substring(2);
            }
        }

        /// <summary>
        /// Wired to all three strategy radios. The mode, type, position, characters and picture
        /// sections are usable only for the custom strategy.
        /// </summary>
        private void checkBoxUseDefault_CheckedChanged(object sender, EventArgs e)
        {
            this.panelMode.Enabled = this.panelWaterMarkType.Enabled = this.groupBoxPosition.Enabled = this.groupBoxCharacters.Enabled = this.groupBoxPicture.Enabled
                = this.radioButtonCustomWaterMark.Checked;
        }
        #endregion

        private void buttonAddFunction_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// AcceptButton is removed while the static text box has focus, so Enter does not trigger
        /// OK. It is put back on leave, and the caret position is recorded on entry.
        /// </summary>
        private void textBoxStaticCharacters_Enter(object sender, EventArgs e)
        {
            this.ConcentCursor = this.textBoxStaticCharacters.SelectionStart;
            this.AcceptButton = null;
        }

        private void textBoxStaticCharacters_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = this.buttonOK;
        }

        /// <summary>
        /// Custom position fields are editable only while the default box is cleared. The PutDiv
        /// handler then reloads the default values if the box is checked.
        /// </summary>
        private void checkBoxDefaultPositon_CheckedChanged(object sender, EventArgs e)
        {
            this.panelPositon.Enabled = !this.checkBoxDefaultPositon.Checked;
            radioButtonPutDiv_CheckedChanged(null, null);
        }

        /// <summary>
        /// Inserts the chosen function token into the static text at its caret. Nothing is inserted
        /// during Init, after a wheel turn (the flag is cleared here), or for the placeholder. The
        /// placeholder is removed from the list at the first real choice.
        /// </summary>
        private void comboBoxFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.IsInitFinish)
            {
                return;
            }
            if (this.IsComboBoxFunctionWheeling)
            {
                this.IsComboBoxFunctionWheeling = false;
                return;
            }
            if (this.comboBoxFunctions.SelectedItem != null && this.comboBoxFunctions.SelectedItem.ToString() == SeldaRa.PageConfigForm_Choose_Select)
            {
                return;
            }
            if (comboBoxFunctions.Items.Contains(SeldaRa.PageConfigForm_Choose_Select))
            {
                this.comboBoxFunctions.Items.Remove(SeldaRa.PageConfigForm_Choose_Select);
            }
            // The token is looked up by the combo's display text, so every item other than the
            // placeholder must be a systemFunction key.
            this.textBoxStaticCharacters.Text = this.textBoxStaticCharacters.Text.Insert(this.textBoxStaticCharacters.SelectionStart, this.systemFunction[this.comboBoxFunctions.Text]);
        }

        //颜色选择菜单
        private void buttonColorClick(object sender, EventArgs e)
        {
            // Works like buttonFontColour_Click for the toolbar tab: buttonToolBarColor edits
            // textBoxToolBarColor. The chosen colour is written as "#RRGGBB", and the text box
            // handler tints the box again.
            Button b = sender as Button;
            TextBox t = Controls.Find("textBox" + b.Name.Substring("button".Length), true)[0] as TextBox;

            ColorDialog colorDialog = new ColorDialog();
            if (CheckBasicColor(t.BackColor) == false)
            {
                colorDialog.CustomColors = new int[] { (t.BackColor.B << 16) | (t.BackColor.G << 8) | t.BackColor.R };
            }
            colorDialog.Color = t.BackColor;

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                t.BackColor = colorDialog.Color;
                t.Text = "#" + colorDialog.Color.ToArgb().ToString("X").Substring(2);
            }
        }

        /// <summary>
        /// Sheet whose print titles the four boxes show. It stays empty until
        /// HeaderFooterSettingFillData first finds an active worksheet.
        /// </summary>
        private string CurrentWorksheetName = string.Empty;
        /// <summary>
        /// The four region buttons differ only in prompt text and in asking for rows (top, bottom)
        /// or columns (left, right). A cancelled pick returns the box's previous text.
        /// </summary>
        private void btnTopRegion_Click(object sender, EventArgs e)
        {
            string address = this.ShowSelectParentCellBox(SeldaRa.PageConfigForm_SelectRow, SeldaRa.PageConfigForm_TopRow, txtTopRegion.Text, "row");
            this.txtTopRegion.Text = address;
        }

        private void btnRightRegion_Click(object sender, EventArgs e)
        {
            string address = this.ShowSelectParentCellBox(SeldaRa.PageConfigForm_SelectColumn, SeldaRa.PageConfigForm_RightColumn, txtRightRegion.Text, "column");
            this.txtRightRegion.Text = address;
        }

        private void btnBottomRegion_Click(object sender, EventArgs e)
        {
            string address = this.ShowSelectParentCellBox(SeldaRa.PageConfigForm_SelectRow, SeldaRa.PageConfigForm_BottomRow, txtBottomRegion.Text, "row");
            this.txtBottomRegion.Text = address;
        }

        private void btnLeftRegion_Click(object sender, EventArgs e)
        {
            string address = this.ShowSelectParentCellBox(SeldaRa.PageConfigForm_SelectColumn, SeldaRa.PageConfigForm_LeftColumn, txtLeftRegion.Text, "column");
            this.txtLeftRegion.Text = address;
        }
        /// <summary>
        /// Working copy holding only TitleFixedSettings. Per-sheet edits survive sheet switches
        /// here and reach the sheets only on OK.
        /// </summary>
        private PageConfig PageConfigDetached = new PageConfig();
        /// <summary>
        /// Before switching, the current sheet's boxes are stored. If they are invalid, the combo
        /// is set back to the current sheet, which raises this handler again and returns at the
        /// equality check. Otherwise the chosen sheet is activated and loaded.
        /// </summary>
        private void cmbSheetName_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sheetName = this.cmbSheetName.SelectedItem.ToString();
            Worksheet sheet = this.workbook.Sheets[sheetName] as Worksheet;
            if (sheetName == this.CurrentWorksheetName)
            {
                return;
            }
            if (!HeaderFooterSettingsSaveDetached())
            {
                this.cmbSheetName.SelectedItem = this.CurrentWorksheetName;
            }
            else
            {
                OnSheetChanged(sheet);
            }
        }

        /// <summary>
        /// Activates the sheet in Excel when needed, because HeaderFooterSettingFillData reads the
        /// workbook's active sheet rather than the combo.
        /// </summary>
        private void OnSheetChanged(Worksheet sheet)
        {
            if (((Worksheet)ExcelAddin.ThisAddin.Application.ActiveSheet).Name != sheet.Name)
            {
                sheet.Activate();
            }
            this.HeaderFooterSettingFillData();
        }

        /// <summary>
        /// 弹出范围选择框
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="prompt">提示</param>
        /// <param name="address">现有选择的地址</param>
        /// <param name="type">类型：column-列，row-行</param>
        /// <returns></returns>
        private string ShowSelectParentCellBox(string title, string prompt, string address, string type)
        {
            // Hides this dialog and the sheet tabs, then asks for a range until it is a whole-row
            // or whole-column address as type requires. A wrong pick shows a hint and asks again,
            // and a cancelled pick (null range) keeps the original address. The finally block
            // restores the tabs and shows the dialog.
            string ret = address;

            new Thread(new ThreadStart(this.HideLazy)).Start();
            workbook.Application.ActiveWindow.DisplayWorkbookTabs = false;//控制sheet页是否显示
            try
            {
                bool valid = false;
                while (!valid)
                {
                    string msg = string.Empty;
                    Excel.Range range = SelectCellBoxUtil.ShowSelectParentCellBox(title, prompt, address);
                    if (range != null)
                    {
                        string s = range.Address;
                        if (type == "row")
                        {
                            valid = ValidRowRegion(s);
                            if (!valid)
                            {
                                msg = SeldaRa.PageConfigForm_PleaseChooseEntrieRow;
                            }
                        } else
                        {
                            valid = ValidColumnRegion(s);
                            if (!valid)
                            {
                                msg = SeldaRa.PageConfigForm_PleaseChooseEntrieColumn;
                            }
                        }
                        
                        // Each returned range is disposed once its address has been read.
                        range.Dispose();
                        if (!valid)
                        {
                            MessageBox.Show(msg);
                        }
                        else
                        {
                            ret = s;
                        }
                    }
                    else
                    {
                        valid = true;
                    }
                }
            }
            finally
            {
                workbook.Application.ActiveWindow.DisplayWorkbookTabs = true;
                this.Show();
            }
            return ret;
        }

        private void checkBoxSVGEcharts_CheckedChanged(object sender, EventArgs e)
        {
            buttonSVGEchartsExcept.Enabled = checkBoxSVGEcharts.Checked;
        }

        /// <summary>
        /// The chart selection is replaced only when EchartsSelectForm returns OK.
        /// </summary>
        private void buttonSVGEchartsExcept_Click(object sender, EventArgs e)
        {
            var form = new EchartsSelectForm();
            if (DialogResult.OK == form.Show(this.workbook, checkBoxSVGEcharts.Tag as  string))
            {
                checkBoxSVGEcharts.Tag = form.SVGEcharts;
            }
        }

        /// <summary>
        /// Both buttons hand off to ExcelAnalysisHelper for the Excel analysis report's sheet
        /// options.
        /// </summary>
        private void buttonSheetPage_Click(object sender, EventArgs e)
        {
            ExcelAnalysisHelper.ExcelAnalysisSheetSetting();
        }

        private void buttonWebSheetHidden_Click(object sender, EventArgs e)
        {
            ExcelAnalysisHelper.ExcelAnalysisWebSheetDisplay();
        }
    }
}
