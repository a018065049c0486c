/*
 * Dialog for choosing where to save a report or chart template. The left column lists template
 * types, which are the children of a fixed root catalog node, and the right panel shows the
 * templates inside the selected type. The constructor builds the catalog services and calls
 * InitTypes, which rebuilds one panel per type and selects the first one through Type_Click.
 * Type_Click reloads the template tiles and lays them out with ResizeTemplates. Picking a tile
 * makes it SelectedTemplate, which turns OK from insert into overwrite, and buttonOK_Click then
 * fills overwriteNode. The toolbar creates, edits, deletes and reorders types on the server and
 * rebuilds the column afterwards.
 */
using Newtonsoft.Json;
using Talsarix.WebClient.Http;
using SeldeRia.Resource;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Web;
using System.Windows.Forms;
using WordAddInBase.DocEdit;
using WordAddInBase.Tree;

namespace SeldeRia
{
    /// <summary>
    /// 报表/图形单元格保存模板窗口
    /// </summary>
    public class SaveTemplateForm : Talsarix.WebClient.Util.FormBase
    {
        private AddinWebConnect addinWebConnect;
        /// <summary>
        /// The type panel currently highlighted. Its Tag holds the type's catalog id, and null
        /// means no type is chosen, which buttonOK_Click rejects.
        /// </summary>
        public Panel selectedPanel { get; set; }
        /// <summary>
        /// Type panels in the same top-to-bottom order as on screen. ExchangePosition keeps this
        /// list in step with the panel bounds and sends its order to the server.
        /// </summary>
        private List<Panel> typePanels;
        /// <summary>
        /// Setting this also switches the OK caption: null means save as a new template, and a
        /// value means overwrite that template.
        /// </summary>
        public ReportTemplate SelectedTemplate
        {
            get { return _selectedTemplate; }
            set
            {
                _selectedTemplate = value;
                if (value == null)
                    buttonOK.Text = SeldaRa.Insert;
                else
                    buttonOK.Text = SeldaRa.Cover;
            }
        }
        /// <summary>
        /// Backing field; assigning it directly skips the caption update done by the property
        /// setter.
        /// </summary>
        public ReportTemplate _selectedTemplate;
        /// <summary>
        /// 如果选择了覆盖模式模板则可以初始化此类别以便保存
        /// </summary>
        public ICatalogElement overwriteNode;
        /// <summary>
        /// True when the dialog works on chart templates. It chooses the root catalog node, turns
        /// on tile previews and enables the clickable preview corner.
        /// </summary>
        private bool chartTemplate;
        private CatalogService catalogService;
        private SpreadSheetReportModuleService spreadSheetReportModuleService;

        /// <summary>
        /// The services must exist before InitTypes runs, because it queries the catalog at once
        /// and selects the first type.
        /// </summary>
        public SaveTemplateForm(AddinWebConnect addinWebConnect, bool chartTemplate = false)
        {
            InitializeComponent();
            this.Text = chartTemplate ? SeldaRa.SaveChartTemplate : SeldaRa.SaveReportTemplate;
            this.chartTemplate = chartTemplate;
            this.addinWebConnect = addinWebConnect;
            // Wheel events on the form scroll the template panel through Panel_MouseWheel.
            this.MouseWheel += Panel_MouseWheel;
            catalogService = new CatalogService(addinWebConnect);
            spreadSheetReportModuleService = new SpreadSheetReportModuleService(addinWebConnect);

            toolStripButtonNew.Image = RibbonUI.AddTemplate;
            toolStripButtonEdit.Image = RibbonUI.EditTemplate;
            toolStripButtonDelete.Image = RibbonUI.DeleteTemplate;
            toolStripButtonMoveUp.Image = RibbonUI.TemplateUp;
            toolStripButtonMoveDown.Image = RibbonUI.TemplateDown;
            InitTypes();
        }

