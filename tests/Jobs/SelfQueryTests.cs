using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.SelfQuery;
using Talsarix.WebClient;
using Xunit;
using Helper = SeldeRia.Helper.SelfQueryHelper;

namespace Tests.Jobs
{
    /// <summary>The self-query resource panel of a licensed session.</summary>
    public class SelfQueryTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        private readonly SelfQueryResourcePanel panel;
        private readonly NetOffice.ExcelApi.Workbook book;

        public SelfQueryTests(JobHost host)
        {
            this.host = host;
            Assert.True(host.Addin.WebConnect.login());
            LicenseHelper.ProcessLicenseInfo(new JObject { ["functions"] = new JArray("CUSTOM_DISPLAYCUSTOM_SPREADSHEET"), ["licenses"] = new JArray("SpreadSheet") });
            LicenseHelper.License.HasAugmentedDatasetLicense = true;
            host.Addin.WebConnect.hasLogging = true;
            AddinSettings.Instance.UpdateServUrl(host.Server.Url);
            book = host.App.Workbooks.Add();
            JobHost.Answer(() => host.Addin.LoginTureHandle());
            // LoginTureHandle reads the self-query menu only through the login's own helper.
            Helper.GetSelfQueryContextMenu(host.Addin.WebConnect, null);
            var pane = host.Addin.TaskPaneFactory.Panes.Last(p => p.Visible && p.ContentControl is ResourcePanelControl).ContentControl;
            panel = (SelfQueryResourcePanel)pane.Controls.Find("selfQueryResourcePanel", true).Single();
        }

        public void Dispose()
        {
            host.Addin.doLogout();
            LicenseHelper.License = null;
            book.Close(false);
        }

        private static readonly MethodInfo ItemClicked = typeof(SelfQueryResourcePanel).GetMethod("contextMenuStrip1_ItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The panel's context-menu command name, answering its dialogs (folder form: fill with alias, OK).</summary>
        private List<string> Command(string name, string alias = null, params DialogResult[] results) =>
            CommandWith(name, form => form.Controls.Find("textBoxAlias", true).Single().Text = alias, results);

        /// <summary>The panel's context-menu command name; its form is handed to fill, then OK.</summary>
        private List<string> CommandWith(string name, Action<Form> fill, params DialogResult[] results)
        {
            return JobHost.Answer(() => ItemClicked.Invoke(panel, new object[] { null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem { Name = name, Tag = "/vision/selfquery.jsp" }) }), form =>
            {
                fill(form);
                form.BeginInvoke((Action)(() => ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick()));
            }, results.Length, results);
        }

        private static void Copied()
        {
            Helper.CopySelfQueryData = new SeldeRia.Module.SelfQuery { id = "q", name = "sales_q", alias = "Sales", type = "SELF_QUERY", queryType = "MODEL_VIEW",
                fields = new List<SelfQueryField> { new SelfQueryField { id = "f1", name = "region", alias = "Region" } } };
        }

        private WorkbookBindData Bind => host.Addin.GetWorkbookBindData(host.Addin.ActiveWorkbook);

