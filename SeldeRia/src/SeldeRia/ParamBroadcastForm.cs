/*
 * Edits the parameter links of the active workbook. Load reads the workbook's parameters and the
 * saved links into parameters and links, and selecting a source rebuilds the checked list from
 * links. Each user check or uncheck edits links at once, and OK rewrites the settings XML from
 * links. Load has to run first, since every other handler reads these two dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SeldeRia.FiledProperty;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 参数联动: for each parameter of the workbook, the parameters that take over its value when it
    /// changes. A target whose value type differs from the source's is refused with the message of
    /// its component. OK saves the links in the report settings as
    /// &lt;ParamBroadcast&gt;&lt;Param alias="a"&gt;&lt;Target alias="b"/&gt;&lt;/Param&gt;&lt;/ParamBroadcast&gt;.
    /// </summary>
    public partial class ParamBroadcastForm : FormBase
    {
        /// <summary>
        /// Keyed by parameter alias; the keys fill the combo box and end up as alias attributes.
        /// </summary>
        private Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
        /// <summary>
        /// Source alias to target aliases, edited in place and written back only on OK.
        /// </summary>
        private readonly Dictionary<string, List<string>> links = new Dictionary<string, List<string>>();
        /// <summary>
        /// True while the list is refilled, so checks set by adding items skip the type test and
        /// leave links alone.
        /// </summary>
        private bool filling;

        public ParamBroadcastForm()
        {
            InitializeComponent();
        }

        private void ParamBroadcastForm_Load(object sender, EventArgs e)
        {
            parameters = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true).WholeParamDict;
            // A null resolver keeps the load from fetching any external resource.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(ReportHelper.GetSettingsXml(ExcelAddin.ThisAddin.ActiveWorkbook));
            foreach (XmlElement param in doc.SelectNodes("//ParamBroadcast/Param"))
            {
                // If a source alias appears in two Param elements, the later one wins.
                links[param.GetAttribute("alias")] = param.SelectNodes("Target").Cast<XmlElement>().Select(t => t.GetAttribute("alias")).ToList();
            }
            comboBoxSource.Items.AddRange(parameters.Keys.ToArray());
            // Setting index 0 raises SelectedIndexChanged, which fills the list for the first
            // source; with no parameters the list stays empty.
            if (comboBoxSource.Items.Count > 0)
            {
                comboBoxSource.SelectedIndex = 0;
            }
        }

        private string Source
        {
            get { return comboBoxSource.SelectedItem as string; }
        }

        private void comboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            filling = true;
            checkedListBoxTargets.Items.Clear();
            List<string> targets;
            links.TryGetValue(Source, out targets);
            // The source is left out, so a parameter can never target itself.
            foreach (string alias in parameters.Keys.Where(a => a != Source))
            {
                checkedListBoxTargets.Items.Add(alias, targets != null && targets.Contains(alias));
            }
            filling = false;
        }

        private void checkedListBoxTargets_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (filling)
            {
                return;
            }
            string alias = (string)checkedListBoxTargets.Items[e.Index];
            Parameter source = parameters[Source], target = parameters[alias];
            // Only checking is tested; unchecking is always allowed. Two parameters without
            // paramValue both yield null and count as matching.
            if (e.NewValue == CheckState.Checked && ValueTypeOf(source) != ValueTypeOf(target))
            {
                // The message names the target's component through the resource
                // "ParamBroadcastForm_" plus its componentType, and falls back to a general text
                // when there is no such resource.
                string component = target.componentType == null ? null : SeldaRa.ResourceManager.GetString("ParamBroadcastForm_" + target.componentType);
                MessageBox.Show(string.Format(SeldaRa.ParamBroadcastForm_ThisTypeDoNotSupport, alias, component ?? SeldaRa.ParamBroadcastForm_ThisParamTypeNotSupport), SeldaRa.System_Tip);
                // Setting NewValue back keeps the box unchecked.
                e.NewValue = CheckState.Unchecked;
                return;
            }
            if (!links.ContainsKey(Source))
            {
                links[Source] = new List<string>();
            }
            // Removing first keeps each target listed once; with [b, c], unchecking b gives [c]
            // and checking it again gives [c, b].
            links[Source].Remove(alias);
            if (e.NewValue == CheckState.Checked)
            {
                links[Source].Add(alias);
            }
        }

        private static Talsarix.WebClient.ValueType? ValueTypeOf(Parameter p)
        {
            return p.paramValue == null ? null : p.paramValue.valueType;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(ReportHelper.GetSettingsXml(workbook));
            // Dropping the old element means links fully replaces what was saved.
            XmlNode old = doc.SelectSingleNode("//ParamBroadcast");
            if (old != null)
            {
                old.ParentNode.RemoveChild(old);
            }
            XmlElement root = doc.CreateElement("ParamBroadcast");
            // Links of parameters no longer in the workbook are dropped.
            foreach (var link in links.Where(l => parameters.ContainsKey(l.Key) && l.Value.Count > 0))
            {
                XmlElement param = doc.CreateElement("Param");
                param.SetAttribute("alias", link.Key);
                // Targets that are no longer parameters are dropped as well.
                foreach (string alias in link.Value.Where(parameters.ContainsKey))
                {
                    XmlElement target = doc.CreateElement("Target");
                    target.SetAttribute("alias", alias);
                    param.AppendChild(target);
                }
                root.AppendChild(param);
            }
            // With no links left, no ParamBroadcast element is written at all.
            if (root.HasChildNodes)
            {
                doc.DocumentElement.AppendChild(root);
            }
            ReportHelper.SetSettingsXml(workbook, doc.OuterXml);
            DialogResult = DialogResult.OK;
        }
    }
}
