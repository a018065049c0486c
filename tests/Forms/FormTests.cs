/*
 * Exercises single forms and property controls that need no server session. Each test sets
 * controls reached by reflection through Drive, clicks a button, then checks the value the form
 * hands back or the exact message texts, caught by JobHost.Answer. Drive.Get walks up the base
 * classes, so designer fields declared on a base form are found too. Inputs sit just inside and
 * just outside each form's rules. Several tests also check that a refused click leaves the earlier
 * result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using SeldeRia;
using SeldeRia.Controls;
using SeldeRia.FiledProperty;
using SeldeRia.Fill;
using SeldeRia.RestrictedRule;
using SeldeRia.SelfQuery;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using Tests.Jobs;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Forms
{
    /// <summary>Drives a form in code: its controls are the designer's fields, OK is clicked on the shown form.</summary>
    internal static class Drive
    {
        public static T Get<T>(object owner, string name)
        {
            // GetField with NonPublic does not return private fields declared on base classes.
            // Walking BaseType one type at a time reaches them.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(owner);
            }
            // No type in the chain has the field, so the call fails, naming the owner's type and
            // the field, instead of returning null.
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Clicks the button on the shown form; returns the texts of the message boxes it opened.</summary>
        public static List<string> Click(Form form, string button = "buttonOK")
        {
            // A form not shown yet is shown first. Tests call Click many times on the same form.
            if (!form.Visible) form.Show();
            // The texts are those of the message boxes JobHost.Answer caught during the click. An
            // empty list means the form accepted the input.
            return JobHost.Answer(() => Get<Button>(form, button).PerformClick());
        }

        public static void Select(ComboBox combo, Enum value)
        {
            // For combos filled with enum items: ComboSelectUtil picks the item that matches the
            // value.
            ComboSelectUtil.SelectEnumCombo(combo, value);
        }
    }

    /// <summary>What the forms hand back for a choice made in them, and the fields they refuse.</summary>
    public class FormTests
    {
        [Fact]
        public void CellIndexToString_GivesRelativeAndAbsoluteAddresses()
        {
            // Row and column are 0-based, so (4,1) is row 5, column B. The absolute form puts $
            // before both parts.
            Assert.Equal("B5", FillRuleForm.cellIndexToString(4, 1, false));
            Assert.Equal("$B$5", FillRuleForm.cellIndexToString(4, 1, true));
            // Column 25 is Z and 26 rolls over to AA, the start of two-letter columns.
            Assert.Equal("AA1", FillRuleForm.cellIndexToString(0, 26, false));
            Assert.Equal("Z1", FillRuleForm.cellIndexToString(0, 25, false));
        }

        [Fact]
        public void FillRuleForm_RefusesRuleWithoutColumnsOrWithBadAddress_ReturnsEditedCopy()
        {
            // An existing rule with one BackValueCell column, A1:B3. It must come back equal in
            // content but as a different object.
            var mine = new WriteBack();
            mine.Columns.Add(new FillField { ValueType = DataTaskRowValueType.BackValueCell, CellValue = "A1:B3" });
            using (var form = new FillRuleForm(null, null))
            {
                form.SetWriteBacks(new List<WriteBack> { mine });
                form.Show();
                // Adds a second rule with no columns, which OK then refuses with the rule error.
                Drive.Get<Button>(form, "buttonAdd").PerformClick();
                Assert.Equal(new[] { SeldaRa.FillRuleForm_buttonOK_Click_Err }, Drive.Click(form));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);

                var grid = Drive.Get<DataGridView>(form, "dataGridViewColumns");
                // XY has no row number, so C5:XY fails, and the message names the bad text after a
                // colon.
                grid.Rows.Add("BackValueCell", "C5:XY");
                Assert.Equal(new[] { SeldaRa.FillRuleForm_FieldCellAddressInvalid + ": C5:XY" }, Drive.Click(form));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);

                // The outer spaces are trimmed, and a comma-separated list of a relative and an
                // absolute cell is accepted and stored as "C5, $D$6".
                grid.Rows[0].Cells[1].Value = " C5, $D$6 ";
                Assert.Empty(Drive.Click(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                List<WriteBack> rules = form.GetWriteBacks();
                Assert.Equal(new[] { "A1:B3" }, rules[0].Columns.Select(c => c.CellValue));
                Assert.Equal(new[] { "C5, $D$6" }, rules[1].Columns.Select(c => c.CellValue));
                Assert.NotSame(mine, rules[0]);
            }
        }

        /// <summary>
        /// Every map starts empty, so tests fill only the ParamDict entries they need.
        /// </summary>
        private static GlobalResObjDict EmptyDict()
        {
            return new GlobalResObjDict(null, new Dictionary<string, Tuple<DatasetField, Talsarix.WebClient.Http.ICatalogElement>>(),
                new Dictionary<string, Talsarix.WebClient.Http.ICatalogElement>(), new Dictionary<string, Talsarix.WebClient.Http.ICatalogElement[]>());
        }

        [Fact]
        public void ReferenceParamForm_PreselectsTheParamAndKindOfAnExistingFormula()
        {
            GlobalResObjDict dict = EmptyDict();
            dict.ParamDict["year"] = new ResObject { Id = "p1", Alias = "year" };
            dict.ParamDict["region"] = new ResObject { Id = "p2", Alias = "region" };
            using (var form = new ReferenceParamForm())
            {
                // The formula's function decides IsDisplayValue, and its quoted name picks the
                // parameter with that key, here p2.
                form.Init(dict, "=SSR_GetParamDisplayValue(\"region\")");
                Assert.Equal("p2", form.SelectParam.Id);
                Assert.True(form.IsDisplayValue);
                // Calling Init again on the same form replaces the earlier choice.
                form.Init(dict, "=SSR_GetParamValue(\"year\")");
                Assert.Equal("p1", form.SelectParam.Id);
                Assert.False(form.IsDisplayValue);
                Drive.Click(form);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void ColWidthForm_EmptyGivesZero_NonPositiveOrTextRefused()
        {
            using (var form = new ColWidthForm { ColWidth = 80 })
            {
                var box = Drive.Get<TextBox>(form, "textBoxWidth");
                // Text, a negative and zero all give the same tip, and ColWidth keeps 80 after
                // each.
                foreach (string bad in new[] { "abc", "-5", "0" })
                {
                    box.Text = bad;
                    Assert.Equal(new[] { SeldaRa.ColWidthForm_buttonOK_Click_InputTip }, Drive.Click(form));
                    Assert.Equal(80, form.ColWidth);
                }
                // Surrounding spaces are trimmed to give 120, and an empty box is accepted as
                // width 0.
                box.Text = " 120 ";
                Drive.Click(form);
                Assert.Equal(120, form.ColWidth);
                box.Text = "";
                Drive.Click(form);
                Assert.Equal(0, form.ColWidth);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void NumberForm_MinAndMaxMustBeNumbersOrEmpty()
        {
            using (var form = new NumberForm { MinVal = "abc", MaxVal = "10" })
            {
                // "abc" fails as the minimum. Then "-1.5" passes, "1e" with no exponent digits
                // fails as the maximum, and an empty maximum is accepted.
                Assert.Equal(new[] { SeldaRa.NumberForm_MinIsNotNum }, Drive.Click(form));
                form.MinVal = "-1.5";
                form.MaxVal = "1e";
                Assert.Equal(new[] { SeldaRa.NumberForm_MaxIsNotNum }, Drive.Click(form));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                form.MaxVal = "";
                Assert.Empty(Drive.Click(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void CustomFormatForm_NumberBitsRoundTripThroughItsControls()
        {
            using (var form = new CustomFormatForm())
            {
                // Setting NumberBits fills the controls: "#,##" checks thousands, ".00" sets two
                // decimals and "%" checks percent. Reading NumberBits rebuilds the same pattern
                // from them.
                form.NumberBits = "#,##0.00%";
                Assert.True(Drive.Get<CheckBox>(form, "checkBoxThousands").Checked);
                Assert.Equal(2, Drive.Get<NumericUpDown>(form, "numericUpDownDecimals").Value);
                Assert.Equal("#,##0.00%", form.NumberBits);
                // With percent cleared and zero decimals, the rebuilt pattern is "#,##0".
                Drive.Get<CheckBox>(form, "checkBoxPercent").Checked = false;
                Drive.Get<NumericUpDown>(form, "numericUpDownDecimals").Value = 0;
                Assert.Equal("#,##0", form.NumberBits);
                // A pattern with no separator or percent reads back unchanged.
                form.NumberBits = "0.0";
                Assert.Equal("0.0", form.NumberBits);
            }
        }

        [Fact]
        public void ControlMoveToForm_HandsBackSheetAndCopy()
        {
            using (var form = new ControlMoveToForm(new[] { "Sheet1", "Sheet2" }))
            {
                // Index 1 of the names given to the constructor is Sheet2.
                Drive.Get<ListBox>(form, "listBoxSheets").SelectedIndex = 1;
                Drive.Get<CheckBox>(form, "checkBoxCopy").Checked = true;
                Drive.Click(form);
                Assert.Equal("Sheet2", form.selectSheet);
                Assert.True(form.isCopy);
            }
        }

        [Fact]
        public void SelectObjectForm_RefusesNoChoice_ReturnsCheckedScopes()
        {
            var scopes = new List<RestrictedRuleScope>
            {
                new RestrictedRuleScope { Sheet = "Sheet1", Value = "chart1", Selected = true },
                new RestrictedRuleScope { Sheet = "Sheet2", Value = "button1" },
            };
            using (var form = new SelectObjectForm(scopes, "Widget"))
            {
                var list = Drive.Get<CheckedListBox>(form, "checkedListBoxObjects");
                // Items read Sheet!Value in the given order, and the first starts checked from its
                // Selected flag.
                Assert.Equal(new object[] { "Sheet1!chart1", "Sheet2!button1" }, list.Items.Cast<object>());
                list.SetItemChecked(0, false);
                // With nothing checked, OK is refused and ResultList stays null.
                Assert.Equal(new[] { SeldaRa.SelectObjectForm_PleaseSelectAtLeastOne }, Drive.Click(form));
                Assert.Null(form.ResultList);
                list.SetItemChecked(1, true);
                Drive.Click(form);
                // ResultList holds the checked scope objects themselves, and unchecking writes
                // Selected back as false on scopes[0].
                Assert.Equal(new[] { scopes[1] }, form.ResultList);
                Assert.False(scopes[0].Selected);
            }
        }

        [Fact]
        public void FormSelectFolder_ListsOnlyFoldersAndReturnsTheChosenId()
        {
            // CATALOG rows are folders. The SELFQUERY row under f1 must stay out of the tree.
            var table = new DataTable("t_folder");
            foreach (string c in new[] { "id", "parentid", "type", "alias" }) table.Columns.Add(c);
            table.Rows.Add("f1", "root", "CATALOG", "Sales");
            table.Rows.Add("q1", "f1", "SELFQUERY", "Query");
            table.Rows.Add("f2", "f1", "CATALOG", "North");
            var set = new DataSet();
            set.Tables.Add(table);
            using (var form = new FormSelectFolder(set))
            {
                var tree = Drive.Get<TreeView>(form, "treeViewFolder");
                // The top node holds Sales as its only child. Under Sales only the folder North
                // appears, and the query is skipped.
                TreeNode sales = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "North" }, sales.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // With no other node chosen, OK hands back "root".
                Drive.Click(form);
                Assert.Equal("root", form.SelectNodeId);
                tree.SelectedNode = sales.Nodes[0];
                Drive.Click(form);
                Assert.Equal("f2", form.SelectNodeId);
            }
        }

        private class TypedCombo : TalsarixSearchComboBox<string>
        {
            /// <summary>
            /// Setting Text in code raises no TextUpdate, so it is raised here as typing would
            /// raise it.
            /// </summary>
            public void Type(string text)
            {
                Text = text;
                OnTextUpdate(EventArgs.Empty);
            }
        }

        [Fact]
        public void SearchComboBox_TypingSelectsFirstItemContainingTheText()
        {
            using (var form = new Form())
            {
                var combo = new TypedCombo();
                form.Controls.Add(combo);
                foreach (string s in new[] { "Beijing", "Shanghai", "Shenzhen" }) combo.Add(s);
                // Matching ignores case. ZHEN occurs only in Shenzhen (index 2). "sh" occurs first
                // in Shanghai (index 1), ahead of Shenzhen, and Beijing has none.
                combo.Type("ZHEN");
                Assert.Equal(2, combo.SelectedIndex);
                combo.Type("sh");
                Assert.Equal(1, combo.SelectedIndex);
            }
        }

        private static DatasetField Field(string alias)
        {
            return new DatasetField { Field = new ResObject { Id = "f-" + alias, Alias = alias } };
        }

        [Fact]
        public void ParentCellControl_WritesCaptionsAndAddresses_InvalidAddressThrows()
        {
            using (var control = new ParentCellControl())
            {
                DatasetField f = Field("region");
                // A cell address becomes a Custom parent cell named B5, and the none caption
                // becomes ParentCellType.None.
                Drive.Get<ComboBox>(control, "comboBoxLeft").Text = "B5";
                Drive.Get<ComboBox>(control, "comboBoxTop").Text = SeldaRa.ParentCell_None;
                control.Update(f);
                Assert.Equal(ParentCellType.Custom, f.LeftParentCell.Type);
                Assert.Equal("B5", f.LeftParentCell.ParentName);
                Assert.Equal(ParentCellType.None, f.TopParentCell.Type);

                // 5B puts the digit first, so Update throws with 5B in the message and leaves the
                // top parent cell as None.
                Drive.Get<ComboBox>(control, "comboBoxTop").Text = "5B";
                var e = Assert.Throws<PropertyInvalidException>(() => control.Update(f));
                Assert.Contains("5B", e.Message);
                Assert.Equal(ParentCellType.None, f.TopParentCell.Type);
            }
        }

        [Fact]
        public void OtherControl_SortCellMustBeOneCell()
        {
            using (var control = new OtherControl())
            {
                DatasetField f = Field("amount");
                control.Bind(f);
                Drive.Select(Drive.Get<ComboBox>(control, "comboBoxSort"), FieldSort.Descending);
                // A range is stored by Update. ValidateSaved refuses it, and its one message names
                // the item's cell, C3.
                Drive.Get<TextBox>(control, "textBoxSortCell").Text = "A1:B2";
                control.Update(f);
                var item = new CellComboItem(f, "C3");
                Assert.Equal(new[] { string.Format(SeldaRa.OtherControl_SelectSortCell, "C3") }, JobHost.Answer(() => Assert.False(control.ValidateSaved(item, f))));
                // $D$4 is stored without dollars as CustomVal "D4", and the descending sort is
                // kept.
                Drive.Get<TextBox>(control, "textBoxSortCell").Text = "$D$4";
                control.Update(f);
                Assert.Equal("D4", f.CustomVal);
                Assert.Equal(FieldSort.Descending, f.Sort);
                Assert.True(control.ValidateSaved(item, f));
            }
        }

        [Fact]
        public void NormalCondtionControl_AddsCellConditionToGroup_RefusesNonCell()
        {
            using (var control = new NormalCondtionControl())
            {
                var group = new ConditionGroup();
                control.SetField(Field("region"), group);
                Drive.Select(Drive.Get<ComboBox>(control, "comboBoxOpr"), ConditionOperation.NotEqual);
                Drive.Select(Drive.Get<ComboBox>(control, "comboBoxValueType"), ConditionValueType.Cell);
                var value = Drive.Get<TextBox>(control, "textBoxValue");
                // 3B puts the digit first, so Add is refused with the invalid message and no
                // condition is added.
                value.Text = "3B";
                Assert.Equal(new[] { SeldaRa.PropertyForm_Invalid },
                    JobHost.Answer(() => Drive.Get<Button>(control, "buttonAdd").PerformClick()));
                Assert.Empty(control.GetGroup().ConditionItems);

                // Spaces, lower case and the $ are normalised, giving the cell name B3.
                value.Text = " b$3 ";
                Drive.Get<Button>(control, "buttonAdd").PerformClick();
                ConditionItem item = control.GetGroup().ConditionItems.Single();
                Assert.Equal(ConditionValueType.Cell, item.ValueType);
                Assert.Equal(ConditionOperation.NotEqual, item.Opr);
                Assert.Equal("B3", item.CellName);
                Assert.Equal("region", item.Filed.Alias);
                // The control edits its own group, so the group passed to SetField stays empty.
                Assert.Empty(group.ConditionItems);
            }
        }

        [Fact]
        public void FilteControl_ConditionOnAParameterTheWorkbookLacksIsInvalid()
        {
            GlobalResObjDict dict = EmptyDict();
            dict.ParamDict["year"] = new ResObject { Id = "p1", Alias = "year" };
            using (var form = new PropertyForm { GlobalDict = dict })
            {
                var control = Drive.Get<FilteControl>(form, "filteControl1");
                DatasetField f = Field("region");
                // The condition names parameter p9, which the dictionary lacks. The message is the
                // condition's display string followed by the invalid text.
                var cond = new ConditionItem { Filed = f.Field, ValueType = ConditionValueType.Parameter, Param = new ResObject { Id = "p9", Alias = "month" } };
                f.FilterCondition.ConditionItems.Add(cond);
                control.Bind(f);
                List<string> texts = JobHost.Answer(() => Assert.False(control.ValidateSaved()));
                Assert.Equal(new[] { cond.GetDisplayString() + " " + SeldaRa.PropertyForm_Invalid }, texts);
                // Pointing it at the dictionary's year parameter makes the same condition valid.
                cond.Param = dict.ParamDict["year"];
                Assert.True(control.ValidateSaved());
            }
        }

        [Fact]
        public void CustomGroupCopyForm_HandsOnCheckedGroupsOfTheCell_RefusesNone()
        {
            // A workbook from a new Excel.Application, apart from any fixture. B2 holds a
            // DatasetField with the groups North and South.
            var sheet = (Excel.Worksheet)new Excel.Application().Workbooks.Add().Worksheets[1];
            DatasetField source = Field("region");
            source.DataConfig.GroupItems.Add(new GroupItem { DisplayValue = "North" });
            source.DataConfig.GroupItems.Add(new GroupItem { DisplayValue = "South" });
            sheet.Range("B2").ID = JsonConvert.SerializeObject(source);
            // The form reads its groups from B2, the first cell of the range given. With both
            // unchecked, OK is refused and CopyEvent is not raised.
            using (var form = new CustomGroupCopyForm(sheet.Range("B2:C3")))
            {
                List<CustomGroupForm.GroupListItem> copied = null;
                GroupProperty other = null;
                form.CopyEvent += (items, prop) => { copied = items; other = prop; };
                var list = Drive.Get<CheckedListBox>(form, "checkedListBoxGroups");
                list.SetItemChecked(0, false);
                list.SetItemChecked(1, false);
                Assert.Equal(new[] { SeldaRa.CustomGroupCopyForm_PleaseSelectOne }, Drive.Click(form));
                Assert.Null(copied);

                // Checking South and Other raises CopyEvent with only South's item and a non-null
                // GroupProperty.
                list.SetItemChecked(1, true);
                Drive.Get<CheckBox>(form, "checkBoxOther").Checked = true;
                Drive.Click(form);
                Assert.Equal(new[] { "South" }, copied.Select(i => i.GroupItem.DisplayValue));
                Assert.NotNull(other);
            }
        }
    }
}
