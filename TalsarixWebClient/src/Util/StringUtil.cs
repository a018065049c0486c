/*
 * Static string helpers for names and text. A table, built once by the static constructor, maps
 * English shape-name prefixes to Chinese ones, and replaceShapeName swaps the prefix while keeping
 * the trailing index. The other helpers check and clean names against a fixed set of invalid
 * characters, escape and split comma-joined multi-value strings, and shorten text or strip line
 * breaks from it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WordAddInBase.Util
{
    public static class StringUtil
    {
        /// <summary>
        /// Runs before any member is first used, so nameMap is filled before replaceShapeName reads
        /// it.
        /// </summary>
        static StringUtil()
        {
            initDict();
        }
        /// <summary>
        /// A null-safe, case-sensitive ordinal comparison. Two nulls are equal and one null is
        /// unequal to any string; otherwise string.Equals decides, which gives false for a null
        /// dest.
        /// </summary>
        public static bool equals(string src, string dest)
        {
            if (src == null)
            {
                return dest == null ? true : false;
            }
            else
            {
                return src.Equals(dest);
            }
        }
        
        /// <summary>
        /// Every key and value ends in one space, because replaceShapeName looks keys up with the
        /// space before the index included. The null check makes a second call do nothing, and
        /// because entries are set through the indexer, a repeated key overwrites the earlier one
        /// instead of throwing.
        /// </summary>
        private static void initDict()
        {
            if (nameMap == null)
            {
                nameMap = new Dictionary<string, string>();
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
                // The double quotes are part of the key, so only a name that starts with "No" in
                // quotes matches it.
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
                // These keys contain a colon and a space; the split still happens at the last
                // space, so "Flowchart: Process 2" finds the key "Flowchart: Process ".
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
                // Shares its value with "Round Single Corner Rectangle ", so two English names
                // give the same Chinese text.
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
        /// Splits at the last space: the head, including that space, is the key and the tail is
        /// kept. In "Rounded Rectangle 12" the last space is at index 17, so the key is "Rounded
        /// Rectangle " and the result is its Chinese value followed by "12". A name with no space,
        /// or with an unknown head, comes back unchanged; a null name throws.
        /// </summary>
        public static string replaceShapeName(string shapeName)
        {
            // Using the last space lets multi-word keys such as "Line Callout 1 (No Border) "
            // match. But "Explosion 1" with no further index splits as "Explosion " and stays
            // unchanged; only "Explosion 1 5" matches.
            int idx = shapeName.LastIndexOf(' ');
            if (idx >= 0)
            {
                string name = shapeName.Substring(0, idx + 1);
                if (nameMap.ContainsKey(name))
                {
                    shapeName = nameMap[name] + shapeName.Substring(idx + 1);
                }
            }
            return shapeName;
        }



        /// <summary>
        /// Filled by initDict from the static constructor and only read afterwards, by
        /// replaceShapeName.
        /// </summary>
        private static Dictionary<string, string> nameMap;

        /// <summary>
        /// Characters a resource name must not hold.
        /// </summary>
        private const string InvalidNameChars = "\\/:*?\"<>|";

        /// <summary>
        /// Null gives an empty string; any other string is returned as is.
        /// </summary>
        public static string Default(string str)
        {
            return str ?? string.Empty;
        }

        /// <summary>
        /// Drops control characters such as CR, LF and tab from a typed name.
        /// </summary>
        public static string RemoveSpecial(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // char.IsControl covers the Unicode control category, so "a\tb\r\n" gives "ab"
                // while spaces stay. A null str throws.
                if (!char.IsControl(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The invalid name characters found in str, each once, in order; empty when the name is
        /// valid. "a/b?c/" gives "/?".
        /// </summary>
        public static string GetInvalidNameString(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // The second test searches what has been collected so far, which keeps each
                // character to one copy, in order of first appearance.
                if (InvalidNameChars.IndexOf(c) >= 0 && sb.ToString().IndexOf(c) < 0)
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces each invalid name character with '_'.
        /// </summary>
        public static string ReplaceInvalidNameString(this string str)
        {
            // One Replace pass for each of the nine characters; the length never changes, so
            // "a:b?c" becomes "a_b_c".
            foreach (char c in InvalidNameChars)
                str = str.Replace(c, '_');
            return str;
        }

        /// <summary>
        /// Escapes one value of a comma-joined multi-value string: a backslash or a comma gets a
        /// leading backslash, so "a,b" becomes "a\,b". SplitMultiValueString undoes it.
        /// </summary>
        public static string EncodeMultiValue(string value)
        {
            // Backslashes are doubled before commas are escaped. In the other order, the backslash
            // added before a comma would be doubled as well, and "x,y" would decode as "x\" and
            // "y".
            return value.Replace("\\", "\\\\").Replace(",", "\\,");
        }

        /// <summary>
        /// Splits at the commas that EncodeMultiValue did not escape and decodes each part:
        /// "a\,b,c" gives ["a,b", "c"]. An empty string gives one empty value.
        /// </summary>
        public static string[] SplitMultiValueString(string str)
        {
            List<string> values = new List<string>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // A backslash makes the next character literal, whatever it is. A lone backslash
                // at the very end fails the bounds test and is kept as itself.
                if (c == '\\' && i + 1 < str.Length)
                {
                    sb.Append(str[++i]);
                }
                else if (c == ',')
                {
                    values.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            // Adds the last part even when it is empty, so "a," gives ["a", ""] and n unescaped
            // commas give n + 1 values.
            values.Add(sb.ToString());
            return values.ToArray();
        }

        /// <summary>
        /// Cuts str to at most length characters; with ellipsis the cut text ends in "...", which
        /// counts in the length. Shorter strings and null are returned as is.
        /// </summary>
        public static string shortenString(string str, int length, bool ellipsis)
        {
            if (str == null || str.Length <= length)
                return str;
            // "abcdefgh" at length 6 with ellipsis gives "abc" + "..." = "abc...". At a length of
            // 3 or less the ellipsis is dropped and the text is cut plainly, so "abcdef" at 3
            // gives "abc". A negative length makes Substring throw.
            if (ellipsis && length > 3)
                return str.Substring(0, length - 3) + "...";
            return str.Substring(0, length);
        }
        /// <summary>
        /// Removes CR, LF and the literal markers. The forms with a semicolon are removed first, so
        /// the semicolon goes with them; then the bare "$#10" and "$#13" are removed. "a$#10;b\r\n"
        /// gives "ab", and a null str throws.
        /// </summary>
        public static string ReplaceSpecialChar(this string str)
        {
            return str.Replace("\r", "").Replace("\n", "").Replace(
                "$#10;", "").Replace("$#13;", "").Replace("$#10", "").Replace("$#13", "");
        }
    }
}
