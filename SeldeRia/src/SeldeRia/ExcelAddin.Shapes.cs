/*
 * Edits and relocates the add-in's custom shapes on Excel worksheets (linked resource pictures,
 * control placeholders and ECharts pictures) and opens the region and chart-template dialogs. The
 * edit methods open a settings dialog placed at the shape. On OK they delete the old shape and
 * return the replacement's ID through an out parameter. The move methods share one copy path:
 * CopyAndGetIdList records the target sheet's shape IDs and then copies and pastes the source.
 * Each move method then treats the one shape whose ID was not recorded as the pasted copy, places
 * and renames it, and files cloned metadata under the new ID in _mgr's per-sheet dictionaries.
 * MoveControlToOtherSheet calls the other move methods for the child shapes of TAB and SWIPER
 * controls, so a container travels with its contents.
 */
using Microsoft.Win32;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi.Enums;
using NetOffice.Tools;
using NLog;
using Talsarix.ExtensionWrapper;
using Talsarix.ExtensionWrapper.ControlsInterface;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.ECharts;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.Util;
using SeldeRia.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SeldeRia
{
    /// <summary>
    /// COM Addin Class (Main Entry)
    /// </summary>
    /// <remarks>
    /// HINT: COM visibility is only required for general .NET COM Interop purposes and is not related to most common 
    /// Addin activities. So, this setting could be set to false for all classes of this project without any disadvantages.
    /// However the sample generator always insert the recommend value true, so you will not miss this information.
    /// </remarks>
    public partial class ExcelAddin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
    {
        #region Private

        /// <summary>
        /// 编辑图片链接
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private DialogResult EditUrl(Shape shape, Dictionary<int, SeldeRia.Controls.URLField> urlField, out int newShapeId)
        {
            // newShapeId stays 0 unless the dialog is confirmed, so a caller can tell that no
            // replacement shape exists.
            newShapeId = 0;
            // The indexer throws KeyNotFoundException when the shape has no URLField entry, so
            // callers must only pass shapes already registered in urlField.
            SeldeRia.Controls.ChooseResourceForm form = new SeldeRia.Controls.ChooseResourceForm(urlField[shape.ID]);
            form.AddInStatus = WebConnect;
            form.InitPosition(shape);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The old shape is removed only after OK; the form reports the ID of the shape it
                // inserted in its place through newInsertShape.
                shape.Delete();
                newShapeId = form.newInsertShape;
            }
            // After ShowDialog this equals the value ShowDialog returned, so the caller sees OK
            // only when a replacement exists.
            return form.DialogResult;
        }

        /// <summary>
        /// Moves the shape with the given ID one z-order step at a time toward oldOrder. For
        /// example, a replacement created on top at position 8 with oldOrder 3 takes five
        /// msoSendBackward steps to return to 3.
        /// </summary>
        private void RecoverShapeOrderPosition(int oldOrder, int shapeId)
        {
            // When isWps() is true, z-order is left exactly as it is.
            if (isWps())
            {
                return;
            }

            Worksheet currentSheet = (this.Application.ActiveSheet as NetOffice.ExcelApi.Worksheet);
            Shapes shapes = currentSheet.Shapes;
            int orderPosition = -1;
            Shape newShape = null;
            // The Shapes collection is indexed from 1, so the loop runs 1..Count; if no shape has
            // the ID, newShape stays null and the while loop below never runs.
            for (int i = 1; i <= shapes.Count; i++)
            {
                if (shapeId == shapes[i].ID)
                {
                    newShape = shapes[i];
                    break;
                }
            }
            // oldOrder is a target position, not a step count; the loop steps in whichever
            // direction closes the gap.
            while (newShape != null && newShape.ZOrderPosition != oldOrder)
            {
                orderPosition = newShape.ZOrderPosition;
                if (newShape.ZOrderPosition > oldOrder)
                {
                    newShape.ZOrder(MsoZOrderCmd.msoSendBackward);
                }
                else
                {
                    newShape.ZOrder(MsoZOrderCmd.msoBringForward);
                }
                // If a step left the position unchanged (the shape is already at the front or
                // back), stop instead of looping forever.
                if (newShape.ZOrderPosition == orderPosition)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Chooses the settings form from the control's Type. In every branch the form is prefilled
        /// from the field and placed at the shape. On OK the edited field is saved with
        /// SaveControls before the old shape is deleted, and newShapeId comes from the form's
        /// controlField.ShapeId.
        /// </summary>
        private DialogResult EditControls(Shape shape, Dictionary<int, SeldeRia.Controls.ControlField> field, out int newShapeId)
        {
            newShapeId = 0;
            // Trimming and lower-casing make the match case-insensitive, so " Button " and
            // "BUTTON" both take the "button" branch.
            switch (field[shape.ID].Type.Trim().ToLower())
            {
                case "button":
                    SeldeRia.Controls.ButtonSettingForm buttonForm = new SeldeRia.Controls.ButtonSettingForm(field[shape.ID]);
                    buttonForm.SetPositon(shape);
                    if (buttonForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = buttonForm.controlField.ShapeId;
                        SaveControls(buttonForm.controlField);
                        shape.Delete();
                    }
                    return buttonForm.DialogResult;
                case "combobox":
                    SeldeRia.Controls.ComboboxSettingForm comboboxForm = new SeldeRia.Controls.ComboboxSettingForm(field[shape.ID]);
                    comboboxForm.SetPositon(shape);
                    if (comboboxForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = comboboxForm.controlField.ShapeId;
                        SaveControls(comboboxForm.controlField);
                        shape.Delete();
                    }
                    return comboboxForm.DialogResult;
                // Radio and checkbox controls share ChoiceSettingForm; the form works from the
                // field's own Type.
                case "radio":
                case "checkbox":

                    SeldeRia.Controls.ChoiceSettingForm choiceSettingForm = new SeldeRia.Controls.ChoiceSettingForm(field[shape.ID]);
                    choiceSettingForm.SetPositon(shape);
                    if (choiceSettingForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = choiceSettingForm.controlField.ShapeId;
                        SaveControls(choiceSettingForm.controlField);
                        shape.Delete();
                    }
                    return choiceSettingForm.DialogResult;
                case "slider":

                    SeldeRia.Controls.SliderSettingForm sliderForm = new SeldeRia.Controls.SliderSettingForm(field[shape.ID]);
                    sliderForm.SetPositon(shape);
                    if (sliderForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = sliderForm.controlField.ShapeId;
                        SaveControls(sliderForm.controlField);
                        shape.Delete();
                    }
                    return sliderForm.DialogResult;
                case "tab":
                    SeldeRia.Controls.TabSettingForm tabForm = new SeldeRia.Controls.TabSettingForm(field[shape.ID]);
                    tabForm.SetPositon(shape);
                    // Init must return true before the dialog is shown; if it returns false the
                    // form is never shown and its DialogResult stays DialogResult.None.
                    if (tabForm.Init() && tabForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = tabForm.controlField.ShapeId;
                        SaveControls(tabForm.controlField as SeldeRia.Controls.ControlField);
                        shape.Delete();
                    }
                    return tabForm.DialogResult;
                case "swiper":
                    SeldeRia.Controls.SwiperSettingForm swiperForm = new SeldeRia.Controls.SwiperSettingForm(field[shape.ID]);
                    swiperForm.SetPositon(shape);
                    // Same gate as the tab branch: a failed Init skips the dialog and returns
                    // DialogResult.None.
                    if (swiperForm.Init() && swiperForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = swiperForm.controlField.ShapeId;
                        SaveControls(swiperForm.controlField as SeldeRia.Controls.ControlField);
                        shape.Delete();
                    }
                    return swiperForm.DialogResult;
                case "marquee":
                    SeldeRia.Controls.MarqueeSettingForm marqueeForm = new SeldeRia.Controls.MarqueeSettingForm(field[shape.ID]);
                    marqueeForm.SetPositon(shape);
                    if (marqueeForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = marqueeForm.controlField.ShapeId;
                        SaveControls(marqueeForm.controlField as SeldeRia.Controls.ControlField);
                        shape.Delete();
                    }
                    return marqueeForm.DialogResult;
                // Three type names share DateSettingForm.
                case "multicalendar":
                case "datetimepick":
                case "date":
                    SeldeRia.Controls.DateSettingForm dateForm = new SeldeRia.Controls.DateSettingForm(field[shape.ID]);
                    dateForm.SetPositon(shape);
                    // HaveParam short-circuits the dialog; when it returns false nothing is saved
                    // or deleted and None is returned.
                    if (dateForm.HaveParam() && dateForm.ShowDialog() == DialogResult.OK)
                    {
                        newShapeId = dateForm.controlField.ShapeId;
                        SaveControls(dateForm.controlField as SeldeRia.Controls.ControlField);
                        shape.Delete();
                    }
                    return dateForm.DialogResult;
                // Unrecognised types go to the generic form, which exposes controlsField; this
                // branch never assigns newShapeId, so it stays 0 even on OK.
                default:
                    SeldeRia.Controls.ControlsSettingForm controlsForm = new SeldeRia.Controls.ControlsSettingForm(field[shape.ID]);
                    controlsForm.SetPositon(shape);
                    if (controlsForm.ShowDialog() == DialogResult.OK)
                    {
                        SaveControls(controlsForm.controlsField);
                        shape.Delete();
                    }
                    return controlsForm.DialogResult;
            }
        }

        /// <summary>
        /// 编辑Echarts图形
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private DialogResult EditEChartsGraphic(Shape shape, Dictionary<int, EChartsField> field, out int newShapeId)
        {
            newShapeId = 0;
            // When the active sheet fails CheckOverNormalRange, Cancel is returned without showing
            // any dialog.
            if (!SheetHelper.CheckOverNormalRange(Application.ActiveSheet as NetOffice.ExcelApi.Worksheet))
            {
                return DialogResult.Cancel;
            }

            EChartsField eField = field[shape.ID];
            // Matching the preview to the shape's current width and height lets the edited chart
            // come back at the size the user sees.
            eField.SetPreviewPictureSize(shape.Width, shape.Height);
            Worksheet sheet = Application.ActiveSheet as Worksheet;
            // The shape's own sheet takes precedence; the active sheet is kept only if reading
            // Parent throws, while a Parent that is not a Worksheet yields null through the as
            // cast.
            try { sheet = shape.Parent as Worksheet; } catch (Exception) { }
            using (NewReportForm reportForm = new NewReportForm(WebConnect, true, eField, false, "", sheet))
            {
                reportForm.SetEChartPosition(shape);
                if (reportForm.ShowDialog() == DialogResult.OK)
                {
                    // The old ID's entry and shape go first, so the new chart can be filed under
                    // reportForm.echartsId, which may differ from the old ID.
                    field.Remove(shape.ID);
                    shape.Delete();

                    // Add-or-overwrite keeps the dictionary from throwing on a duplicate key when
                    // the new ID is already present.
                    if (!field.ContainsKey(reportForm.echartsId))
                    {
                        field.Add(reportForm.echartsId, reportForm.echartsField);
                    }
                    else
                    {
                        field[reportForm.echartsId] = reportForm.echartsField;
                    }

                    // Each single cell chosen as a data source that has no ID yet is tagged with a
                    // serialized empty DatasetField carrying its row and column; ranges of more
                    // than one cell and cells that already carry an ID are left unchanged.
                    foreach (var item in reportForm.echartsField.DataSourceChoosed)
                    {
                        // The using block releases the COM wrapper of each range as soon as it has
                        // been checked.
                        using (Range quoteArea = item.Cells)
                        {
                            if (quoteArea.Count == 1 && string.IsNullOrEmpty(quoteArea.ID))
                            {
                                DatasetField fld = CreateEmpyField();
                                fld.Row = quoteArea.Row;
                                fld.Column = quoteArea.Column;
                                quoteArea.ID = Newtonsoft.Json.JsonConvert.SerializeObject(fld);
                            }
                        }
                    }

                    newShapeId = reportForm.echartsId;
                }
                return reportForm.DialogResult;
            }
        }

        /// <summary>
        /// ECharts移动
        /// </summary>
        /// <param name="removeOldShape"></param>
        /// <param name="sourceShape"></param>
        /// <param name="echarts"></param>
        /// <param name="targetSheet"></param>
        /// <param name="newShapeName"></param>
        /// <param name="newShapeId"></param>
        /// <param name="targetLeft"></param>
        /// <param name="targetTop"></param>
        private void MoveEchartsToOtherSheet(
            bool removeOldShape,
            Shape sourceShape,
            Dictionary<int, EChartsField> echarts,
            Worksheet targetSheet,
            ref string newShapeName,
            ref int newShapeId,
            float targetLeft = -1,
            float targetTop = -1)
        {
            // Name and ID are read before copying because, when removeOldShape is true, the copy
            // step deletes the source shape.
            string chartName = sourceShape.Name;
            int echartsId = sourceShape.ID;
            bool copyPosState = false;
            List<int> list = CopyAndGetIdList(sourceShape, targetSheet, removeOldShape, ref copyPosState);
            // A false state means all copy attempts failed; the user is told the clipboard is held
            // by another process and nothing is registered.
            if (!copyPosState)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_ClipBoardLockByOtherProcess, SeldaRa.System_Tip);
                return;
            }
            // The pasted copy is the first shape whose ID was not in the snapshot; every
            // enumerated wrapper is disposed by the using block, including ones that are skipped.
            foreach (Shape newShape in targetSheet.Shapes)
            {
                using (Shape shape = newShape)
                {
                    //旧图表数据,需要deepclone一个不同的引用
                    if (!list.Contains(newShape.ID))
                    {
                        // The default of -1 means keep the position Paste chose; any value of 0 or
                        // more overrides it.
                        if (targetLeft >= 0) { newShape.Left = targetLeft; }
                        if (targetTop >= 0) { newShape.Top = targetTop; }
                        // A copied EChartsField keeps the two sheets from sharing one object, so
                        // later edits to one chart do not change the other.
                        EChartsField field = EChartsField.CopyEChartsField(echarts[echartsId]);
                        if (removeOldShape)
                        {
                            //原地移动，保留ID
                            field.ChartId = echarts[echartsId].ChartId;
                        }
                        _mgr.GetSheetData(targetSheet).EChartsPictures[newShape.ID] = field;

                        // A suffix keeps the name unique on the target sheet: with "Chart1_1"
                        // taken, a copy of "Chart1" becomes "Chart1_2".
                        string newChartName = chartName + "_";
                        int sameNameIndex = getSameSharpIndex(1, newChartName, targetSheet.Shapes);
                        newShape.Name = newChartName + sameNameIndex;
                        newShapeName = newShape.Name;
                        newShapeId = newShape.ID;
                        break;
                    }
                }
            }
            // The echarts dictionary belongs to the source sheet, so on a move the old entry is
            // dropped after the new one is filed under the target sheet.
            if (removeOldShape)
            {
                echarts.Remove(echartsId);
            }
        }

        private void MoveIframeToOtherSheet(
            bool removeOldShape,
            Shape sourceShape,
            Dictionary<int, SeldeRia.Controls.URLField> iframes,
            Worksheet targetSheet,
            ref string newShapeName,
            ref int newShapeId,
            float targetLeft = -1,
            float targetTop = -1)
        {
            // Captured before copying, since a move deletes the source shape.
            string picName = sourceShape.Name;
            int picID = sourceShape.ID;
            bool copyPosState = false;
            List<int> list = CopyAndGetIdList(sourceShape, targetSheet, removeOldShape, ref copyPosState);
            if (!copyPosState)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_ClipBoardLockByOtherProcess, SeldaRa.System_Tip);
                return;
            }
            foreach (Shape newShape in targetSheet.Shapes)
            {
                using (Shape shape = newShape)
                {
                    if (!list.Contains(newShape.ID))
                    {
                        if (targetLeft >= 0) { newShape.Left = targetLeft; }
                        if (targetTop >= 0) { newShape.Top = targetTop; }
                        // DeepClone gives the target sheet its own URLField instead of sharing the
                        // source's instance.
                        SeldeRia.Controls.URLField field = iframes[picID].DeepClone();
                        _mgr.GetSheetData(targetSheet).URLPictures[newShape.ID] = field;

                        // Unique naming works the same way as for charts, for example "Pic_1" then
                        // "Pic_2".
                        string newPicName = picName + "_";
                        int sameNameIndex = getSameSharpIndex(1, newPicName, targetSheet.Shapes);
                        newShape.Name = newPicName + sameNameIndex;
                        newShapeName = newShape.Name;
                        newShapeId = newShape.ID;
                        break;
                    }
                }
            }
            // Only a move removes the source entry; a copy leaves both sheets registered.
            if (removeOldShape)
            {
                iframes.Remove(picID);
            }
        }

        private void MoveNormalShapeToOtherSheet(
            bool removeOldShapte,
            Shape sourceShape,
            Worksheet targetSheet,
            Worksheet activeSheet,
            ref string newShapeName,
            ref int newShapeId,
            float targetLeft = -1,
            float targetTop = -1)
        {
            // Spaces are dropped from the base name, so a copy of "Picture 3" is named
            // "Picture3_1" or the next free number.
            string shapeName = sourceShape.Name.Replace(" ", "");
            int shapeId = sourceShape.ID;
            bool copyPosState = false;
            // Unlike the other move methods this one keeps no metadata, so nothing is removed from
            // any dictionary after a move.
            List<int> list = CopyAndGetIdList(sourceShape, targetSheet, removeOldShapte, ref copyPosState);
            if (!copyPosState)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_ClipBoardLockByOtherProcess, SeldaRa.System_Tip);
                return;
            }
            foreach (Shape newShape in targetSheet.Shapes)
            {
                using (Shape shape = newShape)
                {
                    if (!list.Contains(newShape.ID))
                    {
                        if (targetLeft >= 0) { newShape.Left =targetLeft; }
                        if (targetTop >= 0) { newShape.Top = targetTop; }

                        string newcontrolsName = shapeName + "_";
                        int sameNameIndex = getSameSharpIndex(1, newcontrolsName, targetSheet.Shapes);
                        newShape.Name = newcontrolsName + sameNameIndex;
                        newShapeName = newShape.Name;
                        newShapeId = newShape.ID;
                        //图片移动->从REFF!Picture...转换为SHEET1!Picture...
                        Picture picture = newShape.DrawingObject as Picture;
                        // An unqualified formula refers to the sheet holding the picture, so once
                        // the picture sits on another sheet it would point at the wrong cells.
                        if (activeSheet.Name != targetSheet.Name && 
                            (picture != null && !string.IsNullOrEmpty(picture.Formula) && !picture.Formula.Contains("!")))
                        {
                            // Qualifying with the source sheet keeps the link on the same cells:
                            // "$A$1:$C$5" copied from sheet "Data" becomes "'Data'!$A$1:$C$5".
                            picture.Formula = string.Format("'{0}'!{1}", activeSheet.Name, picture.Formula).Trim();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the shape through the clipboard and pastes it onto the target sheet, retrying on
        /// any exception. Starting from times = 1, at most ten attempts are made before false is
        /// returned.
        /// </summary>
        private bool createShape(Shape sourceShape, Worksheet targetSheet, bool removeOldShapte, int times)
        {
            try
            {
                sourceShape.Copy();
                // The pauses and DoEvents give the clipboard and Excel time to finish each step
                // before the next COM call.
                Thread.Sleep(200);
                System.Windows.Forms.Application.DoEvents();
                targetSheet.Paste();
                Thread.Sleep(200);
                System.Windows.Forms.Application.DoEvents();
                if (removeOldShapte)
                {
                    // The source is deleted only after Paste has succeeded, so a failed attempt
                    // leaves the original in place.
                    sourceShape.Delete();
                }
                return true;
            }
            catch
            {
                // Attempt 10 failing makes times < 10 false, so the recursion stops and false is
                // returned.
                if (times < 10)
                {
                    return  createShape(sourceShape, targetSheet, removeOldShapte, times + 1);
                }
                return false;
            }
        }

        /// <summary>
        /// 获取复制后新对象列表
        /// </summary>
        /// <param name="sourceShape"></param>
        /// <param name="targetSheet"></param>
        /// <param name="removeOldShapte"></param>
        /// <returns></returns>
        private List<int> CopyAndGetIdList(Shape sourceShape, Worksheet targetSheet, bool removeOldShapte, ref bool isClipBoardOk)
        {
            // The IDs recorded before pasting are what the move methods later use to find the one
            // new shape.
            List<int> list = new List<int>();
            // Events are off during the copy and paste so workbook or sheet handlers do not react
            // to the intermediate shapes; they are turned back on afterwards.
            Application.EnableEvents = false;
            foreach (Shape shape in targetSheet.Shapes)
            {
                list.Add(shape.ID);
                // Each wrapper is released as soon as its ID has been read.
                shape.Dispose();
            }
            // The clipboard result goes back through the ref flag while the snapshot is the return
            // value.
            isClipBoardOk = createShape(sourceShape, targetSheet, removeOldShapte, 1);
            Application.EnableEvents = true;
            return list;
        }
        /// <summary>
        /// 组件移动
        /// </summary>
        /// <param name="removeOldShape"></param>
        /// <param name="sourceShape"></param>
        /// <param name="controls"></param>
        /// <param name="targetSheet"></param>
        /// <param name="activeSheet"></param>
        /// <param name="newShapeName"></param>
        /// <param name="newShapeId"></param>
        /// <param name="targetLeft"></param>
        /// <param name="targetTop"></param>
        private void MoveControlToOtherSheet(
            bool removeOldShape,
            Shape sourceShape,
            Dictionary<int, SeldeRia.Controls.ControlField> controls,
            Worksheet targetSheet,
            Worksheet activeSheet,
            ref string newShapeName,
            ref int newShapeId,
            float targetLeft = -1,
            float targetTop = -1)
        {
            // The container's old position is kept so that each child can keep its offset from the
            // container after the move.
            float oldTop = sourceShape.Top;
            float oldLeft = sourceShape.Left;
            string controlName = sourceShape.Name;
            int controlId = sourceShape.ID;
            bool copyPosState = false;
            List<int> list = CopyAndGetIdList(sourceShape, targetSheet, removeOldShape, ref copyPosState);
            if (!copyPosState)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_ClipBoardLockByOtherProcess, SeldaRa.System_Tip);
                return;
            }

            foreach (Shape newShape in targetSheet.Shapes)
            {
                using (Shape shape = newShape)
                {
                    if (!list.Contains(newShape.ID))
                    {
                        if (targetLeft >= 0) { newShape.Left = targetLeft; }
                        if (targetTop >= 0) { newShape.Top = targetTop; }

                        //旧对象数据需重新拷贝
                        SeldeRia.Controls.ControlField field = (SeldeRia.Controls.ControlField)controls[controlId].Clone();
                        field.ShapeId = newShape.ID;
                        _mgr.GetSheetData(targetSheet).ControlsPicture[newShape.ID] = field;

                        string newcontrolsName = controlName + "_";
                        int sameNameIndex = getSameSharpIndex(1, newcontrolsName, targetSheet.Shapes);
                        newShape.Name = newcontrolsName + sameNameIndex;
                        newShapeName = newShape.Name;
                        newShapeId = newShape.ID;

                        //获取TAB中的具休图表信息
                        if (field.Type == "TAB" || field.Type == "SWIPER")
                        {
                            // Children are looked up in the active sheet's dictionaries and
                            // shapes, so the container's children must sit on activeSheet.
                            Dictionary<int, EChartsField> echartsDictionary = _mgr.GetSheetData(activeSheet).EChartsPictures;
                            Dictionary<int, SeldeRia.Controls.URLField> iframes = _mgr.GetSheetData(activeSheet).URLPictures;
                            foreach (TabSubSource item in field.SubSources)
                            {
                                foreach (Shape childShape in activeSheet.Shapes)
                                {
                                    using (Shape singleChildShape = childShape)
                                    {
                                        if (childShape.ID.ToString() == item.ShapeId)
                                        {
                                            // The child keeps its offset from the container: a
                                            // container moved from top 100 to 40 with a child at
                                            // top 130 puts the child at 40 - 100 + 130 = 70.
                                            float newTop = newShape.Top - oldTop + childShape.Top;
                                            float newLeft = newShape.Left - oldLeft + childShape.Left;
                                            int childShapeId = 0;
                                            string childPicName = string.Empty;
                                            if (echartsDictionary.ContainsKey(childShape.ID))
                                            {
                                                MoveEchartsToOtherSheet(removeOldShape, childShape, echartsDictionary, targetSheet, ref childPicName, ref childShapeId, newLeft, newTop);
                                            }
                                            else if (controls.ContainsKey(childShape.ID))
                                            {
                                                MoveControlToOtherSheet(removeOldShape, childShape, controls, targetSheet, activeSheet, ref childPicName, ref childShapeId, newLeft, newTop);
                                            }
                                            else if (iframes.ContainsKey(childShape.ID))
                                            {
                                                MoveIframeToOtherSheet(removeOldShape, childShape, iframes, targetSheet, ref childPicName, ref childShapeId, newLeft, newTop);
                                            }
                                            else
                                            {
                                                MoveNormalShapeToOtherSheet(removeOldShape, childShape, targetSheet, activeSheet, ref childPicName, ref childShapeId, newLeft, newTop);
                                            }
                                            // The SubSource is pointed at the child's new copy so
                                            // the container refers to shapes on the target sheet.
                                            item.PicName = childPicName;
                                            item.ShapeId = childShapeId.ToString();
                                            item.SheetName = targetSheet.Name;

                                            break;
                                        }
                                    }
                                }
                            }

                            // Bringing the container to the front keeps it above the child copies
                            // pasted after it; the target sheet is activated and the scan ends.
                            newShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                            targetSheet.Activate();
                            break;
                        }

                        // Non-container controls are selected on the target sheet once placed.
                        newShape.Select();
                    }

                }
            }
            // The controls dictionary is the source sheet's, so a move drops the original entry
            // after the copy is registered.
            if (removeOldShape)
            {
                controls.Remove(controlId);
            }
        }
        /// <summary>
        /// 返回指定名字后未占用的最小编号
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="shapes"></param>
        /// <returns></returns>
        public int getSameSharpIndex(int index, string name, Shapes shapes)
        {
            
            // Returns the smallest number from index upward such that name + number is not in use.
            // It restarts the scan after each hit, so with "Chart1_1" and "Chart1_2" present, a
            // call with name "Chart1_" and index 1 returns 3.
            foreach (Shape shape in shapes)
            {
                if (shape.Name == name + index)
                {
                    index++;
                    return getSameSharpIndex(index, name, shapes);
                }
            }
            return index;
        }

        /// <summary>
        /// 显示报表参数设置
        /// </summary>
        private void doRegionSetting()
        {
            // Checking the sheet name first makes the loaded configuration reflect the current
            // sheet name.
            CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
            PageConfigForm pageConfiForm = new PageConfigForm();
            // PageConfigForm is never shown here; it only loads the workbook's PageConfig so its
            // Regions can be edited.
            pageConfiForm.Init(ActiveWorkbook);
            RegionsForm regionForm = new RegionsForm(pageConfiForm.PageConfig.Regions);
            if (regionForm.ShowDialog() == DialogResult.OK)
            {
                pageConfiForm.PageConfig.Regions = regionForm.Regions;
                // The configuration is written back to the workbook only when the dialog is
                // confirmed.
                pageConfiForm.PageConfig.Write(ActiveWorkbook, null, null, null);
            }
        }

        private void doRegionHideSetting()
        {
            // Same flow as doRegionSetting, but it edits HideRegions instead of Regions.
            CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
            PageConfigForm pageConfiForm = new PageConfigForm();
            pageConfiForm.Init(ActiveWorkbook);
            RegionsHideForm regionForm = new RegionsHideForm(pageConfiForm.PageConfig.HideRegions);
            if (regionForm.ShowDialog() == DialogResult.OK)
            {
                // Only HideRegions changes; the rest of the loaded configuration is written back
                // unchanged.
                pageConfiForm.PageConfig.HideRegions = regionForm.Regions;
                pageConfiForm.PageConfig.Write(ActiveWorkbook, null, null, null);
            }
        }

        #region 替换图表模板事件处理
        private void changeChart()
        {
            // Without an active chart there is nothing to apply a template to, so no dialog is
            // shown.
            Chart chart = Application.ActiveChart;
            if(chart == null) { return; }

            // The form is opened in template-choosing mode; the template itself is applied in the
            // FormClosed handler, not after ShowDialog.
            NewReportForm form = new NewReportForm(WebConnect, true, null, true, "", null);
            form.Text = SeldaRa.ExcelAddin_ChangeChart;
            form.Application = this.Application;
            form.FormClosed += NewReportForm_Closed_ChangeChart;
            form.ShowDialog();
        }
        private void NewReportForm_Closed_ChangeChart(object sender, FormClosedEventArgs e)
        {
            NewReportForm form = sender as NewReportForm;
            // Only a confirmed dialog applies a template; any other result leaves the chart
            // unchanged.
            if (form.DialogResult == DialogResult.OK)
            {
                string id = form.SelectedTemplate.Id;
                SpreadSheetReportModuleService service = new SpreadSheetReportModuleService((WebConnect)WebConnect);
                SpreadSheetTemplate template = service.getSpreadSheetTemplate(id);
                // The template arrives as a Base64 string and is decoded into the bytes of a .crtx
                // chart template file.
                byte[] bytes = Convert.FromBase64String(template.template);
                // ApplyChartTemplate takes a file path, so the bytes are written to a temporary
                // .crtx path first.
                string path = GetExcelPath(Path.GetTempFileName() + ".crtx");
                File.WriteAllBytes(path, bytes);
                try
                {
                    Application.ActiveChart.ApplyChartTemplate(path);
                }
                catch (Exception ex)
                {
                    // The innermost exception is shown because COM failures tend to wrap the
                    // useful message.
                    while (ex.InnerException != null)
                        ex = ex.InnerException;
                    MessageBox.Show(SeldaRa.ChartTemplate_ApplyFail + ":" + ex.Message);
                }
                // The catch handles every exception, so the temporary file is deleted whether the
                // template applied or not.
                WordAddInBase.Util.FileUitl.SafeDelete(path);
            }
        }

        #endregion

        #region 插入图表事件处理
        /// <summary>
        /// 插入图表
        /// </summary>
        private void InsertChart(string id)
        {
            // When the active sheet fails CheckOverNormalRange, no dialog is opened.
            if (!SheetHelper.CheckOverNormalRange(Application.ActiveSheet as NetOffice.ExcelApi.Worksheet))
            {
                return;
            }

            // When CheckEchartRangeCountOver100 reports true for this id, the user gets a warning
            // and no dialog is opened.
            if (EChartsHelper.CheckEchartRangeCountOver100(id))
            {
                MessageBox.Show(SeldaRa.NewReportForm_SelectCell_TooMuch, SeldaRa.System_Tip);
                return;
            }

            NewReportForm form = new NewReportForm(WebConnect, true, null, false, id, ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet);
            // The lambda captures id so the closed handler knows which template the chart was
            // inserted for.
            form.FormClosed += (sender, e) => NewReportForm_Closed_InsertChart(sender, e, id);
            form.ShowDialog();
        }

        #endregion
        #endregion

    }
}