        /// <summary>
        /// Clears and rebuilds the type column from the server's children of the root node.
        /// </summary>
        private void InitTypes()
        {
            panelType.Controls.Clear();
            var top = 0;
            var types = catalogService.getChildElements(chartTemplate ? "SPREADSHEET_CHARTTEMPLATES" : "SPREADSHEET_REPORTTEMPLATES");
            var scrollWidth = SystemInformation.VerticalScrollBarWidth;
            // Reserves a scroll bar width only when the types may not fit. With 5 types the
            // threshold is 40 + 60 × 4 = 280, so a 300 px tall column gets full-width panels.
            if (panelType.ClientRectangle.Height > 40 + 60 * (types.Length - 1))
                scrollWidth = 0;
            typePanels = new List<Panel>();
            foreach (var type in types)
            {
                // Each type panel starts 25 px high, and the next one is placed 35 px lower. The
                // header label uses the same hover and click handlers, which climb up to the
                // panel.
                Panel result = new DoubleBufferPanel();
                result.SetBounds(0, top, panelType.ClientRectangle.Width - scrollWidth, 25);
                result.AutoSize = true;
                panelType.Controls.Add(result);

                var Header = new Label();
                Header.ForeColor = Color.White;
                Header.Text = type.alias ?? type.name;
                result.Controls.Add(Header);
                Header.AutoSize = true;
                Header.Top = 10;
                Header.Left = 5;

                result.MouseEnter += Type_Enter;
                result.MouseLeave += Type_Leave;
                Header.MouseEnter += Type_Enter;
                Header.MouseLeave += Type_Leave;
                // The type's catalog id travels in Tag; Type_Click, delete, edit and reordering
                // all read it from there.
                result.Tag = type.id;
                result.Click += Type_Click;
                Header.Click += Type_Click;


                top += 35;
                typePanels.Add(result);
            }
            // Reset so that Type_Click does not mistake the first new panel for the already
            // selected one.
            selectedPanel = null;
            // Passing null event args makes ResizeTemplates leave the type widths alone on this
            // first selection.
            if (panelType.Controls.Count > 0)
                Type_Click(panelType.Controls[0], null);
        }

        /// <summary>
        /// Hover handlers climb from a label to its panel and recolor only unselected panels, so
        /// the selection colour survives mouse movement.
        /// </summary>
        private void Type_Leave(object sender, EventArgs e)
        {
            while (!(sender is Panel))
                sender = (sender as Control).Parent;
            var cur = sender as Panel;
            if (cur != selectedPanel)
            {
                cur.BackColor = Color.Transparent;
            }
        }
        private void Type_Enter(object sender, EventArgs e)
        {
            while (!(sender is Panel))
                sender = (sender as Control).Parent;
            var cur = sender as Panel;
            if (cur != selectedPanel)
            {
                cur.BackColor = Color.FromArgb(10, 99, 50);
            }
        }

        /// <summary>
        /// A click on the current type does nothing. Otherwise the highlight moves, and panelMain
        /// is rebuilt from the type's catalog children.
        /// </summary>
        private void Type_Click(object sender, EventArgs e)
        {
            while (!(sender is Panel))
                sender = (sender as Control).Parent;
            if (sender == selectedPanel)
                return;
            if (selectedPanel != null)
            {
                selectedPanel.BackColor = Color.Transparent;
            }
            selectedPanel = sender as Panel;
            selectedPanel.BackColor = Color.FromArgb(67, 148, 103);

            // panelMain stays hidden while it is emptied and refilled. Its scroll is reset so that
            // the layout in ResizeTemplates starts from the top.
            panelMain.Visible = false;
            panelMain.VerticalScroll.Value = 0;
            panelMain.Controls.Clear();
            // Clearing the selection resets OK to insert, because the previously selected tile is
            // gone.
            SelectedTemplate = null;
            foreach (var child in catalogService.getChildElements(selectedPanel.Tag as string))
            {
                // The tile, its label and its picture all route to the same handlers, so a press
                // anywhere on a tile selects it. MouseDown fires before Click, so
                // ReportTemplate_Click sees the tile just pressed as SelectedTemplate.
                var reportTemplate = new ReportTemplate(child, spreadSheetReportModuleService);
                if (chartTemplate)
                    reportTemplate.usePreview = true;
                reportTemplate.InitEditMenu(catalogService, true);
                reportTemplate.Changed += ReportTemplate_Changed;
                reportTemplate.MouseDown += ReportTemplate_Select;
                reportTemplate.MouseMove += ReportTemplate_Move;
                reportTemplate.picture.MouseMove += ReportTemplate_Move;
                reportTemplate.label.MouseDown += ReportTemplate_Select;
                reportTemplate.picture.MouseDown += ReportTemplate_Select;
                reportTemplate.Click += ReportTemplate_Click;
                reportTemplate.label.Click += ReportTemplate_Click;
                reportTemplate.picture.Click += ReportTemplate_Click;
                panelMain.Controls.Add(reportTemplate);
                reportTemplate.LoadImage();
            }
            // e is null when InitTypes makes the call, so type widths are adjusted only on later
            // selections and reloads.
            ResizeTemplates(e != null);
            panelMain.Visible = true;
        }

