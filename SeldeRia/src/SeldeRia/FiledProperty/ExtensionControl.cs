/*
 * Edits the extension, data-configuration, extension-mode and stretch settings of one DatasetField
 * inside a parent PropertyForm. Bind keeps a clone of the field in `field`, decides whether the
 * field is numeric through one of four lookups chosen by the prefix of its id, fills the
 * aggregation combo to match, and then sets every control from the field. Update later writes the
 * control state back into a DatasetField, and takes the group items and group property from the
 * clone, which the custom-group dialog edits. The radio handlers link the extension-direction
 * group to the data-config group. Every user change marks the parent form as modified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SeldeRia.Helper;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// Must be bound with Bind before Update or the custom-group button is used, because both read
    /// the `field` clone that Bind sets.
    /// </summary>
    public class ExtensionControl : Talsarix.WebClient.Util.UserControlBase
    {
        /// <summary>
        /// Every AggregationType value as combo items, offered when the bound field is numeric.
        /// </summary>
        EnumComboItem[] _aggTypesAll;
        /// <summary>
        /// AggregationType items without the first two entries of _aggTypesAll, offered when the
        /// field is not numeric or its type cannot be found.
        /// </summary>
        EnumComboItem[] _aggTypesNotNum;

        public ExtensionControl()
        {
            InitializeComponent();
            // field config
            comboBoxGroup.Items.AddRange(EnumComboItem.Build(typeof(GroupType)));
            _aggTypesAll = EnumComboItem.Build(typeof(AggregationType));
            // Drops the first two built items. For example, if Build returns 8 items, this array
            // holds 6, copied from indexes 2 to 7. With fewer than two values the length would be
            // negative and construction would throw.
            _aggTypesNotNum = new EnumComboItem[_aggTypesAll.Length - 2];
            Array.Copy(_aggTypesAll, 2, _aggTypesNotNum, 0, _aggTypesNotNum.Length);
        }

        /// <summary>
        /// The prefix before the first '.' in the field id picks how the data type is looked up.
        /// Only the FIELD branch calls the server without a try. The business-view and insight
        /// branches swallow any exception, and a null catalog element also leaves the aggregation
        /// combo as it was. The caches are used only to find the element by the second id segment;
        /// childrenCache is not read here.
        /// </summary>
        public void Bind(DatasetField f, System.Collections.Generic.Dictionary<string, Talsarix.WebClient.Http.ICatalogElement> catalogCache,
            System.Collections.Generic.Dictionary<string, Talsarix.WebClient.Http.ICatalogElement[]> childrenCache)
        {
            // Binds a clone, so the custom-group dialog can edit it without touching f until
            // Update copies the group data across.
            field = (DatasetField)f.Clone();

            string[] strs = f.Field.Id.Split('.');
            if ("FIELD".Equals(strs[0]))
            {
                Talsarix.WebClient.Http.CatalogService catalogService = new Talsarix.WebClient.Http.CatalogService(ExcelAddin.ThisAddin.WebConnect);
                Talsarix.WebClient.Http.ICatalogElement[] path = ExcelAddin.ThisAddin.CatalogService.getCatalogElementPath(f.Field.Id);
                // Takes the last element on the catalog path that is neither a join view, a
                // data-query view nor the field itself. Last throws if no element qualifies.
                Talsarix.WebClient.Http.ICatalogElement catalogElement = path.Last(t => t.type != Talsarix.WebClient.CatalogElementType.JOIN_VIEW.ToString() && t.type != Talsarix.WebClient.CatalogElementType.DATA_QUERY_FROM_RB_VIEW.ToString() && t.id != f.Field.Id);
                Newtonsoft.Json.Linq.JObject[] returnValue = Talsarix.WebClient.Http.RemoteInvoker.InvokeMethod<Newtonsoft.Json.Linq.JObject[]>(ExcelAddin.ThisAddin.WebConnect, "DataSourceService", "getFields", new object[] { catalogElement.id });
                bool isNumber = false;
                foreach (var item in returnValue)
                {
                    string id = item.GetValue("id").ToString();
                    string dataType = item.GetValue("dataType").ToString();
                    // Only the entry whose id equals the field id decides. If no entry matches,
                    // isNumber stays false and the reduced list is used.
                    if (id == f.Field.Id)
                    {
                        if (dataType.Equals("DOUBLE") || dataType.Equals("INTEGER") || dataType.Equals("BIGDECIMAL") || dataType.Equals("BIGINT") || dataType.Equals("LONG"))
                        {
                            isNumber = true;
                        }
                    }
                }
                if (isNumber)
                {
                    // Items are cleared first because Bind can run more than once on the same
                    // control.
                    comboBoxAgg.Items.Clear();
                    comboBoxAgg.Items.AddRange(_aggTypesAll);
                }
                else
                {
                    comboBoxAgg.Items.Clear();
                    comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                }
            }
            else if ("BizViewOutField".Equals(strs[0]))
            {
                Talsarix.WebClient.Http.ICatalogElement element = null;
                // strs[1] is read outside the try, so an id with no '.' throws here and is not
                // swallowed.
                catalogCache.TryGetValue(strs[1], out element);
                if (element == null)
                {
                    element = ExcelAddin.ThisAddin.GetCatalogElement(strs[1]);
                }
                try
                {
                    Talsarix.WebClient.Http.BusinessViewService businessViewService = null;
                    if (element != null)
                    {
                        businessViewService = new Talsarix.WebClient.Http.BusinessViewService(ExcelAddin.ThisAddin.WebConnect);
                        Talsarix.WebClient.Http.IField[] fields = businessViewService.getOutputFieldListById(strs[1]);
                        // The output field is matched by name, not by id. A missing name falls
                        // back to the reduced list.
                        Talsarix.WebClient.Http.IField outFild = fields.Where(x => x.name == f.Field.Name).FirstOrDefault();
                        if (outFild != null)
                        {
                            if (outFild.dataType == Talsarix.WebClient.ValueType.DOUBLE || outFild.dataType == Talsarix.WebClient.ValueType.INTEGER ||
                                outFild.dataType == Talsarix.WebClient.ValueType.BIGDECIMAL || outFild.dataType == Talsarix.WebClient.ValueType.LONG || outFild.dataType == Talsarix.WebClient.ValueType.BIGINT)
                            {
                                comboBoxAgg.Items.Clear();
                                comboBoxAgg.Items.AddRange(_aggTypesAll);
                            }
                            else
                            {
                                comboBoxAgg.Items.Clear();
                                comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                            }
                        }
                        else
                        {
                            comboBoxAgg.Items.Clear();
                            comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                        }
                    }
                }
                catch (Exception)
                { }
            }
            else if ("INSIGHT_OUPUT_FIELD".Equals(strs[0]))
            {
                Talsarix.WebClient.Http.ICatalogElement element = null;
                catalogCache.TryGetValue(strs[1], out element);
                if (element == null)
                {
                    element = ExcelAddin.ThisAddin.GetCatalogElement(strs[1]);
                }
                Talsarix.WebClient.Http.InsightService insightService = null;
                try
                {
                    if (element != null)
                    {
                        insightService = new Talsarix.WebClient.Http.InsightService(ExcelAddin.ThisAddin.WebConnect);
                        // The query opened here is closed in the finally whenever the service was
                        // created, even if openQuery or the field scan throws.
                        Talsarix.WebClient.Http.InsightBO insight = insightService.openQuery(strs[1], null);
                        Talsarix.WebClient.Http.InsightFieldBO[] fields = insight.fieldList;
                        Talsarix.WebClient.Http.InsightFieldBO outFild = fields.Where(x => x.name == f.Field.Name).FirstOrDefault();
                        if (outFild != null)
                        {
                            // Insight fields carry the data type as a string, so it is compared
                            // with the enum names rather than the enum values.
                            if (outFild.dataType == Talsarix.WebClient.ValueType.DOUBLE.ToString() || outFild.dataType == Talsarix.WebClient.ValueType.INTEGER.ToString() ||
                                outFild.dataType == Talsarix.WebClient.ValueType.BIGDECIMAL.ToString() || outFild.dataType == Talsarix.WebClient.ValueType.LONG.ToString() || outFild.dataType == Talsarix.WebClient.ValueType.BIGINT.ToString())
                            {
                                comboBoxAgg.Items.Clear();
                                comboBoxAgg.Items.AddRange(_aggTypesAll);
                            }
                            else
                            {
                                comboBoxAgg.Items.Clear();
                                comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                            }
                        }
                        else
                        {
                            comboBoxAgg.Items.Clear();
                            comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                        }
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    if (insightService != null) insightService.closeQuery();
                }
            }
            else
            {
                var field = DatasetMetaDataHelper.GetField(f);
                if (field != null)
                {
                    if (field.dataType == Talsarix.WebClient.ValueType.DOUBLE || field.dataType == Talsarix.WebClient.ValueType.INTEGER ||
                        field.dataType == Talsarix.WebClient.ValueType.BIGDECIMAL || field.dataType == Talsarix.WebClient.ValueType.LONG || field.dataType == Talsarix.WebClient.ValueType.BIGINT)
                    {
                        comboBoxAgg.Items.Clear();
                        comboBoxAgg.Items.AddRange(_aggTypesAll);
                    }
                    else
                    {
                        comboBoxAgg.Items.Clear();
                        comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                    }
                }
                else
                {
                    comboBoxAgg.Items.Clear();
                    comboBoxAgg.Items.AddRange(_aggTypesNotNum);
                }
            }
            // Any direction other than the two named ones, including None, selects "no extension".
            switch (f.ExtensionDir)
            {
                case ExtensionDirection.LeftToRight:
                    this.radioLeftRight.Checked = true;
                    break;
                case ExtensionDirection.TopToBottom:
                    this.radioToBottom.Checked = true;
                    break;
                default:
                    this.radioNoExt.Checked = true;
                    break;
            }
            ComboSelectUtil.SelectEnumCombo(this.comboBoxGroup, f.DataConfig.GroupType);
            // Both start disabled. UpdateButtons below enables them again from the radio state
            // once the data-config radio and the group combo are set.
            this.comboBoxGroup.Enabled = buttonCustom.Enabled = false;
            switch (f.DataConfig.Type)
            {
                case DataConfigType.Group:
                    this.radioGroup.Checked = true;
                    this.checkBoxMergeCells.Checked = f.DataConfig.MergeCells;
                    break;
                case DataConfigType.List:
                    this.radioList.Checked = true;
                    break;
                case DataConfigType.Aggregation:
                    this.radioAgg.Checked = true;
                    this.checkBoxNullToZero.Checked = f.DataConfig.NullToZero;
                    break;
            }
            // 聚合方式, 为了兼容把中文也加进去
            bool findAggType = false;
            // Checks whether the stored aggregation type is among the offered items. A non-numeric
            // field can hold a type from the two dropped entries.
            for(int i = 0; i < comboBoxAgg.Items.Count; i++)
            {
                AggregationType aggType = (AggregationType)(comboBoxAgg.Items[i] as EnumComboItem).Object;
                if (aggType == f.DataConfig.AggType)
                {
                    findAggType = true;
                }
            }
            if (!findAggType)
            {
                // A missing stored type is appended with its localized resource text under this
                // key, so the saved value can still be shown and selected instead of being lost.
                string aggTypeKey = "AggregationType_" + f.DataConfig.AggType.ToString();
                string aggTypeString = SeldaRa.ResourceManager.GetString(aggTypeKey, SeldaRa.Culture);//多语言
                comboBoxAgg.Items.Add(new EnumComboItem(f.DataConfig.AggType, aggTypeString));
            }
            ComboSelectUtil.SelectEnumCombo(this.comboBoxAgg, f.DataConfig.AggType);
            // Setting radios above also raises their CheckedChanged handlers, so Bind itself can
            // move the other radio group and mark the parent form modified.
            UpdateButtons();
            // extension mode
            if (f.ExtensionMode == ExtentsionMode.Insert)
            {
                this.radioInsert.Checked = true;
            }
            else
            {
                this.radioOverwrite.Checked = true;
            }
            // other proeprties
            checkBoxLeftRight.Checked = f.StretchLeftRigth;
            checkBoxTopBottom.Checked = f.StretchTopBottom;
        }

        /// <summary>
        /// Copies control state into f. If no data-config radio is checked, DataConfig.Type keeps
        /// its old value. Group type and aggregation type are read from the selected item, which
        /// must be an EnumComboItem: with no selection the `as` cast gives null and reading Object
        /// throws.
        /// </summary>
        public void Update(DatasetField f)
        {
            // extension
            if (radioLeftRight.Checked)
            {
                f.ExtensionDir = ExtensionDirection.LeftToRight;
            }
            else if (radioToBottom.Checked)
            {
                f.ExtensionDir = ExtensionDirection.TopToBottom;
            }
            else
            {
                f.ExtensionDir = ExtensionDirection.None;
            }
            // field config
            if (radioGroup.Checked)
            {
                f.DataConfig.Type = DataConfigType.Group;
                f.DataConfig.GroupType = (GroupType)(comboBoxGroup.SelectedItem as
                EnumComboItem).Object;
                f.DataConfig.MergeCells = checkBoxMergeCells.Checked;
            }
            else if (radioList.Checked)
            {
                f.DataConfig.Type = DataConfigType.List;
            }
            else if (radioAgg.Checked)
            {
                f.DataConfig.Type = DataConfigType.Aggregation;
                f.DataConfig.AggType = (AggregationType)(comboBoxAgg.SelectedItem as EnumComboItem).Object;
                f.DataConfig.NullToZero = checkBoxNullToZero.Checked;
            }
            // Group items and group property always come from the clone, whichever data-config
            // radio is checked, so custom-group edits made in the dialog reach f only here.
            f.DataConfig.GroupItems = field.DataConfig.GroupItems;
            f.DataConfig.GroupProperty = field.DataConfig.GroupProperty;
            // extension mode
            if (radioInsert.Checked)
            {
                f.ExtensionMode = ExtentsionMode.Insert;
            }
            else
            {
                f.ExtensionMode = ExtentsionMode.Overwrite;
            }
            // other proeprties
            f.StretchLeftRigth = checkBoxLeftRight.Checked;
            f.StretchTopBottom = checkBoxTopBottom.Checked;
        }

        /// <summary>
        /// Edits the clone, not the caller's field. Changes reach the caller only through a later
        /// Update.
        /// </summary>
        private void buttonCustom_Click(object sender, EventArgs e)
        {
            using (CustomGroupForm form = new CustomGroupForm())
            {
                form.Init(field);
                PropertyForm p = PropertyForm.GetParentPropertyForm(this);
                try
                {
                    // The parent property form is hidden while the modal dialog is open, and the
                    // finally shows it again even if the dialog throws.
                    p.Hide();
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        form.Update(field);
                        PropertyForm.GetParentPropertyForm(this).SetModified(true);
                    }
                }
                finally
                {
                    p.Show();
                }
            }
        }

        private void UpdateButtons()
        {
            checkBoxMergeCells.Enabled = radioGroup.Checked;
            comboBoxGroup.Enabled = radioGroup.Checked;
            // The custom button is enabled only when grouping is chosen and the selected group
            // type is Custom. A group combo with no selection would make the cast fail here.
            buttonCustom.Enabled = comboBoxGroup.Enabled ?
                GroupType.Custom == (GroupType)(comboBoxGroup.SelectedItem as EnumComboItem).Object :
                false;
            comboBoxAgg.Enabled = radioAgg.Checked;
            checkBoxNullToZero.Enabled = radioAgg.Checked;
        }

        /// <summary>
        /// Enables or disables the three direction radios together.
        /// </summary>
        private void EnabledExtensionRadio(bool enable)
        {
            this.radioLeftRight.Enabled = enable;
            this.radioToBottom.Enabled = enable;
            this.radioNoExt.Enabled = enable;
        }

        /// <summary>
        /// Re-entry guard shared by the two radio handlers. A handler sets it before changing a
        /// radio in the other group. The first nested CheckedChanged then returns at once and
        /// clears it, so it absorbs only one event.
        /// </summary>
        bool handleRadio = false;


        /// <summary>
        /// Keeps the groups consistent. Choosing no extension forces aggregation, and leaving no
        /// extension while aggregation is chosen forces grouping.
        /// </summary>
        private void ExtDir_CheckedChanged(object sender, EventArgs e)
        {
            if (handleRadio)
            {
                handleRadio = false;
                return;
            }
            handleRadio = true;
            if (this.radioNoExt.Checked)
            {
                this.radioAgg.Checked = true;
            }
            else if (this.radioAgg.Checked)
            {
                this.radioGroup.Checked = true;
            }
            UpdateButtons();
            PropertyForm.GetParentPropertyForm(this).SetModified(true);
        }

        /// <summary>
        /// Mirror of ExtDir_CheckedChanged. Aggregation forces no extension, and any other data
        /// config while no extension is set forces top-to-bottom.
        /// </summary>
        private void DataConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (handleRadio)
            {
                handleRadio = false;
                return;
            }
            handleRadio = true;
            if (this.radioAgg.Checked)
            {
                this.radioNoExt.Checked = true;
                // Selects the first aggregation item when none is selected, so Update can read
                // SelectedItem without it being null.
                if (comboBoxAgg.SelectedIndex < 0)
                {
                    comboBoxAgg.SelectedIndex = 0;
                }
            }
            else if (this.radioNoExt.Checked)
            {
                this.radioToBottom.Checked = true;
            }
            UpdateButtons();
            PropertyForm.GetParentPropertyForm(this).SetModified(true);
        }

        /// <summary>
        /// Shared by the merge-cells, null-to-zero, stretch and insert/overwrite controls. It only
        /// flags the parent form as modified.
        /// </summary>
        private void Other_CheckedChanged(object sender, EventArgs e)
        {
            PropertyForm.GetParentPropertyForm(this).SetModified(true);
        }

        private void comboBoxAgg_SelectedIndexChanged(object sender, EventArgs e)
        {
            PropertyForm.GetParentPropertyForm(this).SetModified(true);
        }

        private void comboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
            PropertyForm.GetParentPropertyForm(this).SetModified(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clone set by Bind. The custom-group dialog edits it, and Update reads its group items
        /// and group property.
        /// </summary>
        public DatasetField field;

        /// <summary>
        /// Builds the layout from resources and wires the events. The three data-config radios go
        /// to DataConfig_CheckedChanged, the three direction radios to ExtDir_CheckedChanged, and
        /// the check boxes and mode radios to Other_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtensionControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxMergeCells = new System.Windows.Forms.CheckBox();
            this.checkBoxNullToZero = new System.Windows.Forms.CheckBox();
            this.comboBoxGroup = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.comboBoxAgg = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.radioAgg = new System.Windows.Forms.RadioButton();
            this.buttonCustom = new System.Windows.Forms.Button();
            this.radioList = new System.Windows.Forms.RadioButton();
            this.radioGroup = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioNoExt = new System.Windows.Forms.RadioButton();
            this.radioLeftRight = new System.Windows.Forms.RadioButton();
            this.radioToBottom = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioOverwrite = new System.Windows.Forms.RadioButton();
            this.radioInsert = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxTopBottom = new System.Windows.Forms.CheckBox();
            this.checkBoxLeftRight = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkBoxMergeCells);
            this.groupBox1.Controls.Add(this.checkBoxNullToZero);
            this.groupBox1.Controls.Add(this.comboBoxGroup);
            this.groupBox1.Controls.Add(this.comboBoxAgg);
            this.groupBox1.Controls.Add(this.radioAgg);
            this.groupBox1.Controls.Add(this.buttonCustom);
            this.groupBox1.Controls.Add(this.radioList);
            this.groupBox1.Controls.Add(this.radioGroup);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxMergeCells
            // 
            resources.ApplyResources(this.checkBoxMergeCells, "checkBoxMergeCells");
            this.checkBoxMergeCells.Checked = true;
            this.checkBoxMergeCells.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMergeCells.Name = "checkBoxMergeCells";
            this.checkBoxMergeCells.UseVisualStyleBackColor = true;
            this.checkBoxMergeCells.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // checkBoxNullToZero
            // 
            resources.ApplyResources(this.checkBoxNullToZero, "checkBoxNullToZero");
            this.checkBoxNullToZero.Name = "checkBoxNullToZero";
            this.checkBoxNullToZero.UseVisualStyleBackColor = true;
            this.checkBoxNullToZero.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // comboBoxGroup
            // 
            resources.ApplyResources(this.comboBoxGroup, "comboBoxGroup");
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.FormattingEnabled = true;
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
            // 
            // comboBoxAgg
            // 
            resources.ApplyResources(this.comboBoxAgg, "comboBoxAgg");
            this.comboBoxAgg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAgg.FormattingEnabled = true;
            this.comboBoxAgg.Name = "comboBoxAgg";
            this.comboBoxAgg.SelectedIndexChanged += new System.EventHandler(this.comboBoxAgg_SelectedIndexChanged);
            // 
            // radioAgg
            // 
            resources.ApplyResources(this.radioAgg, "radioAgg");
            this.radioAgg.Name = "radioAgg";
            this.radioAgg.TabStop = true;
            this.radioAgg.UseVisualStyleBackColor = true;
            this.radioAgg.CheckedChanged += new System.EventHandler(this.DataConfig_CheckedChanged);
            // 
            // buttonCustom
            // 
            resources.ApplyResources(this.buttonCustom, "buttonCustom");
            this.buttonCustom.Name = "buttonCustom";
            this.buttonCustom.UseVisualStyleBackColor = true;
            this.buttonCustom.Click += new System.EventHandler(this.buttonCustom_Click);
            // 
            // radioList
            // 
            resources.ApplyResources(this.radioList, "radioList");
            this.radioList.Name = "radioList";
            this.radioList.TabStop = true;
            this.radioList.UseVisualStyleBackColor = true;
            this.radioList.CheckedChanged += new System.EventHandler(this.DataConfig_CheckedChanged);
            // 
            // radioGroup
            // 
            resources.ApplyResources(this.radioGroup, "radioGroup");
            this.radioGroup.Name = "radioGroup";
            this.radioGroup.TabStop = true;
            this.radioGroup.UseVisualStyleBackColor = true;
            this.radioGroup.CheckedChanged += new System.EventHandler(this.DataConfig_CheckedChanged);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.radioNoExt);
            this.groupBox3.Controls.Add(this.radioLeftRight);
            this.groupBox3.Controls.Add(this.radioToBottom);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // radioNoExt
            // 
            resources.ApplyResources(this.radioNoExt, "radioNoExt");
            this.radioNoExt.Name = "radioNoExt";
            this.radioNoExt.TabStop = true;
            this.radioNoExt.UseVisualStyleBackColor = true;
            this.radioNoExt.CheckedChanged += new System.EventHandler(this.ExtDir_CheckedChanged);
            // 
            // radioLeftRight
            // 
            resources.ApplyResources(this.radioLeftRight, "radioLeftRight");
            this.radioLeftRight.Name = "radioLeftRight";
            this.radioLeftRight.TabStop = true;
            this.radioLeftRight.UseVisualStyleBackColor = true;
            this.radioLeftRight.CheckedChanged += new System.EventHandler(this.ExtDir_CheckedChanged);
            // 
            // radioToBottom
            // 
            resources.ApplyResources(this.radioToBottom, "radioToBottom");
            this.radioToBottom.Name = "radioToBottom";
            this.radioToBottom.TabStop = true;
            this.radioToBottom.UseVisualStyleBackColor = true;
            this.radioToBottom.CheckedChanged += new System.EventHandler(this.ExtDir_CheckedChanged);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.radioOverwrite);
            this.groupBox4.Controls.Add(this.radioInsert);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // radioOverwrite
            // 
            resources.ApplyResources(this.radioOverwrite, "radioOverwrite");
            this.radioOverwrite.Name = "radioOverwrite";
            this.radioOverwrite.TabStop = true;
            this.radioOverwrite.UseVisualStyleBackColor = true;
            this.radioOverwrite.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // radioInsert
            // 
            resources.ApplyResources(this.radioInsert, "radioInsert");
            this.radioInsert.Name = "radioInsert";
            this.radioInsert.TabStop = true;
            this.radioInsert.UseVisualStyleBackColor = true;
            this.radioInsert.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBoxTopBottom);
            this.groupBox2.Controls.Add(this.checkBoxLeftRight);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxTopBottom
            // 
            resources.ApplyResources(this.checkBoxTopBottom, "checkBoxTopBottom");
            this.checkBoxTopBottom.Name = "checkBoxTopBottom";
            this.checkBoxTopBottom.UseVisualStyleBackColor = true;
            this.checkBoxTopBottom.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // checkBoxLeftRight
            // 
            resources.ApplyResources(this.checkBoxLeftRight, "checkBoxLeftRight");
            this.checkBoxLeftRight.Name = "checkBoxLeftRight";
            this.checkBoxLeftRight.UseVisualStyleBackColor = true;
            this.checkBoxLeftRight.CheckedChanged += new System.EventHandler(this.Other_CheckedChanged);
            // 
            // ExtensionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "ExtensionControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        ///  必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioAgg;
        private System.Windows.Forms.Button buttonCustom;
        private System.Windows.Forms.RadioButton radioList;
        private System.Windows.Forms.RadioButton radioGroup;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioNoExt;
        private System.Windows.Forms.RadioButton radioLeftRight;
        private System.Windows.Forms.RadioButton radioToBottom;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton radioOverwrite;
        private System.Windows.Forms.RadioButton radioInsert;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.CheckBox checkBoxTopBottom;
        public System.Windows.Forms.CheckBox checkBoxLeftRight;
        private System.Windows.Forms.CheckBox checkBoxNullToZero;
        /// <summary>
        /// Holds EnumComboItem entries whose Object is an AggregationType value; Bind may append
        /// one extra entry for a stored type not otherwise offered.
        /// </summary>
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxAgg;
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxGroup;
        /// <summary>
        /// 是否合并单元格
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxMergeCells;
    }
}
