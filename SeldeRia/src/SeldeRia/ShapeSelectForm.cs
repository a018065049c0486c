/*
 * Lets the user pick, per worksheet, which shapes of an Excel workbook to include, shown as a
 * checkable two-level tree of sheets and their shapes. Show fills the tree from the workbook and
 * leaves out shapes whose IDs the add-in reports as ECharts or control pictures. It turns default
 * English shape names into Chinese labels through nameMap and pre-checks nodes from an earlier
 * selection string. That selection goes in and comes back out in the same compact JSON form, an
 * object from sheet name to an array of display names, so PngShapes output can be passed to a
 * later Show. While the dialog is open, AfterCheck keeps sheet and shape boxes in step.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using Talsarix.WebClient.Util;
using WordAddInBase.Tree;

namespace SeldeRia
{
    public partial class ShapeSelectForm : FormBase
    {
        /// <summary>
        /// Lookup from English default shape-name stems to Chinese labels. Each key and each value
        /// ends in the space that comes before the shape number. initDict fills it once.
        /// </summary>
        private Dictionary<string, string> nameMap;
        public ShapeSelectForm()
        {
            InitializeComponent();
            // Keeps rows at least 20 pixels high, raising a smaller value set by the designer or
            // resources and leaving larger values alone.
            if (this.treeViewShapes.ItemHeight < 20)
            {
                this.treeViewShapes.ItemHeight = 20;
            }
            // nameMap must be filled before Show runs, since replaceShapeName reads it without a
            // null check.
            initDict();
        }

        private void initDict()
        {
            // The null check makes repeated calls harmless; the entries are built only on the
            // first call.
            if (nameMap == null)
            {
                nameMap = new Dictionary<string, string>();

                // Keys keep their trailing space because replaceShapeName looks them up with
                // everything up to and including the last space of a name. Assigning through the
                // indexer means a repeated key overwrites the earlier entry instead of throwing.
                nameMap["TextBox "] = "文本框 ";
                nameMap["Picture "] = "图片 ";
                nameMap["Chart "] = "图表 ";
                nameMap["Rectangle "] = "矩形 ";
                nameMap["Parallelogram "] = "平行四边形 ";
                nameMap["Trapezoid "] = "梯形 ";
                nameMap["Diamond "] = "菱形 ";
                nameMap["Rounded Rectangle "] = "圆角矩形 ";
                nameMap["Octagon "] = "八边形 ";
                nameMap["Isosceles Triangle "] = "等腰三角形 ";
                nameMap["Right Triangle "] = "直角三角形 ";
                nameMap["Oval "] = "椭圆 ";
                nameMap["Hexagon "] = "六边形 ";
                nameMap["Cross "] = "十字形 ";
                nameMap["Regular Pentagon "] = "正五边形 ";
                nameMap["Can "] = "圆柱形 ";
                nameMap["Cube "] = "立方体 ";
                nameMap["Bevel "] = "棱台 ";
                nameMap["Folded Corner "] = "折角形 ";
                nameMap["Smiley Face "] = "笑脸 ";
                nameMap["Donut "] = "同心圆 ";
                nameMap["\"No\" Symbol "] = "禁止符 ";
                nameMap["Block Arc "] = "空心弧 ";
                nameMap["Heart "] = "心形 ";
                nameMap["Lightning Bolt "] = "闪电形 ";
                nameMap["Sun "] = "太阳形 ";
                nameMap["Moon "] = "新月形 ";
                nameMap["Arc "] = "弧形 ";
                nameMap["Double Bracket "] = "双括号 ";
                nameMap["Double Brace "] = "双大括号 ";
                nameMap["Plaque "] = "缺角矩形 ";
                nameMap["Left Bracket "] = "左中括号 ";
                nameMap["Right Bracket "] = "右中括号 ";
                nameMap["Left Brace "] = "左大括号 ";
                nameMap["Right Brace "] = "右大括号 ";
                nameMap["Right Arrow "] = "右箭头 ";
                nameMap["Left Arrow "] = "左箭头 ";
                nameMap["Up Arrow "] = "上箭头 ";
                nameMap["Down Arrow "] = "下箭头 ";
                nameMap["Left-Right Arrow "] = "左右箭头 ";
                nameMap["Up-Down Arrow "] = "上下箭头 ";
                nameMap["Quad Arrow "] = "十字箭头 ";
                nameMap["Left-Right-Up Arrow "] = "丁字箭头 ";
                nameMap["Bent Arrow "] = "圆角右箭头 ";
                nameMap["U-Turn Arrow "] = "手杖形箭头 ";
                nameMap["Left-Up Arrow "] = "直角双向箭头 ";
                nameMap["Bent-Up Arrow "] = "直角上箭头 ";
                nameMap["Curved Right Arrow "] = "左弧形箭头 ";
                nameMap["Curved Left Arrow "] = "右弧形箭头 ";
                nameMap["Curved Up Arrow "] = "下弧形箭头 ";
                nameMap["Curved Down Arrow "] = "上弧形箭头 ";
                nameMap["Striped Right Arrow "] = "虚尾箭头 ";
                nameMap["Notched Right Arrow "] = "燕尾形箭头 ";
                nameMap["Pentagon "] = "五边形 ";
                nameMap["Chevron "] = "燕尾形 ";
                nameMap["Right Arrow Callout "] = "右箭头标注 ";
                nameMap["Left Arrow Callout "] = "左箭头标注 ";
                nameMap["Up Arrow Callout "] = "上箭头标注 ";
                nameMap["Down Arrow Callout "] = "下箭头标注 ";
                nameMap["Left-Right Arrow Callout "] = "左右箭头标注 ";
                nameMap["Up-Down Arrow Callout "] = "上下箭头标注 ";
                nameMap["Quad Arrow Callout "] = "十字箭头标注 ";
                nameMap["Circular Arrow "] = "环形箭头 ";
                nameMap["Flowchart: Process "] = "流程图: 过程 ";
                nameMap["Flowchart: Alternate Process "] = "流程图: 可选过程 ";
                nameMap["Flowchart: Decision "] = "流程图: 决策 ";
                nameMap["Flowchart: Data "] = "流程图: 数据 ";
                nameMap["Flowchart: Predefined Process "] = "流程图: 预定义过程 ";
                nameMap["Flowchart: Internal Storage "] = "流程图: 内部贮存 ";
                nameMap["Flowchart: Document "] = "流程图: 文档 ";
                nameMap["Flowchart: Multidocument "] = "流程图: 多文档 ";
                nameMap["Flowchart: Terminator "] = "流程图: 终止 ";
                nameMap["Flowchart: Preparation "] = "流程图: 准备 ";
                nameMap["Flowchart: Manual Input "] = "流程图: 手动输入 ";
                nameMap["Flowchart: Manual Operation "] = "流程图: 手动操作 ";
                nameMap["Flowchart: Connector "] = "流程图: 联系 ";
                nameMap["Flowchart: Off-page Connector "] = "流程图: 离页连接符 ";
                nameMap["Flowchart: Card "] = "流程图: 卡片 ";
                nameMap["Flowchart: Punched Tape "] = "流程图: 资料带 ";
                nameMap["Flowchart: Summing Junction "] = "流程图: 汇总连接 ";
                nameMap["Flowchart: Or "] = "流程图: 或者 ";
                nameMap["Flowchart: Collate "] = "流程图: 对照 ";
                nameMap["Flowchart: Sort "] = "流程图: 排序 ";
                nameMap["Flowchart: Extract "] = "流程图: 摘录 ";
                nameMap["Flowchart: Merge "] = "流程图: 合并 ";
                nameMap["Flowchart: Stored Data "] = "流程图: 库存数据 ";
                nameMap["Flowchart: Delay "] = "流程图: 延期 ";
                nameMap["Flowchart: Sequential Access Storage "] = "流程图: 顺序访问存储器 ";
                nameMap["Flowchart: Magnetic Disk "] = "流程图: 磁盘 ";
                nameMap["Flowchart: Direct Access Storage "] = "流程图: 直接访问存储器 ";
                nameMap["Flowchart: Display "] = "流程图: 显示 ";
                nameMap["Explosion 1 "] = "爆炸形 1 ";
                nameMap["Explosion 2 "] = "爆炸形 2 ";
                nameMap["4-Point Star "] = "十字星 ";
                nameMap["5-Point Star "] = "五角星 ";
                nameMap["8-Point Star "] = "八角星 ";
                nameMap["16-Point Star "] = "十六角星 ";
                nameMap["24-Point Star "] = "二十四角星 ";
                nameMap["32-Point Star "] = "三十二角星 ";
                nameMap["Up Ribbon "] = "上凸带形 ";
                nameMap["Down Ribbon "] = "前凸带形 ";
                nameMap["Curved Up Ribbon "] = "上凸弯带形 ";
                nameMap["Curved Down Ribbon "] = "前凸弯带形 ";
                nameMap["Vertical Scroll "] = "竖卷形 ";
                nameMap["Horizontal Scroll "] = "横卷形 ";
                nameMap["Wave "] = "波形 ";
                nameMap["Double Wave "] = "双波形 ";
                nameMap["Rectangular Callout "] = "矩形标注 ";
                nameMap["Rounded Rectangular Callout "] = "圆角矩形标注 ";
                nameMap["Oval Callout "] = "椭圆形标注 ";
                nameMap["Cloud Callout "] = "云形标注 ";
                nameMap["Line Callout 1 "] = "线形标注 1 ";
                nameMap["Line Callout 2 "] = "线形标注 2 ";
                nameMap["Line Callout 3 "] = "线形标注 3 ";
                nameMap["Line Callout 1 (No Border) "] = "线形标注 1(无边框) ";
                nameMap["Line Callout 1 (Accent Bar) "] = "线形标注 1(带强调线) ";
                nameMap["Line Callout 2 (Accent Bar) "] = "线形标注 2(带强调线) ";
                nameMap["Line Callout 3 (Accent Bar) "] = "线形标注 3(带强调线) ";
                nameMap["Line Callout 2 (No Border) "] = "线形标注 2(无边框) ";
                nameMap["Line Callout 3 (No Border) "] = "线形标注 3(无边框) ";
                nameMap["Line Callout 1 (Border and Accent Bar) "] = "线形标注 1(带边框和强调线) ";
                nameMap["Line Callout 2 (Border and Accent Bar) "] = "线形标注 2(带边框和强调线) ";
                nameMap["Line Callout 3 (Border and Accent Bar) "] = "线形标注 3(带边框和强调线) ";
                nameMap["Action Button: Custom "] = "动作按钮: 自定义 ";
                nameMap["Action Button: Home "] = "动作按钮: 第一张 ";
                nameMap["Action Button: Help "] = "动作按钮: 帮助 ";
                nameMap["Action Button: Information "] = "动作按钮: 信息 ";
                nameMap["Action Button: Back or Previous "] = "动作按钮: 后退或前一项 ";
                nameMap["Action Button: Forward or Next "] = "动作按钮: 前进或下一项 ";
                nameMap["Action Button: Beginning "] = "动作按钮: 开始 ";
                nameMap["Action Button: End "] = "动作按钮: 结束 ";
                nameMap["Action Button: Return "] = "动作按钮: 上一张 ";
                nameMap["Action Button: Document "] = "动作按钮: 文档 ";
                nameMap["Action Button: Sound "] = "动作按钮: 声音 ";
                nameMap["Action Button: Movie "] = "动作按钮: 影片 ";
                nameMap["Shape "] = "形状 ";
                nameMap["Diagonal Stripe "] = "斜纹 ";
                nameMap["Pie "] = "饼形 ";
                nameMap["Decagon "] = "十边形 ";
                nameMap["Heptagon "] = "七边形 ";
                nameMap["Dodecagon "] = "十二边形 ";
                nameMap["6-Point Star "] = "六角星 ";
                nameMap["7-Point Star "] = "七角星 ";
                nameMap["10-Point Star "] = "十角星 ";
                nameMap["12-Point Star "] = "十二角星 ";
                nameMap["Round Single Corner Rectangle "] = "单圆角矩形 ";
                nameMap["Round Same Side Corner Rectangle "] = "同侧圆角矩形 ";
                nameMap["Round Diagonal Corner Rectangle "] = "对角圆角矩形 ";
                nameMap["Snip and Round Single Corner Rectangle "] = "单圆角矩形 ";
                nameMap["Snip Single Corner Rectangle "] = "剪去单角的矩形 ";
                nameMap["Snip Same Side Corner Rectangle "] = "剪去同侧角的矩形 ";
                nameMap["Snip Diagonal Corner Rectangle "] = "剪去对角的矩形 ";
                nameMap["Frame "] = "图文框 ";
                nameMap["Half Frame "] = "半闭框 ";
                nameMap["Teardrop "] = "泪滴形 ";
                nameMap["Chord "] = "弦形 ";
                nameMap["L-Shape "] = "L 形 ";
                nameMap["Plus "] = "加号 ";
                nameMap["Minus "] = "减号 ";
                nameMap["Multiply "] = "乘号 ";
                nameMap["Division "] = "除号 ";
                nameMap["Equal "] = "等于号 ";
                nameMap["Not Equal "] = "不等于号 ";
                nameMap["Cloud "] = "云形 ";
                nameMap["Straight Connector "] = "直接连接符 ";
            }
        }

        /// <summary>
        /// Splits at the last space so the number Excel appends survives the translation. For
        /// "Rectangle 3" the last space is at index 9, the key is "Rectangle " and the result is
        /// "矩形 3"; "Flowchart: Process 12" becomes "流程图: 过程 12". A name with no space, or with a
        /// prefix not in nameMap, comes back unchanged, and a null name throws from LastIndexOf.
        /// </summary>
        public string replaceShapeName(string shapeName)
        {
            int spacePos = shapeName.LastIndexOf(' ');
            if (spacePos >= 0)
            {
                string nameKey = shapeName.Substring(0, spacePos + 1);
                if (nameMap.ContainsKey(nameKey))
                {
                    shapeName = nameMap[nameKey] + shapeName.Substring(spacePos + 1);
                }
            }

            return shapeName;
        }

        /// <summary>
        /// Fills the tree, then opens the dialog modally. pngShapes may be null or empty, meaning
        /// nothing starts checked, or "*", meaning every shape starts checked, or a JSON object in
        /// the PngShapes format; any other text throws from JObject.Parse. Returns Cancel without
        /// showing anything when no sheet has a listable shape.
        /// </summary>
        internal DialogResult Show(Workbook Wb, string pngShapes)
        {
            JObject jsonShapes = (!string.IsNullOrEmpty(pngShapes) && pngShapes != "*") ? JObject.Parse(pngShapes) : null;
            foreach (Worksheet ws in Wb.Worksheets)
            {
                // A sheet absent from the saved object gives null, which leaves its shapes
                // unchecked; a value that is not an array makes the cast throw.
                JArray cells = (JArray)(jsonShapes != null ? jsonShapes[ws.Name] : null);
                TreeNode wsNode = null;
                // IDs of shapes the add-in tracks as ECharts or control pictures. Those shapes are
                // kept out of the tree, matched by shape ID, not by name.
                var eChartShapes = ExcelAddin.ThisAddin.GetEChartsPictures(ws).Keys.ToList();
                eChartShapes.AddRange(ExcelAddin.ThisAddin.GetControlPictures(ws).Keys.ToArray());
                foreach (Shape sh in ws.Shapes)
                {
                    if (eChartShapes != null)
                    {
                        if (eChartShapes.Contains(sh.ID))
                            continue;
                    }

                    // The sheet node is created only when the first listable shape turns up, so a
                    // sheet with no shapes, or with every shape excluded, gets no node at all.
                    if (wsNode == null)
                        wsNode = treeViewShapes.Nodes.Add(ws.Name);
                    TreeNode shNode = wsNode.Nodes.Add(replaceShapeName(sh.Name));
                    if (cells != null)
                    {
                        // Saved entries hold translated display names, so the match also uses the
                        // translated name, which keeps the round trip with PngShapes consistent.
                        // The loop goes on after a match.
                        for (int i = 0; i < cells.Count; i++)
                        {
                            if (cells[i].ToString() == replaceShapeName(sh.Name))
                            {
                                shNode.Checked = true;
                            }
                        }
                    }
                    else if (pngShapes == "*")
                    {
                        // With "*" every listed shape starts checked; the sheet nodes themselves
                        // are not checked here.
                        shNode.Checked = true;
                    }
                }
                if (wsNode != null)
                    wsNode.Expand();
            }
            // An empty tree means no sheet had a shape left once the excluded ones were skipped.
            if (treeViewShapes.Nodes.Count == 0)
            {
                MessageBox.Show(String.Format(SeldaRa.ReportNoEchartOrExcelShape, "Excel"), SeldaRa.System_Tip);
                return DialogResult.Cancel;
            }

            // The OK and Cancel buttons carry DialogResult values, so either one closes the dialog
            // and becomes the return value.
            return ShowDialog();
        }

        /// <summary>
        /// Keeps check state in step between a sheet node and its shape nodes. Setting Checked
        /// inside the handler raises AfterCheck again, so the Tag string serves as a re-entrancy
        /// flag: nested calls return at once and only the outermost call acts. Without it,
        /// unchecking one shape under a checked sheet would uncheck the sheet, and the nested call
        /// would then uncheck every sibling.
        /// </summary>
        private void treeViewShapes_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if ("true" == treeViewShapes.Tag as string)
                return;
            treeViewShapes.Tag = "true";
            // A root node is a sheet, and its new state is copied to all of its shapes.
            if (e.Node.Parent == null)
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = e.Node.Checked;
                }
            }
            else
            {
                // For a shape node, the sheet is unchecked as soon as any sibling, this node
                // included, is unchecked. When every sibling ends up checked, the sheet box is
                // left as it was.
                bool check = false;
                foreach (TreeNode node in e.Node.Parent.Nodes)
                {
                    if (!node.Checked)
                    {
                        check = true;
                    }
                }
                if (check)
                {
                    e.Node.Parent.Checked = false;
                }
            }
            // Clearing the flag lets the handler act again on the next click.
            treeViewShapes.Tag = null;
        }

        /// <summary>
        /// Serialises the current selection as compact JSON, for example {"Sheet1":["矩形 1","图片
        /// 2"]}, from node texts, so the names are the translated ones. Only shape-node check
        /// states count and sheet-node boxes are ignored. Sheets with nothing checked are left out,
        /// and null is returned when nothing is checked at all, which Show reads back as no
        /// pre-checked shapes. The value is never "*".
        /// </summary>
        public string PngShapes
        {
            get
            {
                JObject json = new JObject();
                foreach (TreeNode wsNode in treeViewShapes.Nodes)
                {
                    JArray cells = new JArray();
                    foreach (TreeNode node in wsNode.Nodes)
                    {
                        if (node.Checked)
                            cells.Add(node.Text);
                    }
                    if (cells.Count > 0)
                        json[wsNode.Text] = cells;
                }
                if (json.Count > 0)
                    return json.ToString(Newtonsoft.Json.Formatting.None);
                return null;
            }
        }

        /// <summary>
        /// Designer container disposed in Dispose; InitializeComponent never creates it, so it
        /// stays null here and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TreeView treeViewShapes;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Disposes the designer container, when present, before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer setup. Sizes, positions and texts come from the form's resources through
        /// ApplyResources, check boxes are turned on for the tree, and AfterCheck is wired to the
        /// handler above. AcceptButton and CancelButton make Enter and Esc act as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShapeSelectForm));
            this.treeViewShapes = new System.Windows.Forms.TreeView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewShapes
            // 
            resources.ApplyResources(this.treeViewShapes, "treeViewShapes");
            this.treeViewShapes.CheckBoxes = true;
            this.treeViewShapes.Name = "treeViewShapes";
            this.treeViewShapes.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewShapes_AfterCheck);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ShapeSelectForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.treeViewShapes);
            this.Name = "ShapeSelectForm";
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Event data that carries a single AsyncTreeNode, set by the code that raises the event.
    /// </summary>
    public class AsyncTreeNodeEventArgs : System.EventArgs
    {
        public AsyncTreeNode Node { get; set; }
    }
}
