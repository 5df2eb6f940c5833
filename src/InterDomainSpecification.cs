/*
 * Holds the interdomain state that Main edits: foreign roles matched to interdomain roles, the
 * service under construction and the list of interdomain policies. Foreign domains are read from
 * XML role hierarchy files into SystemDefinitionFile items, and the same items go into two of
 * Main's lists. forwardRoles marks the roleMatch items and records them under their interdomain
 * role. The permissions panel builds one check box per role and action, ticking edits
 * InterDomainPolicies, and setPolicyDetailsTable lays those policies out with buttons wired to
 * Main's click handlers.
 */
namespace ManagementPolicyProducer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// The interdomain part of the policy: foreign domains and their role matching, the services,
    /// the interdomain policies and their table of location formulas and conditions.
    /// </summary>
    public class InterDomainSpecification
    {
        private Main main;
        /// <summary>
        /// Not created in this class; it must be assigned before addAuthObjectToService or
        /// addCurrentServiceToServiceList, both of which dereference it.
        /// </summary>
        public service mService;
        /// <summary>
        /// Entries are keyed by interdomain role name, and forwardRoles adds a new entry only when
        /// none has that name.
        /// </summary>
        public List<MatchedRoles> MatchedRoleList;
        public List<Policy> InterDomainPolicies;

        public InterDomainSpecification(Main _main)
        {
            main = _main;
            MatchedRoleList = new List<MatchedRoles>();
            InterDomainPolicies = new List<Policy>();
        }

        /// <summary>
        /// Each element of the file becomes a node: attribute text is its Text, name its Name and
        /// tag, where present, its Tag.
        /// </summary>
        public void readTreeViewFromXml(TreeView tree, string file)
        {
            // The load runs before the tree is cleared, so a missing or malformed file throws and
            // leaves the old nodes in place.
            XmlDocument document = new XmlDocument();
            document.Load(file);
            tree.Nodes.Clear();
            addXmlNode(tree.Nodes, document.DocumentElement);
            tree.ExpandAll();
        }

        private void addXmlNode(TreeNodeCollection nodes, XmlElement element)
        {
            // Nodes.Add(key, text): the name attribute becomes the node's key and the text
            // attribute its label; a missing attribute reads as an empty string.
            TreeNode node = nodes.Add(element.GetAttribute("name"), element.GetAttribute("text"));
            if (element.HasAttribute("tag"))
            {
                node.Tag = element.GetAttribute("tag");
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                // Only element children recurse; text and comment nodes are skipped.
                if (child is XmlElement)
                {
                    addXmlNode(node.Nodes, (XmlElement)child);
                }
            }
        }

        public void pushInterDomainRolesToList(TreeView tree, ListBox list)
        {
            pushRoles(tree.Nodes, list.Items);
        }

        /// <summary>
        /// Depth first, parent before children, one entry per node at any depth; the IList
        /// parameter lets the same walk fill a ListBox's items or a List&lt;string&gt;.
        /// </summary>
        private void pushRoles(TreeNodeCollection nodes, System.Collections.IList list)
        {
            foreach (TreeNode node in nodes)
            {
                list.Add(node.Text);
                pushRoles(node.Nodes, list);
            }
        }

        /// <summary>
        /// A foreign domain is a role hierarchy file; the domain is named after the file and its
        /// roles are kept as roleMatch items.
        /// </summary>
        public void selectFile(string path)
        {
            if (!File.Exists(path))
            {
                MessageBox.Show(main, "The file cannot be found!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The domain is named after the file without its extension, so Sales.xml gives Sales.
            SystemDefinitionFile file = new SystemDefinitionFile(Path.GetFileNameWithoutExtension(path), path);
            TreeView tree = new TreeView();
            readTreeViewFromXml(tree, path);
            List<string> names = new List<string>();
            // Every node of the hierarchy becomes a role that starts unmatched, with an empty
            // matched name.
            pushRoles(tree.Nodes, names);
            foreach (string name in names)
            {
                roleMatch role = new roleMatch();
                role.roleName = name;
                role.matchedRoleName = "";
                file.roles.Add(role);
            }
            // One SystemDefinitionFile object goes into both of Main's lists, so roles matched
            // through one are seen through the other.
            main.remoteDomainSelect.Items.Add(file);
            main.foreignDomains.Items.Add(file);
        }

        public void loadFile(TreeView tree, object item)
        {
            readTreeViewFromXml(tree, ((SystemDefinitionFile)item).full_path);
        }

        /// <summary>
        /// The file's roles were read when it was loaded and stay in it, so their matching lasts;
        /// only the unmatched ones are listed.
        /// </summary>
        public void readRolesToListBox(object item, ListBox list)
        {
            foreach (roleMatch role in ((SystemDefinitionFile)item).roles)
            {
                if (!role.ismatched)
                {
                    list.Items.Add(role);
                }
            }
        }

        public void forwardRoles(ListBox foreignDomainRoles, ListBox assignedRoles, string interDomainRole)
        {
            // Finds or creates the entry for this interdomain role, so forwarding to the same role
            // again extends the one entry.
            int index = MatchedRoleList.FindIndex(m => m.name.Equals(interDomainRole));
            if (index == -1)
            {
                MatchedRoleList.Add(new MatchedRoles(interDomainRole));
                index = MatchedRoleList.Count - 1;
            }
            // Each pass takes SelectedItems[0] and removes that item from the list box, which also
            // drops it from the selection, so the loop ends once every selected role is moved.
            while (foreignDomainRoles.SelectedItems.Count > 0)
            {
                roleMatch role = (roleMatch)foreignDomainRoles.SelectedItems[0];
                role.ismatched = true;
                role.matchedRoleName = interDomainRole;
                // The domain recorded is whatever foreignDomains has selected at this moment, so
                // the roles being moved must come from that domain.
                MatchedRoleList[index].Roles.Add(new SimpleRole(((SystemDefinitionFile)main.foreignDomains.SelectedItem).name, role.roleName));
                foreignDomainRoles.Items.Remove(role);
            }
            getMatchedRoles(interDomainRole);
        }

        public void getMatchedRoles(string role)
        {
            // The list is rebuilt from scratch, one "domain: role" row per match, for example
            // "Sales: Employee".
            main.assignedRoles.Items.Clear();
            foreach (MatchedRoles matched in MatchedRoleList.FindAll(m => m.name.Equals(role)))
            {
                foreach (SimpleRole simpleRole in matched.Roles)
                {
                    main.assignedRoles.Items.Add(simpleRole.Domain + ": " + simpleRole.RoleName);
                }
            }
        }

        public void addAuthObjectToService(ListBox pDomains, ListBox pHosts, ListBox pObjects, ListBox pObjectTypes, ListBox sDomains, ListBox sHosts, ListBox sObjects, ListBox sObjectTypes, ComboBox authType, Panel temp)
        {
            // authType's index picks the kind: 0 domain, 1 host, 2 object type, 3 object. With
            // nothing selected in the matching list nothing is added, and adding the same element
            // twice adds it twice.
            if (authType.SelectedIndex == 0 && pDomains.SelectedIndex != -1)
            {
                mService.domains.Add((Domain)pDomains.SelectedItem);
                sDomains.Items.Add(pDomains.SelectedItem);
            }
            else if (authType.SelectedIndex == 1 && pHosts.SelectedIndex != -1)
            {
                mService.hosts.Add((Host)pHosts.SelectedItem);
                sHosts.Items.Add(pHosts.SelectedItem);
            }
            else if (authType.SelectedIndex == 2 && pObjectTypes.SelectedIndex != -1)
            {
                mService.objectTypes.Add((ObjectType)pObjectTypes.SelectedItem);
                sObjectTypes.Items.Add(pObjectTypes.SelectedItem);
            }
            else if (authType.SelectedIndex == 3 && pObjects.SelectedIndex != -1)
            {
                // Inside this namespace, Object resolves to ManagementPolicyProducer.Object, not
                // System.Object.
                mService.objects.Add((Object)pObjects.SelectedItem);
                sObjects.Items.Add(pObjects.SelectedItem);
            }
        }

        /// <summary>
        /// Returns false once the service is stored, so that Main resets the editor; true, after a
        /// warning, when the service has no name or nothing in it.
        /// </summary>
        public bool addCurrentServiceToServiceList(string name, List<service> services, List<service> allServices, ListBox list)
        {
            // The element count sums all four kinds, so one element of any kind is enough.
            if (name.Length == 0 || mService.domains.Count + mService.hosts.Count + mService.objectTypes.Count + mService.objects.Count == 0)
            {
                MessageBox.Show(main, "A service needs a name and at least one element!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            mService.name = name;
            // The one service object is shared by both lists and the list box, not copied.
            services.Add(mService);
            allServices.Add(mService);
            list.Items.Add(mService);
            return false;
        }

        public void permissionServiceSelected(ListBox services, ListBox objects)
        {
            objects.Items.Clear();
            // Clearing the permissions tab drops the check boxes left from the previous service's
            // object.
            main.intDomainPermissionsTab.Controls.Clear();
            if (services.SelectedIndex == -1)
            {
                return;
            }
            service selected = (service)services.SelectedItem;
            // The items are of mixed kinds, so DisplayMember getName supplies their text.
            objects.DisplayMember = "getName";
            objects.Items.AddRange(selected.domains.ToArray());
            objects.Items.AddRange(selected.hosts.ToArray());
            objects.Items.AddRange(selected.objectTypes.ToArray());
            objects.Items.AddRange(selected.objects.ToArray());
        }

        /// <summary>
        /// One row of check boxes for each interdomain role, one box for each system action; a box
        /// is ticked where the policy exists, and ticking or unticking adds or removes it.
        /// </summary>
        public void permissionObjectSelected(ListBox objects, TreeView roleHierarchy, Panel permissions, List<string> roles, ListBox services)
        {
            permissions.Controls.Clear();
            if (objects.SelectedIndex == -1 || services.SelectedIndex == -1)
            {
                return;
            }
            object item = objects.SelectedItem;
            string name = objects.GetItemText(item);
            // The item's runtime type sets Main's shared pObjectType; any item that is not a
            // domain, host or object type counts as an object.
            if (item is Domain) main.pObjectType = PolicyObjectType.DOMAIN;
            else if (item is Host) main.pObjectType = PolicyObjectType.HOST;
            else if (item is ObjectType) main.pObjectType = PolicyObjectType.OBJECTTYPE;
            else main.pObjectType = PolicyObjectType.OBJECT;
            List<string> actions = new system_defined_actions().actions;
            for (int i = 0; i < roles.Count; i++)
            {
                Label roleLabel = new Label();
                roleLabel.Text = roles[i];
                roleLabel.SetBounds(0, i * 24 + 4, 100, 20);
                permissions.Controls.Add(roleLabel);
                for (int j = 0; j < actions.Count; j++)
                {
                    // Each box carries its own newly built Policy in Tag; Exists compares with ==,
                    // so the starting tick follows how Policy's equality treats two separately
                    // built policies.
                    Policy policy = new Policy(name, main.pObjectType, roles[i], actions[j], services.SelectedItem.ToString());
                    CheckBox box = new CheckBox();
                    box.Text = actions[j];
                    box.Tag = policy;
                    // A 100-pixel label column, then 70 pixels per action and 24 per role: role 1,
                    // action 2 sits at x 240, y 24.
                    box.SetBounds(100 + j * 70, i * 24, 70, 24);
                    box.Checked = InterDomainPolicies.Exists(p => p == policy);
                    // The handler is attached after Checked is set, so the starting tick neither
                    // adds nor removes a policy.
                    box.CheckedChanged += new EventHandler(permissionBox_CheckedChanged);
                    permissions.Controls.Add(box);
                }
            }
        }

        private void permissionBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            Policy policy = (Policy)box.Tag;
            // Removing before re-adding leaves at most one entry matching this box's policy,
            // whatever the sequence of ticks.
            InterDomainPolicies.RemoveAll(p => p == policy);
            if (box.Checked)
            {
                InterDomainPolicies.Add(policy);
            }
        }

        /// <summary>
        /// One row for each interdomain policy: object, role and action, then its location formula
        /// and condition buttons, which carry the policy's service in their Tag.
        /// </summary>
        public void setPolicyDetailsTable()
        {
            TableLayoutPanel table = main.table;
            table.SuspendLayout();
            table.Controls.Clear();
            // Five columns per row: object, user, action, then the formula and condition buttons.
            table.RowCount = InterDomainPolicies.Count;
            for (int i = 0; i < InterDomainPolicies.Count; i++)
            {
                Policy policy = InterDomainPolicies[i];
                string[] texts = new string[] { policy.mobject, policy.user, policy.action };
                for (int j = 0; j < texts.Length; j++)
                {
                    Label label = new Label();
                    label.Text = texts[j];
                    label.AutoSize = true;
                    table.Controls.Add(label, j, i);
                }
                // Labels reflect the policy when the table is built, so it must be rebuilt to
                // relabel them; mappedVersionOfFormula must not be null.
                addTableButton(policy.mappedVersionOfFormula.Length > 0 ? "View Formula" : "Add Location Formula", policy, main.locationAssignment_Click, 3, i);
                addTableButton(policy.conditions.Count > 0 ? "View/Add Condition" : "Add Condition", policy, main.conditionButton_Click, 4, i);
            }
            table.ResumeLayout();
        }

        private void addTableButton(string text, Policy policy, EventHandler click, int column, int row)
        {
            Button button = new Button();
            button.Text = text;
            // Only relatedService goes into the Tag; the policy object itself is not attached to
            // the button.
            button.Tag = policy.relatedService;
            button.AutoSize = true;
            button.Click += click;
            main.table.Controls.Add(button, column, row);
        }
    }
}
