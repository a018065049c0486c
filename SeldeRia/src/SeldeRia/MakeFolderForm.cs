/*
 * Dialog that collects a folder's name, alias and description and, when isServiceNode is true,
 * either creates the folder under ParentNode or updates the alias and description of EditingNode
 * through CatalogService. EditingNode decides the mode: when it is set, Load fills the fields from
 * it and Shown focuses the alias. The caller sets ParentNode or EditingNode, and CatalogService,
 * before ShowDialog, and reads FolderElement after an OK result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WordAddInBase.Tree;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using WordAddInBase.Util;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;

namespace SeldeRia
{
    public partial class MakeFolderForm : FormBase
    {
        public MakeFolderForm(bool isServiceNode = true)
        {
            InitializeComponent();
            this.isServiceNode = isServiceNode;
        }
        private bool isServiceNode = true;

        public AsyncTreeNode ParentNode { get; set; }
        public AsyncTreeNode EditingNode { get; set; }
        public CatalogService CatalogService { get; set; }

        public String FolderName
        {
            get
            {
                // Name and alias are trimmed and passed through StringUtil.RemoveSpecial on every
                // read, so validation and the service calls see the cleaned text, not the raw box
                // contents.
                return StringUtil.RemoveSpecial(textBoxName.Text.Trim());
            }
            set
            {
                textBoxName.Text = value;
            }
        }

        public String FolderAlias
        {
            get
            {
                return StringUtil.RemoveSpecial(textBoxAlias.Text.Trim());
            }
            set
            {
                textBoxAlias.Text = value;
            }
        }

        public String FolderDescription
        {
            get
            {
                return textBoxDescription.Text;
            }
        }

        /// <summary>
        /// Applied only in Load when editing, so setDisableTextBoxName must be called before the
        /// form loads; by default the name is read-only in edit mode.
        /// </summary>
        private bool disableTextBoxName = true;
        /** 设置文件夹名称输入框是否可编辑.true:不可编辑 */
        public void setDisableTextBoxName(bool value)
        {
            this.disableTextBoxName = value;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FolderName))
            {
                MessageBox.Show(SeldaRa.MakeFolderForm_Name_Empty);
                return ;
            }
            String invalidNameString = StringUtil.GetInvalidNameString(FolderName);
            String invalidAliasString = StringUtil.GetInvalidNameString(FolderAlias);
            // On invalid characters the dialog never closes: answering Yes rewrites both boxes
            // with the replaced text, and the user must press OK again.
            if (invalidNameString != "" || invalidAliasString != "")
            {
                // The message names both fields using their label texts with ASCII and full-width
                // colons stripped.
                if (MessageBox.Show(String.Format(SeldaRa.FileNameNotContainAndConvert, label1.Text.Replace(":","").Replace("：","")+"/"+label2.Text.Replace(":","").Replace("：",""), invalidNameString + invalidAliasString), StringResource.SystemTip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    FolderName = StringUtil.ReplaceInvalidNameString(FolderName);
                    FolderAlias = StringUtil.ReplaceInvalidNameString(FolderAlias);
                }
                return ;
            }

            // With isServiceNode false nothing is sent to the service and the dialog simply closes
            // with OK.
            if (isServiceNode)
            {
                if (EditingNode == null)
                {
                    //判断名称是否重复
                    ICatalogElement[] elements = CatalogService.getChildElements(ParentNode.NodeId);
                    // Creation is refused when any existing child of the parent has the same name;
                    // the alias is not checked.
                    foreach (var ele in elements)
                    {
                        if (ele.name == FolderName && EditingNode == null)
                        {
                            MessageBox.Show(SeldaRa.MakeFolderForm_ReportIsExist,StringResource.SystemTip);
                            return;
                        }
                    }
                    // FolderElement is set only on this creation path; in edit mode it stays null.
                    FolderElement = CatalogService.createFolder(ParentNode.NodeId, FolderName, FolderAlias, FolderDescription);
                }
                else
                {
                    // Editing sends only alias and description, so a changed name is never saved.
                    JObject folderNodeModified = new JObject();
                    folderNodeModified["alias"] = FolderAlias;
                    folderNodeModified["desc"] = FolderDescription;
                    CatalogService.updateCatalogNode(EditingNode.NodeId, folderNodeModified.ToString());
                }
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 创建的文件夹
        /// </summary>
        public ICatalogElement FolderElement { get; protected set; }
		
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void MakeFolderForm_Load(object sender, EventArgs e)
        {
            if(EditingNode != null)
            {
                this.textBoxName.Text = EditingNode.NodeName;
                this.textBoxName.ReadOnly = disableTextBoxName;
                this.textBoxAlias.Text = EditingNode.NodeAlias;
                this.textBoxDescription.Text = EditingNode.NodeDesc;
            }
        }

        private void MakeFolderForm_Shown(object sender, EventArgs e)
        {
            if(EditingNode != null)
            {
                this.textBoxAlias.Focus();
                this.textBoxAlias.SelectAll();
            }
        }
    }
}
