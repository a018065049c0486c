/*
 * Holds one access rule: whether it is disabled, a show or edit permission, the sheets, ranges or
 * widgets it covers, and the groups or roles it applies to. FromXml fills an instance from a rule
 * element, and ToXml appends a new RestrictedRule element under a given parent, using the same
 * element and attribute names that FromXml reads. Copy duplicates a rule, and EqualsRule compares
 * two rules field by field, matching scopes and assignees by list position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SeldeRia.RestrictedRule
{
    public class RestrictedRule
    {
        /// <summary>
        /// Scope type names; each scope is written as an XML child element with this name, and
        /// FromXml takes a scope's Type straight from the element name.
        /// </summary>
        public const String TYPE_SHEET = "Sheet";
        public const String TYPE_RANGE = "Range";
        public const String TYPE_WIDGET = "Widget";

        /// <summary>
        /// Assignee type names, used the same way as element names under Assignee; only TYPE_GROUP
        /// gets a groupDescend attribute in ToXml.
        /// </summary>
        public const String TYPE_GROUP = "Group";
        public const String TYPE_ROLE = "Role";

        /// <summary>
        /// Possible ControlType values; they decide whether the Show flag or the Editable flag is
        /// the one written and compared.
        /// </summary>
        public const int CONTROL_SHOW = 1;
        public const int CONTROL_EDIT = 2;

        public const String SHEET_PREFIX = "$";
        public const String SHEET_SUFFIX = "!";
        public const String GROUPDESCEND_PREFIX = "[";
        public const String GROUPDESCEND_SUFFIX = "]";

        public String Uuid
        {
            get;
            set;
        } = null;

        public bool Disabled
        {
            get;
            set;
        } = false;

        public bool Show
        {
            get;
            set;
        } = false;

        public bool Editable
        {
            get;
            set;
        } = false;

        /// <summary>
        /// Selects which permission flag is active: CONTROL_SHOW uses Show and CONTROL_EDIT uses
        /// Editable. ToXml writes an empty Permission element for any other value.
        /// </summary>
        public int ControlType
        {
            get;
            set;
        } = CONTROL_SHOW;

        public List<RestrictedRuleScope> Scopes
        {
            get;
            set;
        } = null;

        public List<RestrictedRuleAssignee> Assignees
        {
            get;
            set;
        } = null;

        public RestrictedRule()
        {
            //初始任意，如果不设置，程序有可能会设置为相同的对象
            this.Uuid = Guid.NewGuid().ToString("N");

            this.Disabled = false;
            this.ControlType = CONTROL_SHOW;
            this.Scopes = new List<RestrictedRuleScope>();
            this.Assignees = new List<RestrictedRuleAssignee>();
        }

        /// <summary>
        /// Parsed scopes and assignees are appended to the current lists and never replace them, so
        /// calling this twice on one instance holds every entry twice. bool.Parse throws a
        /// FormatException for any value other than true or false, ignoring case.
        /// </summary>
        public void FromXml(XmlElement xml)
        {
            // GetAttribute returns an empty string for a missing attribute, so the empty check is
            // the one that matters; when the attribute is absent, Disabled keeps its current
            // value.
            if (xml.GetAttribute("disabled") != null && !xml.GetAttribute("disabled").Equals(""))
            {
                this.Disabled = bool.Parse(xml.GetAttribute("disabled"));
            }
            XmlNode node = xml.SelectSingleNode("Permission");
            if (node != null && node is XmlElement)
            {
                XmlElement permissionElement = node as XmlElement;

                node = permissionElement.SelectSingleNode("Show");
                if (node != null && node is XmlElement)
                {
                    XmlElement showElement = node as XmlElement;
                    this.Show = bool.Parse(showElement.GetAttribute("value"));
                    this.ControlType = CONTROL_SHOW;
                }
                // Editable is read after Show, so if both elements are present ControlType ends as
                // CONTROL_EDIT. For example, Show value="true" followed by Editable value="false"
                // gives Show=true, Editable=false and ControlType=2.
                node = permissionElement.SelectSingleNode("Editable");
                if (node != null && node is XmlElement)
                {
                    XmlElement editableElement = node as XmlElement;
                    this.Editable = bool.Parse(editableElement.GetAttribute("value"));
                    this.ControlType = CONTROL_EDIT;
                }
            }
            node = xml.SelectSingleNode("Scope");
            if (node != null && node is XmlElement)
            {
                XmlElement scopeElement = node as XmlElement;

                RestrictedRuleScope scope = null;
                // Each child element becomes one scope, and its element name (Sheet, Range or
                // Widget) becomes the scope's Type.
                foreach (XmlElement element in scopeElement.ChildNodes)
                {
                    scope = new RestrictedRuleScope();
                    scope.Type = element.Name;
                    if (element.HasAttribute("sheet"))
                    {
                        scope.Sheet = element.GetAttribute("sheet");
                    }
                    // A missing value attribute gives an empty string, not null.
                    scope.Value = element.GetAttribute("value");
                    this.Scopes.Add(scope);
                }
            }
            node = xml.SelectSingleNode("Assignee");
            if (node != null && node is XmlElement)
            {
                XmlElement assigneeElement = node as XmlElement;

                RestrictedRuleAssignee assignee = null;
                foreach (XmlElement element in assigneeElement.ChildNodes)
                {
                    assignee = new RestrictedRuleAssignee();
                    assignee.Type = element.Name;
                    // Missing id or alias attributes become empty strings; GroupDescend stays
                    // false unless groupDescend is present.
                    assignee.Id = element.GetAttribute("id");
                    assignee.Alias = element.GetAttribute("alias");
                    if (element.HasAttribute("groupDescend"))
                    {
                        assignee.GroupDescend = bool.Parse(element.GetAttribute("groupDescend"));
                    }
                    this.Assignees.Add(assignee);
                }
            }
        }

        /// <summary>
        /// The rule is added as a new child of xml, not written into xml itself, so the caller
        /// passes the parent container element. Lowercase "true" and "false" are written, and
        /// bool.Parse in FromXml accepts them.
        /// </summary>
        public void ToXml(XmlElement xml)
        {
            XmlElement ruleElement = xml.OwnerDocument.CreateElement("RestrictedRule");

            // Uuid is not written, so a rule read back by FromXml gets the new identifier made by
            // its constructor.
            ruleElement.SetAttribute("disabled", this.Disabled.ToString().ToLower());

            xml.AppendChild(ruleElement);

            XmlElement permissionElement = ruleElement.OwnerDocument.CreateElement("Permission");
            ruleElement.AppendChild(permissionElement);
            if (ControlType == CONTROL_SHOW)
            {
                XmlElement showElement = permissionElement.OwnerDocument.CreateElement("Show");
                permissionElement.AppendChild(showElement);
                showElement.SetAttribute("value", this.Show.ToString().ToLower());
            }
            else if (ControlType == CONTROL_EDIT)
            {
                XmlElement editableElement = permissionElement.OwnerDocument.CreateElement("Editable");
                permissionElement.AppendChild(editableElement);
                editableElement.SetAttribute("value", this.Editable.ToString().ToLower());
            }

            XmlElement scopeElement = ruleElement.OwnerDocument.CreateElement("Scope");
            ruleElement.AppendChild(scopeElement);
            foreach (RestrictedRuleScope scope in Scopes)
            {
                XmlElement subElement = permissionElement.OwnerDocument.CreateElement(scope.Type);

                scopeElement.AppendChild(subElement);
                subElement.SetAttribute("value", scope.Value);
                // Every non-Sheet scope gets a sheet attribute, which tells FromXml which sheet a
                // range or widget belongs to; Sheet scopes carry only their value.
                if (!scope.Type.Equals(TYPE_SHEET))
                {
                    subElement.SetAttribute("sheet", scope.Sheet);
                }
            }

            {
                XmlElement assigneeElement = ruleElement.OwnerDocument.CreateElement("Assignee");
                ruleElement.AppendChild(assigneeElement);
                foreach (RestrictedRuleAssignee assignee in Assignees)
                {
                    XmlElement subElement = permissionElement.OwnerDocument.CreateElement(assignee.Type);
                    assigneeElement.AppendChild(subElement);

                    subElement.SetAttribute("id", assignee.Id);
                    subElement.SetAttribute("alias", assignee.Alias);
                    // Only group assignees carry groupDescend; a role's GroupDescend is not
                    // written and reads back as false.
                    if (assignee.Type.Equals(TYPE_GROUP))
                    {
                        subElement.SetAttribute("groupDescend", assignee.GroupDescend.ToString().ToLower());
                    }
                }
            }
        }

        /// <summary>
        /// By default the copy keeps the fresh Uuid made by its constructor, so it counts as a
        /// separate rule. With sameUuid it takes this rule's identifier.
        /// </summary>
        public RestrictedRule Copy(bool sameUuid = false)
        {
            RestrictedRule rule = new RestrictedRule();

            if (sameUuid)
            {
                rule.Uuid = this.Uuid;
            }
            rule.Disabled = this.Disabled;
            rule.Show = this.Show;
            rule.Editable = this.Editable;
            rule.ControlType = this.ControlType;
            // AddRange puts the same scope and assignee objects into the new lists, so a change to
            // one entry shows in both rules. Adding or removing entries changes only one list.
            rule.Scopes.AddRange(this.Scopes);
            rule.Assignees.AddRange(this.Assignees);

            return rule;
        }

        /// <summary>
        /// Uuid is not compared, so a copy made with a new identifier still equals its source. Only
        /// the flag chosen by ControlType is checked: two show rules with different Editable values
        /// are equal.
        /// </summary>
        public bool EqualsRule(RestrictedRule rule)
        {
            if (rule.ControlType != this.ControlType)
            {
                return false;
            }
            if (this.ControlType == CONTROL_SHOW)
            {
                if (rule.ControlType != this.ControlType || rule.Disabled != this.Disabled || rule.Show != this.Show || !EqualsAssignees(rule.Assignees) || !EqualsScopes(rule.Scopes))
                {
                    return false;
                }
            }
            else
            {
                if (rule.ControlType != this.ControlType || rule.Disabled != this.Disabled || rule.Editable != this.Editable || !EqualsAssignees(rule.Assignees) || !EqualsScopes(rule.Scopes))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Lists match only if they have the same length and the same entries in the same order.
        /// [A, B] against [B, A] returns false even though the members are the same.
        /// </summary>
        public bool EqualsAssignees(List<RestrictedRuleAssignee> assignee)
        {
            if (assignee.Count != this.Assignees.Count)
            {
                return false;
            }
            for (int i = 0; i < assignee.Count; i++)
            {
                if (assignee[i].Alias != this.Assignees[i].Alias || assignee[i].GroupDescend != this.Assignees[i].GroupDescend
                    || assignee[i].Id != this.Assignees[i].Id || assignee[i].Type != this.Assignees[i].Type)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Selected is part of the comparison, although ToXml never writes it and FromXml never
        /// sets it. A rule whose scope has been selected differs from its freshly parsed copy.
        /// </summary>
        public bool EqualsScopes(List<RestrictedRuleScope> scopes)
        {
            if (scopes.Count != this.Scopes.Count)
            {
                return false;
            }
            for (int i = 0; i < scopes.Count; i++)
            {
                if (scopes[i].Selected != this.Scopes[i].Selected || scopes[i].Sheet != this.Scopes[i].Sheet
                    || scopes[i].Value != this.Scopes[i].Value || scopes[i].Type != this.Scopes[i].Type)
                {
                    return false;
                }
            }
            return true;
        }

    }
    /// <summary>
    /// One covered area. For a Sheet scope, Value holds the sheet; for Range and Widget scopes,
    /// Value holds the item and Sheet holds the sheet that contains it.
    /// </summary>
    public class RestrictedRuleScope
    {
        public String Type
        {
            get;
            set;
        } = null;
        public String Sheet
        {
            get;
            set;
        } = null;
        public String Value
        {
            get;
            set;
        } = null;

        public bool Selected
        {
            get;
            set;
        } = false;

    }
    /// <summary>
    /// One group or role the rule applies to, identified by Id and carried with its Alias.
    /// </summary>
    public class RestrictedRuleAssignee
    {

        public String Type
        {
            get;
            set;
        } = null;

        public String Id
        {
            get;
            set;
        } = null;


        public String Alias
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Meaningful only for TYPE_GROUP assignees, the only type for which it is serialized.
        /// </summary>
        public bool GroupDescend
        {
            get;
            set;
        } = false;

    }
}
