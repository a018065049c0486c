/*
 * Builds the JSON parameter list used to refresh an Excel analysis report from a workbook. The
 * parameter values are looked up in this order: the values stored in the workbook's bind data,
 * then the default parameters from the workbook's settings XML, then the report context's output
 * parameters. When showParamPanel is set, the remote report is opened first and a parameter dialog
 * is shown on the wait form's thread. The values accepted there are written back to the bind data,
 * and if the user cancels, null is returned.
 */
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Talsarix.Core;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using WordAddInBase.Util;

namespace SeldeRia.Helper
{
    class ParamsHelper
    {

        public static JArray GetExcelAnalysisRefreshParams(NetOffice.ExcelApi.Workbook workbook, bool showParamPanel, ReportContext context, SpreadSheetReportModuleService service, string reportId)
        {
            JArray paramsJarry = new JArray();
            // data is the workbook's bind data. It is read here and written back later, when the
            // dialog is accepted and when PageId is reset.
            var data= ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
            //参数提示中允许用户进行取消刷新和编辑。
            Waiting waitForm = WaitService.GetForm();
            WaitService.SetWaitFormCaption(SeldaRa.ExcelAddin_ProcessParams); //"处理参数"

            string ParamsInfo = "";
            string DefaultParamsInfo = "";
            string settingsXml = ReportHelper.GetSettingsXml(workbook);
            XmlDocument settingsDoc = new XmlDocument();
            settingsDoc.LoadXml(settingsXml);
            // DefaultParamsInfo stays "" when the settings have no Params element or no
            // DefaultParamSetting element.
            XmlElement paramsNode = settingsDoc.SelectSingleNode("//Params") as XmlElement;
            if (paramsNode != null)
            {

                // The leading // searches the whole settings document, not only the children of
                // Params; this search runs only when a Params element exists.
                XmlElement defaultParamSettingNode = paramsNode.SelectSingleNode("//DefaultParamSetting") as XmlElement;
                if (defaultParamSettingNode != null)
                {
                    DefaultParamsInfo = defaultParamSettingNode.InnerText;
                }
            }

            if (showParamPanel) //弹出报表参数界面
            {
                // When the panel is shown, the context passed in is replaced by the freshly opened
                // report, and that context also serves the output-parameter fallback further down.
                context = ExcelAnalysisHelper.OpenRemoteReport(service, reportId); 
                //如果存储在excel的sheet中的参数值为空或{},则取报表的默认参数值来弹出参数面板
                string paramString = data.ExecParamsInfo;
                // For the dialog's preparation, both an empty value and "{}" fall back to the
                // report's default parameters.
                if ((String.IsNullOrEmpty(paramString)) || (paramString == "{}"))
                {
                    paramString = DefaultParamsInfo;
                }
                //从{paramList:[], paramsLayout:[]}中取出参数布局
                String paramsLayout = "";
                // context.settings must hold JSON. A missing or non-string paramsLayout falls back
                // to "[]", an empty layout.
                JToken contextResult = JsonConvert.DeserializeObject<JToken>(context.settings.ToString());
                try
                {
                    paramsLayout = contextResult.Value<string>("paramsLayout") ?? "[]";
                }
                catch (Exception e1)
                {
                    paramsLayout = "[]";
                }

                // paramString must be JSON that maps keys to parameter objects; otherwise
                // DeserializeObject throws here.
                Dictionary<string, Newtonsoft.Json.Linq.JToken> dicParams = JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JToken>>(paramString);
                Dictionary<string, Newtonsoft.Json.Linq.JToken> dicParamsByLayout = new Dictionary<string, Newtonsoft.Json.Linq.JToken>();

                CellJsonObj[][] paramsLayoutJson = JsonConvert.DeserializeObject<CellJsonObj[][]>(paramsLayout);

                if (paramsLayoutJson != null)
                {
                    // 唯一标识或别名 （aru） ， 参数value和displayvalue（vd）
                    for (int r = 0; r < paramsLayoutJson.Length; r++)
                    {
                        for (int c = 0; c < paramsLayoutJson[r].Length; c++)
                        {
                            CellJsonObj cell = paramsLayoutJson[r][c];
                            string id = cell.id;
                            string alias = cell.alias;
                            string name = cell.name;
                            if (id != "EMPTY")
                            {
                                if (dicParams != null)
                                {
                                    //优先按alias值匹配当前参数值
                                    if (dicParams.ContainsKey(alias))
                                    {
                                        dicParamsByLayout.Add(alias, dicParams[alias]);
                                        continue;
                                    }
                                    // 为了兼容旧版文件，参数值还支持按参数唯一标识和按参数名称匹配 
                                    else if (dicParams.ContainsKey(id))
                                    {
                                        dicParamsByLayout.Add(id, dicParams[id]);
                                        continue;
                                    }
                                    else if (dicParams.ContainsKey(name))
                                    {
                                        dicParamsByLayout.Add(name, dicParams[name]);
                                        continue;
                                    }
                                }
                                // eg：{id:”过滤参数1“, value:200, displayValue:”200“, alias:”参数二“, type: 1, isDefault: true}， height:false，name:过滤参数1，alias:参数二 
                                Parameter[] paramList = service.ParameterPanelService.getParameterList();
                                if (paramList != null)
                                {
                                    for (int pi = 0; pi < paramList.Count(); pi++)
                                    {
                                        Parameter param = paramList[pi];
                                        if (String.IsNullOrEmpty(param.alias))
                                        {
                                            param.alias = param.name;
                                        }
                                        if ((param.alias == alias) && (!dicParamsByLayout.ContainsKey(alias)))
                                        {
                                            object v1 = new
                                            { id = param.id, isDefault = false, alias = alias, values = new { value = param.value, displayValue = param.displayValue } };
                                            dicParamsByLayout.Add(alias, JToken.Parse(JsonConvert.SerializeObject(v1)));
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                foreach (var kv in dicParamsByLayout)
                {
                    kv.Value["isDefault"] = false;
                }
                String symbol = JsonConvert.SerializeObject(dicParamsByLayout); //新文档中还不知道参数提示是否应该修改

                bool isreturn = false;
                // If the wait form has already been closed, the refresh counts as cancelled and
                // null is returned before any dialog is shown.
                if (waitForm.isClose)
                {
                    return null;
                }
                // The dialog runs on the wait form's thread through Invoke. A return inside the
                // lambda only leaves the lambda, so the isreturn flag carries the cancel result
                // out and is checked after Invoke.
                waitForm.Invoke(new Action(() =>
                {
                    //根据sheet参数Excel_Analysis_Report_ExecParamsInfo显示参数面板
                    using (ParameterSetting.ParameterSettingForm parameterSettingForm = new ParameterSetting.ParameterSettingForm(false))
                    {
                        ExcelAddin.ThisAddin.SetBrowserEmulation();
                        // The dialog starts from the stored execution values, not from
                        // paramString. Its last argument is true while those values have never
                        // been updated.
                        parameterSettingForm.initWebBrower(workbook, ExcelAddin.ThisAddin.WebConnect, reportId, data.ExecParamsInfo, true,
                            data.SyncExecParamsInfoToDefault, !data.IsExecParamsInfoUpdated);
                        DialogResult result = parameterSettingForm.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            //参数面板中的值设置到当前报表sheet的"Excel_Analysis_Report_ExecParamsInfo"中
                            data.ExecParamsInfo = parameterSettingForm.paramvalues;
                            ParamsInfo = data.ExecParamsInfo;

                            data.SyncExecParamsInfoToDefault = parameterSettingForm.syncExecParamsInfoToDefault;
                            // With sync turned on, the accepted values are also written into the
                            // report settings and copied to the bind data's defaults.
                            if (data.SyncExecParamsInfoToDefault) //参数更新到分析报表中
                            {
                                parameterSettingForm.WriteSetting(workbook, false);
                                data.DefaultParamsInfo = data.ExecParamsInfo;
                            }
                            isreturn = false;
                        }
                        else
                        {
                            isreturn = true;
                            return;
                        }
                    }
                }));
                if (isreturn)
                {
                    return null;
                }
            }

            // Every refresh starts again from page 0.
            data.PageId = 0;

            var paramItemList = new Dictionary<string, string[]>();
            ParamsInfo = data.ExecParamsInfo;

            // Example: if ExecParamsInfo is "" and DefaultParamSetting holds "{}", ParamsInfo
            // becomes "{}". That is not empty, so the else branch runs and the result is an empty
            // JArray, not the output parameters.
            if (String.IsNullOrEmpty(ParamsInfo))
            {
                ParamsInfo = DefaultParamsInfo;
            }
            if (String.IsNullOrEmpty(ParamsInfo)) //参数提示为空，取报表的默认参数值
            {
                // When the panel is not shown, context is the caller's value and may be null; in
                // that case the result is empty.
                if (context != null && context.outputParameters != null)
                {
                    var arrayParams = context.outputParameters as JArray;
                    for (int i = 0; i < arrayParams.Count; i++)
                    {
                        var jobj = arrayParams[i] as JObject;
                        // Entries are keyed by the "id" field, so a later entry with the same id
                        // replaces an earlier one.
                        paramItemList[(string)jobj["id"]] = new[] { (string)jobj["value"], (string)jobj["displayValue"], (string)jobj["alias"] };
                    }
                }
            }
            else
            {  // 参数面板中的值可能是从JS中传过来的，已经结成JSON字符串
                Dictionary<string, Newtonsoft.Json.Linq.JToken> dicParams = JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JToken>>(ParamsInfo);
                if (dicParams != null)
                {
                    foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> kv in dicParams)
                    {
                        // Each value must hold a values object; a missing one makes the indexer
                        // throw. Example:
                        // {"p1":{"alias":"A","values":{"value":"200","displayValue":"200"}}} gives
                        // the key p1 with ["200","200","A"].
                        paramItemList[kv.Key] = new[] { (string)(kv.Value["values"]["value"]), (string)(kv.Value["values"]["displayValue"]), (string)(kv.Value["alias"]) };
                    }
                }
            }
            
            // Each entry becomes an object with id, value, displayValue and, when present, alias;
            // for example, {"id":"p1","value":"200","displayValue":"200","alias":"A"}.
            foreach (KeyValuePair<string, string[]> param in paramItemList)
            {
                var p = new JObject();
                p.Add("id", param.Key);
                p.Add("value", param.Value[0]);
                p.Add("displayValue", param.Value[1]);
                if (param.Value.Length > 2)
                {
                    p.Add("alias", param.Value[2]);
                }
                paramsJarry.Add(p);
            }

            return paramsJarry;
        }
    }
}
