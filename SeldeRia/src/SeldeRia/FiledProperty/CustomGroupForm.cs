/*
 * Dialog that edits a dataset field's custom groups, each a display name plus a root condition
 * group, and how values outside every group are handled. Init loads the groups and the "other"
 * settings from the field, and the list box selection decides which group's conditions the
 * condition control shows. The OK handler stores the last edited conditions and rejects groups
 * with no conditions. Update then writes the list and settings back into the field's DataConfig,
 * so Init runs before the dialog is shown and Update after an OK result. Duplicate pulls groups
 * from a cell range the user picks, through a separate copy dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Talsarix.WebClient.Util;

namespace SeldeRia.FiledProperty
{
    public class CustomGroupForm : FormBase
    {
        public CustomGroupForm()
        {

            InitializeComponent();
            // Any exception while assigning the icons is ignored, so the form still opens and the
            // remaining buttons keep their designer images.
            try
            {
                toolStripButtonNew.Image = SeldeRia.Resource.RibbonUI.AddRule;
                toolStripButtonDuplicate.Image = SeldeRia.Resource.RibbonUI.CopyRule;
                toolStripButtonDelete.Image = SeldeRia.Resource.RibbonUI.DeleteRule;
                toolStripButtonMoveUp.Image = SeldeRia.Resource.RibbonUI.RuleMoveUp;
                toolStripButtonMoveDown.Image = SeldeRia.Resource.RibbonUI.RuleMoveDown;
            }
            catch (Exception) { }
        }
       
        private void toolStripButton_Click(object sender, EventArgs e)
        {
            if (sender == toolStripButtonNew)
            {
                // The default name takes the item count plus one; with 2 groups the format
                // receives 3.
                string name = String.Format(SeldaRa.CustomGroupForm_toolStripButton_Click_DisplayValue, listBox1.Items.Count + 1);
                listBox1.Items.Add(new GroupListItem(new GroupItem()
                {
                    DisplayValue = name,
                    RootGroup = new ConditionGroup()
                }));
                // Selecting the new item raises SelectedIndexChanged, which saves the previous
                // group's conditions and loads the new empty group into the condition control.
                listBox1.SetSelected(listBox1.Items.Count - 1, true);
            }
            else if (sender == toolStripButtonDuplicate)
            {
                // A worker thread hides this form after a short delay while the cell selection box
                // opens; finally shows it again whether the user picks a range, cancels, or the
                // copy dialog throws.
                new Thread(new ThreadStart(HideLazy)).Start();
                try
                {                 
                	NetOffice.ExcelApi.Range range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, "");
                    if(range==null){return;}
                    CustomGroupCopyForm form = new CustomGroupCopyForm(range);
                    // CopyGroup runs when the copy dialog raises CopyEvent and appends the copies
                    // to this list.
                    form.CopyEvent += CopyGroup;
                    form.ShowDialog();
                }
                finally
                {
                    Show();
                }
            }
            else if (sender == toolStripButtonDelete)
            {
                // Does nothing when the list is empty or nothing is selected.
                if (listBox1.Items.Count > 0 && listBox1.SelectedIndex >= 0)
                {
                    listBox1.Items.RemoveAt(listBox1.SelectedIndex);
                }
            }
            else if (sender == toolStripButtonMoveUp)
            {
                int index = listBox1.SelectedIndex;
                if (index > 0)
                {
                    GroupListItem select = listBox1.SelectedItem as GroupListItem;
                    // The item is removed and reinserted one place earlier; setting SelectedIndex
                    // afterwards raises SelectedIndexChanged, which refreshes the move buttons.
                    listBox1.Items.RemoveAt(index);
                    listBox1.Items.Insert(index-1, select);
                    listBox1.SelectedIndex = index-1;
                }
            }
            else if (sender == toolStripButtonMoveDown)
            {
                int index = listBox1.SelectedIndex;
                // Example: with 4 items, index 3 is last and cannot move down, while index 2 moves
                // to 3.
                if (index >= 0 && index < listBox1.Items.Count - 1)
                {
                    GroupListItem select = listBox1.SelectedItem as GroupListItem;
                    listBox1.Items.RemoveAt(index);
                    listBox1.Items.Insert(index+1, select);
                    listBox1.SelectedIndex = index+1;
                }
            }
        }

        /// <summary>
        /// copy group
        /// </summary>
        private void CopyGroup(List<GroupListItem> groupListItems, GroupProperty groupProperty)
        {
            //parse sequence for copy name
            foreach (GroupListItem item in groupListItems)
            {
                // Clone wraps GroupItem.Clone in a new list item, so the copy is a distinct list
                // entry.
                GroupListItem newGroupItem = (GroupListItem)item.Clone();
                string name = newGroupItem.GroupItem.DisplayValue;
                // GetSequence gives 0 when no entry has exactly this name, so the name is kept;
                // otherwise a space, the Copy text and the number are appended. Example: copying
                // "A" while "A" is listed gives 1, so the copy is named "A", a space, Copy and
                // "1".
                int sequence = GetSequence(name);
                string formatCopy = sequence == 0 ? "" : String.Format(" {0}{1}", SeldaRa.Copy, sequence.ToString());
                newGroupItem.GroupItem.DisplayValue = String.Format("{0}{1}", name, formatCopy);
                foreach (ConditionItem condtion in newGroupItem.GroupItem.RootGroup.ConditionItems)
                {
                    // Each condition in the copied group gets a clone of this form's field,
                    // binding the copied conditions to the field being edited.
                    condtion.Filed = (ResObject)field.Field.Clone();
                }
                listBox1.Items.Add(newGroupItem);
            }
            //set last index
            if (groupListItems.Count > 0)
            {
                // Selecting the last copy raises SelectedIndexChanged, which loads it into the
                // condition control.
                listBox1.SetSelected(listBox1.Items.Count - 1, true);
            }
            //init other
            if (groupProperty != null)
            {
                // The other-handling choice from the copied settings replaces the current radio
                // selection.
                InitOther(groupProperty);
            }
           
        }

        /// <summary>
        /// Runs on the worker thread started by Duplicate; after 200 ms it marshals Hide to the UI
        /// thread through Invoke, since the form's controls belong to that thread.
        /// </summary>
        internal  void HideLazy()
        {
            Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                Action hide = Hide;
                this.Invoke(hide);
            }
            else
                this.Hide();
        }


        /// <summary>
        /// get next copy sequence for name. returns 0 when name is not in the list.
        /// </summary>
        private int GetSequence(string name)
        {
            // Example: if the list holds "A" and "A", a space, SeldaRa.Copy and "2", the
            // regex matches both, the highest suffix is 2 and this returns 3. With only "A" it
            // returns 1. With no entry exactly equal to name it returns 0.
            int sequence = -1;
            bool found = false;
            foreach (GroupListItem item in listBox1.Items)
            {
                string formats = item.ToString();
                // Name and Copy text are escaped so their characters match literally; the pattern
                // accepts the bare name, or the name followed by whitespace, the Copy text and
                // digits.
                string formatstring = string.Format("^{0}(\\s{1}(?<sequence>\\d+))?$", Regex.Escape(name ?? string.Empty), Regex.Escape(SeldaRa.Copy ?? string.Empty));
                Match match = Regex.Match(formats, formatstring);
                if (match.Success)
                {
                    int s = 0;
                    Group ss = match.Groups["sequence"];
                    if (ss.Success)
                    {
                        s = Convert.ToInt32(ss.ToString());
                    }
                    sequence = s > sequence ? s : sequence;
                }
                // found is set only by an entry equal to the bare name; matching copies alone do
                // not count, so sequence falls back to -1 and the result is 0.
                if (name == formats)
                {
                    found = true;
                }
            }
            if (!found)
            {
                sequence = -1;
            }
            return sequence + 1;
        }

        public void Init(DatasetField f)
        {
            // The field is kept for SetFormText, the condition control and CopyGroup, so Init must
            // run before any of them.
            field = f;
            //init data
            if (f.DataConfig.GroupItems != null && f.DataConfig.GroupItems.Count > 0)
            {
                foreach (GroupItem item in f.DataConfig.GroupItems)
                {
                    listBox1.Items.Add(new GroupListItem(item));
                }
            }
            //方便输入
            if (listBox1.Items.Count > 0)
            {
                listBox1.SetSelected(0, true);
                // The first group's conditions are shown; with no groups, an empty ConditionGroup
                // is passed so the control still knows the field.
                normalCondtionControl1.SetField(f, (listBox1.Items[0] as GroupListItem).GroupItem.RootGroup);
            }
            else
            {

                normalCondtionControl1.SetField(field, new ConditionGroup());
            }
            InitOther(f.DataConfig.GroupProperty);
            // GroupProperty is read here and by InitOther, so it must not be null.
            checkBoxForceGroup.Checked = f.DataConfig.GroupProperty.ForceGroup;

            SetFormText();
        }

        private void InitOther(GroupProperty groupProperty)
        {
            // Only GROUP fills in the merge name; a value not listed leaves the designer default,
            // the keep option.
            switch (groupProperty.Other)
            {
                case GroupItemOther.DISCARD:
                    radioButtonDicardOther.Checked = true;
                    break;
                case GroupItemOther.GROUP:
                    radioButtonMerge.Checked = true;
                    textBoxName.Text = groupProperty.OtherName;
                    break;
                case GroupItemOther.KEEP:
                    radioButtonReserveGroup.Checked = true;
                    break;
            }
        }

        private void SetFormText()
        {
            // Turns the column number into a letter: 'A' is byte 65, so Column 3 gives 67, the
            // letter C, and Row 5 gives a title ending in "C5:" and the alias.
            int ascii = Encoding.ASCII.GetBytes("A")[0] + field.Column - 1;
            String columnASCII = Encoding.ASCII.GetString(new byte[] { (byte)ascii });
            this.Text = string.Format("{0} - {1}{2}:{3}", this.Text, columnASCII, field.Row.ToString(), field.Field.Alias);
        }

        /// <summary>
        /// The merge name is stored only when merge is selected. The group list is cleared and
        /// refilled in list order, so reordering and deletions take effect. The condition control
        /// is not read here; its edits reach the list through selection changes and button1_Click.
        /// </summary>
        public void Update(DatasetField f)
        {
            //update other
            if (radioButtonDicardOther.Checked)
            {
                f.DataConfig.GroupProperty.Other = GroupItemOther.DISCARD;
            }
            else if (radioButtonMerge.Checked)
            {
                f.DataConfig.GroupProperty.Other = GroupItemOther.GROUP;
                f.DataConfig.GroupProperty.OtherName = textBoxName.Text;
            }
            else if (radioButtonReserveGroup.Checked)
            {
                f.DataConfig.GroupProperty.Other = GroupItemOther.KEEP;
            }
            f.DataConfig.GroupProperty.ForceGroup = checkBoxForceGroup.Checked;
            //update data
            f.DataConfig.GroupItems.Clear();
            foreach (GroupListItem item in listBox1.Items)
            {
                f.DataConfig.GroupItems.Add(item.GroupItem);
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            //when delete all
            if (listBox1.SelectedIndex == -1)
            {
                // Happens when a deletion or clearing leaves nothing selected; selItem is left
                // unchanged.
                return;
            }
            GroupListItem item = listBox1.SelectedItem as GroupListItem;
            setEnabled(item != null);
            if (item == null)
            {
                return;
            }
            textBoxDisplay.Text = item.GroupItem.DisplayValue;
            //update selected group
            if (selItem != null)
            {
                // Saves the condition control's edits into the group that was shown before
                // switching, or they would be lost when the control is loaded with the new group.
                selItem.GroupItem.RootGroup = normalCondtionControl1.GetGroup();
            }
            //set selected condtionGroup to condtion grid
            normalCondtionControl1.SetField(this.field, item.GroupItem.RootGroup);
            //set button enable
            toolStripButtonMoveUp.Enabled = listBox1.SelectedIndex == 0 ? false : true;
            // The first item disables move up and the last disables move down; a single item
            // disables both.
            toolStripButtonMoveDown.Enabled =  listBox1.SelectedIndex == listBox1.Items.Count-1 ? false : true;
            // selItem tracks which group the condition control is currently editing.
            selItem = item;
        }

        private void setEnabled(bool Enabled)
        {
            this.normalCondtionControl1.Enabled = Enabled;
            this.textBoxDisplay.Enabled = Enabled;
            if (!Enabled)
            {
                // Clearing the text raises TextChanged, but with no group selected that handler
                // returns at once.
                textBoxDisplay.Text = string.Empty;
            }
        }

        private void textBoxDisplay_TextChanged(object sender, EventArgs e)
        {
            GroupListItem item = listBox1.SelectedItem as GroupListItem;
            if (item == null) return;
            item.GroupItem.DisplayValue = textBoxDisplay.Text;
            // Redraws just this entry so the list shows the new name while the user types.
            listBox1.RefreshItem(listBox1.SelectedIndex);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //update selected group
            if (selItem != null)
            {
                // Stores the open group's conditions first, so the check below sees the latest
                // edits.
                selItem.GroupItem.RootGroup = normalCondtionControl1.GetGroup();
            }

            foreach (GroupListItem item in listBox1.Items)
            {
                // A group with no conditions stops OK with a message naming it and leaves the
                // dialog open.
                if (item.GroupItem.RootGroup.ConditionItems.Count == 0)
                {
                    MessageBox.Show(item.GroupItem.DisplayValue + " " + SeldaRa.PropertyForm_Invalid);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomGroupForm));
            this.splitContainer1 = new SplitContainer();
            this.listBox1 = new MyListBox();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonNew = new ToolStripButton();
            this.toolStripButtonDuplicate = new ToolStripButton();
            this.toolStripButtonDelete = new ToolStripButton();
            this.toolStripButtonMoveUp = new ToolStripButton();
            this.toolStripButtonMoveDown = new ToolStripButton();
            this.textBoxDisplay = new TextBox();
            this.label2 = new Label();
            this.normalCondtionControl1 = new NormalCondtionControl();
            this.checkBoxForceGroup = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.textBoxName = new TextBox();
            this.radioButtonReserveGroup = new RadioButton();
            this.radioButtonMerge = new RadioButton();
            this.radioButtonDicardOther = new RadioButton();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // splitContainer1
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // splitContainer1.Panel1
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.listBox1);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // splitContainer1.Panel2
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.textBoxDisplay);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.normalCondtionControl1);
            // listBox1
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            // toolStrip1
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonNew,
                this.toolStripButtonDuplicate,
                this.toolStripButtonDelete,
                this.toolStripButtonMoveUp,
                this.toolStripButtonMoveDown});
            this.toolStrip1.Name = "toolStrip1";
            // toolStripButtonNew
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new EventHandler(this.toolStripButton_Click);
            // toolStripButtonDuplicate
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Click += new EventHandler(this.toolStripButton_Click);
            // toolStripButtonDelete
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButton_Click);
            // toolStripButtonMoveUp
            resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
            this.toolStripButtonMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Click += new EventHandler(this.toolStripButton_Click);
            // toolStripButtonMoveDown
            resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
            this.toolStripButtonMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Click += new EventHandler(this.toolStripButton_Click);
            // textBoxDisplay
            resources.ApplyResources(this.textBoxDisplay, "textBoxDisplay");
            this.textBoxDisplay.Name = "textBoxDisplay";
            this.textBoxDisplay.Enabled = false;
            this.textBoxDisplay.TextChanged += new EventHandler(this.textBoxDisplay_TextChanged);
            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // normalCondtionControl1
            resources.ApplyResources(this.normalCondtionControl1, "normalCondtionControl1");
            this.normalCondtionControl1.Name = "normalCondtionControl1";
            this.normalCondtionControl1.Enabled = false;
            // checkBoxForceGroup
            resources.ApplyResources(this.checkBoxForceGroup, "checkBoxForceGroup");
            this.checkBoxForceGroup.Name = "checkBoxForceGroup";
            this.checkBoxForceGroup.UseVisualStyleBackColor = true;
            // buttonOK
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.button1_Click);
            // buttonCancel
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.button2_Click);
            // groupBox1
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBoxName);
            this.groupBox1.Controls.Add(this.radioButtonReserveGroup);
            this.groupBox1.Controls.Add(this.radioButtonMerge);
            this.groupBox1.Controls.Add(this.radioButtonDicardOther);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // textBoxName
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // radioButtonReserveGroup
            resources.ApplyResources(this.radioButtonReserveGroup, "radioButtonReserveGroup");
            this.radioButtonReserveGroup.Checked = true;
            this.radioButtonReserveGroup.Name = "radioButtonReserveGroup";
            this.radioButtonReserveGroup.TabStop = true;
            this.radioButtonReserveGroup.UseVisualStyleBackColor = true;
            // radioButtonMerge
            resources.ApplyResources(this.radioButtonMerge, "radioButtonMerge");
            this.radioButtonMerge.Name = "radioButtonMerge";
            this.radioButtonMerge.TabStop = true;
            this.radioButtonMerge.UseVisualStyleBackColor = true;
            // radioButtonDicardOther
            resources.ApplyResources(this.radioButtonDicardOther, "radioButtonDicardOther");
            this.radioButtonDicardOther.Name = "radioButtonDicardOther";
            this.radioButtonDicardOther.TabStop = true;
            this.radioButtonDicardOther.UseVisualStyleBackColor = true;
            // CustomGroupForm
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxForceGroup);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomGroupForm";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public GroupListItem selItem;

        private DatasetField field;

        private IContainer components;
        private CheckBox checkBoxForceGroup;
        private Button buttonOK;
        private SplitContainer splitContainer1;
        private Button buttonCancel;
        private MyListBox listBox1;
        private ToolStrip toolStrip1;
        private NormalCondtionControl normalCondtionControl1;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox textBoxName;
        private RadioButton radioButtonReserveGroup;
        private RadioButton radioButtonMerge;
        private RadioButton radioButtonDicardOther;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonMoveUp;
        private ToolStripButton toolStripButtonMoveDown;
        private TextBox textBoxDisplay;
        private Label label2;
        private ToolStripButton toolStripButtonDuplicate;

        /// <summary>
        /// Wraps a GroupItem for the list box; ToString gives the text shown and the text
        /// GetSequence matches against.
        /// </summary>
        public class GroupListItem:ICloneable
        {
            public GroupItem GroupItem { get; protected set; }

            public GroupListItem(GroupItem item)
            {
                GroupItem = item;
            }

            public override string ToString()
            {
                return GroupItem.DisplayValue;
            }

            public object Clone()
            {
                return new GroupListItem((GroupItem)GroupItem.Clone());
            }
        }
    }
    /// <summary>
    /// for refreshitem
    /// </summary>
    public class MyListBox : ListBox
    {
        /// <summary>
        /// Makes ListBox's protected RefreshItem callable from the form, so one renamed entry can
        /// be redrawn.
        /// </summary>
        public void RefreshItem(int index)
        {
            base.RefreshItem(index);
        }

        public void RefreshItems()
        {
            base.RefreshItems();
        }
    }
}