        /// <summary>
        /// For chart tiles, shows a hand cursor over a zone 34 px wide and 24 px high at the top
        /// right corner, which ReportTemplate_Click treats as the preview button. On a 200 px wide
        /// tile, that means X above 166.
        /// </summary>
        private void ReportTemplate_Move(object sender, MouseEventArgs e)
        {
            if (!chartTemplate) return;
            if (sender is PictureBox)
                sender = ((sender as PictureBox).Parent);
            var child = sender as ReportTemplate;
            child.Cursor = Cursors.Default;
            child.picture.Cursor = Cursors.Default;
            if (e.X > child.Width - 24 - 10 && e.Y < 24)
            {
                child.Cursor = Cursors.Hand;
                child.picture.Cursor = Cursors.Hand;
            }
            child.Invalidate();
        }

        /// <summary>
        /// Acts only on a left click in the top right corner of the selected chart tile. It lays a
        /// WebBrowser over the form, shows the template's HTML page from the server, and adds a
        /// Back button where the OK button sits.
        /// </summary>
        private void ReportTemplate_Click(object sender, EventArgs e)
        {
            if (SelectedTemplate != null && (e as MouseEventArgs).Button == MouseButtons.Left) //左键，打开HTML
            {
                var mouseEvent = (MouseEventArgs)e;
                if (chartTemplate && mouseEvent.X > SelectedTemplate.Width - 24 - 10 && mouseEvent.Y < 34)//chartTemplate右上角点击，打开HTML
                {
                    var WB = new WebBrowser();
                    // The names "browser" and "back" are the keys back_Click uses to remove these
                    // controls again.
                    WB.Name = "browser";
                    this.Controls.Add(WB);
                    WB.SetBounds(0, 0, this.ClientRectangle.Width, panelMain.Height + 2);
                    WB.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    WB.BringToFront();
                    // The page address is the server URL plus the template path and the selected
                    // template's Id.
                    WB.Navigate(ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/ssreporttemplate/html/" + SelectedTemplate.Id + "/");
                    Button back = new Button();
                    back.ImageAlign = ContentAlignment.MiddleLeft;
                    back.Name = "back";
                    back.Text = SeldaRa.Back;
                    back.Image = RibbonUI.back;
                    this.Controls.Add(back);
                    back.BringToFront();
                    back.SetBounds(5, buttonOK.Top, buttonOK.Width, buttonOK.Height);
                    back.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                    back.Click += back_Click;
                }
            }
        }

        /// <summary>
        /// Removes the preview overlay by control name, which returns the form to the template
        /// view.
        /// </summary>
        private void back_Click(object sender, EventArgs e)
        {
            this.Controls.RemoveByKey("browser");
            this.Controls.RemoveByKey("back");
            this.Controls.RemoveByKey("ok");
        }

        /// <summary>
        /// Reloads the current type after a tile reports a change. selectedPanel is cleared for the
        /// call so Type_Click does not take its early return, then set back.
        /// </summary>
        private void ReportTemplate_Changed(object sender, EventArgs e)
        {
            var sel = selectedPanel;
            selectedPanel = null;
            Type_Click(sel, e);
            selectedPanel = sel;
        }

        /// <summary>
        /// Climbs from a label or picture to its tile, clears the old tile's Selected flag and
        /// marks the new one. A press on the current tile changes nothing.
        /// </summary>
        public void ReportTemplate_Select(object sender, MouseEventArgs e)
        {
            while (!(sender is ReportTemplate))
                sender = (sender as Control).Parent;
            if (sender == SelectedTemplate)
                return;
            if (SelectedTemplate != null)
                SelectedTemplate.Selected = false;
            SelectedTemplate = sender as ReportTemplate;
            SelectedTemplate.Selected = true;
        }
        /// <summary>
        /// Lays tiles out left to right in rows, with a 26 px left margin and 15 px gaps, and wraps
        /// when a tile would leave less than 26 px on the right. With a 500 px panel and 150 px
        /// tiles, lefts are 26 and 191; at 356 the right margin would be -6, so the third tile
        /// starts a new row.
        /// </summary>
        private void ResizeTemplates(bool changeTypesWidth = true)
        {
            var initLeft = 26;
            var initTop = 10;
            var widthgap = 15;
            var heightGap = 15;

            var left = initLeft;
            // Child positions are in client coordinates, which move with scrolling, so the current
            // scroll offset is subtracted.
            var top = initTop - panelMain.VerticalScroll.Value;
            foreach (var item in panelMain.Controls)
            {
                var child = item as ReportTemplate;
                // A tile that is first in its row never wraps, even if it is wider than the panel.
                if (left != initLeft && panelMain.Width - (left + child.Width) < initLeft)
                {
                    left = initLeft;
                    // Row height is taken from the tile that wraps, so rows assume tiles of equal
                    // height.
                    top += heightGap + child.Height;
                }
                child.Left = left;
                child.Top = top;
                left += child.Width + widthgap;
            }
            // Stretches each type panel to the column's current width.
            if (changeTypesWidth)
            {
                foreach (var item in panelType.Controls)
                {
                    (item as Control).Width = panelType.ClientRectangle.Width;
                }
            }
        }
        /// <summary>
        /// 刷新FlowPanel显示，使flowpanel在鼠标滚动中仅滚动滚动条，而不滚动其内容。flow内容的滚动由父panel的滚动实现。
        /// </summary>
        public void Panel_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive Delta lowers the scroll value, and the result is clamped. For example,
            // Value 50 with Delta 120 gives -70, which is raised to Minimum.
            var value = panelMain.VerticalScroll.Value - e.Delta;
            value = Math.Max(panelMain.VerticalScroll.Minimum, value);
            value = Math.Min(panelMain.VerticalScroll.Maximum, value);
            panelMain.VerticalScroll.Value = value;
            panelMain.Refresh();
            panelMain.Invalidate();
            panelMain.Update();
        }

