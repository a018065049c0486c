using System;

namespace SeldeRia.Tree
{
    partial class TreeNodePropertyForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeNodePropertyForm));
            this.labelID = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelAlias = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelDesc = new System.Windows.Forms.Label();
            this.labelCreator = new System.Windows.Forms.Label();
            this.labelCreateTime = new System.Windows.Forms.Label();
            this.labelShow = new System.Windows.Forms.Label();
            this.labelCustomImage = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxAlias = new System.Windows.Forms.TextBox();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.textBoxType = new System.Windows.Forms.TextBox();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.textBoxCreator = new System.Windows.Forms.TextBox();
            this.textBoxCreateTime = new System.Windows.Forms.TextBox();
            this.checkBoxPC = new System.Windows.Forms.CheckBox();
            this.checkBoxPad = new System.Windows.Forms.CheckBox();
            this.checkBoxPhone = new System.Windows.Forms.CheckBox();
            this.textBoxCustomImage = new System.Windows.Forms.TextBox();
            this.textBoxMobileImage = new System.Windows.Forms.TextBox();
            this.checkBoxLeaf = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoDetect = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // labelAlias
            // 
            resources.ApplyResources(this.labelAlias, "labelAlias");
            this.labelAlias.Name = "labelAlias";
            // 
            // labelPath
            // 
            resources.ApplyResources(this.labelPath, "labelPath");
            this.labelPath.Name = "labelPath";
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelDesc
            // 
            resources.ApplyResources(this.labelDesc, "labelDesc");
            this.labelDesc.Name = "labelDesc";
            // 
            // labelCreator
            // 
            resources.ApplyResources(this.labelCreator, "labelCreator");
            this.labelCreator.Name = "labelCreator";
            // 
            // labelCreateTime
            // 
            resources.ApplyResources(this.labelCreateTime, "labelCreateTime");
            this.labelCreateTime.Name = "labelCreateTime";
            // 
            // labelShow
            // 
            resources.ApplyResources(this.labelShow, "labelShow");
            this.labelShow.Name = "labelShow";
            // 
            // labelCustomImage
            // 
            resources.ApplyResources(this.labelCustomImage, "labelCustomImage");
            this.labelCustomImage.Name = "labelCustomImage";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxID
            // 
            resources.ApplyResources(this.textBoxID, "textBoxID");
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            // 
            // textBoxAlias
            // 
            resources.ApplyResources(this.textBoxAlias, "textBoxAlias");
            this.textBoxAlias.Name = "textBoxAlias";
            // 
            // textBoxPath
            // 
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            // 
            // textBoxType
            // 
            resources.ApplyResources(this.textBoxType, "textBoxType");
            this.textBoxType.Name = "textBoxType";
            this.textBoxType.ReadOnly = true;
            // 
            // textBoxDesc
            // 
            resources.ApplyResources(this.textBoxDesc, "textBoxDesc");
            this.textBoxDesc.Name = "textBoxDesc";
            // 
            // textBoxCreator
            // 
            resources.ApplyResources(this.textBoxCreator, "textBoxCreator");
            this.textBoxCreator.Name = "textBoxCreator";
            this.textBoxCreator.ReadOnly = true;
            // 
            // textBoxCreateTime
            // 
            resources.ApplyResources(this.textBoxCreateTime, "textBoxCreateTime");
            this.textBoxCreateTime.Name = "textBoxCreateTime";
            this.textBoxCreateTime.ReadOnly = true;
            // 
            // checkBoxPC
            // 
            resources.ApplyResources(this.checkBoxPC, "checkBoxPC");
            this.checkBoxPC.Checked = true;
            this.checkBoxPC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPC.Name = "checkBoxPC";
            this.checkBoxPC.UseVisualStyleBackColor = true;
            // 
            // checkBoxPad
            // 
            resources.ApplyResources(this.checkBoxPad, "checkBoxPad");
            this.checkBoxPad.Name = "checkBoxPad";
            this.checkBoxPad.UseVisualStyleBackColor = true;
            // 
            // checkBoxPhone
            // 
            resources.ApplyResources(this.checkBoxPhone, "checkBoxPhone");
            this.checkBoxPhone.Name = "checkBoxPhone";
            this.checkBoxPhone.UseVisualStyleBackColor = true;
            // 
            // textBoxCustomImage
            // 
            resources.ApplyResources(this.textBoxCustomImage, "textBoxCustomImage");
            this.textBoxCustomImage.Name = "textBoxCustomImage";
            // 
            // textBoxMobileImage
            // 
            resources.ApplyResources(this.textBoxMobileImage, "textBoxMobileImage");
            this.textBoxMobileImage.Name = "textBoxMobileImage";
            // 
            // checkBoxLeaf
            // 
            resources.ApplyResources(this.checkBoxLeaf, "checkBoxLeaf");
            this.checkBoxLeaf.Name = "checkBoxLeaf";
            this.checkBoxLeaf.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoDetect
            // 
            resources.ApplyResources(this.checkBoxAutoDetect, "checkBoxAutoDetect");
            this.checkBoxAutoDetect.Name = "checkBoxAutoDetect";
            this.checkBoxAutoDetect.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // TreeNodePropertyForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxAutoDetect);
            this.Controls.Add(this.checkBoxLeaf);
            this.Controls.Add(this.textBoxMobileImage);
            this.Controls.Add(this.textBoxCustomImage);
            this.Controls.Add(this.checkBoxPhone);
            this.Controls.Add(this.checkBoxPad);
            this.Controls.Add(this.checkBoxPC);
            this.Controls.Add(this.textBoxCreateTime);
            this.Controls.Add(this.textBoxCreator);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.textBoxType);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.textBoxAlias);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelCustomImage);
            this.Controls.Add(this.labelShow);
            this.Controls.Add(this.labelCreateTime);
            this.Controls.Add(this.labelCreator);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelAlias);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelID);
            this.Name = "TreeNodePropertyForm";
            this.Load += new System.EventHandler(this.TreeNodePropertyForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label labelID;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelAlias;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelDesc;
        private System.Windows.Forms.Label labelCreator;
        private System.Windows.Forms.Label labelCreateTime;
        private System.Windows.Forms.Label labelShow;
        private System.Windows.Forms.Label labelCustomImage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxID;
        private System.Windows.Forms.TextBox textBoxName;
        public System.Windows.Forms.TextBox textBoxAlias;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.TextBox textBoxType;
        private System.Windows.Forms.TextBox textBoxDesc;
        private System.Windows.Forms.TextBox textBoxCreator;
        private System.Windows.Forms.TextBox textBoxCreateTime;
        private System.Windows.Forms.CheckBox checkBoxPC;
        private System.Windows.Forms.CheckBox checkBoxPad;
        private System.Windows.Forms.CheckBox checkBoxPhone;
        private System.Windows.Forms.TextBox textBoxCustomImage;
        private System.Windows.Forms.TextBox textBoxMobileImage;
        public System.Windows.Forms.CheckBox checkBoxLeaf;
        private System.Windows.Forms.CheckBox checkBoxAutoDetect;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
