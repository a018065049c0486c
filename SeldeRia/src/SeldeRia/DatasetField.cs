/*
 * Holds the settings of a template cell bound to a dataset field and reads and writes them as XML.
 * ParentCell, ResultsetFilter and CellWriteBack are parts that DatasetField owns; each part has
 * its own XML and Clone logic, and DatasetField calls that logic. DatasetField.ToXml writes V, E
 * and optional Other and WriteBack elements under a given parent element, and FromXml reads the
 * same elements back into an existing instance. Clone works through Assign. UpdateAddress rewrites
 * custom parent references when cells move.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PelraVio;
using NetOffice.ExcelApi;
using SeldeRia.Fill;


namespace SeldeRia
{
		/// <summary>
		/// 父单元格类型
		/// </summary>
		public class ParentCell:ICloneable
		{
			/// <summary>
			/// A new parent cell is Default with an empty name, so SetParentCell writes no
			/// attribute for it.
			/// </summary>
			public ParentCell()
			{
				Type=ParentCellType.Default;
				ParentName=string.Empty;
			}

			/// <summary>
			/// 根据类型获取返回显示的文字
			/// </summary>
			/// <returns></returns>
			public string GetText()
			{
				// None and Default map to the strings on SeldaRa, and Custom maps to the stored
				// cell name. Any other Type value gives an empty string.
				switch(Type)
				{
					case ParentCellType.None:
						return SeldaRa.ParentCell_None;
					case ParentCellType.Default:
						return SeldaRa.ParentCell_Default;
					case ParentCellType.Custom:
						return ParentName;
				}
				return string.Empty;
			}

			/// <summary>
			/// 参照类型
			/// </summary>
			public ParentCellType Type{get;set;}

			/// <summary>
			/// 如果是被参照类型，该属性指定参照的文本单元格
			/// </summary>
			public string ParentName{get;set;}

			/// <summary>
			/// 检测文本是否符合要求
			/// </summary>
			/// <param name="text"></param>
			/// <returns></returns>
			public static bool IsValid(string text)
			{
				// Compares exactly against the texts that GetText returns. Any other text must
				// match GlobalRegex.regexCell.
				if(text==SeldaRa.ParentCell_None)
					return true;
				if(text==SeldaRa.ParentCell_Default)
					return true;
				return GlobalRegex.regexCell.Match(text).Success;
			}

			
			/// <summary>
			/// 从文本更改单元格参照类型
			/// </summary>
			/// <param name="text"></param>
			public void SetText(string text)
			{
				// Reverses GetText. For None and Default, ParentName is left as it was, which does
				// no harm because Equals ignores it for those types. No validation is done here,
				// so text that fails IsValid still becomes a Custom reference.
				if(text==SeldaRa.ParentCell_None)
				{
					Type=ParentCellType.None;
					return;
				}
				if(text==SeldaRa.ParentCell_Default)
				{
					Type=ParentCellType.Default;
					return;
				}
				Type=ParentCellType.Custom;
				ParentName=text;
			}

			public object Clone()
			{
				return new ParentCell{Type=Type,ParentName=ParentName};
			}

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                ParentCell c = obj as ParentCell;
                if (c == null)
                    return false;

                // ParentName only counts for Custom. Two None cells holding different leftover
                // names are therefore equal.
                return Type == c.Type && (Type != ParentCellType.Custom || ParentName == c.ParentName);
            }
		}

		/// <summary>
		/// 结果集筛选器
		/// </summary>
		public class ResultsetFilter : ICloneable
		{
			/// <summary>
			/// Type is not set here and keeps the default value of its enum.
			/// </summary>
			public ResultsetFilter()
			{
				TopN=LastN=0;
				Custom=string.Empty;
			}

			/// <summary>
			/// 筛选类型
			/// </summary>
			public ResultsetFilterType Type{get;set;}

			/// <summary>
			/// TopN
			/// </summary>
			public int TopN{get;set;}

			/// <summary>
			/// LastN
			/// </summary>
			public int LastN{get;set;}

			/// <summary>
			/// 自定义(Type==Custom时有效)
			/// 表达式类似于Excel中的引用，存储的是若干个范围表达式的字符串(中间用点号分隔)
			/// 范围表达式可以是一个数字，表示第几个，也可以是A1:A5形式的字符串
			/// </summary>
			public string Custom{get;set;}

			/// <summary>
			/// LastN is written with the code "BottomN" and Custom with "Range". Even and Odd write
			/// no "v". A Type with no case here, such as None, writes no attributes at all.
			/// </summary>
			public void ToXml(XmlElement selectEle) 
			{
				switch(Type)
				{
					case ResultsetFilterType.TopN:
						selectEle.SetAttribute("t", "TopN");
						selectEle.SetAttribute("v",TopN.ToString());
						break;
					case ResultsetFilterType.LastN:
						selectEle.SetAttribute("t", "BottomN");
						selectEle.SetAttribute("v",LastN.ToString());
						break;
					case ResultsetFilterType.Even:
						selectEle.SetAttribute("t", "Even");
						break;
					case ResultsetFilterType.Odd:
						selectEle.SetAttribute("t", "Odd");
						break;
					case ResultsetFilterType.Custom:
						selectEle.SetAttribute("t", "Range");
						selectEle.SetAttribute("v", Custom);
						break;
				}
			}
			/// <summary>
			/// Reverses ToXml. For example, t="BottomN" with v="5" gives Type LastN and LastN 5. A
			/// missing or unknown "t" leaves the filter unchanged. int.Parse throws when "v" is not
			/// an integer for TopN or BottomN.
			/// </summary>
			public void FromXml(XmlElement selectEle) 
			{
				switch(selectEle.GetAttribute("t"))
				{
					case "TopN":
						Type=ResultsetFilterType.TopN;
						TopN = int.Parse(selectEle.GetAttribute("v"));
						break;
					case "BottomN":
						Type = ResultsetFilterType.LastN;
						LastN = int.Parse(selectEle.GetAttribute("v"));
						break;
					case "Even":
						Type=ResultsetFilterType.Even;
						break;
					case "Odd":
						Type=ResultsetFilterType.Odd;
						break;
					case "Range":
						Type = ResultsetFilterType.Custom;
						Custom = selectEle.GetAttribute("v");
						break;
				}
			}

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                ResultsetFilter filter = obj as ResultsetFilter;
                if (filter == null)
                    return false;
              
                if (Type != filter.Type)
                    return false;
                // Only the value that matters for the type is compared. Two TopN filters with the
                // same TopN are equal even when their LastN or Custom values differ.
                switch (Type)
                {
                    case ResultsetFilterType.TopN:
                        return TopN == filter.TopN;
                    case ResultsetFilterType.LastN:
                        return LastN == filter.LastN;
                    case ResultsetFilterType.Custom:
                        return Custom == filter.Custom;
                    default:
                        return true;
                }
            }

			public object Clone()
			{
				return new ResultsetFilter { Type=Type,TopN=TopN, LastN=LastN, Custom=Custom };
			}
		}

		/// <summary>
		/// 单元格回写
		/// </summary>
		public class CellWriteBack:ICloneable
		{
			/// <summary>
			/// 回写类型
			/// </summary>
			public CellWriteBackType Type { get; set; }
			/// <summary>
			/// Defaults are a NUMBER type that allows decimals and empty values, with no row
			/// inserting and no trimming. Format, FormatErrorMessage and FileWriteBack stay null.
			/// </summary>
			public CellWriteBack()
			{
				Type = CellWriteBackType.NUMBER;
                MinVal = MaxVal = ParamId = string.Empty;
                IsDecimal = true;
				Insertable = false;
				OnlyModifyInsertRow = false;
				Nullable = true;
				IsTrim = false;
			}

			/// <summary>
			/// 最小值，仅回写类型==数值时有效
			/// </summary>
			public string MinVal{ get; set; }

			/// <summary>
			/// 最大值，仅回写类型==数值时有效
			/// </summary>
			public string MaxVal{ get; set; }

			/// <summary>
			/// 是否允许小数
			/// </summary>
            public bool IsDecimal { get; set; }

			/// <summary>
			/// 回写到参数的ID
			/// </summary>
			public string ParamId { get; set; }

			public string Format { get; set; }
			public string FormatErrorMessage { get; set; }

			/// <summary>
			/// 是否可以插入行
			/// </summary>
			public bool Insertable { get; set; }

			/// <summary>
			/// 是否只允许编辑插入行
			/// </summary>
			public bool OnlyModifyInsertRow { get; set; }

			/// <summary>
			/// 是否可以为空
			/// </summary>
			public bool Nullable { get; set; }

            /// <summary>
            /// 是否trim
            /// </summary>
            public bool IsTrim { get; set; }

			/// <summary>
			/// 文件回写设置
			/// </summary>
            public FileWriteBack FileWriteBack { get; set; }

            /// <summary>
            /// 是否兼容的单元格回写信息
            /// </summary>
            /// <param name="w"></param>
            /// <returns></returns>
            public bool Similar(CellWriteBack w)
            {
                // Only the write-back type decides compatibility. Ranges, flags and format are
                // ignored.
                if (w == null)
                    return false;
                return Type == w.Type;
            }

			public object Clone()
			{
				// Every value is copied. FileWriteBack gets its own clone, so the copy and the
				// original do not share it.
				return new CellWriteBack
				{
					Type = Type,
					MinVal = MinVal,
					MaxVal = MaxVal,
					IsDecimal = IsDecimal,
					ParamId = ParamId,
					Insertable = Insertable,
					OnlyModifyInsertRow = OnlyModifyInsertRow,
					Nullable = Nullable,
                    IsTrim = IsTrim,
					Format = Format,
					FormatErrorMessage = FormatErrorMessage,
					FileWriteBack = FileWriteBack == null ? null : (FileWriteBack)FileWriteBack.Clone(),
				};
			}

			/// <summary>
			/// Type, min, max, decimal, paramId and insertable are always written. The other
			/// attributes are written only when they differ from the constructor defaults, so
			/// FromXml keeps those defaults when it finds them missing.
			/// </summary>
			public void ToXml(XmlElement xml)
			{
				xml.SetAttribute("type", Type.ToString());
				xml.SetAttribute("min", MinVal);
				xml.SetAttribute("max", MaxVal);
                xml.SetAttribute("decimal", IsDecimal.ToString().ToLower());
				xml.SetAttribute("paramId", ParamId);
				xml.SetAttribute("insertable", Insertable.ToString().ToLower());
				// A format error message is only written together with a format.
				if(!string.IsNullOrEmpty(Format))
				{
					xml.SetAttribute("format", Format);
					if (!string.IsNullOrEmpty(FormatErrorMessage))
					{
						xml.SetAttribute("formatErrorMessage", FormatErrorMessage);
					}
				}
				if (OnlyModifyInsertRow)
				{
					// The flag is stored inverted: OnlyModifyInsertRow true becomes
					// updatable="false".
					xml.SetAttribute("updatable", "false");
				}
				if (Nullable == false)
				{
					xml.SetAttribute("nullable", Nullable.ToString().ToLower());
				}
                if (IsTrim)
                {
                    xml.SetAttribute("isTrim", IsTrim.ToString().ToLower());
                }
				// The file settings are written as attributes of this same element, and only for
				// the FILE type.
				if (Type == CellWriteBackType.FILE && FileWriteBack != null)
				{
                    FileWriteBack.ToXml(xml);
				}
			}
			/// <summary>
			/// A missing attribute comes back from GetAttribute as an empty string. MinVal, MaxVal,
			/// ParamId, Format and FormatErrorMessage therefore become empty strings rather than
			/// null.
			/// </summary>
			public void FromXml(XmlElement xml)
			{
				CellWriteBackType t;
				// An unrecognised type name keeps the current Type. Enum.TryParse also accepts
				// numeric text.
				if(Enum.TryParse(xml.GetAttribute("type"), out t))
					Type = t;
				MinVal = xml.GetAttribute("min");
				MaxVal = xml.GetAttribute("max");
				bool b;

                if (bool.TryParse(xml.GetAttribute("decimal"), out b))
                    IsDecimal = b;
				
				ParamId = xml.GetAttribute("paramId");
				Format = xml.GetAttribute("format");
				FormatErrorMessage = xml.GetAttribute("formatErrorMessage");
				if(bool.TryParse(xml.GetAttribute("insertable"), out b))
					Insertable = b;
				// "updatable" is only read when the cell is insertable. For example,
				// insertable="true" with updatable="false" gives OnlyModifyInsertRow true.
				if(Insertable && bool.TryParse(xml.GetAttribute("updatable"), out b))
					OnlyModifyInsertRow = !b;
				if (bool.TryParse(xml.GetAttribute("nullable"), out b))
					Nullable = b;
                b = false;
                if (bool.TryParse(xml.GetAttribute("isTrim"), out b))
                	IsTrim = b;

                // FileWriteBack is replaced by the result of reading the same element, whatever
                // the Type is.
                this.FileWriteBack = new FileWriteBack().FromXml(xml);
			}
		}

		/// <summary>
		/// 数据集信息
		/// </summary>
		public class DatasetField:ICloneable
		{
            /// <summary>
            /// ToXml indexes this array by the integer value of DataConfig.Type, and
            /// FromDataConfigTypeString maps the codes back. The order of the array must agree with
            /// the DataConfigType values.
            /// </summary>
            public static string[] dataConfigTypeDict=new string[]{"G","L","S"};
            /// <summary>
            /// Indexed by the integer value of ExtensionDir in ToXml, with
            /// FromDataExtensionDirString as the reverse. EnumSize is never used as an index
            /// because ToXml skips it.
            /// </summary>
            public static string[] extensionDirDict=new string[]{"r","b","n"};
            /// <summary>
            /// Default of CustomVal when no custom sort value is set. It is still written as the
            /// "f" attribute of an Order element.
            /// </summary>
            public static string emptySortFieldValue = "$$$";
            /// <summary>
            /// Builds the cell's display label. With Field.Alias "amt", BizView.Alias "v1" and
            /// ProcAlias "p", the current form is "↓amt(p_v1)" and isOld gives "↓p_v1(amt)" for
            /// TopToBottom. With no BizView the label is just the alias.
            /// </summary>
            public string GetCellVale(bool isOld = false)
            { 
                string val; 
                
                if (BizView != null)
                {
                    // A null ProcAlias adds neither a prefix nor an underscore.
                    var procAlias = BizView.ProcAlias == null ? "" : BizView.ProcAlias + "_";
                    val = Field.Alias + "(" + procAlias + BizView.Alias + ")";
                    if (!isOld)
                    {
                        val = Field.Alias + "(" + procAlias + BizView.Alias + ")";
                    }
                    else
                    {
                        val = procAlias + BizView.Alias + "(" + Field.Alias + ")";
                    }
                }
                else
                {
                    val = Field.Alias;
                }
                // The arrow or sum sign shows the extension direction. EnumSize and any other
                // value get no prefix.
                switch (ExtensionDir)
                {
                    case ExtensionDirection.LeftToRight:
                        return "→" + val;
                    case ExtensionDirection.TopToBottom:
                        return "↓" + val;
                    case ExtensionDirection.None:
                        return "∑" + val;
                    default:
                        return val;
                }
            }

            /// <summary>
            /// Unknown codes give EnumSize, which serves as the not-recognised value.
            /// </summary>
            public static DataConfigType FromDataConfigTypeString(string s)
			{
				switch (s)
				{
					case "G":
						return DataConfigType.Group;
					case "L":
						return DataConfigType.List;
					case "S":
						return DataConfigType.Aggregation;
				}
				return DataConfigType.EnumSize;
			}
            /// <summary>
            /// Unknown codes give EnumSize. FromXml also forces that value for cells without a
            /// field.
            /// </summary>
            public static ExtensionDirection FromDataExtensionDirString(string s)
            {
                switch (s)
                {
                    case "r":
                        return ExtensionDirection.LeftToRight;
                    case "b":
                        return ExtensionDirection.TopToBottom;
                    case "n":
                        return ExtensionDirection.None;
                }
                return ExtensionDirection.EnumSize;
            }

			/// <summary>
			/// Format Size means "no format": ToXml writes a Format element only for other values.
			/// TemplateCell, SourceWorkbookName, WriteBack and BizView stay null.
			/// </summary>
			public DatasetField ()
			{
				Field  = new ResObject();
				LeftParentCell = new ParentCell();
				TopParentCell = new ParentCell();
				DataConfig = new DataConfig();
				ExtensionDir = ExtensionDirection.TopToBottom;
				UseParentAsFilter = true;
				FilterCondition = new ConditionGroup();
				Sort = FieldSort.None;
				Filter = new ResultsetFilter();
                //排序的自定义的值
                CustomVal = emptySortFieldValue;
				StretchLeftRigth = StretchTopBottom = true;
				ExtensionMode = ExtentsionMode.Insert;
				Row=Column=0;
				EnableDisplayValue = true;
				Format = CellFormat.Size;
				CustomFormatClassName = string.Empty;
				NumberBits = string.Empty;
				Paging = CellPaging.None;
                CellSendData = string.Empty;
			}

			/// <summary>
			/// 如果单元格插入或者删除，刷新它的引用关系
			/// </summary>
			/// <param name="name"></param>
			/// <param name="row"></param>
			/// <param name="column"></param>
			/// <param name="rows"></param>
			/// <param name="cols"></param>
			/// <returns></returns>
			public string UpdateReferenceCell(string name, int row,int column,int[] rows,int[] cols)
			{
				// Only an uppercase A1-style reference is rewritten; any other text is returned
				// unchanged. Only references that lie before the field's current Row or Column are
				// shifted, and the direction comes from comparing the current position with the
				// new one.
				Match m = Regex.Match(name, @"^([A-Z]+)(\d+)$");
				if(m != Match.Empty)
				{
					int col = ConvertUtil.FromExcelColumnName(m.Groups[1].Value);
					int r = int.Parse(m.Groups[2].Value);
					if (col < Column && cols != null)
					{
						if (Column > column)
						{
							int i;
							// Counts the leading entries of cols that are below col, and moves a
							// field that shifts left back by that many. For example, col 5 with
							// cols {2,4,7} gives i 2 and col 3. The count only covers all smaller
							// entries when cols is in ascending order.
							for (i = 0; i < cols.Length; i++)
							{
								if (cols[i] >= col)
									break;
							}
							col -= i;
						}
						else if (Column < column)
						{
							int i;
							// When the field moves right, the loop counts the leading entries not
							// above col. For example, col 5 with cols {2,5,9} gives i 2 and col 7.
							for (i = 0; i < cols.Length; i++)
							{
								if (cols[i] > col)
									break;
							}
							col += i;
						}
					}
					if (r < Row && rows != null)
					{
						if (Row > row)
						{
							int i;
							// Rows are treated the same way as columns. When the field moves up, r
							// drops by the number of leading entries of rows below r.
							for (i = 0; i < rows.Length; i++)
							{
								if (rows[i] >= r)
									break;
							}
							r -= i;
						}
						else if (Row < row)
						{
							int i;
							// When the field moves down, r rises by the number of leading entries
							// of rows not above r.
							for (i = 0; i < rows.Length; i++)
							{
								if (rows[i] > r)
									break;
							}
							r += i;
						}
					}
					return ConvertUtil.ToExcelColumnName(col) + r;
				}
				return name;
			}

			/// <summary>
			/// 插入单元格时更新数据集设计器中的位置信息
			/// </summary>
			/// <param name="row"></param>
			/// <param name="column"></param>
			public void UpdateAddress(int row, int column, int[] rows, int[] cols)
			{
				// Only Custom parents hold a cell name that can move.
				if(LeftParentCell.Type==ParentCellType.Custom)
				{
					LeftParentCell.ParentName=UpdateReferenceCell(LeftParentCell.ParentName,row,column,rows,cols);
				}
				if(TopParentCell.Type==ParentCellType.Custom)
				{
					TopParentCell.ParentName= UpdateReferenceCell(TopParentCell.ParentName, row, column, rows, cols);
				}
				// The position is assigned only after the references are updated, because
				// UpdateReferenceCell compares against the old Row and Column to find the
				// direction of the move.
				Row = row;
				Column = column;
			}

			/// <summary>
			/// 所在的模板单元格
			/// </summary>
			public string TemplateCell { get; set; }

            /// <summary>
            /// 模板中的所在的sheet工作簿名字
            /// </summary> 
            public string SourceWorkbookName { get; set; }
			/// <summary>
			/// 所在行
			/// </summary>
			public int Row { get; set; }

			/// <summary>
			/// 所在列
			/// </summary>
			public int Column { get; set; }

			/// <summary>
			/// 字段
			/// </summary>
			public ResObject Field { get; set; }

			/// <summary>
			/// 单元格格式
			/// </summary>
			public CellFormat Format{ get; set; }
			/// <summary>
			/// 用户自定义格式的实现类
			/// </summary>
			public string CustomFormatClassName{ get; set; }
			/// <summary>
			/// 用户自定义格式的数字部分，指定小数点位数、百分号、是否使用千分位等
			/// </summary>
			public string NumberBits{ get; set; }

			/// <summary>
			/// 横向扩展父单元格
			/// </summary>
			public ParentCell LeftParentCell{ get; set; }

			/// <summary>
			/// 纵向扩展父单元格
			/// </summary>
			public ParentCell TopParentCell{ get; set; }

			/// <summary>
			/// 数据设置
			/// </summary>
			public DataConfig DataConfig{ get; set; }
			/// <summary>
			/// 扩展方向
			/// </summary>
			public ExtensionDirection ExtensionDir { get; set; }

			/// <summary>
			/// 是否以父单元格的值作为筛选条件
			/// </summary>
			public bool UseParentAsFilter { get; set; }

			/// <summary>
			/// 字段的过滤条件
			/// </summary>
			public ConditionGroup FilterCondition { get; set; }

			/// <summary>
			/// 排序设置
			/// </summary>
			public FieldSort Sort { get; set; }

			/// <summary>
			/// 只取n条结果
			/// </summary>
			public ResultsetFilter Filter { get; set; }

            /// <summary>
            /// 自定义排序规则
            /// </summary>
            public string CustomVal { get; set; }
			/// <summary>
			/// 横向伸展
			/// </summary>
			public bool StretchLeftRigth { get; set; }
			/// <summary>
			/// 纵向伸展
			/// </summary>
			public bool StretchTopBottom { get; set; }

			/// <summary>
			/// 扩展方式，覆盖原有或者插入
			/// </summary>
			public ExtentsionMode ExtensionMode { get; set; }

			public CellWriteBack WriteBack { get; set; }

			/// <summary>
			/// 是否启用显示值，启用后，数据集返回的结果集就会有一个新的字段，字段为 单元格字段ID+"_C"
			/// </summary>
			public bool EnableDisplayValue { get; set; }


			/// <summary>
			/// 报表分页
			/// </summary>
			public CellPaging Paging { get; set; }

            /// <summary>
            /// 所属过程的bizview
            /// </summary>
            public ResObject BizView { get; set; }

            /// <summary>
            /// 预发的数据值
            /// </summary>
            public string CellSendData { get; set; }

			/// <summary>
            /// 导出xml
			/// </summary>
			/// <param name="parentElement"></param>
			/// <param name="cell"></param>
			/// <param name="listReport"></param>
			public void ToXml(XmlElement parentElement, Range cell, bool listReport)
			{
				// A field-bound cell writes its field, grouping, sort, selection and filter under
				// V. A cell with no field writes V only when it carries a format.
				if (Field.Id != string.Empty)
				{
					XmlElement vEle = parentElement.OwnerDocument.CreateElement("V");
					parentElement.AppendChild(vEle);
					vEle.SetAttribute("f", Field.Id);
					vEle.SetAttribute("name", Field.Name);
					vEle.SetAttribute("alias", Field.Alias);
					if (EnableDisplayValue)
					{
						vEle.SetAttribute("displayValue", "true");
					}
					else
					{
						vEle.SetAttribute("displayValue", "false");
					}

					XmlElement gEle = parentElement.OwnerDocument.CreateElement("G");
					vEle.AppendChild(gEle);
					// The grouping code comes from dataConfigTypeDict. DataConfig then adds its
					// own attributes.
					gEle.SetAttribute("t", dataConfigTypeDict[(int)DataConfig.Type]);
					DataConfig.ToXml(gEle);
					// List reports leave out sort, selection, filter and the "r" flag.
					if (!listReport)
					{
						if (Sort != FieldSort.None)
						{
							XmlElement oEle = parentElement.OwnerDocument.CreateElement("Order");
							vEle.AppendChild(oEle);
							if (Sort == FieldSort.Ascending)
							{
								oEle.SetAttribute("t", "asc");
							}
							else if (Sort == FieldSort.Descending)
							{
								oEle.SetAttribute("t", "desc");
							}
							// "f" is always written, and holds "$$$" when no custom value is set.
							// A Sort value other than Ascending or Descending gets no "t".
							oEle.SetAttribute("f", CustomVal);
						}
						if (Filter.Type != ResultsetFilterType.None)
						{
							XmlElement seleleEle = parentElement.OwnerDocument.CreateElement("Select");
							vEle.AppendChild(seleleEle);
							Filter.ToXml(seleleEle);
						}
                        if (FilterCondition.ConditionItems.Count > 0)
						{
							XmlElement fi = parentElement.OwnerDocument.CreateElement("Filter");
							vEle.AppendChild(fi);
							fi.AppendChild(FilterCondition.CreateXml(parentElement.OwnerDocument));
						}
						// "r" is written only when it is false, as "False". FromXml keeps the
						// constructor's true when the attribute is missing.
						if (UseParentAsFilter == false)
							vEle.SetAttribute("r", UseParentAsFilter.ToString());
					}
					if (Format != CellFormat.Size)
					{
						XmlElement fmtEle = vEle.OwnerDocument.CreateElement("Format");
						vEle.AppendChild(fmtEle);
						fmtEle.SetAttribute("t", Format.ToString());
						if (Format == CellFormat.CUSTOM)
						{
							fmtEle.SetAttribute("st", CustomFormatClassName);
							fmtEle.SetAttribute("v", NumberBits);
						}
						else if (Format == CellFormat.FILE)
						{
							// For FILE formats, CustomFormatClassName holds JSON with the ID,
							// Display, Content and FileName keys, which are spread into
							// attributes. JObject.Parse throws when the string is not JSON.
							var jobj = Newtonsoft.Json.Linq.JObject.Parse(CustomFormatClassName);
							fmtEle.SetAttribute("id", jobj["ID"].ToString());
							fmtEle.SetAttribute("display", jobj["Display"].ToString());
							fmtEle.SetAttribute("content", jobj["Content"].ToString());
							fmtEle.SetAttribute("fileName", jobj["FileName"].ToString());
						}
					}

				}
				else if (Format != CellFormat.Size)
				{
					// With no field, the cell's formula is kept, or else its displayed text, so
					// cell must not be null here.
					XmlElement vEle = parentElement.OwnerDocument.CreateElement("V");
					parentElement.AppendChild(vEle);
					if (cell.HasFormula)
						vEle.SetAttribute("formula", cell.Formula.ToString());
					else
						vEle.SetAttribute("t", cell.Text.ToString());
					XmlElement fmtEle = vEle.OwnerDocument.CreateElement("Format");
					vEle.AppendChild(fmtEle);
					fmtEle.SetAttribute("t", Format.ToString());
				}

				// E is written for every cell, whether or not it has a field.
				XmlElement extEle = parentElement.OwnerDocument.CreateElement("E");
				parentElement.AppendChild(extEle);
				if (ExtensionDir != ExtensionDirection.EnumSize)
				{
						extEle.SetAttribute("d",extensionDirDict[(int)ExtensionDir]);
				}

				// Exporting changes the object: a cell without a field has row inserting and
				// insert-only editing switched off in its WriteBack.
				if (string.IsNullOrEmpty(Field.Id))
				{
					if (WriteBack != null)
					{
						WriteBack.Insertable = false;
						WriteBack.OnlyModifyInsertRow = false;
					}
				}

				// A None parent writes an empty attribute and a Default parent writes no
				// attribute, the way GetParentCell reads them back.
				SetParentCell(extEle, LeftParentCell, "l");
				SetParentCell(extEle, TopParentCell, "t");
				
				if (!listReport)
				{
					// The stretch flags are written only when false, so a missing attribute reads
					// back as the default true.
					if (StretchLeftRigth != true)
						extEle.SetAttribute("eh", StretchLeftRigth.ToString().ToLower());
					if (StretchTopBottom != true)
						extEle.SetAttribute("ev", StretchTopBottom.ToString().ToLower());
				}

				// Only Overwrite is marked; a missing "o" reads back as the default mode.
				if (ExtensionMode == ExtentsionMode.Overwrite)
				{
					extEle.SetAttribute("o", "true");
				}
				
				if (!listReport)
				{
					if (Paging != CellPaging.None)
					{
						XmlElement otherEle = parentElement.OwnerDocument.CreateElement("Other");
						parentElement.AppendChild(otherEle);
						StringBuilder sb = new StringBuilder();
						// Lists the name of each set flag except None, joined by commas in the
						// order of the enum values. If two flags are set, two names are written.
						foreach (CellPaging c in Enum.GetValues(typeof(CellPaging)))
						{
							if ((c != CellPaging.None) && Paging.HasFlag(c))
							{
								if (sb.Length != 0)
									sb.Append(",");
								sb.Append(c.ToString());
							}
						}
						otherEle.SetAttribute("pageBreak", sb.ToString());
					} 

					// Write-back settings go in their own element, and only for non-list reports.
					if (WriteBack != null)
					{
						XmlElement wbEle = parentElement.OwnerDocument.CreateElement("WriteBack");
						parentElement.AppendChild(wbEle);
						WriteBack.ToXml(wbEle);
					}
				}
			}

			/// <summary>
			/// GetElementsByTagName searches all descendants, not only direct children. The first
			/// match in document order is returned, or null when there is none.
			/// </summary>
			private static XmlElement GetChild(XmlElement ele, string tag)
			{
				XmlNodeList nodes = ele.GetElementsByTagName(tag);
				if (nodes.Count > 0)
					return (XmlElement)nodes[0];
				return null;
			}

			/// <summary>
			/// 导入xml
			/// </summary>
			/// <param name="c"></param>
			/// <param name="catalogCache"></param>
			/// <param name="childrenCache"></param>
			public void FromXml(XmlElement c, Dictionary<string, Talsarix.WebClient.Http.ICatalogElement> catalogCache, Dictionary<string, Talsarix.WebClient.Http.ICatalogElement[]> childrenCache)
			{
				// Reads into this instance. Values that are absent from the XML keep whatever the
				// instance already holds.
				XmlElement vEle = GetChild(c, "V");
				bool t;
				if (vEle != null)
				{
					if (vEle.Attributes["f"]!=null)
					{
						Field.Id = vEle.Attributes["f"].Value;
						// When "f" is present, "name" and "alias" are required; a missing one
						// makes Attributes return null and the Value access throw.
						Field.Name = vEle.Attributes["name"].Value;
						Field.Alias = vEle.Attributes["alias"].Value;

						// A missing displayValue gives false, unlike the constructor's true. ToXml
						// always writes this attribute.
						if (bool.TryParse(vEle.GetAttribute("displayValue"), out t))
							EnableDisplayValue = t;
						else
							EnableDisplayValue = false;

						// A field-bound V must contain a G element with a "t" attribute.
						XmlElement gEle = (XmlElement)vEle.GetElementsByTagName("G")[0];

						// The grouping type comes from the "t" code. DataConfig then reads the
						// rest of the element.
						DataConfig.Type = FromDataConfigTypeString(gEle.Attributes["t"].Value);
						DataConfig.FromXml(gEle);

						XmlElement orderEle = GetChild(vEle, "Order");
						if (orderEle != null)
						{
							switch (orderEle.GetAttribute("t"))
							{
								case "asc":
									Sort = FieldSort.Ascending;
									break;
								case "desc":
									Sort = FieldSort.Descending;
									break;
							}
                            // An unknown "t" keeps the previous Sort. CustomVal is read as stored.
                            CustomVal = orderEle.GetAttribute("f");
						}
						XmlElement selEle = GetChild(vEle, "Select");
						if (selEle != null)
						{
							Filter.FromXml(selEle);
						}
						XmlElement filterEle = GetChild(vEle, "Filter");
						if (filterEle != null)
						{

							// The filter is replaced by a new group that is read with And as its
							// logic.
							FilterCondition = new ConditionGroup();
							FilterCondition.FromXml(ConditionLogic.And, filterEle, catalogCache ,childrenCache);
						}

						if (bool.TryParse(vEle.GetAttribute("r"), out t))
							UseParentAsFilter = t;
						XmlElement fmtEle = GetChild(vEle, "Format");
						if (fmtEle != null)
						{
							// Enum.Parse throws when "t" is not a CellFormat name.
							Format = (CellFormat)Enum.Parse(typeof(CellFormat), fmtEle.GetAttribute("t"));
							if (Format == CellFormat.CUSTOM)
							{
								CustomFormatClassName = fmtEle.GetAttribute("st");
								NumberBits = fmtEle.GetAttribute("v");
							}
							else if (Format == CellFormat.FILE)
							{
								// Rebuilds the JSON string from the same four keys that ToXml
								// spread into attributes.
								var jobj = new Newtonsoft.Json.Linq.JObject();
								jobj["ID"] = fmtEle.GetAttribute("id");
								jobj["Display"] = fmtEle.GetAttribute("display");
								jobj["FileName"] = fmtEle.GetAttribute("fileName");
								jobj["Content"] = fmtEle.GetAttribute("content");
								CustomFormatClassName = jobj.ToString();
							}
						}
					}
					else if (vEle.Attributes["t"]!=null || vEle.Attributes["formula"]!=null)
					{
						XmlElement fmtEle = GetChild(vEle, "Format");
						if (fmtEle != null)
						{
							Format = (CellFormat)Enum.Parse(typeof(CellFormat), fmtEle.GetAttribute("t"));
						}
					}
				}
				XmlElement eEle = GetChild(c, "E");
				if (eEle != null)
				{
                    if (eEle.Attributes["d"] != null)
                    {
                        ExtensionDir = FromDataExtensionDirString(eEle.Attributes["d"].Value);
                    }
					// Field.Id was set while reading V above, so V must be read before E. A cell
					// without a field always ends with EnumSize, whatever "d" says.
					if (string.IsNullOrEmpty(Field.Id))
					{
						ExtensionDir = ExtensionDirection.EnumSize;
					}
					// A missing attribute gives Default, an empty one None, and any other value a
					// Custom reference.
					GetParentCell(eEle, LeftParentCell, "l");
					GetParentCell(eEle, TopParentCell, "t");
					bool b = true;
					if (bool.TryParse(eEle.GetAttribute("eh"), out b))
					{
						StretchLeftRigth = b;
					}
					if (bool.TryParse(eEle.GetAttribute("ev"), out b))
					{
						StretchTopBottom = b;
					}
					// "o" can only switch Overwrite on; "false" leaves the current mode.
					if (bool.TryParse(eEle.GetAttribute("o"), out b))
					{
						if (b == true)
							ExtensionMode = ExtentsionMode.Overwrite;
					}
				}

				XmlElement oEle = GetChild(c, "Other");
				if (oEle != null)
				{
					string pageBreak = oEle.GetAttribute("pageBreak");
					if (!string.IsNullOrEmpty(pageBreak))
					{
						// Paging is reset and rebuilt from the listed flag names, and unknown
						// names are skipped. An empty or missing pageBreak leaves Paging
						// unchanged.
						string[] pagings = pageBreak.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
						Paging = CellPaging.None;
						foreach (string p in pagings)
						{
							CellPaging c2;
							if (Enum.TryParse(p, out c2))
							{
								Paging |= c2;
							}
						}
					}
				}
				XmlElement wbEle = GetChild(c, "WriteBack");
				if (wbEle != null)
				{
					// A missing WriteBack element keeps the current WriteBack.
					WriteBack = new CellWriteBack();
					WriteBack.FromXml(wbEle);
				}
			}
			/// <summary>
			/// A Custom parent with an empty name writes an empty attribute, and GetParentCell
			/// reads that back as None.
			/// </summary>
			private static void SetParentCell(XmlElement ele, ParentCell c, string attrName)
			{
				if (c.Type == ParentCellType.None)
				{
					ele.SetAttribute(attrName, string.Empty);
				}
				else if (c.Type == ParentCellType.Custom)
				{
					ele.SetAttribute(attrName, c.ParentName);
				}
			}

			/// <summary>
			/// ParentName is only assigned for Custom; for None and Default the old name stays.
			/// </summary>
			private static void GetParentCell(XmlElement ele, ParentCell c, string attrName)
			{
				if (ele.HasAttribute(attrName))
				{
					string s = ele.Attributes[attrName].Value;
					if (s==string.Empty)
						c.Type= ParentCellType.None;
					else
					{
						c.Type= ParentCellType.Custom;
						c.ParentName=s;
					}
				}
				else
				{
					c.Type= ParentCellType.Default;
				}
			}

			/// <summary>
			/// 深层拷贝
			/// </summary>
			/// <returns></returns>
			public object Clone()
			{
				// Assign runs on a fresh instance, so the clone keeps the constructor's null
				// TemplateCell and SourceWorkbookName.
				DatasetField f = new DatasetField();
				f.Assign(this);
				return f;
			}

			/// <summary>
			/// Copies the settings and clones the reference-type parts. BizView is shared rather
			/// than cloned, and TemplateCell and SourceWorkbookName are not copied.
			/// </summary>
			public void Assign(DatasetField other)
			{
                this.BizView = other.BizView;
				Row = other.Row;
				Column = other.Column;
				LeftParentCell = (ParentCell)other.LeftParentCell.Clone();
				TopParentCell = (ParentCell)other.TopParentCell.Clone();
				DataConfig = (DataConfig)other.DataConfig.Clone();
				ExtensionDir = other.ExtensionDir;
				Field = (ResObject)other.Field.Clone();
				UseParentAsFilter = other.UseParentAsFilter;
				FilterCondition = (ConditionGroup)other.FilterCondition.Clone();
				Sort = other.Sort;
				CustomVal = other.CustomVal;
				Filter = (ResultsetFilter)other.Filter.Clone();
				StretchLeftRigth = other.StretchLeftRigth;
				StretchTopBottom = other.StretchTopBottom;
				ExtensionMode = other.ExtensionMode;
				EnableDisplayValue = other.EnableDisplayValue;
				Format = other.Format;
				CustomFormatClassName = other.CustomFormatClassName;
				NumberBits = other.NumberBits;
				Paging = other.Paging;
				CellSendData = other.CellSendData;
				// A null WriteBack is copied as null, so the copy never keeps its own earlier
				// write-back settings.
				if (other.WriteBack != null)
					WriteBack = (CellWriteBack)other.WriteBack.Clone();
				else
					WriteBack = null;
			}

            /// <summary>
            /// Row, Column, Sort, CustomVal, Filter, WriteBack, BizView, CellSendData, TemplateCell
            /// and SourceWorkbookName are not compared.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                DatasetField that = obj as DatasetField;
                if (that == null)
                    return false;
                if (Field.Equals(that.Field) && LeftParentCell.Equals(that.LeftParentCell) && TopParentCell.Equals(that.TopParentCell) && DataConfig.Equals(that.DataConfig)
                    && ExtensionDir == that.ExtensionDir && UseParentAsFilter == that.UseParentAsFilter && FilterCondition.Equals(that.FilterCondition)
                    && StretchLeftRigth == that.StretchLeftRigth && StretchTopBottom == that.StretchTopBottom && EnableDisplayValue == that.EnableDisplayValue
                    && ExtensionMode == that.ExtensionMode && Format == that.Format)
                {
                    // The custom format class and number bits are compared only for CUSTOM. For
                    // FILE formats the JSON in CustomFormatClassName is not compared. Paging is
                    // compared in every case.
                    if (Format == CellFormat.CUSTOM)
                        return CustomFormatClassName == that.CustomFormatClassName && NumberBits == that.NumberBits && Paging == that.Paging;
                    return Paging == that.Paging;
                }
                return false;
            }
		}
}
