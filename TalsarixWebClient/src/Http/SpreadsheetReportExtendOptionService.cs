using System;
using System.Collections.Generic;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// Options a server extension may add to the spreadsheet add-in: help address, tree menu
    /// entries and the default root of the save dialog. Callers ask HasExtend first.
    /// </summary>
    public class SpreadsheetReportExtendOptionService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "SpreadsheetReportExtendOptionService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        private bool? _hasExtend;

        public SpreadsheetReportExtendOptionService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// Whether the server has such an extension; asked once per service object. A server that
        /// cannot answer has none.
        /// </summary>
        public bool HasExtend
        {
            get
            {
                if (_hasExtend == null)
                {
                    try
                    {
                        _hasExtend = InvokeMethod<bool>("hasExtend");
                    }
                    catch (Exception)
                    {
                        _hasExtend = false;
                    }
                }
                return _hasExtend.Value;
            }
        }

        public string getHelpUrl()
        {
            return InvokeMethod<string>("getHelpUrl");
        }

        /// <summary>
        /// Menu key to enabled, for the tree node nodeId.
        /// </summary>
        public Dictionary<string, bool> getContextMenuList(string nodeId)
        {
            return InvokeMethod<Dictionary<string, bool>>("getContextMenuList", nodeId);
        }

        public bool getIsDefaultSelectSelf()
        {
            return InvokeMethod<bool>("getIsDefaultSelectSelf");
        }
    }
}