        /// <summary>
        /// Requires a type. With a tile selected, it asks before overwriting and stores that tile's
        /// catalog in overwriteNode. Otherwise overwriteNode stays null, meaning a new template.
        /// Setting DialogResult closes the modal dialog.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (selectedPanel == null)
            {
                MessageBox.Show(SeldaRa.SaveTemplateForm_AtLeastType);
                return;
            }
            // Reset first so that an earlier overwrite choice does not carry into this one.
            overwriteNode = null;
            if (SelectedTemplate != null)
            {
                if (MessageBox.Show(SeldaRa.SaveDocDialog_OnSave_TipOverwrite, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                    return;
                overwriteNode = SelectedTemplate.catalog;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }


        /// <summary>
        /// Creates a type under the root node through MakeFolderForm. The new folder's extended
        /// data is set to have no children, then the column is rebuilt, which selects the first
        /// type again.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            var parent = new AsyncTreeNode();
            parent.NodeId = chartTemplate ? "SPREADSHEET_CHARTTEMPLATES" : "SPREADSHEET_REPORTTEMPLATES";
            using (var dlg = new MakeFolderForm(true) { ParentNode = parent, CatalogService = catalogService })
            {
                dlg.Text = SeldaRa.SaveTemplateForm_NewType;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    catalogService.updateCatalogNode(dlg.FolderElement.id, "{extended:{hasChild:\"false\"}}", null);
                    InitTypes();
                }
            }
        }

        /// <summary>
        /// After confirmation, deletes the selected type on the server and rebuilds the column.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            if (selectedPanel == null)
                return;
            if (MessageBox.Show(SeldaRa.SaveTemplateForm_ConfirmDelete, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                catalogService.deleteCatalogElement(selectedPanel.Tag as string);
                InitTypes();
            }
        }

