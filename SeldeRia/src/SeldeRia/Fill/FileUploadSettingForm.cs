/*
 * Collects the upload settings for a file write-back. The UploadMode passed in decides which
 * panels are shown, and the server address configs, fetched as JSON in the constructor, fill the
 * combo box for that mode. A caller can preload an existing FileWriteBack through FillData. OK
 * validates the inputs, builds a new FileWriteBack from the controls into the public property and
 * ends the dialog with DialogResult.OK. The upload path can be extended with workbook parameters
 * in braces, or with cell addresses in brackets that are picked while this form and an optional
 * FillPropForm parent are hidden.
 */
using NetOffice.ExcelApi.Enums;
using Newtonsoft.Json;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using SeldeRia.FiledProperty;
using SeldeRia.Helper;
using SeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using WordAddInBase.Util;

namespace SeldeRia.Fill
{
    public partial class FileUploadSettingForm : FormBase
    {
        /// <summary>
        /// Fixed at construction; it drives the panel layout in InitCtrl, the checks in VilaidInput
        /// and the type strings written by GetInput.
        /// </summary>
        private readonly UploadMode uploadModel;
        private readonly SpreadSheetReportModuleService server;
        /// <summary>
        /// Every upload address config returned by the server; BingCombboxConfig binds only the
        /// entries of the current mode.
        /// </summary>
        private readonly List<FileUploadConfig> fileUploadConfigs;
        /// <summary>
        /// When set, it must be a FillPropForm, because btnLocate_Click casts it to that type to
        /// call HideLazy; any other Form type throws InvalidCastException there.
        /// </summary>
        public Form parentForm;

        /// <summary>
        /// Pairs of short and full bracket texts, added by getShowText and looked up by
        /// getRealText; entries build up and are never cleared.
        /// </summary>
        private List<KeyVal> list = new List<KeyVal>();

        public FileUploadSettingForm(UploadMode um, Talsarix.WebClient.WebConnect webConnect, Form parentForm = null)
        {
            // Controls must exist before InitCtrl touches them, and the configs must be loaded
            // before InitCtrl so that BingCombboxConfig has data to filter.
            InitializeComponent();

            server = new SpreadSheetReportModuleService(webConnect);
            string returnStr = server.GetFileUploadConfigs();
            fileUploadConfigs = JsonConvert.DeserializeObject<List<FileUploadConfig>>(returnStr);

            uploadModel = um;

            InitCtrl();

            this.parentForm = parentForm;
        }



        /// <summary>
        /// Stays null until OK passes validation; btnOK_Click then replaces it with a new object
        /// built from the controls.
        /// </summary>
        public FileWriteBack FileWriteBack { get; set; }

        private void InitCtrl()
        {
            // Any mode not listed here keeps the designer layout and leaves the combo box unbound.
            switch (uploadModel)
            {
                case UploadMode.Database:
                    FormWithDatabase();
                    break;
                case UploadMode.FTP:
                    FormWithFTP();
                    break;
                case UploadMode.SFTP:
                    FormWithSFTP();
                    break;
                case UploadMode.FileSystem:
                    FormWithFileSystem();
                    break;
            }

            InitToolTips();
            InitParamButton();
        }

        private void InitToolTips()
        {
            // These calls replace the tooltip text the designer loaded from resources for the same
            // two controls.
            toolTips.SetToolTip(this.txtUploadPath, SeldaRa.FileUploadSettingForm_FileSizeLimit + "：/upload/document");
            toolTips.SetToolTip(this.numFileSize, SeldaRa.FileUploadSettingForm_ForExample);

        }

        private void InitParamButton()
        {
            var sheet = (NetOffice.ExcelApi.Worksheet)ExcelAddin.ThisAddin.Application.ActiveSheet;
            // If the sheet check fails, or reading the workbook objects throws, the button stays
            // enabled; btnParams_Click repeats the same checks and shows a message for each.
            if (!SheetHelper.CheckOverNormalRange(sheet))
            {
                return;
            }
            GlobalResObjDict globalResObjs = null;
            try
            {
                globalResObjs = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
            }
            catch (Exception)
            {
                return;
            }
            // The button is disabled only when the workbook was read successfully and defines no
            // parameters.
            if (globalResObjs.ParamDict.Count == 0)
            {
                btnParams.Enabled = false;
            }
        }


