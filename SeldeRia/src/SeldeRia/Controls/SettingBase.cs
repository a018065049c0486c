/*
 * Base form for settings dialogs in a spreadsheet add-in. It converts colors between "r,g,b"
 * strings and hex text boxes, and checks input controls, recursing through tab pages, group boxes
 * and panels, according to the tag each control carries. It records the geometry of the current
 * selection for a new control, and rewrites the workbook's settings XML so that a given parameter
 * is hidden and removed from the parameter layout. The shared state is paramsObjs: GetParamsObject
 * loads it lazily, and CheckParamsIsUsed reads it without a null check, so GetParamsObject must
 * succeed first. Error messages find the caption of the offending field by turning the control's
 * name into a matching label name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using Newtonsoft.Json;
using System.Xml;
using SeldeRia.Helper;
using System.Drawing;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient;
using Newtonsoft.Json.Linq;
using SeldeRia.FiledProperty;


namespace SeldeRia.Controls
{
    public class SettingBase : FormBase
    {
        /// <summary>
        /// Font size choices as strings, ready to be used directly as combo box items.
        /// </summary>
        protected string[] fontSize = new string[] {
            "8","9","10","11","12","14","16","18","20","24","26","28","36","48","72"
        };

        /// <summary>
        /// Maps each localized display name to a font style string; the combined style is written
        /// as "Bold|Italic".
        /// </summary>
        protected Dictionary<string, string> fontFigure = new Dictionary<string, string>{
            {SeldaRa.ControlsSettingForm_FontFigure_Regular,"Regular"},
            {SeldaRa.ControlsSettingForm_FontFigure_Italic,"Italic"},
            {SeldaRa.ControlsSettingForm_FontFigure_Bold,"Bold"},
            {SeldaRa.ControlsSettingForm_FontFigure_BoldAndItalic,"Bold|Italic"},
        };

        /// <summary>
        /// Maps each localized display choice for the browser height to its stored value, "auto" or
        /// "fix".
        /// </summary>
        protected Dictionary<string, string> comboBoxBrowserHeighDic = new Dictionary<string, string>{
            {SeldaRa.ControlsSettingForm_Front_SelfAdaption, "auto"},
            {SeldaRa.ControlsSettingForm_Front_Fix, "fix"},
        };

        public SettingBase()
        {
        }

        public ControlField controlField { get; protected set; }
        /// <summary>
        /// Parameter objects of the active workbook. It stays null until GetParamsObject succeeds,
        /// and it is cached after that.
        /// </summary>
        protected GlobalResObjDict paramsObjs { get; set; }

        /// <summary>
        /// InitPosition fills this and the next three values with the geometry of the selection in
        /// the sheet.
        /// </summary>
        protected float left { get; set; }
        protected float top { get; set; }
        protected float width { get; set; }
        protected float height { get; set; }
        protected bool IsInitFinish { get; set; }
        protected string shapeName { get; set; }
        /// <summary>
        /// InitPosition sets this to true.
        /// </summary>
        protected bool newControl { get; set; }

        protected delegate void HideInvoke();
        /// <summary>
        /// Sleeps 200 ms on the calling thread, then hides the form. When called from a thread
        /// other than the UI thread, it marshals Hide through Invoke. When called on the UI thread,
        /// the UI is blocked for the length of the sleep.
        /// </summary>
        protected void HideLazy()
        {
            System.Threading.Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new HideInvoke(this.Hide));
            }
            else
            {
                this.Hide();
            }
        }
        /// <summary>
        /// Shows an "r,g,b" string as a colored, hex-labelled text box. A component that fails to
        /// parse stays 0, and fewer than three parts gives black. Example: "255,128,0" becomes ARGB
        /// 0xFFFF8000, so the text is "#FF8000".
        /// </summary>
        protected virtual void RGB(TextBox textBox, string colorStr)
        {
            int r = 0;
            int g = 0;
            int b = 0;
            if (!string.IsNullOrEmpty(colorStr))
            {
                string[] param = colorStr.Split(',');
                if (param.Length >= 3)
                {
                    int.TryParse(param[0], out r);
                    int.TryParse(param[1], out g);
                    int.TryParse(param[2], out b);
                }
                textBox.BackColor = Color.FromArgb(255, r, g, b);
                // Alpha is fixed at 255, so the hex text of ToArgb always has 8 digits starting
                // with "FF". Substring(2) drops the alpha pair.
                textBox.Text = "#"+textBox.BackColor.ToArgb().ToString("X").Substring(2);
            }
            else
            {
                textBox.Text = "";
                // For an empty string, the text is cleared and the default back color is read from
                // a freshly created TextBox.
                textBox.BackColor = new TextBox().BackColor;
            }
        }

        /// <summary>
        /// Inverse of RGB. It accepts "RRGGBB" or "#RRGGBB" and returns "r,g,b"; empty text is
        /// returned unchanged. Example: "#FF8000" gives "255,128,0".
        /// </summary>
        protected virtual string ParseRGB(TextBox textBox)
        {
            string colorStr = textBox.Text;
            if (string.IsNullOrEmpty(colorStr))
            {
                return colorStr;
            }

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9a-fA-F]{6}$");
            if (regex.IsMatch(colorStr))
            {
                colorStr = "#" + colorStr;
            }

            regex = new System.Text.RegularExpressions.Regex("^#[0-9a-fA-F]{6}$");
            if (!regex.IsMatch(colorStr))
            {
                // Invalid input finds the label named "label" plus the text box name after its
                // "textBox" prefix, and throws PropertyException with that label's text minus its
                // last character.
                var label = (this.Controls.Find("label" + textBox.Name.Substring("textBox".Length), true)[0] as Label);
                throw new PropertyException(label.Text.Substring(0, label.Text.Length-1));
            }
            uint number = Convert.ToUInt32(colorStr.Substring(1), 16);
            // OR-ing with -16777216 (0xFF000000) makes the color opaque, so R, G and B are read
            // from the low 24 bits.
            Color color = Color.FromArgb((int)number| -16777216);
            return string.Format("{0},{1},{2}", color.R, color.G, color.B); ;
        }

        /// <summary>
        /// Loads the workbook parameter objects once. If that fails, it shows a message and returns
        /// false, and paramsObjs stays null so that the next call tries again.
        /// </summary>
        protected virtual bool GetParamsObject()
        {
            if (paramsObjs == null)
            {
                try
                {
                    paramsObjs = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
                }
                catch
                {
                    MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Updates the settings XML so that the parameter given by paramId/paramAlias goes into the
        /// Hidden list and out of the Layout grid, then saves the XML back to the workbook.
        /// Throughout, ids are compared by their last dot-separated segment.
        /// </summary>
        protected virtual bool CheckParamsIsUsed(string paramId, string paramAlias)
        {
            // The short id is the last segment, for example "a.b.c" gives "c".
            var keys = paramId.Split('.');
            var id = keys[keys.Length - 1];
            string cellsStr = SeldeRia.Helper.ReportHelper.GetSettingsXml(ExcelAddin.ThisAddin.ActiveWorkbook);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(cellsStr);
            XmlElement spts = (XmlElement)doc.SelectSingleNode("//Params");
            XmlElement hiddenNode = (XmlElement)doc.SelectSingleNode("//Hidden");
            XmlElement layoutNode = (XmlElement)doc.SelectSingleNode("//Layout");
            XmlElement defaultParaSettingNode = (XmlElement)doc.SelectSingleNode("//DefaultParamSetting");
            XmlElement bindsNode = (XmlElement)doc.SelectSingleNode("//Binds");
            // Takes the existing-settings path when any of Hidden, Layout or DefaultParamSetting
            // exists. Otherwise the else branch builds Params, Hidden and Layout from scratch.
            if (hiddenNode != null || layoutNode != null || defaultParaSettingNode != null)
            {
                bool isContain = false;
                // When only DefaultParamSetting exists, an empty "[]" Layout is added under Params
                // so that the layout pass below still runs.
                if (hiddenNode == null && layoutNode == null && defaultParaSettingNode != null)
                {
                    //需要给参数布局节点填默认值
                    layoutNode = doc.CreateElement("Layout");
                    spts.AppendChild(layoutNode);
                    layoutNode.AppendChild(doc.CreateTextNode("[]"));
                }
                // Collects the short ids that must not get a new layout row: hidden ones, bound
                // names, and those already placed in the layout.
                List<string> hiddenParams = new List<string>();
                string[] strs = null;
                if (hiddenNode != null)
                {
                    // The text of Hidden is a JSON array of parameter ids. strs keeps the full
                    // entries for the later passes.
                    var hiddenStr = hiddenNode.ChildNodes[0].Value;
                    strs = JsonConvert.DeserializeObject<string[]>(hiddenStr);
                    if (strs != null)
                    {
                        foreach (var str in strs)
                        {
                            var pIds = str.Split('.');
                            var pId = pIds[pIds.Length - 1];
                            hiddenParams.Add(pId);
                        }
                    }
                }

                if (bindsNode != null)
                {
                    // Each element child of Binds contributes its name attribute.
                    for (var child = bindsNode.FirstChild; child != null; child = child.NextSibling)
                    {
                        if (child is XmlElement)
                        {
                            var bindNode = child as XmlElement;
                            var name = bindNode.GetAttribute("name");

                            hiddenParams.Add(name);
                        }
                    }
                }

                if (layoutNode != null)
                {
                    var layoutNodeSubNode = layoutNode.FirstChild;
                    // The layout JSON may be stored either as CDATA or as a plain text node.
                    string cellStr = layoutNodeSubNode is XmlCDataSection ? (layoutNodeSubNode as XmlCDataSection).Value : (layoutNodeSubNode as XmlText).Value;
                    var cells = JsonConvert.DeserializeObject<CellJsonObj[][]>(cellStr);
                    List<CellJsonObj[]> rows = new List<CellJsonObj[]>();
                    // Rebuilds the grid from the existing rows. A cell survives only if its short
                    // id equals some parameter's Name, and its alias is then refreshed from that
                    // parameter. Rows left with no cells are dropped.
                    for (int i = 0; i < cells.Length; i++)
                    {
                        List<CellJsonObj> cs = new List<CellJsonObj>();
                        for (int j = 0; j < cells[i].Length; j++)
                        {
                            var cid = cells[i][j].id;
                            var cids = cid.Split('.');
                            var cCid = cids[cids.Length - 1];

                            foreach(var p in paramsObjs.ParamDict)
                            {
                                if(p.Value .Name == cCid)
                                {
                                    cells[i][j].alias = p.Value.Alias;
                                    cs.Add(cells[i][j]);
                                    hiddenParams.Add(cCid);
                                }
                            }
                           
                        }

                        if (cs.Count > 0)
                        {
                            rows.Add(cs.ToArray());
                        }
                    }

                    // isContain records whether the target parameter exists, matched by short id
                    // or alias. Every other parameter not yet hidden, bound or laid out gets its
                    // own one-cell, left-aligned row.
                    foreach (var p in paramsObjs.ParamDict)
                    {
                        var pid = p.Value.Id;
                        var pids = pid.Split('.');
                        var pCid = pids[pids.Length - 1];
                        if (pCid == id || p.Value.Alias == paramAlias)
                        {
                            isContain = true;                                                     
                        }

                        if (pCid != id && p.Value.Alias != paramAlias&& !hiddenParams.Contains(pCid))
                        {
                            var cs = new List<CellJsonObj>();
                            cs.Add(
                                new CellJsonObj()
                                {
                                    align = "left",
                                    name = p.Value.Name,
                                    colspan = 1,
                                    id = p.Value.Id,
                                    alias = p.Value.Alias
                                }
                            );
                            rows.Add(cs.ToArray());
                        }
                    }

                    // Second pass over the rebuilt grid. It removes the target cell, which also
                    // sets isContain, and any cell whose short id matches an entry in the Hidden
                    // list.
                    cells = rows.ToArray();
                    if(cells != null)
                    {
                        for(int i=0;i<cells.Length;i++)
                        {
                            var row = cells[i].ToList();
                            for (int j=0;j<row.Count;j++)
                            {
                                var cid = row[j].id;
                                var cids = cid.Split('.');
                                var cCid = cids[cids.Length - 1];
                                if (cCid == id|| row[j].alias == paramAlias)
                                {
                                    isContain = true;
                                    row.Remove(row[j]);
                                }
                                else if(strs!=null&&strs.Length>0)
                                {
                                    foreach(var s in strs)
                                    {
                                        // Stops scanning the Hidden entries once the row has been
                                        // emptied.
                                        if (row.Count == 0)
                                        {
                                            break;
                                        }

                                        var str_ids = s.Split('.');
                                        if (str_ids[str_ids.Length - 1] == cCid)
                                        {
                                            row.Remove(row[j]);
                                            break;
                                        }                                    
                                    }
                                }
                            }
                            cells[i] = row.ToArray();
                        }
                    }
                    // Replaces the Layout content with the reserialized grid, always as a plain
                    // text node.
                    layoutNode.RemoveAll();
                    layoutNode.AppendChild(doc.CreateTextNode(JsonConvert.SerializeObject(cells)));
                }

                // Only when the target was found anywhere is it added to Hidden.
                if (isContain)
                {
                    if (hiddenNode != null)
                    {
                        if (strs == null)
                        {
                            // The Hidden text deserialized to null, so the list becomes just
                            // paramId.
                            strs = new string[] { paramId };
                        }
                        else
                        {
                            // Rebuilds the Hidden list. An entry is kept only when its short id
                            // matches the short id or the alias of a current parameter, so entries
                            // for parameters that no longer exist drop out. hiddenParamIds holds
                            // the full entries and hiddenIds their short ids.
                            List<string> hiddenParamIds = new List<string>();
                            List<string> hiddenIds = new List<string>();
                            for (int i = 0; i < strs.Length; i++)
                            {
                                var id_ids = strs[i].Split('.');
                                var id_id = id_ids[id_ids.Length - 1];
                                var ps = this.paramsObjs.ParamDict.Values.ToList();
                                foreach (var k in ps)
                                {
                                    var k_ids = k.Id.Split('.');
                                    var k_id = k_ids[k_ids.Length - 1];
                                    if (k_id == id_id || k.Alias == id_id)
                                    {
                                        if (!hiddenParamIds.Contains(id_id))
                                        {
                                            hiddenParamIds.Add(strs[i]);
                                            hiddenIds.Add(id_id);
                                        }                                       
                                    }
                                }
                            }
                           
                            // If the target is already hidden, paramId is added only when no kept
                            // entry ends in its short id. Otherwise both paramId and paramAlias
                            // are added, the alias only if it is not present yet.
                            if (hiddenIds.Contains(id))
                            {
                                bool flag = false;
                                for (int i = 0; i < hiddenParamIds.Count; i++)
                                {
                                    var idKey = hiddenParamIds[i].Split('.');
                                    if (idKey[idKey.Length - 1] == id)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    hiddenParamIds.Add(paramId);
                                }
                            }
                            else
                            {
                                hiddenParamIds.Add(paramId);
                                if (!hiddenParamIds.Contains(paramAlias))
                                {
                                    hiddenParamIds.Add(paramAlias);
                                }
                            }
                            strs = hiddenParamIds.ToArray();
                        }
                        hiddenNode.ChildNodes[0].Value = JsonConvert.SerializeObject(strs);
                    }
                    else
                    {
                        // There is no Hidden node yet, so one is created holding the compact JSON
                        // array [paramId, paramAlias].
                        hiddenNode = doc.CreateElement("Hidden");
                        spts.AppendChild(hiddenNode);
                        strs = new string[] { paramId, paramAlias };
                        hiddenNode.AppendChild(hiddenNode.OwnerDocument.CreateTextNode(new JArray(strs).ToString(Newtonsoft.Json.Formatting.None)));
                    }
                }
            }
            else
            {
                // Fresh settings: every parameter except the target, compared here by its full Id,
                // gets a one-cell row.
                List<List<CellJsonObj>> rows = new List<List<CellJsonObj>>();
                foreach (var r in this.paramsObjs.ParamDict)
                {
                    if (r.Value.Id != paramId)
                    {
                        var cs = new List<CellJsonObj>();
                        cs.Add(
                            new CellJsonObj()
                            {
                                align = "left",
                                name = r.Value.Name,
                                colspan = 1,
                                id = r.Value.Id
                            }
                        );
                        rows.Add(cs);
                    }
                }

                // Params is created if it is missing. AppendChild on an existing node moves it to
                // the end of the document element.
                if (spts == null)
                {
                    spts = doc.CreateElement("Params");
                }

                doc.DocumentElement.AppendChild(spts);
                hiddenNode = doc.CreateElement("Hidden");
                spts.AppendChild(hiddenNode);
                var hs = new string[] { paramId, paramAlias };
                hiddenNode.AppendChild(hiddenNode.OwnerDocument.CreateTextNode(new JArray(hs).ToString(Newtonsoft.Json.Formatting.None)));

                layoutNode = doc.CreateElement("Layout");
                spts.AppendChild(layoutNode);

                // NullValueHandling.Ignore leaves unset cell fields, such as alias, out of the
                // JSON.
                layoutNode.AppendChild(doc.CreateTextNode(JsonConvert.SerializeObject(rows,new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore })));

            }

            // Writes the changed XML back to the active workbook; the method reports true once
            // this is done.
            SeldeRia.Helper.ReportHelper.SetSettingsXml(ExcelAddin.ThisAddin.ActiveWorkbook, doc.InnerXml);
            return true;
        }

        /// <summary>
        /// Checks every tab page in turn and stops at the first page whose controls fail.
        /// </summary>
        protected bool CheckTextBoxVallue(TabControl tabControl)
        {
            foreach (TabPage tab in tabControl.TabPages)
            {
                if (!CheckControlCollection(tab.Controls))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the controls recursively and returns false at the first invalid one, after showing
        /// a message. Only visible, non-empty text boxes with a non-blank tag are checked; the tag
        /// selects the rule.
        /// </summary>
        public bool CheckControlCollection(Control.ControlCollection control)// 检查所有的地址输入框
        {
            foreach (var item in control)
            {
                if (item is TextBox)
                {
                    TextBox currentTextBox = item as TextBox;
                    if (currentTextBox.Visible && !string.IsNullOrEmpty(currentTextBox.Text)
                        && currentTextBox.Tag != null && !string.IsNullOrWhiteSpace(currentTextBox.Tag.ToString()))
                    {
                        if (currentTextBox.Tag.ToString().Trim() == "address")
                        {
                            // An address is "Sheet!Range" split at the last '!'. For example,
                            // "Sheet1!B2" gives sheet "Sheet1" and range "B2". No '!' or an
                            // unknown sheet counts as an error.
                            int index = currentTextBox.Text.LastIndexOf('!');
                            if (index == -1)
                            {
                                AddressError(currentTextBox);
                                return false;
                            }
                            NetOffice.ExcelApi.Worksheet sss = SheetHelper.GetWorkSheet(ExcelAddin.ThisAddin.ActiveWorkbook, currentTextBox.Text.Substring(0, index));
                            if (sss == null)
                            {
                                AddressError(currentTextBox);
                                return false;
                            }
                            try
                            {
                                // An invalid range string throws here and is reported as an
                                // address error.
                                NetOffice.ExcelApi.Range ssss = sss.Range(currentTextBox.Text.Substring(index + 1,
                                currentTextBox.Text.Length - index - 1));
                                // Events are turned off while a single empty cell is given an
                                // empty string value, so no workbook event handlers fire for that
                                // write. The finally block always turns them back on.
                                ExcelAddin.ThisAddin.Application.EnableEvents = false;
                                if (ssss != null && ssss.Count == 1 && ssss.Value == null)
                                {
                                    ssss.Value = "";
                                }
                            }
                            catch
                            {
                                AddressError(currentTextBox);
                                return false;
                            }
                            finally
                            {
                                ExcelAddin.ThisAddin.Application.EnableEvents = true;
                            }
                        }
                        else if (currentTextBox.Tag.ToString().Trim() == "number")
                        {
                            int number = 0;
                            // A "number" tag accepts any text that int.TryParse takes, including
                            // negative values.
                            if (!int.TryParse(currentTextBox.Text, out number))
                            {
                                NumberError(currentTextBox);
                                return false;
                            }
                        }
                        else if (currentTextBox.Tag.ToString().Trim() == "positiveInteger"
                            && currentTextBox.Visible && !string.IsNullOrEmpty(currentTextBox.Text))
                        {
                            // The pattern needs all digits and at least one non-zero digit: "007"
                            // and "12" pass, while "0", "-3" and "1.5" fail.
                            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]*[1-9][0-9]*$");
                            if (!regex.IsMatch(currentTextBox.Text))
                            {
                                PositiveIntegerError(currentTextBox);
                                return false;
                            }
                        }
                    }
                }
                else if (item is ComboBox)
                {
                    var cmb = item as ComboBox;
                    // An "alpha" combo box must hold an integer from 0 to 255. Its label is found
                    // from the part of the name after the "combobox" prefix.
                    if (cmb.Tag != null && cmb.Tag.ToString().Trim() == "alpha" && cmb.Visible && !string.IsNullOrEmpty(cmb.Text))
                    {
                        int number = 0;
                        if (!int.TryParse(cmb.Text, out number)||number>255||number<0)
                        {
                            var label = this.Controls.Find("label" + cmb.Name.Substring("combobox".Length, cmb.Name.Length - "combobox".Length), true)[0] as Label;
                            MessageBox.Show(label.Text.Substring(0, label.Text.Length - 1) + SeldaRa.ControlsSettingForm_Alpha_OutOfRange);
                            return false;
                        }
                    }
                }
                else if (item is GroupBox)
                {
                    // Group boxes and panels are checked recursively with the same rules.
                    if (!CheckControlCollection((item as GroupBox).Controls))
                    {
                        return false;
                    }
                }
                else if (item is Panel)
                {
                    var panel = item as Panel;
                    if (!CheckControlCollection(panel.Controls))
                    {
                        return false;
                    }
                }
            }
            return true;
        }



        /// <summary>
        /// The tag drives CheckControlCollection: "address" turns on sheet-address checking, and an
        /// empty tag turns all checks off for this box.
        /// </summary>
        protected virtual void AdjustAddressTag(bool checkAddress, TextBox targetTextbox)
        {
            if (checkAddress)
            {
                targetTextbox.Tag = "address";
            }
            else
                targetTextbox.Tag = "";
        }

        /// <summary>
        /// Same as AdjustAddressTag, but switches the integer check on or off.
        /// </summary>
        protected virtual void AdjustNumberTag(bool checkNumber, TextBox targetTextbox)
        {
            if (checkNumber)
            {
                targetTextbox.Tag = "number";
            }
            else
                targetTextbox.Tag = "";
        }

        /// <summary>
        /// Builds the label name by removing the first seven characters ("TextBox".Length) of the
        /// box name. For example, "textBoxStart" gives "labelStart". The label text loses its last
        /// character before the error suffix is added.
        /// </summary>
        private void AddressError(TextBox textbox)
        {
            var label = this.Controls.Find("label" + textbox.Name.Substring("TextBox".Length, textbox.Name.Length - "TextBox".Length), true)[0] as Label;
            MessageBox.Show(label.Text.Substring(0, label.Text.Length - 1) + SeldaRa.ControlsSettingForm_AddressError);
        }

        /// <summary>
        /// Same label lookup as AddressError, followed by the positive-integer message.
        /// </summary>
        private void PositiveIntegerError(TextBox textbox)
        {
            var label = this.Controls.Find("label" + textbox.Name.Substring("TextBox".Length, textbox.Name.Length - "TextBox".Length), true)[0] as Label;
            MessageBox.Show(label.Text.Substring(0, label.Text.Length - 1) + SeldaRa.ControlsSettingForm_PositiveInteger);
        }

        /// <summary>
        /// Tries the matching label first. If none exists, it falls back to the radio button with
        /// the same suffix and uses that button's full text.
        /// </summary>
        private void NumberError(TextBox textbox)
        {
            var label1s = this.Controls.Find("label" + textbox.Name.Substring("TextBox".Length, textbox.Name.Length - "TextBox".Length), true);
            string label1Str = string.Empty;
            if (label1s.Length > 0)
            {
                var label = label1s[0] as Label;
                label1Str = label.Text;
                label1Str = label1Str.Substring(0, label1Str.Length - 1);
            }
            else
            {
                var label = this.Controls.Find("radioButton" + textbox.Name.Substring("TextBox".Length, textbox.Name.Length - "TextBox".Length), true)[0] as RadioButton;
                label1Str = label.Text;
            }
            MessageBox.Show(label1Str + SeldaRa.ControlsSettingForm_MustInteger);
        }



        #region 颜色框的基础颜色
        /// <summary>
        /// Preset swatches for the color picker, all fully opaque.
        /// </summary>
        protected List<Color> basicColors = new List<Color>() {
            Color.FromArgb(0xff,255,128,128),
            Color.FromArgb(0xff,255,255,128),
            Color.FromArgb(0xff,128,255,128),
            Color.FromArgb(0xff,0,255,128),
            Color.FromArgb(0xff,128,255,255),
            Color.FromArgb(0xff,0,128,255),
            Color.FromArgb(0xff,255,128,192),
            Color.FromArgb(0xff,255,128,255),

             Color.FromArgb(0xff,255,0,0),
               Color.FromArgb(0xff,255,255,0),
            Color.FromArgb(0xff,128,255,0),
            Color.FromArgb(0xff,0,255,64),
            Color.FromArgb(0xff,0,255,255),
            Color.FromArgb(0xff,0,128,192),
            Color.FromArgb(0xff,128,128,192),
            Color.FromArgb(0xff,255,0,255),

            Color.FromArgb(0xff,128,64,64),
            Color.FromArgb(0xff,255,128,64),
            Color.FromArgb(0xff,0,255,0),
            Color.FromArgb(0xff,0,128,128),
              Color.FromArgb(0xff,0,64,128),
            Color.FromArgb(0xff,128,128,255),
            Color.FromArgb(0xff,128,0,64),
            Color.FromArgb(0xff,255,0,128),

           Color.FromArgb(0xff,128,0,0),
            Color.FromArgb(0xff,255,128,0),
            Color.FromArgb(0xff,0,128,0),
            Color.FromArgb(0xff,0,128,64),
              Color.FromArgb(0xff,0,0,255),
              Color.FromArgb(0xff,0,0,160),
                Color.FromArgb(0xff,128,0,128),
            Color.FromArgb(0xff,128,0,255),

            Color.FromArgb(0xff,64,0,0),
            Color.FromArgb(0xff,128,64,0),
            Color.FromArgb(0xff,0,64,0),
            Color.FromArgb(0xff,0,64,64),
            Color.FromArgb(0xff,0,0,128),
            Color.FromArgb(0xff,0,0,64),
             Color.FromArgb(0xff,64,0,64),
            Color.FromArgb(0xff,64,0,128),
             Color.FromArgb(0xff,0,0,0),
            Color.FromArgb(0xff,128,128,0),
            Color.FromArgb(0xff,128,128,64),
            Color.FromArgb(0xff,128,128,128),
            Color.FromArgb(0xff,64,128,128),
               Color.FromArgb(0xff,192,192,192),
            Color.FromArgb(0xff,64,0,64),
            Color.FromArgb(0xff,255,255,255)
            };

        /// <summary>
        /// Compares ToArgb values rather than Color instances, so a named color matches an unnamed
        /// one with the same channels.
        /// </summary>
        protected bool CheckBasicColor(Color color)
        {
            foreach(var c in basicColors)
            {
                if(color.ToArgb()==c.ToArgb())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Marks the form as creating a new control and copies the selected range's position and
        /// size. Width is capped at 1920 and height at 1080. A selection that is not a range, such
        /// as a shape, gives 100, 100, 100 by 50.
        /// </summary>
        protected void InitPosition()
        {
            this.newControl = true;
            var selction = ExcelAddin.ThisAddin.Application.Selection;
            if (selction is NetOffice.ExcelApi.Range)
            {
                NetOffice.ExcelApi.Range v = selction as NetOffice.ExcelApi.Range;
                width = float.Parse(v.Width.ToString());
                height = float.Parse(v.Height.ToString());
                top = float.Parse(v.Top.ToString());
                left = float.Parse(v.Left.ToString());
                width = width > 1920 ? 1920 : width;
                height = height > 1080 ? 1080 : height;
                // Releases the wrapper around the selected range once its geometry has been read.
                v.Dispose();
            }
            else
            {
                left = 100;
                top = 100;
                width = 100;
                height = 50;
            }
        }

        /// <summary>
        /// Returns the first parameter, in dictionary order, whose Alias equals alias, or null if
        /// none matches.
        /// </summary>
        protected ResObject GetParamByAlias(string alias,Dictionary<string, ResObject> paramDict)
        {
            ResObject result = null;
            foreach (var item in paramDict)
            {
                if (item.Value.Alias == alias)
                {
                    result = item.Value;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts empty; nothing in this class assigns it.
        /// </summary>
        protected string action = "";
    }
}
