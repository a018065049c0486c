/*
 * Uses public string fields, not properties, and has no logic; instances are stored by key in
 * WorkbookBindData.SelfQueryOperationLogs.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryOperationLog
	{
        public string id;
        public string operationTime;
        public string operationType;
        public string queryId;
        public string queryName;
        public string queryAlias;
        public string queryType;
    }
}
