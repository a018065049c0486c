/*
 * Tests the restricted-rule jobs: the rule list form, the range, chart and shape buttons that open
 * the rule pane, and the pane's OK button that saves into the workbook's rule list. Each test gets
 * a fresh workbook from its constructor and seeds rules by adding to the list returned by
 * getRestrictedRules. Asserts then read that same list to see the effect of forms and pane, since
 * the jobs work on it directly. Modal forms are driven through JobHost.Answer, with BeginInvoke so
 * the form's own message loop runs the clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetOffice.OfficeApi;
using SeldeRia;
using SeldeRia.RestrictedRule;
using Xunit;
using Excel = NetOffice.ExcelApi;
using Rule = SeldeRia.RestrictedRule.RestrictedRule;

namespace Tests.Jobs
{
    /// <summary>Restricted rules, the list form and the rule pane.</summary>
    public class RestrictedRuleTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        private readonly Excel.Workbook book;

        public RestrictedRuleTests(JobHost host)
        {
            this.host = host;
            book = host.App.Workbooks.Add();
        }

        public void Dispose()
        {
            // The pane is marked cancelled before it is hidden; the range-button test leaves an
            // unsaved edit in it.
            Control().IsCancel = true;
            Task().Visible = false;
            book.Close(false);
        }

        private CustomTaskPane Task()
        {
            // Panes build up in the factory over the shared host's life; the most recent rule pane
            // is the one a job just opened, and Last throws if none exists.
            return host.Addin.TaskPaneFactory.Panes.Last(p => p.ContentControl is RestrictedRulePanelControl);
        }

        private RestrictedRulePanelControl Control()
        {
            return (RestrictedRulePanelControl)Task().ContentControl;
        }

        private static T Find<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true).Single();
        }

        private Rule RuleOn(string address, string user)
        {
            // One range scope on the active sheet and one user assignee; addresses are given in
            // absolute form, as the pane stores the selection ("$B$2:$C$4").
            var rule = new Rule { ControlType = 1, Show = true, Editable = true };
            rule.Scopes.Add(new RestrictedRuleScope { Type = "Range", Sheet = ((Excel.Worksheet)book.ActiveSheet).Name, Value = address });
            rule.Assignees.Add(new RestrictedRuleAssignee { Type = "User", Id = user, Alias = user });
            return rule;
        }

        [Fact]
        public void RuleList_AddOpensThePaneOnTheSelection_OkSavesTheRule()
        {
            ((Excel.Worksheet)book.ActiveSheet).Range("B2:C4").Select();
            // The list form must be the only modal form; Add, clicked once the form runs, opens
            // the pane on the selected range without any message box.
            Assert.Empty(JobHost.Answer(() => host.Click("restrictedRuleList"), form =>
            {
                Assert.IsType<RestrictedRuleListForm>(form);
                form.BeginInvoke((Action)(() => Find<Button>(form, "buttonAdd").PerformClick()));
            }));
            RestrictedRulePanelControl pane = Control();
            Assert.True(Task().Visible);
            Assert.Equal("$B$2:$C$4", pane.RestrictedRule.Scopes.Single().Value);

            // OK without an assignee is refused; with one the rule joins the workbook's rules.
            Assert.Equal(new[] { SeldaRa.RestrictedRulePanelControl_PleaseSelectAssignee },
                JobHost.Answer(() => Find<Button>(pane, "buttonOK").PerformClick(), null, 1));
            // The user picker is a server page in WebView2, absent here: it closes at once, choosing no one.
            JobHost.Answer(() => typeof(RestrictedRulePanelControl).GetMethod("linkLabelChooseUser_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(pane, new object[] { null, null }));
            // The picker's closing leaves the assignees empty, so the assignee is added directly
            // below.
            Assert.Empty(pane.RestrictedRule.Assignees);
            pane.RestrictedRule.Assignees.Add(new RestrictedRuleAssignee { Type = "User", Id = "viewer", Alias = "viewer" });
            // waitFor 1 keeps Answer pumping messages, for up to 20 s, until the save confirmation
            // appears.
            Assert.Equal(new[] { SeldaRa.RestrictedRulePanelControl_SaveSuccess },
                JobHost.Answer(() => Find<Button>(pane, "buttonOK").PerformClick(), null, 1));
            // The saved rule is now in the workbook's list with its assignee.
            Assert.Equal("viewer", host.Addin.getRestrictedRules(book).Single().Assignees.Single().Id);
        }

        [Fact]
        public void RangeButton_OpensTheRuleWhoseScopeMatchesTheSelection_AndBlocksSavePreviewAndRunWhileUnsaved()
        {
            // The live rule list of the workbook; the range button searches it for a scope equal
            // to the selection.
            var rules = host.Addin.getRestrictedRules(book);
            rules.Add(RuleOn("$A$1", "admin"));
            rules.Add(RuleOn("$D$5:$E$6", "viewer"));
            ((Excel.Worksheet)book.ActiveSheet).Range("D5:E6").Select();
            Assert.Empty(JobHost.Answer(() => host.Click("restrictedRuleListRange")));
            RestrictedRulePanelControl pane = Control();
            // The $A$1 rule is skipped; the pane edits the rule whose scope matches D5:E6.
            Assert.Equal(rules[1].Uuid, pane.RestrictedRule.Uuid);

            // An unsaved change: each of save, preview and run asks to save it; Cancel stops them.
            Find<CheckBox>(pane, "checkBoxDisabled").Checked = true;
            // Each job asks to save the pending rule edit; answering Cancel stops the job, so the
            // edit stays unsaved.
            foreach (string job in new[] { "save", "preview", "execExcel" })
                Assert.Equal(new[] { SeldaRa.RestrictedRulePanelControl_SaveRule },
                    JobHost.Answer(() => host.Click(job), null, 1, DialogResult.Cancel));
            // The checkbox change never reached the stored rule, and the pane stays open.
            Assert.False(rules[1].Disabled);
            Assert.True(Task().Visible);
        }

        [Fact]
        public void RuleList_DownMovesTheSelectedRule_BesideARuleWithNoAssignee()
        {
            var rules = host.Addin.getRestrictedRules(book);
            // E has no assignee after the Clear below, so it checks that such a rule neither
            // blocks the move nor is moved.
            Rule e = RuleOn("$A$1", "admin"), a = RuleOn("$B$2", "viewer"), b = RuleOn("$C$3", "guest");
            e.Assignees.Clear();
            rules.AddRange(new[] { e, a, b });
            // Select A's row and press Down: A swaps with B in the evaluation order; E stays first.
            JobHost.Answer(() => host.Click("restrictedRuleList"), form => form.BeginInvoke((Action)(() =>
            {
                var grid = Find<SourceGrid.Grid>(form, "grid1");
                // Row 0 is the header, so data rows run from 1; the row whose first cell's Tag is
                // rule A is focused, and Single fails if it is not listed exactly once.
                grid.Selection.FocusRow(Enumerable.Range(1, grid.RowsCount - 1).Single(r => grid[r, 0].Tag == a));
                Find<Button>(form, "buttonDown").PerformClick();
                form.Close();
            })));
            // Compared by reference in the same list object: A and B swapped, E still first.
            Assert.Equal(new[] { e, b, a }, rules);
        }

        [Fact]
        public void ChartAndShapeButtons_BesideAPictureRule_OpenThePaneOnTheSelectedChart_AndSaveARule()
        {
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            var rules = host.Addin.getRestrictedRules(book);
            Rule picture = RuleOn("$A$1", "admin");
            // A widget scope beside the chart, so the chart buttons must not open this rule.
            picture.Scopes[0] = new RestrictedRuleScope { Type = "Widget", Sheet = sheet.Name, Value = "图片 1" };
            rules.Add(picture);
            Excel.Shape chart = sheet.Shapes.AddChart2();
            // The first button creates the chart's rule; the second must find that same rule
            // again.
            foreach (string button in new[] { "restrictedRuleListChartArea", "restrictedRuleListShape" })
            {
                chart.Select();
                var opened = new List<string>();
                // No modal form may open; any that does is recorded and closed so the assertion
                // below reports it.
                Assert.Empty(JobHost.Answer(() => host.Click(button), f => { opened.Add(f.GetType().Name); f.BeginInvoke((Action)f.Close); }));
                Assert.Empty(opened);
                RestrictedRulePanelControl pane = Control();
                Assert.True(Task().Visible);
                if (button == "restrictedRuleListChartArea")
                {
                    // A new rule: the chart is taken from the sheet's objects, then saved with an assignee.
                    JobHost.Answer(() => Find<RadioButton>(pane, "radioButtonControl").PerformClick(), form => form.BeginInvoke((Action)(() =>
                    {
                        // Checks the first object in the sheet's list, which is the added chart.
                        Find<CheckedListBox>(form, "checkedListBoxObjects").SetItemChecked(0, true);
                        Find<Button>(form, "buttonOK").PerformClick();
                    })));
                    pane.RestrictedRule.Assignees.Add(new RestrictedRuleAssignee { Type = "User", Id = "viewer", Alias = "viewer" });
                }
                // The second button finds the chart's rule again by the selected chart's name.
                Assert.Equal("图表 1", pane.RestrictedRule.Scopes.Single().Value);
                // Each pass saves, with one confirmation each.
                Assert.Equal(new[] { SeldaRa.RestrictedRulePanelControl_SaveSuccess },
                    JobHost.Answer(() => Find<Button>(pane, "buttonOK").PerformClick(), null, 1));
                Assert.Equal("图表 1", rules.Last().Scopes.Single().Value);
            }
            // The picture rule plus one chart rule: the second save updates the found rule instead
            // of adding another.
            Assert.Equal(2, rules.Count);
        }
    }
}
