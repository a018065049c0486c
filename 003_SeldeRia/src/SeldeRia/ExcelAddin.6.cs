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
		/// Sends both the edited workbook and the workbook bytes kept from the last execution to
		/// the server for write-back. Nothing happens unless the server config allows write-back,
		/// the active workbook yields file data and an execution result has been stored for it.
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
					ReportContext reportContext = spreadSheetReportModuleService.openQuery(workbookBindData.DesignReportId, null);
					// Set only when the server accepted the import and write-back was saved. The
					// finally block relies on it to decide whether to re-run the report.
					bool flag = false;
					try
					{
						NameValueCollection nameValueCollection = new NameValueCollection();
						// The server ties the import to the query opened just above through this
						// client id, so the query must stay open until the upload finishes.
						nameValueCollection.Add("clientId", reportContext.clientId);
						nameValueCollection.Add("doRemove", "true");
						CookieContainer cookieContainer = this.WebConnect.CookieContainer;
						string url = this.WebConnect.getServerInfo().serverURL + "/vision/ssreportImportServlet";
						// The field names and file names line up by index with the streams below.
						// Index 0 is the edited workbook and index 1 is the last executed
						// workbook, so all three lists must keep the same order.
						List<string> list = new List<string>();
						list.Add("importFile");
						list.Add("orgImportFile");
						List<string> list2 = new List<string>();
						list2.Add("importFile");
						list2.Add("orgImportFile");
						List<Stream> list3 = new List<Stream>();
						list3.Add(new MemoryStream(activeWorkbookFileDataInternal));
						list3.Add(new MemoryStream(workbookBindData.execExcelFileByte));
						string text = RemoteInvoker.postMultipartData(cookieContainer, url, list, list2, list3, nameValueCollection);
						// The reply is wrapped in parentheses and only the text inside the
						// outermost pair is kept. For example, "cb(abc)" gives num = 3 and a
						// length of 6 - 3 = 3, so the result is "abc". If there is no '(' then num
						// is 0. If there is no ')' the length is negative and Substring throws.
						int num = text.IndexOf('(') + 1;
						text = text.Substring(num, text.LastIndexOf(')') - num);
						// A payload starting with "null" means a failed import. Everything after
						// the first comma is shown as the error message, and no write-back is
						// saved.
						if (text.StartsWith("null"))
						{
							MessageBox.Show(text.Substring(text.IndexOf(',') + 1));
						}
						else
						{
							// The payload that was not null is handed back unchanged as the
							// write-back content for the same client id.
							spreadSheetReportModuleService.saveWriteBack(reportContext.clientId, null, text, null);
							flag = true;
							MessageBox.Show(SeldaRa.SaveSuccess);
						}
					}
					finally
					{
						// The query is always closed, even when the upload throws. On a failed
						// import the workbook is left as it is, so the user's edits are not lost.
						spreadSheetReportModuleService.closeQuery(reportContext.clientId, null);
						if (flag)
						{
							// Marking the next run as a first execution makes the reset and
							// re-execute load fresh server data that already includes the saved
							// write-back.
							workbookBindData.firstExecution = true;
							this.ResetExcel(false, false);
							this.ExecExcel(false);
						}
					}
				}
			}
		}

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
		/// Returns the distinct ids of the business views that the fields reference, skipping
		/// fields that have no business view. An empty or all-unbound list gives an empty list,
		/// never null.
		/// </summary>
		public List<string> GetDataSetByDf(List<DatasetField> listField)
		{
			List<string> list = new List<string>();
			IEnumerable<string> source = (from t in listField
			where t.BizView != null
			select t.BizView.Id).Distinct<string>();
			bool flag = source.Count<string>() > 0;
			if (flag)
			{
				list.AddRange(source);
			}
			return list;
		}

		/// <summary>
		/// Any pending cell edit is ended and sheet renames are reconciled before the rule list is
		/// read, so the dialog sees up-to-date sheet names. If the task pane or the rule panel
		/// cannot be set up, the dialog is not shown at all.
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
				bool flag2 = restrictedRulePane == null;
				if (!flag2)
				{
					RestrictedRuleListForm restrictedRuleListForm = new RestrictedRuleListForm(workbookData.StopAfterMatching, workbookData.RestrictedRules, customTaskPane, restrictedRulePane, this);
					restrictedRuleListForm.ShowDialog();
					// Only the stop-after-matching flag is copied back after the dialog closes.
					// The rule list is handed to the form as a reference.
					workbookData.StopAfterMatching = restrictedRuleListForm.StopAfterMatching;
				}
			}
		}

		/// <summary>
		/// The workbook argument is ignored. The rules always come from the active workbook.
		/// </summary>
		public List<RestrictedRule.RestrictedRule> getRestrictedRules(Workbook workbook)
		{
			return this._mgr.GetWorkbookData(this.ActiveWorkbook).RestrictedRules;
		}

		/// <summary>
		/// The ajax-refresh setting is stored as an "ajaxRefresh:false" line in the picture's
		/// alternative text. When the toggle is pressed, every such line is removed, including any
		/// trailing newline. When it is not pressed, one line is appended, without checking whether
		/// one is already there.
		/// </summary>
		private void pictureAjaxRefreshChange(bool pressed)
		{
			bool flag = !(this.Application.Selection is Picture);
			if (!flag)
			{
				Picture picture = this.Application.Selection as Picture;
				bool flag2 = pressed;
				if (flag2)
				{
					picture.ShapeRange.AlternativeText = new Regex("ajaxRefresh:false(\n)?").Replace(picture.ShapeRange.AlternativeText, "");
				}
				else
				{
					picture.ShapeRange.AlternativeText += "ajaxRefresh:false\n";
				}
				// Under WPS the ribbon is refreshed on a separate thread after the change.
				bool flag3 = this.isWps();
				if (flag3)
				{
					new Thread(new ThreadStart(this.RefreshUIOnTime)).Start();
				}
			}
		}

		/// <summary>
		/// Pops up a context menu at the cursor. It lists the sub-shapes of the selected TAB or
		/// SWIPER control so the user can jump to one of them. Any other selection does nothing.
		/// </summary>
		private void ViewTabs()
		{
			object selection = this.Application.Selection;
			bool flag = selection is Picture;
			if (flag)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				bool flag2 = controlsPicture.ContainsKey(shape.ID);
				if (flag2)
				{
					ControlField controlField = controlsPicture[shape.ID];
					bool flag3 = controlField.Type == "TAB" || controlField.Type == "SWIPER";
					if (flag3)
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
						ShapeSelectForm shapeSelectForm = new ShapeSelectForm();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							bool flag4 = shapeIdList.Contains(shape2.ID.ToString());
							if (flag4)
							{
								string text = shapeSelectForm.replaceShapeName(shape2.Name);
								// Pictures that have a formula keep their raw shape name. Other
								// shapes get a display name from ShapeSelectForm.
								bool flag5 = shape2.DrawingObject is Picture && !string.IsNullOrEmpty((shape2.DrawingObject as Picture).Formula);
								if (flag5)
								{
									text = shape2.Name;
								}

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
		/// Selects the chosen sub-shape, brings it to the front and opens its editor. Only the
		/// first shape with a matching id is used.
		/// </summary>
		private void Item_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
			foreach (Shape shape in worksheet.Shapes)
			{
				bool flag = shape.ID.ToString() == toolStripMenuItem.Name;
				if (flag)
				{
					shape.Select();
					shape.ZOrder(NetOffice.OfficeApi.Enums.MsoZOrderCmd.msoBringToFront);
					this.EditPictureExtra();
					break;
				}
			}
		}

		/// <summary>
		/// Positions every sub-shape of the selected TAB or SWIPER control relative to the control.
		/// For SWIPER, sub-shapes are always stacked on the control's top-left corner, whatever the
		/// id. For TAB, the tab type decides the side: "0" places pages below the tab strip, and
		/// any other value places them beside it.
		/// </summary>
		private void TabAlign(string id)
		{
			object selection = this.Application.Selection;
			bool flag = selection is Picture;
			if (flag)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				bool flag2 = controlsPicture.ContainsKey(shape.ID);
				if (flag2)
				{
					ControlField controlField = controlsPicture[shape.ID];
					bool flag3 = controlField.Type == "TAB" || controlField.Type == "SWIPER";
					if (flag3)
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							bool flag4 = shapeIdList.Contains(shape2.ID.ToString());
							if (flag4)
							{
								bool flag5 = controlField.Type == "SWIPER";
								if (flag5)
								{
									shape2.Left = shape.Left;
									shape2.Top = shape.Top;
								}
								else
								{
									string tabType = controlField.TabStyle.TabType;
									// Each alignment is matched by two ribbon ids, one ending in
									// "2" and one without. Both must be kept in sync.
									bool flag6 = id == "PelraVio2007.TabAlignLeft" || id == "PelraVio2007.TabAlignLeft2";
									if (flag6)
									{
										bool flag7 = tabType == "0";
										if (flag7)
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
										bool flag8 = id == "PelraVio2007.TabAlignTop" || id == "PelraVio2007.TabAlignTop2";
										if (flag8)
										{
											bool flag9 = tabType == "0";
											if (flag9)
											{
												shape2.Top = shape.Top + shape.Height;
											}
											else
											{
												shape2.Top = shape.Top;
											}
										}
										else
										{
											bool flag10 = id == "PelraVio2007.TabAlignBottom" || id == "PelraVio2007.TabAlignBottom2";
											if (flag10)
											{
												bool flag11 = tabType == "0";
												if (flag11)
												{
													// The sub-shape's own height is used so that its
													// bottom edge sits on the control's top. For
													// example, with the control Top at 100 and a
													// sub-shape Height of 40, the result is Top = 60.
													shape2.Top = shape.Top - shape2.Height;
												}
												else
												{
													shape2.Top = shape.Top + shape.Height - shape2.Height;
												}
											}
											else
											{
												bool flag12 = id == "PelraVio2007.TabAlignRight" || id == "PelraVio2007.TabAlignRight2";
												if (flag12)
												{
													bool flag13 = tabType == "0";
													if (flag13)
													{
														shape2.Left = shape.Left + shape.Width - shape2.Width;
													}
													else
													{
														shape2.Left = shape.Left - shape2.Width;
													}
												}
												else
												{
													bool flag14 = id == "PelraVio2007.TabAlignAll" || id == "PelraVio2007.TabAlignAll2";
													if (flag14)
													{
														bool flag15 = tabType == "0";
														if (flag15)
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
		/// Selects the control together with all of its sub-shapes so they can be moved as one
		/// group. The control's name is added last.
		/// </summary>
		private void SelectTabs()
		{
			object selection = this.Application.Selection;
			bool flag = selection is Picture;
			if (flag)
			{
				Picture picture = selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.Application.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				bool flag2 = controlsPicture.ContainsKey(shape.ID);
				if (flag2)
				{
					ControlField controlField = controlsPicture[shape.ID];
					bool flag3 = controlField.Type == "TAB" || controlField.Type == "SWIPER";
					if (flag3)
					{
						List<string> shapeIdList = (from a in controlField.SubSources
						select a.ShapeId).ToList<string>();
						List<string> list = new List<string>();
						foreach (Shape shape2 in worksheet.Shapes)
						{
							bool flag4 = shapeIdList.Contains(shape2.ID.ToString());
							if (flag4)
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
		/// Assumes the selection is a Picture. Any other selection makes picture null, and the next
		/// line throws.
		/// </summary>
		private void ToggleEchartsExtend()
		{
			Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
			Picture picture = this.Application.Selection as Picture;
			Shape shape = picture.ShapeRange[1];
			int iD = shape.ID;
			Dictionary<int, EChartsField> eChartsPictures = this._mgr.GetSheetData(worksheet).EChartsPictures;
			bool flag = eChartsPictures.ContainsKey(iD);
			if (flag)
			{
				eChartsPictures[iD].IsExtend = !eChartsPictures[iD].IsExtend;
			}
		}

		private void ToggleExChartExtend()
		{
			bool flag = this.Application.ActiveChart == null;
			if (!flag)
			{
				Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
				ChartArea chartArea = this.Application.Selection as ChartArea;
				Chart chart = chartArea != null ? chartArea.Parent as Chart : this.Application.ActiveChart;
				ChartObject chartObject = chart.Parent as ChartObject;
				Shape shape = chartObject.ShapeRange[1];
				int iD = shape.ID;
				Dictionary<int, ExcelChart> excelCharts = this._mgr.GetSheetData(worksheet).ExcelCharts;
				// Charts that have not been registered yet are added as not extended before
				// toggling, so the first toggle always turns extend on.
				bool flag2 = !excelCharts.ContainsKey(iD);
				if (flag2)
				{
					this.AddExChart(excelCharts, iD, false);
				}
				excelCharts[iD].IsExtend = !excelCharts[iD].IsExtend;
				bool isExtend = excelCharts[iD].IsExtend;
				if (isExtend)
				{
					// Only turning extend on changes placement. Turning it off leaves the
					// placement as it was.
					shape.Placement = XlPlacement.xlMove;
				}
			}
		}

		private void AddExChart(Dictionary<int, ExcelChart> exCharts, int id, bool isExtend)
		{
			exCharts.Add(id, new ExcelChart
			{
				Id = id,
				IsExtend = isExtend
			});
		}

		/// <summary>
		/// Cell value-passing settings are stored as JSON in the first selected cell's ID. A new
		/// empty field, with that cell's row and column, is used when the cell has no ID or is not
		/// bound to a dataset field.
		/// </summary>
		private void setCellSendData()
		{
			Range range = (this.Application.Selection as Range)[1];
			DatasetField dataField = null;
			bool flag = !string.IsNullOrEmpty(range.ID) && CellHelper.GetDatasetFieldByCell(range) != null;
			if (flag)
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
			bool flag2 = cellTransferValueForm.ShowDialog() == DialogResult.OK;
			if (flag2)
			{
				dataField.CellSendData = cellTransferValueForm.CellJson;
				bool flag3 = this.isWps();
				if (flag3)
				{
					// Under WPS the range reference is fetched again after the modal dialog,
					// before the ID is written.
					range = (this.Application.Selection as Range)[1];
				}
				range.ID = JsonConvert.SerializeObject(dataField);
				bool flag4 = range.Value == null;
				if (flag4)
				{
					// An empty cell is given a single space, so the cell is not left without a
					// value after its ID is set.
					range.Value = " ";
				}
			}
		}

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
				// The bubble flag tells the form whether the chart is a bubble chart. A null field
				// means a new setting.
				using (SelectValueForm selectValueForm = new SelectValueForm(transferValueField, chart.ChartType == XlChartType.xlBubble || chart.ChartType == XlChartType.xlBubble3DEffect))
				{
					bool flag2 = selectValueForm.ShowDialog() == DialogResult.OK;
					if (flag2)
					{
						bool flag3 = transferValue.ContainsKey(shape.ID);
						if (flag3)
						{
							transferValue[shape.ID] = selectValueForm.ValueField;
						}
						else
						{
							// A new setting needs the shape id stamped on it. An existing entry is
							// replaced as given.
							selectValueForm.ValueField.SetShapeId(shape.ID);
							transferValue.Add(shape.ID, selectValueForm.ValueField);
						}
					}
				}
			}
		}

		private void AddControls(string idMso)
		{
			try
			{
				// Setting DisplayAlerts throws while a cell is being edited. That failure is
				// turned into InEditException, so no control is added mid-edit.
				this.Application.DisplayAlerts = false;
				this.Application.DisplayAlerts = true;
			}
			catch (Exception ex)
			{
				throw new InEditException(ex);
			}
			// The control type is the text after the last '.' of the ribbon id. For example,
			// "x.slider" gives "slider". An id with no '.' uses the whole string.
			int num = idMso.LastIndexOf('.');
			string text = idMso.Substring(num + 1, idMso.Length - num - 1);
			string text2 = text;
			string text3 = text2;
			if (!(text3 == "button"))
			{
				if (!(text3 == "combobox"))
				{
					if (!(text3 == "radio") && !(text3 == "checkbox"))
					{
						if (!(text3 == "slider"))
						{
							if (!(text3 == "iframe"))
							{
								if (!(text3 == "tab"))
								{
									if (!(text3 == "swiper"))
									{
										if (!(text3 == "marquee"))
										{
											if (!(text3 == "date"))
											{
												// Any type not handled below falls through to the
												// generic settings form.
												ControlsSettingForm controlsSettingForm = new ControlsSettingForm(null);
												controlsSettingForm.controlsField.SetControlType(text);
												bool flag2 = controlsSettingForm.ShowDialog() == DialogResult.OK;
												if (flag2)
												{
													this.SaveControls(controlsSettingForm.controlsField);
												}
											}
											else
											{
												DateSettingForm dateSettingForm = new DateSettingForm(null);
												dateSettingForm.controlField.SetControlType(text);
												bool flag3 = dateSettingForm.HaveParam() && dateSettingForm.ShowDialog() == DialogResult.OK;
												if (flag3)
												{
													this.SaveControls(dateSettingForm.controlField);
												}
											}
										}
										else
										{
											MarqueeSettingForm marqueeSettingForm = new MarqueeSettingForm(null);
											marqueeSettingForm.controlField.SetControlType(text);
											bool flag4 = marqueeSettingForm.ShowDialog() == DialogResult.OK;
											if (flag4)
											{
												this.SaveControls(marqueeSettingForm.controlField);
											}
										}
									}
									else
									{
										SwiperSettingForm swiperSettingForm = new SwiperSettingForm(null);
										swiperSettingForm.controlField.SetControlType(text);
										// Init must succeed before the form is shown. After a
										// save, the size adjustment dialog follows.
										bool flag5 = swiperSettingForm.Init() && swiperSettingForm.ShowDialog() == DialogResult.OK;
										if (flag5)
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
									tabSettingForm.controlField.SetControlType(text);
									bool flag6 = tabSettingForm.Init() && tabSettingForm.ShowDialog() == DialogResult.OK;
									if (flag6)
									{
										this.SaveControls(tabSettingForm.controlField);
									}
								}
							}
							else
							{
								ChooseResourceForm chooseResourceForm = new ChooseResourceForm(null);
								chooseResourceForm.AddInStatus = this.WebConnect;
								chooseResourceForm.InitTree();
								chooseResourceForm.ShowDialog();
							}
						}
						else
						{
							SliderSettingForm sliderSettingForm = new SliderSettingForm(null);
							sliderSettingForm.controlField.SetControlType(text);
							bool flag7 = sliderSettingForm.ShowDialog() == DialogResult.OK;
							if (flag7)
							{
								this.SaveControls(sliderSettingForm.controlField);
							}
						}
					}
					else
					{
						ChoiceSettingForm choiceSettingForm = new ChoiceSettingForm(null);
						choiceSettingForm.controlField.SetControlType(text);
						bool flag8 = choiceSettingForm.ShowDialog() == DialogResult.OK;
						if (flag8)
						{
							this.SaveControls(choiceSettingForm.controlField);
						}
					}
				}
				else
				{
					ComboboxSettingForm comboboxSettingForm = new ComboboxSettingForm(null);
					comboboxSettingForm.controlField.SetControlType(text);
					bool flag9 = comboboxSettingForm.ShowDialog() == DialogResult.OK;
					if (flag9)
					{
						this.SaveControls(comboboxSettingForm.controlField);
					}
				}
			}
			else
			{
				ButtonSettingForm buttonSettingForm = new ButtonSettingForm(null);
				buttonSettingForm.controlField.SetControlType(text);
				bool flag10 = buttonSettingForm.ShowDialog() == DialogResult.OK;
				if (flag10)
				{
					this.SaveControls(buttonSettingForm.controlField);
				}
			}
		}

		public void SaveURLControl(int shapeID, URLField field)
		{
			Worksheet worksheet = ((Workbook)this.ActiveWorkbook).ActiveSheet as Worksheet;
			Dictionary<int, URLField> urlpictures = this._mgr.GetSheetData(worksheet).URLPictures;
			// Add throws if the shape id is already registered.
			urlpictures.Add(shapeID, field);
		}

		/// <summary>
		/// Inserts the field or replaces the one already stored under the same shape id.
		/// </summary>
		private void SaveControls(ControlField field)
		{
			Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
			Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
			bool flag = controlsPicture.ContainsKey(field.ShapeId);
			if (flag)
			{
				controlsPicture[field.ShapeId] = field;
			}
			else
			{
				controlsPicture.Add(field.ShapeId, field);
			}
		}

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
				bool flag = controlMoveToForm.ShowDialog() == DialogResult.OK;
				if (flag)
				{
					Worksheet worksheet3 = null;
					foreach (object obj2 in this.ActiveWorkbook.Worksheets)
					{
						Worksheet worksheet4 = (Worksheet)obj2;
						bool flag2 = worksheet4.Name == controlMoveToForm.selectSheet;
						if (flag2)
						{
							worksheet3 = worksheet4;
							break;
						}
					}
					bool flag3 = worksheet3 != null;
					if (flag3)
					{
						int num = 0;
						string text = string.Empty;
						bool flag4 = controlsPicture.ContainsKey(iD);
						if (flag4)
						{
							// The form reports copy mode, so move is its negation. The callee
							// fills in the new shape name and id. A non-empty name means something
							// was placed on the target sheet.
							this.MoveControlToOtherSheet(!controlMoveToForm.isCopy, shape, controlsPicture, worksheet3, worksheet, ref text, ref num, -1f, -1f);
						}
						else
						{
							bool flag5 = eChartsPictures.ContainsKey(iD);
							if (flag5)
							{
								this.MoveEchartsToOtherSheet(!controlMoveToForm.isCopy, shape, eChartsPictures, worksheet3, ref text, ref num, -1f, -1f);
							}
						}
						bool flag6 = text != null && text != string.Empty;
						if (flag6)
						{
							// The target sheet is activated and the new shape is selected, so the
							// user sees the result.
							worksheet3.Activate();
							foreach (object obj3 in worksheet3.Shapes)
							{
								Shape shape2 = (Shape)obj3;
								bool flag7 = num != shape2.ID;
								if (!flag7)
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

		private void EditPictureExtra()
		{
			bool flag = this.Application.Selection is Picture;
			if (flag)
			{
				Picture picture = this.Application.Selection as Picture;
				Shape shape = picture.ShapeRange[1];
				Worksheet worksheet = this.ActiveWorkbook.ActiveSheet as Worksheet;
				Dictionary<int, ControlField> controlsPicture = this._mgr.GetSheetData(worksheet).ControlsPicture;
				Dictionary<int, EChartsField> eChartsPictures = this._mgr.GetSheetData(worksheet).EChartsPictures;
				Dictionary<int, URLField> urlpictures = this._mgr.GetSheetData(worksheet).URLPictures;
				int iD = shape.ID;
				// WPS does not supply the z-order position, so there it stays 0.
				int num = 0;
				bool flag2 = !this.isWps();
				if (flag2)
				{
					num = shape.ZOrderPosition;
				}
				int num2 = 0;
				DialogResult dialogResult = DialogResult.Cancel;
				bool flag3 = controlsPicture.ContainsKey(iD);
				if (flag3)
				{
					dialogResult = this.EditControls(shape, controlsPicture, out num2);
				}
				else
				{
					bool flag4 = eChartsPictures.ContainsKey(iD);
					if (flag4)
					{
						dialogResult = this.EditEChartsGraphic(shape, eChartsPictures, out num2);
					}
					else
					{
						bool flag5 = urlpictures.ContainsKey(iD);
						if (flag5)
						{
							dialogResult = this.EditUrl(shape, urlpictures, out num2);
						}
					}
				}
				bool flag6 = dialogResult == DialogResult.OK;
				if (flag6)
				{
					// Editing can recreate the picture under a new shape id (num2). Every TAB or
					// SWIPER sub-source that pointed at the old id is moved to the new one, and
					// the old z-order is restored.
					foreach (KeyValuePair<int, ControlField> keyValuePair in controlsPicture)
					{
						bool flag7 = keyValuePair.Value.Type == "TAB" || keyValuePair.Value.Type == "SWIPER";
						if (flag7)
						{
							bool flag8 = keyValuePair.Value.SubSources != null;
							if (flag8)
							{
								foreach (TabSubSource tabSubSource in keyValuePair.Value.SubSources)
								{
									bool flag9 = tabSubSource.ShapeId == iD.ToString();
									if (flag9)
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
