/*
 * Describes how one piece of data is treated, either aggregated with an AggregationType or grouped
 * with a GroupType, and round-trips that choice through a single XML element. Type selects the
 * branch in Equals, ToXml and FromXml, and each branch touches only the members that matter for
 * it. ToXml never writes Type, and FromXml reads Type from the object rather than from the
 * element, so the caller must set Type before calling FromXml. Custom groups are written twice, as
 * Group elements and as a JSON CDATA copy, but FromXml rebuilds GroupItems from the JSON copy
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;

namespace SeldeRia
{
    public class DataConfig : ICloneable
    {
        public DataConfig()
        {
            // Defaults describe a plain grouping with merged cells; AggType SUM only takes effect
            // if Type is later switched to Aggregation.
            Type = DataConfigType.Group;
            AggType = AggregationType.SUM;
            GroupItems = new List<GroupItem>();
            GroupProperty = new GroupProperty();
            GroupType = GroupType.Default;
            NullToZero = false;
            MergeCells = true;
        }

        public DataConfigType Type { get; set; }
        public AggregationType AggType { get; set; }
        public List<GroupItem> GroupItems { get; set; }
        public GroupProperty GroupProperty { get; set; }
        public GroupType GroupType { get; set; }
        public bool NullToZero { get; set; }
        public bool MergeCells { get; set; }

        public object Clone()
        {
            // Scalar settings are copied directly, while GroupProperty and every GroupItem go
            // through their own Clone into the fresh list the constructor created, so adding or
            // removing items on the copy leaves the source list untouched.
            DataConfig config = new DataConfig();
            config.Type = Type;
            config.AggType = AggType;
            config.GroupType = GroupType;
            config.NullToZero = NullToZero;
            config.MergeCells = MergeCells;

            config.GroupProperty = (GroupProperty)GroupProperty.Clone();
            foreach (GroupItem item in GroupItems)
            {
                config.GroupItems.Add((GroupItem)item.Clone());
            }
            return config;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            DataConfig other = obj as DataConfig;
            if (other == null)
            {
                return false;
            }

            // For any non-group Type only Type must match; Aggregation configs also compare
            // AggType, NullToZero and MergeCells, so two SUM configs that differ only in
            // NullToZero are not equal.
            if (Type != DataConfigType.Group)
            {
                return Type == other.Type && (Type != DataConfigType.Aggregation || (AggType == other.AggType && NullToZero == other.NullToZero && MergeCells == other.MergeCells));
            }

            // MergeCells is not compared for groups, and GroupItems (in order) and GroupProperty
            // count only for Custom grouping, so two Continuous configs are equal whatever custom
            // items they still hold.
            return other.Type == DataConfigType.Group && GroupType == other.GroupType && (GroupType != GroupType.Custom || (DataUtil.IsEqual<GroupItem>(this.GroupItems, other.GroupItems) && this.GroupProperty.Equals((object)other.GroupProperty)));
        }

        public void ToXml(XmlElement dataConfigEle)
        {
            // Aggregation stores AggType under the same st attribute that grouping uses for its
            // mode; nullToZero is written only when true, and a missing attribute leaves
            // NullToZero at its current value when read back.
            if (Type == DataConfigType.Aggregation)
            {
                dataConfigEle.SetAttribute("st", AggType.ToString());
                if (NullToZero)
                {
                    dataConfigEle.SetAttribute("nullToZero", NullToZero.ToString().ToLower());
                }
            }
            else if (Type == DataConfigType.Group)
            {
                // Default grouping writes no st attribute at all, which FromXml maps back to
                // GroupType.Default.
                if (GroupType == GroupType.Continuous)
                {
                    dataConfigEle.SetAttribute("st", "CONTINUOUS");
                }
                else if (GroupType == GroupType.Custom)
                {
                    dataConfigEle.SetAttribute("st", "CUSTOM");

                    XmlElement customEle = dataConfigEle.OwnerDocument.CreateElement("Custom");
                    dataConfigEle.AppendChild(customEle);
                    // keepEmpty is written only when true, and otherName only when leftover values
                    // form their own GROUP, matching what FromXml looks for.
                    if (GroupProperty.ForceGroup)
                    {
                        customEle.SetAttribute("keepEmpty", "true");
                    }
                    customEle.SetAttribute("other", GroupProperty.Other.ToString());
                    if (GroupProperty.Other == GroupItemOther.GROUP)
                    {
                        customEle.SetAttribute("otherName", GroupProperty.OtherName);
                    }
                    // Each item becomes a Group element named by its DisplayValue and holding the
                    // XML of its RootGroup; FromXml does not read these elements back.
                    foreach (GroupItem groupItem in GroupItems)
                    {
                        XmlElement groupEle = customEle.OwnerDocument.CreateElement("Group");
                        customEle.AppendChild(groupEle);
                        groupEle.SetAttribute("name", groupItem.DisplayValue);
                        groupEle.AppendChild(groupItem.RootGroup.CreateXml(groupEle.OwnerDocument));
                    }
                    // This JSON CDATA copy of the whole GroupItems list is the form FromXml
                    // deserializes to rebuild GroupItems.
                    XmlElement grupesJsonEle = customEle.OwnerDocument.CreateElement("GroupsJson");
                    customEle.AppendChild(grupesJsonEle);
                    grupesJsonEle.AppendChild(grupesJsonEle.OwnerDocument.CreateCDataSection(JsonConvert.SerializeObject(GroupItems)));
                }

                // mergeCells is written only for the non-default false, since a missing attribute
                // reads back as true.
                if(!MergeCells)
                {
                    dataConfigEle.SetAttribute("mergeCells", MergeCells.ToString().ToLower());
                }
            }
        }

        public void FromXml(XmlElement dataConfigEle)
        {
            if (Type == DataConfigType.Aggregation)
            {
                // A missing st attribute falls back to the name ALL; Enum.Parse throws if the text
                // matches no AggregationType member.
                string aggType = dataConfigEle.Attributes["st"] == null ? "ALL" : dataConfigEle.Attributes["st"].Value;
                AggType = (AggregationType)Enum.Parse(typeof(AggregationType), aggType);
                bool bValue = false;
                if (bool.TryParse(dataConfigEle.GetAttribute("nullToZero"), out bValue))
                {
                    NullToZero = bValue;
                }
            }
            else if (Type == DataConfigType.Group)
            {
                // An empty or missing mergeCells means true; text that is not a boolean leaves
                // MergeCells unchanged.
                string strMergeCells = dataConfigEle.GetAttribute("mergeCells");
                // 兼容老模版
                if (!string.IsNullOrEmpty(strMergeCells))
                {
                    bool mergeValue = false;
                    if (bool.TryParse(strMergeCells, out mergeValue))
                    {
                        MergeCells = mergeValue;
                    }
                }
                else
                {
                    MergeCells = true;
                }

                // Any st value other than empty, CONTINUOUS or CUSTOM leaves GroupType as it was.
                string groupType = dataConfigEle.GetAttribute("st");
                if (string.IsNullOrEmpty(groupType))
                {
                    GroupType = GroupType.Default;
                }
                else if (groupType == "CONTINUOUS")
                {
                    GroupType = GroupType.Continuous;
                }
                else if (groupType == "CUSTOM")
                {
                    GroupType = GroupType.Custom;
                    // Without a Custom child the config stays Custom with its current
                    // GroupProperty and GroupItems.
                    XmlElement customEle = dataConfigEle.SelectSingleNode("Custom") as XmlElement;
                    if (customEle == null)
                    {
                        return;
                    }
                    bool boolValue = true;
                    // As with nullToZero, a missing keepEmpty leaves ForceGroup unchanged rather
                    // than resetting it.
                    if (bool.TryParse(customEle.GetAttribute("keepEmpty"), out boolValue))
                    {
                        GroupProperty.ForceGroup = boolValue;
                    }
                    if (customEle.Attributes["other"] != null)
                    {
                        GroupProperty.Other = (GroupItemOther)Enum.Parse(typeof(GroupItemOther), customEle.Attributes["other"].Value);
                    }
                    // otherName is read whenever Other is GROUP, whether that value came from this
                    // element or was already set, so the element must then carry an otherName
                    // attribute.
                    if (GroupProperty.Other == GroupItemOther.GROUP)
                    {
                        GroupProperty.OtherName = customEle.Attributes["otherName"].Value;
                    }
                    //groupItem
                    XmlNode grupesJsonEle = customEle.SelectSingleNode("GroupsJson");
                    if (grupesJsonEle != null)
                    {
                        // Only the first CDATA child is used, and it replaces GroupItems outright;
                        // if GroupsJson is absent or holds no CDATA, GroupItems keeps its previous
                        // list.
                        foreach (XmlNode node in grupesJsonEle.ChildNodes)
                        {
                            if (node.NodeType == XmlNodeType.CDATA)
                            {
                                string strGroups = ((XmlCDataSection)node).Value;
                                GroupItems = JsonConvert.DeserializeObject<List<GroupItem>>(strGroups);
                                break;
                            }
                        }
                    }

                }
            }
        }
    }
}
