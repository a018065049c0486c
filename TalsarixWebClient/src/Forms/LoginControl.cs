using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Talsarix.WebClient.Forms
{
    /// <summary>
    /// 登录信息: the server address (a list of known addresses that can also be typed into), the
    /// user name and password, and whether the password is saved.
    /// </summary>
    [ToolboxItem(true)]
    public partial class LoginControl : UserControl
    {
        // Kept from SetServInfo and handed back by getServerInfo; the control has no field for
        // them.
        private string addin;
        private bool useCode;

        public LoginControl()
        {
            InitializeComponent();
        }

        public ServerInfo getServerInfo()
        {
            ServerInfo info = new ServerInfo();
            info.serverURL = comboBoxServUrl.Text.Trim();
            info.userName = textBoxUser.Text.Trim();
            info.password = textBoxPassword.Text;
            info.addin = addin;
            info.useCode = useCode;
            return info;
        }

        /// <summary>
        /// servList fills the address list; info's address, user and password fill the fields.
        /// </summary>
        public void SetServInfo(ServerInfo info, string[] servList)
        {
            comboBoxServUrl.Items.Clear();
            if (servList != null)
                comboBoxServUrl.Items.AddRange(servList);
            if (info == null)
                info = new ServerInfo();
            comboBoxServUrl.Text = info.serverURL;
            textBoxUser.Text = info.userName;
            textBoxPassword.Text = info.password;
            addin = info.addin;
            useCode = info.useCode;
        }

        public bool isSavePassword()
        {
            return checkBoxSavePassword.Checked;
        }

        public void setSavePassword(bool flag)
        {
            checkBoxSavePassword.Checked = flag;
        }

        /// <summary>
        /// Called when the address changes or a login fails. The client knows no verification-code
        /// (captcha) address, so there is no code to load: the login goes by user name and
        /// password alone.
        /// </summary>
        public void LoadCapcha()
        {
        }
    }
}
