/*
 * Builds an options panel entirely in code, loads its values from GlobalConfig.Settings with
 * LoadConfig and writes them back with SaveConfig. SaveConfig also pushes the two timeouts to
 * RemoteInvoker and the browser choice to PropertyService. The timeout text boxes are read through
 * TimeOut and ReadWriteTimeOut, and CheckTimeOutValue and CheckReadWriteTimeOutValue test the same
 * text without storing anything. Two folder helpers stand apart from the settings:
 * CopyFolderToNewPath copies or moves a tree file by file, and tryDeleteEmptyFolder then clears
 * the folders that are left empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;

namespace Talsarix.WebClient.Forms
{
    /// <summary>
    /// 高级设置: the timeouts, watching sheet changes, publishing before save, the browser used
    /// for server pages and the data folder. The three panels are placed by the dialog that holds
    /// this control, depending on the licence.
    /// </summary>
    [ToolboxItem(true)]
    public class ServerAdvancedConfigControl : UserControl
    {
        private TextBox textBoxTimeOut;
        private TextBox textBoxReadWriteTimeOut;
        private CheckBox checkBoxListenOnSheetChange;
        private CheckBox checkBoxPublishBeforeSave;
        private RadioButton radioButtonWebBrowser;
        private RadioButton radioButtonSystemBrowser;
        /// <summary>
        /// Public so the holding dialog can position each group. Their children use coordinates
        /// relative to the panel, not to this control.
        /// </summary>
        public Panel panelPublishBeforeSave;
        public Panel panelBrowser;
        public Panel panelDataPath;
        public TextBox textBoxDataPath;

        public ServerAdvancedConfigControl()
        {
            Size = new Size(360, 230);
            textBoxTimeOut = new TextBox { Location = new Point(170, 8), Width = 120 };
            textBoxReadWriteTimeOut = new TextBox { Location = new Point(170, 38), Width = 120 };
            checkBoxListenOnSheetChange = new CheckBox { Text = "监听工作表变化", Location = new Point(8, 68), AutoSize = true };
            Controls.Add(new Label { Text = "连接超时(毫秒)", Location = new Point(8, 11), AutoSize = true });
            Controls.Add(new Label { Text = "读写超时(毫秒)", Location = new Point(8, 41), AutoSize = true });
            Controls.AddRange(new Control[] { textBoxTimeOut, textBoxReadWriteTimeOut, checkBoxListenOnSheetChange });

            checkBoxPublishBeforeSave = new CheckBox { Text = "保存前发布", Location = new Point(8, 4), AutoSize = true };
            // Tops of 96, 126 and 156 stack the panels under the timeout rows, 30 pixels apart.
            // The data folder panel is 60 high so its label fits above its text box, ending at 216
            // inside the 230-pixel control.
            panelPublishBeforeSave = new Panel { Location = new Point(0, 96), Size = new Size(360, 30) };
            panelPublishBeforeSave.Controls.Add(checkBoxPublishBeforeSave);

            radioButtonWebBrowser = new RadioButton { Text = "内置浏览器", Location = new Point(100, 4), AutoSize = true, Checked = true };
            radioButtonSystemBrowser = new RadioButton { Text = "系统浏览器", Location = new Point(220, 4), AutoSize = true };
            panelBrowser = new Panel { Location = new Point(0, 126), Size = new Size(360, 30) };
            panelBrowser.Controls.Add(new Label { Text = "浏览器", Location = new Point(8, 7), AutoSize = true });
            panelBrowser.Controls.AddRange(new Control[] { radioButtonWebBrowser, radioButtonSystemBrowser });

            textBoxDataPath = new TextBox { Location = new Point(8, 28), Width = 260 };
            Button buttonDataPath = new Button { Text = "...", Location = new Point(274, 26), Width = 40 };
            buttonDataPath.Click += buttonDataPath_Click;
            panelDataPath = new Panel { Location = new Point(0, 156), Size = new Size(360, 60) };
            panelDataPath.Controls.Add(new Label { Text = "数据目录(空为默认)", Location = new Point(8, 6), AutoSize = true });
            panelDataPath.Controls.AddRange(new Control[] { textBoxDataPath, buttonDataPath });

            Controls.AddRange(new Control[] { panelPublishBeforeSave, panelBrowser, panelDataPath });
        }

        private void buttonDataPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // Opens at the folder already typed. A cancelled dialog leaves the text as it was.
                dlg.SelectedPath = textBoxDataPath.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxDataPath.Text = dlg.SelectedPath;
            }
        }

        public void LoadConfig()
        {
            IAddinSettings settings = GlobalConfig.Settings;
            TimeOut = settings.TimeOut;
            ReadWriteTimeOut = settings.ReadWriteTimeOut;
            setListenOnSheetChange(settings.ListenOnSheetChange);
            checkBoxPublishBeforeSave.Checked = settings.PublishBeforeSave;
            // Any BrowserType other than exactly "webBrowser", null included, selects the system
            // browser.
            radioButtonWebBrowser.Checked = settings.BrowserType == "webBrowser";
            radioButtonSystemBrowser.Checked = !radioButtonWebBrowser.Checked;
            textBoxDataPath.Text = settings.DataPath;
        }

        /// <summary>
        /// Stores the options and applies the timeouts to later server calls. True once stored.
        /// </summary>
        public bool SaveConfig()
        {
            IAddinSettings settings = GlobalConfig.Settings;
            // Every write below is bracketed by BeginUpdateConfig and by the EndUpdateConfig in
            // finally, which runs even when a setter or PropertyService.Set throws.
            settings.BeginUpdateConfig();
            try
            {
                // Nothing is validated here: text that does not parse is stored as 0. The Check
                // methods are what test the text beforehand.
                settings.TimeOut = TimeOut;
                settings.ReadWriteTimeOut = ReadWriteTimeOut;
                settings.ListenOnSheetChange = getListenOnSheetChange();
                settings.PublishBeforeSave = checkBoxPublishBeforeSave.Checked;
                settings.BrowserType = radioButtonWebBrowser.Checked ? "webBrowser" : "systemBrowser";
                // WebConnect.OpenBrowse reads the same choice from the property file.
                if (Talsarix.Core.PropertyService.Initialized)
                    Talsarix.Core.PropertyService.Set("UseSystemBrowse", !radioButtonWebBrowser.Checked);
                // Stored trimmed. An empty string is kept as is, which the field label describes
                // as the default folder.
                settings.DataPath = textBoxDataPath.Text.Trim();
                RemoteInvoker.TimeOut = TimeOut;
                RemoteInvoker.ReadWriteTimeout = ReadWriteTimeOut;
            }
            finally
            {
                settings.EndUpdateConfig();
            }
            // An exception inside the try block propagates after EndUpdateConfig runs, so this
            // method never returns false.
            return true;
        }

        /// <summary>
        /// Text that does not parse reads as 0, as in ServerConfigControl.
        /// </summary>
        public int TimeOut
        {
            // int.TryParse leaves v at 0 on failure: "abc" or an empty box gives 0, while "3000"
            // gives 3000.
            get { int v; int.TryParse(textBoxTimeOut.Text, out v); return v; }
            set { textBoxTimeOut.Text = value.ToString(); }
        }

        public int ReadWriteTimeOut
        {
            get { int v; int.TryParse(textBoxReadWriteTimeOut.Text, out v); return v; }
            set { textBoxReadWriteTimeOut.Text = value.ToString(); }
        }

        /// <summary>
        /// The connect timeout must be a whole number above 0.
        /// </summary>
        public bool CheckTimeOutValue()
        {
            int v;
            // For example "1500" passes, while "0", "-5" and "" fail.
            return int.TryParse(textBoxTimeOut.Text.Trim(), out v) && v > 0;
        }

        /// <summary>
        /// The read/write timeout may be 0 (no limit) or more.
        /// </summary>
        public bool CheckReadWriteTimeOutValue()
        {
            int v;
            // "0" passes here, unlike in CheckTimeOutValue, while "-1" fails.
            return int.TryParse(textBoxReadWriteTimeOut.Text.Trim(), out v) && v >= 0;
        }

        public bool getListenOnSheetChange()
        {
            return checkBoxListenOnSheetChange.Checked;
        }

        public void setListenOnSheetChange(bool flag)
        {
            checkBoxListenOnSheetChange.Checked = flag;
        }

        /// <summary>
        /// Copies the folder tree src into dst, overwriting files there. With deleteSource, each
        /// file is removed from src once copied (empty folders stay; see tryDeleteEmptyFolder).
        /// A missing src copies nothing.
        /// </summary>
        public void CopyFolderToNewPath(string src, string dst, bool deleteSource)
        {
            if (!Directory.Exists(src))
                return;
            // Created even when src holds no files, so an empty source tree still appears at dst.
            Directory.CreateDirectory(dst);
            foreach (string file in Directory.GetFiles(src))
            {
                string target = Path.Combine(dst, Path.GetFileName(file));
                // Overwrite is true, so a file of the same name already in dst is replaced.
                File.Copy(file, target, true);
                if (deleteSource)
                    File.Delete(file);
            }
            // The recursion mirrors the tree: src/sub/b.txt lands at dst/sub/b.txt. With
            // deleteSource, src/sub stays behind empty.
            foreach (string dir in Directory.GetDirectories(src))
                CopyFolderToNewPath(dir, Path.Combine(dst, Path.GetFileName(dir)), deleteSource);
        }

        /// <summary>
        /// Removes path and the folders below it that hold no files. A folder that cannot be
        /// removed is left as it is.
        /// </summary>
        public void tryDeleteEmptyFolder(string path)
        {
            if (!Directory.Exists(path))
                return;
            // Children are handled first, so a folder whose only contents were empty subfolders is
            // itself empty by the time it is checked.
            foreach (string dir in Directory.GetDirectories(path))
                tryDeleteEmptyFolder(dir);
            try
            {
                // Example: path/a is empty and path/b holds one file. a is removed and b stays,
                // and because path still holds b it stays too.
                if (Directory.GetFileSystemEntries(path).Length == 0)
                    Directory.Delete(path);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
