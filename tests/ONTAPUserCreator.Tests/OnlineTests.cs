/*
 * Drives the form end to end against a storage system that startStorageSystem serves on a loopback
 * port, and also calls the ZAPI helpers directly. Each test starts that system in clustered or
 * 7-Mode with a version reply, opens the form with start, and logs in. It then works the form
 * through the inherited helpers (pick, fill, type, check, answer, click). Results are read back
 * from the status text, combo items and dialogs, and from the system's recorded roles, logins,
 * useradmin entries and EMS logs. answer is always called before the click that raises the dialogs
 * it replies to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NetApp.Manage;
using Xunit;

namespace ONTAPUserCreator.Tests
{
    // The jobs that talk ZAPI, against the storage-system stand-in on a loopback port.
    public class OnlineTests : FormTest
    {
        /// <summary>
        /// Version reply of a clustered system; the login status shows it as release 8.2.1 with the
        /// clustered label.
        /// </summary>
        private const string CLUSTERED_VERSION = "NetApp Release 8.2.1 Cluster-Mode: Fri Mar 21 14:26:52 PDT 2014";
        /// <summary>
        /// Version reply of a 7-Mode system; the login status shows it as release 8.1.2 with no
        /// mode label.
        /// </summary>
        private const string SEVEN_MODE_VERSION = "NetApp Release 8.1.2 7-Mode: Tue Oct 30 19:56:51 PDT 2012";

        /// <summary>
        /// The system has to be running before login, or the status reports a refused connection
        /// instead, as the failure test shows.
        /// </summary>
        private void loginToClustered()
        {
            startStorageSystem(true, CLUSTERED_VERSION);
            start();
            login("admin", PASSWORD);
        }

        /// <summary>
        /// 7-Mode systems are logged into as root, clustered ones as admin.
        /// </summary>
        private void loginTo7Mode()
        {
            startStorageSystem(false, SEVEN_MODE_VERSION);
            start();
            login("root", PASSWORD);
        }

        /// <summary>
        /// Keeps the role entries whose vserver and role name both match and turns each into
        /// "directory:access", so one role becomes a sorted list of strings that compares directly
        /// with an expected array. The (string) casts give null for a missing element, so such
        /// entries simply don't match, while a missing command-directory-name or access-level
        /// element throws.
        /// </summary>
        private List<string> roleEntries(string vserver, string role)
        {
            return storageSystem.Roles.Where(e => (string)e.Element("vserver") == vserver && (string)e.Element("role-name") == role)
                .Select(e => e.Element("command-directory-name").Value + ":" + e.Element("access-level").Value).OrderBy(e => e).ToList();
        }

        /// <summary>
        /// Same shape as roleEntries for logins: each matching login becomes "application:role", so
        /// a user with console and ontapi logins on vscrole gives two strings.
        /// </summary>
        private List<string> logins(string vserver, string user)
        {
            return storageSystem.Logins.Where(e => (string)e.Element("vserver") == vserver && (string)e.Element("user-name") == user)
                .Select(e => e.Element("application").Value + ":" + e.Element("role-name").Value).OrderBy(e => e).ToList();
        }

        /// <summary>
        /// Reads the name of each child of the given list element in stored order, so callers that
        /// don't know that order sort both sides first.
        /// </summary>
        private static List<string> names(XElement element, string listName)
        {
            return element.Element(listName).Elements().Select(e => e.Element("name").Value).ToList();
        }

        /// <summary>
        /// Single throws when no item or more than one item has the name, so a missing or
        /// duplicated role, group or user fails the test here.
        /// </summary>
        private XElement named(List<XElement> items, string name)
        {
            return items.Single(e => (string)e.Element("name") == name);
        }

        [Fact]
        public void loginToClusteredListsTheVserversAdminFirst()
        {
            loginToClustered();

            // The status is built from the user, the host, the port and the parsed release with
            // its mode label.
            Assert.Equal("Connected admin @ 127.0.0.1 : " + port + " [Data ONTAP 8.2.1 Clustered Data ONTAP]", status);
            // The admin vserver comes first with an "(admin)" suffix, and the data vservers follow
            // it.
            Assert.Equal(new[] { "cluster1 (admin)", "vs1", "vs2" }, items("vserverComboBox"));
        }

        [Fact]
        public void loginFailuresShowTheirMessageInTheStatusBar()
        {
            startStorageSystem(true, CLUSTERED_VERSION);
            start();
            login("admin", "wrong-password");
            // A rejected password puts the server's message in the status and loads no vservers.
            Assert.StartsWith("Authorization Failed: ", status);
            Assert.Empty(items("vserverComboBox"));

            // Stopping the system turns the next login into a connection error, whose text
            // contains "refused".
            storageSystem.Stop();
            login("admin", PASSWORD);
            Assert.Contains("refused", status);
        }

        [Fact]
        public void aVersionStringWithoutNumbersGoesThroughTheGuesser()
        {
            // The release has no numbers here, yet the status below still shows release 8.2 with
            // the clustered label.
            startStorageSystem(true, "NetApp Release SierraNevada Cluster-Mode");
            start();
            login("admin", PASSWORD);

            Assert.Equal("Connected admin @ 127.0.0.1 : " + port + " [Data ONTAP 8.2 Clustered Data ONTAP]", status);
        }

        [Fact]
        public void loginTo7ModeListsTheGroupsRolesAndUsers()
        {
            loginTo7Mode();

            // In 7-Mode the status has no mode label, and the group, role and user lists are
            // filled at login.
            Assert.Equal("Connected root @ 127.0.0.1 : " + port + " [Data ONTAP 8.1.2]", status);
            Assert.Equal(new[] { "Administrators" }, items("groupNameComboBox"));
            Assert.Equal(new[] { "admin" }, items("roleNameComboBox"));
            Assert.Equal(new[] { "root" }, items("usernameComboBox"));
        }

        [Fact]
        public void loginToADirectVfilerIsRefused()
        {
            startStorageSystem(false, SEVEN_MODE_VERSION);
            // Giving the first vfiler the name vfiler1 before the form starts makes login stop
            // with a refusal and fill no group list.
            storageSystem.Vfilers[0].SetElementValue("name", "vfiler1");
            start();
            login("root", PASSWORD);

            Assert.Equal("Direct vFilers are not supported", status);
            Assert.Empty(items("groupNameComboBox"));
        }

        [Fact]
        public void pickingAVserverListsItsRolesAndUsers()
        {
            loginToClustered();

            // Each pick reloads the role and user lists for the chosen vserver.
            pick("vserverComboBox", "cluster1 (admin)");
            Assert.Equal(new[] { "admin", "readonly" }, items("roleNameComboBox"));
            Assert.Equal(new[] { "admin" }, items("usernameComboBox"));

            pick("vserverComboBox", "vs1");
            Assert.Equal(new[] { "vsadmin", "vsadmin-readonly" }, items("roleNameComboBox"));
            Assert.Empty(items("usernameComboBox")); // vsadmin is locked
        }

        [Fact]
        public void anExistingUserBoundToAnotherRoleIsRefused()
        {
            loginToClustered();
            pick("vserverComboBox", "cluster1 (admin)");
            // The user admin already exists with role admin, so asking for vscrole puts an error
            // on the username and keeps submit disabled.
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery" }, "vscrole", "admin", "");

            Assert.Equal("User already assigned to role[admin]", error("usernameComboBox"));
            Assert.False(enabled("submitButton"));
            // Changing the privileges leaves the error in place; only the role name decides it.
            check("Create Clones", true);
            Assert.Equal("User already assigned to role[admin]", error("usernameComboBox"));
            Assert.False(enabled("submitButton"));

            // Typing the user's current role clears the error and enables submit.
            type("roleNameComboBox", "admin");
            Assert.Equal("", error("usernameComboBox"));
            Assert.True(enabled("submitButton"));
        }

        [Fact]
        public void previewListsThePrivilegesAndNoLeavesTheSystemUnchanged()
        {
            loginToClustered();
            pick("vserverComboBox", "cluster1 (admin)");
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery" }, "vscrole", "vscuser", "password1");
            // Counts are taken before the preview so the asserts below can show nothing was added.
            int roles = storageSystem.Roles.Count, logins = storageSystem.Logins.Count;

            // Answering No to the preview's question shows one dialog and applies nothing.
            answer("No");
            click("previewButton");

            Assert.StartsWith("(Preview) Allowed-privileges for user[vscuser]: The following privileges will be added", dialogs.Single());
            Assert.Contains("Read-Only: [lun,network interface,qos policy-group,storage aggregate,version,volume,vserver]", dialogs.Single());
            Assert.Equal(roles, storageSystem.Roles.Count);
            Assert.Equal(logins, storageSystem.Logins.Count);
        }

        [Fact]
        public void submitOnClusteredCreatesTheRoleAndLoginsThenAddsOnlyWhatIsNew()
        {
            loginToClustered();
            // Switching to vs1 and back to cluster1 ensures the cluster1 pick reloads its lists.
            pick("vserverComboBox", "vs1");
            pick("vserverComboBox", "cluster1 (admin)");
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery" }, "vscrole", "vscuser", "password1");
            answer("OK");
            click("submitButton");

            Assert.StartsWith("Username [vscuser] created: Success!", dialogs.Last());
            // Discovery on clustered gives a DEFAULT entry with no access plus read-only entries
            // for each command directory it needs.
            Assert.Equal(new[] { "DEFAULT:none", "lun:readonly", "network interface:readonly", "qos policy-group:readonly",
                "storage aggregate:readonly", "version:readonly", "volume:readonly", "vserver:readonly" }, roleEntries("cluster1", "vscrole"));
            // The user gets one login for console and one for ontapi, both bound to the new role.
            Assert.Equal(new[] { "console:vscrole", "ontapi:vscrole" }, logins("cluster1", "vscuser"));
            // A successful submit also writes an EMS log event that names the user.
            Assert.Contains("vscuser", (string)storageSystem.EmsLogs.Last().Element("event-description"));

            pick("vserverComboBox", "vs1");
            pick("vserverComboBox", "cluster1 (admin)"); // lists the new role and user
            // The user now exists, so the password is left empty; Create Clones is added to
            // Discovery.
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery", "Create Clones" }, "vscrole", "vscuser", "");
            // Yes applies the preview and OK closes the result, so dialogs[1] is the second dialog
            // shown.
            answer("Yes");
            answer("OK");
            click("previewButton");

            Assert.Contains("The following additional privilges will be added to the existing user", dialogs[1]);
            // Every Discovery directory already exists, so nothing is read-only; lun is raised
            // from readonly to all, and the two clone directories are new.
            Assert.Contains("Read-Only: []", dialogs[1]);
            Assert.Contains("All Access: [lun,volume clone,volume snapshot]", dialogs[1]);
            Assert.Equal(new[] { "DEFAULT:none", "lun:all", "network interface:readonly", "qos policy-group:readonly", "storage aggregate:readonly",
                "version:readonly", "volume clone:all", "volume snapshot:all", "volume:readonly", "vserver:readonly" }, roleEntries("cluster1", "vscrole"));
        }

        [Fact]
        public void submitOn7ModeCreatesTheRoleGroupAndUserThenModifiesThem()
        {
            loginTo7Mode();
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery" }, "vscrole", "vscuser", "password1");
            // In 7-Mode a group name is required before submit is enabled.
            Assert.False(enabled("submitButton")); // no group name yet
            type("groupNameComboBox", "vscgroup");
            Assert.True(enabled("submitButton"));
            answer("OK");
            click("submitButton");

            Assert.StartsWith("Username [vscuser] created: Success!", dialogs.Last());
            // Both sides are sorted because the order in which capabilities are stored isn't
            // asserted.
            Assert.Equal(new[] { "login-http-admin", "api-system-get-version", "api-system-get-info", "api-volume-list-info", "api-lun-list-info",
                "api-aggr-list-info", "api-vfiler-list-info" }.OrderBy(a => a), names(named(storageSystem.UseradminRoles, "vscrole"), "allowed-capabilities").OrderBy(a => a));
            Assert.Equal(new[] { "vscrole" }, names(named(storageSystem.UseradminGroups, "vscgroup"), "useradmin-roles"));
            Assert.Equal(new[] { "vscgroup" }, names(named(storageSystem.UseradminUsers, "vscuser"), "useradmin-groups"));
            Assert.Contains("vscuser", (string)storageSystem.EmsLogs.Last().Element("event-description"));

            // Closing the form and starting a new one makes the next login load the group, role
            // and user created above.
            form.Close();
            start();
            login("root", PASSWORD); // a new window lists the new group, role and user
            type("groupNameComboBox", "vscgroup");
            fill("Virtual Storage Console", "VSC 4.2", new[] { "Discovery", "Create Clones" }, "vscrole", "vscuser", "");
            answer("OK");
            click("submitButton");

            // The second submit adds only the new capabilities, under a new role vscrole.1; the
            // group then holds both roles and the user stays in the one group.
            Assert.Equal(new[] { "api-clone-start", "api-snapshot-create" }, names(named(storageSystem.UseradminRoles, "vscrole.1"), "allowed-capabilities"));
            Assert.Equal(new[] { "vscrole", "vscrole.1" }, names(named(storageSystem.UseradminGroups, "vscgroup"), "useradmin-roles"));
            Assert.Equal(new[] { "vscgroup" }, names(named(storageSystem.UseradminUsers, "vscuser"), "useradmin-groups"));
        }

        [Fact]
        public void submitOn7ModeForANameWithASlashAddsADomainUser()
        {
            loginTo7Mode();
            type("groupNameComboBox", "vscgroup");
            // A name with a slash is added as a domain user in the group, and no local useradmin
            // user is created.
            fill("Storage Replication Adapter", "SRA 2.1", new[] { "Failover" }, "srarole", "LAB/srauser", "password1");
            answer("OK");
            click("submitButton");

            Assert.Equal(new[] { "api-snapmirror-break", "api-snapmirror-resync" }, names(named(storageSystem.UseradminRoles, "srarole"), "allowed-capabilities"));
            Assert.Equal(new[] { "vscgroup" }, names(named(storageSystem.DomainUsers, "LAB/srauser"), "useradmin-groups"));
            Assert.DoesNotContain(storageSystem.UseradminUsers, u => (string)u.Element("name") == "LAB/srauser");
        }

        [Fact]
        public void generateCommandsWritesTheScriptAndCreatesNothing()
        {
            loginToClustered();
            pick("vserverComboBox", "vs1");
            fill("Storage Replication Adapter", "SRA 2.1", new[] { "Failover" }, "srarole", "srauser", "password1");
            // The checkbox is set directly, so submit writes a script instead of calling the
            // system.
            get<System.Windows.Forms.CheckBox>("generateScriptCheckBox").Checked = true;
            int roles = storageSystem.Roles.Count, logins = storageSystem.Logins.Count;

            // The save dialog's reply places the offered file name inside the test folder, where
            // the script is read back.
            answer("Save", offered => Path.Combine(folder, offered));
            click("submitButton");

            string role = "security login role create -vserver vs1 -role srarole -cmddirname ";
            // Blank lines are dropped, so only the command lines are compared.
            Assert.Equal(new[]
                {
                    role + "\"DEFAULT\" -access none",
                    role + "\"snapmirror\" -access all",
                    role + "\"volume mount\" -access all",
                    "security login create -vserver vs1 -username srauser -role srarole -application ontapi -authmethod password",
                },
                File.ReadAllLines(Path.Combine(folder, "ONTAPUserCreatorCmdScript-srauser.txt")).Where(l => l != ""));
            // Unchanged counts show that generating the script created no role or login.
            Assert.Equal(roles, storageSystem.Roles.Count);
            Assert.Equal(logins, storageSystem.Logins.Count);
        }

        [Fact]
        public void zapiFailuresCarryTheirErrnoAndReason()
        {
            startStorageSystem(true, CLUSTERED_VERSION);
            // The NaServer is built directly from ZapiUtils, without the form, to test failures
            // and duplicates at the call level.
            NaServer server = ZapiUtils.getNaServer("127.0.0.1", port, false, "admin", PASSWORD);

            // A 7-Mode API sent to a clustered system fails with errno 13005 and the server's
            // reason as the message.
            NaApiFailedException unknown = Assert.Throws<NaApiFailedException>(() => server.InvokeElem(new NaElement("useradmin-user-list")));
            Assert.Equal(13005, unknown.ErrorNo);
            Assert.Equal("Unable to find API: useradmin-user-list", unknown.Message);
            // The ZapiUtils list helper turns the failure into a plain Exception whose message is
            // "Command failed: " followed by the reason.
            Assert.Equal("Command failed: Unable to find API: useradmin-role-list",
                Assert.Throws<Exception>(() => ZapiUtils.getListOf7ModeRoleNames(server)).Message);

            // duplicates: a login is left as it was, a role entry raised to all
            Assert.True(ZapiUtils.createCModeLoginUser(server, "vscuser", "password1", "vscrole", "ontapi", "vs1"));
            // Creating an existing login returns false and keeps its role, so the login below
            // still shows vscrole rather than other.
            Assert.False(ZapiUtils.createCModeLoginUser(server, "vscuser", "password1", "other", "ontapi", "vs1"));
            Assert.True(ZapiUtils.createCModeLoginRole(server, "vscrole", "volume", "readonly", "vs1"));
            // Repeating a role entry still returns true, and repeating it with all raises its
            // access, leaving the single entry volume:all.
            Assert.True(ZapiUtils.createCModeLoginRole(server, "vscrole", "volume", "readonly", "vs1"));
            Assert.True(ZapiUtils.createCModeLoginRole(server, "vscrole", "volume", "all", "vs1"));
            Assert.Equal(new[] { "volume:all" }, roleEntries("vs1", "vscrole"));
            Assert.Equal(new[] { "ontapi:vscrole" }, logins("vs1", "vscuser"));
            // Modifying a directory the role doesn't have throws, with the server's reason after
            // "Command failed: ".
            Assert.Equal("Command failed: entry doesn't exist",
                Assert.Throws<Exception>(() => ZapiUtils.modifyCModeLoginRole(server, "vscrole", "lun", "all", "vs1")).Message);

            HashSet<string> none, readOnly, allAccess;
            // The out sets split the role's directories by access level, so the volume entry
            // raised to all is found in allAccess.
            Assert.False(ZapiUtils.checkIfCModeRoleExists(server, "nobody", "vs1", out none, out readOnly, out allAccess));
            Assert.True(ZapiUtils.checkIfCModeRoleExists(server, "vscrole", "vs1", out none, out readOnly, out allAccess));
            Assert.Equal(new[] { "volume" }, allAccess);

            string role;
            // When the user has a login for the application, its role name comes back through the
            // out parameter.
            Assert.False(ZapiUtils.checkIfCModeUserExists(server, "nobody", "vs1", "ontapi", out role));
            Assert.True(ZapiUtils.checkIfCModeUserExists(server, "vscuser", "vs1", "ontapi", out role));
            Assert.Equal("vscrole", role);
        }
    }
}
