/*
 * Dialog that answers one permission request and writes the verdict into its label instead of
 * returning it. The constructor fills the boxes from Main's foreign domains, the element names of
 * every service and the system actions. Choosing a domain reloads its roles, and the Request
 * button checks the selected role's interdomain match against the interdomain policies.
 */
namespace ManagementPolicyProducer.Add_New_Element
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Asks whether a domain's role may do a system action on an object: the role's matched
    /// interdomain role must hold that interdomain policy.
    /// </summary>
    public partial class Request : Form
    {
        private Main main;

        public Request(Main _main)
        {
            InitializeComponent();
            this.main = _main;
            // The items are the SystemDefinitionFile objects themselves, so
            // domainBox_SelectedIndexChanged can cast them back and read their roles.
            foreach (object domain in main.foreignDomains.Items)
            {
                this.domainBox.Items.Add(domain);
            }
            foreach (service mService in main.AllServicesList)
            {
                // Names of domains, hosts, object types and objects from all services are merged,
                // and the Contains check keeps each name once even when services share elements.
                foreach (string name in mService.domains.ConvertAll(d => d.name).Concat(mService.hosts.ConvertAll(h => h.name)).Concat(mService.objectTypes.ConvertAll(t => t.name)).Concat(mService.objects.ConvertAll(o => o.name)))
                {
                    if (!this.objectBox.Items.Contains(name))
                    {
                        this.objectBox.Items.Add(name);
                    }
                }
            }
            this.actionBox.Items.AddRange(new system_defined_actions().actions.ToArray());
        }

        private void domainBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.roleBox.Items.Clear();
            // Role items are the roleMatch objects whose ismatched and matchedRoleName
            // forwardRoles sets, so matches made elsewhere show up here.
            this.roleBox.Items.AddRange(((SystemDefinitionFile)this.domainBox.SelectedItem).roles.ToArray());
        }

        private void requestButton_Click(object sender, EventArgs e)
        {
            if (this.domainBox.SelectedIndex == -1 || this.roleBox.SelectedIndex == -1 || this.objectBox.SelectedIndex == -1 || this.actionBox.SelectedIndex == -1)
            {
                this.answer.Text = "Every field must be filled.";
                return;
            }
            roleMatch role = (roleMatch)this.roleBox.SelectedItem;
            // A foreign role is judged only through its match: a policy must name the matched role
            // as user and the exact object and action text. For example, Employee matched to
            // Auditor needs an Auditor, report, read policy.
            if (!role.ismatched)
            {
                this.answer.Text = "Refused: " + role.roleName + " is matched to no interdomain role.";
            }
            else if (main.intDomainSpec.InterDomainPolicies.Exists(p => p.user.Equals(role.matchedRoleName) && p.mobject.Equals(this.objectBox.Text) && p.action.Equals(this.actionBox.Text)))
            {
                this.answer.Text = "Permitted: " + role.roleName + " acts as " + role.matchedRoleName + ".";
            }
            else
            {
                this.answer.Text = "Refused: " + role.matchedRoleName + " may not " + this.actionBox.Text + " " + this.objectBox.Text + ".";
            }
        }
    }
}
