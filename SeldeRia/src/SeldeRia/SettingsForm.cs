/*
 * Shows and applies the add-in's settings: server connection and login, report type, and advanced
 * options such as timeouts, data path and sheet-change listening. One instance is built statically
 * and handed out by getInstance. Load records the saved server info and the data path, then checks
 * the license for the URL and builds the report-type choices and panel layout from it; editing the
 * URL repeats that after cleaning the address. OK validates input, saves both config controls,
 * moves data folders when the path changed, logs in again when needed, and returns Yes if an
 * existing login was kept with unchanged server info, otherwise OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Talsarix.Core;
using Talsarix.WebClient.Forms;
using Talsarix.WebClient.Util;
using SeldeRia.Helper;
using static SeldeRia.ExcelAddin;
using Talsarix.WebClient;

namespace SeldeRia
{
    public partial class SettingsForm : FormBase
    {
        /// <summary>
        /// Built when the class is first used; the constructor is protected, so callers reach this
        /// one form through getInstance and its fields persist between showings.
        /// </summary>
        private static SettingsForm ThisSettingsForm = new SettingsForm();

        /// <summary>
        /// 保存的旧的配置
        /// </summary>
        private ServerInfo old;

        private ServerInfo _configServerInfo;

        private List<RadioButton> _langButtons;
        private RadioButton _oldLang;

        /// <summary>
        /// Data path shown when the form loaded; OK compares the new path with it to check
        /// containment and to decide whether folders must be moved. Empty means no custom path was
        /// set.
        /// </summary>
        private string oldDataPath = "";

        protected SettingsForm()
        {
            this.InitializeComponent();

            // Kept hidden until Load or a URL change has checked the license for the current
            // server.
            serverConfigControl1.panelReportType.Visible = false;

            // Selecting a URL and leaving the box both run the same sequence of cleaning the
            // address, checking the license and refreshing the controls.
            serverConfigControl1.loginControl1.comboBoxServUrl.SelectedIndexChanged += ComboBoxServUrl_SelectedIndexChanged;
            serverConfigControl1.loginControl1.comboBoxServUrl.Leave += ComboBoxServUrl_Leave;
            setPublishSaveVisable();

            // The language tab is taken out of the tab control, so its radio list is not shown.
            this.tabControl1.TabPages.Remove(this.tabPageLang);
        }

        public static SettingsForm getInstance()
        {
            return SettingsForm.ThisSettingsForm;
        }

        private void ComboBoxServUrl_Leave(object sender, EventArgs e)
        {
            // Cleaning comes first so that the license check and the captcha use the corrected
            // address.
            RemoveUrlAddress();

            LicenseHelper.CheckUrlLicense(serverConfigControl1.loginControl1.comboBoxServUrl.Text);

            serverConfigControl1.panelReportType.Visible = true;

            // SetReportTypeControl shows or hides the radios by license; setDefaultRadioCheck
            // relies on that Visible state, so it must run after it.
            serverConfigControl1.SetReportTypeControl(LicenseHelper.License.HasExcelAnalysisLicense, LicenseHelper.License.HasListReportLicense, LicenseHelper.License.HasGroupReportLicense);
            setDefaultRadioCheck();

            setPublishSaveVisable();
        }

        private void ComboBoxServUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            RemoveUrlAddress();

            LicenseHelper.CheckUrlLicense(serverConfigControl1.loginControl1.comboBoxServUrl.Text);

            serverConfigControl1.panelReportType.Visible = true;

            serverConfigControl1.SetReportTypeControl(LicenseHelper.License.HasExcelAnalysisLicense, LicenseHelper.License.HasListReportLicense, LicenseHelper.License.HasGroupReportLicense);
            setDefaultRadioCheck();

            setPublishSaveVisable();
        }

        private void setDefaultRadioCheck()
        {
            // Remembers the checked report radio, taking Excel when neither group nor list is
            // checked.
            RadioButton oldType = serverConfigControl1.radioButtonExcelReport;
            if (serverConfigControl1.radioButtonGroupReport.Checked)
            {
                oldType = serverConfigControl1.radioButtonGroupReport;
            }
            else if (serverConfigControl1.radioButtonListReport.Checked)
            {
                oldType = serverConfigControl1.radioButtonListReport;
            }

            Module.ReportType def = ThisAddin.getDefaultTypeFromLicense();
            if (def == Module.ReportType.EXCEL)
            {
                serverConfigControl1.radioButtonExcelReport.Checked = true;
            }
            else if(def == Module.ReportType.GROUP)
            {
                serverConfigControl1.radioButtonGroupReport.Checked = true;
            }
            else if(def == Module.ReportType.LIST)
            {
                serverConfigControl1.radioButtonListReport.Checked = true;
            }

            // Example: list was checked and the list radio is still visible, so list is checked
            // again over the license default; if it was hidden, the default stays.
            if (oldType.Visible)
            {
                oldType.Checked = true;
            }
        }

        private void RemoveUrlAddress()
        {
            var url = serverConfigControl1.loginControl1.comboBoxServUrl.Text;
            //从旧版升级地址可能会包含http://xxx.xxx.xx/vision/展示，这部分需要去掉
            if (url.Contains("/vision"))
            {
                // Everything from the first "/vision" on is dropped.
                url = url.Substring(0, url.IndexOf("/vision"));
            }

            //地址格式转换，合并重复的斜杠
            url = System.Text.RegularExpressions.Regex.Replace(url, @"/{2,}", @"/").Replace(":/", "://");  //导致前缀：//变成：/问题
            // The combo text is written back only when cleaning changed it.
            if (url != serverConfigControl1.loginControl1.comboBoxServUrl.Text)
            {
                serverConfigControl1.loginControl1.comboBoxServUrl.Text = url;
            }

            serverConfigControl1.loginControl1.LoadCapcha();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Each failed check shows a message and returns, so the dialog stays open and nothing
            // is saved.
            if (!serverAdvancedConfigControl1.CheckTimeOutValue())
            {
                MessageBox.Show(SeldaRa.SettingsForm_serverConfig_TimeOut);
                return;
            }

            if (!serverAdvancedConfigControl1.CheckReadWriteTimeOutValue())
            {
                MessageBox.Show(SeldaRa.SettingsForm_serverConfig_ReadWriteTimeOut);
                return;
            }

            if (!LicenseHelper.License.HasExcelAnalysisLicense && serverConfigControl1.GetRadioExcelAnalysisChecked())
            {
                MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                return;
            }

            //检查路径是否包含或被包含
            string curDataPath = serverAdvancedConfigControl1.textBoxDataPath.Text;
            if (!string.IsNullOrEmpty(oldDataPath) && !string.IsNullOrEmpty(curDataPath))
            {
                // The trailing backslash stops "D:\data2" from matching "D:\data", while
                // "D:\data\sub" against "D:\data" is rejected.
                if (oldDataPath.StartsWith(curDataPath + "\\") || curDataPath.StartsWith(oldDataPath + "\\"))
                {
                    MessageBox.Show(SeldaRa.SettingForm_PathCanNotBeContainEach, SeldaRa.System_Tip);
                    return;
                }
            }
            //检查路径是否有效
            if (!string.IsNullOrEmpty(curDataPath) && string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(curDataPath)))
            {
                // Reached for a root such as "C:\" or for a path with no directory part, where
                // GetDirectoryName gives null or empty.
                MessageBox.Show(SeldaRa.SettingForm_InvailPath + "\r\n" + curDataPath, SeldaRa.System_Tip);
                return;
            }
            //非空且非旧路径时，提示复制
            if (!string.IsNullOrEmpty(curDataPath) && oldDataPath != curDataPath &&
                MessageBox.Show(SeldaRa.SettingForm_WarningCopyPath, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                // Answering No to the copy warning stops here, before anything is saved.
                return;
            }

            // While the restricted rule pane is showing, OK returns without a message.
            if (WindowHelper.IsRestrictedRulePaneShowing())
            {
                return;
            }

            // The server config is saved before the advanced config; if the second save fails, the
            // first stays saved.
            if (!serverConfigControl1.SaveConfig())
                return;
            if (!serverAdvancedConfigControl1.SaveConfig())
                return;

            // Read after SaveConfig, so it holds the values just saved.
            ServerInfo saveinfo = getServerInfo();


            //存储新路径
            if (!string.IsNullOrEmpty(curDataPath) && oldDataPath != curDataPath)
            {
                //从空转换
                if (string.IsNullOrEmpty(oldDataPath))
                {
                    // Moving from no custom path: the default application data folder is copied
                    // into curDataPath under the application name with the flag false, unlike the
                    // branch below. InitDir and ChangeDirectory then point settings at the new
                    // folder.
                    string appDatePath_src = GlobalConfig.Settings.AppDataDir;
                    string appDatePath_dst = System.IO.Path.Combine(curDataPath, GlobalConfig.Settings.AddinInfo.ApplicationName);
                    serverAdvancedConfigControl1.CopyFolderToNewPath(appDatePath_src, appDatePath_dst, false);

                    //处理ApplicationData
                    AddinSettings.Instance.InitDir();
                    PropertyService.ChangeDirectory(AddinSettings.Instance.AppDataDir, AddinSettings.Instance.AppDataDir);
                }
                //转换自有路径
                else
                {
                    //复制并同时删掉旧文件
                    //ApplicationName目录
                    var path_src = System.IO.Path.Combine(oldDataPath, GlobalConfig.Settings.AddinInfo.ApplicationName);
                    var path_dst = System.IO.Path.Combine(curDataPath, GlobalConfig.Settings.AddinInfo.ApplicationName);
                    // Both the application folder and the temp folder are copied with the flag
                    // true, and each source folder is then removed if it is empty.
                    serverAdvancedConfigControl1.CopyFolderToNewPath(path_src, path_dst, true);
                    serverAdvancedConfigControl1.tryDeleteEmptyFolder(path_src);
                    //临时文件目录
                    var tempPath_src = System.IO.Path.Combine(oldDataPath, WindowHelper.GetProjectTempPath());
                    var tempPath_dst = System.IO.Path.Combine(curDataPath, WindowHelper.GetProjectTempPath());
                    serverAdvancedConfigControl1.CopyFolderToNewPath(tempPath_src, tempPath_dst, true);
                    serverAdvancedConfigControl1.tryDeleteEmptyFolder(tempPath_src);

                    //处理ApplicationData
                    AddinSettings.Instance.InitDir();
                    PropertyService.ChangeDirectory(AddinSettings.Instance.AppDataDir, AddinSettings.Instance.AppDataDir);
                }
            }


            // Stored before any login, so doLogin below connects with the new server info.
            ThisAddin.WebConnect.updateServerInfo(saveinfo);
            bool _result = true;
            // Captured before any logout or login, so the Yes/OK choice below reflects the state
            // when OK was clicked.
            bool hasLogging = ThisAddin.WebConnect.hasLogging;
            //旧服务器已经登录，但是新服务器不一样时先退出再登录
            if (ThisAddin.WebConnect.hasLogging && !saveinfo.Equals(old))
            {
                MessageBox.Show(SeldaRa.ExcelAddin_login_redo, StringResource.SystemTip);
                ThisAddin.doLogout();
                // Reset before doLogin, which then runs as a first login.
                ThisAddin._isFirstLogin = true;
                _result = ThisAddin.doLogin();
            }
            //未登录时执行登录, 因单点登录某些情况下无URL登录界面但又需重新登录
            else if (!ThisAddin.WebConnect.hasLogging)
            {
                _result = ThisAddin.doLogin();
            }
            // Applied whether or not the login succeeded.
            ThisAddin.listenOnSheetChange = getListenOnSheetChange();

            if (!_result)
            {
                // On a failed login the dialog stays open; with a verification code the captcha is
                // reloaded so the user can try again.
                if (saveinfo.useCode)
                    serverConfigControl1.loginControl1.LoadCapcha();
                return;
            }
            // Yes means the server info is unchanged and a login was already active; any other
            // successful case returns OK. Properties are saved only on success.
            if (saveinfo.Equals(old) && hasLogging)
            {
                DialogResult = System.Windows.Forms.DialogResult.Yes;
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            PropertyService.Save();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        public ServerInfo getServerInfo()
        {
            return serverConfigControl1.getServerInfo();
        }

        public void setListenOnSheetChange(bool flag)
        {
            serverAdvancedConfigControl1.setListenOnSheetChange(flag);
        }

        public bool getListenOnSheetChange()
        {
            return serverAdvancedConfigControl1.getListenOnSheetChange();
        }
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            //记录旧的配置
            this.old = (ServerInfo)AddinSettings.Instance.ReadServInfo().Clone();

            // Both controls load their stored values before oldDataPath is read, so it holds the
            // saved path and not the designer default.
            serverConfigControl1.LoadConfig();
            serverAdvancedConfigControl1.LoadConfig();

            //记录当前数据路径
            oldDataPath = serverAdvancedConfigControl1.textBoxDataPath.Text;
            serverConfigControl1.panelReportType.Visible = true;

            // Sets the license that the calls below read.
            LicenseHelper.CheckUrlLicense(serverConfigControl1.loginControl1.comboBoxServUrl.Text);

            serverConfigControl1.SetReportTypeControl(LicenseHelper.License.HasExcelAnalysisLicense, LicenseHelper.License.HasListReportLicense, LicenseHelper.License.HasGroupReportLicense);
            
            setDefaultRadioCheck();

            setPublishSaveVisable();

            // Runs after setDefaultRadioCheck, so a report flag from global settings whose license
            // is present overrides the remembered choice. The checks go Excel, list, group, and a
            // later match is set last.
            if (GlobalConfig.Settings.ExcelReport && LicenseHelper.License.HasExcelAnalysisLicense)
            {
                serverConfigControl1.radioButtonExcelReport.Checked = true;
            }

            if (GlobalConfig.Settings.ListReport && LicenseHelper.License.HasListReportLicense)
            {
                serverConfigControl1.radioButtonListReport.Checked = true;
            }

            if (GlobalConfig.Settings.GroupReport && LicenseHelper.License.HasGroupReportLicense)
            {
                serverConfigControl1.radioButtonGroupReport.Checked = true;
            }
        }

        private void AddCulture(System.Globalization.CultureInfo culture)
        {
            // Shows the culture's native name; Tag keeps the CultureInfo.
            RadioButton button = new RadioButton();
            button.Text = culture.NativeName;
            button.Tag = culture;
            this._langButtons.Add(button);
            this.flowLayoutPanel1.Controls.Add(button);
        }

        private void setPublishSaveVisable()
        {
            // The publish-before-save panel shows only with the Excel analysis license. The
            // browser panel goes right below it, or takes its place when it is hidden. Example:
            // publish panel at Y=10 with height 30 puts the browser at 40 when licensed and at 10
            // when not.
            serverAdvancedConfigControl1.panelPublishBeforeSave.Visible = LicenseHelper.License.HasExcelAnalysisLicense;
            System.Drawing.Point point = serverAdvancedConfigControl1.panelPublishBeforeSave.Location;
            int y = LicenseHelper.License.HasExcelAnalysisLicense ? point.Y + serverAdvancedConfigControl1.panelPublishBeforeSave.Height : point.Y;
            serverAdvancedConfigControl1.panelBrowser.Location = new System.Drawing.Point(serverAdvancedConfigControl1.panelBrowser.Location.X, y);

            point = serverAdvancedConfigControl1.panelDataPath.Location;
            // The data path panel is always placed right below the browser panel.
            serverAdvancedConfigControl1.panelDataPath.Location = new System.Drawing.Point(point.X, serverAdvancedConfigControl1.panelBrowser.Location.Y + serverAdvancedConfigControl1.panelBrowser.Height);
        }

        public void hidenPanelReportType()
        {
            // Sets the height to zero rather than hiding the panel, so the places that set Visible
            // to true leave it collapsed.
            serverConfigControl1.panelReportType.Height = 0;
        }
    }
}
