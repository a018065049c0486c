/*
 * A modal save dialog where the user picks a target folder in the embedded resource selector and
 * enters a name and description for the document. The OK button has two modes, chosen by its
 * caption: in Open mode it opens the selected folder, and in Save mode it runs the OnSave checks.
 * Selecting a list item sets the caption, and focusing either text box or double-clicking a folder
 * resets it to Save. When the checks pass, OnSave stores the folder, name, description and any
 * same-named element in public fields, then sets DialogResult to OK so the caller can read them.
 */
using Talsarix.WebClient.Util;
using SeldeRia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using Talsarix.WebClient;
using WordAddInBase.Tree;
using WordAddInBase.Util;

namespace WordAddInBase.DocEdit
{
    public class SaveDocDialog : FormBase
    {
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Set by OnSave only after the checks pass, so callers should read it only after the
        /// dialog returns OK.
        /// </summary>
        public AsyncTreeNode selectNode;
        public String resName;
        public String resDesc;
        public bool overwirte = false;
        /// <summary>
        /// The element in the current folder whose name equals resName, or null; when non-null, OK
        /// was reached through the overwrite prompt.
        /// </summary>
        public ICatalogElement overwriteNode;

        public SaveDocDialog(AddinWebConnect addInStatusBase)
        {
            InitializeComponent();

            this.buttonOK.Text = SeldaRa.Save;
            // The selector must be initialised with the connection before its list views are wired
            // and its first element chosen below.
            this.resourceSelectControl1.Init(addInStatusBase);

            this.resourceSelectControl1.ResListView.ItemSelectionChanged += ResListView_ItemSelectionChanged;
            this.resourceSelectControl1.ResListView2.ItemSelectionChanged += ResListView_ItemSelectionChanged;
            this.resourceSelectControl1.ChooseFirstElement();
            resourceSelectControl1.FolderDoubleClick += resourceSelectControl1_FolderDoubleClick;

            // While the search box has focus, AcceptButton is cleared so pressing Enter there does
            // not trigger the OK button; leaving the box restores it.
            this.resourceSelectControl1.textBoxSearch.Enter += (o, e) =>
            {
                AcceptButton = null;
            };
            this.resourceSelectControl1.textBoxSearch.Leave += (o, e) =>
            {
                AcceptButton = buttonOK;
            };
        }

        /// <summary>
        /// 资源双击事件
        /// </summary>
        void resourceSelectControl1_ResItemDoubleClick(object sender, ICatalogElement ele)
        {
            OnSave();
        }

        void resourceSelectControl1_FolderDoubleClick(object sender, ICatalogElement ele)
        {
            this.buttonOK.Text = SeldaRa.Save;
        }



        private void ResListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The catalog element travels in the item's Tag; a non-folder copies its alias and
            // description into the text boxes for reuse.
            ICatalogElement ele = e.Item.Tag as ICatalogElement;
            if (!this.resourceSelectControl1.IsDir(ele))
            {
                this.textBoxName.Text = ele.alias;
                this.textBoxDesc.Text = ele.desc;
                this.buttonOK.Text = SeldaRa.Save;
            }
            else
            {
                this.buttonOK.Text = SeldaRa.Open;
            }
        }

        private void buttonOKClick(object sender, EventArgs e)
        {
            // The caption is the mode flag, so Open opens the folder and switches back to Save
            // without saving.
            if (this.buttonOK.Text == SeldaRa.Open)
            {
                resourceSelectControl1.OpenFolder();
                this.buttonOK.Text = SeldaRa.Save;
                return;
            }
            OnSave();
        }