        /// <summary>
        /// Loads the type from the server and copies its id, name, alias and description into a
        /// tree node for the folder dialog. The column is rebuilt only if the dialog is confirmed.
        /// </summary>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            if (selectedPanel == null)
                return;
            var node = catalogService.getCatalogElementById(selectedPanel.Tag as string);
            var editingNode = new AsyncTreeNode();
            editingNode.NodeId = node.id;
            editingNode.NodeName = node.name;
            editingNode.NodeAlias = node.alias;
            editingNode.NodeDesc = node.desc;
            using (var dlg = new MakeFolderForm(true) { EditingNode = editingNode, CatalogService = catalogService })
            {
                dlg.Text = SeldaRa.SaveTemplateForm_EditType;
                if (dlg.ShowDialog() == DialogResult.OK)
                    InitTypes();
            }
        }

        /// <summary>
        /// Swaps the selected type with the one above it. For the top type, the target index is -1,
        /// which ExchangePosition rejects, so nothing changes.
        /// </summary>
        private void toolStripButtonMoveUp_Click(object sender, EventArgs e)
        {
            if (selectedPanel == null)
                return;
            var current = typePanels.IndexOf(selectedPanel);
            ExchangePosition(current, current - 1);
        }

        private void toolStripButtonMoveDown_Click(object sender, EventArgs e)
        {
            if (selectedPanel == null)
                return;
            var current = typePanels.IndexOf(selectedPanel);
            ExchangePosition(current, current + 1);
        }
        /// <summary>
        /// Swaps two type panels on screen by exchanging their bounds, and swaps them in
        /// typePanels. Returns false without any change when the target index is outside the list.
        /// </summary>
        private bool ExchangePosition(int current, int after)
        {
            if (after < 0 || after >= typePanels.Count)
                return false;
            var curPan = typePanels[current];
            var afterPan = typePanels[after];
            if (curPan.Bounds.Top < afterPan.Bounds.Top)
            {
                var temp = curPan.Bounds;
                curPan.Bounds = afterPan.Bounds;
                afterPan.Bounds = temp;
            }
            else
            {
                var temp = afterPan.Bounds;
                afterPan.Bounds = curPan.Bounds;
                curPan.Bounds = temp;
            }
            typePanels[current] = afterPan;
            typePanels[after] = curPan;
            List<string> childs = new List<string>();
            typePanels.ForEach(type => childs.Add(type.Tag as string));
            // Sends every type id in the new order, so the server's child order matches the
            // column.
            catalogService.changeChildrenOrders(chartTemplate ? "SPREADSHEET_CHARTTEMPLATES" : "SPREADSHEET_REPORTTEMPLATES", childs.ToArray());
            return true;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Sizes, positions and texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveTemplateForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelTypeParent = new System.Windows.Forms.Panel();
            this.panelType = new System.Windows.Forms.Panel();
            this.toolStripToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.panelTypeParent.SuspendLayout();
            this.toolStripToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Name = "panelMain";
            // 
            // panelTypeParent
            // 
            resources.ApplyResources(this.panelTypeParent, "panelTypeParent");
            this.panelTypeParent.BackColor = System.Drawing.Color.FromArgb(31, 118, 78);
            this.panelTypeParent.Controls.Add(this.panelType);
            this.panelTypeParent.Controls.Add(this.toolStripToolbar);
            this.panelTypeParent.Name = "panelTypeParent";
            // 
            // panelType
            // 
            resources.ApplyResources(this.panelType, "panelType");
            this.panelType.Name = "panelType";
            // 
            // toolStripToolbar
            // 
            this.toolStripToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonEdit,
            this.toolStripButtonDelete,
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown});
            resources.ApplyResources(this.toolStripToolbar, "toolStripToolbar");
            this.toolStripToolbar.Name = "toolStripToolbar";
            this.toolStripToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.toolStripButtonMoveUp_Click);
            // 
            // toolStripButtonMoveDown
            // 
            this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Click += new System.EventHandler(this.toolStripButtonMoveDown_Click);
            // 
            // SaveTemplateForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelTypeParent);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "SaveTemplateForm";
            this.panelTypeParent.ResumeLayout(false);
            this.panelTypeParent.PerformLayout();
            this.toolStripToolbar.ResumeLayout(false);
            this.toolStripToolbar.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelTypeParent;
        private System.Windows.Forms.ToolStrip toolStripToolbar;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveDown;
        private System.Windows.Forms.Panel panelType;
    }
} 
