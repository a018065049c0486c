/*
 * Edits the report properties stored as JSON in the ID attribute of Excel cells, in a reusable
 * dialog. Select and Init collect the relevant cells, deserialize each DatasetField and group the
 * fields by view id. They then fetch catalog information into two caches, fill the cell combo box
 * and build GlobalDict. Bind pushes a field into the five tab controls, Update pulls the UI back
 * into a field, and Apply serializes the result into the cell. The list overload of Select sets
 * _selectFieldList, which switches the combo handling and Apply into a bulk mode covering many
 * cells at once.
 */
using Newtonsoft.Json;
using NetOffice.ExcelApi;
using SeldeRia.Helper;
using SeldeRia.Module;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SeldeRia.FiledProperty
{
    public class PropertyForm : Talsarix.WebClient.Util.FormBase
    {
        /// <summary>
        /// 筛选页被选中时为true
        /// </summary>
        public bool FilterTabSelected = false;
        public SeldeRia.ExcelAddin Addin = null;
        /// <summary>
        /// 当前选中的插入的Excel单元格（包含 报表元素）
        /// </summary>
        private CellComboItem selectItem = null;
        /// <summary>
        /// Rebuilt at the end of every Init; Bind and Update reject any field whose id is missing
        /// from its FieldID2ReportIdDict.
        /// </summary>
        public GlobalResObjDict GlobalDict { get; set; }
        /// <summary>
        /// Worksheet being edited; it carries the OnDispose handler. Init with a null Target keeps
        /// the worksheet set by an earlier call.
        /// </summary>
        private NetOffice.ExcelApi.Worksheet sheet;
        private AddinWebConnect addInStatus;
        /// <summary>
        /// Recomputed by both Select overloads from the workbook's bind data. True for LIST
        /// reports, which lose the parent, paging and filter tabs and get a narrower Apply.
        /// </summary>
        private bool isListReport = false;


        public PropertyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both caches are recreated in each Init, keyed by view id, and filled there and by
        /// GetElementChilds. They are then handed to CheckCellField, GlobalResObjDict and
        /// extensionControl1.Bind.
        /// </summary>
        Dictionary<string, ICatalogElement> catalogCache;
        Dictionary<string, ICatalogElement[]> childrenCache;

        /// <summary>
        /// Single-cell entry point: it leaves bulk mode, rebuilds the tabs in the designer order
        /// and re-enables the group boxes that a list report or bulk selection disabled. It then
        /// loads fields through Init and trims the tabs again for list reports. The tabs are
        /// restored before Init because Init ends by binding a field into them.
        /// </summary>
        public void Select(Range Target,  DatasetField targetDf, AddinWebConnect addInStatus)
        {
            // Clearing this returns the combo box and Apply to working on selectItem instead of a
            // list of fields.
            this._selectFieldList = null;

            //之前的设计：根据选取的单元格来确定 组件(列表、多维表、图表、新建的筛选) 的Tabpage是否可见
            //如果选择了 筛选器又做了组合设计，那么可选扩展属性就会多了一个 组件的那个Tabpage
            //所以组合设计时 TabPage 清空掉再添加
            tabControl.TabPages.Clear();
            tabControl.Controls.Add(tabPageExtend);
            extensionControl1.Controls["groupBox1"].Enabled = true;
            extensionControl1.Controls["groupBox3"].Enabled = true;
            this.extensionControl1.Controls["groupBox2"].Enabled = true;
            this.otherPropertyControl1.Controls["groupBox1"].Enabled = true;
            this.otherPropertyControl1.Controls["groupBox2"].Enabled = true;
            tabControl.Controls.Add(tabPageParent);
            tabControl.Controls.Add(tabPageFilter);
            tabControl.Controls.Add(tabPageOther);
            tabControl.Controls.Add(tabPagePaging);

            this.addInStatus = addInStatus;
            // A null Tag makes the next drop-down reload through Init(). A null filter Tag makes
            // the filter tab re-initialise the next time it is shown.
            this.Tag = null;
            filteControl1.Tag = null;
            //加载字段
            Init(Target,  targetDf);

            // A list report keeps only the Extend and Other tabs, with most of their group boxes
            // disabled.
            if (isListReport)
            {
                //往列的纵横扩展、背景横向填充、背景纵向填充、左父格，上父格、下钻、切片、筛选、数据配置、分页、左右拆分、上下拆分 添加属性
                tabControl.TabPages.Remove(tabPageParent);
                tabControl.TabPages.Remove(tabPagePaging);
                tabControl.TabPages.Remove(tabPageFilter);
                this.extensionControl1.Controls["groupBox1"].Enabled = false;
                this.extensionControl1.Controls["groupBox3"].Enabled = false;
                this.extensionControl1.Controls["groupBox2"].Enabled = false;
                this.otherPropertyControl1.Controls["groupBox1"].Enabled = false;
                this.otherPropertyControl1.Controls["groupBox2"].Enabled = false;
            }
            
            //修改更新按钮灰显
            SetModified(false);
        }

        /// <summary>
        /// Called on each combo drop-down. It reloads from the sheet only when Tag is null, which
        /// is the first drop-down after Select. It then stamps Tag with the time so later
        /// drop-downs skip the reload.
        /// </summary>
        public void Init()
        {
            if (this.Tag == null)
            {       //第一次加载
                Init(null,  null);
            }
            this.Tag = DateTime.Now;
        }

        /// <summary>
        /// Rebuilds the combo list from the sheet. It gathers property cells, groups them by view,
        /// loads catalog data for non-self-query views, adds one CellComboItem per cell that still
        /// checks out, builds GlobalDict and finally binds a field or picks a default entry.
        /// </summary>
        public void Init(Range Target,  DatasetField targetDf)
        {
            // BeginUpdate here pairs with the EndUpdate after the loop, so the combo box redraws
            // once.
            comboBox1.Clear();
            comboBox1.BeginUpdate();
            int selectedIdx = -1;
            if (this.sheet != null)
            {
                // The handler is detached from the previous sheet before being attached to the
                // current one, so it is never left on an old sheet.
                this.sheet.OnDispose -= Helper.WindowHelper.Cancel_OnDispose;
            }
            if (Target != null)
            {
                this.sheet = Target.Worksheet;
            }
            this.sheet.OnDispose += Helper.WindowHelper.Cancel_OnDispose;
            isListReport = ExcelAddin.ThisAddin.GetWorkbookBindData(this.sheet.Parent as Workbook).ReportType == ReportType.LIST;
            // Absolute address of the first target cell, for example "$B$3", compared later to
            // preselect the matching entry.
            string targetAddress = Target == null ? null : Target.Cells[1].Address;
            CatalogService catalogSrv = new CatalogService(addInStatus);
            ClientReportService crs = new ClientReportService(addInStatus);
            //fieldID -> DatasetField
            Dictionary<string, Tuple<DatasetField, ICatalogElement>> fieldIDAndBizviewID = new Dictionary<string, Tuple<DatasetField, ICatalogElement>>();
            ExcelAddin.ThisAddin.UpdateCatalogElementCache();            
            List<string> badViewIds = new List<string>();
            catalogCache = new Dictionary<string, ICatalogElement>();
            childrenCache = new Dictionary<string, ICatalogElement[]>();
            //需要加载的range
            IEnumerable<Range> listRanges;
            // Without a target the whole used range is collected. With a target only its first
            // cell is taken: for "$A$1:$C$4" the text before ':' gives "$A$1".
            if (Target == null)
            {
                listRanges = SheetHelper.GetSheetUsedRange(sheet);
            }
            else
            {
                List<Range> targetRanges = new List<Range>();
                listRanges = targetRanges;
                
                int indx = Target.Address.IndexOf(":");
                if (indx > 0)
                {
                    targetRanges.Add(this.sheet.Range(Target.Address.Substring(0, indx)));
                }
                else
                {
                    targetRanges.Add(this.sheet.Range(Target.Address));
                }
                
            }
            //bizServiceId->列表
            Dictionary<string, List<object[]>> viewResultRange = new Dictionary<string, List<object[]>>();
            //单元格地址->DatasetField
            Dictionary<string, DatasetField> selfQueryFieldDict = new Dictionary<string, DatasetField>();
            Dictionary<string, List<object[]>> selfViewResultRange = new Dictionary<string, List<object[]>>();
            // Only this branch reads listRanges and disposes each range. The other two branches
            // load just one cell, from the target or else from the application's current
            // selection.
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging && ExcelAddin.ThisAddin.listenOnSheetChange)//开启服务端记录日志，需要对选中区域的所有属性单元格都加载一遍
            {
                foreach (var range in listRanges)
                {
                    using (range)
                    {
                        AddPropertyCell(range, ref viewResultRange, ref selfQueryFieldDict);
                    }
                }
            }
            else if (Target != null && Target.Cells.Count > 0 && Target.Cells[1] != null)
            {
                using (Range Cell = Target.Cells[1])
                {
                    AddPropertyCell(Cell, ref viewResultRange, ref selfQueryFieldDict);
                }
            }
            else//未开启服务端记录日志
            {
                Range range = this.sheet.Application.Selection as Range;
                Range Cell = range.Cells[1];
                using (Cell)
                {
                    AddPropertyCell(Cell, ref viewResultRange, ref selfQueryFieldDict);
                }
            }
            // eleInfos is read by the same index as ids, so each info must match the view id at
            // that position.
            string[] ids = viewResultRange.Keys.ToArray();
            ICatalogElementInfo[] eleInfos = ids.Length > 0 ? ExcelAddin.ThisAddin.CatalogService.getCatalogElementInfos(ids) : new ICatalogElementInfo[0];
            WorkbookBindData workbookData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            for (int i = 0; i < ids.Length; i++)
            {
                //某一个bizView下的列表
                string bizViewId = ids[i];
                // A view that owns a self-query field gets no catalog entries; its cells rely on
                // the workbook's SelfQuerys instead.
                if (!selfQueryFieldDict.Values.Select(t => t.BizView.Id).ToList().Contains(bizViewId))
                {
                    catalogCache[bizViewId] = eleInfos[i].element;
                    childrenCache[bizViewId] = new ICatalogElement[0];
                    // CATALOG children are expanded through GetElementChilds instead of being
                    // stored. Other children are appended, and BIZ_VIEW, DS_PROC and
                    // MD_WEBCEL_REPORT children are also expanded. Concat builds a new array on
                    // every append.
                    foreach (ICatalogElement child in eleInfos[i].children)
                    {
                        if (child.type == CatalogElementType.CATALOG.ToString())
                        {
                            ExcelAddin.ThisAddin.GetElementChilds(bizViewId, child.id, childrenCache, catalogCache);
                        }
                        else
                        {
                            childrenCache[bizViewId] = childrenCache[bizViewId].Concat(new ICatalogElement[] { child}).ToArray();
                        }
                        if (child.type == CatalogElementType.BIZ_VIEW.ToString()
                            || child.type == CatalogElementType.DS_PROC.ToString()
                            || child.type == CatalogElementType.MD_WEBCEL_REPORT.ToString())
                        {
                            ExcelAddin.ThisAddin.GetElementChilds(bizViewId, child.id, childrenCache, catalogCache);
                        }
                    }
                }
            }
            foreach (List<object[]> rangeList in viewResultRange.Values)
            {
                foreach (object[] rangeStringAddress in rangeList)
                {
                    // Each entry is the pair { DatasetField, absolute address } stored by
                    // AddPropertyCell.
                    DatasetField df = (DatasetField)rangeStringAddress[0];
                    Range r = this.sheet.Range(rangeStringAddress[1]);
                    using (r)
                    {
                        bool isSelf = targetDf != null && df.Field.Id == targetDf.Field.Id;
                        // CheckCellField validates the field against the caches and can add view
                        // ids to badViewIds, which are reported after the loop.
                        ICatalogElement ele = FieldHelper.CheckCellField(df, r, catalogCache, childrenCache, badViewIds, true);
                        if (!workbookData.SelfQuerys.ContainsKey(df.BizView.Id) && ele == null)//当DatasetField中没有对应的视图的时候，应该删除对应的属性页
                        {
                            continue;
                        }
                        if (isSelf && targetDf.Field.Id != df.Field.Id)
                        {
                            targetDf.Field.Id =  df.Field.Id;
                        }
                        string address = r.Address;
                        // CellName drops the dollar signs, so "$B$3" becomes "B3". Row and Col are
                        // kept so the JSON can be written back to the same cell.
                        CellComboItem cellComboitem = new CellComboItem(df, address.Replace("$", ""))
                        { Row = r.Row, Col = r.Column };
                        comboBox1.Add(cellComboitem);
                        // Only the first match is selected. It is either the target's first cell
                        // or the entry with the previously selected CellName, so a reload keeps
                        // the user's choice.
                        if (selectedIdx < 0)
                        {
                            if (targetAddress != null && targetAddress == r.Address || this.selectItem != null && this.selectItem.CellName == cellComboitem.CellName)
                            {
                                selectedIdx = comboBox1.Items.Count - 1;
                                this.selectItem = cellComboitem;
                            }
                        }
                        // When several cells share a field id, the first one seen supplies the
                        // field and element.
                        if (!fieldIDAndBizviewID.ContainsKey(df.Field.Id))
                        {
                            fieldIDAndBizviewID.Add(df.Field.Id, System.Tuple.Create(df, ele));
                        }
                    }
                }
            }
            comboBox1.EndUpdate();
            if (selectedIdx >= 0)
            {
                comboBox1.SelectedIndex = selectedIdx;
            }
            GlobalDict = new GlobalResObjDict(addInStatus, fieldIDAndBizviewID, catalogCache, childrenCache);


            // The rejected view ids are joined one per line and shown in a single message box.
            if (badViewIds.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var id in badViewIds)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\n");
                    }
                    sb.Append(id);
                }
                MessageBox.Show(sb.ToString(), StringResource.SystemTip);
            }
            // With an explicit field the tabs are bound to it directly, and the default selection
            // below is skipped.
            if (targetDf != null)
            {
                Bind(targetDf);
                return;
            }
            // Setting SelectedIndex from code doesn't raise SelectionChangeCommitted, so this
            // default pick doesn't bind a field.
            if (comboBox1.Items.Count > 0 && comboBox1.SelectedItem == null)
            {
                comboBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reads the DatasetField JSON from cell.ID and files it under a view key, together with
        /// the cell address. Cells with an empty ID, or a field with no id, are skipped.
        /// </summary>
        public void AddPropertyCell(Range cell,ref Dictionary<string, List<object[]>> views,ref Dictionary<string,DatasetField> fields)
        {
            if (string.IsNullOrEmpty(cell.ID))
            {
                return;
            }
            DatasetField df = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
            if (df.Field == null || df.Field.Id.Length <= 0)
            {
                //空白表格
                return;
            }
            if (FieldHelper.IsSelfQuertField(df.Field.Id))
            {
                // Dictionary.Add throws if the same address is added twice.
                fields.Add(cell.Address, df);
            }

            // The key depends on the first dot-separated segment of the field id. For FIELD it is
            // df.BizView.Id, for a PROCFIELD prefix it is the rebuilt PROC id, and otherwise it is
            // the second segment as it stands.
            string[] arr = df.Field.Id.Split('.');
            if (arr[0] == "FIELD")
            {
                // The middle segments are joined after "TAB.". With "FIELD.a.b.c" this yields
                // "TAB.a.b", which may then be remapped through wrongSplitFieldId.
                StringBuilder proc = new StringBuilder("TAB");
                proc.Append(arr[0].Substring("FIELD".Length)).Append('.');
                for (int i = 1; i < arr.Length - 1; i++)
                    proc.Append(arr[i]).Append('.');
                proc.Length -= 1;
                arr[1] = proc.ToString();
                WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(cell.Worksheet.Parent as Workbook);
                if (workbookBindData.wrongSplitFieldId.ContainsKey(arr[1]))
                    arr[1] = workbookBindData.wrongSplitFieldId[arr[1]].id;
            }
            //PROC
            else if (arr[0].StartsWith("PROCFIELD"))
            {
                // With "PROCFIELD.x.y.z" the middle segments give "PROC.x.y", which becomes the
                // grouping key.
                StringBuilder proc = new StringBuilder("PROC");
                proc.Append('.');
                for (int i = 1; i < arr.Length - 1; i++)
                    proc.Append(arr[i]).Append('.');
                proc.Length -= 1;
                arr[1] = proc.ToString();
            }
            List<object[]> list;
            views.TryGetValue(arr[0] == "FIELD" ? df.BizView.Id : arr[1], out list);
            if (list == null)
            {
                list = new List<object[]>();
                views.Add(arr[0] == "FIELD" ? df.BizView.Id : arr[1], list);
            }
            list.Add(new object[] { df, cell.Address });
        }


        /// <summary>
        /// 获取当前报表中的字段
        /// </summary>
        /// <returns>报表中的字段列表</returns>
        public ResObject[] GetCurrentReportFields()
        {
            // Two lookups, field id to report id and then report id to fields. They need
            // selectItem and GlobalDict set, and a missing key throws KeyNotFoundException.
            return this.GlobalDict.ReportFieldsDict[ this.GlobalDict.FieldID2ReportIdDict[this.selectItem.Field.Field.Id]];
        }

        /// <summary>
        /// Loads a field into all five tab controls; the extension control also gets the catalog
        /// caches. A field unknown to GlobalDict disables the tabs, removes the selected combo
        /// entry and falls back to the first remaining entry.
        /// </summary>
        private void Bind(DatasetField f)
        {
            if (!this.GlobalDict.FieldID2ReportIdDict.ContainsKey(f.Field.Id))
            {
                MessageBox.Show(SeldaRa.PropertyForm_Bind_BindFieldErr, StringResource.SystemTip);
                tabControl.Enabled = false;
                if (comboBox1.SelectedIndex >= 0 && comboBox1.Items.Count > 0)
                {
                    comboBox1.Items.RemoveAt(comboBox1.SelectedIndex);
                    if (comboBox1.Items.Count > 0)
                    {
                        comboBox1.SelectedIndex = 0;
                    }
                }
                return;
            }
            if (!tabControl.Enabled)
            {
                tabControl.Enabled = true;
            }
            this.extensionControl1.Bind(f, catalogCache, childrenCache);
            this.parentCellControl1.Bind(f);
            this.filteControl1.Bind(f);
            this.otherPropertyControl1.Bind(f);
            this.pagingControl.Bind(f);
        }

        /// <summary>
        /// 把UI数据写回FIELD
        /// </summary>
        private void Update(DatasetField f)
        {
            // Writes the UI state into the given field. Callers pass a clone when they only want
            // to compare or validate, and pass the stored field itself in Apply.
            if (!this.GlobalDict.FieldID2ReportIdDict.ContainsKey(f.Field.Id))
            {
                MessageBox.Show(SeldaRa.PropertyForm_Bind_BindFieldErr, StringResource.SystemTip);
                tabControl.Enabled = false;
                return;
            }
            this.extensionControl1.Update(f);
            this.parentCellControl1.Update(f);
            this.filteControl1.Update(f);
            this.otherPropertyControl1.Update(f);
            this.pagingControl.Update(f);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs only for user-committed changes, and not in bulk mode. Before switching cells it
        /// applies the UI to a clone of the current field and validates it. If validation fails,
        /// the old entry is restored. If the clone differs from the stored field, the user is asked
        /// whether to save it into the cell first.
        /// </summary>
        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_selectFieldList != null || comboBox1.Items.Count == 0 || comboBox1.SelectedItem == null) return;
            if (this.selectItem.CellName != (this.comboBox1.SelectedItem as CellComboItem).CellName)
            {
                DatasetField df = (DatasetField)this.selectItem.Field.Clone();
                this.Update(df);
                if (!this.otherPropertyControl1.ValidateSaved(this.selectItem, df))
                {
                    this.comboBox1.SelectedItem = this.selectItem;
                    return;
                }
                if (!df.Equals(this.selectItem.Field) && MessageBox.Show(SeldaRa.PropertyForm_comboBox1_TipSave, StringResource.SystemTip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.sheet.Cells[selectItem.Row, selectItem.Col].ID = JsonConvert.SerializeObject(df);
                    this.selectItem.Field = df;
                }
                this.selectItem = this.comboBox1.SelectedItem as CellComboItem;
                this.Bind(this.selectItem.Field);
                SetModified(false);
            }
        }

        /// <summary>
        /// Walks up the Parent chain; the control must sit inside a PropertyForm, or the loop runs
        /// past the top and dereferences null.
        /// </summary>
        public static PropertyForm GetParentPropertyForm(Control ctrl)
        {
            while (!(ctrl  is PropertyForm))
            {
                ctrl = ctrl.Parent;
            }
            return ctrl as PropertyForm;
        }

        /// <summary>
        /// In bulk mode it copies the paging and stretch flags and the parent-cell and paging
        /// settings into every selected field, plus the Other and extension settings for
        /// list-report fields that have an id. It then rewrites each cell's JSON. Otherwise it
        /// updates selectItem's field in place and writes both its JSON and its displayed value.
        /// Either way the add-in UI is refreshed afterwards.
        /// </summary>
        private void Apply()
        {
            if (_selectFieldList != null)
            {
                foreach (var field in _selectFieldList)
                {
                    field.Paging = pagingControl.Paging;
                    field.StretchLeftRigth = extensionControl1.checkBoxLeftRight.Checked;
                    field.StretchTopBottom = extensionControl1.checkBoxTopBottom.Checked;
                    this.parentCellControl1.Update(field);
                    this.pagingControl.Update(field);
                    if (isListReport && !string.IsNullOrEmpty(field.Field.Id))
                    {
                        this.otherPropertyControl1.Update(field);
                        extensionControl1.Update(field);
                    }
                    Range cell = sheet.Cells[field.Row, field.Column];
                    cell.ID = JsonConvert.SerializeObject(field);
                }
            }
            else  if(this.selectItem != null)
            {
                this.Update(this.selectItem.Field);
                Range cell = sheet.Cells[this.selectItem.Row, this.selectItem.Col];
                cell.ID = JsonConvert.SerializeObject(this.selectItem.Field);
                cell.Value = this.selectItem.Field.GetCellVale(false);
            }
            ExcelAddin.ThisAddin.OnUpateUI();
            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            DoHide();
        }

        //保留字段属性窗口，但是要去掉OnDispose事件，防止下次换表时能再触发Addin里的OnDispose
        private void DoHide()
        {
            // Hiding keeps the instance for reuse; only the sheet's OnDispose handler is detached.
            Hide();
            sheet.OnDispose -= Helper.WindowHelper.Cancel_OnDispose;
        }

        /// <summary>
        /// A false validation leaves Apply enabled. A PropertyInvalidException is shown as a
        /// message and nothing is written.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            try
            {
                if (!validateResult()) return;
                Apply();
                SetModified(false);
            }
            catch (PropertyInvalidException ex)
            {
                MessageBox.Show(ex.Message, SeldaRa.PropertyForm_buttonApply_Err);
            }
        }

        /// <summary>
        /// Same validation and save as Apply, but the dialog is hidden afterwards instead of
        /// resetting the modified state.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!validateResult()) return;
                Apply();
                DoHide();
            }
            catch (PropertyInvalidException ex)
            {
                MessageBox.Show(ex.Message, SeldaRa.PropertyForm_buttonOK_Click_SaveErr);
            }

        }

        /// <summary>
        /// The Other tab is checked only when it is present. A failed ValidateChildren selects that
        /// tab and ends in a PropertyInvalidException rather than a false result, while a failed
        /// ValidateSaved on a clone returns false. The filter control is checked last, whether or
        /// not its tab is shown.
        /// </summary>
        private bool validateResult()
        {
            bool valid = true;
            if (this.tabControl.Contains(tabPageOther))
            {
                if (!otherPropertyControl1.ValidateChildren())
                {
                    valid = false;
                    if (tabPageOther != tabControl.SelectedTab) tabControl.SelectTab(tabPageOther);
                }
                if (valid && this.selectItem != null)
                {
                    DatasetField df = (DatasetField)this.selectItem.Field.Clone();
                    this.Update(df);
                    if (!this.otherPropertyControl1.ValidateSaved(this.selectItem, df))
                        return false;
                }
            }
            if (!valid) throw new PropertyInvalidException(SeldaRa.PropertyForm_Invalid);
            if (!filteControl1.ValidateSaved())
                valid = false;
            return valid;
        }

        /// <summary>
        /// Closing is cancelled and turned into a hide, so the same form instance is shown again
        /// next time.
        /// </summary>
        private void FieldPropertyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DoHide();
            e.Cancel = true;
        }

        private void PropertyForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The Apply button is enabled only while there are unsaved edits; Select, Apply and a cell
        /// switch reset it.
        /// </summary>
        public void SetModified(bool modified)
        {
            buttonApply.Enabled = modified;
        }

        /// <summary>
        /// Non-null only between the list overload of Select and the next single-cell Select. While
        /// set, it marks bulk mode.
        /// </summary>
        private List<DatasetField> _selectFieldList = null;
        /// <summary>
        /// Bulk entry point for several cells. The combo box gets one plain address string, such as
        /// "A1:C4", rather than a CellComboItem. The tabs show only values the selected fields
        /// share.
        /// </summary>
        internal void Select(Range Target, List<DatasetField> selectFieldList)
        {
            this.comboBox1.Items.Clear();
            comboBox1.BeginUpdate();
            this._selectFieldList = selectFieldList;
            if (this.sheet != null)
            {
                this.sheet.OnDispose -= Helper.WindowHelper.Cancel_OnDispose;
            }
            this.sheet = Target.Worksheet;
            this.sheet.OnDispose += Helper.WindowHelper.Cancel_OnDispose;
            isListReport = ExcelAddin.ThisAddin.GetWorkbookBindData(this.sheet.Parent as Workbook).ReportType == ReportType.LIST;
            Range Cell = Target.Cells[1];
            string address = Target.AddressLocal;
            address = address.Replace("$", string.Empty);
            this.comboBox1.Items.Add(address);
            comboBox1.EndUpdate();
            comboBox1.SelectedIndex = 0;


            //UI:根据设置做处理

            //清空之前的设计界面
            tabControl.TabPages.Clear();
            tabControl.TabPages.Add(tabPageExtend);
            extensionControl1.Controls["groupBox1"].Enabled = false;
            extensionControl1.Controls["groupBox3"].Enabled = false;
            tabControl.TabPages.Add(tabPageParent);
            tabControl.TabPages.Add(tabPagePaging);
            // For a list report the Other tab is added and the Parent and Paging tabs removed,
            // leaving Extend and Other.
            if (isListReport)
            {
                tabControl.Controls.Add(tabPageOther);
                //往列的纵横扩展、背景横向填充、背景纵向填充、左父格，上父格、下钻、切片、筛选、数据配置、分页、左右拆分、上下拆分 添加属性
                tabControl.TabPages.Remove(tabPageParent);
                tabControl.TabPages.Remove(tabPagePaging);
                this.extensionControl1.Controls["groupBox1"].Enabled = false;
                this.extensionControl1.Controls["groupBox3"].Enabled = false;
                this.extensionControl1.Controls["groupBox2"].Enabled = false;
                this.otherPropertyControl1.Controls["groupBox1"].Enabled = false;
                this.otherPropertyControl1.Controls["groupBox2"].Enabled = false;
            }

            

            //COL，ROW公共父单元格：在所有选择的单元格的COL，ROW单元格都相同的父单元格，就显示，不相同就不显示
            //对应单元格字段设计（有很多初始化代码）：ParentCellControl初始化
            CellPaging? paging = null;
            ParentCell colParentCell = null;
            ParentCell rowParentCell = null;
            // The left parent cell is kept only if every field equals the first non-null one. Any
            // mismatch clears it, so the tab then shows an empty ParentCell.
            foreach (var field in selectFieldList)
            {
                if (colParentCell == null)
                {
                    colParentCell = field.LeftParentCell;
                }
                else if (!colParentCell.Equals(field.LeftParentCell))
                {
                    colParentCell = null;
                    break;
                }
            }
            foreach (var field in selectFieldList)
            {
                if (rowParentCell == null)
                {
                    rowParentCell = field.TopParentCell;
                }
                else if (!rowParentCell.Equals(field.TopParentCell))
                {
                    rowParentCell = null;
                    break;
                }
            }

            //分页：所有选择的单元格分页设置相同时才显示
            //对应的单元格的配置（有很多初始化代码）Pagingcontrol的初始化代码

            //往列的纵横扩展、背景横向填充、背景纵向填充、左父格，上父格、下钻、切片、筛选、数据配置、分页、左右拆分、上下拆分 添加属性
            //对应的单元格设计（有很多初始化代码）：ExtensionControl
            foreach (var field in selectFieldList)
            {
                // Paging follows the same rule: one differing value makes the tab show
                // CellPaging.None.
                if (paging == null)
                {
                    paging = field.Paging;
                }
                else if (paging != field.Paging)
                {
                    paging = null;
                    break;
                }
            }
            // The stretch checkboxes take the first field's flags, or stay true when the list is
            // empty.
            bool stretchLeftRigth = true;
            bool stretchTopBottom = true;
            if (selectFieldList.Count > 0)
            {
                stretchLeftRigth = selectFieldList[0].StretchLeftRigth;
                stretchTopBottom = selectFieldList[0].StretchTopBottom;
            }
            // A throwaway DatasetField carries just the two shared parent cells into the control.
            this.parentCellControl1.Bind(new DatasetField() { LeftParentCell = colParentCell ?? new ParentCell(), TopParentCell = rowParentCell ?? new ParentCell() });
            this.pagingControl.SetPaging(paging == null ? CellPaging.None : paging.Value);
            this.extensionControl1.checkBoxLeftRight.Checked = stretchLeftRigth;
            this.extensionControl1.checkBoxTopBottom.Checked = stretchTopBottom;
            SetModified(false);
        }

        /// <summary>
        /// Switches the dialog to the filter tab.
        /// </summary>
        internal void SetFiterPage()
        {
            this.tabControl.SelectTab(tabPageFilter);
        }

        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            Init();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The filter control is initialised once per Select. Its Tag takes this form's
            // timestamp, or the current time when none is set, so a reload is marked done.
            FilterTabSelected = tabControl.SelectedTab == tabPageFilter;
            if (FilterTabSelected && filteControl1.Tag == null)
            {
                filteControl1.Init();
                filteControl1.Tag = this.Tag ?? DateTime.Now;
            }
            // On a non-list report, an aggregation data config disables group box 2 on the Other
            // tab. The tab is rebound from a clone whose filter type is cleared to None, so the
            // stored field is unchanged until Apply.
            if (tabControl.SelectedTab == tabPageOther && !this.isListReport)
            {       //聚合时数据配置不可以设置排序规则。 
                DatasetField df = (DatasetField)this.selectItem.Field.Clone();
                this.Update(df);
                if (df.DataConfig.Type == DataConfigType.Aggregation)
                {
                    df.Filter.Type = ResultsetFilterType.None;
                    otherPropertyControl1.Bind(df);
                    otherPropertyControl1.groupBox2.Enabled = false;
                }
                else
                    otherPropertyControl1.groupBox2.Enabled = true;
            }
        }

        /// <summary>
        /// Designer component container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabPage tabPageOther;
        private OtherControl otherPropertyControl1;
        private System.Windows.Forms.TabPage tabPageFilter;
        private FilteControl filteControl1;
        private System.Windows.Forms.TabPage tabPageParent;
        private ParentCellControl parentCellControl1;
        private System.Windows.Forms.TabPage tabPageExtend;
        private ExtensionControl extensionControl1;
        private System.Windows.Forms.TabControl tabControl;
        private CellPagingControl pagingControl;
        private System.Windows.Forms.TabPage tabPagePaging;
        private TalsarixSearchComboBox<CellComboItem> comboBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: it creates the tabs in the order Extend, Parent, Filter, Other and
        /// Paging, the order Select restores. It makes OK the accept button and Close the cancel
        /// button, and wires the combo, tab and button events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyForm));
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new TalsarixSearchComboBox<CellComboItem>();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabPageOther = new System.Windows.Forms.TabPage();
            this.otherPropertyControl1 = new OtherControl();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.filteControl1 = new FilteControl();
            this.tabPageParent = new System.Windows.Forms.TabPage();
            this.parentCellControl1 = new ParentCellControl();
            this.tabPageExtend = new System.Windows.Forms.TabPage();
            this.extensionControl1 = new ExtensionControl();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPagePaging = new System.Windows.Forms.TabPage();
            this.pagingControl = new CellPagingControl();
            this.tabPageOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.otherPropertyControl1)).BeginInit();
            this.tabPageFilter.SuspendLayout();
            this.tabPageParent.SuspendLayout();
            this.tabPageExtend.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPagePaging.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tabPageOther
            // 
            resources.ApplyResources(this.tabPageOther, "tabPageOther");
            this.tabPageOther.Controls.Add(this.otherPropertyControl1);
            this.tabPageOther.Name = "tabPageOther";
            this.tabPageOther.UseVisualStyleBackColor = true;
            // 
            // otherPropertyControl1
            // 
            resources.ApplyResources(this.otherPropertyControl1, "otherPropertyControl1");
            this.otherPropertyControl1.Name = "otherPropertyControl1";
            // 
            // tabPageFilter
            // 
            resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
            this.tabPageFilter.Controls.Add(this.filteControl1);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // filteControl1
            // 
            resources.ApplyResources(this.filteControl1, "filteControl1");
            this.filteControl1.Name = "filteControl1";
            // 
            // tabPageParent
            // 
            resources.ApplyResources(this.tabPageParent, "tabPageParent");
            this.tabPageParent.Controls.Add(this.parentCellControl1);
            this.tabPageParent.Name = "tabPageParent";
            this.tabPageParent.UseVisualStyleBackColor = true;
            // 
            // parentCellControl1
            // 
            resources.ApplyResources(this.parentCellControl1, "parentCellControl1");
            this.parentCellControl1.Name = "parentCellControl1";
            // 
            // tabPageExtend
            // 
            resources.ApplyResources(this.tabPageExtend, "tabPageExtend");
            this.tabPageExtend.Controls.Add(this.extensionControl1);
            this.tabPageExtend.Name = "tabPageExtend";
            this.tabPageExtend.UseVisualStyleBackColor = true;
            // 
            // extensionControl1
            // 
            resources.ApplyResources(this.extensionControl1, "extensionControl1");
            this.extensionControl1.Name = "extensionControl1";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageExtend);
            this.tabControl.Controls.Add(this.tabPageParent);
            this.tabControl.Controls.Add(this.tabPageFilter);
            this.tabControl.Controls.Add(this.tabPageOther);
            this.tabControl.Controls.Add(this.tabPagePaging);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPagePaging
            // 
            resources.ApplyResources(this.tabPagePaging, "tabPagePaging");
            this.tabPagePaging.Controls.Add(this.pagingControl);
            this.tabPagePaging.Name = "tabPagePaging";
            this.tabPagePaging.UseVisualStyleBackColor = true;
            // 
            // pagingControl
            // 
            resources.ApplyResources(this.pagingControl, "pagingControl");
            this.pagingControl.Name = "pagingControl";
            // 
            // PropertyForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertyForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FieldPropertyForm_FormClosing);
            this.Load += new System.EventHandler(this.PropertyForm_Load);
            this.tabPageOther.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.otherPropertyControl1)).EndInit();
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageParent.ResumeLayout(false);
            this.tabPageExtend.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPagePaging.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
