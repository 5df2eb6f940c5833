/*
 * Event handlers and helpers for the main policy-editing form. Buttons in the inter-domain policy
 * table open condition and location-formula dialogs and store the results on the matching
 * inter-domain policy. Other handlers load the inter-domain role hierarchy and domain lists, build
 * services, and edit a location formula shaped as World→Domain→Host→User/Object in
 * mInterDomainLocationFormula, redrawing its text after each insert. Saving walks the trees
 * through writeTreeToFile and the recursive visitChildNodes, whose numeric type codes pick the
 * header, node filter and line format. setInterDomainDefault and setInterDomainLocationDefault
 * must run first, since the handlers and the save use the objects they create.
 */
namespace ManagementPolicyProducer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.XPath;

    public partial class Main : Form
    {
        /// <summary>
        /// Rebuilds a Policy from the row and uses it only as a lookup key. List.Find returns the
        /// stored element, so the dialog's result goes onto the policy kept in InterDomainPolicies.
        /// Find returns null when nothing matches, so the row must correspond to a stored
        /// inter-domain policy.
        /// </summary>
        internal void conditionButton_Click(object sender, EventArgs e)
        {
            // The row's first three cells hold the object, user and action labels. The button's
            // Tag carries the policy's service.
            Button button = (Button)sender;
            int row = this.table.GetRow(button);
            string mObject = ((Label)this.table.GetControlFromPosition(0, row)).Text;
            string user = ((Label)this.table.GetControlFromPosition(1, row)).Text;
            string action = ((Label)this.table.GetControlFromPosition(2, row)).Text;
            string relatedService = button.Tag.ToString();
            Policy policy = new Policy(mObject, this.pObjectType, user, action, relatedService);
            Policy p = this.intDomainSpec.InterDomainPolicies.Find(delegate(Policy po) {
                return po == policy;
            });
            List<string> Paths = new List<string>();
            // The dialog gets a one-entry path list: the text of the first child of
            // ActiveDirectory's first root node.
            Paths.Add(this.ActiveDirectory.Nodes[0].Nodes[0].Text);
            ManagementPolicyProducer.Add_New_Element.PredicateLogicConditions mPredicateLogicConditions = new ManagementPolicyProducer.Add_New_Element.PredicateLogicConditions(mObject, user, Paths, p);
            mPredicateLogicConditions.ShowDialog();
            // The flag is read after the modal dialog closes. If the dialog is cancelled, both the
            // button label and the policy stay unchanged.
            if (mPredicateLogicConditions.isConditionCompleted)
            {
                // Each completed dialog appends another condition. The label only changes the
                // first time; later clicks keep adding conditions.
                button.Text = "View/Add Condition";
                p.conditions.Add(mPredicateLogicConditions.condition);
            }
        }

        /// <summary>
        /// The button's own label acts as state. "Add Location Formula" means no formula has been
        /// chosen yet, so the selection dialog opens. Any other label only shows the policy's
        /// mapped formula text. After a completed selection the label becomes "View Formula", so
        /// later clicks display the formula and no longer replace it.
        /// </summary>
        internal void locationAssignment_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int row = this.table.GetRow(button);
            string mObject = ((Label)this.table.GetControlFromPosition(0, row)).Text;
            string user = ((Label)this.table.GetControlFromPosition(1, row)).Text;
            string action = ((Label)this.table.GetControlFromPosition(2, row)).Text;
            string relatedService = button.Tag.ToString();
            Policy policy = new Policy(mObject, this.pObjectType, user, action, relatedService);
            // Same lookup as in conditionButton_Click: the row's labels, pObjectType and the
            // button Tag rebuild a key, and the stored policy is the one that gets updated.
            Policy p = this.intDomainSpec.InterDomainPolicies.Find(delegate(Policy po) {
                return po == policy;
            });
            if (!button.Text.Equals("Add Location Formula"))
            {
                MessageBox.Show(this, p.mappedVersionOfFormula, "Formula", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                List<string> Paths = new List<string>();
                Paths.Add(this.ActiveDirectory.Nodes[0].Nodes[0].Text);
                // The dialog receives every saved inter-domain formula, the three trees, the
                // one-entry path list, and the row's object, user and object type.
                ManagementPolicyProducer.Add_New_Element.SelectLocationFormula formula = new ManagementPolicyProducer.Add_New_Element.SelectLocationFormula(this.allInterDomainFormulas, this.ActiveDirectory, this.Object_Tree, this.Role_Tree, Paths, mObject, user, this.pObjectType);
                formula.ShowDialog();
                if (formula.isFormulaComplete)
                {
                    button.Text = "View Formula";
                    // Both the chosen formula and its mapped text are stored. The mapped text is
                    // what the view branch above displays.
                    p.formula = formula.selectedFormula;
                    p.mappedVersionOfFormula = formula.mappedFormula;
                }
            }
        }

        private void policyControlTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The domain-policy tab shows DomainTab. Every other tab shows interDomainTab.
            if (this.policyControlTab.SelectedTab == this.domainPolicyTab)
            {
                this.DomainTab.BringToFront();
            }
            else
            {
                this.interDomainTab.BringToFront();
            }
        }

        public void setInterDomainDefault()
        {
            // Order matters. The spec is created first because every later call goes through it.
            // domainRoleMatchList must exist before pullDomainRolesToList adds to its roles.
            this.intDomainSpec = new InterDomainSpecification(this);
            this.intDomainSpec.readTreeViewFromXml(this.interDomainRoleHierarchy, "RoleHierarchy.xml");
            this.intDomainSpec.pushInterDomainRolesToList(this.interDomainRoleHierarchy, this.interDomainRoles);
            this.initializeInterDomainService();
            // The local domain's match list is named after the text of ActiveDirectory's first
            // root's first child, with an empty second argument.
            this.domainRoleMatchList = new SystemDefinitionFile(this.ActiveDirectory.Nodes[0].Nodes[0].Text, "");
            this.pullDomainRolesToList(this.Role_Tree.Nodes[0]);
            // foreignDomains_SelectedIndexChanged treats index 0 as this local list, so it must be
            // the first item in foreignDomains.
            this.foreignDomains.Items.Add(this.domainRoleMatchList);
            this.foreignDomains.DisplayMember = "getName";
            // Starts an empty formula list. addtoFormulaList_Click adds to it, and
            // locationAssignment_Click passes it to its dialog.
            this.allInterDomainFormulas = new List<LocationFormula>();
        }

        private void interDomainRoleHierarchy_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click normally does not change a TreeView's selection. Setting SelectedNode
            // here lets later actions that read SelectedNode act on the right-clicked node.
            // GetNodeAt returns null over empty space, which clears the selection.
            if (e.Button == MouseButtons.Right)
            {
                this.interDomainRoleHierarchy.SelectedNode = this.interDomainRoleHierarchy.GetNodeAt(e.X, e.Y);
            }
        }

        private void browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Cancel leaves the current path box untouched. Any other result copies the chosen
            // file name.
            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                this.filePath.Text = dialog.FileName;
            }
        }

        private void loadDomain_Click_1(object sender, EventArgs e)
        {
            // An empty path box skips loading. Any non-empty text is passed on as is.
            if (!this.filePath.Text.Equals(""))
            {
                this.intDomainSpec.selectFile(this.filePath.Text);
            }
        }

        private void remoteDomainSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires with index -1 when the selection is cleared, so loading only
            // happens for a real selection.
            if (this.remoteDomainSelect.SelectedIndex != -1)
            {
                this.intDomainSpec.loadFile(this.remoteDomainTree, this.remoteDomainSelect.SelectedItem);
            }
        }

        private void forward_Click(object sender, EventArgs e)
        {
            if (this.interDomainRoles.SelectedIndex != -1)
            {
                // Passes the selected inter-domain role as text, along with the foreign role list
                // and the assigned-role list.
                this.intDomainSpec.forwardRoles(this.foreignDomainRoles, this.assignedRoles, this.interDomainRoles.SelectedItem.ToString());
            }
        }

        private void foreignDomains_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.foreignDomainRoles.DisplayMember = "getName";
            // The role list is cleared on every change, including a cleared selection, so it never
            // shows roles from the previous domain.
            this.foreignDomainRoles.Items.Clear();
            if (this.foreignDomains.SelectedIndex != -1)
            {
                // Index 0 is the local domain list built in setInterDomainDefault. Only its roles
                // not yet matched are offered. Other domains are read through the spec.
                if (this.foreignDomains.SelectedIndex == 0)
                {
                    for (int i = 0; i < this.domainRoleMatchList.roles.Count; i++)
                    {
                        if (!this.domainRoleMatchList.roles[i].ismatched)
                        {
                            this.foreignDomainRoles.Items.Add(this.domainRoleMatchList.roles[i]);
                        }
                    }
                }
                else
                {
                    this.intDomainSpec.readRolesToListBox(this.foreignDomains.SelectedItem, this.foreignDomainRoles);
                }
            }
        }

        private void interDomainRoles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected inter-domain role's text is the key used to fetch its matched roles.
            this.intDomainSpec.getMatchedRoles(this.interDomainRoles.SelectedItem.ToString());
        }

        /// <summary>
        /// Depth-first, pre-order walk. Every node, including the starting one, becomes an
        /// unmatched entry with an empty matched name. Example: root A with children B and C, where
        /// C has child D, adds A, B, C, D in that order.
        /// </summary>
        private void pullDomainRolesToList(TreeNode node)
        {
            roleMatch item = new roleMatch();
            item.ismatched = false;
            item.matchedRoleName = "";
            item.roleName = node.Text;
            this.domainRoleMatchList.roles.Add(item);
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                this.pullDomainRolesToList(node.Nodes[i]);
            }
        }

        /// <summary>
        /// Resets the service editor. It makes a new empty service list and a fresh service on the
        /// spec, clears the domain, host, object-type and object pickers and refills them from
        /// ActiveDirectory and Object_Tree, then clears the name box and the chosen lists. It runs
        /// at setup and after addService2_Click gets false back.
        /// </summary>
        private void initializeInterDomainService()
        {
            this.InterDomainServices = new List<service>();
            // Setting -1 raises authType2_SelectedIndexChanged, but that switch has no case for
            // -1, so no picker moves. temp2 is then brought to front below.
            this.authType2.SelectedIndex = -1;
            this.intDomainSpec.mService = new service(1);
            this.pDomains2.Items.Clear();
            this.pHosts2.Items.Clear();
            this.pObjectTypes2.Items.Clear();
            this.pObjects2.Items.Clear();
            // These traversals run after the four picker lists are cleared, so anything they add
            // starts from empty lists.
            this.TraverseTreeView(this.ActiveDirectory, INTERDOMAINSERVICE);
            this.TraverseTreeView(this.Object_Tree, INTERDOMAINSERVICE);
            this.temp2.BringToFront();
            this.serviceName2.Text = "";
            this.sDomains2.Items.Clear();
            this.sHosts2.Items.Clear();
            this.sObjectTypes2.Items.Clear();
            this.sObjects2.Items.Clear();
        }

        private void authType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The pickers are stacked in one place, and bringing one to front shows it. 0 is
            // domains, 1 hosts, 2 object types, 3 objects. Any other index, including -1, leaves
            // the stacking as it is.
            switch (this.authType2.SelectedIndex)
            {
                case 0:
                    this.pDomains2.BringToFront();
                    break;

                case 1:
                    this.pHosts2.BringToFront();
                    break;

                case 2:
                    this.pObjectTypes2.BringToFront();
                    break;

                case 3:
                    this.pObjects2.BringToFront();
                    break;
            }
        }

        private void addAuthObject2_Click(object sender, EventArgs e)
        {
            // The spec reads the chosen auth type and moves picks from the p* lists into the s*
            // lists of the current service.
            this.intDomainSpec.addAuthObjectToService(this.pDomains2, this.pHosts2, this.pObjects2, this.pObjectTypes2, this.sDomains2, this.sHosts2, this.sObjects2, this.sObjectTypes2, this.authType2, this.temp2);
        }

        private void addService2_Click(object sender, EventArgs e)
        {
            // The editor is reset only when the spec returns false. On true the entered name and
            // lists stay in place.
            if (!this.intDomainSpec.addCurrentServiceToServiceList(this.serviceName2.Text, this.InterDomainServices, this.AllServicesList, this.permissionServices2))
            {
                this.initializeInterDomainService();
            }
        }

        private void permissionServices2_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.intDomainSpec.permissionServiceSelected(this.permissionServices2, this.permissionObject2);
        }

        private void permissionObject2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilt on every selection so roles from an earlier pass do not pile up. The
            // traversal of the inter-domain hierarchy runs before the spec reads the list.
            this.allInterDomainRoles = new List<string>();
            this.TraverseTreeView(this.interDomainRoleHierarchy, INTERDOMAINSERVICE);
            this.intDomainSpec.permissionObjectSelected(this.permissionObject2, this.interDomainRoleHierarchy, this.intDomainPermissionsTab, this.allInterDomainRoles, this.permissionServices2);
        }

        public void setInterDomainLocationDefault()
        {
            // Creates the domain policy list, the working formula and the saved domain formulas.
            // saveConfiguration_Click and the formula handlers use these, so this must run before
            // them.
            this.DomainPolicies = new List<Policy>();
            this.mInterDomainLocationFormula = new LocationFormula(1);
            this.allDomainFormulas = new List<LocationFormula>();
            TreeNodeCollection domainNodes = this.ActiveDirectory.Nodes[0].Nodes;
        }

        /// <summary>
        /// Appends to the box and never clears it, so the caller writes the opening "World[" first.
        /// Each element is written as name[children]. Siblings are separated by " | ", and leaves
        /// appear as "name[ ]". Example: Domain1 holding Host1, which holds Object1, and a user
        /// User1 directly on Domain1. After the caller's "World[" this writes
        /// "World[Domain1[Host1[Object1[ ] ] | User1[ ] ] ]".
        /// </summary>
        public void refreshFormulaText(LocationFormula mFormula, TextBox formulaText)
        {
            for (int i = 0; i < mFormula.domains.Count; i++)
            {
                if (i > 0)
                {
                    formulaText.AppendText(" | ");
                }
                formulaText.AppendText(mFormula.domains[i].name + "[");
                for (int j = 0; j < mFormula.domains[i].hosts.Count; j++)
                {
                    if (j > 0)
                    {
                        formulaText.AppendText(" | ");
                    }
                    formulaText.AppendText(mFormula.domains[i].hosts[j].name + "[");
                    for (int m = 0; m < mFormula.domains[i].hosts[j].objects.Count; m++)
                    {
                        if (m > 0)
                        {
                            formulaText.AppendText(" | ");
                        }
                        formulaText.AppendText(mFormula.domains[i].hosts[j].objects[m].name + "[ ]");
                    }
                    for (int n = 0; n < mFormula.domains[i].hosts[j].users.Count; n++)
                    {
                        // Users follow a host's objects in the same bracket, so the first user
                        // also needs a separator when objects were already written.
                        if ((n > 0) || (mFormula.domains[i].hosts[j].objects.Count > 0))
                        {
                            formulaText.AppendText(" | ");
                        }
                        formulaText.AppendText(mFormula.domains[i].hosts[j].users[n].name + "[ ]");
                    }
                    formulaText.AppendText(" ]");
                }
                for (int k = 0; k < mFormula.domains[i].users.Count; k++)
                {
                    // Domain-level users follow that domain's hosts, so the first user gets a
                    // separator when any host was written.
                    if ((k > 0) || (mFormula.domains[i].hosts.Count > 0))
                    {
                        formulaText.AppendText(" | ");
                    }
                    formulaText.AppendText(mFormula.domains[i].users[k].name + "[ ]");
                }
                formulaText.AppendText(" ]");
            }
            // Closes the "World[" bracket the caller opened.
            formulaText.AppendText(" ]");
        }

        private void worldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.loclog.Text = "a";
            this.domList.DisplayMember = "getName";
            this.subDomainList.Items.Clear();
            this.subHost.Items.Clear();
            // domList is refilled only when the formula has domains and a world entry is selected.
            // When the selection is cleared, the lower lists are emptied but domList is kept.
            // domList_SelectedIndexChanged relies on this when it deselects worldList.
            if ((this.mInterDomainLocationFormula.domains != null) && ((this.mInterDomainLocationFormula.domains.Count > 0) && (this.worldList.SelectedIndex != -1)))
            {
                this.domList.Items.Clear();
                for (int i = 0; i < this.mInterDomainLocationFormula.domains.Count; i++)
                {
                    Domain item = this.mInterDomainLocationFormula.domains[i];
                    this.domList.Items.Add(item);
                }
            }
        }

        private void domList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.domList.SelectedIndex != -1)
            {
                this.subDomainList.Items.Clear();
                this.subHost.Items.Clear();
                // Leaves only one level selected, which insertIntoFormula uses to choose the
                // insert target. The worldList handler then runs with -1 and clears the sub lists
                // again, but it keeps domList and its selection.
                this.worldList.SelectedIndex = -1;
                Domain selectedItem = (Domain)this.domList.SelectedItem;
                // Hosts are listed before users. Both share subDomainList, and
                // subDomainList_SelectedIndexChanged tells them apart by runtime type name.
                for (int i = 0; i < selectedItem.hosts.Count; i++)
                {
                    Host host = selectedItem.hosts[i];
                    this.subDomainList.Items.Add(host);
                    this.subDomainList.DisplayMember = "getName";
                }
                for (int j = 0; j < selectedItem.users.Count; j++)
                {
                    User user = selectedItem.users[j];
                    this.subDomainList.Items.Add(user);
                    this.subDomainList.DisplayMember = "getName";
                }
            }
        }

        private void subDomainList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.subDomainList.SelectedIndex != -1)
            {
                // Clears the domain selection so only this level is active. The domList handler
                // ignores -1, so the list's items stay.
                this.domList.SelectedIndex = -1;
                this.subHost.Items.Clear();
                // Only a Host has children to list. For a selected User, subHost stays empty after
                // the clear above.
                if (this.subDomainList.SelectedItem.GetType().Name.Equals("Host"))
                {
                    Host selectedItem = (Host)this.subDomainList.SelectedItem;
                    for (int i = 0; i < selectedItem.objects.Count; i++)
                    {
                        this.subHost.Items.Add(selectedItem.objects[i]);
                        this.subHost.DisplayMember = "getName";
                    }
                    for (int j = 0; j < selectedItem.users.Count; j++)
                    {
                        this.subHost.Items.Add(selectedItem.users[j]);
                        this.subHost.DisplayMember = "getName";
                    }
                }
            }
        }

        private void subHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking an object or user in subHost clears subDomainList's selection. No list level
            // above is then selected, so insertIntoFormula shows its User/Object warning. The
            // subDomainList handler ignores -1, so subHost keeps its items.
            this.subDomainList.SelectedIndex = -1;
        }

        /// <summary>
        /// Inserts a new element of the checked type under the selected element. Precedence is
        /// worldList, then domList, then subDomainList. Only a Domain may go into World, a Host or
        /// User into a Domain, and a User or Object into a Host. Nothing may go into a User or
        /// Object. Names come from per-type counters, e.g. the third domain added becomes
        /// "Domain3".
        /// </summary>
        private void insertIntoFormula_Click(object sender, EventArgs e)
        {
            // With no element type checked, only the inline message is shown and the formula text
            // is not redrawn.
            if ((!this.domainButton.Checked && !this.hostButton.Checked) && (!this.userButton.Checked && !this.objectButton.Checked))
            {
                this.elementEmptyMessage.Visible = true;
            }
            else
            {
                int selectedIndex;
                Domain domain;
                if (this.worldList.SelectedIndex != -1)
                {
                    selectedIndex = this.worldList.SelectedIndex;
                    if (this.domainButton.Checked)
                    {
                        domain = new Domain(1);
                        // The counter is incremented before naming, so the first domain is
                        // "Domain1". The counters reset only when a formula is saved or cleared,
                        // which keeps names distinct within one formula. The name lookups below
                        // rely on this.
                        this.locationDomainNumber++;
                        domain.name = "Domain" + this.locationDomainNumber;
                        this.mInterDomainLocationFormula.domains.Add(domain);
                        // Clearing and reselecting the same index raises SelectedIndexChanged
                        // twice. The second run refills domList with the new domain included.
                        this.worldList.SelectedIndex = -1;
                        this.worldList.SelectedIndex = selectedIndex;
                    }
                    else
                    {
                        MessageBox.Show(this, "Only Domain Type can be inserted into World Type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    int index;
                    if (this.domList.SelectedIndex != -1)
                    {
                        index = this.domList.SelectedIndex;
                        if (this.hostButton.Checked)
                        {
                            Host item = new Host(1);
                            this.locationHostNumber++;
                            item.name = "Host" + this.locationHostNumber;
                            // The parent domain's name is recorded on the host. Later inserts into
                            // this host use it to find the domain again.
                            item.relatedDomain = ((Domain)this.domList.SelectedItem).name;
                            // Finds the formula's domain by the selected item's name. The host is
                            // added only when the found domain's name is non-null.
                            Domain targetDomain = this.mInterDomainLocationFormula.domains.Find(dom => dom.name.Equals(((Domain)this.domList.SelectedItem).name));
                            if (targetDomain.name != null)
                            {
                                targetDomain.hosts.Add(item);
                            }
                        }
                        else if (this.userButton.Checked)
                        {
                            User user = new User();
                            this.locationUserNumber++;
                            // A user inserted directly under a domain has an empty host name.
                            user.relatedHost = "";
                            user.relatedDomain = ((Domain)this.domList.SelectedItem).name;
                            Domain targetDomain = this.mInterDomainLocationFormula.domains.Find(dom => (dom.name.Equals(((Domain)this.domList.SelectedItem).name)));
                            user.name = "User" + this.locationUserNumber;
                            if (targetDomain.name != null)
                            {
                                targetDomain.users.Add(user);
                            }
                        }
                        else if (this.objectButton.Checked)
                        {
                            MessageBox.Show(this, "Specified element cannot be directly inserted into Domain Type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Reselects the same domain so its handler refills subDomainList with the
                        // new host or user. This also happens when an Object was refused.
                        this.domList.SelectedIndex = -1;
                        this.domList.SelectedIndex = index;
                    }
                    else if (this.subDomainList.SelectedIndex != -1)
                    {
                        index = this.subDomainList.SelectedIndex;
                        this.loclog.Text = this.subDomainList.SelectedItem.GetType().Name;
                        if (this.subDomainList.SelectedItem.GetType().Name.Equals("Host"))
                        {
                            Host selectedHost = (Host)this.subDomainList.SelectedItem;
                            if (this.userButton.Checked)
                            {
                                this.locationUserNumber++;
                                User hostUser = new User();
                                hostUser.name = "User" + this.locationUserNumber;
                                hostUser.relatedHost = selectedHost.name;
                                hostUser.relatedDomain = selectedHost.relatedDomain;
                                // Two-step lookup. First the domain is found through the host's
                                // relatedDomain, set when the host was inserted. Then the host is
                                // found by name inside that domain.
                                Domain hostDomain = this.mInterDomainLocationFormula.domains.Find(dom => dom.name.Equals(selectedHost.relatedDomain));
                                Host targetHost = hostDomain.hosts.Find(hst => hst.name.Equals(selectedHost.name));
                                if (targetHost.name != null)
                                {
                                    targetHost.users.Add(hostUser);
                                }
                            }
                            else if (this.objectButton.Checked)
                            {
                                this.locationObjectNumber++;
                                Object hostObject = new Object();
                                hostObject.name = "Object" + this.locationObjectNumber;
                                hostObject.relatedHost = selectedHost.name;
                                Domain hostDomain = this.mInterDomainLocationFormula.domains.Find(dom => dom.name.Equals(selectedHost.relatedDomain));
                                Host targetHost = hostDomain.hosts.Find(hst => hst.name.Equals(selectedHost.name));
                                if (targetHost.name != null)
                                {
                                    targetHost.objects.Add(hostObject);
                                }
                            }
                            else
                            {
                                // A Domain or Host type is checked, but a host only accepts users
                                // and objects.
                                MessageBox.Show(this, "Specified element cannot be directly inserted into Host Type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else if (this.subDomainList.SelectedItem.GetType().Name.Equals("User"))
                        {
                            MessageBox.Show(this, " Specified element cannot be directly inserted into User Type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // The reselect refills subHost with the selected host's updated objects
                        // and users.
                        this.subDomainList.SelectedIndex = -1;
                        this.subDomainList.SelectedIndex = index;
                    }
                    else
                    {
                        // Reached when no world, domain or domain-child entry is selected, e.g.
                        // after picking an item in subHost.
                        MessageBox.Show(this, " Specified element cannot be directly inserted into User/Object Type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                // Every path that gets past the empty-type check ends here, refused inserts
                // included, so the text is always redrawn in full from the model.
                this.formulaText.Text = "World[";
                this.refreshFormulaText(this.mInterDomainLocationFormula, this.formulaText);
            }
        }

        private void addToFormula_Click(object sender, EventArgs e)
        {
            // Needs a name and at least one domain. A formula with only a world entry counts as
            // empty.
            if (this.formulaName.Text.Equals(""))
            {
                this.nameError.Visible = true;
            }
            else if (this.mInterDomainLocationFormula.domains.Count == 0)
            {
                this.nameError.Visible = false;
                MessageBox.Show(this, "Formula cannot be empty!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.nameError.Visible = false;
                this.mInterDomainLocationFormula.name = this.formulaName.Text;
                // Saves the current instance into the domain formula list. A fresh instance
                // replaces it, so later edits cannot change the saved one.
                this.allDomainFormulas.Add(this.mInterDomainLocationFormula);
                this.mInterDomainLocationFormula = new LocationFormula(1);
                this.domList.Items.Clear();
                this.subDomainList.Items.Clear();
                this.subHost.Items.Clear();
                this.formulaName.Text = "";
                this.formulaText.Text = "";
                // Counters restart so the next formula's elements are again named from Domain1,
                // Host1, User1 and Object1.
                this.locationUserNumber = this.locationObjectNumber = this.locationHostNumber = this.locationDomainNumber = 0;
            }
        }

        private void clearFormula_Click(object sender, EventArgs e)
        {
            // Asks for confirmation first. A Yes drops the working formula and its counters
            // without saving it.
            if (MessageBox.Show("Do you want to continue?", "Continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.nameError.Visible = false;
                this.mInterDomainLocationFormula = new LocationFormula(1);
                this.domList.Items.Clear();
                this.subDomainList.Items.Clear();
                this.subHost.Items.Clear();
                this.formulaName.Text = "";
                this.locationUserNumber = this.locationObjectNumber = this.locationHostNumber = this.locationDomainNumber = 0;
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            this.tabControl2.SelectedTab = this.tabPage9;
        }

        private void button9_Click(object sender, EventArgs e)
        {
            this.tabControl3.SelectedTab = this.tabPage12;
        }

        private void interDomainTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entering the location-assignment tab asks the spec to rebuild its policy details
            // table.
            if (this.interDomainTab.SelectedTab == this.interDomainLocationAssignment)
            {
                this.intDomainSpec.setPolicyDetailsTable();
            }
        }

        /// <summary>
        /// Like addToFormula_Click, but the finished formula goes into the visible inter-domain
        /// formula list and allInterDomainFormulas. allInterDomainFormulas is what
        /// locationAssignment_Click passes to its dialog. The world selection is also cleared.
        /// </summary>
        private void addtoFormulaList_Click(object sender, EventArgs e)
        {
            if (this.formulaName.TextLength == 0)
            {
                this.nameError.Visible = true;
            }
            else if (this.mInterDomainLocationFormula.domains.Count == 0)
            {
                this.nameError.Visible = false;
                MessageBox.Show(this, "Formula cannot be empty!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.nameError.Visible = false;
                this.mInterDomainLocationFormula.name = this.formulaName.Text;
                this.interDomainLocationFormulaList.Items.Add(this.mInterDomainLocationFormula);
                this.allInterDomainFormulas.Add(this.mInterDomainLocationFormula);
                // Set after adding so the list shows each formula through its getName member.
                this.interDomainLocationFormulaList.DisplayMember = "getName";
                this.mInterDomainLocationFormula = new LocationFormula(1);
                this.worldList.SelectedIndex = -1;
                this.domList.Items.Clear();
                this.subDomainList.Items.Clear();
                this.subHost.Items.Clear();
                this.formulaName.Text = "";
                this.locationUserNumber = this.locationObjectNumber = this.locationHostNumber = this.locationDomainNumber = 0;
            }
        }

        private void clearFormula_Click_1(object sender, EventArgs e)
        {
            // Same reset as clearFormula_Click, with a different confirmation prompt.
            if (MessageBox.Show("Do you want to clear?", "Continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.nameError.Visible = false;
                this.mInterDomainLocationFormula = new LocationFormula(1);
                this.domList.Items.Clear();
                this.subDomainList.Items.Clear();
                this.subHost.Items.Clear();
                this.formulaName.Text = "";
                this.locationUserNumber = this.locationObjectNumber = this.locationHostNumber = this.locationDomainNumber = 0;
            }
        }

        /// <summary>
        /// Writes three files by relative name, so they land in the process's current directory.
        /// FileMode.Create replaces any earlier contents. Each block is a header, one line or
        /// alternative per matching tree node, then "." for the Inductive lists or "nil." to end a
        /// "::" list.
        /// </summary>
        private void saveConfiguration_Click(object sender, EventArgs e) {

            FileStream fs = new FileStream("DomainSpecification.v", FileMode.Create, FileAccess.Write);
            StreamWriter m_StreamWriter = new StreamWriter(fs);

            // Object_Tree blocks come first, in this order: types (4), names (3), name-to-type
            // pairs (5), type-to-type pairs (9).
            writeTreeToFile(Object_Tree, m_StreamWriter, 4);
            writeTreeToFile(Object_Tree, m_StreamWriter, 3);
            writeTreeToFile(Object_Tree, m_StreamWriter, 5);
            writeTreeToFile(Object_Tree, m_StreamWriter, 9);

            // Users come from ActiveDirectory, then roles and the role relation from Role_Tree,
            // then user-role pairs and user-domain pairs from ActiveDirectory.
            writeTreeToFile(ActiveDirectory, m_StreamWriter, 2);
            writeTreeToFile(Role_Tree, m_StreamWriter, 7);
            writeTreeToFile(Role_Tree, m_StreamWriter, 8);
            writeTreeToFile(ActiveDirectory, m_StreamWriter, 6);
            writeTreeToFile(ActiveDirectory, m_StreamWriter, USER_DOMAIN_MATCH);

            ManagementPolicyProducer.system_defined_actions sysAct = new system_defined_actions();
            // Each predefined action is written as an alternative "|name ", and ".\n" closes the
            // list.
            for (int j = 0; j < sysAct.actions.Count; j++)
            {
                m_StreamWriter.Write("|" + sysAct.actions[j] + " ");
            }

            m_StreamWriter.Write(".\n");
            m_StreamWriter.Close();

            fs = new FileStream("InterDomainSpecification.v", FileMode.Create, FileAccess.Write);
            m_StreamWriter = new StreamWriter(fs);
            // Every foreignDomains item, including the local list at index 0, becomes an
            // alternative, followed by a fixed Interdomain entry.
            m_StreamWriter.Write("Inductive Domains: Set := \n");
            for (int j = 0; j < this.foreignDomains.Items.Count; j++)
            {
                m_StreamWriter.Write("|" + ((SystemDefinitionFile)this.foreignDomains.Items[j]).name + " ");
            }
            m_StreamWriter.Write("| Interdomain.\n");

            // Code 8 writes the inter-domain role hierarchy as child-parent pairs.
            writeTreeToFile(this.interDomainRoleHierarchy, m_StreamWriter, 8);

            m_StreamWriter.Write("Definition Interdomain_Role_Map :set (Role*Role) := \n");
            // Each matched role is paired with the name of its group. Example: a group named "R1"
            // holding role "R2" writes "(R2,R1)::".
            for (int k = 0; k < this.intDomainSpec.MatchedRoleList.Count; k++)
            {
                MatchedRoles roleList = this.intDomainSpec.MatchedRoleList[k];
                for (int m = 0; m < roleList.Roles.Count; m++)
                {
                    m_StreamWriter.Write("(" + roleList.Roles[m].RoleName + "," + roleList.name + ")::\n");
                }
            }
            m_StreamWriter.Write("nil.\n");
            m_StreamWriter.Close();

            fs = new FileStream("Policy.v", FileMode.Create, FileAccess.Write);
            m_StreamWriter = new StreamWriter(fs);

            m_StreamWriter.Write("Definition AUTH : Authorisation_Policy := \n");
            // Domain policies are written with the authorisation wrapper. Inter-domain policies
            // below use a bare (object,user ...) pair. Both lists end in one shared "nil.".
            for (int j = 0; j < this.DomainPolicies.Count; j++)
            {
                Policy p = this.DomainPolicies[j];
                m_StreamWriter.Write("(authorisation " + p.mobject + " " + p.user);
                m_StreamWriter.Write(" (Signed_Action plus " + p.action + "))::\n");
            }

            for (int j = 0; j < this.intDomainSpec.InterDomainPolicies.Count; j++)
            {
                Policy p = this.intDomainSpec.InterDomainPolicies[j];
                m_StreamWriter.Write("(" + p.mobject + "," + p.user);
                m_StreamWriter.Write(" (Signed_Action plus " + p.action + "))::\n");
            }
          
            m_StreamWriter.Write("nil.\n");
            m_StreamWriter.Close();
            fs.Close();
        }

		/// <summary>
		/// This method write a given treeview onto a file.
		/// </summary>
		public void writeTreeToFile(TreeView tree, StreamWriter sw, int type)
        {
			
            // The type code selects the header, the start node and the terminator. Codes 2, 6 and
            // USER_DOMAIN_MATCH start three levels down ActiveDirectory, at
            // Nodes[0].Nodes[0].Nodes[0]. The rest start at the first root. Inductive blocks close
            // with "." and set definitions with "nil.". An unknown code writes nothing.
            if (type == 4)
            {
                sw.Write("Inductive Object_Type : Set :=\n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write(".\n");
            }
            else if (type == 3)
            {
                sw.Write("Inductive Object_Name : Set :=\n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write(".\n");
            }
            else if (type == 5)
            {
                sw.Write("Definition Object_Name_Object_Type : set (Object_Name*Object_Type) :=\n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write("nil.\n");
            }
            else if (type == 9)
            {
                sw.Write("Definition Object_Type_Object_Type : set (Object_Type*Object_Type) :=\n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write("nil.\n");
            }
            else if (type == 2)
            {
                sw.Write("Inductive User_Name : Set :=\n");
                visitChildNodes(tree.Nodes[0].Nodes[0].Nodes[0], sw, type);
                sw.Write(".\n");
            }
            else if (type == 7)
            {
                sw.Write("Inductive Role : Set := \n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write(".\n");
            }
            else if (type == 8)
            {
                sw.Write("Definition Roles_Relation : set (Role* Role) := \n");
                visitChildNodes(tree.Nodes[0], sw, type);
                sw.Write("nil.\n");
            }
            else if (type == 6)
            {
                sw.Write("Definition User_Name_Role:set (User_Name * Role) := \n");
                visitChildNodes(tree.Nodes[0].Nodes[0].Nodes[0], sw, type);
                sw.Write("nil.\n");
            }
            else if (type == USER_DOMAIN_MATCH)
            {
                sw.Write("Definition Enrolled_Domain_User_Relation : set (User_Name * Domains) := \n");
                visitChildNodes(tree.Nodes[0].Nodes[0].Nodes[0], sw, type);
                sw.Write("nil.\n");
            }
		}
        /// <summary>
        /// Pre-order recursion. Each node is checked against the filter for the code, and its
        /// children are visited whether or not it wrote anything. Codes 4 and 3 split the tree into
        /// tagged and untagged nodes. Codes 2, 6 and USER_DOMAIN_MATCH only write leaves. Code 7
        /// writes every node.
        /// </summary>
        public void visitChildNodes(TreeNode node, StreamWriter sw, int type)
        {
            if ((type == 4) && (node.Tag != null))
            {
                sw.Write("|" + node.Tag);
            }
            else if ((type == 3) && (node.Tag == null))
            {
                sw.Write("|" + node.Text);
            }
            else if ((type == 5) && (node.Tag == null))
            {
                // An untagged node is paired with its parent's Tag, e.g. an untagged node "n1"
                // under a node tagged "t1" writes "(n1,t1)::".
                sw.Write("(" + node.Text + "," + node.Parent.Tag + ")::\n");
            }
            else if ((type == 9) && (node.Tag != null) && (node.Parent != null))
            {
                sw.Write("(" + node.Tag + "," + node.Parent.Tag + ")::\n");
            }
            else if ((type == 2) && (node.Nodes.Count == 0))
            {
                sw.Write("|" + node.Text);
            }
            else if (type == 7)
            {
                sw.Write("|" + node.Text);
            }
            else if ((type == 8) && (node.Parent != null))
            {
                sw.Write("(" + node.Text + "," + node.Parent.Text + ")::\n");
            }
            else if ((type == 6) && (node.Nodes.Count == 0) && (node.Name.Length>0))
            {
                sw.Write("(" + node.Text + "," + node.Name + ")::\n");
            }
            else if ((type == USER_DOMAIN_MATCH) && (node.Nodes.Count == 0))
            {
                // A leaf is paired with its grandparent's text. Example: leaf "u1" under "g1"
                // under "d1" writes "(u1,d1)::".
                sw.Write("(" + node.Text + "," + node.Parent.Parent.Text + ")::\n");
            }

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                visitChildNodes(node.Nodes[i], sw, type);
            }
        }

        private void helpDocumentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any exception while starting the process, such as a missing file or no program to
            // open it, shows the error box and nothing else.
            try
            {
                String startPath = Application.StartupPath;
                ProcessStartInfo info = new ProcessStartInfo();
                // Help.doc is a relative name, and the working directory is set to the
                // application's startup folder.
                info.WorkingDirectory = startPath;
                info.FileName = "Help.doc";
                Process.Start(info);
            }
            catch (Exception)
            {
                MessageBox.Show("The Help Document cannot be found!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private void requestPermissionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The request dialog is given this form and shown modally.
            ManagementPolicyProducer.Add_New_Element.Request req = new ManagementPolicyProducer.Add_New_Element.Request(this);
            req.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose. Base disposal runs in
            // both cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
