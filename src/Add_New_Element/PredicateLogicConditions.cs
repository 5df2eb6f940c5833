/*
 * Dialog that lists a policy's existing conditions as text and builds one new PredicateCondition
 * from a chosen condition type and two chosen elements. The caller reads condition and
 * isConditionCompleted once the dialog closes.
 */
namespace ManagementPolicyProducer.Add_New_Element
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Shows a policy's conditions and makes one more: a condition type over two elements taken
    /// from the policy's user, its object and the paths.
    /// </summary>
    public partial class PredicateLogicConditions : Form
    {
        /// <summary>
        /// Stays null unless ok_Click passes its check; closing the dialog any other way leaves it
        /// null and isConditionCompleted false.
        /// </summary>
        public PredicateCondition condition;
        public bool isConditionCompleted;

        public PredicateLogicConditions(string mObject, string user, List<string> paths, Policy policy)
        {
            InitializeComponent();
            foreach (PredicateCondition existing in policy.conditions)
            {
                // Each row reads type(element1, element2), for example RoleAllowed(Auditor,
                // LocalDomain).
                this.conditionsList.Items.Add(existing.conditionType + "(" + existing.Element1 + ", " + existing.Element2 + ")");
            }
            // Every ConditionType value is offered, so the enum alone decides the choices.
            foreach (ConditionType type in Enum.GetValues(typeof(ConditionType)))
            {
                this.conditionType.Items.Add(type);
            }
            // Both element boxes get the same list: user at index 0, object at 1, then the paths
            // in order, so index 2 is the first path.
            List<string> elements = new List<string>();
            elements.Add(user);
            elements.Add(mObject);
            elements.AddRange(paths);
            this.element1.Items.AddRange(elements.ToArray());
            this.element2.Items.AddRange(elements.ToArray());
        }

        private void ok_Click(object sender, EventArgs e)
        {
            if (this.conditionType.SelectedIndex == -1 || this.element1.SelectedIndex == -1 || this.element2.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Choose a condition type and both elements!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            this.condition = new PredicateCondition();
            // SelectedItem holds the enum value itself, so the cast needs no parsing; the elements
            // are stored as their display text.
            this.condition.conditionType = (ConditionType)this.conditionType.SelectedItem;
            this.condition.Element1 = this.element1.Text;
            this.condition.Element2 = this.element2.Text;
            this.isConditionCompleted = true;
            this.Close();
        }
    }
}