        public void FillData(FileWriteBack fileWriteBack)
        {
            FileUploadConfig fileUploadConfig;
            // The Items list is empty in Database mode, because no DataSource is bound, so no
            // selection happens. If no config Id matches, the selection is left as it was; if
            // several match, the last one wins.
            foreach (var item in this.cmbConfig.Items)
            {
                fileUploadConfig = (item as FileUploadConfig);
                if (fileUploadConfig.Id == fileWriteBack.FileAddressId)
                {
                    cmbConfig.SelectedItem = fileUploadConfig;
                }
            }
            this.txtUploadPath.Text = fileWriteBack.FileRelativePath;
            if (String.IsNullOrEmpty(txtUploadPath.Text))
            {
                // An empty stored path is shown as the root "/".
                txtUploadPath.Text = "/";
            }
            this.numFileSize.Text = fileWriteBack.FileSize.ToString();
            this.txtFileType.Text = fileWriteBack.FileFilter;
            this.chkIsCover.Checked = fileWriteBack.FileCover;
            // The title gets the mode's enum description appended, for example " - " followed by
            // the description of FTP.
            this.Text += " - " + EnumUtil.GetDescription(uploadModel);

        }

        private void FormWithDatabase()
        {
            // Database mode needs no address, path or overwrite option, so only the size and type
            // filter stay visible.
            this.pnlOptional.Visible = false;
            this.pnlUploadPath.Visible = false;
            this.chkIsCover.Visible = false;
        }

        private void FormWithFTP()
        {
            this.pnlOptional.Visible = true;
            this.pnlUploadPath.Visible = true;
            this.lblFTP.Visible = true;
            this.lblSFTP.Visible = false;
            this.lblFileSystem.Visible = false;
            this.chkIsCover.Visible = true;
            BingCombboxConfig(UploadMode.FTP);
        }

        private void FormWithSFTP()
        {
            this.pnlOptional.Visible = true;
            this.pnlOptional.Visible = true;
            this.pnlUploadPath.Visible = true;
            this.lblFTP.Visible = false;
            this.lblSFTP.Visible = true;
            this.lblFileSystem.Visible = false;
            this.chkIsCover.Visible = true;
            BingCombboxConfig(UploadMode.SFTP);
        }

        private void FormWithFileSystem()
        {
            this.pnlOptional.Visible = true;
            this.pnlUploadPath.Visible = true;
            this.lblFTP.Visible = false;
            this.lblSFTP.Visible = false;
            this.lblFileSystem.Visible = true;
            this.chkIsCover.Visible = true;
            BingCombboxConfig(UploadMode.FileSystem);
        }

