/*
 * Forwards script calls to a CellTransferManagerForm: each method hands its argument to the form
 * held from the constructor and returns the form's result unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Talsarix.WebClient.Util;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Windows.Forms;

namespace SeldeRia.TransferValue
{
    /// <summary>
    /// ComVisible exposes the public members below to COM clients, such as a script host.
    /// </summary>
    [ComVisible(true)]
    public class CellTransferManagerScriptHelper
    {
        /// <summary>
        /// webView2Control控件
        /// </summary>
        public CellTransferManagerForm ValueForm;
        /// <summary>
        /// 构造CellTransferManagerScriptHelper实例
        /// </summary>
        /// <param name="valueForm"></param>
        public CellTransferManagerScriptHelper(CellTransferManagerForm valueForm)
        {
            ValueForm = valueForm;
        }

        public string getParameters()
        {
            return ValueForm.GetOutputParameters();
        }

        /// <summary>
        /// With no argument, the address passed on is an empty string.
        /// </summary>
        public string selectRelatedCell(string address = "")
        {
            return ValueForm.selectRelatedCell(address);
        }
        public void activeSelectCell(string address)
        {
            ValueForm.ActiveSelectCell(address);
        }
    }
}
