/*
 * Shows a dialog that edits how a spreadsheet cell writes data back for one DatasetField. The
 * constructor copies the field's existing write-back, or builds a fresh one, into the WriteBack
 * property and fills the controls from it. The number, parameter and upload-setting dialogs write
 * straight into that copy or into the separate fileWriteBack object. buttonOK_Click then reads the
 * controls back into WriteBack, checks them, and closes with OK. If editing is switched off, it
 * closes with OK and a null WriteBack.
 */
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Util;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SeldeRia.Util;

namespace SeldeRia.Fill
{
    public partial class FillPropForm : FormBase
    {
        /// <summary>
        /// Maps each type radio button to a write-back type; radioParam appears twice, once for
        /// PARAM and once for PARAM_DISPLAY, and its Tag tells the two apart.
        /// </summary>
        private Tuple<RadioButton, CellWriteBackType>[] _arrRadio;
        /// <summary>
        /// The field being edited; may be null, which UpdateCtrls and the constructor treat as
        /// having no field Id.
        /// </summary>
        private DatasetField df;
        /// <summary>
        /// Working copy of the file upload settings. OuterType holds the mode picked in the combo
        /// box and FileServerType the mode the settings were made for.
        /// </summary>
        private FileWriteBack fileWriteBack;

        public FillPropForm(DatasetField f)
        {
            InitializeComponent();
            df = f;
            var wb = f == null ? null : f.WriteBack;
            // Changing Checked here can raise checkBoxAllowEdit_CheckedChanged, which calls
            // UpdateCtrls; the explicit call below covers the case where the value did not change.
            checkBoxAllowEdit.Checked = wb != null;
            UpdateCtrls();
            _arrRadio = new Tuple<RadioButton, CellWriteBackType>[] {
                Tuple.Create(radioNumber, CellWriteBackType.NUMBER),
                Tuple.Create(radioDate, CellWriteBackType.DATE),
                Tuple.Create(radioSingleLine, CellWriteBackType.TEXT),
                Tuple.Create(radioMultiLine, CellWriteBackType.TEXTAREA),
                Tuple.Create(radioParam, CellWriteBackType.PARAM),
                Tuple.Create(radioParam, CellWriteBackType.PARAM_DISPLAY),
                Tuple.Create(radioFile, CellWriteBackType.FILE),
                Tuple.Create(radioValidation,CellWriteBackType.VALIDATION)
            };
            // The handlers are not attached yet, so setting Checked below does not update these
            // buttons; the block after the if/else sets them from the final radio state.
            buttonNumber.Enabled = buttonParam.Enabled = false;
            if (wb != null)
            {
                // Checks the radio whose type matches. Because radioParam is listed twice, it gets
                // Item_CheckedChanged attached twice, which does no harm since the handler only
                // copies states.
                foreach (var t in _arrRadio)
                {
                    if (t.Item2 == wb.Type)
                    {
                        t.Item1.Checked = true;
                    }
                    t.Item1.CheckedChanged += Item_CheckedChanged;
                }

                // A non-null Tag on radioParam marks the alias/display variant; buttonOK_Click and
                // buttonParam_Click read it back.
                if (wb.Type == CellWriteBackType.PARAM_DISPLAY)
                {
                    radioParam.Tag = "true";
                }
                if (f.BizView == null || df == null || df.Field == null || string.IsNullOrEmpty(df.Field.Id))
                {
                    checkBoxInsertable.Checked = false;
                    checkBoxInsertable.Enabled = false;
                }
                else
                {
                    checkBoxInsertable.Checked = wb.Insertable;
                }
                checkBoxNotNull.Checked = !wb.Nullable;
                checkBoxModifyInsertRow.Checked = wb.OnlyModifyInsertRow;
                // Format is stored as "flags,pattern". For example "i,^\d+$" puts ^\d+$ in the
                // text box and leaves checkBoxFormat unchecked, while ",^\d+$" checks it.
                if (!string.IsNullOrEmpty(wb.Format))
                {
                    var cnt = wb.Format.IndexOf(',');
                    textBoxFormat.Text = wb.Format.Substring(cnt + 1);
                    checkBoxFormat.Checked = !wb.Format
                        .Substring(0, cnt).Contains('i');
                    textBoxErrorMessage.Text = wb.FormatErrorMessage;
                }

                checkBoxIsTrim.Checked = wb.IsTrim;

                // The dialog edits a copy of the field's write-back, so Cancel leaves the field as
                // it was. The number and parameter dialogs write into the copy.
                this.WriteBack = (CellWriteBack)wb.Clone();
            }
            else
            {
                // A new object gives the number and parameter dialogs somewhere to write even when
                // editing starts switched off.
                this.WriteBack = new CellWriteBack();
                radioNumber.Checked = true;
                //添加写回数据前后去自动除空格
                var isTrim = SystemConfigProvider.Retrieve<bool>("SPREAD_SHEET_REPORT_WRITEBACK_TRIM_DEFAULT");
                checkBoxIsTrim.Checked = isTrim.Value;

                foreach (var t in _arrRadio)
                {
                    t.Item1.CheckedChanged += Item_CheckedChanged;
                }
            }
            // Brings the dependent controls in line with whichever radio ended up checked, since
            // the handlers missed the earlier changes.
            buttonNumber.Enabled = radioNumber.Checked;
            buttonParam.Enabled = radioParam.Checked;
            cmbUploadType.Enabled = radioFile.Checked;
            btnUploadSetting.Enabled = radioFile.Checked;
            lblFileUpload.Enabled = radioFile.Checked;
            // Runs last because it reads WriteBack, which both branches above have set.
            InitCtrls();
        }

