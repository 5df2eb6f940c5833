/*
 * UI tests that drive Main and its dialogs through the Ui helper. They build a location formula,
 * open the formula and condition dialogs from the policy details table, and ask permission
 * requests. The tests expect Ui.Dialogs to run an action, hand each form it shows to an optional
 * callback that can fill and confirm it, and return the titles of those forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ManagementPolicyProducer.Add_New_Element;
using Xunit;

namespace ManagementPolicyProducer.Tests
{
    public class DialogTests
    {
        /// <summary>The policy of Ui.WithPolicy, a formula "Office" (a domain holding a host that
        /// holds an object and a user), and the location assignment page shown.</summary>
        static Main OnAssignmentPage()
        {
            // The formula is built top down: a domain from worldList, a host inside it, then an
            // object and a user inside the host, the same order in which the dialog lists its
            // rows.
            Main main = Ui.WithPolicy();
            main.worldList.SelectedIndex = 0;
            main.domainButton.Checked = true;
            Ui.Click(main, "insertIntoFormula_Click");
            main.domList.SelectedIndex = 0;
            main.hostButton.Checked = true;
            Ui.Click(main, "insertIntoFormula_Click");
            main.subDomainList.SelectedIndex = 0;
            main.objectButton.Checked = true;
            Ui.Click(main, "insertIntoFormula_Click");
            main.userButton.Checked = true;
            Ui.Click(main, "insertIntoFormula_Click");
            main.formulaName.Text = "Office";
            Ui.Click(main, "addtoFormulaList_Click");
            main.Show();
            main.policyControlTab.SelectedIndex = 1;
            main.interDomainTab.SelectedTab = main.interDomainLocationAssignment;
            return main;
        }

        [Fact]
        public void LocationFormulaIsMappedToRealValuesAndKeptOnThePolicy()
        {
            Main main = OnAssignmentPage();
            Policy policy = main.intDomainSpec.InterDomainPolicies.Single();
            Button location = (Button)main.table.GetControlFromPosition(3, 0);
            // Without a callback the dialog just closes, so only its title is seen and nothing is
            // mapped.
            Assert.Equal(new[] { "Location Formula: Auditor / report" }, Ui.Dialogs(location.PerformClick));
            // A chosen formula with no element values makes OK warn, so the button keeps its Add
            // label.
            Assert.Equal(new[] { "Location Formula: Auditor / report", "Warning" }, Ui.Dialogs(location.PerformClick, d =>
            {
                SelectLocationFormula dialog = d as SelectLocationFormula;
                if (dialog == null) return;
                dialog.formulaList.SelectedIndex = 0;
                dialog.ok.PerformClick();
            }));
            Assert.Equal("Add Location Formula", location.Text);
            Ui.Dialogs(location.PerformClick, d =>
            {
                SelectLocationFormula dialog = (SelectLocationFormula)d;
                dialog.formulaList.SelectedIndex = 0;
                // The values follow the dialog's row order: domain, host, object, user.
                string[] values = { "LocalDomain", "pc1", "report", "alice" };
                ComboBox[] boxes = dialog.elementTable.Controls.OfType<ComboBox>().ToArray();
                for (int i = 0; i < boxes.Length; i++) boxes[i].SelectedItem = values[i];
                dialog.ok.PerformClick();
            });
            Assert.Equal("View Formula", location.Text);
            // As traced through mapFormula, the host's object and then its user sit inside pc1,
            // which sits inside LocalDomain.
            Assert.Equal("World[LocalDomain[pc1[report[ ] | alice[ ] ] ] ]", policy.mappedVersionOfFormula);
            Assert.Same(main.allInterDomainFormulas.Single(), policy.formula);
            // Once the policy has a mapping, the same button opens a different window titled
            // Formula.
            Assert.Equal(new[] { "Formula" }, Ui.Dialogs(location.PerformClick));
            main.Close();
        }

        [Fact]
        public void ConditionsAreAppendedAndAnEmptyElementIsRefused()
        {
            Main main = OnAssignmentPage();
            Policy policy = main.intDomainSpec.InterDomainPolicies.Single();
            Button condition = (Button)main.table.GetControlFromPosition(4, 0);
            List<int> shown = new List<int>();
            // Each opening records how many conditions the dialog lists; the first leaves element2
            // empty, so its OK warns.
            Action<Form> fill = d =>
            {
                PredicateLogicConditions dialog = d as PredicateLogicConditions;
                if (dialog == null) return;
                shown.Add(dialog.conditionsList.Items.Count);
                dialog.conditionType.SelectedItem = ConditionType.RoleAllowed;
                dialog.element1.SelectedIndex = 0;
                if (shown.Count > 1) dialog.element2.SelectedIndex = 2;
                dialog.ok.PerformClick();
            };
            Assert.Equal(new[] { "Conditions", "Warning" }, Ui.Dialogs(condition.PerformClick, fill));
            Assert.Empty(policy.conditions);
            Ui.Dialogs(condition.PerformClick, fill);
            Ui.Dialogs(condition.PerformClick, fill);
            Assert.Equal("View/Add Condition", condition.Text);
            // 0, 0, 1: the refused first try adds nothing, and the second adds the first
            // condition.
            Assert.Equal(new[] { 0, 0, 1 }, shown);
            Assert.Equal(2, policy.conditions.Count);
            // Element2 index 2 is the first path after user and object, here LocalDomain.
            Assert.Equal(new[] { "Auditor", "LocalDomain" }, new[] { policy.conditions[1].Element1, policy.conditions[1].Element2 });
            Assert.Equal(ConditionType.RoleAllowed, policy.conditions[1].conditionType);
            main.Close();
        }

        [Fact]
        public void RequestIsPermittedOnlyThroughAMatchedRoleAndATickedAction()
        {
            Main main = Ui.WithPolicy();
            // Employee of foreign domain 0 is matched to the interdomain role Auditor; Manager is
            // not matched here.
            Ui.Match(main, 0, "Employee", "Auditor");
            List<string> answers = new List<string>();
            Ui.Dialogs(() => Ui.Click(main, "requestPermissionToolStripMenuItem_Click"), d =>
            {
                Request request = (Request)d;
                // Only the text before any colon is kept, so the first answer, which has no colon,
                // stays whole.
                Action ask = () => { request.requestButton.PerformClick(); answers.Add(request.answer.Text.Split(':')[0]); };
                ask();
                request.domainBox.SelectedIndex = 0;
                request.roleBox.SelectedItem = main.domainRoleMatchList.roles.Single(r => r.roleName == "Employee");
                request.objectBox.SelectedItem = "report";
                request.actionBox.SelectedItem = "read";
                ask();
                request.actionBox.SelectedItem = "write";
                ask();
                request.actionBox.SelectedItem = "read";
                request.roleBox.SelectedItem = main.domainRoleMatchList.roles.Single(r => r.roleName == "Manager");
                ask();
            });
            // Expected: an empty form is refused, Employee reading report is permitted, writing it
            // is refused, and Manager is refused.
            Assert.Equal(new[] { "Every field must be filled.", "Permitted", "Refused", "Refused" }, answers);
        }
    }
}
