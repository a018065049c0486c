/*
 * Plain data classes describe one configurable control on a shape: ControlField holds its
 * identity, its type, its data and link sources, optional sub-sources and one optional style
 * object per kind of control. Almost every style setting is kept as a string, so numbers, colours
 * and flags are parsed by whatever code reads them. Only ControlField has behaviour:
 * SetControlType normalises the type to upper case, and Clone makes an independent copy by a
 * Newtonsoft.Json round trip. Nested objects such as MappedSource are reused wherever a setting is
 * bound to parameters rather than fixed.
 */
using System;
using System.Collections.Generic;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Root object for one control; every nested object it holds is reached only through its
    /// properties, so a JSON round trip of this class copies the whole tree.
    /// </summary>
    public class ControlField
    {
        /// <summary>
        /// An int here, while TabSubSource.ShapeId is a string, so matching a sub-source to a field
        /// needs a conversion on one side.
        /// </summary>
        public int ShapeId { get; set; }

        /// <summary>
        /// Assigning this property directly keeps the given casing; only SetControlType forces
        /// upper case, so comparisons should not assume one form unless that method was used.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// DataSource and LinkSource share the MappedSource shape but are separate instances, and
        /// either may be null.
        /// </summary>
        public MappedSource DataSource { get; set; }

        public MappedSource LinkSource { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned and callers
        /// must check before iterating.
        /// </summary>
        public List<TabSubSource> SubSources { get; set; }

        /// <summary>
        /// Of all the style properties only Style is created by the constructor; the rest stay null
        /// until assigned and are left out of the JSON written by Clone.
        /// </summary>
        public ComboBoxStyle ComboBoxStyle { get; set; }

        public AppearanceStyle Style { get; set; }

        public ChoiceBoxStyle ChoiceBoxStyle { get; set; }

        public SliderStyle SliderStyle { get; set; }

        public TitleStyle TitleStyle { get; set; }

        public TabsStyle TabStyle { get; set; }

        public SwiperStyle SwiperStyle { get; set; }

        /// <summary>
        ///  公告板样式
        /// </summary>
        public MarqueeStyle MarqueeStyle { get; set; }

        public DateStyle DateStyle { get; set; }

        /// <summary>
        /// Defaults to false; being a value type it is never null and so is always written during
        /// Clone.
        /// </summary>
        public bool Hidden { get; set; }

        public ControlField()
        {
            // Created up front so a new field always has a non-null Style and code can set its
            // members without a null check.
            Style = new AppearanceStyle();
        }

        /// <summary>
        /// Calls ToUpper on the argument, so a null type throws a NullReferenceException; ToUpper
        /// uses the current culture's casing rules.
        /// </summary>
        public void SetControlType(string type)
        {
            Type = type.ToUpper();
        }

        /// <summary>
        /// Returns object, so callers cast the result to ControlField. The copy shares no nested
        /// objects with the source, because everything is rebuilt from the serialized text.
        /// </summary>
        public object Clone()
        {
            // Null properties are omitted from the JSON, while zeros and false values of value
            // types such as SwiperStyle.TempShapeId or MarqueeStyle.Spreed are still written.
            string str = Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });
            // Deserialization runs the constructor first, so any property omitted as null keeps
            // its constructor value; for example a source whose Style was set to null comes back
            // with a fresh, empty AppearanceStyle rather than null.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ControlField>(str);
        }

    }

    /// <summary>
    /// 下拉框样式
    /// </summary>
    public class ComboBoxStyle
    {
        public string DropDownWidth { get; set; }

        public string DropDownHeight { get; set; }

        public string DropDownColor { get; set; }

        public string MouseHovertColor { get; set; }

        public string SelectedColor { get; set; }

        public string ArrowColor { get; set; }

        public string ArrowAlpha { get; set; }

        public string BackgroundColor { get; set; }

        public string ButtonColor { get; set; }

        public string BorderColor { get; set; }

        /// <summary>
        /// A byte, unlike the string settings around it, so it defaults to 0 and is always
        /// serialized.
        /// </summary>
        public byte Empty { get; set; }
    }

    /// <summary>
    /// Holds two parallel groups of settings: ParamID, ParamAlias, DisplayValueRange and
    /// ValueRange, and the same four with a 2 suffix. SliderStyle reuses this type for its bounds
    /// and TitleStyle for its text source.
    /// </summary>
    public class MappedSource
    {
        public string SourceType { get; set; }

        public string ParamID { get; set; }

        public string ParamAlias { get; set; }

        public string ParamID2 { get; set; }

        public string ParamAlias2 { get; set; }

        public string DisplayValueRange { get; set; }

        public string DisplayValueRange2 { get; set; }

        public string ValueRange { get; set; }

        public string ValueRange2 { get; set; }
    }

    /// <summary>
    /// 标签页子数据源对象
    /// </summary>
    public class TabSubSource
    {
        /// <summary>
        /// 参数的键
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 工作表名
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// 图片名称
        /// </summary>
        public string PicName { get; set; }

        /// <summary>
        /// 形状id
        /// </summary>
        public string ShapeId { get; set; }
    }

    /// <summary>
    /// Common look of a control; every value, including FontSize and Alpha, is text, and any member
    /// left null is dropped when the owning field is cloned.
    /// </summary>
    public class AppearanceStyle
    {
        public string Font { get; set; }

        public string FontColor { get; set; }

        public string FontFigure { get; set; }

        public string FontSize { get; set; }

        public string Alpha { get; set; }

        public string BackgroundColor { get; set; }

        public string BorderColor { get; set; }
    }

    /// <summary>
    /// 点击框样式
    /// </summary>
    public class ChoiceBoxStyle
    {
        /// <summary>
        /// RowHeight, ColumnCount, Height and the alpha values are stored as strings, so code
        /// reading them has to parse them and handle text that is not a number.
        /// </summary>
        public string RowHeight { get; set; }

        public string ColumnCount { get; set; }

        public string OutLineColor { get; set; }

        public string SelectedColor { get; set; }

        public string OutLineAlpha { get; set; }

        public string SelectedAlpha { get; set; }

        public string Height { get; set; }

        /// <summary>
        /// 选框背景色
        /// </summary>
        public string BoxBackgroundColor { get; set; }

        /// <summary>
        /// 选框背景色透明度
        /// </summary>
        public string BoxBackgroundColorAlpha { get; set; }

        /// <summary>
        /// 选中值字体色
        /// </summary>
        public string BoxSelectedFontColor { get; set; }

        /// <summary>
        /// 文本框样式:returnValue,displayValue
        /// </summary>
        public string BoxStyle { get; set; }

        /// <summary>
        /// 文本框最小宽度
        /// </summary>
        public string BoxMinWidth { get; set; }

        /// <summary>
        /// 图表框宽度
        /// </summary>
        public string BoxWidth { get; set; }

        /// <summary>
        /// 图表框高度
        /// </summary>
        public string BoxHeight { get; set; }
    }

    /// <summary>
    /// MaxValue and MinValue are MappedSource objects rather than numbers, so a slider's range
    /// comes from mapped parameters, while StepSize and RulerCount are plain strings.
    /// </summary>
    public class SliderStyle
    {
        /// <summary>
        /// 滑块最大值
        /// </summary>
        public MappedSource MaxValue { get; set; }

        /// <summary>
        /// 滑块最小值
        /// </summary>
        public MappedSource MinValue { get; set; }

        /// <summary>
        /// 滑块类型
        /// </summary>
        public string SliderType { get; set; }

        /// <summary>
        /// 步长
        /// </summary>
        public string StepSize { get; set; }

        /// <summary>
        /// 显示标度尺
        /// </summary>
        public string ShowRuler { get; set; }

        /// <summary>
        /// 刻度个数
        /// </summary>
        public string RulerCount { get; set; }

        /// <summary>
        /// 显示标签
        /// </summary>
        public string ShowLabel { get; set; }

        /// <summary>
        /// 滑块形状:molded,squared,rounded,circle
        /// </summary>
        public string SliderShape { get; set; }

        /// <summary>
        /// 左侧滑块滑过颜色
        /// </summary>
        public string LeftSliderColor { get; set; }

        /// <summary>
        /// 右侧滑块滑过颜色
        /// </summary>
        public string RightSliderColor { get; set; }

        /// <summary>
        /// 滑块圆角度数/滑块高度
        /// </summary>
        public string FilletDegree { get; set; }

        /// <summary>
        /// 透明度
        /// </summary>
        public string SliderAlpha { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public string SliderBackgroundColor { get; set; }

        /// <summary>
        /// 边框色
        /// </summary>
        public string SliderBorderColor { get; set; }
    }

    /// <summary>
    /// 公告板数据源对象
    /// </summary>
    public class TitleStyle
    {
        /// <summary>
        /// 数据样式
        /// </summary>
        public MappedSource TitleSource { get; set; }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 边框色
        /// </summary>
        public string BorderColor { get; set; }

        /// <summary>
        /// 边框宽度
        /// </summary>
        public string BorderWidth { get; set; }

        /// <summary>
        /// 公告条高度
        /// </summary>
        public string Height { get; set; }

        /// <summary>
        /// 对齐方式:left center right
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// 字体
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// 字体样式:normal italc
        /// </summary>
        public string FontFigure { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public string FontSize { get; set; }
    }

    /// <summary>
    /// 标签页样式
    /// </summary>
    public class TabsStyle
    {
        /// <summary>
        /// Assigning null matches the default of a string property, so a new instance starts with
        /// lazy unset and it is omitted when cloned through ControlField.
        /// </summary>
        public TabsStyle()
        {
            lazy = null;
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public string OutLineColor { get; set; }

        /// <summary>
        /// 选框背景颜色
        /// </summary>
        public string SelectedColor { get; set; }

        /// <summary>
        /// 边框透明度
        /// </summary>
        public string OutLineAlpha { get; set; }

        /// <summary>
        /// 选框背景透明度
        /// </summary>
        public string SelectedAlpha { get; set; }

        /// <summary>
        /// 样式类型 "tabStyle":
        /// </summary>
        public string TabType { get; set; }

        /// <summary>
        /// // 体边框线样式solid-实线dashed-虚线
        /// </summary>
        public string BorderStyle { get; set; }

        /// <summary>
        /// 选中项字体颜色
        /// </summary>
        public string SelectedFontColor { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public string Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public string Height { get; set; }

        public string lazy { get; set; }
    }

    /// <summary>
    /// 轮播样式
    /// </summary>
    public class SwiperStyle
    {
        /// <summary>
        /// Same as in TabsStyle: lazy begins as null and is left out of ControlField.Clone output
        /// until something sets it.
        /// </summary>
        public SwiperStyle()
        {
            lazy = null;
        }

        /// <summary>
        /// 自动轮播
        /// </summary>
        public string IsAutoBroadcast { get; set; }

        /// <summary>
        /// 轮播间隔
        /// 单位:秒s
        /// </summary>
        public string BroadcastInterval { get; set; }

        /// <summary>
        /// 显示左右翻页按钮
        /// </summary>
        public string IsShowSwitchButton { get; set; }

        /// <summary>
        /// 显示页码
        /// </summary>
        public string IsShowPagination { get; set; }

        /// <summary>
        /// 页码位置top -top坐标(中间) bottom -bottom坐标(中间)
        /// </summary>
        public string PaginationPosition { get; set; }

        /// <summary>
        /// 图片大小类型:auto-自动调整，按原始图片大小 fixed-固定大小
        /// </summary>
        public string TempSizeType { get; set; }

        /// <summary>
        /// sizetemp.type=auto时，宽度
        /// </summary>
        public string TempSizeWidth { get; set; }

        /// <summary>
        /// sizetemp.type=auto时，高度
        /// </summary>
        public string TempSizeHeight { get; set; }

        /// <summary>
        /// 如果TempSizeType配置为auto，则使用此形状作为尺寸模板
        /// </summary>
        public int TempShapeId { get; set; }

        public string lazy { get; set; }
    }

    /// <summary>
    /// 公告板样式
    /// </summary>
    public class MarqueeStyle
    {
        /// <summary>
        /// 循环方向
        /// </summary>
        public string Direction { get; set; }

        /// <summary>
        /// 滚动速度
        /// </summary>
        public decimal Spreed { get; set; }

        /// <summary>
        /// 轮播暂停时间
        /// </summary>
        public decimal PauseTime { get; set; }
    }

    /// <summary>
    /// Two parallel groups of eight settings each: the Date-prefixed ones and the
    /// Frequency-prefixed ones, covering font, colour, figure, size, background alpha and colour,
    /// border colour and arrow colour.
    /// </summary>
    public class DateStyle
    {
        public string DateFont { get; set; }

        public string DateFontColor { get; set; }

        public string DateFontFigure { get; set; }

        public string DateFontSize { get; set; }

        public string DateBackgroundAlpha { get; set; }

        public string DateBackgroundColor { get; set; }

        public string DateBorderColor { get; set; }

        public string DateArrowColor { get; set; }

        public string FrequencyFont { get; set; }

        public string FrequencyFontColor { get; set; }

        public string FrequencyFontFigure { get; set; }

        public string FrequencyFontSize { get; set; }

        public string FrequencyBackgroundAlpha { get; set; }

        public string FrequencyBackgroundColor { get; set; }

        public string FrequencyBorderColor { get; set; }

        public string FrequencyArrowColor { get; set; }
    }

    /// <summary>
    /// The string passed in becomes the exception's Message, and no other data is stored.
    /// </summary>
    public class PropertyException : Exception
    {
        public PropertyException(string prop) : base(prop) { }
    }
}
