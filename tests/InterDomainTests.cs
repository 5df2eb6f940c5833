/*
 * xUnit tests for the interdomain side of the Main form. Each test builds its own form and drives
 * it through Ui, which calls private handlers by reflection and catches modal dialogs by caption.
 * Together they check loading a foreign domain from an XML file, matching its roles to interdomain
 * roles, building a service from chosen elements, turning ticked action boxes into policies, and
 * the location-assignment table. WithForeignDomain and Ui.WithPolicy supply the shared starting
 * states.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ManagementPolicyProducer.Tests
{
    public class InterDomainTests
    {
        /// <summary>
        /// Writes a two-level tree, Head holding Clerk, to Branch.xml in the temp folder and loads
        /// it. The later assertions expect the domain listed as Branch, which comes from the file
        /// name because the XML never holds that word.
        /// </summary>
        static Main WithForeignDomain()
        {
            Main main = new Main();
            main.filePath.Text = Path.Combine(Path.GetTempPath(), "Branch.xml");
            File.WriteAllText(main.filePath.Text, "<node text=\"Head\"><node text=\"Clerk\" /></node>");
            Ui.Click(main, "loadDomain_Click_1");
            return main;
        }

        [Fact]
        public void LoadingAForeignDomainListsItAndShowsItsTree()
        {
            Main main = new Main();
            // Called outside Ui.Dialogs, so loading with a fresh form's path box must not open a
            // modal box, because nothing would close one.
            Ui.Click(main, "loadDomain_Click_1");
            main.filePath.Text = "/nonexistent/Branch.xml";
            // A missing file must give exactly one dialog, captioned Error, and list nothing.
            Assert.Equal(new[] { "Error" }, Ui.Dialogs(() => Ui.Click(main, "loadDomain_Click_1")));
            Assert.Empty(main.remoteDomainSelect.Items);
            // A fresh form, so the lists below hold only the one successful load.
            main = WithForeignDomain();
            Assert.Equal(new[] { "Branch" }, Ui.Texts(main.remoteDomainSelect, main.remoteDomainSelect.Items));
            // foreignDomains keeps LocalDomain first, so loaded domains start at index 1, which
            // the next test relies on.
            Assert.Equal(new[] { "LocalDomain", "Branch" }, Ui.Texts(main.foreignDomains, main.foreignDomains.Items));
            main.remoteDomainSelect.SelectedIndex = 0;
            Assert.Equal("Clerk", main.remoteDomainTree.Nodes[0].Nodes[0].Text);
        }

        [Fact]
        public void ForwardMatchesRolesAndTheMatchLasts()
        {
            Main main = WithForeignDomain();
            // Index 1 is Branch, so its roles, root first, fill foreignDomainRoles.
            main.foreignDomains.SelectedIndex = 1;
            Assert.Equal(new[] { "Head", "Clerk" }, Ui.Texts(main.foreignDomainRoles, main.foreignDomainRoles.Items));
            Ui.Match(main, 1, "Clerk", "Consultant");
            // A matched role leaves the unmatched list and appears as "domain: role" under the
            // chosen interdomain role.
            Assert.Equal(new[] { "Head" }, Ui.Texts(main.foreignDomainRoles, main.foreignDomainRoles.Items));
            Assert.Equal(new[] { "Branch: Clerk" }, Ui.Texts(main.assignedRoles, main.assignedRoles.Items));
            // assignedRoles follows the selected interdomain role: Auditor has no match here, and
            // selecting Consultant again brings the match back.
            Ui.Select(main.interDomainRoles, "Auditor");
            Assert.Empty(main.assignedRoles.Items);
            Ui.Select(main.interDomainRoles, "Consultant");
            Assert.Equal(new[] { "Branch: Clerk" }, Ui.Texts(main.assignedRoles, main.assignedRoles.Items));
            // Leaving the domain and coming back rebuilds the role list, yet Clerk stays out, so
            // the match is kept beyond the list's contents.
            main.foreignDomains.SelectedIndex = 0;
            main.foreignDomains.SelectedIndex = 1;
            Assert.Equal(new[] { "Head" }, Ui.Texts(main.foreignDomainRoles, main.foreignDomainRoles.Items));
        }

        [Fact]
        public void ServiceNeedsANameAndAnElementThenResetsTheEditor()
        {
            Main main = new Main();
            main.serviceName2.Text = "Hosts";
            // A name with no elements is refused with a Warning.
            Assert.Equal(new[] { "Warning" }, Ui.Dialogs(() => Ui.Click(main, "addService2_Click")));
            // Index 1 of authType2 is the choice this test pairs with the pHosts2 list.
            main.authType2.SelectedIndex = 1;
            Ui.Select(main.pHosts2, "pc1");
            Ui.Click(main, "addAuthObject2_Click");
            main.serviceName2.Text = "";
            Assert.Equal(new[] { "Warning" }, Ui.Dialogs(() => Ui.Click(main, "addService2_Click")));
            // A refused add keeps the elements already picked.
            Assert.Equal(new[] { "pc1" }, Ui.Texts(main.sHosts2, main.sHosts2.Items));
            main.serviceName2.Text = "Hosts";
            Assert.Empty(Ui.Dialogs(() => Ui.Click(main, "addService2_Click")));
            Assert.Equal(new[] { "Hosts" }, Ui.Texts(main.permissionServices2, main.permissionServices2.Items));
            // A host added from this editor records LocalDomain as its related domain.
            Assert.Equal("LocalDomain", main.AllServicesList.Single().hosts.Single().relatedDomain);
            // A successful add empties the element list and the name box for the next service.
            Assert.Empty(main.sHosts2.Items);
            Assert.Equal("", main.serviceName2.Text);
        }

        [Fact]
        public void TickingAnActionAddsThePolicyAndUntickingRemovesIt()
        {
            Main main = Ui.WithPolicy();
            Assert.Equal(new[] { "report" }, Ui.Texts(main.permissionObject2, main.permissionObject2.Items));
            // The count of check boxes on the permissions tab is fixed at 30.
            Assert.Equal(30, main.intDomainPermissionsTab.Controls.OfType<System.Windows.Forms.CheckBox>().Count());
            Policy policy = main.intDomainSpec.InterDomainPolicies.Single();
            Assert.Equal(new[] { "report", "Auditor", "read", "Files" }, new[] { policy.mobject, policy.user, policy.action, policy.relatedService });
            Assert.Equal(PolicyObjectType.OBJECT, policy.pot);
            // Uses Policy's own == and != rather than Equals, so an equal-field Policy must not
            // compare unequal, and comparing with null must not throw.
            Assert.False(policy != new Policy("report", PolicyObjectType.OBJECT, "Auditor", "read", "Files"));
            Assert.False(policy == null);
            // Deselecting and reselecting the object rebuilds the boxes; the tick must come back
            // from the stored policy, and only for that role.
            main.permissionObject2.SelectedIndex = -1;
            main.permissionObject2.SelectedIndex = 0;
            Assert.True(Ui.Box(main, "Auditor", "read").Checked);
            Assert.False(Ui.Box(main, "Partner", "read").Checked);
            Ui.Box(main, "Auditor", "read").Checked = false;
            Assert.Empty(main.intDomainSpec.InterDomainPolicies);
        }

        [Fact]
        public void LocationAssignmentPageListsEachPolicyWithItsButtons()
        {
            Main main = Ui.WithPolicy();
            main.Show();
            main.interDomainTab.SelectedTab = main.interDomainLocationAssignment;
            // Reads the five cells of the table's first row: object, role, action, then the two
            // buttons.
            string[] row = Enumerable.Range(0, 5).Select(column => main.table.GetControlFromPosition(column, 0).Text).ToArray();
            Assert.Equal(new[] { "report", "Auditor", "read", "Add Location Formula", "Add Condition" }, row);
            // The location formula button carries the service name in its Tag.
            Assert.Equal("Files", main.table.GetControlFromPosition(3, 0).Tag.ToString());
            main.Close();
        }
    }
}
