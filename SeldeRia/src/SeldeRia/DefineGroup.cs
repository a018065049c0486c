/*
 * Models filter conditions as a tree. ConditionItem leaves hold a field, an operator and one value
 * source, and ConditionGroup nodes hold an ordered list in which each child's Logic joins it to
 * the previous child. CreateXml writes the tree as elements named by operator, and
 * ConditionGroup.FromXml with ConditionItem.FromNodeXml reads it back, looking up data-column
 * sources in a catalog cache. GetDisplayString renders readable text, while Equals and Clone
 * compare and deep-copy the tree. A Json.NET creation converter picks ConditionGroup or
 * ConditionItem from the JSON shape before populating it. GroupItem pairs a display value with a
 * root group, and GroupProperty holds grouping flags compared by Equals.
 */
using SeldeRia.FiledProperty;
using Talsarix.WebClient.Http;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace SeldeRia
{
    /// <summary>
    /// Json.NET reads ConditionItem values through ConditionItemConverter, which decides from the
    /// JSON whether to build a plain item or a group.
    /// </summary>
    [JsonConverter(typeof(ConditionItemConverter))]
    public class ConditionItem : ICloneable
    {
        /// <summary>
        /// Tells how this item joins the previous sibling in its group's list.
        /// ConditionGroup.CreateXml also checks it on the first item when deciding whether to write
        /// an OR element.
        /// </summary>
        public ConditionLogic Logic { get; set; }
        /// <summary>
        /// The tested field, written as the first F element. CreateXml, GetDisplayString and Clone
        /// dereference it, so it must be set.
        /// </summary>
        public ResObject Filed { get; set; }
        public ConditionOperation Opr { get; set; }
        /// <summary>
        /// Selects which one of Value, Param, CellName or DataColumn is the right-hand side.
        /// CreateXml and Equals ignore the other three.
        /// </summary>
        public ConditionValueType ValueType { get; set; }
        /// <summary>
        /// A null Value means "compare with null". It is written as a NULL element and displayed as
        /// null, so it stays distinct from an empty string.
        /// </summary>
        public string Value { get; set; }
        public ResObject Param { get; set; }
        public string CellName { get; set; }
        /// <summary>
        /// Used only for display and cloning. It is never written to XML, and FromNodeXml rebuilds
        /// it from the catalog cache.
        /// </summary>
        public ResObject DataSource { get; set; }
        public ResObject DataColumn { get; set; }

        /// <summary>
        /// ConditionGroup hides IsGroup and IsItem with new instead of overriding them, so a group
        /// held in a ConditionItem variable still reports IsGroup false and IsItem true.
        /// </summary>
        public bool IsGroup
        {
            get
            {
                return false;
            }
        }

        public bool IsItem
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds an element named after Opr with an F child for the field and one value child. For
        /// example, Opr Great with Value "30" gives GT containing F and a V element with v="30".
        /// When Opr matches no case the method returns null and writes no children.
        /// </summary>
        public virtual XmlElement CreateXml(XmlDocument doc)
        {
            XmlElement ret = null;
            switch (Opr)
            {
                case ConditionOperation.Equal:
                    ret = doc.CreateElement("EQ");
                    break;
                case ConditionOperation.NotEqual:
                    ret = doc.CreateElement("NEQ");
                    break;
                case ConditionOperation.Great:
                    ret = doc.CreateElement("GT");
                    break;
                case ConditionOperation.GreatEqual:
                    ret = doc.CreateElement("GE");
                    break;
                case ConditionOperation.Less:
                    ret = doc.CreateElement("LT");
                    break;
                case ConditionOperation.LessEqual:
                    ret = doc.CreateElement("LE");
                    break;
                case ConditionOperation.BeginWidth:
                    ret = doc.CreateElement("START");
                    break;
                case ConditionOperation.NotBeginWidth:
                    ret = doc.CreateElement("NOT_START");
                    break;
                case ConditionOperation.EndWidth:
                    ret = doc.CreateElement("END");
                    break;
                case ConditionOperation.NotEndWidth:
                    ret = doc.CreateElement("NOT_END");
                    break;
                case ConditionOperation.Include:
                    ret = doc.CreateElement("CONTAINS");
                    break;
                case ConditionOperation.NotInclude:
                    ret = doc.CreateElement("NOT_CONTAINS");
                    break;
                case ConditionOperation.Within:
                    ret = doc.CreateElement("BE_CONTAINS");
                    break;
                case ConditionOperation.NotWithin:
                    ret = doc.CreateElement("NOT_BE_CONTAINS");
                    break;
            }
            if (ret != null)
            {
                XmlElement filedE = doc.CreateElement("F");
                filedE.SetAttribute("f", Filed.Id);
                filedE.SetAttribute("name", Filed.Name);
                filedE.SetAttribute("alias", Filed.Alias);
                ret.AppendChild(filedE);
                XmlElement valueE = null;
                switch (ValueType)
                {
                    case ConditionValueType.Value:
                        // NULL is written as its own element because FromNodeXml reads a V
                        // element's missing or empty attribute as an empty string, never as null.
                        if (Value == null)
                        {
                            valueE = doc.CreateElement("NULL");
                        }
                        else
                        {
                            valueE = doc.CreateElement("V");
                            valueE.SetAttribute("v", Value);
                        }
                        break;
                    case ConditionValueType.Parameter:
                        valueE = doc.CreateElement("PARAM");
                        valueE.SetAttribute("p", Param.Id);
                        valueE.SetAttribute("name", Param.Name);
                        valueE.SetAttribute("alias", Param.Alias);
                        break;
                    case ConditionValueType.Cell:
                        valueE = doc.CreateElement("CELL");
                        valueE.SetAttribute("c", CellName);
                        break;
                    // The data column is written as a second F element. FromNodeXml tells it apart
                    // from the field only by order, because the first F read becomes Filed.
                    case ConditionValueType.DataColumn:
                        valueE = doc.CreateElement("F");
                        valueE.SetAttribute("f", DataColumn.Id);
                        valueE.SetAttribute("name", DataColumn.Name);
                        valueE.SetAttribute("alias", DataColumn.Alias);
                        break;
                }
                ret.AppendChild(valueE);
            }
            return ret;
        }

        /// <summary>
        /// Produces "field-alias op value", where op is the cached name for Opr. A constant is
        /// quoted, a parameter gets a "$" prefix, and a data column shows as
        /// 'SourceAlias.ColumnAlias'. An unknown ValueType returns an empty string, which also
        /// drops the field and operator.
        /// </summary>
        public virtual string GetDisplayString()
        {
            string prefix = Filed.Alias + " " + EnumComboItem.GetCacheName(Opr) + " ";

            switch (ValueType)
            {
                case ConditionValueType.Value:
                    return prefix + (Value == null ? "null" : "'" + Value + "'");
                case ConditionValueType.Parameter:
                    return prefix + "$" + Param.Alias;
                case ConditionValueType.Cell:
                    return prefix + "'" + CellName + "'";
                case ConditionValueType.DataColumn:
                    return prefix + "'" + DataSource.Alias + "." + DataColumn.Alias + "'";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Compares Logic, field, operator and value type first, then only the member that
        /// ValueType selects. DataSource is never compared. The selected Param or DataColumn must
        /// be non-null on this side.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var o = obj as ConditionItem;
            if (o == null)
            {
                return false;
            }
            if (this.Logic != o.Logic
                || !Equals(Filed, o.Filed)
                || this.Opr != o.Opr
                || this.ValueType != o.ValueType)
            {
                return false;
            }
            if ((this.ValueType == ConditionValueType.Value && this.Value != o.Value)
                || (this.ValueType == ConditionValueType.Parameter && Param.Id != o.Param.Id)
                || (this.ValueType == ConditionValueType.DataColumn && !DataColumn.Equals(o.DataColumn))
                || (this.ValueType == ConditionValueType.Cell && this.CellName != o.CellName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deep-copies Filed, which must be non-null, and copies Param, DataColumn and DataSource
        /// only when they are set. Strings and enums are assigned directly.
        /// </summary>
        public virtual Object Clone()
        {
            var o = new ConditionItem
            {
                Logic = Logic,
                Filed = (ResObject)Filed.Clone(),
                Opr = Opr,
                ValueType = ValueType,
                Value = Value,
                CellName = CellName,
            };
            if (Param != null)
            {
                o.Param = (ResObject)Param.Clone();
            }
            if (DataColumn != null)
            {
                o.DataColumn = (ResObject)DataColumn.Clone();
            }
            if (DataSource != null)
            {
                o.DataSource = (ResObject)DataSource.Clone();
            }
            return o;
        }

        /// <summary>
        /// Reads the value children of one operator element. The caller has already set Opr from
        /// that element's name. Non-element nodes and unknown element names are skipped.
        /// </summary>
        public void FromNodeXml(XmlNode parent, Dictionary<string, ICatalogElement> catalogCache, Dictionary<string, ICatalogElement[]> childrenCache)
        {
            for (XmlNode n = parent.FirstChild; n != null; n = n.NextSibling)
            {
                if (n.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                XmlElement e = n as XmlElement;
                switch (e.Name)
                {
                    case "F":
                        // On a fresh item the first F becomes the field and any later F becomes a
                        // data column. Calling this twice on the same item would treat the field
                        // element as a data column.
                        if (Filed == null)
                        {
                            Filed = new ResObject();
                            Filed.Id = e.GetAttribute("f");
                            Filed.Name = e.GetAttribute("name");
                            Filed.Alias = e.GetAttribute("alias");
                        }
                        else
                        {
                            //data column
                            ValueType = ConditionValueType.DataColumn;
                            DataColumn = new ResObject();
                            DataColumn.Id = e.GetAttribute("f");
                            DataColumn.Name = e.GetAttribute("name");
                            DataColumn.Alias = e.GetAttribute("alias");
                            DataSource = new ResObject();
                            // By default the source key is the second dot-separated segment, so an
                            // Id such as "ETLQuery.ETLQuery.Excel搜索表.数据编号" gives "ETLQuery". The
                            // Id must have at least two segments.
                            string id = DataColumn.Id.Split(new char[] { '.' })[1];
                            //数据列Id形如ETLQuery.ETLQuery.Excel搜索表.数据编号，ETLQuery.ETLQuery.FIELD_ZXMAN.非零 这种形式的要替换为TAB.ETLQuery.ETLQuery.FIELD_ZXMAN
                            string[] names = DataColumn.Id.Split(new char[] { '.' });
                            // For names ["FIELD_X","A","B","C"] the builder produces "TAB_X.",
                            // then "TAB_X.A.B.", and the trim gives "TAB_X.A.B". The FIELD prefix
                            // becomes TAB and the last segment is dropped.
                            if (names[0].StartsWith("FIELD"))
                            {
                                StringBuilder sb = new StringBuilder("TAB");
                                sb.Append(names[0].Substring("FIELD".Length)).Append('.');
                                for (int i = 1; i < names.Length - 1; i++)
                                {
                                    sb.Append(names[i]).Append('.');
                                }
                                // Drops the trailing dot. The loop always leaves one, even for a
                                // two-segment Id, where "TAB_X." becomes "TAB_X".
                                sb.Length = sb.Length - 1;
                                id = sb.ToString();
                            }
                            //找出数据列对应的数据源
                            ICatalogElement ef;
                            // catalogCache must not be null. When the key is missing, DataSource
                            // stays the newly created ResObject with nothing copied into it.
                            catalogCache.TryGetValue(id, out ef);
                            if (ef != null)
                            {
                                DataSource.Id = ef.id;
                                DataSource.Name = ef.name;
                                DataSource.Alias = ef.alias;
                            }
                        }
                        break;
                    // GetAttribute returns an empty string when v is absent, so a V element always
                    // yields a non-null Value.
                    case "V":
                        ValueType = ConditionValueType.Value;
                        Value = e.GetAttribute("v");
                        break;
                    // Mirrors CreateXml, restoring a null Value from the NULL element.
                    case "NULL":
                        ValueType = ConditionValueType.Value;
                        Value = null;
                        break;
                    case "PARAM":
                        ValueType = ConditionValueType.Parameter;
                        Param = new ResObject();
                        Param.Id = e.GetAttribute("p");
                        Param.Name = e.GetAttribute("name");
                        Param.Alias = e.GetAttribute("alias");
                        break;
                    case "CELL":
                        ValueType = ConditionValueType.Cell;
                        CellName = e.GetAttribute("c");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each child's Logic joins it to the child before it, and the group's own Logic joins the
    /// group into its parent's list. New groups start with an empty list and Logic And.
    /// </summary>
    public class ConditionGroup : ConditionItem, ICloneable
    {
        public ConditionGroup()
        {
            ConditionItems = new List<ConditionItem>();
            Logic = ConditionLogic.And;
        }

        public List<ConditionItem> ConditionItems { get; set; }

        public new bool IsGroup
        {
            get
            {
                return true;
            }
        }

        public new bool IsItem
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Without any Or child, every child goes under one AND element. With an Or child, each run
        /// of items whose followers are And-linked is bundled into an AND inside an OR, so And
        /// binds tighter than Or. For example, A, B(Or), C(And), D(Or) becomes OR(A, AND(B,C), D).
        /// An empty group writes an empty AND.
        /// </summary>
        public override XmlElement CreateXml(XmlDocument doc)
        {
            bool containOr = false;
            foreach (ConditionItem it in ConditionItems)
            {
                if (it.Logic == ConditionLogic.Or)
                {
                    containOr = true;
                    break;
                }
            }
            if (containOr)
            {
                XmlElement ret = doc.CreateElement("OR");
                for (int i = 0; i < ConditionItems.Count; i++)
                {
                    if (i + 1 < ConditionItems.Count && ConditionItems[i + 1].Logic == ConditionLogic.And)
                    {
                        XmlElement ande = doc.CreateElement("AND");
                        ret.AppendChild(ande);
                        ande.AppendChild(ConditionItems[i].CreateXml(doc));
                        // The inner loop advances i over the bundled run, and the outer i++ then
                        // moves past the last consumed item.
                        for (int j = i + 1; j < ConditionItems.Count && ConditionItems[j].Logic == ConditionLogic.And; j++)
                        {
                            ande.AppendChild(ConditionItems[j].CreateXml(doc));
                            i++;
                        }
                    }
                    else
                    {
                        ret.AppendChild(ConditionItems[i].CreateXml(doc));
                    }
                }
                // A single child is returned without its wrapper. For example, A(Or), B(And)
                // builds OR holding AND(A,B), and the method returns just the AND.
                if (ret.ChildNodes.Count == 1)
                {
                    return ret.ChildNodes[0] as XmlElement;
                }
                return ret;
            }
            else
            {
                XmlElement ret = doc.CreateElement("AND");
                foreach (ConditionItem it in ConditionItems)
                {
                    ret.AppendChild(it.CreateXml(doc));
                }
                if (ret.ChildNodes.Count == 1)
                {
                    return ret.ChildNodes[0] as XmlElement;
                }
                return ret;
            }
        }

        /// <summary>
        /// Joins the children with the cached name of each child's Logic, skipping the first
        /// child's Logic. Nested groups are rendered inline without parentheses, so only an empty
        /// group shows "()".
        /// </summary>
        public override string GetDisplayString()
        {
            if (ConditionItems.Count == 0)
            {
                return "()";
            }
            var sb = new StringBuilder();
            for (int i = 0; i < ConditionItems.Count; i++)
            {
                if (i == 0)
                {
                    sb.Append(ConditionItems[i].GetDisplayString());
                }
                else
                {
                    sb.Append(" ");
                    sb.Append(EnumComboItem.GetCacheName(ConditionItems[i].Logic));
                    sb.Append(" ");
                    sb.Append(ConditionItems[i].GetDisplayString());
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Compares only the group's Logic and its children through DataUtil.IsEqual. Opr and the
        /// inherited leaf properties are ignored. A plain ConditionItem never equals a group here
        /// because the cast fails.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var o = obj as ConditionGroup;
            if (o == null)
            {
                return false;
            }
            return Logic == o.Logic && DataUtil.IsEqual(ConditionItems, o.ConditionItems);
        }


        /// <summary>
        /// Clones each child through its virtual Clone, so nested groups come back as groups. Only
        /// Opr and Logic are copied from the group itself.
        /// </summary>
        public override Object Clone()
        {
            var o = new ConditionGroup();
            o.Opr = this.Opr;
            o.Logic = this.Logic;
            foreach (var item in ConditionItems)
            {
                o.ConditionItems.Add((ConditionItem)(item.Clone()));
            }
            return o;
        }

        /// <summary>
        /// Reads the children of parent, so to load an element returned by CreateXml, pass the node
        /// that contains it. An AND or OR root then comes back as one nested group. Element names
        /// outside the switch still produce an item, with Opr left at its default.
        /// </summary>
        public void FromXml(ConditionLogic logic, XmlNode parent, Dictionary<string, ICatalogElement> catalogCache, Dictionary<string, ICatalogElement[]> childrenCache)
        {
            for (XmlNode n = parent.FirstChild; n != null; n = n.NextSibling)
            {
                if (n.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                ConditionItem item = new ConditionItem();
                // Every direct child gets the logic that describes the element being read,
                // including the first child. This is why a written A, B(Or) reads back with both
                // items marked Or.
                item.Logic = logic;
                XmlElement e = n as XmlElement;
                switch (n.Name)
                {
                    case "AND":
                        ConditionGroup andGroup = new ConditionGroup();
                        andGroup.FromXml(ConditionLogic.And, e, catalogCache, childrenCache);
                        // The nested group reads its own children with the nested element's logic,
                        // then takes this level's logic to join into this list.
                        andGroup.Logic = logic;
                        ConditionItems.Add(andGroup);
                        // Setting item to null skips the leaf path below, because the group has
                        // already been added.
                        item = null;
                        break;
                    case "OR":
                        ConditionGroup orGroup = new ConditionGroup();
                        orGroup.FromXml(ConditionLogic.Or, e, catalogCache, childrenCache);
                        orGroup.Logic = logic;
                        ConditionItems.Add(orGroup);
                        item = null;
                        break;
                    case "EQ":
                        item.Opr = ConditionOperation.Equal;
                        break;
                    case "NEQ":
                        item.Opr = ConditionOperation.NotEqual;
                        break;
                    case "GT":
                        item.Opr = ConditionOperation.Great;
                        break;
                    case "LT":
                        item.Opr = ConditionOperation.Less;
                        break;
                    case "GE":
                        item.Opr = ConditionOperation.GreatEqual;
                        break;
                    case "LE":
                        item.Opr = ConditionOperation.LessEqual;
                        break;
                    case "START":
                        item.Opr = ConditionOperation.BeginWidth;
                        break;
                    case "NOT_START":
                        item.Opr = ConditionOperation.NotBeginWidth;
                        break;
                    case "END":
                        item.Opr = ConditionOperation.EndWidth;
                        break;
                    case "NOT_END":
                        item.Opr = ConditionOperation.NotEndWidth;
                        break;
                    case "CONTAINS":
                        item.Opr = ConditionOperation.Include;
                        break;
                    case "NOT_CONTAINS":
                        item.Opr = ConditionOperation.NotInclude;
                        break;
                    case "BE_CONTAINS":
                        item.Opr = ConditionOperation.Within;
                        break;
                    case "NOT_BE_CONTAINS":
                        item.Opr = ConditionOperation.NotWithin;
                        break;
                }
                if (item != null)
                {
                    item.FromNodeXml(e, catalogCache, childrenCache);
                    ConditionItems.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Loads the whole JSON object, lets a subclass choose the concrete instance from its contents,
    /// then fills that instance's properties with the serializer.
    /// </summary>
    public abstract class JsonCreationConverter<T> : CustomCreationConverter<T>
    {
        protected abstract T Create(Type objectType, JObject jObject);

        /// <summary>
        /// Accepts T and any type derived from it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// A JSON null returns null. Otherwise the loaded object is written back to text and read
        /// with a fresh reader, so Populate starts at the object's beginning. The outer reader's
        /// culture, date and float settings are copied so values parse the same way.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject jObject = JObject.Load(reader);
            T target = Create(objectType, jObject);
            StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, jObject);
            using (JsonReader jsonReader = new JsonTextReader(new StringReader(stringWriter.ToString())))
            {
                jsonReader.Culture = reader.Culture;
                jsonReader.DateParseHandling = reader.DateParseHandling;
                jsonReader.DateTimeZoneHandling = reader.DateTimeZoneHandling;
                jsonReader.FloatParseHandling = reader.FloatParseHandling;
                serializer.Populate(jsonReader, target);
            }
            return target;
        }
    }

    public class ConditionItemConverter :JsonCreationConverter<ConditionItem> {

        /// <summary>
        /// Returns a group when the JSON has ConditionItems and either lacks IsGroup or has it
        /// true. For example, {"ConditionItems":[],"IsGroup":false} yields a plain ConditionItem.
        /// </summary>
        protected override ConditionItem Create(Type objectType, JObject jObject)

        {
            if (FieldExists("ConditionItems", jObject))
            {
                if (!FieldExists("IsGroup", jObject) || jObject.Value<bool>("IsGroup"))
                {
                    return new ConditionGroup();
                }
            }
            return new ConditionItem();
        }
        /// <summary>
        /// A property that is present with a JSON null value still counts as existing, because the
        /// indexer returns a null-typed token rather than a C# null.
        /// </summary>
        private bool FieldExists(string fieldName, JObject jObject)
        {
            return jObject[fieldName] != null;
        }

        /// <summary>
        /// ReadJson above does not call this overload. It always returns a plain item.
        /// </summary>
        public override ConditionItem Create(Type objectType)
        {
            return new ConditionItem();
        }
    }

    /// <summary>
    /// Pairs a display string with a root condition tree. The constructor sets both members to
    /// non-null defaults.
    /// </summary>
    public class GroupItem : ICloneable
    {
        public GroupItem()
        {
            DisplayValue = string.Empty;
            RootGroup = new ConditionGroup();
        }

        public string DisplayValue { get; set; }

        public ConditionGroup RootGroup { get; set; }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }
            var o = obj as GroupItem;
            if (o == null)
            {
                return false;
            }
            // RootGroup must be non-null on this side. Equality then depends on
            // ConditionGroup.Equals, which compares Logic and children.
            return DisplayValue == o.DisplayValue && this.RootGroup.Equals(o.RootGroup);
        }


        /// <summary>
        /// Deep-copies the tree through ConditionGroup.Clone, so the copy shares no conditions with
        /// the original.
        /// </summary>
        public Object Clone()
        {
            return new GroupItem
            {
                DisplayValue = DisplayValue,
                RootGroup = (ConditionGroup)RootGroup.Clone()
            };
        }
    }
    

    /// <summary>
    /// The constructor defaults to ForceGroup false, Other KEEP and an empty OtherName.
    /// </summary>
    public class GroupProperty : ICloneable
    {
        public GroupProperty()
        {
            ForceGroup = false;
            Other = GroupItemOther.KEEP;
            OtherName = string.Empty;
        }

        public bool ForceGroup { get; set; }

        public GroupItemOther Other { get; set; }

        public string OtherName { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var o = obj as GroupProperty;
            if (o == null)
            {
                return false;
            }
            // OtherName counts only when Other is GROUP. For example, two KEEP instances with
            // names "x" and "y" are equal.
            return ForceGroup == o.ForceGroup && Other == o.Other && (Other != GroupItemOther.GROUP || OtherName == o.OtherName);
        }

        /// <summary>
        /// Every member is a value type or a string, so copying the members gives an independent
        /// instance.
        /// </summary>
        public Object Clone()
        {
            return new GroupProperty
            {
                ForceGroup = ForceGroup,
                Other = Other,
                OtherName = OtherName
            };
        }

    }
}
