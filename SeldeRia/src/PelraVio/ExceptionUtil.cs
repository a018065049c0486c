/*
 * Sends unhandled exceptions from Windows Forms UI threads to one handler, which logs them and
 * picks a response by exception type. Some known types get a plain message box. Everything else
 * gets a ThreadExceptionDialog whose private controls are reached by reflection to reword the
 * message and rearrange the buttons. For a RemoteInvokerException, the current user's function
 * rights decide what is shown: the server detail text and a server-info button, or the server's
 * unified prompt, plus an optional button that downloads the server log through exportSystemLog.
 * InstallHandler must run before exceptions occur to take effect.
 */
using System;
using System.Windows.Forms;
using SeldeRia;
using static SeldeRia.ExcelAddin;
using Talsarix.Core;
using System.IO;
using System.Net;
using System.Threading;
using System.Drawing;
using System.Reflection;
using Talsarix.WebClient.Http;
using Newtonsoft.Json;
using SeldeRia.Util;
using Newtonsoft.Json.Linq;
using NLog;
namespace PelraVio
{
    /// <summary>
    /// 异常工具类
    /// </summary>
    public static class ExceptionUtil
    {
        private static Logger _logger;
        /// <summary>
        /// Follows InnerException recursively and returns the innermost exception, or ex itself
        /// when it has none; e.g. A wrapping B wrapping C returns C.
        /// </summary>
        public static Exception getLastException(Exception ex)
        {
            if (ex.InnerException != null)
            {
                return getLastException(ex.InnerException);
            }
            else
            {
                return ex;
            }
        }
        //安装异常处理
        public static void InstallHandler()
        {
            // Only exceptions thrown on Windows Forms message-loop threads reach this event;
            // calling this twice attaches the handler twice.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        }
        public static void UninstallHandler()
        {
            // Removing a newly built delegate works because delegates compare by target and
            // method; one call undoes one InstallHandler call.
            Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);
        }
        /// <summary>
        /// Creates the class logger on first read and returns that same instance afterwards; the
        /// handler writes through it.
        /// </summary>
        public static Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = LogManager.GetCurrentClassLogger();
                }
                return _logger;
            }
        }
        public static void exportSystemLog()
        {
            // The whole download is buffered here, so the save dialog opens only after it has
            // arrived, and a failed download never shows the dialog.
            MemoryStream ms = new MemoryStream();
            try
            {
                // A failure while building the URL or downloading lands in the outer catch and is
                // reported as an export failure.
                string url = ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/MigrateServlet?type=exportlog";
                CookieContainer cookie = ThisAddin.WebConnect.CookieContainer;
                Talsarix.WebClient.Http.RemoteInvoker.InvokeBIOfficeDownload(cookie, url, "POST", ms);
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = "Talsarix-" + "logs";
                saveFileDialog.AddExtension = true;
                saveFileDialog.Filter = SeldaRa.Zip + " (*.zip)|*.zip";
                saveFileDialog.Title = SeldaRa.Choose_SaveFile_Path;
                DialogResult dialogResult = saveFileDialog.ShowDialog();
                // Only OK or Yes writes the file; cancelling discards the buffered download.
                if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                {
                    try
                    {
                    string savePath = saveFileDialog.FileName;
                    // FileMode.Create overwrites a file that already exists at the chosen path.
                    FileStream fs = new FileStream(savePath, FileMode.Create);
                    BinaryWriter w = new BinaryWriter(fs);
                    w.Write(ms.ToArray());
                    fs.Close();
                    ms.Close();
                }
                catch (Exception ex)
                {
                    // Write errors are reported separately from download errors, with the
                    // exception text appended.
                    MessageBox.Show(SeldaRa.Save_Fail + "," + ex.Message, SeldaRa.System_Tip);

                }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(SeldaRa.Export_Fail + "," + ex.Message, SeldaRa.System_Tip);
            }
        }
        /// <summary>
        /// 异常处理的方法
        /// </summary>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {

            #region 异常日志记录
             // Every exception is logged first, whether or not a branch below returns early.
             Log.Fatal(e.Exception);
            #endregion
            #region InEditException
            // Each early branch shows a fixed message box and returns, so the generic dialog never
            // opens for these types.
            if (e.Exception is InEditException)
            {
                MessageBox.Show(StringResource.ShouldExitEditCell,
                    StringResource.SystemTip);
                return;
            }
            #endregion
            #region ProcedureNotBindParamsException
            // The template is filled with the inner exception's message, so this type must be
            // thrown with an inner exception set.
            if (e.Exception is ProcedureNotBindParamsException)
            {
                MessageBox.Show(
                string.Format(SeldaRa.ExcelAddIn_ProcedureNotBindParams, e.Exception.InnerException.Message),
                    SeldaRa.System_Tip);
                return;
            }
            #endregion
            #region RemoteInvokerException
            // Unlike the other typed branches, this one does not return: the server stack trace is
            // logged and the exception goes on to the dialog below.
            if (e.Exception is RemoteInvokerException)
            {
                RemoteInvokerException re = (RemoteInvokerException)e.Exception;
                //服务端异常，记日志时放在服务端错误栈里面
                Log.Error(re.ServerStackTrace);
            }
            #endregion
            #region CreateActiveException
            // The wrapper carries an empty message, so only the fixed permission text is shown.
            if (e.Exception is CreateActiveException)
            {
                MessageBox.Show(SeldaRa.PermissionControlRegistrationFailed, SeldaRa.System_Tip);
                return;
            }
            #endregion

            // The using block disposes the dialog once its modal ShowDialog returns.
            using (ThreadExceptionDialog dlg = new ThreadExceptionDialog(e.Exception))
            {
                #region 非RemoteInvokerException
                if ((e.Exception is RemoteInvokerException) == false)
                {
                    dlg.Text = "Exception";
                    //修改报错文字
                    FieldInfo messageField = dlg.GetType().GetField("message", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The private message Label of ThreadExceptionDialog is reached by reflection;
                    // if no field has that name, the dialog keeps its default text.
                    if (messageField != null)
                    {
                        Label label = messageField.GetValue(dlg) as Label;
                        Exception exp = e.Exception;
                        //只显示最内层的异常
                        while (exp.InnerException != null)
                            exp = exp.InnerException;
                        // Only the innermost message is shown; e.g. an exception wrapping an
                        // IOException shows the IOException's text.
                        label.Text = exp.Message;
                    }
                    dlg.ShowDialog();
                    return;
                }
                #endregion

                // From here on the exception is a RemoteInvokerException, because every other type
                // returned above.
                dlg.Text = SeldaRa.ExceptionUtil_Application_ThreadException_ServerInfo;

                string errorText = ((e.Exception as RemoteInvokerException)).Result;

                // This one right decides both whether ServerDetail is appended and whether the
                // server-info button is added.
                bool isShowError = ThisAddin.WebConnect.isCurUserFuncTypeAccessible("SECURITYSETTING_ERRORDETAILS");

                ///Excel中无法直接获取RemoteInvokerException的详细信息，ServerDetail
                string expdetail = ((e.Exception as RemoteInvokerException)).ServerDetail;
                // Example: Result "Query failed" with ServerDetail "table missing" gives "Query
                // failed:table missing" for a permitted user.
                if (expdetail != null && expdetail != "")
                {
                    if (isShowError == true)
                        errorText = errorText + ":" + expdetail;
                }

                //修改报错文字
                FieldInfo field = dlg.GetType().GetField("message", BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    Label label = field.GetValue(dlg) as Label;
                    // Users without the right see the server's unified prompt instead when one is
                    // returned; otherwise the bare Result stays.
                    if (isShowError == false)
                    {
                        string unifiedText = ThisAddin.WebConnect.getUnifiedPromptInfo();
                        if (unifiedText != null)
                        {
                            errorText = unifiedText;
                        }
                    }
                    label.Text = errorText;
                }
                dlg.Icon = ResourceService.GetIcon("System.AppIcon");

                FieldInfo detailsButtonField = dlg.GetType().GetField("detailsButton", BindingFlags.NonPublic | BindingFlags.Instance);
                if (detailsButtonField != null)
                {
                    // Layout follows the details button's row: the accept button is narrowed to
                    // 65, moved 20 right, and each added button sits 115 left of the one before
                    // it.
                    Button detailsButton = detailsButtonField.GetValue(dlg) as Button;
                    if (detailsButton != null)
                    {
                        ((Button)dlg.AcceptButton).Width = 65;
                        ((Button)dlg.AcceptButton).Location = new Point(((Button)dlg.AcceptButton).Left + 20, detailsButton.Location.Y);
                        // Always created, because the server button takes its position from this
                        // button's Left when export is shown; it is added to the dialog only when
                        // export is allowed.
                        Button close = new Button();
                        
                        //导出系统日志按钮  
                        bool isShowExport = ThisAddin.WebConnect.isCurUserFuncTypeAccessible("MANAGE_TOOLKIT")
                            && ThisAddin.WebConnect.isCurUserFuncTypeAccessible("MANAGE_TOOLKIT_EXPORTSYSTEMLOG");
                        // Export needs both the toolkit right and the export-log right.
                        if (isShowExport)
                        {
                            close.Location = new Point(((Button)dlg.AcceptButton).Left - 115, detailsButton.Location.Y);
                            close.Size = detailsButton.Size;
                            close.Text = SeldaRa.Export_System_Log;
                            close.Click += (o, a) =>
                            {

                                // The dialog is hidden while the export and its save dialog run,
                                // then shown again.
                                dlg.Hide();
                                exportSystemLog();
                                dlg.Show();
                            };
                            dlg.Controls.Add(close);
                        }
                        // The standard details panel is replaced: its button is hidden, and its
                        // text is read below to extend the server stack trace.
                        detailsButton.Hide();
                        //服务端信息
                        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                        // Read once while the dialog is built; this needs the private details
                        // TextBox field to exist.
                        string errorDetail = (dlg.GetType().GetField("details", flag).GetValue(dlg) as TextBox).Text;
                        Button server = new Button();

                        if (isShowError)
                        {
                            // The server button goes left of the export button when both exist,
                            // otherwise directly left of the accept button.
                            if (isShowExport)
                            {
                                server.Location = new Point(close.Left - 115, detailsButton.Location.Y);
                            }
                            else
                            {
                                server.Location = new Point(((Button)dlg.AcceptButton).Left - 115, detailsButton.Location.Y);
                            }
                            server.Size = detailsButton.Size;
                            server.Text = SeldaRa.ExceptionUtil_Application_ThreadException_ServerInfo;
                            // Captured while the dialog is built, joining the server stack trace
                            // and the local details text for the form opened by the button.
                            string serveException = ((e.Exception as RemoteInvokerException)).ServerStackTrace + errorDetail;
                            server.Click += (o, a) =>
                            {
                                dlg.Hide();
                                using (ServerExceptionForm dlg2 = new ServerExceptionForm())
                                {
                                    dlg2.ExceptionText = serveException;
                                    dlg2.ShowDialog();
                                }
                                dlg.Show();
                            };
                            dlg.Controls.Add(server);
                        }
                    }
                }
                // For remote exceptions this is the only place the dialog is shown modally.
                dlg.ShowDialog();
            }
        }

    }

    /// <summary>
    /// Wraps the cause as InnerException with an empty message; the handler matches it by type and
    /// shows a fixed permission text.
    /// </summary>
    public class CreateActiveException : System.Exception
    {
        public CreateActiveException(System.Exception e) : base(string.Empty,e)
        {

        }
    }

}
