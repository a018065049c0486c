/*
 * Converts an HTML table into a rectangular grid of strings, with merged cells spread over the
 * slots they cover. The HTML is parsed with HtmlAgilityPack, and only the first table found under
 * body/div is read. The grid width comes from the first row's cells, and each row is filled left
 * to right, skipping slots that earlier row-spanning cells have already taken. Parse time and
 * total time are measured with ProfilerHelper and written to the debug log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetOffice.ExcelApi;
using Talsarix.WebClient.Http;
using Talsarix.WebClient;
using SeldeRia.Helper;
using HtmlAgilityPack;
using System.Windows.Forms;
using NetOffice.OfficeApi.Enums;
using NetOffice.ExcelApi.Enums;
using NetOffice.OfficeApi;
using Font = System.Drawing.Font;
using Range = NetOffice.ExcelApi.Range;
using SeldeRia.Module;
using static SeldeRia.ExcelAddin;
using SeldeRia.ParameterSetting;

namespace SeldeRia.Helper
{
    class HtmlHelper
    {
        /// <summary>
        /// html解析为2维string数组
        /// </summary>
        /// <param name="hrml"></param>
        /// <returns></returns>
        public static string[][] HtmlTableToArray(Worksheet sheet, string hrml)
        {
            ProfilerHelper.Start("HtmlTableToArray");
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            string[][] valuesList = null;
            ProfilerHelper.Start("LoadHtml");
            doc.LoadHtml(hrml);
            var t1 = ProfilerHelper.End("LoadHtml");
            // If no table matches, childList is null, no grid is built, and the method returns
            // null; the same happens when the table has no direct tr children.
            HtmlAgilityPack.HtmlNodeCollection childList = doc.DocumentNode.SelectNodes("//body/div/table");
            if (childList != null)
            {
                HtmlAgilityPack.HtmlNode table = childList[0];
                HtmlAgilityPack.HtmlNodeCollection rows = table.SelectNodes("tr");
                if (rows != null)
                {
                    int cols = 0;
                    // The grid width is the sum of the first row's colspans; for example, <td
                    // colspan="2"> followed by a plain <td> gives cols = 3.
                    foreach (HtmlAgilityPack.HtmlNode tdNode in rows[0].ChildNodes.Where(m => m.OriginalName.ToLower() == "td"))
                    {
                        HtmlAttribute colSpanAttr = tdNode.Attributes["colspan"];
                        // A colspan or rowspan that is not an integer makes Int32.Parse throw, and
                        // that exception is not caught here.
                        int colSpan = colSpanAttr != null ? Int32.Parse(colSpanAttr.Value) : 1;
                        cols += colSpan;
                    }
                    int nRows = rows.Count;
                    // Every slot starts as null, and null means free; the filling loop below
                    // relies on this to find where each cell goes.
                    valuesList = new string[nRows][];
                    for (int i = 0; i < nRows; i++)
                    {
                        valuesList[i] = new string[cols];
                    }
                    for (int si = 0; si < nRows; si++)
                    {
                        HtmlAgilityPack.HtmlNode row = rows[si];
                        List<HtmlAgilityPack.HtmlNode> tdNodes = row.ChildNodes.Where(m => m.OriginalName.ToLower() == "td").ToList();
                        for (int j = 0; j < tdNodes.Count; j++)
                        {
                            HtmlAgilityPack.HtmlNode tdNode = tdNodes[j];
                            // 获取单元格合并信息
                            HtmlAttribute colSpanAttr = tdNodes[j].Attributes["colspan"];
                            int colSpan = colSpanAttr != null ? Int32.Parse(colSpanAttr.Value) : 1;
                            HtmlAttribute rowSpanAttr = tdNodes[j].Attributes["rowspan"];
                            int rowSpan = rowSpanAttr != null ? Int32.Parse(rowSpanAttr.Value) : 1;
                            // 获取单元格值
                            HtmlAttribute idAttr = tdNodes[j].Attributes["id"];
                            // The cell value is taken from the td's id attribute, not from its
                            // inner text, with entities decoded; a td without an id gives "".
                            string value = idAttr != null ? idAttr.DeEntitizeValue : "";
                            // 合并单元格处理
                            int columnIndex = -1;
                            for (int x = si; x < si + rowSpan; x++)
                            {
                                for (int y = j; y < j + colSpan; y++)
                                {
                                    // A search that runs past the end of a row, or a rowspan
                                    // reaching past the last row, throws IndexOutOfRangeException,
                                    // which is swallowed; that slot is then not written.
                                    try
                                    {
                                        int start = columnIndex == -1 ? y : columnIndex;
                                        while (true)
                                        {
                                            if (valuesList[x][start] == null)
                                            {
                                                valuesList[x][start] = value;
                                                value = "";
                                                if (columnIndex != -1)
                                                    break;
                                                columnIndex = start;
                                                break;
                                            }
                                            start++;
                                        }
                                    }
                                    catch (Exception e1)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // t1 covers only LoadHtml, while t2 covers the whole conversion including the load.
            var t2 = ProfilerHelper.End("HtmlTableToArray");
            NLog.LogManager.GetCurrentClassLogger().Debug(SeldaRa.HtmlHelper_LoadHtmlTimeConsuming + "：" + t1 + " " + SeldaRa.HtmlHelper_ParseHtmlToArray + "：" + t2);
            return valuesList;
        }
    }
}
