/*
 * Lets the user choose, worksheet by worksheet, which ECharts picture shapes of an Excel workbook
 * to include, using a modal dialog with a checkbox tree. Show reads a previous selection as JSON
 * of the form {sheet name: [shape name, ...]}. It adds one parent node per worksheet that has at
 * least one shape whose ID is among the keys returned by ExcelAddin.ThisAddin.GetEChartsPictures,
 * and one child node per such shape. Children whose displayed name appears in that sheet's array
 * start checked. Displayed names pass through replaceShapeName, which swaps a known English name
 * prefix for the Chinese one held in nameMap. After the dialog closes, the caller reads
 * SVGEcharts, which writes the checked children back in the same JSON form, so the result can be
 * passed to Show again.
 */
using NetOffice;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia
{
    /// <summary>
    /// Relies on the constructor having run initDict, because replaceShapeName and Show read
    /// nameMap without a null check.
    /// </summary>
    public class EchartsSelectForm : FormBase
    {
        /// <summary>
        /// Maps an English shape-name prefix to the Chinese prefix shown in the tree. Keys keep
        /// their trailing space because replaceShapeName cuts names right after their last space.
        /// </summary>
        private Dictionary<string, string> nameMap;

        public EchartsSelectForm()
        {
            InitializeComponent();
            // Raises the row height to at least 20 pixels. This runs after InitializeComponent, so
            // values applied from resources cannot undo it. Heights of 20 or more are kept.
            if (treeViewEcharts.ItemHeight < 20)
            {
                treeViewEcharts.ItemHeight = 20;
            }
            // Must run before Show or replaceShapeName, since both index nameMap.
            initDict();
        }

        private void initDict() 
        {
            // Fills the table only once, so a second call leaves the existing entries as they are.
            if (nameMap == null) 
            {
                nameMap = new Dictionary<string, string>();

                // Each entry is set through the indexer, so a repeated key overwrites the earlier
                // value instead of throwing as Add would.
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
        /// Splits the name at its last space. The part up to and including that space is the lookup
        /// key, and the rest is kept as the suffix. For example, "Rounded Rectangle 3" has its last
        /// space at index 17. That gives key "Rounded Rectangle " and suffix "3", so the result is
        /// "圆角矩形 3".
        /// </summary>
        public string replaceShapeName(string shapeName) 
        {
            int a = shapeName.LastIndexOf(' ');
            // A name with no space (index -1) comes back unchanged. A null name throws at
            // LastIndexOf.
            if (a >= 0) 
            {
                // Only the text before the last space is matched. So "Flowchart: Process" with no
                // trailing number yields key "Flowchart: ", which is not in the table, and the
                // name is left untranslated.
                string key = shapeName.Substring(0, a + 1);
                if ( nameMap.ContainsKey(key)) 
                {
                    shapeName = nameMap[key] + shapeName.Substring(a + 1);
                }
            }
            return shapeName;
        }

        /// <summary>
        /// Returns Cancel without opening the dialog when no worksheet has a matching shape;
        /// otherwise it returns the result of ShowDialog. svgEcharts may be null or empty when
        /// there is no previous selection. Non-empty text that is not a JSON object makes
        /// JObject.Parse throw.
        /// </summary>
        internal DialogResult Show(NetOffice.ExcelApi.Workbook Wb, string svgEcharts)
        {
            JObject jObject;
            if (!string.IsNullOrEmpty(svgEcharts))
            {
                jObject = JObject.Parse(svgEcharts);
            }
            else
            {
                jObject = null;
            }
            JObject jObjectCur = jObject;
            // Sheets are visited in workbook order, which fixes the order of the parent nodes.
            foreach (NetOffice.ExcelApi.Worksheet Sh in Wb.Worksheets)
            {
                JArray jArray;
                if (jObjectCur != null)
                {
                    // A sheet missing from the JSON gives a null token and so a null array. A
                    // value that is present but is not an array makes the cast throw
                    // InvalidCastException.
                    jArray = (JArray)jObjectCur[Sh.Name];
                }
                else
                {
                    jArray = null;
                }
                JArray reportJArray = jArray;
                // The sheet's parent node is created lazily on its first matching shape, so sheets
                // without such shapes get no node at all.
                TreeNode node = null;
                // Only shapes whose ID appears among these keys are listed; every other shape on
                // the sheet is passed over.
                List<int> shapeIDs = ExcelAddin.ThisAddin.GetEChartsPictures(Sh).Keys.ToList();

                foreach (NetOffice.ExcelApi.Shape shape in Sh.Shapes)
                {
                    //修改过的doinitfformat方法就不需要这些判断了，但是不知道修改之前同事做这部分代码的初衷是什么，为了保险起见还是保留
                    if (shapeIDs == null)
                    {
                        break;
                    }

                    if (shapeIDs != null && shapeIDs.Contains(shape.ID))
                    {
                        if (node == null)
                        {
                            node = treeViewEcharts.Nodes.Add(Sh.Name);
                        }

                        // The child text is the translated name. SVGEcharts later saves this same
                        // text, so saved selections hold translated names.
                        TreeNode shapeNode = node.Nodes.Add(replaceShapeName(shape.Name));
                        if (reportJArray != null)
                        {
                            for (int i = 0; i < reportJArray.Count; i++)
                            {
                                // Compares against the translated name, matching what SVGEcharts
                                // stores. If two shapes on a sheet translate to the same text,
                                // both end up checked. Setting Checked here raises AfterCheck,
                                // which for a child node can only uncheck the parent.
                                if (reportJArray[i].ToString() == replaceShapeName(shape.Name))
                                {
                                    shapeNode.Checked = true;
                                }
                            }
                        }
                    }
                }
                if (node != null)
                {
                    // Expands the sheet node so its shapes are visible when the dialog opens.
                    node.Expand();
                }
            }
            // Checked only after every sheet has been processed, so one matching shape anywhere is
            // enough to open the dialog.
            if (treeViewEcharts.Nodes.Count == 0)
            {
                // The resource string is formatted with "ECharts" as its first argument before it
                // is shown.
                MessageBox.Show(string.Format(SeldaRa.ReportNoEchartOrExcelShape, "ECharts"), SeldaRa.System_Tip);
                return DialogResult.Cancel;
            }
            // Modal call. The OK and Cancel buttons supply the result through their DialogResult
            // properties.
            return ShowDialog();
        }

        /// <summary>
        /// Checking or unchecking a sheet node copies that state to all of its shapes. Changing a
        /// shape unchecks the sheet node if any shape under it is unchecked. Checking the last
        /// unchecked shape does not check the sheet node.
        /// </summary>
        private void treeViewEcharts_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The Tag string acts as a reentrancy flag. The Checked changes made below raise
            // AfterCheck again, and those nested calls return here instead of cascading further.
            if ("true" == treeViewEcharts.Tag as string)
            {
                return;
            }
            treeViewEcharts.Tag = "true";
            if (e.Node.Parent == null)
            {
                foreach (TreeNode tn in e.Node.Nodes)
                {
                    tn.Checked = e.Node.Checked;
                }
            }
            else
            {
                // Despite its name, this flag becomes true when any sibling, including the node
                // just changed, is unchecked.
                bool bAllChecked = false;
                foreach (TreeNode tn in e.Node.Parent.Nodes)
                {
                    if (!tn.Checked)
                    {
                        bAllChecked = true;
                    }
                }
                if (bAllChecked)
                {
                    e.Node.Parent.Checked = false;
                }
            }
            // Clears the flag so the next check-box change is handled again.
            treeViewEcharts.Tag = null;
        }

        /// <summary>
        /// Dispose only disposes this container when it is non-null.
        /// </summary>
        private IContainer components = null;

        private TreeView treeViewEcharts;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Builds a JSON object keyed by sheet node text. Each value is an array of checked
        /// shape-node texts in tree order, and sheets with nothing checked are left out. For
        /// example, one checked shape "图表 1" on Sheet1 gives {"Sheet1":["图表 1"]}. When nothing is
        /// checked the result is an empty string, which Show treats as no previous selection.
        /// </summary>
        public string SVGEcharts
        {
            get
            {
                JObject jObject = new JObject();
                foreach (TreeNode tn in treeViewEcharts.Nodes)
                {
                    JArray jArray = new JArray();
                    foreach (TreeNode child in tn.Nodes)
                    {
                        if (child.Checked)
                        {
                            jArray.Add(child.Text);
                        }
                    }
                    if (jArray.Count > 0)
                    {
                        jObject[tn.Text] = jArray;
                    }
                }
                if (jObject.Count > 0)
                {
                    // Formatting.None writes compact single-line JSON, and the empty array adds no
                    // custom converters.
                    return jObject.ToString(Newtonsoft.Json.Formatting.None, new Newtonsoft.Json.JsonConverter[] { }); 
                }
                return "";
            }
        }

        /// <summary>
        /// Disposes the component container when called with disposing true, then always calls the
        /// base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, text and sizes come from the form's resource file through ApplyResources. The
        /// code itself only turns on check boxes for the tree, wires AfterCheck, gives the buttons
        /// their dialog results, and makes them the Enter and Escape buttons, all while layout is
        /// suspended.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EchartsSelectForm));
            this.treeViewEcharts = new System.Windows.Forms.TreeView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewEcharts
            // 
            resources.ApplyResources(this.treeViewEcharts, "treeViewEcharts");
            this.treeViewEcharts.CheckBoxes = true;
            this.treeViewEcharts.Name = "treeViewEcharts";
            this.treeViewEcharts.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewEcharts_AfterCheck);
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
            // EchartsSelectForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.treeViewEcharts);
            this.Name = "EchartsSelectForm";
            this.ResumeLayout(false);

        }
    }
}
