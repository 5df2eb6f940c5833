/*
 * Holds the policy editor form's data and fills its picker lists from tree views. The constructor
 * loads three trees from XML files, then sets the interdomain defaults. TraverseTreeView acts only
 * for the type value 9. For the directory tree it takes domains and their hosts; for any other
 * tree it walks every node recursively. The enums name condition, location and policy object
 * kinds.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ManagementPolicyProducer
{
    public partial class Main : Form
    {
        /// <summary>
        /// TraverseTreeView acts only on this value; with any other type, such as 10, it returns at
        /// once.
        /// </summary>
        static int INTERDOMAINSERVICE = 9;
        /// <summary>
        /// Both are private static and not readonly, so any code in Main can change them at run
        /// time; only INTERDOMAINSERVICE is read.
        /// </summary>
        static int DOMAINSERVICE = 10;
        const int USER_DOMAIN_MATCH = 11;

        internal InterDomainSpecification intDomainSpec;
        internal LocationFormula mInterDomainLocationFormula;
        internal int locationDomainNumber, locationHostNumber, locationUserNumber, locationObjectNumber;
        internal List<Policy> DomainPolicies;
        internal SystemDefinitionFile domainRoleMatchList;
        internal List<LocationFormula> allDomainFormulas;
        internal List<LocationFormula> allInterDomainFormulas;
        internal List<service> InterDomainServices;
        /// <summary>
        /// This is the only list given a value here; the other reference fields stay null until
        /// something assigns them.
        /// </summary>
        internal List<service> AllServicesList = new List<service>();
        internal List<string> allInterDomainRoles;
        internal PolicyObjectType pObjectType;

        public Main()
        {
            InitializeComponent();
            // The domain's own trees are read before the interdomain defaults, which use them.
            this.intDomainSpec = new InterDomainSpecification(this);
            this.intDomainSpec.readTreeViewFromXml(this.ActiveDirectory, "ActiveDirectory.xml");
            this.intDomainSpec.readTreeViewFromXml(this.Object_Tree, "Objects.xml");
            this.intDomainSpec.readTreeViewFromXml(this.Role_Tree, "Roles.xml");
            this.setInterDomainDefault();
            this.setInterDomainLocationDefault();
        }

        /// <summary>
        /// Fills the service and permission pickers from a tree: domains and their hosts from the
        /// directory, object types (Tag) and objects from the object tree, and every interdomain role.
        /// </summary>
        public void TraverseTreeView(TreeView tree, int type)
        {
            if (type != INTERDOMAINSERVICE)
            {
                return;
            }
            if (tree == this.ActiveDirectory)
            {
                // The directory tree is read as one root whose children are domains.
                foreach (TreeNode domainNode in tree.Nodes[0].Nodes)
                {
                    Domain domain = new Domain(1);
                    // The node text is used as both the display name and the system value.
                    domain.name = domain.systemValue = domainNode.Text;
                    this.pDomains2.Items.Add(domain);
                    // Hosts come from each domain's second child; a domain node with fewer than
                    // two children makes this index throw ArgumentOutOfRangeException.
                    foreach (TreeNode hostNode in domainNode.Nodes[1].Nodes)
                    {
                        Host host = new Host(1);
                        host.name = host.systemValue = hostNode.Text;
                        // Each host records its domain by name, which links the two pickers.
                        host.relatedDomain = domain.name;
                        this.pHosts2.Items.Add(host);
                    }
                }
            }
            else
            {
                this.traverseNodes(tree, tree.Nodes);
            }
        }

        private void traverseNodes(TreeView tree, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // The role-hierarchy test comes before the Tag test, so every node of that tree,
                // tagged or not, goes into the role list.
                if (tree == this.interDomainRoleHierarchy)
                {
                    this.allInterDomainRoles.Add(node.Text);
                }
                else if (node.Tag != null)
                {
                    ObjectType objectType = new ObjectType();
                    objectType.name = node.Text;
                    // Tag is cast to string, so a tag of any other type throws
                    // InvalidCastException.
                    objectType.systemValue = (string)node.Tag;
                    this.pObjectTypes2.Items.Add(objectType);
                }
                else
                {
                    Object mObject = new Object();
                    mObject.name = mObject.systemValue = node.Text;
                    this.pObjects2.Items.Add(mObject);
                }
                // The walk is depth-first with the parent added before its children. For example,
                // a tagged node "A" with an untagged child "F" adds "A" to the object types and
                // "F" to the objects.
                this.traverseNodes(tree, node.Nodes);
            }
        }
    }   
    #region model of the artefacts from the AzMan
    public enum ConditionType
    {
        EnrolledDomainUser,
        EnrolledDomainHost,
        ActiveDomainUser,
        RoleAllowed,
        ActionAllowed,
    }

    public enum LocationType
    {
        DOMAIN,
        HOST,
        OBJECT,
        USER,
        WORLD
    }
    public enum PolicyObjectType
    {
        DOMAIN,
        HOST,
        OBJECT,
        OBJECTTYPE,
    }
    #endregion
    /// <summary>
    /// Both fields are private and the struct has no members, so no code outside it can read or set
    /// them.
    /// </summary>
    public struct locationSt
    {
        string name;
        int type;
    }
}