        private void BingCombboxConfig(UploadMode mode)
        {

            // The match ignores case, so UploadMode.FTP selects configs whose AddressType is "FTP"
            // or "ftp".
            List<FileUploadConfig> addressList = fileUploadConfigs.Where(w => w.AddressType.Equals(mode.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();

            // The placeholder has no Id, so VilaidInput rejects it if it is still selected when OK
            // is pressed.
            addressList.Insert(0, new FileUploadConfig() { Name = SeldaRa.FileUploadSettingForm_PleaseSelect });
            this.cmbConfig.DataSource = addressList;
            this.cmbConfig.DisplayMember = "Name";
        }

        public void Init()
        {

        }

        private void InsertBlank(IList<FileUploadConfig> list)
        {

        }


        private bool VilaidInput()
        {
            bool errorFlag = true;
            string errorMessage = "";

            FileUploadConfig fuConfig = this.cmbConfig.SelectedItem as FileUploadConfig;
            // Database mode skips both checks and always passes.
            if (uploadModel == UploadMode.FTP || uploadModel == UploadMode.SFTP || uploadModel == UploadMode.FileSystem)
            {
                //验证选择地址
                if (fuConfig == null || String.IsNullOrEmpty(fuConfig.Id))
                {
                    errorFlag = false;
                    errorMessage = SeldaRa.FileUploadSettingForm_ChooseOne + EnumUtil.GetDescription(uploadModel);
                }
                //上传路径特殊字符
                else if (this.txtUploadPath.Text.Contains("\\") ||
                    this.txtUploadPath.Text.Contains(":") ||
                    this.txtUploadPath.Text.Contains("*") ||
                    this.txtUploadPath.Text.Contains("?") ||
                    this.txtUploadPath.Text.Contains("\"") ||
                    this.txtUploadPath.Text.Contains("<") ||
                    this.txtUploadPath.Text.Contains(">") ||
                    this.txtUploadPath.Text.Contains("|")
                    )
                {
                    errorFlag = false;
                    // Both the ASCII colon and the full-width colon are stripped from the label
                    // text before it is placed in the message.
                    errorMessage = String.Format(SeldaRa.FileUploadSettingForm_SpecialChar, this.lblUploadPath.Text.Replace(":", "").Replace("：", ""), " \\ : * ? \" < > |");
                }
            }

            if (!errorFlag)
            {
                MessageBox.Show(errorMessage, SeldaRa.System_Tip);
            }
            return errorFlag;
        }


        private FileWriteBack GetInput()
        {
            FileWriteBack fileWriteBack = new FileWriteBack();
            FileUploadConfig fuConfig = this.cmbConfig.SelectedItem as FileUploadConfig;
            if (fuConfig == null)
            {
                // In Database mode no address is selected, so the empty config leaves
                // FileAddressId null.
                fuConfig = new FileUploadConfig();
            }
            if (String.IsNullOrEmpty(this.numFileSize.Text))
            {
                // Empty text is reset to "0" before Value is read.
                this.numFileSize.Text = "0";
            }
            fileWriteBack.FileAddressId = fuConfig.Id;
            fileWriteBack.FileServerType = uploadModel.ToString();
            fileWriteBack.FileRelativePath = this.txtUploadPath.Text.Trim();
            // The cast drops any fraction; the designer maximum of 100000000 fits within an int.
            fileWriteBack.FileSize = (int)this.numFileSize.Value;
            fileWriteBack.FileFilter = this.txtFileType.Text.Trim();
            fileWriteBack.FileCover = this.chkIsCover.Checked;
            // FileServerType and OuterType both receive the mode name, such as "SFTP".
            fileWriteBack.OuterType = uploadModel.ToString();
            return fileWriteBack;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!VilaidInput())
            {
                return;
            }
            // Setting DialogResult closes a form shown with ShowDialog, so the result is stored
            // before the dialog closes. An invalid input leaves the dialog open.
            FileWriteBack = GetInput();
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnParams_Click(object sender, EventArgs e)
        {
            var sheet = (NetOffice.ExcelApi.Worksheet)ExcelAddin.ThisAddin.Application.ActiveSheet;
            if (!SheetHelper.CheckOverNormalRange(sheet))
            {
                return;
            }
            GlobalResObjDict globalResObjs = null;
            try
            {
                globalResObjs = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
            }
            catch (Exception)
            {
                MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
                return;
            }
            if (globalResObjs.ParamDict.Count == 0)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_ReferenceParam_NoParam, StringResource.SystemTip);
                return;
            }
            using (ReferenceParamForm referenceParamForm = new ReferenceParamForm())
            {
                // The reference dialog is given a fixed size of 448 by 453.
                referenceParamForm.setFormSize(448, 453);
                referenceParamForm.Init(globalResObjs);
                if (referenceParamForm.ShowDialog() == DialogResult.OK)
                {
                    // Alias "dept" is appended as "{dept}" when the display value is chosen, and
                    // as "{dept.value}" otherwise. The caret then moves to the end of the text.
                    this.txtUploadPath.Text += "{" + referenceParamForm.SelectParam.Alias + (referenceParamForm.IsDisplayValue ? "" : ".value") + "}";
                    this.txtUploadPath.Focus();
                    this.txtUploadPath.Select(this.txtUploadPath.TextLength, 0);
                }
            }
        }

