/*
 * Ribbon-driven handlers for report write-back and for the picture controls, ECharts pictures, URL
 * pictures and Excel charts placed on sheets. Most handlers start from the current selection and
 * take its first shape. They look up that shape's integer ID in per-sheet dictionaries obtained
 * from _mgr.GetSheetData and edit those dictionaries in place, so registrations live in the
 * manager's sheet data. TAB and SWIPER controls refer to their sub-shapes through SubSources
 * entries that hold shape IDs as strings, which the tab handlers match against each worksheet
 * shape's ID. UploadExcel sends the edited workbook and the stored executed copy to the server,
 * saves the result as write-back, then resets and re-executes the report.
 */
using NetOffice;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using Newtonsoft.Json;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Http;
using SeldeRia.Controls;
using SeldeRia.ECharts;
using SeldeRia.ExcelCharts;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.RestrictedRule;
using SeldeRia.TransferValue;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace SeldeRia
{
	public partial class ExcelAddin : COMAddin, IExcelAddinInternal
	{
		/// <summary>
		/// Does nothing unless the SPREAD_SHEET_REPORT_ALLOW_WRITEBACK setting is true, and also
		/// when either the current workbook bytes or the bind record's execExcelFileByte are null.
		/// </summary>
		public void UploadExcel()
		{
			bool value = SystemConfigProvider.Retrieve<bool>("SPREAD_SHEET_REPORT_ALLOW_WRITEBACK").Value;
			if (value)
			{
				byte[] activeWorkbookFileDataInternal = this.GetActiveWorkbookFileDataInternal();
				WorkbookBindData workbookBindData = ExcelAddin._manager.Find(this.ActiveWorkbook);
				if (activeWorkbookFileDataInternal != null && workbookBindData.execExcelFileByte != null)
				{
					SpreadSheetReportModuleService spreadSheetReportModuleService = new SpreadSheetReportModuleService(this.WebConnect);
					// The clientId from openQuery ties together the import post and saveWriteBack,
					// and the finally block closes that query even when the post or the parsing
					// throws.
					ReportContext reportContext = spreadSheetReportModuleService.openQuery(workbookBindData.DesignReportId, null);
					// Set only after saveWriteBack returns, so the finally block resets and
					// re-runs the report only on a successful save.
					bool flag = false;
					try
					{
						NameValueCollection nameValueCollection = new NameValueCollection();
						nameValueCollection.Add("clientId", reportContext.clientId);
						nameValueCollection.Add("doRemove", "true");
						CookieContainer cookieContainer = this.WebConnect.CookieContainer;
						string url = this.WebConnect.getServerInfo().serverURL + "/vision/ssreportImportServlet";
						List<string> fileKeyNames = new List<string>();
						fileKeyNames.Add("importFile");
						fileKeyNames.Add("orgImportFile");
						List<string> fileNames = new List<string>();
						fileNames.Add("importFile");
						fileNames.Add("orgImportFile");
						List<Stream> fileStreams = new List<Stream>();
						// Stream order matches the key names: the current workbook is sent as
						// importFile and the stored executed copy as orgImportFile.
						fileStreams.Add(new MemoryStream(activeWorkbookFileDataInternal));
						fileStreams.Add(new MemoryStream(workbookBindData.execExcelFileByte));
						string text = RemoteInvoker.postMultipartData(cookieContainer, url, fileKeyNames, fileNames, fileStreams, nameValueCollection);
						// The reply is wrapped in parentheses, and only the text between the first
						// '(' and the last ')' is kept. For example, "cb(null,Bad value)" becomes
						// "null,Bad value".
						int num = text.IndexOf('(') + 1;
						text = text.Substring(num, text.LastIndexOf(')') - num);
						// A payload starting with "null" is an error, and the text after its first
						// comma is shown, which is "Bad value" in the example. Any other payload
						// is passed unchanged to saveWriteBack.
						if (text.StartsWith("null"))
						{
							MessageBox.Show(text.Substring(text.IndexOf(',') + 1));
						}
						else
						{
							spreadSheetReportModuleService.saveWriteBack(reportContext.clientId, null, text, null);
							flag = true;
							MessageBox.Show(SeldaRa.SaveSuccess);
						}
					}
					finally
					{
						spreadSheetReportModuleService.closeQuery(reportContext.clientId, null);
						if (flag)
						{
							// firstExecution is set before ResetExcel and ExecExcel run, so both
							// calls see it as true.
							workbookBindData.firstExecution = true;
							this.ResetExcel(false, false);
							this.ExecExcel(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the data package page through NavigateUrl with the single query parameter
		/// fromexcel=true.
		/// </summary>
		private void OpenImportFileJsp()
		{
			this.NavigateUrl("/vision/datapackage.jsp?", new Dictionary<string, string>
			{
				{
					"fromexcel",
					"true"
				}
			});
		}

		/// <summary>
		/// Collects the distinct business view IDs referenced by the fields and skips fields whose
		/// BizView is null. Fields ["a","b","a",null] give ["a","b"], and an empty list or an
		/// all-null list gives an empty result.
		/// </summary>
		public List<string> GetDataSetByDf(List<DatasetField> listField)
		{
			List<string> list = new List<string>();
			IEnumerable<string> source = (from t in listField
			where t.BizView != null
			select t.BizView.Id).Distinct<string>();
			if (source.Count<string>() > 0)
			{
				list.AddRange(source);
			}
			return list;
		}

		/// <summary>
		/// Checks for cell editing and sheet name changes before opening the modal rule list.
		/// Nothing is shown when the restricted rule task pane cannot be installed or its panel
		/// control is not found.
		/// </summary>
		public void ShowRestrictedRuleList()
		{
			WindowHelper.CheckCellEditing();
			this.CheckSheetNameChanged(this.ActiveWorkbook.ActiveSheet as Worksheet);
			WorkBookData workbookData = this._mgr.GetWorkbookData(this.ActiveWorkbook);
			NetOffice.OfficeApi.CustomTaskPane customTaskPane = WindowHelper.InstallRestrictedRulePane(this.Application.ActiveWindow);
			bool flag = customTaskPane == null;
			if (!flag)
			{
				RestrictedRulePanelControl restrictedRulePane = WindowHelper.getRestrictedRulePane();
				if (restrictedRulePane != null)
				{
					RestrictedRuleListForm restrictedRuleListForm = new RestrictedRuleListForm(workbookData.StopAfterMatching, workbookData.RestrictedRules, customTaskPane, restrictedRulePane, this);
					restrictedRuleListForm.ShowDialog();
					// After the modal form closes, StopAfterMatching is the only value copied back
					// from it into the workbook data.
					workbookData.StopAfterMatching = restrictedRuleListForm.StopAfterMatching;
				}
			}
		}

		/// <summary>
		/// Returns the restricted rule list that _mgr holds for the active workbook.
		/// </summary>
		public List<RestrictedRule.RestrictedRule> getRestrictedRules(Workbook workbook)
		{
			return this._mgr.GetWorkbookData(this.ActiveWorkbook).RestrictedRules;
		}

		/// <summary>
		/// The refresh flag is kept as the marker line "ajaxRefresh:false" in the selected
		/// picture's alternative text. Pressed removes every copy of the marker, together with a
		/// newline that follows it, so "a\najaxRefresh:false\n" becomes "a\n". Not pressed appends
		/// one copy.
		/// </summary>
		private void pictureAjaxRefreshChange(bool pressed)
		{
			if (this.Application.Selection is Picture)
			{
				Picture picture = this.Application.Selection as Picture;
				if (pressed)
				{
					picture.ShapeRange.AlternativeText = new Regex("ajaxRefresh:false(\n)?").Replace(picture.ShapeRange.AlternativeText, "");
				}
				else
				{
					picture.ShapeRange.AlternativeText += "ajaxRefresh:false\n";
				}
				// Under WPS the UI refresh runs on a new thread through RefreshUIOnTime instead of
				// the calling thread.
				if (this.isWps())
				{
					new Thread(new ThreadStart(this.RefreshUIOnTime)).Start();
				}
			}
		}

		/// <summary>
		/// For a selected TAB or SWIPER control picture, pops up a menu at the mouse position that
		/// lists each sheet shape whose ID appears in the control's SubSources.
		/// </summary>
		private void ViewTabs()
		{
			object selection = this.Application.Selection;
			if (selection is Picture)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				if (controlsPicture.ContainsKey(shape.ID))
				{
					ControlField controlField = controlsPicture[shape.ID];
					if (controlField.Type == "TAB" || controlField.Type == "SWIPER")
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
						ShapeSelectForm shapeSelectForm = new ShapeSelectForm();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							if (shapeIdList.Contains(shape2.ID.ToString()))
							{
								// Items are labelled with the name from replaceShapeName, except
								// pictures with a non-empty Formula, which keep their raw shape
								// name.
								string text = shapeSelectForm.replaceShapeName(shape2.Name);
								if (shape2.DrawingObject is Picture && !string.IsNullOrEmpty((shape2.DrawingObject as Picture).Formula))
								{
									text = shape2.Name;
								}

								// The item Name holds the shape ID as text, and Item_Click uses it
								// to find the shape again.
								var toolStripMenuItem = new ToolStripMenuItem
								{
									Text = text,
									Name = shape2.ID.ToString()
								};
								toolStripMenuItem.Click += this.Item_Click;
								contextMenuStrip.Items.Add(toolStripMenuItem);
							}
						}
						Point point = default(Point);
						WindowHelper.GetCursorPos(ref point);
						contextMenuStrip.Show(point);
					}
				}
			}
		}

		/// <summary>
		/// Selects the shape whose ID matches the clicked item, brings it to the front and then
		/// calls EditPictureExtra. That order matters because EditPictureExtra reads the current
		/// selection. Only the first match is handled.
		/// </summary>
		private void Item_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
			foreach (Shape shape in worksheet.Shapes)
			{
				if (shape.ID.ToString() == toolStripMenuItem.Name)
				{
					shape.Select();
					shape.ZOrder(NetOffice.OfficeApi.Enums.MsoZOrderCmd.msoBringToFront);
					this.EditPictureExtra();
					break;
				}
			}
		}

		/// <summary>
		/// Positions every sub-shape of the selected TAB or SWIPER picture relative to that
		/// picture. Each id and its variant ending in "2" act the same, and an unrecognised id
		/// leaves tab sub-shapes where they are.
		/// </summary>
		private void TabAlign(string id)
		{
			object selection = this.Application.Selection;
			if (selection is Picture)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				if (controlsPicture.ContainsKey(shape.ID))
				{
					ControlField controlField = controlsPicture[shape.ID];
					if (controlField.Type == "TAB" || controlField.Type == "SWIPER")
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							if (shapeIdList.Contains(shape2.ID.ToString()))
							{
								// A swiper stacks every sub-shape on the control's top-left corner
								// whatever id is given.
								if (controlField.Type == "SWIPER")
								{
									shape2.Left = shape.Left;
									shape2.Top = shape.Top;
								}
								else
								{
									// For tabs, TabType "0" and any other value place the
									// sub-shapes on different sides of the control. With a control
									// at Left 100, Top 50, Width 200, Height 30, AlignLeft gives
									// Left 100 for "0" and Left 300 for other values.
									string tabType = controlField.TabStyle.TabType;
									if (id == "PelraVio2007.TabAlignLeft" || id == "PelraVio2007.TabAlignLeft2")
									{
										if (tabType == "0")
										{
											shape2.Left = shape.Left;
										}
										else
										{
											shape2.Left = shape.Left + shape.Width;
										}
									}
									else
									{
										if (id == "PelraVio2007.TabAlignTop" || id == "PelraVio2007.TabAlignTop2")
										{
											if (tabType == "0")
											{
												// With the same control, AlignTop gives Top 80 for
												// "0", just below the control, and Top 50 for other
												// values.
												shape2.Top = shape.Top + shape.Height;
											}
											else
											{
												shape2.Top = shape.Top;
											}
										}
										else
										{
											if (id == "PelraVio2007.TabAlignBottom" || id == "PelraVio2007.TabAlignBottom2")
											{
												if (tabType == "0")
												{
													// AlignBottom uses the sub-shape's own height. With
													// a sub-shape of height 120 it gives Top -70 for
													// "0", ending at the control's top edge, and Top -40
													// for other values, ending at the control's bottom
													// edge.
													shape2.Top = shape.Top - shape2.Height;
												}
												else
												{
													shape2.Top = shape.Top + shape.Height - shape2.Height;
												}
											}
											else
											{
												if (id == "PelraVio2007.TabAlignRight" || id == "PelraVio2007.TabAlignRight2")
												{
													if (tabType == "0")
													{
														// AlignRight with a sub-shape of width 150 gives
														// Left 150 for "0", ending at the control's right
														// edge, and Left -50 for other values, ending at its
														// left edge.
														shape2.Left = shape.Left + shape.Width - shape2.Width;
													}
													else
													{
														shape2.Left = shape.Left - shape2.Width;
													}
												}
												else
												{
													// AlignAll sets both coordinates at once, combining
													// the "0" or other-value results of AlignLeft and
													// AlignTop.
													if (id == "PelraVio2007.TabAlignAll" || id == "PelraVio2007.TabAlignAll2")
													{
														if (tabType == "0")
														{
															shape2.Left = shape.Left;
															shape2.Top = shape.Top + shape.Height;
														}
														else
														{
															shape2.Left = shape.Left + shape.Width;
															shape2.Top = shape.Top;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the control picture and all of its linked sub-shapes together as one shape
		/// range, built from their names.
		/// </summary>
		private void SelectTabs()
		{
			object selection = this.Application.Selection;
			if (selection is Picture)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				if (controlsPicture.ContainsKey(shape.ID))
				{
					ControlField controlField = controlsPicture[shape.ID];
					if (controlField.Type == "TAB" || controlField.Type == "SWIPER")
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						List<string> list = new List<string>();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							if (shapeIdList.Contains(shape2.ID.ToString()))
							{
								list.Add(shape2.Name);
							}
						}
						list.Add(shape.Name);
						worksheet.Shapes.Range(list.ToArray()).Select();
					}
				}
			}
		}

		/// <summary>
		/// Flips IsExtend on the selected picture's ECharts entry. A picture that is not registered
		/// as an ECharts picture is left unchanged.
		/// </summary>
		private void ToggleEchartsExtend()
		{
			Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
			Picture picture = this.Application.Selection as Picture;
			Shape shape = picture.ShapeRange[1];
			int iD = shape.ID;
			Dictionary<int, EChartsField> eChartsPictures = this._mgr.GetSheetData(worksheet).EChartsPictures;
			if (eChartsPictures.ContainsKey(iD))
			{
				eChartsPictures[iD].IsExtend = !eChartsPictures[iD].IsExtend;
			}
		}

		/// <summary>
		/// Finds the chart from the selected ChartArea's parent, or from ActiveChart when something
		/// else inside the chart is selected, and then finds its ChartObject shape.
		/// </summary>
		private void ToggleExChartExtend()
		{
			if (this.Application.ActiveChart != null)
			{
				Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
				ChartArea chartArea = this.Application.Selection as ChartArea;
				Chart chart = chartArea != null ? chartArea.Parent as Chart : this.Application.ActiveChart;
				ChartObject chartObject = chart.Parent as ChartObject;
				Shape shape = chartObject.ShapeRange[1];
				int iD = shape.ID;
				Dictionary<int, ExcelChart> excelCharts = this._mgr.GetSheetData(worksheet).ExcelCharts;
				// An unregistered chart is first added with IsExtend false, so the first toggle
				// turns it to true.
				if (!excelCharts.ContainsKey(iD))
				{
					this.AddExChart(excelCharts, iD, false);
				}
				excelCharts[iD].IsExtend = !excelCharts[iD].IsExtend;
				bool isExtend = excelCharts[iD].IsExtend;
				// Turning the flag on sets the shape to move with cells but not resize. Turning it
				// off leaves the placement unchanged.
				if (isExtend)
				{
					shape.Placement = XlPlacement.xlMove;
				}
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so callers check ContainsKey before calling
		/// this.
		/// </summary>
		private void AddExChart(Dictionary<int, ExcelChart> exCharts, int id, bool isExtend)
		{
			exCharts.Add(id, new ExcelChart
			{
				Id = id,
				IsExtend = isExtend
			});
		}

		/// <summary>
		/// Stores transfer settings as a JSON-serialized DatasetField in the ID property of the
		/// first selected cell.
		/// </summary>
		private void setCellSendData()
		{
			Range range = (this.Application.Selection as Range)[1];
			DatasetField dataField = null;
			// Existing JSON is reused only when ID is non-empty and GetDatasetFieldByCell finds a
			// field. Otherwise a new empty field is created and given this cell's row and column.
			if (!string.IsNullOrEmpty(range.ID) && CellHelper.GetDatasetFieldByCell(range) != null)
			{
				dataField = JsonConvert.DeserializeObject<DatasetField>(range.ID);
			}
			else
			{
				dataField = CreateEmpyField();
				dataField.Row = range.Row;
				dataField.Column = range.Column;
			}
			CellTransferValueForm cellTransferValueForm = new CellTransferValueForm(dataField.CellSendData);
			if (cellTransferValueForm.ShowDialog() == DialogResult.OK)
			{
				dataField.CellSendData = cellTransferValueForm.CellJson;
				// Under WPS the cell is fetched again from the selection after the dialog closes,
				// before the ID is written.
				if (this.isWps())
				{
					range = (this.Application.Selection as Range)[1];
				}
				range.ID = JsonConvert.SerializeObject(dataField);
				// A cell whose value is null gets a single space, and a cell that already has a
				// value keeps it.
				if (range.Value == null)
				{
					range.Value = " ";
				}
			}
		}

		/// <summary>
		/// Acts only when a chart area is selected, and keys the transfer setting by the embedding
		/// shape's ID.
		/// </summary>
		private void EditTransferValue()
		{
			object selection = this.Application.Selection;
			if (selection is ChartArea)
			{
				Chart chart = (selection as ChartArea).Parent as Chart;
				ChartObject chartObject = chart.Parent as ChartObject;
				Shape shape = chartObject.ShapeRange[1];
				Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
				Dictionary<int, TransferValueField> transferValue = this._mgr.GetSheetData(worksheet).TransferValue;
				TransferValueField transferValueField = null;
				bool flag = transferValue.ContainsKey(shape.ID);
				if (flag)
				{
					transferValueField = transferValue[shape.ID];
					this.CheckSheetNameChanged(worksheet);
				}
				// The form receives null when no setting exists yet. The second argument is true
				// only for bubble and 3-D bubble chart types.
				using (SelectValueForm selectValueForm = new SelectValueForm(transferValueField, chart.ChartType == XlChartType.xlBubble || chart.ChartType == XlChartType.xlBubble3DEffect))
				{
					if (selectValueForm.ShowDialog() == DialogResult.OK)
					{
						if (transferValue.ContainsKey(shape.ID))
						{
							transferValue[shape.ID] = selectValueForm.ValueField;
						}
						else
						{
							// A new field gets the shape ID before it is registered, while an
							// existing entry is simply replaced.
							selectValueForm.ValueField.SetShapeId(shape.ID);
							transferValue.Add(shape.ID, selectValueForm.ValueField);
						}
					}
				}
			}
		}

		private void AddControls(string idMso)
		{
			// Setting DisplayAlerts serves as a probe, and any failure is rethrown as
			// InEditException before a settings form is opened.
			try
			{
				this.Application.DisplayAlerts = false;
				this.Application.DisplayAlerts = true;
			}
			catch (Exception ex)
			{
				throw new InEditException(ex);
			}
			// The control type is the text after the last dot, so "x.ctl.combobox" gives
			// "combobox". An id without a dot is used whole, because num is -1.
			int num = idMso.LastIndexOf('.');
			string controlType = idMso.Substring(num + 1, idMso.Length - num - 1);
			if (!(controlType == "button"))
			{
				if (!(controlType == "combobox"))
				{
					// Radio and checkbox share ChoiceSettingForm, and any type not named in this
					// chain falls through to ControlsSettingForm.
					if (!(controlType == "radio") && !(controlType == "checkbox"))
					{
						if (!(controlType == "slider"))
						{
							if (!(controlType == "iframe"))
							{
								if (!(controlType == "tab"))
								{
									if (!(controlType == "swiper"))
									{
										if (!(controlType == "marquee"))
										{
											if (!(controlType == "date"))
											{
												ControlsSettingForm controlsSettingForm = new ControlsSettingForm(null);
												controlsSettingForm.controlsField.SetControlType(controlType);
												if (controlsSettingForm.ShowDialog() == DialogResult.OK)
												{
													this.SaveControls(controlsSettingForm.controlsField);
												}
											}
											else
											{
												DateSettingForm dateSettingForm = new DateSettingForm(null);
												dateSettingForm.controlField.SetControlType(controlType);
												// The date form is shown only when HaveParam returns
												// true.
												if (dateSettingForm.HaveParam() && dateSettingForm.ShowDialog() == DialogResult.OK)
												{
													this.SaveControls(dateSettingForm.controlField);
												}
											}
										}
										else
										{
											MarqueeSettingForm marqueeSettingForm = new MarqueeSettingForm(null);
											marqueeSettingForm.controlField.SetControlType(controlType);
											if (marqueeSettingForm.ShowDialog() == DialogResult.OK)
											{
												this.SaveControls(marqueeSettingForm.controlField);
											}
										}
									}
									else
									{
										SwiperSettingForm swiperSettingForm = new SwiperSettingForm(null);
										swiperSettingForm.controlField.SetControlType(controlType);
										// Tab and swiper forms open only when Init returns true.
										// For a swiper, AdjustSizeForm is shown after the control
										// is saved.
										if (swiperSettingForm.Init() && swiperSettingForm.ShowDialog() == DialogResult.OK)
										{
											this.SaveControls(swiperSettingForm.controlField);
											AdjustSizeForm adjustSizeForm = new AdjustSizeForm();
											adjustSizeForm.ShowDialog();
										}
									}
								}
								else
								{
									TabSettingForm tabSettingForm = new TabSettingForm(null);
									tabSettingForm.controlField.SetControlType(controlType);
									if (tabSettingForm.Init() && tabSettingForm.ShowDialog() == DialogResult.OK)
									{
										this.SaveControls(tabSettingForm.controlField);
									}
								}
							}
							else
							{
								// The iframe branch only shows the resource chooser and saves
								// nothing here.
								ChooseResourceForm chooseResourceForm = new ChooseResourceForm(null);
								chooseResourceForm.AddInStatus = this.WebConnect;
								chooseResourceForm.InitTree();
								chooseResourceForm.ShowDialog();
							}
						}
						else
						{
							SliderSettingForm sliderSettingForm = new SliderSettingForm(null);
							sliderSettingForm.controlField.SetControlType(controlType);
							if (sliderSettingForm.ShowDialog() == DialogResult.OK)
							{
								this.SaveControls(sliderSettingForm.controlField);
							}
						}
					}
					else
					{
						ChoiceSettingForm choiceSettingForm = new ChoiceSettingForm(null);
						choiceSettingForm.controlField.SetControlType(controlType);
						if (choiceSettingForm.ShowDialog() == DialogResult.OK)
						{
							this.SaveControls(choiceSettingForm.controlField);
						}
					}
				}
				else
				{
					ComboboxSettingForm comboboxSettingForm = new ComboboxSettingForm(null);
					comboboxSettingForm.controlField.SetControlType(controlType);
					if (comboboxSettingForm.ShowDialog() == DialogResult.OK)
					{
						this.SaveControls(comboboxSettingForm.controlField);
					}
				}
			}
			else
			{
				ButtonSettingForm buttonSettingForm = new ButtonSettingForm(null);
				buttonSettingForm.controlField.SetControlType(controlType);
				if (buttonSettingForm.ShowDialog() == DialogResult.OK)
				{
					this.SaveControls(buttonSettingForm.controlField);
				}
			}
		}

		/// <summary>
		/// Registers a URL picture on the active sheet. Dictionary.Add throws when shapeID is
		/// already present.
		/// </summary>
		public void SaveURLControl(int shapeID, URLField field)
		{
			Worksheet worksheet = ((Workbook)this.ActiveWorkbook).ActiveSheet as Worksheet;
			Dictionary<int, URLField> urlpictures = this._mgr.GetSheetData(worksheet).URLPictures;
			urlpictures.Add(shapeID, field);
		}

		/// <summary>
		/// Inserts the control under its ShapeId, or replaces an existing entry, on the active
		/// sheet of ThisAddin's active workbook.
		/// </summary>
		private void SaveControls(ControlField field)
		{
			Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
			Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
			if (controlsPicture.ContainsKey(field.ShapeId))
			{
				controlsPicture[field.ShapeId] = field;
			}
			else
			{
				controlsPicture.Add(field.ShapeId, field);
			}
		}

		/// <summary>
		/// Lets the user pick a target sheet for the selected picture. Control pictures are handled
		/// by MoveControlToOtherSheet and ECharts pictures by MoveEchartsToOtherSheet, and the
		/// form's isCopy value is inverted into their move flag.
		/// </summary>
		private void PictureExtraMoveTo()
		{
			Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
			Picture picture = this.Application.Selection as Picture;
			Shape shape = picture.ShapeRange[1];
			List<string> list = new List<string>();
			foreach (object obj in this.ActiveWorkbook.Worksheets)
			{
				Worksheet worksheet2 = (Worksheet)obj;
				list.Add(worksheet2.Name);
			}
			Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
			Dictionary<int, EChartsField> eChartsPictures = this._mgr.GetSheetData(worksheet).EChartsPictures;
			int iD = shape.ID;
			using (ControlMoveToForm controlMoveToForm = new ControlMoveToForm(list.ToArray()))
			{
				if (controlMoveToForm.ShowDialog() == DialogResult.OK)
				{
					Worksheet worksheet3 = null;
					foreach (object obj2 in this.ActiveWorkbook.Worksheets)
					{
						Worksheet worksheet4 = (Worksheet)obj2;
						if (worksheet4.Name == controlMoveToForm.selectSheet)
						{
							worksheet3 = worksheet4;
							break;
						}
					}
					if (worksheet3 != null)
					{
						int num = 0;
						string text = string.Empty;
						if (controlsPicture.ContainsKey(iD))
						{
							this.MoveControlToOtherSheet(!controlMoveToForm.isCopy, shape, controlsPicture, worksheet3, worksheet, ref text, ref num, -1f, -1f);
						}
						else
						{
							if (eChartsPictures.ContainsKey(iD))
							{
								this.MoveEchartsToOtherSheet(!controlMoveToForm.isCopy, shape, eChartsPictures, worksheet3, ref text, ref num, -1f, -1f);
							}
						}
						// The move helpers fill text and num by reference. When text is non-empty,
						// the target sheet is activated and the shape whose ID equals num is
						// selected.
						if (text != null && text != string.Empty)
						{
							worksheet3.Activate();
							foreach (object obj3 in worksheet3.Shapes)
							{
								Shape shape2 = (Shape)obj3;
								if (num == shape2.ID)
								{
									shape2.Select();
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the editor that matches the selected picture. Controls are checked first, then
		/// ECharts pictures, then URL pictures, and an unregistered picture opens nothing.
		/// </summary>
		private void EditPictureExtra()
		{
			if (this.Application.Selection is Picture)
			{
				Picture picture = this.Application.Selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				Dictionary<int, EChartsField> eChartsPictures = this._mgr.GetSheetData(worksheet).EChartsPictures;
				Dictionary<int, URLField> urlpictures = this._mgr.GetSheetData(worksheet).URLPictures;
				int iD = shape.ID;
				int num = 0;
				// The original Z-order position is read only outside WPS and stays 0 under WPS.
				// RecoverShapeOrderPosition later uses it to restore the stacking.
				if (!this.isWps())
				{
					num = shape.ZOrderPosition;
				}
				int num2 = 0;
				DialogResult dialogResult = DialogResult.Cancel;
				if (controlsPicture.ContainsKey(iD))
				{
					dialogResult = this.EditControls(shape, controlsPicture, out num2);
				}
				else
				{
					if (eChartsPictures.ContainsKey(iD))
					{
						dialogResult = this.EditEChartsGraphic(shape, eChartsPictures, out num2);
					}
					else
					{
						if (urlpictures.ContainsKey(iD))
						{
							dialogResult = this.EditUrl(shape, urlpictures, out num2);
						}
					}
				}
				if (dialogResult == DialogResult.OK)
				{
					// The editors report the edited shape's new ID in num2, and every TAB or
					// SWIPER SubSources entry that pointed to the old ID is redirected to it. For
					// example, "12" becomes "17" when shape 12 is replaced by shape 17.
					foreach (KeyValuePair<int, ControlField> keyValuePair in controlsPicture)
					{
						if (keyValuePair.Value.Type == "TAB" || keyValuePair.Value.Type == "SWIPER")
						{
							if (keyValuePair.Value.SubSources != null)
							{
								foreach (TabSubSource tabSubSource in keyValuePair.Value.SubSources)
								{
									if (tabSubSource.ShapeId == iD.ToString())
									{
										tabSubSource.ShapeId = num2.ToString();
									}
								}
							}
						}
					}
					this.RecoverShapeOrderPosition(num, num2);
				}
			}
		}
	}
}
