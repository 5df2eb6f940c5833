/*
 * Dialog that lets the user pick a stored location formula and bind each element of it to a real
 * value. The constructor gathers candidate values from the directory, role and object trees.
 * Choosing a formula rebuilds a two-column table of one label and one combo box per element, and
 * each box carries a setter in its Tag. OK runs every setter, which writes systemValue onto the
 * formula's own elements, then renders the bound formula as text in mappedFormula.
 */
namespace ManagementPolicyProducer.Add_New_Element
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Picks one stored location formula for a policy and maps each of its elements to a real
    /// domain, host, user or object.
    /// </summary>
    public partial class SelectLocationFormula : Form
    {
        public bool isFormulaComplete;
        public LocationFormula selectedFormula;
        public string mappedFormula;
        /// <summary>
        /// Candidate values for domain elements; it is the caller's paths list itself, not a copy.
        /// </summary>
        private List<string> domains;
        private List<string> hosts = new List<string>();
        private List<string> users = new List<string>();
        private List<string> objects = new List<string>();

        public SelectLocationFormula(List<LocationFormula> formulas, TreeView ActiveDirectory, TreeView Object_Tree, TreeView Role_Tree, List<string> paths, string mObject, string user, PolicyObjectType pot)
        {
            InitializeComponent();
            this.Text = "Location Formula: " + user + " / " + mObject;
            this.formulaList.Items.AddRange(formulas.ToArray());
            this.domains = paths;
            // Each domain of the directory holds its users first, then its hosts.
            foreach (TreeNode domainNode in ActiveDirectory.Nodes[0].Nodes)
            {
                // Nodes[0] and Nodes[1] are read by index, so every domain node needs at least two
                // children.
                collectNodes(domainNode.Nodes[0].Nodes, this.users, false);
                collectNodes(domainNode.Nodes[1].Nodes, this.hosts, false);
            }
            collectNodes(Role_Tree.Nodes, this.users, false);
            // Object nodes with a Tag are left out; every role node is taken as a user value.
            collectNodes(Object_Tree.Nodes, this.objects, true);
        }

        /// <summary>
        /// Walks depth first, parent before children, so lists keep tree order; a tagged node is
        /// skipped but its children are still visited.
        /// </summary>
        private static void collectNodes(TreeNodeCollection nodes, List<string> list, bool untaggedOnly)
        {
            foreach (TreeNode node in nodes)
            {
                if (!untaggedOnly || node.Tag == null)
                {
                    list.Add(node.Text);
                }
                collectNodes(node.Nodes, list, untaggedOnly);
            }
        }

        private void formulaList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first drops the rows of any earlier formula; a null selection leaves the
            // table empty.
            this.elementTable.Controls.Clear();
            LocationFormula formula = (LocationFormula)this.formulaList.SelectedItem;
            if (formula == null)
            {
                return;
            }
            // Rows come in a fixed order: the domain, then each host followed by its objects and
            // its users, then the domain's direct users. The Office formula gives domain, host,
            // object, user.
            foreach (Domain domain in formula.domains)
            {
                // Domain elements are offered the caller's paths, not the directory's domain
                // nodes.
                addElement(domain.name, this.domains, value => domain.systemValue = value);
                foreach (Host host in domain.hosts)
                {
                    addElement(host.name, this.hosts, value => host.systemValue = value);
                    foreach (ManagementPolicyProducer.Object mObject in host.objects)
                    {
                        addElement(mObject.name, this.objects, value => mObject.systemValue = value);
                    }
                    foreach (User user in host.users)
                    {
                        addElement(user.name, this.users, value => user.systemValue = value);
                    }
                }
                foreach (User user in domain.users)
                {
                    addElement(user.name, this.users, value => user.systemValue = value);
                }
            }
        }

        /// <summary>
        /// One row: the element's name and a list of the real values it can take. The box's Tag
        /// sets the element's systemValue.
        /// </summary>
        private void addElement(string name, List<string> values, Action<string> map)
        {
            Label label = new Label();
            label.Text = name;
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(values.ToArray());
            // The setter is stored, not a value, so the formula is not touched until OK runs it.
            box.Tag = map;
            this.elementTable.Controls.Add(label);
            this.elementTable.Controls.Add(box);
        }

        private void ok_Click(object sender, EventArgs e)
        {
            List<ComboBox> boxes = new List<ComboBox>();
            foreach (Control control in this.elementTable.Controls)
            {
                if (control is ComboBox)
                {
                    boxes.Add((ComboBox)control);
                }
            }
            // With no formula there are no boxes, and any unmapped box also refuses; setters run
            // only after this check, so a refused OK changes nothing.
            if (this.formulaList.SelectedIndex == -1 || boxes.Exists(box => box.SelectedIndex == -1))
            {
                MessageBox.Show(this, "Choose a formula and map each of its elements!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            foreach (ComboBox box in boxes)
            {
                ((Action<string>)box.Tag)(box.Text);
            }
            this.selectedFormula = (LocationFormula)this.formulaList.SelectedItem;
            // mapFormula reads the systemValues the setters just wrote, so it must come after
            // them.
            this.mappedFormula = mapFormula(this.selectedFormula);
            this.isFormulaComplete = true;
            this.Close();
        }

        /// <summary>
        /// The formula in the editor's bracket notation, with each element's real value in place
        /// of its name.
        /// </summary>
        private static string mapFormula(LocationFormula formula)
        {
            // Each element becomes value[children ] with children joined by " | ", and a leaf
            // shows as value[ ]. Domain LocalDomain holding host pc1 with report and alice gives
            // World[LocalDomain[pc1[report[ ] | alice[ ] ] ] ].
            List<string> domainTexts = new List<string>();
            foreach (Domain domain in formula.domains)
            {
                List<string> inDomain = new List<string>();
                foreach (Host host in domain.hosts)
                {
                    List<string> inHost = host.objects.ConvertAll(o => o.systemValue + "[ ]");
                    inHost.AddRange(host.users.ConvertAll(u => u.systemValue + "[ ]"));
                    inDomain.Add(host.systemValue + "[" + string.Join(" | ", inHost) + " ]");
                }
                inDomain.AddRange(domain.users.ConvertAll(u => u.systemValue + "[ ]"));
                domainTexts.Add(domain.systemValue + "[" + string.Join(" | ", inDomain) + " ]");
            }
            return "World[" + string.Join(" | ", domainTexts) + " ]";
        }
    }
}
