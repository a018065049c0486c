/*
 * A settings panel that edits the request timeouts, the authentication plugin and the report type,
 * and passes server and password details through to the embedded loginControl1. The constructor
 * fills the timeout boxes from RemoteInvoker and lists the plugins after a blank first entry.
 * LoadConfig then copies the stored settings into the controls, and SaveConfig writes them back to
 * GlobalConfig.Settings and RemoteInvoker inside a BeginUpdateConfig/EndUpdateConfig pair. Index 0
 * of comboBoxAuth means no plugin in every handler that reads it: the plugin button is disabled
 * and the stored assembly and class names are cleared.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using Talsarix.WebClient.Authentication;
using System.Security.Cryptography;

namespace Talsarix.WebClient.Forms
{
    [ToolboxItem(true)]
    public partial class ServerConfigControl : UserControl
    {
        public ServerConfigControl()
        {
            InitializeComponent();
            textBoxTimeOut.Text = RemoteInvoker.TimeOut.ToString();
            textBoxReadWriteTimeOut.Text = RemoteInvoker.ReadWriteTimeout.ToString();
            // The blank entry sits at index 0, so SaveConfig, buttonPluginConfig_Click and
            // comboBoxAuth_SelectedIndexChanged can treat SelectedIndex 0 as no plugin and any
            // index above 0 as an IAuthPlugin.
            comboBoxAuth.Items.Add("     ");//提供一个默认选项，"     "这里是为了使下拉列表框扩充宽度
            foreach (var plugin in AuthManager.Plugins)
            {
                comboBoxAuth.Items.Add(plugin);
            }
        }

        /// <summary>
        /// For the settings dialog of a connection; the settings edited are the same for any.
        /// </summary>
        public ServerConfigControl(WebConnect webConnect)
            : this()
        {
        }

        public void LoadConfig()
        {
            ServerInfo infoMain = GlobalConfig.Settings.ReadServInfo();
            this.SetServInfo(infoMain, GlobalConfig.Settings.GetServList());
            this.setSavePassword(GlobalConfig.Settings.isSavePassword());
            this.TimeOut = GlobalConfig.Settings.TimeOut;
            this.ReadWriteTimeOut = GlobalConfig.Settings.ReadWriteTimeOut;
            // Start from the blank entry, so the selection stays at no plugin when no plugin is
            // current or none of the listed plugins equals it.
            comboBoxAuth.SelectedIndex = 0;

            if (AuthManager.CurrentPlugin != null)
            {
                foreach (var plugin in AuthManager.Plugins)
                {
                    if (plugin == AuthManager.CurrentPlugin)
                    {
                        comboBoxAuth.SelectedItem = plugin;
                        break;
                    }
                }
            }
            // Called directly because setting SelectedIndex or SelectedItem raises
            // SelectedIndexChanged only when the index actually changes, for example not on a
            // second LoadConfig that again selects 0. This keeps the plugin button's Enabled state
            // in step with the selection.
            this.comboBoxAuth_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// True once the settings are stored.
        /// </summary>
        public bool SaveConfig()
        {
            // EndUpdateConfig sits in the finally block, so the update is closed even when reading
            // the login details or storing a value throws. The exception still reaches the caller.
            GlobalConfig.Settings.BeginUpdateConfig();
            try
            {
                ServerInfo info = this.getServerInfo();
                GlobalConfig.Settings.SaveServerInfo(info, this.isSavePassword());
                GlobalConfig.Settings.TimeOut = this.TimeOut;
                GlobalConfig.Settings.ReadWriteTimeOut = this.ReadWriteTimeOut;
                // The new timeouts take effect for later requests at once, not only after the
                // stored settings are read again.
                RemoteInvoker.TimeOut = this.TimeOut;
                RemoteInvoker.ReadWriteTimeout = this.ReadWriteTimeOut;
                GlobalConfig.Settings.ExcelReport = radioButtonExcelReport.Checked;
                GlobalConfig.Settings.ListReport = radioButtonListReport.Checked;
                GlobalConfig.Settings.GroupReport = radioButtonGroupReport.Checked;
                // SelectedIndex 0 is the blank entry. Any higher index holds an IAuthPlugin added
                // in the constructor.
                if (comboBoxAuth.SelectedIndex > 0)
                {
                    IAuthPlugin plugin = comboBoxAuth.SelectedItem as IAuthPlugin;
                    // The plugin is recorded by its assembly's simple name and its type's Name,
                    // which has no namespace.
                    AuthManager.AssemlbyName = plugin.GetType().Assembly.GetName().Name;
                    AuthManager.ClassName = plugin.GetType().Name;
                }
                else
                {
                    AuthManager.AssemlbyName = string.Empty;
                    AuthManager.ClassName = string.Empty;
                }
            }
            finally
            {
                GlobalConfig.Settings.EndUpdateConfig();
            }
            // The method reaches this line only when every step succeeded, so a caller sees either
            // true or an exception.
            return true;
        }

        /// <summary>
        /// Shows a report type button only where the licence allows that type.
        /// </summary>
        public void SetReportTypeControl(bool excelReport, bool listReport, bool groupReport)
        {
            radioButtonExcelReport.Visible = excelReport;
            radioButtonListReport.Visible = listReport;
            radioButtonGroupReport.Visible = groupReport;
        }

        public bool GetRadioExcelAnalysisChecked()
        {
            return radioButtonExcelReport.Checked;
        }

        public ServerInfo getServerInfo()
        {
            return loginControl1.getServerInfo(); ;
        }

        public Boolean isSavePassword()
        {
            return loginControl1.isSavePassword();
        }

        public void setSavePassword(Boolean flag)
        {
            loginControl1.setSavePassword(flag);
        }

        public void SetServInfo(ServerInfo info, string[] servList)
        {
            loginControl1.SetServInfo(info, servList);
        }

        public int TimeOut
        {
            get
            {
                int timeOut = 0;
                // TryParse leaves 0 when the text is empty or not a whole number, so "30" gives 30
                // while "" or "abc" gives 0. The same rule holds for ReadWriteTimeOut.
                Int32.TryParse(textBoxTimeOut.Text, out timeOut);
                return timeOut;
            }
            set
            {
                textBoxTimeOut.Text = value.ToString();
            }
        }


        public int ReadWriteTimeOut
        {
            get
            {
                int timeOut = 0;
                int.TryParse(textBoxReadWriteTimeOut.Text, out timeOut);
                return timeOut;
            }
            set
            {
                textBoxReadWriteTimeOut.Text = value.ToString();
            }
        }

        private void comboBoxAuth_Format(object sender, ListControlConvertEventArgs e)
        {
            // The blank entry is shown as its own text, and a plugin is shown by its Name.
            if (e.ListItem is string)
                e.Value = e.ListItem;
            else if (e.ListItem is IAuthPlugin)
                e.Value = (e.ListItem as IAuthPlugin).Name;
        }

        private void buttonPluginConfig_Click(object sender, EventArgs e)
        {
            if (comboBoxAuth.SelectedIndex > 0)
            {
                (comboBoxAuth.SelectedItem as IAuthPlugin).ShowConfigDialog();
            }
        }

        private void comboBoxAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAuth.SelectedIndex == 0)
            {
                // Enabled is written only when it has to change. Index 0 disables the button and
                // any other index enables it.
                if (this.buttonPluginConfig.Enabled)
                    this.buttonPluginConfig.Enabled = false;
            }
            else
            {
                if (!this.buttonPluginConfig.Enabled)
                    this.buttonPluginConfig.Enabled = true;
            }
        }
    }
}