        private void OnSave()
        {
            // Special characters are stripped before trimming is checked, so a name of only such
            // characters ends up empty and is rejected.
            string sName = StringUtil.RemoveSpecial(this.textBoxName.Text.Trim());
            if (sName.Length == 0)
            {
                MessageBox.Show(SeldaRa.SaveDocDialog_OnSave_NameErr, StringResource.SystemTip);
                return; //错误的资源名称
            }

            string invalidName = StringUtil.GetInvalidNameString(sName);
            if (invalidName != "")
            {
                // The colon, ASCII or full-width, is removed from the label text so the message
                // can quote the field name; answering Yes only rewrites the box, and the user must
                // press Save again.
                if (MessageBox.Show(string.Format(SeldaRa.FileNameNotContainAndConvert, this.fileNameLabel.Text.Replace(":", "").Replace("：", ""), invalidName), StringResource.SystemTip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    sName = sName.ReplaceInvalidNameString();    //字符串的替换
                    this.textBoxName.Text = sName;
                }
                return;
            }

            // A same-named element that is not a report blocks the save outright, while a
            // same-named report falls through to the overwrite prompt below.
            foreach (ICatalogElement e in this.resourceSelectControl1.currentList)
            {
                if (e.name == sName && e.type != CatalogElementType.REPORT.ToString())
                {
                    MessageBox.Show(SeldaRa.SaveDocDialog_OnSave_HasSameName, StringResource.SystemTip);
                    return;
                }
            }

            // A folder must be selected in the control; the dialog's own selectNode is copied from
            // it just after.
            if (this.resourceSelectControl1.selectNode == null)
            {
                MessageBox.Show(SeldaRa.SaveDocDialog_OnSave_MustSelectDir, StringResource.SystemTip);
                return;
            }

            this.selectNode = this.resourceSelectControl1.selectNode;
            this.resName = sName;
            this.resDesc = this.textBoxDesc.Text.Trim();

            overwriteNode = this.resourceSelectControl1.FindByName(this.resName);
            if (overwriteNode != null)
            {
                // Answering No leaves DialogResult unset, so the dialog stays open for another
                // name.
                if (MessageBox.Show(SeldaRa.SaveDocDialog_OnSave_TipOverwrite, StringResource.SystemTip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void buttonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        public AsyncTreeNode getSelectNode()
        {
            return selectNode;
        }

        private void doAfterSelect(object sender, TreeViewEventArgs e)
        {
            AsyncTreeNode node = (AsyncTreeNode)e.Node;
            // Only folder and user nodes take this branch, so the inner server check never matches
            // here.
            if (node.NodeType.Equals(CatalogElementType.FOLDER.ToString()) || node.NodeType.Equals(CatalogElementType.USER.ToString()))
            {
                this.selectNode = node;
                this.textBoxName.Enabled = false;
                if (node.NodeType.Equals(CatalogElementType.SERVER.ToString()))
                {
                    this.textBoxName.Enabled = false;
                }
            }
            else
            {
                this.textBoxName.Enabled = true;
            }
            selectNode = null;
        }
        private void SaveDocDialog_Load(object sender, EventArgs e)
        {

        }

        private void textBoxName_Enter(object sender, EventArgs e)
        {
            this.buttonOK.Text = SeldaRa.Save;
        }

        private void textBoxDesc_Enter(object sender, EventArgs e)
        {
            this.buttonOK.Text = SeldaRa.Save;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets the caller prefill or read the raw, untrimmed name text; resName holds the cleaned
        /// value.
        /// </summary>
        public string FileName
        {
            get { return this.textBoxName.Text; }
            set { this.textBoxName.Text = value; }
        }


        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveDocDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.resourceSelectControl1 = new SeldeRia.ResourceSelectControl();
            this.CLIENT_PC = new System.Windows.Forms.CheckBox();
            this.CLIENT_PAD = new System.Windows.Forms.CheckBox();
            this.CLIENT_MOBILE = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOKClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancelClick);
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Enter += new System.EventHandler(this.textBoxName_Enter);
            // 
            // fileNameLabel
            // 
            resources.ApplyResources(this.fileNameLabel, "fileNameLabel");
            this.fileNameLabel.Name = "fileNameLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxDesc
            // 
            resources.ApplyResources(this.textBoxDesc, "textBoxDesc");
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Enter += new System.EventHandler(this.textBoxDesc_Enter);
            // 
            // resourceSelectControl1
            // 
            resources.ApplyResources(this.resourceSelectControl1, "resourceSelectControl1");
            this.resourceSelectControl1.Name = "resourceSelectControl1";
            this.resourceSelectControl1.SaveMode = true;
            // 
            // CLIENT_PC
            // 
            resources.ApplyResources(this.CLIENT_PC, "CLIENT_PC");
            this.CLIENT_PC.Checked = true;
            this.CLIENT_PC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CLIENT_PC.Name = "CLIENT_PC";
            this.CLIENT_PC.UseVisualStyleBackColor = true;
            // 
            // CLIENT_PAD
            // 
            resources.ApplyResources(this.CLIENT_PAD, "CLIENT_PAD");
            this.CLIENT_PAD.Checked = true;
            this.CLIENT_PAD.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CLIENT_PAD.Name = "CLIENT_PAD";
            this.CLIENT_PAD.UseVisualStyleBackColor = true;
            // 
            // CLIENT_MOBILE
            // 
            resources.ApplyResources(this.CLIENT_MOBILE, "CLIENT_MOBILE");
            this.CLIENT_MOBILE.Checked = true;
            this.CLIENT_MOBILE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CLIENT_MOBILE.Name = "CLIENT_MOBILE";
            this.CLIENT_MOBILE.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SaveDocDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CLIENT_MOBILE);
            this.Controls.Add(this.CLIENT_PAD);
            this.Controls.Add(this.CLIENT_PC);
            this.Controls.Add(this.resourceSelectControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MinimizeBox = false;
            this.Name = "SaveDocDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SaveDocDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label fileNameLabel;
        private ResourceSelectControl resourceSelectControl1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxDesc;
        /// <summary>
        /// Public and checked by default, so the caller reads these client targets directly after
        /// the dialog closes.
        /// </summary>
        public System.Windows.Forms.CheckBox CLIENT_PC;
        public System.Windows.Forms.CheckBox CLIENT_PAD;
        public System.Windows.Forms.CheckBox CLIENT_MOBILE;
        private System.Windows.Forms.Label label2;
        #endregion
    }
}
