/*
 * Base class for the UI tests. Each test builds its own UserCreator with start() and, if it needs
 * a storage system, a Controller on a free loopback port with startStorageSystem(). It then works
 * the window through the helpers, which reach the form's private controls by field name through
 * reflection. Dialogs are handled by a WinForms timer, not the test thread: a modal dialog blocks
 * the test inside the call that opened it, but its message loop still raises Tick, so answerDialog
 * can close it and let that call return. Parallel runs are disabled for the assembly because open
 * forms, the current directory and ImportPrivs.XML_FILE are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using StorageSystem;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ONTAPUserCreator.Tests
{
    // Drives UserCreator as a user does: a field is typed and then left (which validates it), an item picked,
    // a button clicked. Each dialog that opens is answered with the next button queued by answer(), and its text kept.
    public abstract class FormTest : IDisposable
    {
        protected const string PASSWORD = "netapp123!";
        protected UserCreator form;
        protected Controller storageSystem;
        protected int port;
        protected readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// A new, randomly named folder under the temp path for each test instance, used for files
        /// a test writes or chooses.
        /// </summary>
        protected readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Pairs of a button text and an optional file-name function, taken first in, first out,
        /// one for each dialog that answerDialog finds.
        /// </summary>
        private readonly Queue<KeyValuePair<string, Func<string, string>>> answers = new Queue<KeyValuePair<string, Func<string, string>>>();
        /// <summary>
        /// Dialogs already handled, so a dialog that is still visible on a later tick, for example
        /// while it closes, is not recorded or answered a second time.
        /// </summary>
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 100 };

        /// <summary>
        /// The timer starts before any form exists, so a dialog opened during start() is answered
        /// too; its answer must be queued before start() is called.
        /// </summary>
        protected FormTest()
        {
            timer.Tick += answerDialog;
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
            if (storageSystem != null)
            {
                storageSystem.Stop();
            }
        }

        protected void start()
        {
            form = new UserCreator();
            form.Show();
        }

        /// <summary>
        /// Binding port 0 on loopback makes the system pick a free port. That listener is stopped
        /// at once so the Controller can bind the same port. The user name, admin for clustered and
        /// root for 7-Mode, is the account that Controller seeds for that mode.
        /// </summary>
        protected void startStorageSystem(bool clustered, string version)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            storageSystem = new Controller(clustered, clustered ? "admin" : "root", PASSWORD, version);
            storageSystem.Start(port);
        }

        /// <summary>
        /// SSL is cleared because the Controller only speaks plain HTTP, and each field goes
        /// through type() so that its Validating handlers run before the click.
        /// </summary>
        protected void login(string user, string password)
        {
            get<CheckBox>("useSSLCheckBox").Checked = false;
            type("storageHostnameTextBox", "127.0.0.1");
            type("portTextBox", port.ToString());
            type("storageUsernameTextBox", user);
            type("storagePasswordTextBox", password);
            click("loginButton");
        }

        // The product, its version and roles, then the new login's fields, in the order of the window.
        protected void fill(string product, string version, string[] roles, string role, string user, string password)
        {
            pick("productComboBox", product);
            pick("prodVersionComboBox", version);
            foreach (string label in roles)
            {
                check(label, true);
            }
            type("roleNameComboBox", role);
            type("usernameComboBox", user);
            type("passwordToCreateTextBox", password);
        }

        /// <summary>
        /// GetField returns null for a name UserCreator lacks, which makes GetValue throw; a field
        /// of another type makes the cast throw.
        /// </summary>
        protected T get<T>(string name)
        {
            return (T)typeof(UserCreator).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        protected string status
        {
            get { return get<ToolStripStatusLabel>("toolStripStatusLabel").Text; }
        }

        /// <summary>
        /// ErrorProvider gives an empty string for a control with no error set, which is what the
        /// tests compare against for a field that passes.
        /// </summary>
        protected string error(string name)
        {
            return get<ErrorProvider>("errorProvider1").GetError(get<Control>(name));
        }

        protected bool enabled(string name)
        {
            return get<Control>(name).Enabled;
        }

        protected List<string> items(string name)
        {
            return get<ComboBox>(name).Items.Cast<string>().ToList();
        }

        /// <summary>
        /// Invokes the protected Control.OnValidating through reflection, which raises the
        /// control's Validating handlers as if focus had left it, with no focus needed. The Cancel
        /// flag they set is ignored, and Validated is not raised.
        /// </summary>
        protected void type(string name, string text)
        {
            Control control = get<Control>(name);
            control.Text = text;
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new CancelEventArgs() });
        }

        protected void pick(string name, string item)
        {
            get<ComboBox>(name).SelectedItem = item;
        }

        protected void click(string name)
        {
            get<Button>(name).PerformClick();
        }

        // A role: a node of the role tree shown, or else a role checkbox.
        protected void check(string label, bool value)
        {
            // Visible is true only for a tree that is itself shown on the shown form, so whichever
            // role tree the product version displays is used. Single throws when no checkbox, or
            // more than one, has the label.
            TreeView tree = new[] { get<TreeView>("vscOntapRoleTreeView"), get<TreeView>("vscOntapRoleTreeView_v2") }.FirstOrDefault(t => t.Visible);
            if (tree != null)
            {
                node(tree, label).Checked = value;
            }
            else
            {
                get<GroupBox>("roleSelectionGroupBox").Controls.OfType<CheckBox>().Single(c => c.Text == label).Checked = value;
            }
        }

        /// <summary>
        /// Only the root, such as "All", and its direct children are searched, so a label on a
        /// deeper node is not found and makes Single throw.
        /// </summary>
        protected static TreeNode node(TreeView tree, string label)
        {
            TreeNode all = tree.Nodes[0];
            return label == all.Text ? all : all.Nodes.Cast<TreeNode>().Single(n => n.Text == label);
        }

        // Queues the button for the next dialog; fileName, for a file dialog, turns the file name it offers into the one chosen.
        protected void answer(string button, Func<string, string> fileName = null)
        {
            answers.Enqueue(new KeyValuePair<string, Func<string, string>>(button, fileName));
        }

        private void answerDialog(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is UserCreator) && f.Visible && !answered.Contains(f));
            if (dialog == null)
            {
                return;
            }
            answered.Add(dialog);
            // If the dialog's class has a private msgbox_text field, its value is kept after the
            // title; otherwise only the title is recorded, as "Title: ".
            FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            dialogs.Add(dialog.Text + ": " + (message == null ? "" : message.GetValue(dialog)));

            // A dialog that no answer was queued for is closed, so that a test never waits
            KeyValuePair<string, Func<string, string>> next = answers.Count > 0 ? answers.Dequeue() : new KeyValuePair<string, Func<string, string>>("Cancel", null);
            if (next.Value != null)
            {
                // The file-name box is taken to be the first control whose type is exactly
                // ComboBox and whose text is not empty; the name it offers is passed to the
                // function and replaced by the result.
                ComboBox fileName = dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text != "");
                fileName.Text = next.Value(fileName.Text);
            }
            List<Button> buttons = dialog.Controls.OfType<Button>().ToList();
            (buttons.FirstOrDefault(b => b.Text == next.Key) ?? buttons.First(b => new[] { "Cancel", "No", "OK" }.Contains(b.Text))).PerformClick();
        }
    }
}