        /// <summary>
        /// 选项发生改变时，及时更改对应的控件状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps each settings button usable only while its own type is selected.
            buttonNumber.Enabled = radioNumber.Checked;
            buttonParam.Enabled = radioParam.Checked;
            cmbUploadType.Enabled = radioFile.Checked;
            btnUploadSetting.Enabled = radioFile.Checked;
        }

        /// <summary>
        /// 初始化下拉框
        /// </summary> 
        private void InitCtrls()
        {
            // Detached while the data source is bound, so binding does not run the handler. It is
            // reattached before SelectedValue is set, so that final selection records OuterType.
            cmbUploadType.SelectedIndexChanged -= cmbUploadType_SelectedIndexChanged;
            cmbUploadType.DataSource = EnumUtil.GetElement<UploadMode>();
            cmbUploadType.DisplayMember = "Description";
            cmbUploadType.ValueMember = "Value";
            // Database is the default mode. If FileServerType does not parse, Enum.TryParse sets
            // uploadMode to the enum's default value.
            UploadMode uploadMode = UploadMode.Database;
            if (WriteBack != null)
            {
                if (WriteBack.FileWriteBack != null)
                {
                    // Clones the settings so that changes made in the upload dialog stay off
                    // WriteBack until buttonOK_Click copies them in.
                    fileWriteBack = (FileWriteBack)WriteBack.FileWriteBack.Clone();
                    Enum.TryParse(WriteBack.FileWriteBack.FileServerType, out uploadMode);
                }
            }
            cmbUploadType.SelectedIndexChanged += cmbUploadType_SelectedIndexChanged;
            cmbUploadType.SelectedValue = (int)uploadMode;
        }

        /// <summary>
        /// 根据外部情况设置内部控件的状态。
        /// </summary>
        private void UpdateCtrls()
        {
            // The type group and the trim option follow the allow-edit box.
            // checkBoxModifyInsertRow is not changed here.
            groupBox1.Enabled = checkBoxIsTrim.Enabled = checkBoxAllowEdit.Checked;
            // Inserting rows is offered only when the field has a non-empty Id; otherwise it is
            // forced off and disabled.
            if (df != null && df.Field != null && !string.IsNullOrEmpty(df.Field.Id))
            {
                checkBoxInsertable.Enabled = checkBoxAllowEdit.Checked;
            }
            else
            {
                checkBoxInsertable.Checked = false;
                checkBoxInsertable.Enabled = false;
            }
            checkBoxNotNull.Enabled = checkBoxAllowEdit.Checked;
        }

        /// <summary>
        /// Holds the result for the caller after OK; it is null when editing was switched off.
        /// </summary>
        public CellWriteBack WriteBack
        {
            get;
            protected set;
        }