        [Fact]
        public void PanelMenus_CreateRenameAndDeleteASelfQuery_WithTheirOperationLog()
        {
            // The server's self-query kinds; its editor page needs WebView2, absent here: the form closes, nothing is made.
            Assert.Equal("MODEL_VIEW", Helper.SelfQueryContextMenus.Single().key);
            Command("MODEL_VIEW");
            Assert.Empty(Bind.SelfQuerys);

            // Paste a copied query under a new alias: it joins the workbook and the tree, logged as created.
            Copied();
            Command("PASTE", "Sales 2");
            SeldeRia.Module.SelfQuery query = Bind.SelfQuerys.Values.Single();
            Assert.Equal("Sales 2", query.alias);
            Assert.NotEqual("q", query.id);
            var node = (WordAddInBase.Tree.AsyncTreeNode)panel.mwTreeView1.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("region", ((WordAddInBase.Tree.AsyncTreeNode)node.Nodes[0]).NodeName);

            // Its properties: a new alias reaches the tree and the query.
            panel.mwTreeView1.SelNode = node;
            Command("PROPERTY", "Sales EU");
            Assert.Equal("Sales EU", node.Text);
            Assert.Equal("Sales EU", query.alias);

            // Delete, confirmed: the query and its field rows go, logged as deleted.
            panel.mwTreeView1.SelNode = node;
            Assert.Equal(new[] { SeldaRa.NewReportForm_Delete }, Command("DELETE", null, DialogResult.Yes));
            Assert.Empty(Bind.SelfQuerys);
            Assert.Empty(panel.mwTreeView1.Nodes);
            Assert.Equal(new object[] { "root" }, Bind.SelfQueryFolder.Tables["t_folder"].Rows.Cast<System.Data.DataRow>().Select(r => r["id"]));
            Assert.Equal(new[] { "SPREAD_SHEET_REPORT_DESIGNER_CREARE_SELF_QUERY", "SPREAD_SHEET_REPORT_DESIGNER_DELETE_SELF_QUERY" },
                Bind.SelfQueryOperationLogs.Values.Select(l => l.operationType).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void PanelMenus_NewFolder_MoveAQueryIntoIt_AndSyncItsFieldsFromTheDataset()
        {
            Helper.CopySelfQueryData = new SeldeRia.Module.SelfQuery { id = "q", name = "sales_q", alias = "Sales", type = "SELF_QUERY", queryType = "MODEL_VIEW", viewId = "BV_SALES",
                fields = new List<SelfQueryField> { new SelfQueryField { id = "SELF_QUERY_FIELD.q.region", name = "region", alias = "Area", referenceFieldId = "BizViewOutField.BV_SALES.region" } } };
            Command("PASTE", "Sales");
            var query = (WordAddInBase.Tree.AsyncTreeNode)panel.mwTreeView1.Nodes.Cast<TreeNode>().Single();
            panel.mwTreeView1.SelNode = null;
            CommandWith("NEW_FOLDER", form => form.Controls.Find("textBoxName", true).Single().Text = "folder_a");
            var folder = (WordAddInBase.Tree.AsyncTreeNode)panel.mwTreeView1.Nodes.Cast<TreeNode>().Single(n => n.Text == "folder_a");

            // Move to: the folder picker offers the new folder; the query's row and node go under it.
            panel.mwTreeView1.SelNode = query;
            CommandWith("MOVETO", form =>
            {
                var tree = (TreeView)form.Controls.Find("treeViewFolder", true).Single();
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "folder_a");
            });
            var moved = (WordAddInBase.Tree.AsyncTreeNode)folder.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(folder.NodeId, ((System.Data.DataRow)moved.Tag)["parentid"]);

            // Sync, not keeping the aliases: the server reads the field again from the dataset.
            panel.mwTreeView1.SelNode = moved;
            Assert.Equal(new[] { SeldaRa.SelfQueryResourcePanel_KeepFieldAlias, SeldaRa.SelfQueryResourcePanel_SyncSuccess }, Command("SYNC", null, DialogResult.No, DialogResult.OK));
            Assert.Equal("Region", Bind.SelfQuerys[moved.NodeId].fields.Single().alias);
            // The synced query stays in its folder: its row (what the tree is rebuilt from) still points at it.
            Assert.Equal(folder.NodeId, ((System.Data.DataRow)moved.Tag)["parentid"]);
        }

        [Fact]
        public void ParamDefaults_OfASelfQueryReport_UseTheParamDefineForm_WhenCellsAreBoundToAQuery()
        {
            Assert.Equal(new[] { SeldaRa.FormParamDefine_NoCellFieldWarnning }, JobHost.Answer(() => host.Click("paramValueSetting"), null, 1));

            Action bindAQuery = () =>
            {
                Copied();
                Command("PASTE", "Sales");
                ((NetOffice.ExcelApi.Worksheet)host.App.ActiveSheet).Range("A1").ID = Newtonsoft.Json.JsonConvert.SerializeObject(new DatasetField
                {
                    Field = new ResObject { Id = "SELF_QUERY_SERVICE." + Bind.SelfQuerys.Keys.Single() + ".region", Name = "region", Alias = "Region" },
                    ExtensionDir = ExtensionDirection.TopToBottom
                });
            };
            bindAQuery();
            // With a cell bound to the query the form opens; its page needs WebView2, absent here (under Mono the
            // form stays up, blank, after its Load closes it), so closing it sets nothing.
            Form shown = null;
            Assert.Empty(JobHost.Answer(() => host.Click("paramValueSetting"), form => { shown = form; form.BeginInvoke((Action)(() => form.Close())); }));
            Assert.IsType<FormParamDefine>(shown);
            Assert.True(string.IsNullOrEmpty(Bind.DefaultParamsInfo));
            Assert.Empty(Bind.ParamDefines);

            // Reopened (the same dialog) and confirmed, its page handing the parameters back unchanged: the defaults are written.
            JobHost.Answer(() => host.Click("paramValueSetting"), form => form.BeginInvoke((Action)(() =>
                new FormParamDefine.ScriptHelper((FormParamDefine)form).doOk(JObject.Parse(((FormParamDefine)form).getData())["parameters"].ToString()))));
            Assert.Equal("{}", Bind.DefaultParamsInfo);
            // In another workbook, opened once more and closed with X: that workbook's defaults stay unset.
            NetOffice.ExcelApi.Workbook other = host.App.Workbooks.Add();
            bindAQuery();
            Assert.Empty(JobHost.Answer(() => host.Click("paramValueSetting"), form => form.BeginInvoke((Action)(() => form.Close()))));
            Assert.Null(Bind.DefaultParamsInfo);
            other.Close(false);
        }
    }
}
