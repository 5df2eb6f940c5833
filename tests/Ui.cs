using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ManagementPolicyProducer.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: handlers are called as their controls would
    /// call them, and each modal dialog that opens is handed to the test, then closed.
    /// </summary>
    static class Ui
    {
        public static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs act and returns the captions of the dialogs it opened.</summary>
        public static List<string> Dialogs(Action act, Action<Form> onDialog = null)
        {
            List<string> captions = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.Visible && seen.Add(form))
                    {
                        // Posted, not run in the tick, so that a box the dialog opens is ticked too.
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            captions.Add(form.Text);
                            if (onDialog != null) onDialog(form);
                            if (!form.IsDisposed && form.Visible) form.Close();
                        });
                    }
                }
            };
            timer.Start();
            try { act(); } finally { timer.Dispose(); }
            return captions;
        }

        public static string[] Texts(ListControl list, System.Collections.IList items)
        {
            return items.Cast<object>().Select(list.GetItemText).ToArray();
        }

        public static void Select(ListBox list, string text)
        {
            list.SetSelected(list.FindStringExact(text), true);
        }

        /// <summary>Matches a role of the domain at that index to an interdomain role.</summary>
        public static void Match(Main main, int domain, string role, string interDomainRole)
        {
            main.foreignDomains.SelectedIndex = domain;
            Select(main.interDomainRoles, interDomainRole);
            Select(main.foreignDomainRoles, role);
            Click(main, "forward_Click");
        }

        /// <summary>A service "Files" holding the object report, on which Auditor may read.</summary>
        public static Main WithPolicy()
        {
            Main main = new Main();
            main.authType2.SelectedIndex = 3;
            Select(main.pObjects2, "report");
            Click(main, "addAuthObject2_Click");
            main.serviceName2.Text = "Files";
            Click(main, "addService2_Click");
            main.permissionServices2.SelectedIndex = 0;
            main.permissionObject2.SelectedIndex = 0;
            Box(main, "Auditor", "read").Checked = true;
            return main;
        }

        public static CheckBox Box(Main main, string role, string action)
        {
            return main.intDomainPermissionsTab.Controls.OfType<CheckBox>().Single(b => ((Policy)b.Tag).user == role && b.Text == action);
        }

        /// <summary>Presses the dialog's button whose text holds the word, as a message box's Yes.</summary>
        public static void Press(Form dialog, string word)
        {
            dialog.Controls.OfType<Button>().First(b => b.Text.Contains(word)).PerformClick();
        }
    }
}