        private bool ValiadFile()
        {
            bool result = true;
            string message = "";
            EnumElement<UploadMode> item = cmbUploadType.SelectedItem as EnumElement<UploadMode>;
            // FTP, SFTP and FileSystem need saved settings with a FileAddressId; the Database mode
            // needs none.
            if ((item.Element == UploadMode.FTP || item.Element == UploadMode.SFTP || item.Element == UploadMode.FileSystem))
            {
                if (fileWriteBack == null)
                {
                    result = false;
                    message = SeldaRa.FillPropForm_File_UploadConfig;
                }
                if (result && string.IsNullOrEmpty(fileWriteBack.FileAddressId))
                {
                    result = false;
                    message = SeldaRa.FillPropForm_File_UploadConfig;
                }
            }


            if (fileWriteBack != null)
            {

                // A mismatch means the combo box was switched to another mode after the settings
                // were saved, so the settings must be made again for that mode.
                if (result && fileWriteBack.FileServerType != fileWriteBack.OuterType)
                {
                    result = false;
                    message = SeldaRa.FillPropForm_Fill_TypeChangedTips;
                }
            }


            // Only the last failing check's message is shown, in a single box.
            if (!result)//验证通不过，弹出验证框
                System.Windows.Forms.MessageBox.Show(message);
            return result;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkBoxAllowEdit.Checked)
            {
                // Takes the type of the checked radio. When radioParam is checked, both of its
                // entries match and the later one, PARAM_DISPLAY, wins until the Tag check below
                // settles it.
                foreach (var t in _arrRadio)
                {
                    if (t.Item1.Checked)
                    {
                        WriteBack.Type = t.Item2;
                    }
                }
                if (WriteBack.Type == CellWriteBackType.PARAM || WriteBack.Type == CellWriteBackType.PARAM_DISPLAY)
                {
                    if (radioParam.Tag != null)
                    {
                        WriteBack.Type = CellWriteBackType.PARAM_DISPLAY;
                    }
                    else
                    {
                        WriteBack.Type = CellWriteBackType.PARAM;
                    }
                }
                else
                {
                    // Non-parameter types drop any parameter binding left over from the original
                    // write-back.
                    WriteBack.ParamId = "";
                }
                if (WriteBack.Type == CellWriteBackType.PARAM || WriteBack.Type == CellWriteBackType.PARAM_DISPLAY)
                {
                    // Each early return here leaves DialogResult unset, so the dialog stays open
                    // for correction; WriteBack may already hold partly applied values.
                    if (string.IsNullOrEmpty(WriteBack.ParamId))
                    {
                        MessageBox.Show(SeldaRa.FillPropForm_NoParam);
                        return;
                    }
                }
                WriteBack.Insertable = checkBoxInsertable.Checked;
                WriteBack.OnlyModifyInsertRow = checkBoxModifyInsertRow.Checked;
                WriteBack.Nullable = !checkBoxNotNull.Checked;

                if (string.IsNullOrEmpty(textBoxFormat.Text))
                {
                    WriteBack.Format = null;
                }
                else
                {
                    if (checkBoxFormat.Checked)
                    {
                        try
                        {
                            // Building a Regex is only a syntax check; an invalid pattern throws,
                            // and the dialog stays open.
                            new Regex(textBoxFormat.Text);
                        }
                        catch
                        {
                            MessageBox.Show(SeldaRa.FillPropForm_Regex_Error);
                            return;
                        }
                        // Without the "i" flag the prefix is empty, which the constructor reads
                        // back as checkBoxFormat checked.
                        WriteBack.Format = "," + textBoxFormat.Text;
                    }
                    else
                    {
                        try
                        {
                            new Regex(textBoxFormat.Text);
                        }
                        catch
                        {
                            MessageBox.Show(SeldaRa.FillPropForm_Regex_Error);
                            return;
                        }
                        WriteBack.Format = "i," + textBoxFormat.Text;
                    }
                }
                WriteBack.FormatErrorMessage = textBoxErrorMessage.Text;
                if (WriteBack.Type == CellWriteBackType.FILE)
                {
                    if (!ValiadFile())
                        return;
                    // The file settings are copied in only for the FILE type; for other types
                    // WriteBack keeps whatever FileWriteBack it had.
                    if (fileWriteBack != null)
                    {
                        WriteBack.FileWriteBack = fileWriteBack;
                    }
                }

                WriteBack.IsTrim = checkBoxIsTrim.Checked;
            }
            else
            {
                // Allow-edit off closes the dialog with OK and no write-back.
                WriteBack = null;
            }
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void checkBoxAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCtrls();
        }

        private void buttonNumber_Click(object sender, EventArgs e)
        {
            using (var f = new NumberForm())
            {
                // Seeds the range dialog from WriteBack and copies the values back only on OK.
                f.MinVal = WriteBack.MinVal;
                f.MaxVal = WriteBack.MaxVal;
                f.IsDecimal = WriteBack.IsDecimal;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    WriteBack.MinVal = f.MinVal;
                    WriteBack.MaxVal = f.MaxVal;
                    WriteBack.IsDecimal = f.IsDecimal;
                }
            }
        }

        private void buttonParam_Click(object sender, EventArgs e)
        {
            using (var f = new ParamSelectForm())
            {
                // A ParamId that GetCatalogElement cannot resolve triggers a warning, and the
                // picker then opens with nothing preselected.
                if (!string.IsNullOrEmpty(WriteBack.ParamId))
                {
                    // 验证绑定关系
                    if (ExcelAddin.ThisAddin.GetCatalogElement(WriteBack.ParamId) == null)
                    {
                        MessageBox.Show(SeldaRa.FillPropForm_No_Binding, StringResource.SystemTip);
                    }
                    else
                    {
                        f.ParamId = WriteBack.ParamId;
                    }
                }
                f.UseAlias = radioParam.Tag != null;
                // Without permission the picker is never shown, and WriteBack and the Tag stay as
                // they were.
                if (f.IsPublicSettingNoPurview())
                {
                    MessageBox.Show(SeldaRa.FillPropForm_AdvancedsecurityNoPremission, SeldaRa.System_Tip);
                    return;
                }
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Stores the alias choice on the radio Tag, where buttonOK_Click turns it into
                    // PARAM_DISPLAY or PARAM.
                    radioParam.Tag = f.UseAlias ? "display" : null;
                    WriteBack.ParamId = f.ParamId;
                }
            }
        }

        private void checkBoxInsertable_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnUploadSetting_Click(object sender, EventArgs e)
        {
            var item = cmbUploadType.SelectedItem as EnumElement<UploadMode>;
            using (var fm = new FileUploadSettingForm(item.Element, ExcelAddin.ThisAddin.WebConnect, this))
            {
                if (fileWriteBack == null)
                {
                    fileWriteBack = new FileWriteBack();
                }
                // The settings dialog is opened for the selected mode; if it is cancelled, the
                // earlier server type is put back, so ValiadFile still flags a mode change.
                var oldServerType = fileWriteBack.FileServerType;
                fileWriteBack.FileServerType = item.Name;
                fm.FillData(fileWriteBack);
                var dlg = fm.ShowDialog();
                if (dlg == DialogResult.OK)
                {
                    fileWriteBack = fm.FileWriteBack;
                }
                else
                {
                    fileWriteBack.FileServerType = oldServerType;
                }
            }
        }

        private void cmbUploadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Creates a Database-mode settings object on first use so that OuterType can always be
            // recorded.
            if (fileWriteBack == null)
            {
                fileWriteBack = new FileWriteBack();
                fileWriteBack.FileServerType = UploadMode.Database.ToString();
            }
            var item = cmbUploadType.SelectedItem as EnumElement<UploadMode>;
            fileWriteBack.OuterType = item.Name;
        }

        /// <summary>
        /// 延迟隐藏
        /// </summary>
        public void HideLazy()
        {
            // Waits 200 ms on the calling thread, then hides the form on its UI thread, using
            // Invoke when called from another thread.
            System.Threading.Thread.Sleep(200);
            if (InvokeRequired)
            {
                Invoke(new LazyInvoke(this.Hide));
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Parameterless delegate that lets Hide be passed to Invoke.
        /// </summary>
        private delegate void LazyInvoke();
    }
}
