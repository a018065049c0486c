/*
 * Supplies the data for a drag from Excel in the "XML Spreadsheet" clipboard format. When a drop
 * target asks for that format, the overridden GetData passes the request to the parameterless
 * GetData, which returns a UTF-8 MemoryStream. That stream holds either a cached default
 * spreadsheet XML or the current selection's persisted XML. DragDropArgs carries node lists and
 * add-in status for drag-drop events.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SeldeRia
{
    public class DragDropArgs : EventArgs
    {
        public List<WordAddInBase.Tree.AsyncTreeNode> nodes;
        public List<WordAddInBase.Tree.AsyncTreeNode> otherNodes;
        public AddinWebConnect addinStatus;

    }

    internal class DropData : DataObject
    {
        // XML Spreadsheet format
        protected static string Format_Name = "XML Spreadsheet";
        /// <summary>
        /// Loaded from the embedded resource on first use by GetDefaultXml, then shared by all
        /// instances.
        /// </summary>
        protected static string DefaultSpreadSheet;

        private static string GetDefaultXml()
        {
            if (DefaultSpreadSheet == null)
            {
                DefaultSpreadSheet = ExcelAddin.ReadRessourceFile("SeldeRia.Resource.DefaultSpreadSheet.xml");
            }

            return DefaultSpreadSheet;
        }

        /// <summary>
        /// Makes the very first GetData call return the default XML, whatever the mouse state.
        /// </summary>
        private bool first = true;

        public DropData() : base(string.Empty) { }

        public object Style
        {
            get;
            set;
        }

        public object GetData()
        {
            //拖动时cells对象为空，无法从中获取data，使用默认xml替代
            string xml = null;
            // While a left or middle button is held (drag still in progress) the default XML is
            // served; only after release is the real selection read.
            if (first || (Control.MouseButtons == MouseButtons.Left || Control.MouseButtons == MouseButtons.Middle))
            {
                first = false;
                xml = GetDefaultXml();
                return new MemoryStream(Encoding.UTF8.GetBytes(xml));
            }

            var areas = ExcelAddin.ThisAddin.Application.Selection as NetOffice.ExcelApi.Range;
            // Selection is not a cell range, so the default XML is used instead.
            if (areas == null)
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(GetDefaultXml()));
            }

            // Excel serializes the selected cells as spreadsheet XML, the same format this object
            // advertises.
            xml = (string)areas.Value(NetOffice.ExcelApi.Enums.XlRangeValueDataType.xlRangeValueMSPersistXML);
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        public string GetDataString()
        {
            StringBuilder strb = new StringBuilder();
            // If Selection is not a range, the access below throws, and the empty text built so
            // far is returned.
            try
            {

                var areas = ExcelAddin.ThisAddin.Application.Selection as NetOffice.ExcelApi.Range;
                int rows = areas.Rows.Count;
                int cols = areas.Columns.Count;
                for (int i = 0; i < rows; i++)
                {
                    if (i != 0)
                    {
                        strb.Append("\r\n");
                    }
                    for (int j = 0; j < cols; j++)
                    {
                        if (j != 0)
                        {
                            strb.Append("\t");
                        }
                        strb.Append("");
                    }
                }
            }
            catch (Exception)
            { }
            return strb.ToString();
        }

        public override object GetData(string format, bool autoConvert)
        {
            if (Format_Name == format)
            {
                return GetData();
            }

            return null;
        }

        /// <summary>
        /// Advertises the spreadsheet format so drop targets request it; other formats fall back to
        /// the base object, although GetData returns null for them.
        /// </summary>
        public override bool GetDataPresent(string format)
        {
            if (Format_Name == format)
            {
                return true;
            }

            return base.GetDataPresent(format);
        }
    }
}