        delegate void LazyInvoke();
        /// <summary>
        /// Runs on a worker thread: it waits 200 ms while the UI thread goes on into the
        /// cell-selection loop, then hides the form through Invoke, because the form belongs to the
        /// UI thread.
        /// </summary>
        private void HideLazy()
        {
            System.Threading.Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new LazyInvoke(this.Hide));
            }
            else
            {
                this.Hide();
            }
        }

        private void btnLocate_Click(object sender, EventArgs e)
        {

            if (ExcelAddin.ThisAddin.ActiveWorkbook == null)
            {
                return;
            }
            new Thread(new ThreadStart(HideLazy)).Start();
            if (parentForm != null)
            {
                new Thread(new ThreadStart(((FillPropForm)parentForm).HideLazy)).Start();
            }

            NetOffice.ExcelApi.Range cell;
            // Repeats until one cell on the active sheet is picked, or the box returns null.
            // Either way both forms are shown again before the method returns.
            while (true)
            {
                cell = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, "");
                if (cell == null)
                {
                    Show();
                    if (parentForm != null)
                    {
                        parentForm.Show();
                    }
                    return;
                }
                if (cell.Cells.Count > 1)
                {
                    MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                    continue;
                }
                if (((NetOffice.ExcelApi.Worksheet)ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet).Name != cell.Worksheet.Name)
                {
                    MessageBox.Show(SeldaRa.FileUploadSettingForm_SelectCell_NotActionSheet);
                    continue;
                }
                break;
            }

            Show();
            if (parentForm != null)
            {
                parentForm.Show();
            }
            // The absolute markers are removed, so "$B$3" is appended as "[B3]".
            this.txtUploadPath.Text += "[" + cell.Address.Replace("$", "") + "]";
            this.txtUploadPath.Focus();
            this.txtUploadPath.Select(this.txtUploadPath.TextLength, 0);
        }

        /// <summary>
        /// Shortens each bracketed reference that contains a dot to the text after its last dot,
        /// after removing ".DisplayValue", ".Value" and "$". For example, "[Sheet1.$A$1.Value]"
        /// becomes "[A1]". The pair is recorded in the list so that getRealText can restore the
        /// full form; bracket contents without a dot are left unchanged.
        /// </summary>
        private string getShowText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string pattern = @"\[(.*?)\]";
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(text);
            for (int i = 0; i < matches.Count; i++)
            {
                string realText = matches[i].Groups[1].Value;
                if (realText.Contains("."))
                {
                    try
                    {
                        string temp = realText.Replace(".DisplayValue", "").Replace(".Value", "").Replace("$", "");
                        string showText = temp.Substring(temp.LastIndexOf(".") + 1);
                        list.Add(new KeyVal() { showText = showText, realText = realText });
                        text = text.Replace("[" + realText + "]", "[" + showText + "]");
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            return text;
        }

        /// <summary>
        /// Reverses getShowText by looking up each bracket content in the list; "[A1]" becomes
        /// "[Sheet1.$A$1.Value]". Find returns the earliest pair, so if two full references were
        /// shortened to the same text, the first one recorded is used. Contents with no recorded
        /// pair stay as they are.
        /// </summary>
        private string getRealText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string pattern = @"\[(.*?)\]";
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(text);
            for (int i = 0; i < matches.Count; i++)
            {
                string showText = matches[i].Groups[1].Value;

                KeyVal keyVal = list.Find(t => t.showText == showText);
                if (keyVal != null)
                {
                    text = text.Replace("[" + showText + "]", "[" + keyVal.realText + "]");
                }

            }
            return text;
        }

        private class KeyVal
        {
            public string showText = string.Empty;
            public string realText = string.Empty;
        }
    }
}
