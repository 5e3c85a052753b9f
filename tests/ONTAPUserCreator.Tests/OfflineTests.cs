/*
 * Tests that run on a fresh window from FormTest, read ontapPrivs.xml from the working directory
 * and never start a Controller. Here offlineCheckBox turns on the clustered choices, and
 * ontapVersionTextBox gives the ONTAP version that version-dependent commands are chosen for. A
 * dialog, such as the file choice at start or offline mode's save dialog, is handled by queuing a
 * button with answer() before the step that opens it. The last test calls
 * ImportPrivs.getOntapDependentNodes directly and checks which version-tagged XPath strings it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ONTAPUserCreator.Tests
{
    // The jobs that need no storage system: start, product and role choice, field rules, offline mode, cancel.
    public class OfflineTests : FormTest
    {
        [Fact]
        public void startListsTheProductsOfOntapPrivsXml()
        {
            start();

            // The labels are read from the file apart from the form, checked for their order, and
            // then compared with the combobox items, which must match them exactly and in the same
            // order.
            List<string> labels = XDocument.Load("ontapPrivs.xml").Root.Elements("product").Select(p => (string)p.Attribute("label")).ToList();
            Assert.Equal(new[] { "Virtual Storage Console", "Storage Replication Adapter" }, labels);
            Assert.Equal(labels, items("productComboBox"));
        }

        [Fact]
        public void startWithoutOntapPrivsXmlReadsTheFileChosen()
        {
            // The copy differs from ontapPrivs.xml only in one product label, so that label shows
            // whether the chosen file or the default was read.
            string chosen = Path.Combine(folder, "chosen.xml");
            File.WriteAllText(chosen, File.ReadAllText("ontapPrivs.xml").Replace("Storage Replication Adapter", "Chosen Product"));
            string current = Environment.CurrentDirectory;
            // The temp folder holds no ontapPrivs.xml, which is what makes start() open a file
            // dialog.
            Environment.CurrentDirectory = folder;
            try
            {
                // The answer is queued before start() because the dialog opens while the window is
                // built; the offered name is ignored and the copy's full path is returned instead.
                answer("Open", offered => chosen);
                start();

                Assert.Equal(new[] { "Virtual Storage Console", "Chosen Product" }, items("productComboBox"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
                // ImportPrivs.XML_FILE is static, so it is reset to the default name along with
                // the directory, letting later tests in the same process read ontapPrivs.xml
                // again.
                ImportPrivs.XML_FILE = "ontapPrivs.xml";
            }
        }

        [Fact]
        public void pickingAProductAndVersionShowsItsVersionsAndRoles()
        {
            start();
            pick("productComboBox", "Virtual Storage Console");
            Assert.Equal(new[] { "VSC 4.2" }, items("prodVersionComboBox")); // 7-Mode until told otherwise

            get<CheckBox>("offlineCheckBox").Checked = true; // clustered
            // The steps run in order: SRA 2.1 uses checkboxes, not a tree. Going back to VSC then
            // has to remove those checkboxes and list both VSC versions, and each version shows
            // its own role tree.
            pick("productComboBox", "Storage Replication Adapter");
            pick("prodVersionComboBox", "SRA 2.1");
            Assert.False(get<TreeView>("vscOntapRoleTreeView").Visible);
            Assert.Equal(new[] { "Discovery", "Failover" },
                get<GroupBox>("roleSelectionGroupBox").Controls.OfType<CheckBox>().Select(c => c.Text));

            pick("productComboBox", "Virtual Storage Console");
            Assert.Equal(new[] { "VSC 4.2", "VSC 5.0" }, items("prodVersionComboBox"));
            Assert.Empty(get<GroupBox>("roleSelectionGroupBox").Controls.OfType<CheckBox>());
            pick("prodVersionComboBox", "VSC 4.2");
            Assert.True(get<TreeView>("vscOntapRoleTreeView").Visible);
            Assert.False(get<TreeView>("vscOntapRoleTreeView_v2").Visible);
            pick("prodVersionComboBox", "VSC 5.0");
            Assert.False(get<TreeView>("vscOntapRoleTreeView").Visible);
            Assert.True(get<TreeView>("vscOntapRoleTreeView_v2").Visible);
        }

        [Fact]
        public void roleTreeChecksAndClearsTheRolesThatDependOnEachOther()
        {
            start();
            get<CheckBox>("offlineCheckBox").Checked = true;
            pick("productComboBox", "Virtual Storage Console");
            pick("prodVersionComboBox", "VSC 5.0");
            TreeView tree = get<TreeView>("vscOntapRoleTreeView_v2");
            // Only the direct children of the tree's root are read, so the root node "All" is
            // never among the checked roles.
            Func<string[]> checkedRoles = () => tree.Nodes[0].Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Text).ToArray();

            // Worked trace: PBM also checks Discovery, and clearing Discovery clears every role.
            // Create Storage brings in Create Clones and Discovery; clearing Create Clones clears
            // Create Storage but leaves Discovery and Backup-Recovery. "All" then checks all 7
            // roles under the root.
            check("PBM", true);
            Assert.Equal(new[] { "Discovery", "PBM" }, checkedRoles());
            check("Discovery", false);
            Assert.Empty(checkedRoles());
            check("Discovery", true);
            check("Backup-Recovery", true);
            check("Discovery", false); // its privileges go with it
            Assert.Empty(get<List<string>>("selectedOntapRoles"));

            check("Backup-Recovery", true);
            Assert.Equal(new[] { "Discovery", "Backup-Recovery" }, checkedRoles());
            check("Create Storage", true);
            Assert.Equal(new[] { "Discovery", "Create Clones", "Create Storage", "Backup-Recovery" }, checkedRoles());
            check("Create Clones", false);
            Assert.Equal(new[] { "Discovery", "Backup-Recovery" }, checkedRoles());

            check("All", true);
            Assert.Equal(7, checkedRoles().Length);
        }

        [Fact]
        public void fieldErrorsKeepBackSubmitUntilAllHold()
        {
            start();
            // This first block runs in 7-Mode, as offlineCheckBox is still clear; the same pair of
            // names is not flagged after the switch to clustered.
            type("roleNameComboBox", "vscuser");
            type("usernameComboBox", "vscuser"); // on 7-Mode the two names must differ
            Assert.Equal("Role name and user name cannot be the same", error("usernameComboBox"));

            get<CheckBox>("offlineCheckBox").Checked = true;
            type("ontapVersionTextBox", "8.2.1");
            pick("productComboBox", "Virtual Storage Console");
            pick("prodVersionComboBox", "VSC 4.2");
            check("Discovery", true);
            type("vserverComboBox", "vs1");

            type("roleNameComboBox", "vsadmin-vsc");
            Assert.Equal("vsadmin* roles cannot be modified", error("roleNameComboBox"));
            type("roleNameComboBox", "vscrole");
            Assert.Equal("", error("roleNameComboBox"));

            // The limits are traced by length: "vu" has 2 characters (min 3), "short" has 5 (min
            // 8), "password1" has 9, and "a-user-name-too-long" has 20 (max 16). Submit is enabled
            // only while every field is valid.
            type("usernameComboBox", "vu");
            Assert.Equal("Field must be between 3 and 16 chars", error("usernameComboBox"));
            type("usernameComboBox", "vscuser");
            type("passwordToCreateTextBox", "short");
            Assert.Equal("Field must be at least 8 chars", error("passwordToCreateTextBox"));
            Assert.False(enabled("submitButton"));

            type("passwordToCreateTextBox", "password1");
            Assert.True(enabled("submitButton"));
            Assert.True(enabled("previewButton"));
            type("usernameComboBox", "a-user-name-too-long");
            Assert.False(enabled("submitButton"));
        }

        [Fact]
        public void offlineModeWritesTheCommandsForTheVersionEntered()
        {
            start();
            get<CheckBox>("offlineCheckBox").Checked = true;
            type("ontapVersionTextBox", "8.2.1");
            type("vserverComboBox", "cluster1");
            // Clustered mode at 8.2.1, with the admin vserver box checked and vserver cluster1,
            // decides which commands the script gets.
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery" }, "vscrole", "vscuser", "password1");
            get<CheckBox>("offlineAdminVserverCheckBox").Checked = true;

            // The save dialog's offered file name is kept but moved into the temp folder. The test
            // then reads the file by the name it expects the form to offer for user vscuser.
            answer("Save", offered => Path.Combine(folder, offered));
            click("submitButton");

            string script = File.ReadAllText(Path.Combine(folder, "ONTAPUserCreatorCmdScript-vscuser.txt"));
            string role = "security login role create -vserver cluster1 -role vscrole -cmddirname ";
            string login = "security login create -vserver cluster1 -username vscuser -role vscrole -application ";
            // Both sides are sorted and blank lines are dropped, so only the set of 10 lines is
            // compared, not their order: 8 role lines and 2 login lines.
            Assert.Equal(new[]
                {
                    role + "\"DEFAULT\" -access none",
                    role + "\"version\" -access readonly",
                    role + "\"vserver\" -access readonly",
                    role + "\"volume\" -access readonly",
                    role + "\"lun\" -access readonly",
                    role + "\"storage aggregate\" -access readonly",
                    role + "\"network interface\" -access readonly",
                    role + "\"qos policy-group\" -access readonly", // 8.2+; "vserver fcp" (8.1-) stays out
                    login + "ontapi -authmethod password",
                    login + "console -authmethod password",
                }.OrderBy(l => l),
                script.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l));
        }

        [Fact]
        public void cancelClosesTheWindow()
        {
            start();
            click("cancelButton");
            // Closing a form shown with Show(), not as a dialog, disposes it, so IsDisposed shows
            // that the cancel button closed the window.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ontapDependentEntriesFollowTheirVersionRules()
        {
            string clustered = "/privs/product/vsc[@id='vsc42']/cluster-mode/admin-vserver/role[@label='Discovery']/read-only/ontap-dependent";
            // Each call returns XPath strings that end in the [@value] predicate of the entry
            // whose rule fits the version. '8.2+' fits 8.2.1, while 8.1 gets the '8.1-' entry
            // instead.
            Assert.Equal(new[] { clustered + "[@value='8.2+']/command" }, ImportPrivs.getOntapDependentNodes(clustered, "8.2.1", "/command"));
            Assert.Equal(new[] { clustered + "[@value='8.1-']/command" }, ImportPrivs.getOntapDependentNodes(clustered, "8.1", "/command"));

            string exact = "/privs/product/vsc[@id='vsc42']/cluster-mode/admin-vserver/role[@label='Backup-Recovery']/all-access/ontap-dependent";
            // The Backup-Recovery entry fits 8.2.1 but not 8.2.0, so the same call on this role
            // gives one path for one version and none for the other.
            Assert.Single(ImportPrivs.getOntapDependentNodes(exact, "8.2.1", "/command"));
            Assert.Empty(ImportPrivs.getOntapDependentNodes(exact, "8.2.0", "/command"));

            string sevenMode = "/privs/product/vsc[@id='vsc42']/seven-mode/roles/role[@label='Discovery']/ontap-dependent";
            // The 7-Mode entry '8.1' fits 8.1.2, so a version with further digits after the stated
            // one still counts; 8.0.5 fits nothing.
            Assert.Equal(new[] { sevenMode + "[@value='8.1']/api" }, ImportPrivs.getOntapDependentNodes(sevenMode, "8.1.2", "/api"));
            Assert.Empty(ImportPrivs.getOntapDependentNodes(sevenMode, "8.0.5", "/api"));
        }
    }
}
