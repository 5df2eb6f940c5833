/*
 * xUnit tests for the Main form's general behaviour, each on a fresh form. They check the sample
 * data shown at start, which tab set comes to front, the location formula editor and its named
 * list, the three Coq files written on save, the help document, and the next buttons that move
 * between pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ManagementPolicyProducer.Tests
{
    public class MainTests
    {
        /// <summary>
        /// Builds one formula element: the list and index choose the parent, and the radio button
        /// the element's kind.
        /// </summary>
        static void Insert(Main main, ListBox target, int index, RadioButton type)
        {
            target.SelectedIndex = index;
            type.Checked = true;
            Ui.Click(main, "insertIntoFormula_Click");
        }

        [Fact]
        public void StartFillsTheDomainTreesAndTheInterdomainRoles()
        {
            Main main = new Main();
            // The tree contents come from the sample data loaded when the form is built.
            Assert.Equal("LocalDomain", main.ActiveDirectory.Nodes[0].Nodes[0].Text);
            Assert.Equal("Document", main.Object_Tree.Nodes[0].Nodes[0].Tag);
            Assert.Equal("Director", main.Role_Tree.Nodes[0].Text);
            Assert.Equal(new[] { "Partner", "Auditor", "Consultant" }, Ui.Texts(main.interDomainRoles, main.interDomainRoles.Items));
            Assert.Equal(new[] { "LocalDomain" }, Ui.Texts(main.foreignDomains, main.foreignDomains.Items));
        }

        [Fact]
        public void PolicyControlTabBringsItsTabSetToFront()
        {
            Main main = new Main();
            main.Show();
            main.policyControlTab.SelectedIndex = 1;
            // Choosing a page of policyControlTab moves the matching tab set to z-order index 0
            // among the form's controls.
            Assert.Equal(0, main.Controls.GetChildIndex(main.interDomainTab));
            main.policyControlTab.SelectedIndex = 0;
            Assert.Equal(0, main.Controls.GetChildIndex(main.DomainTab));
            main.Close();
        }

        [Fact]
        public void FormulaEditorNestsElementsAndRefusesWrongParents()
        {
            Main main = new Main();
            // Domain1 goes under World; Host1 and User1 under Domain1; Object1 and User2 under
            // Host1. Numbers count each kind across the whole formula, hence User2 inside Host1,
            // and " | " separates siblings.
            Insert(main, main.worldList, 0, main.domainButton);
            Insert(main, main.domList, 0, main.hostButton);
            Insert(main, main.domList, 0, main.userButton);
            Insert(main, main.subDomainList, 0, main.objectButton);
            Insert(main, main.subDomainList, 0, main.userButton);
            Assert.Equal("World[Domain1[Host1[Object1[ ] | User2[ ] ] | User1[ ] ] ]", main.formulaText.Text);
            // A host directly under World is refused with a Warning.
            Assert.Equal(new[] { "Warning" }, Ui.Dialogs(() => Insert(main, main.worldList, 0, main.hostButton)));
            main.domList.SelectedIndex = 0;
            // Selecting Domain1 lists its children; adding an object under its second entry must
            // be refused.
            Assert.Equal(new[] { "Warning" }, Ui.Dialogs(() => Insert(main, main.subDomainList, 1, main.objectButton)));
        }

        [Fact]
        public void FormulaNeedsANameIsListedAndClears()
        {
            Main main = new Main();
            // Shown because a control's Visible reads false while its form is hidden, so the
            // nameError checks would mean nothing.
            main.Show();
            main.interDomainTab.SelectedIndex = 3;
            Insert(main, main.worldList, 0, main.domainButton);
            // With no name, nothing is added and the error label appears.
            Ui.Click(main, "addtoFormulaList_Click");
            Assert.True(main.nameError.Visible);
            main.formulaName.Text = "Site";
            Ui.Click(main, "addtoFormulaList_Click");
            Assert.False(main.nameError.Visible);
            Assert.Equal(new[] { "Site" }, Ui.Texts(main.interDomainLocationFormulaList, main.interDomainLocationFormulaList.Items));
            // The listed item and the stored formula are the same object, not copies.
            Assert.Same(main.interDomainLocationFormulaList.Items[0], main.allInterDomainFormulas.Single());
            Insert(main, main.worldList, 0, main.domainButton);
            main.formulaName.Text = "Other";
            // Clearing asks for confirmation; pressing Yes empties the formula's domains, the
            // domain list and the name.
            Assert.Equal(new[] { "Continue?" }, Ui.Dialogs(() => Ui.Click(main, "clearFormula_Click_1"), d => Ui.Press(d, "Yes")));
            Assert.Empty(main.mInterDomainLocationFormula.domains);
            Assert.Empty(main.domList.Items);
            Assert.Equal("", main.formulaName.Text);
            main.Close();
        }

        [Fact]
        public void SaveConfigurationWritesTheThreeCoqFiles()
        {
            Main main = Ui.WithPolicy();
            Ui.Match(main, 0, "Employee", "Auditor");
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string start = Environment.CurrentDirectory;
            // Saving writes into the current directory, so it points at a fresh temp folder and is
            // restored in finally even if the save throws.
            Environment.CurrentDirectory = dir;
            try { Ui.Click(main, "saveConfiguration_Click"); }
            finally { Environment.CurrentDirectory = start; }
            string domain = File.ReadAllText(Path.Combine(dir, "DomainSpecification.v"));
            // alice and bob are the sample users. The expected text uses bare \n line ends.
            Assert.Contains("Inductive User_Name : Set :=\n|alice|bob.", domain);
            Assert.Contains("(alice,Manager)::", domain);
            Assert.Contains("Definition Enrolled_Domain_User_Relation : set (User_Name * Domains) := \n(alice,LocalDomain)::", domain);
            Assert.Contains("(report,Document)::", domain);
            Assert.Contains("(Document,Object)::", domain);
            string interDomain = File.ReadAllText(Path.Combine(dir, "InterDomainSpecification.v"));
            Assert.Contains("|LocalDomain | Interdomain.\nDefinition Roles_Relation", interDomain);
            // The role match made above is written as a pair ending the list.
            Assert.Contains("(Employee,Auditor)::\nnil.", interDomain);
            // The policy from Ui.WithPolicy is written with its action wrapped as a signed action.
            Assert.Contains("(report,Auditor (Signed_Action plus read))::\nnil.", File.ReadAllText(Path.Combine(dir, "Policy.v")));
        }

        [Fact]
        public void HelpDocumentShipsAndAFailedOpenShowsAMessage()
        {
            // Help.doc must be copied next to the test binaries.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.doc")));
            // Mono here opens no document through the shell, so the message is what a user sees.
            Main main = new Main();
            Assert.Equal(new[] { "Error" }, Ui.Dialogs(() => Ui.Click(main, "helpDocumentToolStripMenuItem_Click")));
        }

        [Fact]
        public void NextButtonsMoveToRoleMatchingAndPermissions()
        {
            Main main = new Main();
            // button6 moves tabControl2 to tabPage9, and button9 moves tabControl3 to tabPage12.
            Ui.Click(main, "button6_Click");
            Assert.Same(main.tabPage9, main.tabControl2.SelectedTab);
            Ui.Click(main, "button9_Click");
            Assert.Same(main.tabPage12, main.tabControl3.SelectedTab);
        }
    }
}
