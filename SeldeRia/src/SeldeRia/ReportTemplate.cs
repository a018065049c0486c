using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using WordAddInBase.Tree;

namespace SeldeRia
{
    /// <summary>
    /// 模板缩略图: one template of NewReportForm and SaveTemplateForm, its thumbnail above its
    /// alias. With usePreview the top-right corner (24 px, 10 px in) is drawn as the preview
    /// button the forms react to.
    /// </summary>
    public partial class ReportTemplate : UserControl
    {
        private readonly SpreadSheetReportModuleService service;
        private bool selected;

        public ReportTemplate(ICatalogElement catalog, SpreadSheetReportModuleService service)
        {
            InitializeComponent();
            this.catalog = catalog;
            this.service = service;
            label.Text = string.IsNullOrEmpty(catalog.alias) ? catalog.name : catalog.alias;
        }

        /// <summary>
        /// The template's catalog element; SaveTemplateForm overwrites it.
        /// </summary>
        public ICatalogElement catalog { get; private set; }

        public string Id
        {
            get { return catalog.id; }
        }

        public bool usePreview { get; set; }

        /// <summary>
        /// Raised after the template was renamed or deleted through its menu.
        /// </summary>
        public event EventHandler Changed;

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                BackColor = value ? Color.FromArgb(67, 148, 103) : Color.Empty;
                label.ForeColor = value ? Color.White : SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Fetches the thumbnail from the server; a template without one stays blank.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                SpreadSheetTemplate template = service.getSpreadSheetTemplate(catalog.id);
                if (template != null && !string.IsNullOrEmpty(template.thumb))
                {
                    picture.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(template.thumb)));
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        /// <summary>
        /// With editable, the right-click menu renames or deletes the template on the server and
        /// raises Changed; otherwise there is no menu.
        /// </summary>
        public void InitEditMenu(CatalogService catalogService, bool editable = false)
        {
            if (!editable)
            {
                return;
            }
            var menu = new ContextMenuStrip();
            menu.Items.Add("重命名", null, (o, e) =>
            {
                using (var dlg = new MakeFolderForm())
                {
                    dlg.Text = "重命名";
                    dlg.CatalogService = catalogService;
                    dlg.EditingNode = new AsyncTreeNode(label.Text) { NodeId = catalog.id, NodeName = catalog.name, NodeAlias = catalog.alias, NodeDesc = catalog.desc };
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        Changed?.Invoke(this, EventArgs.Empty);
                    }
                }
            });
            menu.Items.Add("删除", null, (o, e) =>
            {
                if (MessageBox.Show(SeldaRa.SaveTemplateForm_ConfirmDelete, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    catalogService.deleteCatalogElement(catalog.id);
                    Changed?.Invoke(this, EventArgs.Empty);
                }
            });
            ContextMenuStrip = label.ContextMenuStrip = picture.ContextMenuStrip = menu;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (usePreview)
            {
                var box = new Rectangle(Width - 24 - 10, 0, 24, 24);
                e.Graphics.FillRectangle(Brushes.White, box);
                e.Graphics.DrawRectangle(Pens.Gray, box);
                e.Graphics.DrawEllipse(Pens.Gray, box.X + 5, box.Y + 5, 10, 10);
                e.Graphics.DrawLine(Pens.Gray, box.X + 14, box.Y + 14, box.X + 19, box.Y + 19);
            }
        }
    }
}
