/*
 * A Windows Forms dialog that connects to a storage controller through the ZapiUtils helpers. It
 * reads a privilege XML file through ImportPrivs and creates a login role and user that hold the
 * privileges the XML lists for a chosen product, product version and set of ONTAP roles. Logging
 * in fills the shared storageSystem connection and the lists of existing groups, roles and users,
 * and picking a product and version loads role labels from the XML into a tree view or into
 * generated checkboxes. On submit, the selection becomes XPath strings, the privilege names they
 * point to are read, and names the controller already grants are subtracted; then the clustered or
 * 7-mode branch creates roles and the user, writes a script, or only previews. State sits in
 * instance fields shared by event handlers, so the intended order is login, vserver (clustered
 * only), product, version, roles, then submit; offline mode skips login and forces clustered,
 * script-only behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NetApp.Manage;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;

namespace ONTAPUserCreator
{
    /// <summary>
    /// A single form that holds both the UI and the workflow; every handler reads and writes the
    /// instance fields below, so a value such as roleNameToCreate is only current after the handler
    /// that sets it has run.
    /// </summary>
    public class UserCreator : Form
    {
        //User Declared Constants
        private const int MAX_APIS_PER_REQUEST = 50;
        /// <summary>
        /// Batch size for EMS log messages; because of where the counter starts, the first message
        /// carries one more privilege than this and later ones carry exactly this many.
        /// </summary>
        private const int MAX_PRIVS_PER_EMS_LOG = 12;
        /// <summary>
        /// A new user's password must reach this length before the submit and preview buttons
        /// enable; a value of -1 passed as the maximum means no upper bound is applied.
        /// </summary>
        private const int MIN_PASSWORD_LENGTH = 8;
        /// <summary>
        /// Username length bounds checked by ValidateTextbox and shouldSubmitButtonsBeEnabled; with
        /// bounds 3 to 16, "ab" and a 17-character name both fail.
        /// </summary>
        private const int MIN_USERNAME_LENGTH = 3;
        private const int MAX_USERNAME_LENGTH = 16;
        /// <summary>
        /// Role, group and user descriptions are cut to this many characters by truncate before
        /// being sent to the controller.
        /// </summary>
        private const int MAX_DESCRIPTION_LENGTH = 128;

        /// <summary>
        /// These prefixes are followed by the selected product description and a period to build
        /// the description strings passed to the 7-mode create and modify calls.
        /// </summary>
        private const string ROLE_DESCRIPTION = "This is an auto-generated role created by RBAC User Creator for ";
        private const string GROUP_DESCRIPTION = "This is an auto-generated group created by RBAC User Creator for ";
        private const string USERNAME_DESCRIPTION = "This is an auto-generated username created by RBAC User Creator for ";
        private const string PASSWORD_HIDDEN_TEXT = "**HIDDEN**";
        
        //XML Constants 
        private const string XML_SEPARATOR = "/";
        /// <summary>
        /// Root of every product XPath; a product's version element sits under it as a child named
        /// by the product ID, with the version ID in its id attribute.
        /// </summary>
        private const string XML_PRIVS = "/privs/";
        private const string XML_PROD = "/privs/product";
        /// <summary>
        /// Mode names used as path steps below a product version element, chosen by isClustered.
        /// </summary>
        private const string XML_CLUSTER_MODE = "cluster-mode";
        private const string XML_SEVEN_MODE = "seven-mode";
        /// <summary>
        /// Vserver type path step used under cluster-mode; it is set from the " (admin)" suffix of
        /// the chosen vserver, or from the offline checkbox.
        /// </summary>
        private const string XML_ADMIN_VSERVER = "admin-vserver";
        private const string XML_DIRECT_VSERVER = "direct-vserver";
        /// <summary>
        /// Access-level path steps for clustered roles; the submit path also sorts a resulting
        /// XPath into the read-only list when its text contains XML_READ_ONLY.
        /// </summary>
        private const string XML_READ_ONLY = "read-only";
        private const string XML_ALL_ACCESS = "all-access";
        private const string XML_ROLES = "roles";
        private const string XML_ROLE = "role";
        private const string XML_API = "api";
        private const string XML_ONTAP_DEPENDENT = "ontap-dependent";
        private const string XML_COMMAND = "command";
        private const string XML_ATTR_ID = "id";
        private const string XML_ATTR_LABEL = "label";
        private const string XML_ATTR_DESCRIPTION = "description";
        private const string XML_ATTR_WILDCARD = "@";

        //Ontap Constants
        public const string DEFAULT_CMD_NAME = "DEFAULT";
        /// <summary>
        /// Access level strings passed to ZapiUtils.createCModeLoginRole for each command.
        /// </summary>
        public const string ACCESS_LEVEL_NONE = "none";
        public const string ACCESS_LEVEL_READONLY = "readonly";
        public const string ACCESS_LEVEL_ALL = "all";
        /// <summary>
        /// Application names a clustered login user is created for; console is left out for direct
        /// vservers.
        /// </summary>
        public const string CONSOLE_APPLICATION = "console";
        public const string ONTAPI_APPLICATION = "ontapi";
        /// <summary>
        /// Suffix marking an admin vserver in the vserver list; it is stripped before the name is
        /// used, e.g. "vs1 (admin)" becomes "vs1".
        /// </summary>
        private const string ADMIN_VSERVER_SUFFIX = " (admin)";
        /// <summary>
        /// Product ID that uses the built-in tree views for role selection instead of checkboxes
        /// generated from the XML.
        /// </summary>
        private const string DEFAULT_PRODUCT_NAME = "vsc";
        /// <summary>
        /// Placeholder texts shown in the combo boxes; validation treats a field still holding its
        /// placeholder as not chosen.
        /// </summary>
        private const string DEFAULT_GROUPNAME_TEXT = "Select group name";
        private const string DEFAULT_ROLENAME_TEXT = "Select role name";
        private const string DEFAULT_USERNAME_TEXT = "Select user name";
        /// <summary>
        /// Any role name starting with this prefix is refused by isRoleNameValid.
        /// </summary>
        private const string VSADMIN_ROLE_NAME = "vsadmin";

        //log4net initializations
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UserCreator));

        //Interface initialization
        private List<string> selectedOntapRoles = new List<string>();
        /// <summary>
        /// Names read from the controller at login or on vserver selection; membership in these
        /// lists decides whether the typed group, role or user is treated as already existing.
        /// </summary>
        private List<string> listOfGroupNames = new List<string>();
        private List<string> listOfRoleNames = new List<string>();
        private List<string> listOfUserNames = new List<string>();
        private List<string> vserverList = new List<string>();
        /// <summary>
        /// The same list object is reused for the generated role checkboxes: createRoleCheckboxes
        /// appends to it and returns it, and removeOldRoleSelectionCheckBoxes disposes and clears
        /// it.
        /// </summary>
        private List<Control> listOfCheckboxControls = new List<Control>();
        /// <summary>
        /// Connected status text saved at login so handlers can put it back after showing a
        /// temporary progress message.
        /// </summary>
        private string saveInitialConnectedStatus = "";

        //Storage system connection details
        private string storageSystemHostname;
        /// <summary>
        /// Connection settings copied from the login fields; resetStorageSystem reuses them to
        /// build a fresh connection.
        /// </summary>
        private int storageSystemPort;
        private bool storageSystemUseSSL;
        private string storageUsername;
        private string storagePassword;

        //User creation details
        private string groupNameToCreate;
        /// <summary>
        /// Values captured by the Validating handlers of the new-credential fields;
        /// processSubmitRequest reads these fields, not the controls.
        /// </summary>
        private string roleNameToCreate;
        private string usernameToCreate;
        private string passwordToCreate;
        /// <summary>
        /// True when the username contains "/", which makes the 7-mode path skip the existing-user
        /// query and use the domain-user create call.
        /// </summary>
        private bool userIsDomainUser;
        /// <summary>
        /// Vserver name without the admin suffix; set on vserver selection, or from the combo text
        /// in offline mode.
        /// </summary>
        public string selectedVserverName;
        /// <summary>
        /// Either XML_ADMIN_VSERVER or XML_DIRECT_VSERVER, used as the vserver path step in
        /// clustered XPaths.
        /// </summary>
        private string selectedVserverType;

        //Product selection details
        private string selectedProductID;
        /// <summary>
        /// Product and version chosen in the combo boxes; the IDs come from the XML and build the
        /// XPaths, while the labels appear in EMS messages.
        /// </summary>
        private string selectedProductLabel;
        private string selectedProductDescription;
        /// <summary>
        /// Stays null until a version label is matched in the XML; a null value disables submit and
        /// hides the role tree views.
        /// </summary>
        private string selectedProductVersionID;
        private string selectedProductVersionLabel;

        //Storage system state
        private NaServer storageSystem;
        /// <summary>
        /// Version in "major.minor.maintenance" form, or one guessed or typed; it filters
        /// ontap-dependent XML nodes and gates EMS logging on direct vservers.
        /// </summary>
        private string ontapVersion;
        /// <summary>
        /// Raw version text from the controller, parsed by GetMajorMinorMaintenanceVersion and
        /// searched by getOntapVersionGuesser.
        /// </summary>
        private string fullOntapVersionString;
        /// <summary>
        /// ONTAPI version text; its part after the first dot is used as the fallback key in
        /// getOntapVersionGuesser.
        /// </summary>
        private string ontapiVersion;
        /// <summary>
        /// Chooses every clustered or 7-mode branch; offline mode forces it true.
        /// </summary>
        private bool isClustered;
        /// <summary>
        /// Direct vservers get no console application and use the direct-vserver XML subtree.
        /// </summary>
        private bool isDirectVserver;
        /// <summary>
        /// Set only for the duration of previewButton_Click so the shared submit path shows a
        /// confirmation dialog first.
        /// </summary>
        private bool previewOnly;
        /// <summary>
        /// Mirrors generateScriptCheckBox; when set, the clustered submit path writes a script
        /// instead of changing the controller.
        /// </summary>
        private bool generateScriptOnly;
        private bool offlineMode;
        /// <summary>
        /// Existence flags set by validation and again by the 7-mode submit queries; they pick
        /// between create and modify calls and change the preview wording.
        /// </summary>
        private bool usernameToCreateAlreadyExists;
        private bool roleToCreateAlreadyExists;
        private bool groupToCreateAlreadyExists;

        //TreeView state
        private TreeNode currentNode;
        /// <summary>
        /// While true, the tree view AfterCheck handler returns at once, so programmatic Checked
        /// changes made inside it do not start another pass.
        /// </summary>
        private bool dontRecurse;
        /// <summary>
        /// Scratch flag used while deciding whether every sibling leaf is checked, so the parent
        /// "All" node can be checked too.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// InitializeComponent must run first because the later steps write to the status strip and
        /// the product combo box.
        /// </summary>
        public UserCreator()
        {
            InitializeComponent();
            storageSystem = null;
            log4net.Config.XmlConfigurator.Configure();
            logger.Info(Application.ProductName + "(version:" + Application.ProductVersion + ") Starting up!!!!");
            // Runs during construction, so a missing default XML file shows a file dialog before
            // the form appears.
            findXmlAndLoadProducts();
        }

        #region Interface Methods
        /// <summary>
        /// Finds the privilege XML and fills the product list from the label attribute of each
        /// /privs/product node.
        /// </summary>
        public void findXmlAndLoadProducts()
        {
            updateStatus("Checking for Privilege XML file");

            // If the user cancels the dialog, ImportPrivs.XML_FILE is left unchanged and loading
            // still goes ahead with it.
            if (!ImportPrivs.doesDefaultXmlPrivsFileExist()){
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string xmlFileFullPath = openFileDialog1.FileName;
                    logger.Debug(xmlFileFullPath);
                    ImportPrivs.XML_FILE = xmlFileFullPath;
                }
            }

            updateStatus("Loading products from XML");

            #region Load Product list from Privs.Xml
            // Product labels go in as plain strings; productComboBox_SelectedIndexChanged later
            // maps the chosen label back to its XML id.
            productComboBox.Items.AddRange(ImportPrivs.getXmlNodes(XML_PROD, XML_ATTR_LABEL).ToArray());
            #endregion Load Product list from Privs.Xml

            updateStatus("");
        }
        #endregion Interface Methods 

        #region Event Listener Interface Methods 
        /// <summary>
        /// Also called by previewButton_Click with null arguments, with previewOnly set; the
        /// arguments are not read.
        /// </summary>
        private void submitButton_Click(object sender, EventArgs e)
        {
            // checkIfAllInputsHaveBeenEntered also sets error icons on empty fields, so a refused
            // submit shows the user what is missing.
            if (!checkIfAllInputsHaveBeenEntered())
            {
                return;
            }

            processSubmitRequest();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            // The help file is expected next to the executable; if it is absent, the click does
            // nothing.
            string pc = Path.Combine(Application.StartupPath, "help-ONTAPUserCreator.chm");
            if (File.Exists(pc))
            {
                System.Diagnostics.Process.Start(pc);
            }
        }

        private void storageHostname_TextChanged(object sender, EventArgs e)
        {

        }

        //Check for valid host name
        private void storageHostname_Validating(object sender, CancelEventArgs e)
        {
            // Validating fires when focus leaves the box; the trimmed text is stored only when it
            // is not empty.
            if (ValidateTextbox(storageHostnameTextBox, null))
            {
                storageSystemHostname = storageHostnameTextBox.Text.Trim();
                logger.Debug("Storage System : " + storageSystemHostname);
                enableLoginButtonIfValid();
            }
        }

        private void useSSLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            storageSystemUseSSL = useSSLCheckBox.Checked;
            logger.Debug("Storage System use SSL : " + storageSystemUseSSL);
        }

        private void portTextBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void username_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Accepts only the names in validUsernameText for the controller login; anything else
        /// leaves storageUsername at its previous value.
        /// </summary>
        private void username_Validating(object sender, CancelEventArgs e)
        {
            logger.Debug("Validating Storage Username :  " + storageUsername);
            // ValidateTextbox checks these in order, so "root" first sets an error on the "admin"
            // mismatch and then clears it on the match.
            string[] validUsernameText = { "admin", "root" };

            if (ValidateTextbox(storageUsernameTextBox, validUsernameText))
            {
                storageUsername = storageUsernameTextBox.Text.Trim();
                logger.Debug("Setting Storage Username :  " + storageUsername);
                enableLoginButtonIfValid();
            }
        }

        /// <summary>
        /// Enables login while the user types the password, before Validating stores it.
        /// </summary>
        private void password_TextChanged(object sender, EventArgs e)
        {
            if (ValidateTextbox(storagePasswordTextBox, null))
            {
                enableLoginButtonIfValid();
            }
        }

        private void password_Validating(object sender, CancelEventArgs e)
        {
            logger.Debug("Validating Storage Password : *HIDDEN*");

            if (ValidateTextbox(storagePasswordTextBox, null))
            {
                storagePassword = storagePasswordTextBox.Text.Trim();
                logger.Debug("Setting Storage Password : *HIDDEN*");
                enableLoginButtonIfValid();
            }
        }

        /// <summary>
        /// Pressing Enter stores the password at once, because the Validating event has not yet
        /// fired while focus is still in the box.
        /// </summary>
        private void password_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals((char)Keys.Return))
            {
                storagePassword = storagePasswordTextBox.Text.Trim();
                logger.Debug("<ENTER> pressed, Setting Storage Password : " + PASSWORD_HIDDEN_TEXT);
                enableLoginButtonIfValid();
            }
        }

        private void groupNamecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets groupToCreateAlreadyExists by matching against names read at 7-mode login, then
        /// rechecks the buttons either way.
        /// </summary>
        private void groupName_Validating(object sender, CancelEventArgs e)
        {
            if (ValidateTextbox(groupNameComboBox, null))
            {
                groupNameToCreate = groupNameComboBox.Text;
                // A case-sensitive exact match against the controller list; any other text is
                // treated as a new group.
                if (listOfGroupNames.Contains(groupNameToCreate))
                {
                    groupToCreateAlreadyExists = true;
                }
                else
                {
                    groupToCreateAlreadyExists = false;
                }
                logger.Debug("Setting group name :  " + groupNameToCreate);
            }

            checkAndToggleSubmitPreviewButtons();
        }

        private void roleName_TextChanged(object sender, EventArgs e)
        {

        }

        private void roleNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The role is stored only when it is non-empty and passes isRoleNameValid; otherwise
        /// roleNameToCreate keeps its last accepted value.
        /// </summary>
        private void roleName_Validating(object sender, CancelEventArgs e)
        {
            // An existing role changes submit: clustered runs then skip commands the role already
            // grants, and 7-mode runs add numbered roles.
            if (ValidateTextbox(roleNameComboBox, null) && isRoleNameValid())
            {
                roleNameToCreate = roleNameComboBox.Text;
                if (listOfRoleNames.Contains(roleNameToCreate))
                {
                    roleToCreateAlreadyExists = true;
                }
                else
                {
                    roleToCreateAlreadyExists = false;
                }
                logger.Debug("Setting role name :  " + roleNameToCreate);
            }

            checkAndToggleSubmitPreviewButtons();
        }

        /// <summary>
        /// Checks the rules in order and reports only the first one that fails: the placeholder is
        /// still shown, the name starts with vsadmin, or (7-mode only) it equals the username.
        /// </summary>
        private bool isRoleNameValid()
        {
            bool valid = true;
            String testString = roleNameComboBox.Text;

            // Each branch also sets or clears the error icon, so calling this from
            // shouldSubmitButtonsBeEnabled refreshes the icon as a side effect.
            if (testString.Equals(DEFAULT_ROLENAME_TEXT))
            {
                valid = false;
                markFieldsInvalid(roleNameComboBox, "You must select a role name");
            }
            else if (testString.StartsWith(VSADMIN_ROLE_NAME))
            {
                valid = false;
                markFieldsInvalid(roleNameComboBox, "vsadmin* roles cannot be modified");
            }
            else if (testString.Equals(usernameComboBox.Text) && !isClustered)
            {
                valid = false;
                markFieldsInvalid(roleNameComboBox, "Role name and user name cannot be the same");
            }
            else
            {
                clearInvalidField(roleNameComboBox);
            }

            return valid;
        }
        
        private void usernameToCreate_TextChanged(object sender, EventArgs e)
        {

        }

        private void usernameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkAndToggleSubmitPreviewButtons();
        }

        //When a selected username is found in the listOfUserNames, it already exist, 
        //therefore disable the password field. 
        private void usernameToCreate_Validating(object sender, CancelEventArgs e)
        {
            // Runs the length check first (3 to 16 characters), then isUsernameValid; the second
            // call is skipped when the first fails.
            if (ValidateTextbox(usernameComboBox, null, MIN_USERNAME_LENGTH, MAX_USERNAME_LENGTH) && isUsernameValid())
            {
                // An existing user keeps its password, so the password box is disabled and the
                // submit checks stop requiring one.
                if (listOfUserNames.Contains(usernameComboBox.Text))
                {
                    passwordToCreateTextBox.Enabled = false;
                    usernameToCreateAlreadyExists = true;

                    //For C-mode query the existing user names if already in use
                    if (isClustered)
                    {
                        // The status text is saved so it can be put back after the controller
                        // query below.
                        string tempStatusVariable = toolStripStatusLabel.Text;
                        updateStatus("Verifying username");
                        string tempAssignedRole;

                        // Asks the controller which role the user already has on the selected
                        // vserver for the ontapi application; a user tied to a different role
                        // cannot be reused.
                        ZapiUtils.checkIfCModeUserExists(storageSystem, usernameComboBox.Text, selectedVserverName,
                            ONTAPI_APPLICATION, out tempAssignedRole);
                        //If querying for Cmode-username says the role this user is already assigned, doesn't match the passed in role,
                        //return error
                        if (!tempAssignedRole.Equals(roleNameToCreate))
                        {
                            errorProvider1.SetError(usernameComboBox, "User already assigned to role[" + tempAssignedRole + "]");
                            submitButton.Enabled = false;
                        }
                        else
                        {
                            errorProvider1.SetError(usernameComboBox, "");
                            submitButton.Enabled = true;
                        }

                        // Preview follows submit here, but checkAndToggleSubmitPreviewButtons at
                        // the end of this handler recomputes both.
                        previewButton.Enabled = submitButton.Enabled;

                        updateStatus(tempStatusVariable);
                    }
                }
                else
                {
                    passwordToCreateTextBox.Enabled = true;
                    usernameToCreateAlreadyExists = false;
                }

                usernameToCreate = usernameComboBox.Text;
                logger.Debug("Setting new username :  " + usernameToCreate);

                // Depends on usernameToCreate, so it must follow the assignment above.
                userIsDomainUser = checkForDomainUser();
            }

            checkAndToggleSubmitPreviewButtons();
        }

        /// <summary>
        /// A name such as "dom/user" is treated as a domain user because it contains "/".
        /// </summary>
        private bool checkForDomainUser()
        {
            bool userIsDomainUser = false;
            if (usernameToCreate.Contains("/"))
            {
                userIsDomainUser = true;
                logger.Debug("Username is a domain user:  " + usernameToCreate);
            }
            return userIsDomainUser;
        }

        /// <summary>
        /// Rejects the placeholder and, in 7-mode only, a username equal to the role name; each
        /// outcome sets or clears the error icon.
        /// </summary>
        private bool isUsernameValid()
        {
            bool valid = true;
            if (usernameComboBox.Text.Equals(DEFAULT_USERNAME_TEXT))
            {
                valid = false;
                markFieldsInvalid(usernameComboBox, "You must select a user name");
            }
            else if (usernameComboBox.Text.Equals(roleNameComboBox.Text) && !isClustered)
            {
                valid = false;
                markFieldsInvalid(usernameComboBox, "Role name and user name cannot be the same");
            }
            else
            {
                clearInvalidField(usernameComboBox);
            }
            return valid;
        }

        /// <summary>
        /// In offline mode the vserver is typed rather than selected, so the name and the admin
        /// checkbox state are taken here, once the role and user are valid.
        /// </summary>
        private void passwordToCreate_TextChanged(object sender, EventArgs e)
        {
            if (isRoleNameValid() && isUsernameValid())
            {
                // Calling the checkbox handler with null arguments only recomputes
                // selectedVserverType and isDirectVserver from the checkbox.
                if (offlineMode)
                {
                    selectedVserverName = vserverComboBox.Text;
                    offlineAdminVserverCheckBox_CheckedChanged(null, null);
                }
                checkAndToggleSubmitPreviewButtons();
            }
        }

        /// <summary>
        /// Needs at least 8 characters and has no upper limit; text that passes is stored trimmed.
        /// </summary>
        private void passwordToCreate_Validating(object sender, CancelEventArgs e)
        {
            if (ValidateTextbox(passwordToCreateTextBox, null, MIN_PASSWORD_LENGTH, -1))
            {
                passwordToCreate = passwordToCreateTextBox.Text.Trim();
                logger.Debug("Setting new password :  "+ PASSWORD_HIDDEN_TEXT);
            }
            checkAndToggleSubmitPreviewButtons();
        }

        /// <summary>
        /// Loads the roles and users of the chosen vserver; the inputs are disabled during the
        /// queries and enabled again afterwards.
        /// </summary>
        private void vserverComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            roleNameComboBox.Enabled = false;
            usernameComboBox.Enabled = false;
            passwordToCreateTextBox.Enabled = false;
            
            //Remove all the old vserver setting
            resetStorageSystem();

            // resetStorageSystem has just rebuilt the connection, which drops any tunneling set by
            // an earlier EMS send.
            selectedVserverName = vserverComboBox.Text;

            // For "vs1 (admin)", IndexOf finds the suffix at index 3, so Substring(0, 3) gives
            // "vs1" and the type becomes admin-vserver.
            if (selectedVserverName.Contains(ADMIN_VSERVER_SUFFIX))
            {
                selectedVserverType = XML_ADMIN_VSERVER;
                isDirectVserver = false;
                selectedVserverName = selectedVserverName.Substring(0,
                        selectedVserverName.IndexOf(ADMIN_VSERVER_SUFFIX));
            }
            else
            {
                selectedVserverType = XML_DIRECT_VSERVER;
                isDirectVserver = true;
            }

            logger.Debug("Selected Vserver : " + selectedVserverName);
            logger.Debug("Selected Vserver Type: " + selectedVserverType);

            productComboBox.Enabled = true;

            updateStatus("Querying existing roles on vserver[" + selectedVserverName + "]");
            // The lists are replaced, not merged, so existence checks only ever see names from the
            // currently selected vserver.
            listOfRoleNames.Clear();
            roleNameComboBox.Items.Clear();
            listOfRoleNames = ZapiUtils.getListOfCModeRoleNames(storageSystem, selectedVserverName);
            roleNameComboBox.Items.AddRange(listOfRoleNames.ToArray());
            roleNameComboBox.Enabled = true;

            updateStatus("Querying existing user names on vserver[" + selectedVserverName + "]");
            listOfUserNames.Clear();
            usernameComboBox.Items.Clear();
            listOfUserNames = ZapiUtils.getListOfCModeUsernames(storageSystem, selectedVserverName);
            usernameComboBox.Items.AddRange(listOfUserNames.ToArray());
            usernameComboBox.Enabled = true;
            passwordToCreateTextBox.Enabled = true;

            updateStatus(saveInitialConnectedStatus);
        }

        /// <summary>
        /// A value of -1 turns off that bound; with min 8 and max -1, a 7-character text fails and
        /// any longer text passes.
        /// </summary>
        private bool isValidLengths(Control control, int minLength, int maxLength)
        {
            bool minSatisfied = false;
            bool maxSatisfied = false;

            if (minLength == -1)
            {
                //don't restrict based on minLength
                minSatisfied = true;
            }
            else if (control.Text.Length >= minLength)
            {
                minSatisfied = true;
            }

            if (maxLength == -1)
            {
                //don't restrict based on maxLength
                maxSatisfied = true;
            }
            else if (control.Text.Length <= maxLength)
            {
                maxSatisfied = true;
            }

            if (minSatisfied)
            {
                return maxSatisfied;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The message follows the bounds, e.g. min 3, max 16 gives "Field must be between 3 and 16
        /// chars"; max -1 gives the "at least" form.
        /// </summary>
        private void markFieldsInvalid(Control control, int minLength, int maxLength)
        {
            String message = "Field must be between " + minLength + " and " + maxLength + " chars";
            if (maxLength == -1)
            {
                message = "Field must be at least " + minLength + " chars";
            }
            errorProvider1.SetError(control, message);
            logger.Debug(control.Text + " - " + message);
        }

        private void markFieldsInvalid(Control control, String errorString)
        {
            errorProvider1.SetError(control, errorString);
            logger.Debug(control.Text + " - " + errorString);
        }

        /// <summary>
        /// Used for an existing clustered user: the user must already hold roleNameToCreate,
        /// checked with a controller query, before the length check runs; the control, validText
        /// and length arguments are not read.
        /// </summary>
        private bool ValidateUsernameCombobox(Control control, string[] validText, int minLength, int maxLength)
        {
            string tempRole;
            ZapiUtils.checkIfCModeUserExists(storageSystem, usernameComboBox.Text, selectedVserverName,
                        ONTAPI_APPLICATION, out tempRole);
            
            if (!tempRole.Equals(roleNameToCreate))
            {
                errorProvider1.SetError(usernameComboBox, "User already assigned to role[" + tempRole + "]");
                return false;
            }
            errorProvider1.SetError(usernameComboBox, "");
            return ValidateTextbox(usernameComboBox, null, MIN_USERNAME_LENGTH, MAX_USERNAME_LENGTH);
        }

        /// <summary>
        /// Runs the empty and allowed-values check first; only text that passes is checked for
        /// length, and only a length failure gets the length message.
        /// </summary>
        private bool ValidateTextbox(Control control, string[] validText, int minLength, int maxLength)
        {
            bool valid = false;

            if (ValidateTextbox(control, validText))
            {
                if (isValidLengths(control, minLength, maxLength))
                {
                    valid = true;
                }
                else
                {
                    markFieldsInvalid(control, minLength, maxLength);
                }
            }

            return valid;
        }
        /// <summary>
        /// Validates a selection value instead of control text: null, an empty string or an empty
        /// list fail, and any other object passes.
        /// </summary>
        private bool ValidateGroupBox(Control control, Object field)
        {
            bool valid = true;

            if (field == null)
            {
                valid = false;
            }
            else if (field is String)
            {
                if (String.IsNullOrEmpty((String)field))
                {
                    valid = false;
                }
            }
            else if (field is List<string>)
            {
                if (((List<string>)field).Count == 0)
                {
                    valid = false;
                }
            }

            if (!valid)
            {
                errorProvider1.SetError(control, "Required field");
                logger.Error(control.Name + " Validation failed");
            }
            else
            {
                errorProvider1.SetError(control, "");
            }

            return valid;
        }

        /// <summary>
        /// Empty text fails with "Required field". With validText, the text must equal one entry
        /// exactly, and each entry it does not match before a hit sets the error again. Without
        /// validText, any non-empty text passes and clears the icon.
        /// </summary>
        private bool ValidateTextbox(Control control, string[] validText)
        {
            bool valid = false;
            if (control.Text == "")
            {
                errorProvider1.SetError(control, "Required field");
                logger.Error(control.Name + " Validation failed");
            }
            else if (validText != null)
            {
                // The loop stops at the first match; when nothing matches, the error from the last
                // mismatch stays and valid stays false.
                foreach (string validEntry in validText)
                {
                    if (!control.Text.Equals(validEntry))
                    {
                        errorProvider1.SetError(control, "root/admin username required");
                        logger.Debug("Must enter root or admin, " + validEntry);
                    }
                    else
                    {
                        clearInvalidField(control, validEntry);
                        valid = true;
                        break;
                    }
                }
            }
            else
            {
                clearInvalidField(control);
                valid = true;
            }

            return valid;
        }
        /// <summary>
        /// Uses the control's Name as the log text when no other text is given.
        /// </summary>
        private void clearInvalidField(Control control)
        {
            clearInvalidField(control, control.Name);
        }
        private void clearInvalidField(Control control, String debugLogText)
        {
            errorProvider1.SetError(control, "");
            logger.Debug("Clearing Validation field, " + debugLogText);
        }
        private void logAndSetFieldError(Control control, String errorString)
        {
            errorProvider1.SetError(control, errorString);
            logger.Error(control.Name + ": " + errorString);
        }

        private void displayExistingObjectDialog(String existingType, String existingTypeString)
        {
            String message = "The " + existingType + " " + existingTypeString + " already exists.  " + Application.ProductName + " does not support this function yet.";
            MessageBox.Show(message);
        }
            
        //Function to handle the enabling of a login button
        private bool enableLoginButtonIfValid()
        {
            bool valid = false;
            logger.Debug("Entered ...)");

            // Only enables the button; clearing a field later does not disable it again.
            if (!String.IsNullOrEmpty(storageHostnameTextBox.Text.Trim()) &&
                !String.IsNullOrEmpty(storageUsernameTextBox.Text.Trim()) &&
                !String.IsNullOrEmpty(storagePasswordTextBox.Text.Trim()))
            {
                valid = true;
                loginButton.Enabled = true;
                logger.Debug("Enabling LOGIN button");
            }

            return valid;
        }

        //Check to ensure all required inputs are present before enabling submit button
        public bool checkIfAllInputsHaveBeenEntered()
        {
            logger.Debug("Entered ...");
            bool valid = false;

            // These calls run for their error icons only; their results are not used here.
            ValidateTextbox(storageHostnameTextBox, null);
            ValidateTextbox(storageUsernameTextBox, null);
            ValidateTextbox(storagePasswordTextBox, null);
            ValidateTextbox(usernameComboBox, null);
            //if username not found in listOfUserNames, validate password
            if (!listOfUserNames.Contains(usernameToCreate))
            {
                // A password is required only for a new user, because an existing user keeps its
                // password.
                ValidateTextbox(passwordToCreateTextBox, null);
            }

            // Offline mode has no connection, so only the typed vserver, role, user, password,
            // product, version and role selection are required.
            if (offlineMode)
            {
                if (!String.IsNullOrEmpty(roleNameToCreate) &&
                    !String.IsNullOrEmpty(selectedVserverName) &&
                    !String.IsNullOrEmpty(usernameToCreate) &&
                    ValidateTextbox(usernameComboBox, null) &&
                    !String.IsNullOrEmpty(passwordToCreate) &&
                    ValidateTextbox(passwordToCreateTextBox, null) &&
                    ValidateGroupBox(productComboBox, selectedProductID) &&
                    ValidateGroupBox(prodVersionComboBox, selectedProductVersionID) &&
                    selectedOntapRoles.Count != 0)
                {
                    valid = true;
                    logger.Debug("All input fields have been entered for offline mode.");
                }
            }
            else
            {
                //NotEmpty consists of TrimmedValues
                if (!String.IsNullOrEmpty(storageSystemHostname) &&
                    ValidateTextbox(storageHostnameTextBox, null) &&
                    !String.IsNullOrEmpty(storageUsername) &&
                    !String.IsNullOrEmpty(storagePassword) &&
                    !String.IsNullOrEmpty(roleNameToCreate) &&
                    !String.IsNullOrEmpty(usernameToCreate) &&
                    ValidateTextbox(usernameComboBox, null))
                {
                    // Existing users pass without a password; new users need a stored password and
                    // a non-empty password box.
                    if (listOfUserNames.Contains(usernameToCreate) || (!String.IsNullOrEmpty(passwordToCreate) && ValidateTextbox(passwordToCreateTextBox, null)))
                    {
                        if (!String.IsNullOrEmpty(ontapVersion) &&
                            !String.IsNullOrEmpty(ontapiVersion) &&
                            ValidateGroupBox(productComboBox, selectedProductID) &&
                            ValidateGroupBox(prodVersionComboBox, selectedProductVersionID) &&
                            selectedOntapRoles.Count != 0)
                        {
                            valid = true;
                            logger.Debug("All input fields have been entered.");
                        }
                    }
                }
            }
            

            return valid;
        }

        /// <summary>
        /// Starts the login flow; every earlier selection is reset before the new connection is
        /// made.
        /// </summary>
        private void loginButton_Click(object sender, EventArgs e)
        {
            processLoginRequest();
        }

        /// <summary>
        /// Both tree views share one handler and pass themselves so the selected node is set on the
        /// right tree.
        /// </summary>
        private void vscOntapRoleTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            vscOntapRoleTreeView_AfterCheck(vscOntapRoleTreeView, sender, e);
        }

        private void vscOntapRoleTreeView_v2_AfterCheck(object sender, TreeViewEventArgs e)
        {
            vscOntapRoleTreeView_AfterCheck(vscOntapRoleTreeView_v2, sender, e);
        }

        /// <summary>
        /// Keeps selectedOntapRoles in step with the checked nodes and applies the dependency
        /// rules. Checking a role also checks the role before it; unchecking a role also unchecks
        /// the role after it. Backup-Recovery and PBM pull in Discovery only, and "All" toggles
        /// every leaf below it.
        /// </summary>
        private void vscOntapRoleTreeView_AfterCheck(TreeView selectedTreeView, object sender, TreeViewEventArgs e)
        {
            // Set while this handler changes Checked itself, so those nested AfterCheck events are
            // ignored.
            if (dontRecurse == true)
                return;

            // currentNode is a field, so any nested AfterCheck run fired below with dontRecurse
            // false assigns it again before the later steps read it.
            currentNode = e.Node;

            if (currentNode.Checked == true)
            {
                logger.Debug("Checked node " + currentNode.Text);
                selectedTreeView.SelectedNode = currentNode;

                // The list holds node texts, such as "Discovery"; the Contains check keeps a name
                // from being added twice.
                if (!selectedOntapRoles.Contains(currentNode.Text))
                {
                    selectedOntapRoles.Add(currentNode.Text);
                }

                //Special check for backup_recovery and discovery.  Always auto-check discovery node.
                if (currentNode.Text.Contains(EnumUtils.ToString(ontapRoles.backup_recovery)) || currentNode.Text.Contains(EnumUtils.ToString(ontapRoles.pbm)))
                {
                    // With dontRecurse set, the Discovery node's own AfterCheck returns early, so
                    // Discovery is added to the list by hand below.
                    dontRecurse = true;
                    foreach (TreeNode childNode in currentNode.Parent.Nodes)
                    {
                        if (childNode.Text == EnumUtils.ToString(ontapRoles.discovery))
                        {
                            logger.Info("Auto-checking dependent node: " + childNode.Text);
                            childNode.Checked = true;
                        }
                    }
                    if (!selectedOntapRoles.Contains(EnumUtils.ToString(ontapRoles.discovery)))
                    {
                        selectedOntapRoles.Add(EnumUtils.ToString(ontapRoles.discovery));
                    }
                    dontRecurse = false;
                }
                //Remaing Auto-Check should auto-select same privilege for lower role
                else if (e.Node.PrevNode != null)
                {
                    // This change fires AfterCheck on the previous node, which in turn checks its
                    // own predecessor; checking "Modify Storage" therefore checks Create Storage,
                    // Create Clones and Discovery too.
                    logger.Info("Auto-checking dependent node: " + e.Node.PrevNode.Text);
                    e.Node.PrevNode.Checked = true;
                }
            }
            else
            {
                logger.Debug("UN-checking node " + currentNode.Text);
                // The handler removes the node's text from selectedOntapRoles; the checks below
                // also clear the roles that depend on it.
                selectedTreeView.SelectedNode = null;

                if (selectedOntapRoles.Contains(currentNode.Text))
                {
                    selectedOntapRoles.Remove(currentNode.Text);
                }

                //Special check for backup_recovery and discovery.  Always auto-uncheck backup_recovery node as well.
                if (currentNode.Text.Contains(EnumUtils.ToString(ontapRoles.discovery)))
                {
                    // Discovery is needed by Backup-Recovery and PBM, so those are unchecked as
                    // well and, because their handlers are suppressed, removed from the list here.
                    dontRecurse = true;
                    foreach (TreeNode childNode in currentNode.Parent.Nodes)
                    {

                        if (childNode.Checked)
                        {
                            //Only auto-uncheck backup-recovery IFF it is currently checked
                            if (childNode.Text == EnumUtils.ToString(ontapRoles.backup_recovery) || childNode.Text == EnumUtils.ToString(ontapRoles.pbm))
                            {
                                logger.Info("Auto-UNchecking dependent node: " + childNode.Text);
                                childNode.Checked = false;

                                if (selectedOntapRoles.Contains(childNode.Text))
                                {
                                    selectedOntapRoles.Remove(childNode.Text);
                                }
                            }
                        }
                    }
                    dontRecurse = false;
                }

                // Unchecking a node unchecks the next one, which cascades down the list;
                // unchecking Create Clones clears every role after it.
                if (e.Node.NextNode != null && e.Node.NextNode.Checked == true)
                {
                    logger.Info("Auto-UNselecting dependent node: " + e.Node.NextNode.Text);
                    e.Node.NextNode.Checked = false;
                }

            }

            // A node with children (the "All" root) pushes its state to each child, and each child
            // change runs this handler again.
            if (currentNode.Nodes.Count > 0)
            {
                foreach (TreeNode node in currentNode.Nodes)
                    node.Checked = currentNode.Checked;
            }
            else
            {
                // Any leaf left unchecked means not everything is selected, so the parent "All" is
                // unchecked without running its handler.
                if (currentNode.Checked == false)
                {
                    //Uncheck the "ALL" box
                    dontRecurse = true;
                    currentNode.Parent.Checked = false;
                    dontRecurse = false;
                }
                else
                {
                    //Check the "All" box on the parent node if only all are selected.
                    dontRecurse = true;
                    // The parent is checked only when every sibling leaf besides this one is
                    // checked too.
                    isChecked = true;
                    foreach (TreeNode childNode in currentNode.Parent.Nodes)
                    {
                        if (childNode != currentNode)
                        {
                            if (!childNode.Checked)
                            {
                                isChecked = false;
                            }
                        }
                    }
                    if (isChecked == true)
                    {
                        currentNode.Parent.Checked = true;
                    }
                    dontRecurse = false;
                }

                // After a leaf change, the entry for ontapRoles.all is dropped so that only
                // individual leaf roles reach the XPath builder.
                if (selectedOntapRoles.Contains(EnumUtils.ToString(ontapRoles.all)))
                {
                    selectedOntapRoles.Remove(EnumUtils.ToString(ontapRoles.all));

                }

            }

            checkAndToggleSubmitPreviewButtons();
        }

        #endregion Event Listener Interface Methods

        #region Event Listeners
        /// <summary>
        /// Builds one checkbox per XML role, stacked 20 pixels apart from the tree view's top
        /// position. Each box has its index in Tag, "checkboxNode" plus that index as
        /// AccessibleName, and the role description as its tooltip.
        /// </summary>
        private List<Control> createRoleCheckboxes(Dictionary<string, string> roleMap)
        {
            int nextVerticalPosition = vscOntapRoleTreeView.Location.Y; //Reposition just off the top of the treeView

            //Auto-select last roleCheckbox if only one exists 
            bool autoAppendToggle = false;

            // When the XML lists one role, its checkbox starts checked so a single-role product
            // needs no extra click.
            if (roleMap.Count == 1)
            {
                autoAppendToggle = true;
                logger.Debug("Only 1 role found, auto-checking checkbox.");
            }

            for (int i = 0; i < roleMap.Count; i++)
            {
                logger.Debug(roleMap.ElementAt(i).Key);
                CheckBox currentCheckBox = new CheckBox();
                currentCheckBox.BackColor = SystemColors.Control;
                currentCheckBox.Location = new Point(vscOntapRoleTreeView.Location.X, nextVerticalPosition);
                currentCheckBox.AccessibleName = "checkboxNode" + i;
                currentCheckBox.Text = roleMap.ElementAt(i).Key;
                currentCheckBox.Tag = i;
                currentCheckBox.Width = 150;
                // All generated boxes share one handler, which rescans the whole list rather than
                // reading the sender.
                currentCheckBox.CheckedChanged += new EventHandler(ontapRoleCheckbox_CheckChanged);

                Controls.Add(currentCheckBox);
                roleCheckboxToolTip.SetToolTip(currentCheckBox, roleMap.ElementAt(i).Value);
                // The box is added to the list before Checked is set, because the CheckedChanged
                // handler looks up every box in that list by name.
                listOfCheckboxControls.Add(currentCheckBox);


                //If autoAppendToggle are in effect, automatically check the checkbox
                currentCheckBox.Checked = autoAppendToggle;

                nextVerticalPosition += 20;
            }

            // Returns the shared field itself, so the caller's assignment keeps the same list
            // object.
            return listOfCheckboxControls;
        }

        /// <summary>
        /// Builds every XPath for the chosen roles; the paths use the fields selectedProductID and
        /// selectedProductVersionID, not the first two parameters.
        /// </summary>
        private List<string> getXpathString(string selectedProduct, string selectedProdVersion, List<string> selectedOntapRoles)
        {
            List<string> xpathStringList = new List<string>();

            string xpathVersion = selectedProductVersionID;
            string xpathProduct = selectedProductID;
            updateStatus("Parsing XML ...");


            foreach (string ontapRole in selectedOntapRoles)
            {
                // Clustered roles get paths for both access levels under the current vserver type;
                // 7-mode roles get one API path each.
                if (isClustered)
                {
                    xpathStringList.AddRange(processXpathStrings(xpathProduct, xpathVersion, XML_CLUSTER_MODE, selectedVserverType,
                       new string[] { XML_READ_ONLY, XML_ALL_ACCESS }, ontapRole, ontapVersion));
                }
                else
                {
                    xpathStringList.AddRange(processXpathStrings(xpathProduct, xpathVersion, XML_SEVEN_MODE,
                        ontapRole, ontapVersion));
                }
            }

            logger.Debug("Xpaths : " + string.Join(",", xpathStringList.ToArray()));
            return xpathStringList;
        }

        /// <summary>
        /// For one role, returns a command path for each access type, followed by the paths
        /// ImportPrivs.getOntapDependentNodes returns for that role's ontap-dependent node, given
        /// ontapVersion and the "/command" suffix.
        /// </summary>
        private List<string> processXpathStrings(string xpathProduct, string xpathVersion, string modeType, string vserverType, string[] accessTypes,
            string ontapRole, string ontapVersion)
        {
            List<string> xpathStringList = new List<string>();
            foreach (string accessType in accessTypes)
            {
                // For example, product "p", version "v1", admin vserver, role "Discovery" and
                // read-only give
                // /privs/product/p[@id='v1']/cluster-mode/admin-vserver/role[@label='Discovery']/read-only/command.
                xpathStringList.Add(XML_PROD + "/" + xpathProduct + "[@" + XML_ATTR_ID + "='" + xpathVersion + "']" + "/" +
                    modeType + "/" + vserverType + "/role[@label='" + ontapRole + "']" +
                    "/" + accessType + "/" + XML_COMMAND);

                List<string> ontapDependentNodeTextList = ImportPrivs.getOntapDependentNodes(
                    XML_PROD + "/" + xpathProduct + "[@" + XML_ATTR_ID + "='" + xpathVersion + "']" + "/" + modeType + "/" + vserverType + "/role[@label='" + ontapRole + "']" +
                    "/" + accessType + "/" + XML_ONTAP_DEPENDENT,
                    ontapVersion, "/" + XML_COMMAND);

                if (ontapDependentNodeTextList.Count != 0)
                {
                    xpathStringList.AddRange(ontapDependentNodeTextList);
                }
            }
            return xpathStringList;
        }

        /// <summary>
        /// The 7-mode form: one API path per role, plus the ontap-dependent paths found for the
        /// given ONTAP version with the "/api" suffix.
        /// </summary>
        private List<string> processXpathStrings(string xpathProduct, string xpathVersion, string modeType,
            string ontapRole, string ontapVersion)
        {
            List<string> xpathStringList = new List<string>();
            // For example,
            // /privs/product/p[@id='v1']/seven-mode/roles/role[@label='Discovery']/api.
            xpathStringList.Add(XML_PROD + "/"
                + xpathProduct + "[@" + XML_ATTR_ID + "='" + xpathVersion + "']" + "/" +
                modeType + "/" + XML_ROLES + "/" +
                XML_ROLE + "[@label='" + ontapRole + "']/" + XML_API);

            List<string> ontapDependentNodeTextList = ImportPrivs.getOntapDependentNodes(
                XML_PROD + "/" + xpathProduct + "[@" + XML_ATTR_ID + "='" + xpathVersion + "']" + "/" +
                modeType + "/" + XML_ROLES + "/" + XML_ROLE + "[@label='" + ontapRole + "']/" + XML_ONTAP_DEPENDENT,
                ontapVersion, "/" + XML_API);

            if (ontapDependentNodeTextList.Count != 0)
            {
                xpathStringList.AddRange(ontapDependentNodeTextList);
            }
            return xpathStringList;
        }

        /// <summary>
        /// Runs the normal submit path with previewOnly set; choosing Yes in the preview dialog
        /// goes on to create the user within the same call.
        /// </summary>
        private void previewButton_Click(object sender, EventArgs e)
        {
            previewOnly = true;
            // previewOnly is cleared again afterwards, so a later plain submit never shows the
            // dialog.
            submitButton_Click(null, null);
            previewOnly = false;
        }

        /// <summary>
        /// Preview is enabled exactly when submit is.
        /// </summary>
        private void checkAndToggleSubmitPreviewButtons()
        {
            submitButton.Enabled = shouldSubmitButtonsBeEnabled();
            previewButton.Enabled = submitButton.Enabled;
        }

        /// <summary>
        /// Submit needs all of the following: a password of 8 or more characters or an existing
        /// user; a username of 3 to 16 characters; valid role and user names; in 7-mode, a group
        /// accepted by its Validating handler and not the placeholder; for an existing clustered
        /// user, a matching assigned role; and at least one selected role.
        /// </summary>
        private bool shouldSubmitButtonsBeEnabled()
        {
            // The last clause runs a controller query whenever a clustered user already exists,
            // and the isRoleNameValid and isUsernameValid calls refresh the error icons as a side
            // effect.
            if ((listOfUserNames.Contains(usernameToCreate) || passwordToCreateTextBox.Text.Length >= MIN_PASSWORD_LENGTH) &&
                            usernameComboBox.Text.Length >= MIN_USERNAME_LENGTH &&
                            usernameComboBox.Text.Length <= MAX_USERNAME_LENGTH &&
                            isRoleNameValid() &&
                            isUsernameValid() &&
                            (isClustered || (groupNameComboBox.Text == groupNameToCreate && groupNameToCreate != DEFAULT_GROUPNAME_TEXT)) &&
                            (!isClustered || !usernameToCreateAlreadyExists || ValidateUsernameCombobox(usernameComboBox, null, MIN_USERNAME_LENGTH, MAX_USERNAME_LENGTH))
                            )
            { 
                if (selectedOntapRoles.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }
        #endregion Event Listeners

        #region Create Login User Methods (invoked by SubmitButton click)

        /// <summary>
        /// Adds each command to roleNameToCreate on the selected vserver with the given access
        /// level, one controller call per command.
        /// </summary>
        private void generateCmodeRolesFromList(List<string> cmdList, string accessLevel)
        {
            logger.Info("Creating " + accessLevel + " roles [" + string.Join(",", cmdList.ToArray()) + "]");
            foreach (string currentCommand in cmdList)
            {
                // The bar advances only while below 90, leaving room for the later steps of a long
                // list.
                if (toolStripProgressBar1.Value < 90)
                {
                    performProgressBarStep();
                }
                updateStatus("Adding privilege [" + currentCommand + "(" + accessLevel + ")]");
                ZapiUtils.createCModeLoginRole(storageSystem, roleNameToCreate, currentCommand, accessLevel, selectedVserverName);
            }
        }

        #endregion Create Login User Methods (invoked by SubmitButton click)

        #region Interface Update
        /// <summary>
        /// Refresh repaints at once, because the controller calls run on the UI thread and would
        /// otherwise hold the paint back.
        /// </summary>
        private void performProgressBarStep()
        {
            toolStripProgressBar1.PerformStep();
            Refresh();
        }

        /// <summary>
        /// Shows a message and repaints immediately so it is visible during the blocking calls that
        /// follow.
        /// </summary>
        private void updateStatus(string statusMessage)
        {
            toolStripStatusLabel.Text = statusMessage;
            Refresh();
        }

        private void updateStatusAndPerformProgressBarStep(string statusMessage)
        {
            toolStripProgressBar1.PerformStep();
            toolStripStatusLabel.Text = statusMessage;
            Refresh();
        }

        private void updateProgressBarValue(int newValue)
        {
            toolStripProgressBar1.Value = newValue;
        }

        private void updateProgressBarStepSize(int stepSize)
        {
            toolStripProgressBar1.Step = stepSize;
        }

        /// <summary>
        /// Clears the existence flags and every name list and combo box filled from the controller,
        /// including the vserver list.
        /// </summary>
        private void resetUserCreationData()
        {
            //Reset Status booleans
            groupToCreateAlreadyExists = false;
            roleToCreateAlreadyExists = false;
            usernameToCreateAlreadyExists = false;

            //Reset existing comboBoxes
            listOfGroupNames.Clear();
            groupNameComboBox.Items.Clear();

            listOfRoleNames.Clear();
            roleNameComboBox.Items.Clear();

            listOfUserNames.Clear();
            usernameComboBox.Items.Clear();

            vserverComboBox.Items.Clear();

        }
        /// <summary>
        /// Resets product, role selection and credential fields to their placeholder texts; used
        /// before each login and when switching offline mode.
        /// </summary>
        private void resetExistingVariables()
        {
            //Reset all product association
            resetSelectedProductData();
            productComboBox.Text = "Select product";
            prodVersionComboBox.Text = "Select product version";

            resetUserCreationData();

            groupNameComboBox.Text = DEFAULT_GROUPNAME_TEXT;
            roleNameComboBox.Text = DEFAULT_ROLENAME_TEXT;
            usernameComboBox.Text = DEFAULT_USERNAME_TEXT;

            clearInvalidField(groupNameComboBox);
            clearInvalidField(roleNameComboBox);
            clearInvalidField(usernameComboBox);
        }
        //Clear and reset Storage system connection details
        private void resetStorageCredentials()
        {
            //Empty login fields
            storageHostnameTextBox.Clear();
            storagePasswordTextBox.Clear();
            storageUsernameTextBox.Clear();

            //Empty stored variables
            storageSystemHostname = "";
            // The stored copies are emptied as well as the boxes, so a later resetStorageSystem
            // has no credentials until the next login.
            storageUsername = "";
            storagePassword = "";

            //Reset Cdot/7Mode storage system
            isClustered = false;
            // 7-mode becomes the default again until a login or offline mode says otherwise.
            isDirectVserver = false;

            //Remove Login errors
            clearInvalidField(storageHostnameTextBox);
            clearInvalidField(storagePasswordTextBox);
            clearInvalidField(storageUsernameTextBox);
        }


        #endregion Interface Update

        #region Core processRequest Methods
        /// <summary>
        /// Connects, identifies the system type and version, and loads the lists used for existence
        /// checks. Any exception ends the attempt and shows its message in the status bar. The
        /// progress bar moves by 20 for each stage.
        /// </summary>
        private void processLoginRequest()
        {
            //Clear all input items before processing new login
            resetExistingVariables();

            updateProgressBarValue(0);
            updateProgressBarStepSize(20);

            updateStatusAndPerformProgressBarStep("Authenticating storage system " + storageHostnameTextBox.Text.Trim());

            //Retrieve and store text values for future use
            storageSystemHostname = storageHostnameTextBox.Text.Trim();

            logger.Debug("Storage System : " + storageSystemHostname);

            storageUsername = storageUsernameTextBox.Text.Trim();
            logger.Debug("Storage Username :  " + storageUsername);
            storagePassword = storagePasswordTextBox.Text.Trim();
            logger.Debug("Storage Password : *HIDDEN*");

            try
            {
                // A port that is not a number throws here, and the catch below shows the message.
                storageSystemPort = Convert.ToInt32(portTextBox.Text.Trim());
                logger.Debug("Storage Port : " + storageSystemPort);
                storageSystemUseSSL = useSSLCheckBox.Checked;
                logger.Debug("Storage useSSL : " + storageSystemUseSSL);

                updateStatusAndPerformProgressBarStep("Logging in ...");

                storageSystem = ZapiUtils.getNaServer(storageSystemHostname, storageSystemPort,
                    storageSystemUseSSL, storageUsername, storagePassword);

                // Nothing below runs without a connection object; the null case is only reported
                // in the status bar.
                if (storageSystem != null)
                {
                    updateStatusAndPerformProgressBarStep("Querying Data ONTAP Version");
                    // Also sets isClustered through the out parameter, which selects the branch
                    // below.
                    fullOntapVersionString = ZapiUtils.getSystemVersion(storageSystem, out isClustered);

                    performProgressBarStep();
                    ontapiVersion = ZapiUtils.getOntapiVersion(storageSystem);

                    // Needs fullOntapVersionString and ontapiVersion set first, because its
                    // fallback guesser reads both.
                    ontapVersion = GetMajorMinorMaintenanceVersion();

                    if (isClustered)
                    {

                        //Toggle which data user group we might query as well,
                        //  no group-related field is supported for Cmode-cDOT
                        groupNameLabel.Visible = false;
                        groupNameComboBox.Visible = false;

                        vserverLabel.Visible = true;
                        vserverComboBox.Visible = true;

                        //Query for the available Vservers
                        updateStatusAndPerformProgressBarStep("Querying Vservers");

                        // This local list shadows the vserverList field, which this method leaves
                        // unchanged; roles and users for a clustered system load later, on vserver
                        // selection.
                        List<string> vserverList = ZapiUtils.getClusteredVservers(storageSystem);
                        if (vserverList.Count == 0)
                        {
                            updateStatus("Unable to enumerate any Vservers");
                        }
                        else
                        {
                            // A single vserver on a controller that reports itself as a direct
                            // vserver is refused; the exception goes to the catch below.
                            if (vserverList.Count == 1 &&
                                ZapiUtils.checkIfControllerIsDirectVserver(storageSystem))
                            {
                                throw new Exception("Direct Vservers are not supported");
                            }
                            vserverComboBox.Items.AddRange(vserverList.ToArray());
                        }

                        generateScriptCheckBox.Visible = true;

                    }
                    else
                    {
                        vserverLabel.Visible = false;
                        vserverComboBox.Visible = false;

                        groupNameLabel.Visible = true;
                        groupNameComboBox.Visible = true;

                        // Direct vFilers are refused before any group, role or user query is made.
                        if (ZapiUtils.checkIfControllerIsDirectVfiler(storageSystem))
                        {
                            
                            throw new Exception("Direct vFilers are not supported");
                        }


                        //Load group names
                        updateStatusAndPerformProgressBarStep("Querying existing group names");
                        // 7-mode systems have no vserver step, so groups, roles and users are
                        // loaded here and the role and user boxes are enabled.
                        listOfGroupNames = ZapiUtils.getListOf7ModeGroupNames(storageSystem);

                        groupNameComboBox.Items.AddRange(listOfGroupNames.ToArray());

                        updateStatusAndPerformProgressBarStep("Querying existing role names");
                        roleNameComboBox.Enabled = true;
                        listOfRoleNames = ZapiUtils.getListOf7ModeRoleNames(storageSystem);

                        roleNameComboBox.Items.AddRange(listOfRoleNames.ToArray());

                        updateStatusAndPerformProgressBarStep("Querying existing user names");
                        usernameComboBox.Enabled = true;
                        listOfUserNames = ZapiUtils.getListOf7ModeUsernames(storageSystem);

                        usernameComboBox.Items.AddRange(listOfUserNames.ToArray());

                        generateScriptCheckBox.Visible = false;
                    }

                    // The credential, product and role controls become usable only after a
                    // successful login.
                    newCredentialGroupBox.Enabled = true;
                    productComboBox.Enabled = true;
                    roleSelectionGroupBox.Enabled = true;
                    vscOntapRoleTreeView.Enabled = true;
                    vscOntapRoleTreeView_v2.Enabled = true;

                    String result = "Connected " + storageUsername + " @ " + storageSystemHostname + " : " + storageSystemPort +
                     " [Data ONTAP " + ontapVersion;

                    if (isClustered)
                    {
                        result += " Clustered Data ONTAP]";
                    }
                    else
                    {
                        result += "]";
                    }

                    updateStatus(result);
                    // Kept so later handlers can restore this text after temporary messages.
                    saveInitialConnectedStatus = result;
                }
                else
                {
                    logger.Fatal("NaServer was null");
                    updateStatus("NaServer was null");
                }
            }
            catch (Exception se)
            {
                // Calls already made to the controller are not undone; only the message is shown.
                updateStatus(se.Message);
            }
        }
        
        /// <summary>
        /// Turns the selection into privileges and applies them. The clustered branch adds command
        /// entries to one role and creates the user. The 7-mode branch splits APIs into numbered
        /// roles, creates or modifies the group, then creates or modifies the user. Both can stop
        /// after a preview; any exception shows its message in the status bar.
        /// </summary>
        private void processSubmitRequest()
        {
            updateProgressBarValue(0);
            // Steps of 5 during setup; the role loops switch to steps of 1 and back.
            updateProgressBarStepSize(5);

            try
            {
                if (!isClustered)
                {
                    logger.Debug("Group Name : " + groupNameToCreate);
                }
                
                logger.Debug("Role Name : " + roleNameToCreate);
                logger.Debug("VSC Username : " + usernameToCreate);
                logger.Debug("VSC Password : " + PASSWORD_HIDDEN_TEXT);
                logger.Debug("VSC Version : " + selectedProductVersionID);
                logger.Debug("Selected ONTAP Roles : " + string.Join(",", selectedOntapRoles.ToArray()));

                performProgressBarStep();
                //Currently assume both Product and ONTAP roles are single entities, send two Strings/Lists ...
                List<string> xpathStrings = getXpathString(selectedProductID, selectedProductVersionID, selectedOntapRoles);

                //Process a CMode request
                if (isClustered)
                {
                    updateStatusAndPerformProgressBarStep("Determining privileges for the selected roles");
                    updateProgressBarStepSize(1);
                    List<string> readOnlyListOfOntapApis = new List<string>();
                    List<string> allAccessListOfOntapApis = new List<string>();

                    //Determine list of APIs to XML-deserialize
                    foreach (string xpathString in xpathStrings)
                    {
                        System.Console.WriteLine(xpathString); //add a breakpoint to visualize/debug the xpath

                        // A path whose read returns null or nothing is logged as not found and
                        // adds no privileges.
                        List<string> tempList = ImportPrivs.readFromXml(xpathString);
                        if (tempList != null && tempList.Count != 0)
                        {
                            logger.Info("Creating roles for " + xpathString + "[" + string.Join(",", tempList.ToArray()) + "]");
                            // Any path whose text contains "read-only" fills the read-only list;
                            // every other path goes to all-access.
                            if (xpathString.Contains(XML_READ_ONLY))
                            {
                                readOnlyListOfOntapApis.AddRange(tempList);
                            }
                            else
                            {
                                allAccessListOfOntapApis.AddRange(tempList);
                            }
                        }
                        else
                        {
                            logger.Warn(xpathString + " not found");
                        }
                    }

                    readOnlyListOfOntapApis.Sort();
                    allAccessListOfOntapApis.Sort();
                    //remove the duplicates for all-access capabilites
                    HashSet<string> readonlyHashSet = new HashSet<string>(readOnlyListOfOntapApis);
                    // A command in both sets is granted only once, as all-access; e.g. read-only
                    // {a,b} and all-access {b,c} become read-only {a} and all-access {b,c}.
                    HashSet<string> allAccessHashSet = new HashSet<string>(allAccessListOfOntapApis);
                    readonlyHashSet.ExceptWith(allAccessHashSet);

                    //Update/preview scenario, reset readWriteListOfPermissions / readonlylistOfPermissions to only return new allowed
                    // privileges.  This will allow for less roles to be created during "update" user scenario.
                    
                    if (roleToCreateAlreadyExists)
                    {
                        HashSet<string> invalidCommands;
                        HashSet<string> readableCommands;
                        HashSet<string> writableCommands;
                        // For an existing role, the controller reports the commands it already
                        // allows, so only missing access is added.
                        ZapiUtils.checkIfCModeRoleExists(storageSystem, roleNameToCreate, 
                            selectedVserverName, out invalidCommands,out readableCommands,  out writableCommands);

                        logger.Debug("checkIfCModeRoleExists return none: " + string.Join(",", invalidCommands.ToArray()) +
                            " readOnly: " + string.Join(",", readableCommands.ToArray()) +
                            " allAccess: " + string.Join(",", writableCommands.ToArray()));
                        //remove existing allowed actions
                        readonlyHashSet.ExceptWith(writableCommands);
                        // Read-only commands already granted at either level are dropped;
                        // all-access commands are dropped only when they already have all access.
                        readonlyHashSet.ExceptWith(readableCommands);
                        allAccessHashSet.ExceptWith(writableCommands);
                    }

                    // The preview lists what would be added, with No as the default button; No or
                    // Cancel returns before anything is written.
                    if (previewOnly)
                    {
                        updateStatus("");
                        logger.Debug("(PREVIEW-ONLY) - Allowed-privileges(read-only) : " + string.Join(",", readonlyHashSet.ToArray()));
                        logger.Debug("(PREVIEW-ONLY) - Allowed-privileges(all access) : " + string.Join(",", allAccessHashSet.ToArray()));
                        StringBuilder messageString = new StringBuilder();

                        if (roleToCreateAlreadyExists || usernameToCreateAlreadyExists)
                        {
                            messageString.AppendLine("The following additional privilges will be added to the existing user");
                        }
                        else
                        {
                            messageString.AppendLine("The following privileges will be added");
                        }

                        messageString.AppendLine();
                        messageString.AppendLine("Read-Only: [" + string.Join(",", readonlyHashSet.ToArray()) + "]");
                        messageString.AppendLine();
                        messageString.AppendLine("All Access: [" + string.Join(",", allAccessHashSet.ToArray()) + "]");
                        messageString.AppendLine();
                        messageString.AppendLine("Click Yes to continue and create the new username, or No to abort.");

                        StringBuilder messageTitle = new StringBuilder();
                        messageTitle.Append("(Preview) Allowed-privileges for user[" + usernameToCreate + "]");

                        DialogResult result = MessageBox.Show(messageString.ToString(), messageTitle.ToString(),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                        // Cleared here as well as by previewButton_Click, so the rest of this run
                        // behaves like a plain submit.
                        previewOnly = false;

                        if (result == DialogResult.Yes)
                        {
                            logger.Info("User selected YES To continue with the username creation.");
                        }
                        else if (result == DialogResult.No || result == DialogResult.Cancel)
                        {
                            updateProgressBarValue(0);
                            return; //Abort and return to original screen
                        }
                    }

                    // Script mode, the only path offline, writes commands from the computed sets
                    // instead of calling the controller, then restores the connected status.
                    if (generateScriptOnly)
                    {
                        //Abort normal CMode login user creation and perform CLI-command creation
                        updateProgressBarValue(0);
                        updateStatus("Generating command list");

                        GenerateScript.createCModeUserScript(
                            readonlyHashSet.ToList(), allAccessHashSet.ToList(),
                            selectedVserverName, usernameToCreate, roleNameToCreate, isDirectVserver);

                        updateStatus(saveInitialConnectedStatus);
                        return;
                    }
                    else
                    {
                        // All-access entries are added before read-only ones, then DEFAULT with
                        // none as the last entry of the role.
                        generateCmodeRolesFromList(allAccessHashSet.ToList(), ACCESS_LEVEL_ALL);
                        generateCmodeRolesFromList(readonlyHashSet.ToList(), ACCESS_LEVEL_READONLY);

                        //Perform same role DEFAULT(none) to filter ONTAPI requests
                        updateStatusAndPerformProgressBarStep("Adding privilege [DEFAULT(none)]");
                        logger.Info("Creating role \"" + DEFAULT_CMD_NAME + "\" -access " + ACCESS_LEVEL_NONE);
                        ZapiUtils.createCModeLoginRole(storageSystem, roleNameToCreate, DEFAULT_CMD_NAME, ACCESS_LEVEL_NONE, selectedVserverName);

                        //Create user role using both basis-apis (console access)
                        updateProgressBarStepSize(5);

                        //Generate List of applications to create login users for
                        List<string> applicationsList = new List<string>();

                        //Direct-access controllers will need to run ontapi API instead of basis-api
                        if (!isDirectVserver)
                        {
                            // Console access is added only for admin vservers; ontapi is added for
                            // every clustered user.
                            updateStatusAndPerformProgressBarStep("Creating user " + usernameToCreate + "[console]");
                            applicationsList.Add(CONSOLE_APPLICATION);
                        }
                        //ONTAPI applications will apply to all to all controllers
                        updateStatusAndPerformProgressBarStep("Creating user " + usernameToCreate + "[ontapi]");
                        applicationsList.Add(ONTAPI_APPLICATION);

                        // Creates the user for every application in the list with roleNameToCreate
                        // on the selected vserver.
                        ZapiUtils.createCModeLoginUser(storageSystem, usernameToCreate, passwordToCreate, roleNameToCreate, applicationsList, selectedVserverName);

                        // The label entries are stored as list items, so they count toward the EMS
                        // batch size like privileges do.
                        List<string> readOnlyLabeledList = readonlyHashSet.ToList();
                        readOnlyLabeledList.Insert(0, "Read-Only: [");
                        readOnlyLabeledList.Add("]");
                        List<string> allAccessLabeledList = allAccessHashSet.ToList();
                        allAccessLabeledList.Insert(0, "All Access: [");
                        allAccessLabeledList.Add("]");

                        sendEmsLogCMode(readOnlyLabeledList, allAccessLabeledList, selectedProductLabel, selectedProductVersionLabel);
                    }
                }
                //Process a 7mode request
                else
                {

                    // Stays empty for domain users, so only the target group is then queried.
                    HashSet<string> oldValues = new HashSet<string>();

                    //If username exists, build01 succeed/skipped
                    if (!userIsDomainUser)
                    {
                        // Also returns, through oldValues, the names the controller reports for
                        // the existing user; the target group is added to that set next.
                        usernameToCreateAlreadyExists = ZapiUtils.checkIf7ModeUsernameExists(storageSystem, usernameToCreate, out oldValues);
                    }
                    //Build up the group names 
                    HashSet<string> groupRoleNameSet = new HashSet<string>();

                    //Specificalluy add the groupName to the QueryList, any GroupName for which "Username" might have existed
                    oldValues.Add(groupNameToCreate);

                    //For each name in the List of group names, check if group exists, if yes add role to list
                    foreach (String currentGroup in oldValues)
                    {
                        List<string> existingRoleList;
                        // Every group queried adds its roles to one combined set, and any existing
                        // group marks the group as existing for the create or modify choice later.
                        bool exists = ZapiUtils.checkIf7ModeGroupExists(storageSystem, currentGroup, out existingRoleList);

                        //Mark when even a single groups exists, as this will change the username add/modify scenario
                        if (exists)
                        {
                            groupToCreateAlreadyExists = true;
                        }
                        //ignore all roles denied in groups, create a unioned list based on all privileges assigned in all the groups combined
                        groupRoleNameSet.UnionWith(existingRoleList);
                    }

                    //Build up the existing roles, 
                    HashSet<string> existingOntapApiSet = new HashSet<string>();
                    
                    //Add the new role name to the list of role to evaluate for roles within the groupRoleNameSet
                    groupRoleNameSet.Add(roleNameToCreate);
                    //add all the groups assigned roles to the List of roles to evaluate...
                    foreach (String eachRole in groupRoleNameSet)
                    {
                        List<string> allowedList;
                        bool exists = ZapiUtils.checkIf7ModeRoleExists(storageSystem, eachRole, out allowedList);
                        if (exists)
                        {
                            roleToCreateAlreadyExists = true;
                        }
                        // The union holds every API already granted through the user's groups and
                        // the requested role, which the XML APIs are reduced by below.
                        existingOntapApiSet.UnionWith(allowedList);
                    }

                    updateStatusAndPerformProgressBarStep("Determining privileges for the selected roles");
                    // Paths that return nothing are only logged; the HashSet drops APIs listed by
                    // more than one path.
                    HashSet<string> listOfAllowedOntapApis = new HashSet<string>();
                    foreach (string xpathString in xpathStrings)
                    {
                        //add a breakpoint to visualize/debug the XPath
                        System.Console.WriteLine(xpathString);

                        //Query xmlFile
                        List<string> tempList = ImportPrivs.readFromXml(xpathString);
                        if (tempList != null && tempList.Count != 0)
                        {
                            logger.Info("XML List: " + string.Join(",", tempList.ToArray()));
                            listOfAllowedOntapApis.UnionWith(tempList);
                        }
                        else
                        {
                            logger.Warn(xpathString + " not found");
                        }
                    }
                    //Create a copy of allowed ONTAP APIs list but exclude already existing APIs for preview.
                    HashSet<string> listOfIncrementalOntapApis = new HashSet<string>(listOfAllowedOntapApis);
                    // Only APIs the user does not already have through existing roles are kept; an
                    // empty result means no new role is created.
                    listOfIncrementalOntapApis.ExceptWith(existingOntapApiSet);

                    // Same confirmation as the clustered branch; No or Cancel returns before any
                    // role, group or user is written.
                    if (previewOnly)
                    {
                        updateStatus("");
                        StringBuilder messageString = new StringBuilder();

                        if (groupToCreateAlreadyExists || roleToCreateAlreadyExists || usernameToCreateAlreadyExists)
                        {
                            messageString.AppendLine("The following additional privilges will be added to the existing user");
                        }
                        else
                        {
                            messageString.AppendLine("The following privileges will be added");
                        }

                        messageString.AppendLine();
                        messageString.AppendLine(string.Join(",", listOfIncrementalOntapApis.ToArray()));
                        messageString.AppendLine();
                        messageString.AppendLine("Click Yes to continue and create the new username, or No to abort.");

                        StringBuilder messageTitle = new StringBuilder();
                        messageTitle.Append("(Preview) Allowed-privileges for user[" + usernameToCreate + "]");

                        logger.Debug("(PREVIEW-ONLY) - Allowed-privileges : " + string.Join(",", listOfIncrementalOntapApis.ToArray()));
                        DialogResult result = MessageBox.Show(messageString.ToString(), messageTitle.ToString(),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

                        previewOnly = false;

                        if (result == DialogResult.Yes)
                        {
                            logger.Info("User selected YES To continue with the username creation.");
                        }
                        else if (result == DialogResult.No || result == DialogResult.Cancel)
                        {
                            updateProgressBarValue(0);
                            return; //Abort and return to original screen, nothing has been written to controller
                        }
                    }

                    //All APIs prevalidated, can now add privileged APIS to new roles

                    logger.Debug("Allowed-privileges : " + string.Join(",", listOfIncrementalOntapApis.ToArray()));

                    // Counters for splitting into roles: a role is created when 50 APIs are
                    // collected or the last API is reached.
                    updateProgressBarStepSize(1);
                    List<string> tempApiList = new List<string>();
                    // Starts at 1 and resets to 0 before its increment, so every batch holds 50
                    // APIs; 120 APIs give roles of 50, 50 and 20.
                    int createRoleApiCounter = 1; //Counter, reset at every maxApi
                    int createRoleTotalCounter = 0; //Num remaining, exit condition
                    int roleSuffixCounter = 0; //Counter for roleNames

                    List<string> updatedRolesNames = new List<string>();

                    // An existing group keeps all roles found above, and new role suffixes start
                    // after that count so the names run on from there.
                    if (groupToCreateAlreadyExists)
                    {
                        updatedRolesNames.AddRange(groupRoleNameSet);
                        roleSuffixCounter = groupRoleNameSet.Count;
                    }

                    //Converting to List preserves the HashSet "Uniqueness"
                    foreach (string ontapApi in listOfIncrementalOntapApis.ToList())
                    {
                        if (toolStripProgressBar1.Value < 90)
                        {
                            performProgressBarStep();
                        }
                        updateStatus("Adding privilege [" + ontapApi + "]");

                        tempApiList.Add(ontapApi);
                        // The second test fires on the last item, since createRoleTotalCounter
                        // counts items already handled before this one.
                        if (createRoleApiCounter >= MAX_APIS_PER_REQUEST ||
                            createRoleTotalCounter >= (listOfIncrementalOntapApis.Count() - 1))
                        {
                            // Generate a new role, create a groupNameRowName if this is user already exists ...suffix is the counter
                            // First iteration, groupToCreateAlreadyExists is false, RoleName is same as original role
                            // for existing group and user scenario, we need to create a role to suffix counter, then append that new role to the existing group
                            string genRoleName = roleNameToCreate;
                            // The first new role takes the plain name when neither the role exists
                            // nor a suffix is in use; e.g. "r", "r.1", "r.2", or "r.0", "r.1" when
                            // "r" already exists.
                            if (roleToCreateAlreadyExists || roleSuffixCounter != 0)
                            {
                                genRoleName = roleNameToCreate + "." + roleSuffixCounter;
                            }

                            updatedRolesNames.Add(genRoleName);

                            // The list is cleared after each call so the next role starts with an
                            // empty API list.
                            ZapiUtils.create7ModeLoginRole(storageSystem, genRoleName, getRoleDescription(), tempApiList);
                            tempApiList.Clear();

                            createRoleApiCounter = 0; //Counter, reset at every maxApi
                            roleSuffixCounter++; //Counter for roleNames
                        }

                        createRoleApiCounter++; //Counter, reset at every maxApi
                        createRoleTotalCounter++; //Num remaining, exit condition
                    }

                    updateProgressBarStepSize(5);
                    //Create Group once roles are created
                    if (groupToCreateAlreadyExists)
                    {
                        // The group gets updatedRolesNames, which holds the earlier roles for an
                        // existing group plus every role made above.
                        updateStatusAndPerformProgressBarStep("Modifying existing login group [" + groupNameToCreate + "]");
                        ZapiUtils.modify7ModeLoginGroup(storageSystem, updatedRolesNames,
                            groupNameToCreate, getGroupDescription());
                    }
                    else
                    {
                        updateStatusAndPerformProgressBarStep("Creating new login group [" + groupNameToCreate + "]");
                        ZapiUtils.create7ModeLoginGroup(storageSystem, updatedRolesNames,
                            groupNameToCreate, getGroupDescription());
                    }

                    //Create User once roles are created
                    if (usernameToCreateAlreadyExists)
                    {
                        //Pass in the Old "listofGroup"+new role as tht is what "checked" input field is all about
                        //also adding the groupName to OldValues above.
                        oldValues.Add(groupNameToCreate);

                        updateStatusAndPerformProgressBarStep("Modifying existing login user [" + usernameToCreate + "]");
                        //need to modify group, not account, our new group name needs to be checked in
                        ZapiUtils.modify7ModeLoginUser(storageSystem, usernameToCreate,
                            getUsernameDescription(), oldValues);
                    }
                    else
                    {
                        updateStatusAndPerformProgressBarStep("Creating new login user [" + usernameToCreate + "]");
                        // New domain users and local users use separate create calls; both pass
                        // the password and the one group.
                        if (userIsDomainUser)
                        {
                            ZapiUtils.create7ModeDomainUser(storageSystem, usernameToCreate,
                                getUsernameDescription(), passwordToCreate, groupNameToCreate);
                        }
                        else
                        {
                            ZapiUtils.create7ModeLoginUser(storageSystem, usernameToCreate,
                                getUsernameDescription(), passwordToCreate, groupNameToCreate);
                        }
                    }

                    // The EMS log lists the new APIs only, in batches.
                    sendEmsLog(listOfIncrementalOntapApis.ToList(), selectedProductLabel, selectedProductVersionLabel);
                }

                // Reached only when no call above threw; the success text goes to the status bar
                // and a message box.
                updateProgressBarValue(100);
                String successMessage = "Success! - " + Application.ProductName + " created user [" + usernameToCreate + "] on " + storageSystemHostname;
                updateStatus(successMessage);
                MessageBox.Show(successMessage, "Username [" + usernameToCreate + "] created", MessageBoxButtons.OK);
            }
            catch (Exception se)
            {
                updateStatus(se.Message);
            }
        }
        #endregion Core processRequest Methods

        #region Misc Methods
        /// <summary>
        /// Derives a version when the parsed version is 0.0.0: first from substrings of the full
        /// version text, then from the ONTAPI minor number, then from a prompt. Cancel at the
        /// prompt throws, ending the login.
        /// </summary>
        public string getOntapVersionGuesser()
        {
            string guessedOntapVersion = null;
            // The matches are case-sensitive substring checks against the raw version text, tried
            // in this order.
            if (fullOntapVersionString.Contains("RironcityN") ||
                fullOntapVersionString.Contains("ironcity"))
            {
                guessedOntapVersion = "7.3";
            }
            else if (fullOntapVersionString.Contains("RrollingrockN") ||
                fullOntapVersionString.Contains("RollingRock"))
            {
                guessedOntapVersion = "8.1";
            }
            else if (fullOntapVersionString.Contains("RsierranevadaN") ||
                fullOntapVersionString.Contains("SierraNevada"))
            {
                if (fullOntapVersionString.Contains("8.2.1"))
                {
                    guessedOntapVersion = "8.2.1";
                }
                else
                {
                    guessedOntapVersion = "8.2";
                }
            }
            else
            {
                //If no generated version could be found above, use ONTAPI to map the next closest cmode ontap version
                string[] ontapiVersionString = ontapiVersion.Split('.');
                // The part after the first dot is parsed as a number; e.g. ONTAPI "1.21" gives 21,
                // which maps to "8.2.1". Text without a dot or with non-numeric text there throws.
                int ontapiMinorVersion = Convert.ToInt16(ontapiVersionString[1]);

                // Unlisted numbers fall to default and leave the version null, which leads to the
                // prompt below.
                switch (ontapiMinorVersion)
                {

                    case 21:
                        guessedOntapVersion = "8.2.1";
                        break;
                    case 20:
                        guessedOntapVersion = "8.2";
                        break;
                    case 15:
                    case 17:
                    case 19:
                        guessedOntapVersion = "8.1";
                        break;
                    case 11:
                    case 13:
                    case 18:
                        guessedOntapVersion = "8.0";
                        break;
                    case 12:
                    case 14:
                    case 16:
                        guessedOntapVersion = "7.3";
                        break;
                    default:
                        logger.Error("Unrecognized ONTAPI version: 1." + ontapiMinorVersion);
                        guessedOntapVersion = null;
                        break;
                }
            }

            if (guessedOntapVersion == null)
            {
                var defaultValue = "8.2";
                // The text box starts at "8.2"; OK returns whatever text is in the box, without
                // validation.
                DialogResult dialogResult = UserCreator.InputBox("Unable to determine the Data ONTAP version",
                    "Please enter the Data ONTAP version:", ref defaultValue);

                if (dialogResult == DialogResult.OK)
                {
                    guessedOntapVersion = defaultValue;
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    throw new Exception("Unable to determine the Data ONTAP version for this controller");
                }
            }

            return guessedOntapVersion;
        }

        /// <summary>
        /// Builds a modal dialog with a label, a text box and OK and Cancel buttons. It returns the
        /// button result, and the text box contents go back through the ref parameter whichever
        /// button closed it.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;

            buttonOk.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // The width grows to fit a long prompt, with 300 pixels as the minimum.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            // The text is copied back even on Cancel; callers use it only on OK.
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Parses the first three dotted parts of fullOntapVersionString into numbers; e.g.
        /// "Release 8.2.1P1: Mon" gives "8.2.1". If all three are zero, it uses
        /// getOntapVersionGuesser instead.
        /// </summary>
        public string GetMajorMinorMaintenanceVersion()
        {
            // A null version string gives no parts, so all three numbers stay 0.
            string[] parsedOntapVersion = fullOntapVersionString != null ? fullOntapVersionString.Split('.') : new string[] { };
            int major = 0, minor = 0, maintenance = 0;

            if (parsedOntapVersion.Length > 0)
            {
                // Keeps the digits at the end of the first part, e.g. "Release 8" gives "8". A
                // part not ending in digits is left as it is, TryParse fails, and major stays 0.
                var prefix = Regex.Replace(parsedOntapVersion[0], @".*?(\d+)$", @"$1"); // Remove any alphabets
                Int32.TryParse(prefix, out major);
            }

            if (parsedOntapVersion.Length > 1)
            {
                // Keeps the leading digits of the part, e.g. "1P1: Mon" gives "1"; without leading
                // digits the value stays 0.
                var minorString = Regex.Replace(parsedOntapVersion[1], @"(\d+).*", @"$1");
                Int32.TryParse(minorString, out minor);
            }

            if (parsedOntapVersion.Length > 2)
            {
                var maintenanceString = Regex.Replace(parsedOntapVersion[2], @"(\d+).*", @"$1");
                Int32.TryParse(maintenanceString, out maintenance);
            }

            string defaultMajorMinorMaintenanceOntapVersion = String.Format("{0}.{1}.{2}", major, minor, maintenance);
            // Only a fully unparsed string, all zeros, triggers the fallback; "8.0.0" is returned
            // unchanged.
            if (defaultMajorMinorMaintenanceOntapVersion.Equals("0.0.0"))
            {
                return getOntapVersionGuesser();
            }
            else
            {
                return String.Format("{0}.{1}.{2}", major, minor, maintenance);
            }

        }
        #endregion Misc Methods

        #region EMS Methods
        //Send EMS logs CDOT and 7Mode
        public void sendEmsLog(List<string> privList, string selectedProduct, string selectedProductVersion)
        {
            // Sends on the current connection, including any tunneling set at that moment.
            sendEmsLog(storageSystem, privList, selectedProduct, selectedProductVersion);
        }

        /// <summary>
        /// Sends privileges in batches; the first message names the user, product and version, and
        /// later ones are marked as continued. With 30 entries the batches hold 13, 12 and 5, and
        /// an empty list sends nothing.
        /// </summary>
        public void sendEmsLog(NaServer s, List<string> privList, string selectedProduct, string selectedProductVersion)
        {
            List<string> tempList = new List<string>();
            int counter = 0; //Counter, reset at every maxApi
            int totalCounter = 0; //Num remaining, exit condition

            String logMessage = null;

            foreach (string priv in privList)
            {
                tempList.Add(priv);

                // counter starts at 0 and is increased after the test, so the first batch flushes
                // at 13 entries and later batches at 12; the second test flushes the remainder at
                // the last entry.
                if (counter >= MAX_PRIVS_PER_EMS_LOG ||
                    totalCounter >= (privList.Count() - 1))
                {

                    // logMessage stays set after the first batch, which is how later batches are
                    // told apart.
                    if (logMessage == null)
                    {
                        logMessage = "Auto-generated ONTAP user ["
                            + usernameToCreate + "] for " +
                            selectedProduct + "(" + selectedProductVersion +
                            ") with Allowed-privileges: " + string.Join(",", tempList.ToArray());
                    }
                    else
                    {
                        logMessage = "Allowed-privileges (cont.) " + string.Join(",", tempList.ToArray());
                    }

                    ZapiUtils.sendEmsLog(s, Application.ProductName, Application.ProductVersion, logMessage);
                    tempList.Clear();
                    counter = 0;

                }

                counter++;
                totalCounter++;
            }
        }

        /// <summary>
        /// Sends the read-only and all-access lists as two EMS sequences, for clustered systems
        /// only.
        /// </summary>
        public void sendEmsLogCMode(List<string> readOnlyPrivList, List<string> readWritePrivList, string selectedProduct, string selectedProductVersion)
        {
            if (!isClustered)
            {
                logger.Debug("sendEmsLogCMode : Exiting; storageSystem is not cDOT");
                return;
            }

            //First attempt to send EMS message assuming Direct Vserver (only ones that the tunneling call would fail for)

            if (isDirectVserver)
            {
                // A direct vserver is logged on its own connection only when ontapVersion is at
                // least 8.2; otherwise nothing is sent.
                if (ImportPrivs.isOntapVersionGreaterThanOrEqual(ontapVersion, "8.2"))
                {
                    sendEmsLog(storageSystem, readOnlyPrivList, selectedProduct, selectedProductVersion);
                    sendEmsLog(storageSystem, readWritePrivList, selectedProduct, selectedProductVersion);
                }
                else
                {
                    logger.Debug("sendEmsLogCMode :  Exiting; cannot write EMS logs to Direct Vserver");
                }
            }
            else
            {
                // Through a cluster connection, the messages are sent tunneled to the first node
                // returned; the loop stops after one node.
                List<string> nodeList = ZapiUtils.getClusteredNodeNames(storageSystem);
                foreach (string nodeName in nodeList)
                {
                    if (!String.IsNullOrEmpty(nodeName))
                    {
                        // An empty node name leaves tunneling unset and the messages still go out
                        // on the plain connection.
                        storageSystem.SetVfilerTunneling(nodeName);
                    }

                    sendEmsLog(storageSystem, readOnlyPrivList, selectedProduct, selectedProductVersion);
                    sendEmsLog(storageSystem, readWritePrivList, selectedProduct, selectedProductVersion);

                    //Only need to log once per controller
                    break;
                }
                //Reset Vfiler Tunneling after above possible tunneling call
                resetStorageSystem();
            }
        }

        /// <summary>
        /// Replaces the shared connection with a new one built from the stored settings, discarding
        /// tunneling or other state set on the old object.
        /// </summary>
        public void resetStorageSystem()
        {
            storageSystem = null;
            storageSystem = ZapiUtils.getNaServer(storageSystemHostname, storageSystemPort,
                    storageSystemUseSSL, storageUsername, storagePassword);
        }

        #endregion EMS Methods

        #region ProductList Methods
        //Reset/ReloadProductList, ReloadVersionList, TriggerGroupRoleNameLookup, ResetGroupRoleNameValues
        private void resetSelectedProductData()
        {
            // Clearing the product clears the version too, and removes generated checkboxes so no
            // role from the old product stays selected.
            selectedProductID = null;
            selectedProductLabel = null;
            selectedProductDescription = null;
            resetSelectedProductVersionData();
            selectedOntapRoles.Clear();

            //Only visible with VSC selection in first control
            removeOldRoleSelectionCheckBoxes();
            showHideVscOntapRoleTreeView();
        }

        /// <summary>
        /// Unchecking each root node fires AfterCheck, which passes the change to every child, so
        /// both trees end with nothing checked.
        /// </summary>
        private void resetSelectedProductVersionData()
        {
            selectedProductVersionID = null;
            selectedProductVersionLabel = null;
            selectedOntapRoles.Clear();

            //Only visible with VSC selection in first control
            foreach (TreeNode node in vscOntapRoleTreeView.Nodes)
            {
                //Only disable the child nodes, not parent showing
                node.Checked = false;
            }

            // The second tree is cleared the same way, since the version chosen next may show
            // either tree.
            foreach (TreeNode node in vscOntapRoleTreeView_v2.Nodes)
            {
                //Only disable the child nodes, not parent showing
                node.Checked = false;
            }
        }

        /// <summary>
        /// Resets the old selection, looks up the product's id and description by its label, and
        /// lists the versions that have a subtree for the current mode.
        /// </summary>
        private void productComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            logger.Debug(selectedProductLabel);
            resetSelectedProductData();

            selectedProductLabel = productComboBox.Text;

            //Whenever the first product box is reselected, the alert submit button becomes disabled as it awaits 
            //user input confirming correct version
            submitButton.Enabled = false;
            // Submit stays disabled until a version is chosen and
            // checkAndToggleSubmitPreviewButtons runs again.
            previewButton.Enabled = submitButton.Enabled;

            // The label is matched exactly, e.g. /privs/product[@label='X'], where X is the chosen
            // label.
            selectedProductID = ImportPrivs.getXmlNodeID(
                XML_PROD + "[@" + XML_ATTR_LABEL + "='" + selectedProductLabel + "']");
            selectedProductDescription = ImportPrivs.getXmlNodeDescription(
                XML_PROD + "[@" + XML_ATTR_LABEL + "='" + selectedProductLabel + "']");
            logger.Debug(XML_PROD + "[" + XML_ATTR_LABEL + "='" + selectedProductLabel + 
                "'] ID = " + selectedProductID);
            logger.Debug(XML_PROD + "[" + XML_ATTR_LABEL + "='" + selectedProductLabel + 
                "'] Description = " + selectedProductDescription);

            // A label missing from the XML stops here with a message; the version box is not
            // filled.
            if (selectedProductID == null)
            {
                String message = "Matching product ID not found in XML";
                updateStatus(message);

                MessageBox.Show(message, "Missing parameter", MessageBoxButtons.OK);
                logger.Fatal(message);
                return;
            }

            //Only visible with VSC selection in first control
            showHideVscOntapRoleTreeView();

            prodVersionComboBox.Items.Clear();

            // Set before the version query, so clustered logins see only versions with a
            // cluster-mode node.
            string modeType = XML_SEVEN_MODE;
            if (isClustered)
            {
                modeType = XML_CLUSTER_MODE;
            }

            // Lists version labels under /privs/product/<id> that contain the mode node.
            List<string> listOfProductVersionIDs = ImportPrivs.getXmlNodesContainingNode(
                XML_PROD + "/" + selectedProductID, XML_ATTR_LABEL, modeType);
            logger.Debug("XML Product versions: " + string.Join(",", listOfProductVersionIDs.ToArray()));
            prodVersionComboBox.Items.AddRange(listOfProductVersionIDs.ToArray());
            prodVersionComboBox.Text = "Select the version";
            prodVersionComboBox.Enabled = true;
        }

        /// <summary>
        /// Resets role selection, looks up the version id by label, then loads that version's roles
        /// for the current mode and vserver type.
        /// </summary>
        private void prodVersionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            logger.Debug("prodVersionComboBox_SelectedIndexChanged: Entered - " + prodVersionComboBox.Text);
            resetSelectedProductVersionData();

            selectedProductVersionLabel = prodVersionComboBox.Text;
            // For example /privs/product/p[@label='5.0'] gives the id stored on that version
            // element.
            selectedProductVersionID = ImportPrivs.getXmlNodeID(
                 XML_PROD + "/" + selectedProductID + "[@" + XML_ATTR_LABEL + "='" + selectedProductVersionLabel + "']");

            logger.Debug(XML_PROD + "/" + selectedProductID + "[@" + XML_ATTR_LABEL + "='" + selectedProductVersionLabel + 
                "'] ID = " + selectedProductVersionID);

            showHideVscOntapRoleTreeView();

            // An unknown version disables submit and stops before any role is loaded.
            if (selectedProductVersionID == null)
            {
                String message = "Matching version ID not found in XML";
                updateStatus(message);

                MessageBox.Show(message, "Missing parameter", MessageBoxButtons.OK);
                logger.Fatal(message);
                submitButton.Enabled = false;
                previewButton.Enabled = submitButton.Enabled;
                return;
            }
            else
            {
                // The role node path is seven-mode/roles/role, or cluster-mode/direct-vserver/role
                // or cluster-mode/admin-vserver/role for clustered systems.
                string  xmlRolePrespecified = XML_SEVEN_MODE + XML_SEPARATOR + XML_ROLES + XML_SEPARATOR + XML_ROLE;

                if (isClustered)
                {
                    if (isDirectVserver)
                    {
                        xmlRolePrespecified =  XML_CLUSTER_MODE + XML_SEPARATOR + XML_DIRECT_VSERVER  + XML_SEPARATOR + XML_ROLE;
                    }
                    else
                    {
                        xmlRolePrespecified = XML_CLUSTER_MODE + XML_SEPARATOR + XML_ADMIN_VSERVER  + XML_SEPARATOR + XML_ROLE;
                    }
                }

                // Maps each role's label to its description; the descriptions become checkbox
                // tooltips.
                Dictionary<string, string> listOfOntapRoles = ImportPrivs.getXmlNodesMap(
                    XML_PROD + "/" + selectedProductID + "[@" + XML_ATTR_LABEL + "='" + selectedProductVersionLabel + "']" +  XML_SEPARATOR + xmlRolePrespecified, 
                    XML_ATTR_LABEL,XML_ATTR_DESCRIPTION);
                
                // With no roles in the XML the user is told, and submit cannot enable because no
                // role can be selected.
                if (listOfOntapRoles.Count == 0)
                {
                    String message = "There were no roles listed in the XML for the Product/Product Version.";
                    MessageBox.Show(message, "Missing parameter", MessageBoxButtons.OK);
                    logger.Error(message);
                }
                else
                {
                    logger.Debug("XML ONTAP roles: " + string.Join(",", listOfOntapRoles.Keys.ToArray()));
                    removeOldRoleSelectionCheckBoxes();

                    //Default product, ignore role selection
                    if (!selectedProductID.Equals(DEFAULT_PRODUCT_NAME))
                    {
                        // The default product uses the fixed tree views, so checkboxes are built
                        // only for other products.
                        listOfCheckboxControls = createRoleCheckboxes(listOfOntapRoles);
                        roleSelectionGroupBox.Controls.AddRange(listOfCheckboxControls.ToArray());
                    }

                }
            }

            checkAndToggleSubmitPreviewButtons();
        }
        #endregion ProductList Event Methods

        #region OntapRoleList Methods
        /// <summary>
        /// Takes each generated box off the group box and disposes it, then empties the shared list
        /// so the next product starts clean.
        /// </summary>
        private void removeOldRoleSelectionCheckBoxes()
        {
            // If duplicates created earlier, clear them before reloading
            if (listOfCheckboxControls != null)
            {
                // Removing does not alter the shared list itself, so indexing through it while
                // removing stays valid.
                for (int i = 0; i < listOfCheckboxControls.Count; i++)      // i is loop counter
                {
                    // Use index position
                    roleSelectionGroupBox.Controls.Remove(listOfCheckboxControls[i]);
                    listOfCheckboxControls[i].Dispose();
                }
                listOfCheckboxControls.Clear();
            }
            else
            {
                logger.Debug("removeOldRoleSelectionCheckBoxes is Null");
            }
        }
        #endregion OntapRoleList Methods

        #region TreeView Methods
        /// <summary>
        /// Both trees stay hidden unless the default product is chosen; for that product the
        /// version decides which tree shows.
        /// </summary>
        private void showHideVscOntapRoleTreeView()
        {
            if (selectedProductID == null)
            {
                vscOntapRoleTreeView.Visible = false;
                vscOntapRoleTreeView_v2.Visible = false;
            }
            else
            {
                // The comparison is exact and case-sensitive against DEFAULT_PRODUCT_NAME.
                if (selectedProductID.Equals(DEFAULT_PRODUCT_NAME))
                {
                    disableUnsupportedVscOntapRoles();
                }
                else
                {
                    vscOntapRoleTreeView.Visible = false;
                    vscOntapRoleTreeView_v2.Visible = false;
                }
            }
        }

        /// <summary>
        /// The second tree, which adds PBM, shows for version id "vsc50" on clustered systems;
        /// other versions show the first tree, and no version hides both.
        /// </summary>
        private void disableUnsupportedVscOntapRoles()
        {
            if (selectedProductVersionID == null)
            {
                vscOntapRoleTreeView.Visible = false;
                vscOntapRoleTreeView_v2.Visible = false;
                return;
            }

            // An enum's ToString gives its member name, so the version id must equal "vsc50"
            // exactly.
            if (selectedProductVersionID.Equals(vscVersion.vsc50.ToString()) && isClustered)
            {
                vscOntapRoleTreeView.Visible = false;
                vscOntapRoleTreeView_v2.Visible = true;
            }
            else
            {
                vscOntapRoleTreeView.Visible = true;
                vscOntapRoleTreeView_v2.Visible = false;
            }
        }
        #endregion TreeView Methods

        #region CheckboxList Methods
        //Method for checkbox items having same method
        private void ontapRoleCheckbox_CheckChanged(object sender, EventArgs e)
        {
            // Rebuilds selectedOntapRoles from every generated checkbox on each change, looking
            // each one up by its AccessibleName.
            logger.Debug("Entered...");

            for (int i = 0; i < listOfCheckboxControls.Count(); i++)
            {

                // The names match those set in createRoleCheckboxes, so the index i finds the box
                // created at the same position.
                String checkName = "checkboxNode" + i;
                CheckBox currentCheckBox =
                    listOfCheckboxControls
                    .OfType<CheckBox>()
                    .Where(c => c.AccessibleName.Equals(checkName))
                    .First();

                if (currentCheckBox != null)
                {
                    if (currentCheckBox.Checked == true)
                    {
                        logger.Debug("User selected ONTAP role : " + currentCheckBox.Text);
                        // Checked boxes are added once; unchecked ones are removed, and removing a
                        // name that is absent has no effect.
                        if (!selectedOntapRoles.Contains(currentCheckBox.Text))
                        {
                            selectedOntapRoles.Add(currentCheckBox.Text);
                        }
                    }
                    else
                    {
                        logger.Debug("User un-checked ONTAP role : " + currentCheckBox.Text);
                        selectedOntapRoles.Remove(currentCheckBox.Text);
                    }
                }

            }
            checkAndToggleSubmitPreviewButtons();
        }

        #endregion CheckboxList Methods

        #region CheckboxList Methods
        /// <summary>
        /// Builds prefix, product description and a period, then cuts the result to 128 characters.
        /// </summary>
        private String getRoleDescription()
        {
            return truncate(ROLE_DESCRIPTION + selectedProductDescription + ".", MAX_DESCRIPTION_LENGTH);
        }

        private String getGroupDescription()
        {
            return truncate(GROUP_DESCRIPTION + selectedProductDescription + ".", MAX_DESCRIPTION_LENGTH);
        }

        private String getUsernameDescription()
        {
            return truncate(USERNAME_DESCRIPTION + selectedProductDescription + ".", MAX_DESCRIPTION_LENGTH);
        }

        // Truncates on the left.
        public string truncate(string value, int maxLength)
        {
            // Keeps the first maxLength characters, e.g. a 150-character description becomes its
            // first 128; null, empty or short values come back unchanged.
            if (!string.IsNullOrEmpty(value) && value.Length > maxLength)
                return value.Substring(0, maxLength);

            return value;
        }

        /// <summary>
        /// Stores the checkbox state; the clustered submit path reads it after any preview.
        /// </summary>
        private void generateScriptCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (generateScriptCheckBox.Checked == true)
            {
                generateScriptOnly = true;
            }
            else
            {
                generateScriptOnly = false;
            }
        }
        #endregion CheckboxList Methods

        #region Offline-Mode UI Methods
        /// <summary>
        /// Any change clears credentials, selections, progress and status first, so toggling never
        /// keeps data from the other mode.
        /// </summary>
        private void offlineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            resetStorageCredentials();
            resetExistingVariables();
            updateProgressBarValue(0);
            updateStatus("");

            // Offline forces clustered mode and script output; the script checkbox is checked and
            // then locked, and preview is hidden.
            if (offlineCheckBox.Checked == true)
            {
                //other vars within checkbox code
                setComboBoxOfflineDefaults();

                offlineMode = true;
                isClustered = true;
                // Setting Checked fires generateScriptCheckBox_CheckedChanged, which sets
                // generateScriptOnly.
                generateScriptCheckBox.Checked = true;
                generateScriptCheckBox.Visible = true;
                generateScriptCheckBox.Enabled = false;
                storageSystemGroupBox.Visible = false;
                offlineModeGroupBox.Visible = true;
                groupNameLabel.Visible = false;
                groupNameComboBox.Visible = false;
                vserverLabel.Visible = true;
                vserverComboBox.Visible = true;
                offlineAdminVserverCheckBox.Visible = true;
                previewButton.Visible = false;
                updateStatus("Offline Mode");
            }
            else
            {
                //other vars within checkbox code
                resetComboBoxDefaults();

                offlineMode = false;
                isClustered = false;
                generateScriptCheckBox.Checked = false;
                generateScriptCheckBox.Visible = false;
                generateScriptCheckBox.Enabled = true;
                storageSystemGroupBox.Visible = true;
                offlineModeGroupBox.Visible = false;
                offlineAdminVserverCheckBox.Visible = false;
                vserverLabel.Visible = false;
                vserverComboBox.Visible = false;
                previewButton.Visible = true;
            }
        }

        /// <summary>
        /// Any non-empty text is taken as the ONTAP version and enables the inputs; no format check
        /// is made here.
        /// </summary>
        private void ontapVersionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (ValidateTextbox(ontapVersionTextBox, null))
            {
                ontapVersion = ontapVersionTextBox.Text;

                newCredentialGroupBox.Enabled = true;
                roleNameComboBox.Enabled = true;
                usernameComboBox.Enabled = true;
                passwordToCreateTextBox.Enabled = true;
                productComboBox.Enabled = true;
                roleSelectionGroupBox.Enabled = true;
                vscOntapRoleTreeView.Enabled = true;
                vscOntapRoleTreeView_v2.Enabled = true;
            }
        }

        /// <summary>
        /// Restores the online placeholders and clears their error icons.
        /// </summary>
        private void resetComboBoxDefaults()
        {
            vserverComboBox.Text = "Select Vserver";
            roleNameComboBox.Text = DEFAULT_ROLENAME_TEXT;
            usernameComboBox.Text = DEFAULT_USERNAME_TEXT;
            
            clearInvalidField(vserverComboBox);
            clearInvalidField(roleNameComboBox);
            clearInvalidField(usernameComboBox);
        }

        /// <summary>
        /// Placeholders that ask for typed values; validation compares only against the online
        /// placeholders, so these texts pass the name checks.
        /// </summary>
        private void setComboBoxOfflineDefaults()
        {
            vserverComboBox.Text = "Enter Vserver name";
            roleNameComboBox.Text = "Enter role name";
            usernameComboBox.Text = "Enter user name";
        }

        /// <summary>
        /// Checked means admin vserver; unchecked means direct vserver, which also drops console
        /// access and switches the XML subtree.
        /// </summary>
        private void offlineAdminVserverCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (offlineAdminVserverCheckBox.Checked == true)
            {
                selectedVserverType = XML_ADMIN_VSERVER;
                isDirectVserver = false;
            }
            else
            {
                selectedVserverType = XML_DIRECT_VSERVER;
                isDirectVserver = true;
            }
        }
        #endregion Offline-Mode UI Methods

        #region Enums
        /// <summary>
        /// Role identifiers compared through EnumUtils.ToString with tree node texts in the
        /// AfterCheck handler.
        /// </summary>
        public enum ontapRoles
        {
            [Description("All")]
            all = 0,
            [Description("Discovery")]
            discovery = 1,
            [Description("Create Clones")]
            create_clones = 2,
            [Description("Create Storage")]
            create_storage = 3,
            [Description("Modify Storage")]
            modify_storage = 4,
            [Description("Destroy Storage")]
            destroy_storage = 5,
            [Description("Backup-Recovery")]
            backup_recovery = 6,
            [Description("PBM")]
            pbm = 7,
        }

        /// <summary>
        /// User administration actions with matching description strings.
        /// </summary>
        public enum useradminAction
        {
            [Description("add")]
            add = 0,
            [Description("modify")]
            modify = 1,
        }

        /// <summary>
        /// Product version identifiers; vsc50 is compared by member name against
        /// selectedProductVersionID in disableUnsupportedVscOntapRoles.
        /// </summary>
        public enum vscVersion
        {
            [Description("VSC 2.0")]
            vsc20 = 0,
            [Description("VSC 2.0.1")]
            vsc201 = 1,
            [Description("VSC 2.1")]
            vsc21 = 2,
            [Description("VSC 2.1.2")]
            vsc212 = 3,
            [Description("VSC 4.0")]
            vsc40 = 4,
            [Description("VSC 4.0L1")]
            vsc40L1 = 5,
            [Description("VSC 4.1")]
            vsc41 = 6,
            [Description("VSC 4.1P1")]
            vsc41P1 = 7,
            [Description("VSC 4.2")]
            vsc42 = 8,
            [Description("VSC 4.2.1")]
            vsc421 = 9,
            [Description("VSC 5.0")]
            vsc50 = 10,
        }
        #endregion Enums

        #region Windows Form Designer generated code
        /// <summary>
        /// Controls the designer code below creates and lays out.
        /// </summary>
        private IContainer components;
        private GroupBox storageSystemGroupBox;
        private Label welcomeDescription;
        private Label controllerHostnameLabel;
        private Label controllerPasswordLabel;
        private Label controllerUsernameLabel;
        private TextBox storagePasswordTextBox;
        private TextBox storageUsernameTextBox;
        private TextBox storageHostnameTextBox;
        private Button cancelButton;
        private Button submitButton;
        public RadioButton vsc20RadioButton;
        public RadioButton vsc201RadioButton;
        public RadioButton vsc40l1RadioButton;
        public RadioButton vsc42RadioButton;
        public RadioButton vsc50RadioButton;
        private GroupBox newCredentialGroupBox;
        private Label roleNameLabel;
        private Label passwordToCreateLabel;
        private Label usernameToCreateLabel;
        private TextBox passwordToCreateTextBox;
        private ComboBox vserverComboBox;
        private GroupBox roleSelectionGroupBox;
        private Label vserverLabel;
        private Button helpButton;
        private OpenFileDialog openFileDialog1;
        private Button loginButton;
        private TreeView vscOntapRoleTreeView;
        private TreeView vscOntapRoleTreeView_v2;
        private CheckBox useSSLCheckBox;
        private TextBox portTextBox;
        private Label portLabel;
        private Label groupNameLabel;
        private ErrorProvider errorProvider1;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel;
        private Button previewButton;
        private Label welcomeHeader;
        private ComboBox groupNameComboBox;
        private ComboBox usernameComboBox;
        private ComboBox roleNameComboBox;
        private Label appVersionLabel;
        private ComboBox productComboBox;
        private ComboBox prodVersionComboBox;
        private Label productSelectionlabel;
        private GroupBox productSelectionGroupBox;
        private ToolTip roleCheckboxToolTip;
        private CheckBox generateScriptCheckBox;
        private CheckBox offlineCheckBox;
        private TextBox ontapVersionTextBox;
        private Label ONTAPVersionLabel;
        private Label offlineDescriptionLabel;
        private GroupBox offlineModeGroupBox;
        private CheckBox offlineAdminVserverCheckBox;

        /// <summary>
        /// Disposes the designer container, which owns the error provider and tooltip, before the
        /// base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two role trees, each an "All" root over role leaves in dependency order, and the
        /// second adds PBM; the AfterCheck handler's previous-node and next-node rules depend on
        /// that order. Both trees, the credential group and submit start disabled. The port
        /// defaults to 443 with SSL checked, and offline controls start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            TreeNode treeNode1 = new TreeNode("Discovery");
            TreeNode treeNode2 = new TreeNode("Create Clones");
            TreeNode treeNode3 = new TreeNode("Create Storage");
            TreeNode treeNode4 = new TreeNode("Modify Storage");
            TreeNode treeNode5 = new TreeNode("Destroy Storage");
            TreeNode treeNode6 = new TreeNode("Backup-Recovery");
            TreeNode treeNode7 = new TreeNode("All", new TreeNode[] { treeNode1, treeNode2, treeNode3, treeNode4, treeNode5, treeNode6 });
            TreeNode treeNode8 = new TreeNode("Discovery");
            TreeNode treeNode9 = new TreeNode("Create Clones");
            TreeNode treeNode10 = new TreeNode("Create Storage");
            TreeNode treeNode11 = new TreeNode("Modify Storage");
            TreeNode treeNode12 = new TreeNode("Destroy Storage");
            TreeNode treeNode13 = new TreeNode("Backup-Recovery");
            TreeNode treeNode14 = new TreeNode("PBM");
            TreeNode treeNode15 = new TreeNode("All", new TreeNode[] { treeNode8, treeNode9, treeNode10, treeNode11, treeNode12, treeNode13, treeNode14 });
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserCreator));
            this.storageSystemGroupBox = new GroupBox();
            this.portTextBox = new TextBox();
            this.portLabel = new Label();
            this.useSSLCheckBox = new CheckBox();
            this.loginButton = new Button();
            this.welcomeDescription = new Label();
            this.controllerHostnameLabel = new Label();
            this.controllerPasswordLabel = new Label();
            this.controllerUsernameLabel = new Label();
            this.storagePasswordTextBox = new TextBox();
            this.storageUsernameTextBox = new TextBox();
            this.storageHostnameTextBox = new TextBox();
            this.offlineDescriptionLabel = new Label();
            this.ontapVersionTextBox = new TextBox();
            this.ONTAPVersionLabel = new Label();
            this.cancelButton = new Button();
            this.submitButton = new Button();
            this.vsc40l1RadioButton = new RadioButton();
            this.vsc20RadioButton = new RadioButton();
            this.vsc201RadioButton = new RadioButton();
            this.vsc42RadioButton = new RadioButton();
            this.vsc50RadioButton = new RadioButton();
            this.newCredentialGroupBox = new GroupBox();
            this.usernameComboBox = new ComboBox();
            this.roleNameComboBox = new ComboBox();
            this.groupNameComboBox = new ComboBox();
            this.groupNameLabel = new Label();
            this.vserverLabel = new Label();
            this.vserverComboBox = new ComboBox();
            this.roleNameLabel = new Label();
            this.passwordToCreateLabel = new Label();
            this.usernameToCreateLabel = new Label();
            this.passwordToCreateTextBox = new TextBox();
            this.roleSelectionGroupBox = new GroupBox();
            this.previewButton = new Button();
            this.vscOntapRoleTreeView = new TreeView();
            this.vscOntapRoleTreeView_v2 = new TreeView();
            this.helpButton = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.welcomeHeader = new Label();
            this.appVersionLabel = new Label();
            this.productComboBox = new ComboBox();
            this.prodVersionComboBox = new ComboBox();
            this.productSelectionlabel = new Label();
            this.productSelectionGroupBox = new GroupBox();
            this.roleCheckboxToolTip = new ToolTip(this.components);
            this.generateScriptCheckBox = new CheckBox();
            this.offlineCheckBox = new CheckBox();
            this.offlineModeGroupBox = new GroupBox();
            this.offlineAdminVserverCheckBox = new CheckBox();
            this.storageSystemGroupBox.SuspendLayout();
            this.newCredentialGroupBox.SuspendLayout();
            this.roleSelectionGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.productSelectionGroupBox.SuspendLayout();
            this.offlineModeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // storageSystemGroupBox
            // 
            this.storageSystemGroupBox.Controls.Add(this.portTextBox);
            this.storageSystemGroupBox.Controls.Add(this.portLabel);
            this.storageSystemGroupBox.Controls.Add(this.useSSLCheckBox);
            this.storageSystemGroupBox.Controls.Add(this.loginButton);
            this.storageSystemGroupBox.Controls.Add(this.welcomeDescription);
            this.storageSystemGroupBox.Controls.Add(this.controllerHostnameLabel);
            this.storageSystemGroupBox.Controls.Add(this.controllerPasswordLabel);
            this.storageSystemGroupBox.Controls.Add(this.controllerUsernameLabel);
            this.storageSystemGroupBox.Controls.Add(this.storagePasswordTextBox);
            this.storageSystemGroupBox.Controls.Add(this.storageUsernameTextBox);
            this.storageSystemGroupBox.Controls.Add(this.storageHostnameTextBox);
            this.storageSystemGroupBox.Location = new Point(15, 47);
            this.storageSystemGroupBox.Name = "storageSystemGroupBox";
            this.storageSystemGroupBox.Size = new Size(301, 168);
            this.storageSystemGroupBox.TabIndex = 18;
            this.storageSystemGroupBox.TabStop = false;
            this.storageSystemGroupBox.Text = "Storage System";
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new Point(96, 81);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new Size(38, 20);
            this.portTextBox.TabIndex = 0;
            this.portTextBox.TabStop = false;
            this.portTextBox.Text = "443";
            this.portTextBox.TextChanged += new EventHandler(this.portTextBox_TextChanged);
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new Point(59, 85);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new Size(32, 13);
            this.portLabel.TabIndex = 1;
            this.portLabel.Text = "Port :";
            // 
            // useSSLCheckBox
            // 
            this.useSSLCheckBox.AutoSize = true;
            this.useSSLCheckBox.Checked = true;
            this.useSSLCheckBox.CheckState = CheckState.Checked;
            this.useSSLCheckBox.Location = new Point(173, 81);
            this.useSSLCheckBox.Name = "useSSLCheckBox";
            this.useSSLCheckBox.Size = new Size(66, 17);
            this.useSSLCheckBox.TabIndex = 2;
            this.useSSLCheckBox.TabStop = false;
            this.useSSLCheckBox.Text = "use SSL";
            this.useSSLCheckBox.UseVisualStyleBackColor = true;
            this.useSSLCheckBox.CheckedChanged += new EventHandler(this.useSSLCheckBox_CheckedChanged);
            // 
            // loginButton
            // 
            this.loginButton.Enabled = false;
            this.loginButton.Location = new Point(218, 133);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new Size(75, 23);
            this.loginButton.TabIndex = 3;
            this.loginButton.Text = "Login";
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new EventHandler(this.loginButton_Click);
            // 
            // welcomeDescription
            // 
            this.welcomeDescription.AutoSize = true;
            this.welcomeDescription.Location = new Point(6, 16);
            this.welcomeDescription.Name = "welcomeDescription";
            this.welcomeDescription.Size = new Size(233, 26);
            this.welcomeDescription.TabIndex = 4;
            this.welcomeDescription.Text = "Enter the storage system hostname/IP address, \r\nand the root/admin credentials.";
            // 
            // controllerHostnameLabel
            // 
            this.controllerHostnameLabel.AutoSize = true;
            this.controllerHostnameLabel.Location = new Point(6, 57);
            this.controllerHostnameLabel.Name = "controllerHostnameLabel";
            this.controllerHostnameLabel.Size = new Size(85, 13);
            this.controllerHostnameLabel.TabIndex = 5;
            this.controllerHostnameLabel.Text = "Storage system :";
            // 
            // controllerPasswordLabel
            // 
            this.controllerPasswordLabel.AutoSize = true;
            this.controllerPasswordLabel.Location = new Point(31, 138);
            this.controllerPasswordLabel.Name = "controllerPasswordLabel";
            this.controllerPasswordLabel.Size = new Size(59, 13);
            this.controllerPasswordLabel.TabIndex = 6;
            this.controllerPasswordLabel.Text = "Password :";
            // 
            // controllerUsernameLabel
            // 
            this.controllerUsernameLabel.AutoSize = true;
            this.controllerUsernameLabel.Location = new Point(26, 113);
            this.controllerUsernameLabel.Name = "controllerUsernameLabel";
            this.controllerUsernameLabel.Size = new Size(64, 13);
            this.controllerUsernameLabel.TabIndex = 7;
            this.controllerUsernameLabel.Text = "User name :";
            // 
            // storagePasswordTextBox
            // 
            this.storagePasswordTextBox.Location = new Point(96, 136);
            this.storagePasswordTextBox.Name = "storagePasswordTextBox";
            this.storagePasswordTextBox.PasswordChar = '*';
            this.storagePasswordTextBox.Size = new Size(100, 20);
            this.storagePasswordTextBox.TabIndex = 2;
            this.storagePasswordTextBox.UseSystemPasswordChar = true;
            this.storagePasswordTextBox.TextChanged += new EventHandler(this.password_TextChanged);
            this.storagePasswordTextBox.KeyPress += new KeyPressEventHandler(this.password_KeyPress);
            this.storagePasswordTextBox.Validating += new CancelEventHandler(this.password_Validating);
            // 
            // storageUsernameTextBox
            // 
            this.storageUsernameTextBox.Location = new Point(96, 110);
            this.storageUsernameTextBox.Name = "storageUsernameTextBox";
            this.storageUsernameTextBox.Size = new Size(100, 20);
            this.storageUsernameTextBox.TabIndex = 1;
            this.storageUsernameTextBox.TextChanged += new EventHandler(this.username_TextChanged);
            this.storageUsernameTextBox.Validating += new CancelEventHandler(this.username_Validating);
            // 
            // storageHostnameTextBox
            // 
            this.storageHostnameTextBox.Location = new Point(96, 54);
            this.storageHostnameTextBox.Name = "storageHostnameTextBox";
            this.storageHostnameTextBox.Size = new Size(190, 20);
            this.storageHostnameTextBox.TabIndex = 0;
            this.storageHostnameTextBox.TextChanged += new EventHandler(this.storageHostname_TextChanged);
            this.storageHostnameTextBox.Validating += new CancelEventHandler(this.storageHostname_Validating);
            // 
            // offlineDescriptionLabel
            // 
            this.offlineDescriptionLabel.AutoSize = true;
            this.offlineDescriptionLabel.Location = new Point(9, 24);
            this.offlineDescriptionLabel.Name = "offlineDescriptionLabel";
            this.offlineDescriptionLabel.Size = new Size(271, 13);
            this.offlineDescriptionLabel.TabIndex = 11;
            this.offlineDescriptionLabel.Text = "Offline mode is available only for Clustered Data ONTAP";
            // 
            // ontapVersionTextBox
            // 
            this.ontapVersionTextBox.Location = new Point(12, 76);
            this.ontapVersionTextBox.Name = "ontapVersionTextBox";
            this.ontapVersionTextBox.Size = new Size(184, 20);
            this.ontapVersionTextBox.TabIndex = 9;
            this.ontapVersionTextBox.TabStop = false;
            this.ontapVersionTextBox.Text = "Enter numeric version (e.g. 8.2.1)";
            this.ontapVersionTextBox.TextChanged += new EventHandler(this.ontapVersionTextBox_TextChanged);
            // 
            // ONTAPVersionLabel
            // 
            this.ONTAPVersionLabel.AutoSize = true;
            this.ONTAPVersionLabel.Location = new Point(9, 57);
            this.ONTAPVersionLabel.Name = "ONTAPVersionLabel";
            this.ONTAPVersionLabel.Size = new Size(161, 13);
            this.ONTAPVersionLabel.TabIndex = 10;
            this.ONTAPVersionLabel.Text = "Clustered Data ONTAP Version :";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(331, 401);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // submitButton
            // 
            this.submitButton.Enabled = false;
            this.submitButton.Location = new Point(417, 401);
            this.submitButton.Name = "submitButton";
            this.submitButton.Size = new Size(75, 23);
            this.submitButton.TabIndex = 12;
            this.submitButton.Text = "Submit";
            this.submitButton.UseVisualStyleBackColor = true;
            this.submitButton.Click += new EventHandler(this.submitButton_Click);
            // 
            // vsc40l1RadioButton
            // 
            this.vsc40l1RadioButton.Location = new Point(0, 0);
            this.vsc40l1RadioButton.Name = "vsc40l1RadioButton";
            this.vsc40l1RadioButton.Size = new Size(104, 24);
            this.vsc40l1RadioButton.TabIndex = 0;
            // 
            // vsc20RadioButton
            // 
            this.vsc20RadioButton.Location = new Point(0, 0);
            this.vsc20RadioButton.Name = "vsc20RadioButton";
            this.vsc20RadioButton.Size = new Size(104, 24);
            this.vsc20RadioButton.TabIndex = 0;
            // 
            // vsc201RadioButton
            // 
            this.vsc201RadioButton.Location = new Point(0, 0);
            this.vsc201RadioButton.Name = "vsc201RadioButton";
            this.vsc201RadioButton.Size = new Size(104, 24);
            this.vsc201RadioButton.TabIndex = 0;
            // 
            // vsc42RadioButton
            // 
            this.vsc42RadioButton.Location = new Point(0, 0);
            this.vsc42RadioButton.Name = "vsc42RadioButton";
            this.vsc42RadioButton.Size = new Size(104, 24);
            this.vsc42RadioButton.TabIndex = 0;
            // 
            // vsc50RadioButton
            // 
            this.vsc50RadioButton.Location = new Point(0, 0);
            this.vsc50RadioButton.Name = "vsc50RadioButton";
            this.vsc50RadioButton.Size = new Size(104, 24);
            this.vsc50RadioButton.TabIndex = 0;
            // 
            // newCredentialGroupBox
            // 
            this.newCredentialGroupBox.Controls.Add(this.offlineAdminVserverCheckBox);
            this.newCredentialGroupBox.Controls.Add(this.usernameComboBox);
            this.newCredentialGroupBox.Controls.Add(this.roleNameComboBox);
            this.newCredentialGroupBox.Controls.Add(this.groupNameComboBox);
            this.newCredentialGroupBox.Controls.Add(this.groupNameLabel);
            this.newCredentialGroupBox.Controls.Add(this.vserverLabel);
            this.newCredentialGroupBox.Controls.Add(this.vserverComboBox);
            this.newCredentialGroupBox.Controls.Add(this.roleNameLabel);
            this.newCredentialGroupBox.Controls.Add(this.passwordToCreateLabel);
            this.newCredentialGroupBox.Controls.Add(this.usernameToCreateLabel);
            this.newCredentialGroupBox.Controls.Add(this.passwordToCreateTextBox);
            this.newCredentialGroupBox.Enabled = false;
            this.newCredentialGroupBox.Location = new Point(15, 221);
            this.newCredentialGroupBox.Name = "newCredentialGroupBox";
            this.newCredentialGroupBox.Size = new Size(301, 169);
            this.newCredentialGroupBox.TabIndex = 0;
            this.newCredentialGroupBox.TabStop = false;
            this.newCredentialGroupBox.Text = "Username to create";
            // 
            // usernameComboBox
            // 
            this.usernameComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.usernameComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.usernameComboBox.Enabled = false;
            this.usernameComboBox.FormattingEnabled = true;
            this.usernameComboBox.Location = new Point(103, 106);
            this.usernameComboBox.Name = "usernameComboBox";
            this.usernameComboBox.Size = new Size(187, 21);
            this.usernameComboBox.Sorted = true;
            this.usernameComboBox.TabIndex = 6;
            this.usernameComboBox.Text = "Select user name";
            this.usernameComboBox.SelectedIndexChanged += new EventHandler(this.usernameComboBox_SelectedIndexChanged);
            this.usernameComboBox.Validating += new CancelEventHandler(this.usernameToCreate_Validating);
            // 
            // roleNameComboBox
            // 
            this.roleNameComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.roleNameComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.roleNameComboBox.Enabled = false;
            this.roleNameComboBox.FormattingEnabled = true;
            this.roleNameComboBox.Location = new Point(103, 79);
            this.roleNameComboBox.Name = "roleNameComboBox";
            this.roleNameComboBox.Size = new Size(187, 21);
            this.roleNameComboBox.Sorted = true;
            this.roleNameComboBox.TabIndex = 5;
            this.roleNameComboBox.Text = "Select role name";
            this.roleNameComboBox.SelectedIndexChanged += new EventHandler(this.roleNameComboBox_SelectedIndexChanged);
            this.roleNameComboBox.Validating += new CancelEventHandler(this.roleName_Validating);
            // 
            // groupNameComboBox
            // 
            this.groupNameComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.groupNameComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.groupNameComboBox.FormattingEnabled = true;
            this.groupNameComboBox.Location = new Point(103, 51);
            this.groupNameComboBox.Name = "groupNameComboBox";
            this.groupNameComboBox.Size = new Size(187, 21);
            this.groupNameComboBox.Sorted = true;
            this.groupNameComboBox.TabIndex = 4;
            this.groupNameComboBox.Text = "Select group name";
            this.groupNameComboBox.Visible = false;
            this.groupNameComboBox.SelectedIndexChanged += new EventHandler(this.groupNamecomboBox_SelectedIndexChanged);
            this.groupNameComboBox.Validating += new CancelEventHandler(this.groupName_Validating);
            // 
            // groupNameLabel
            // 
            this.groupNameLabel.AutoSize = true;
            this.groupNameLabel.Location = new Point(23, 55);
            this.groupNameLabel.Name = "groupNameLabel";
            this.groupNameLabel.Size = new Size(71, 13);
            this.groupNameLabel.TabIndex = 7;
            this.groupNameLabel.Text = "Group name :";
            this.groupNameLabel.Visible = false;
            // 
            // vserverLabel
            // 
            this.vserverLabel.AutoSize = true;
            this.vserverLabel.Location = new Point(45, 23);
            this.vserverLabel.Name = "vserverLabel";
            this.vserverLabel.Size = new Size(49, 13);
            this.vserverLabel.TabIndex = 9;
            this.vserverLabel.Text = "Vserver :";
            this.vserverLabel.Visible = false;
            // 
            // vserverComboBox
            // 
            this.vserverComboBox.FormattingEnabled = true;
            this.vserverComboBox.Location = new Point(103, 20);
            this.vserverComboBox.Name = "vserverComboBox";
            this.vserverComboBox.Size = new Size(187, 21);
            this.vserverComboBox.Sorted = true;
            this.vserverComboBox.TabIndex = 4;
            this.vserverComboBox.Text = "Select Vserver";
            this.vserverComboBox.Visible = false;
            this.vserverComboBox.SelectedIndexChanged += new EventHandler(this.vserverComboBox_SelectedIndexChanged);
            // 
            // roleNameLabel
            // 
            this.roleNameLabel.AutoSize = true;
            this.roleNameLabel.Location = new Point(30, 83);
            this.roleNameLabel.Name = "roleNameLabel";
            this.roleNameLabel.Size = new Size(64, 13);
            this.roleNameLabel.TabIndex = 10;
            this.roleNameLabel.Text = "Role name :";
            // 
            // passwordToCreateLabel
            // 
            this.passwordToCreateLabel.AutoSize = true;
            this.passwordToCreateLabel.Location = new Point(35, 135);
            this.passwordToCreateLabel.Name = "passwordToCreateLabel";
            this.passwordToCreateLabel.Size = new Size(59, 13);
            this.passwordToCreateLabel.TabIndex = 12;
            this.passwordToCreateLabel.Text = "Password :";
            // 
            // usernameToCreateLabel
            // 
            this.usernameToCreateLabel.AutoSize = true;
            this.usernameToCreateLabel.Location = new Point(30, 109);
            this.usernameToCreateLabel.Name = "usernameToCreateLabel";
            this.usernameToCreateLabel.Size = new Size(64, 13);
            this.usernameToCreateLabel.TabIndex = 13;
            this.usernameToCreateLabel.Text = "User name :";
            // 
            // passwordToCreateTextBox
            // 
            this.passwordToCreateTextBox.Enabled = false;
            this.passwordToCreateTextBox.Location = new Point(103, 132);
            this.passwordToCreateTextBox.Name = "passwordToCreateTextBox";
            this.passwordToCreateTextBox.PasswordChar = '*';
            this.passwordToCreateTextBox.Size = new Size(187, 20);
            this.passwordToCreateTextBox.TabIndex = 7;
            this.passwordToCreateTextBox.UseSystemPasswordChar = true;
            this.passwordToCreateTextBox.TextChanged += new EventHandler(this.passwordToCreate_TextChanged);
            this.passwordToCreateTextBox.Validating += new CancelEventHandler(this.passwordToCreate_Validating);
            // 
            // roleSelectionGroupBox
            // 
            this.roleSelectionGroupBox.Controls.Add(this.previewButton);
            this.roleSelectionGroupBox.Controls.Add(this.vscOntapRoleTreeView);
            this.roleSelectionGroupBox.Controls.Add(this.vscOntapRoleTreeView_v2);
            this.roleSelectionGroupBox.Location = new Point(322, 185);
            this.roleSelectionGroupBox.Name = "roleSelectionGroupBox";
            this.roleSelectionGroupBox.Size = new Size(182, 205);
            this.roleSelectionGroupBox.TabIndex = 9;
            this.roleSelectionGroupBox.TabStop = false;
            this.roleSelectionGroupBox.Text = "Select the Data ONTAP® privilege role :";
            // 
            // previewButton
            // 
            this.previewButton.Enabled = false;
            this.previewButton.Location = new Point(51, 178);
            this.previewButton.Name = "previewButton";
            this.previewButton.Size = new Size(75, 23);
            this.previewButton.TabIndex = 11;
            this.previewButton.Text = "Preview";
            this.previewButton.UseVisualStyleBackColor = true;
            this.previewButton.Click += new EventHandler(this.previewButton_Click);
            // 
            // vscOntapRoleTreeView
            // 
            this.vscOntapRoleTreeView.BackColor = SystemColors.Control;
            this.vscOntapRoleTreeView.CheckBoxes = true;
            this.vscOntapRoleTreeView.Enabled = false;
            this.vscOntapRoleTreeView.FullRowSelect = true;
            this.vscOntapRoleTreeView.Location = new Point(9, 32);
            this.vscOntapRoleTreeView.Name = "vscOntapRoleTreeView";
            treeNode1.Name = "Node1";
            treeNode1.Text = "Discovery";
            treeNode1.ToolTipText = "This role allows for the discovery of all the connected storage controllers.";
            treeNode2.Name = "Node2";
            treeNode2.Text = "Create Clones";
            treeNode2.ToolTipText = "This role allows for the creation of virtual machine (VM) clones. Includes all the privileges from Discovery";
            treeNode3.Name = "Node3";
            treeNode3.Text = "Create Storage";
            treeNode3.ToolTipText = "This role allows for the creation of volumes and logical unit number (LUNs). Includesall the privileges from Discovery and Create Clones.";
            treeNode4.Name = "Node4";
            treeNode4.Text = "Modify Storage";
            treeNode4.ToolTipText = "This role allows for the resizing and deduplicating of storage.  Includes all the privileges from Discovery, Create Clones, and Create Storage.";
            treeNode5.Name = "Node5";
            treeNode5.Text = "Destroy Storage";
            treeNode5.ToolTipText = "This role allows for the destruction of volumes and LUNs. Includes all the privileges from Discovery, Create Clones, Create Storage, and Modify Storage.";
            treeNode6.Name = "Node6";
            treeNode6.Text = "Backup-Recovery";
            treeNode6.ToolTipText = "This roles allows for the backup and restore of datastores and virtual machines (VM). Includes all the privileges from Discovery";
            treeNode7.Name = "Node0";
            treeNode7.Text = "All";
            treeNode7.ToolTipText = "Select all roles";
            this.vscOntapRoleTreeView.Nodes.AddRange(new TreeNode[] { treeNode7 });
            this.vscOntapRoleTreeView.ShowNodeToolTips = true;
            this.vscOntapRoleTreeView.Size = new Size(167, 143);
            this.vscOntapRoleTreeView.TabIndex = 12;
            this.vscOntapRoleTreeView.Visible = false;
            this.vscOntapRoleTreeView.AfterCheck += new TreeViewEventHandler(this.vscOntapRoleTreeView_AfterCheck);
            // 
            // vscOntapRoleTreeView_v2
            // 
            this.vscOntapRoleTreeView_v2.BackColor = SystemColors.Control;
            this.vscOntapRoleTreeView_v2.CheckBoxes = true;
            this.vscOntapRoleTreeView_v2.Enabled = false;
            this.vscOntapRoleTreeView_v2.FullRowSelect = true;
            this.vscOntapRoleTreeView_v2.Location = new Point(9, 32);
            this.vscOntapRoleTreeView_v2.Name = "vscOntapRoleTreeView_v2";
            treeNode8.Name = "Node1_v2";
            treeNode8.Text = "Discovery";
            treeNode8.ToolTipText = "This role allows for the discovery of all the connected storage controllers.";
            treeNode9.Name = "Node2_v2";
            treeNode9.Text = "Create Clones";
            treeNode9.ToolTipText = "This role allows for the creation of virtual machine (VM) clones. Includes all the privileges from Discovery";
            treeNode10.Name = "Node3_v2";
            treeNode10.Text = "Create Storage";
            treeNode10.ToolTipText = "This role allows for the creation of volumes and logical unit number (LUNs). Includesall the privileges from Discovery and Create Clones.";
            treeNode11.Name = "Node4_v2";
            treeNode11.Text = "Modify Storage";
            treeNode11.ToolTipText = "This role allows for the resizing and deduplicating of storage.  Includes all the privileges from Discovery, Create Clones, and Create Storage.";
            treeNode12.Name = "Node5_v2";
            treeNode12.Text = "Destroy Storage";
            treeNode12.ToolTipText = "This role allows for the destruction of volumes and LUNs. Includes all the privileges from Discovery, Create Clones, Create Storage, and Modify Storage.";
            treeNode13.Name = "Node6_v2";
            treeNode13.Text = "Backup-Recovery";
            treeNode13.ToolTipText = "This roles allows for the backup and restore of datastores and virtual machines (VM). Includes all the privileges from Discovery";
            treeNode14.Name = "Node7_v2";
            treeNode14.Text = "PBM";
            treeNode14.ToolTipText = "This role allows for policy-based management of storage using storage capabilities";
            treeNode15.Name = "Node0_v2";
            treeNode15.Text = "All";
            treeNode15.ToolTipText = "Select all roles";
            this.vscOntapRoleTreeView_v2.Nodes.AddRange(new TreeNode[] { treeNode15 });
            this.vscOntapRoleTreeView_v2.ShowNodeToolTips = true;
            this.vscOntapRoleTreeView_v2.Size = new Size(167, 143);
            this.vscOntapRoleTreeView_v2.TabIndex = 12;
            this.vscOntapRoleTreeView_v2.Visible = false;
            this.vscOntapRoleTreeView_v2.AfterCheck += new TreeViewEventHandler(this.vscOntapRoleTreeView_v2_AfterCheck);
            // 
            // helpButton
            // 
            this.helpButton.Location = new Point(55, 401);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new Size(75, 23);
            this.helpButton.TabIndex = 17;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Visible = false;
            this.helpButton.Click += new EventHandler(this.helpButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel, this.toolStripProgressBar1 });
            this.statusStrip1.Location = new Point(0, 436);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(522, 22);
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new Size(405, 17);
            this.toolStripStatusLabel.Spring = true;
            this.toolStripStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(100, 16);
            // 
            // welcomeHeader
            // 
            this.welcomeHeader.AutoSize = true;
            this.welcomeHeader.Location = new Point(12, 12);
            this.welcomeHeader.Name = "welcomeHeader";
            this.welcomeHeader.Size = new Size(265, 13);
            this.welcomeHeader.TabIndex = 16;
            this.welcomeHeader.Text = "Welcome to the RBAC User Creator for Data ONTAP®";
            // 
            // appVersionLabel
            // 
            this.appVersionLabel.AutoSize = true;
            this.appVersionLabel.Location = new Point(277, 12);
            this.appVersionLabel.Name = "appVersionLabel";
            this.appVersionLabel.Size = new Size(28, 13);
            this.appVersionLabel.TabIndex = 19;
            this.appVersionLabel.Text = "v2.7";
            // 
            // productComboBox
            // 
            this.productComboBox.Enabled = false;
            this.productComboBox.FormattingEnabled = true;
            this.productComboBox.Location = new Point(7, 66);
            this.productComboBox.Name = "productComboBox";
            this.productComboBox.Size = new Size(163, 21);
            this.productComboBox.TabIndex = 20;
            this.productComboBox.Text = "Select product";
            this.productComboBox.SelectedIndexChanged += new EventHandler(this.productComboBox_SelectedIndexChanged);
            // 
            // prodVersionComboBox
            // 
            this.prodVersionComboBox.Enabled = false;
            this.prodVersionComboBox.FormattingEnabled = true;
            this.prodVersionComboBox.Location = new Point(6, 94);
            this.prodVersionComboBox.Name = "prodVersionComboBox";
            this.prodVersionComboBox.Size = new Size(164, 21);
            this.prodVersionComboBox.TabIndex = 21;
            this.prodVersionComboBox.Text = "Select product version";
            this.prodVersionComboBox.SelectedIndexChanged += new EventHandler(this.prodVersionComboBox_SelectedIndexChanged);
            // 
            // productSelectionlabel
            // 
            this.productSelectionlabel.AutoSize = true;
            this.productSelectionlabel.Location = new Point(6, 24);
            this.productSelectionlabel.MaximumSize = new Size(160, 0);
            this.productSelectionlabel.Name = "productSelectionlabel";
            this.productSelectionlabel.Size = new Size(160, 26);
            this.productSelectionlabel.TabIndex = 22;
            this.productSelectionlabel.Text = "Select the product to create the user for";
            // 
            // productSelectionGroupBox
            // 
            this.productSelectionGroupBox.Controls.Add(this.productSelectionlabel);
            this.productSelectionGroupBox.Controls.Add(this.productComboBox);
            this.productSelectionGroupBox.Controls.Add(this.prodVersionComboBox);
            this.productSelectionGroupBox.Location = new Point(322, 47);
            this.productSelectionGroupBox.Name = "productSelectionGroupBox";
            this.productSelectionGroupBox.Size = new Size(182, 130);
            this.productSelectionGroupBox.TabIndex = 23;
            this.productSelectionGroupBox.TabStop = false;
            this.productSelectionGroupBox.Text = "Product Selection";
            // 
            // roleCheckboxToolTip
            // 
            this.roleCheckboxToolTip.AutoPopDelay = 5000;
            this.roleCheckboxToolTip.InitialDelay = 0;
            this.roleCheckboxToolTip.ReshowDelay = 0;
            // 
            // generateScriptCheckBox
            // 
            this.generateScriptCheckBox.AutoSize = true;
            this.generateScriptCheckBox.Location = new Point(12, 419);
            this.generateScriptCheckBox.Name = "generateScriptCheckBox";
            this.generateScriptCheckBox.Size = new Size(181, 17);
            this.generateScriptCheckBox.TabIndex = 13;
            this.generateScriptCheckBox.Text = "Generate commands for scripting";
            this.generateScriptCheckBox.UseVisualStyleBackColor = true;
            this.generateScriptCheckBox.Visible = false;
            this.generateScriptCheckBox.CheckedChanged += new EventHandler(this.generateScriptCheckBox_CheckedChanged);
            // 
            // offlineCheckBox
            // 
            this.offlineCheckBox.AutoSize = true;
            this.offlineCheckBox.Location = new Point(12, 396);
            this.offlineCheckBox.Name = "offlineCheckBox";
            this.offlineCheckBox.Size = new Size(86, 17);
            this.offlineCheckBox.TabIndex = 24;
            this.offlineCheckBox.Text = "Offline Mode";
            this.offlineCheckBox.UseVisualStyleBackColor = true;
            this.offlineCheckBox.CheckedChanged += new EventHandler(this.offlineCheckBox_CheckedChanged);
            // 
            // offlineModeGroupBox
            // 
            this.offlineModeGroupBox.Controls.Add(this.offlineDescriptionLabel);
            this.offlineModeGroupBox.Controls.Add(this.ontapVersionTextBox);
            this.offlineModeGroupBox.Controls.Add(this.ONTAPVersionLabel);
            this.offlineModeGroupBox.Location = new Point(15, 47);
            this.offlineModeGroupBox.Name = "offlineModeGroupBox";
            this.offlineModeGroupBox.Size = new Size(301, 168);
            this.offlineModeGroupBox.TabIndex = 8;
            this.offlineModeGroupBox.TabStop = false;
            this.offlineModeGroupBox.Text = "Offline Mode";
            this.offlineModeGroupBox.Visible = false;
            // 
            // offlineAdminVserverCheckBox
            // 
            this.offlineAdminVserverCheckBox.AutoSize = true;
            this.offlineAdminVserverCheckBox.Location = new Point(103, 46);
            this.offlineAdminVserverCheckBox.Name = "offlineAdminVserverCheckBox";
            this.offlineAdminVserverCheckBox.Size = new Size(135, 17);
            this.offlineAdminVserverCheckBox.TabIndex = 14;
            this.offlineAdminVserverCheckBox.Text = "Cluster-Admin Vserver?";
            this.offlineAdminVserverCheckBox.UseVisualStyleBackColor = true;
            this.offlineAdminVserverCheckBox.Visible = false;
            this.offlineAdminVserverCheckBox.CheckedChanged += new EventHandler(this.offlineAdminVserverCheckBox_CheckedChanged);
            // 
            // UserCreator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(522, 458);
            this.Controls.Add(this.offlineModeGroupBox);
            this.Controls.Add(this.offlineCheckBox);
            this.Controls.Add(this.generateScriptCheckBox);
            this.Controls.Add(this.appVersionLabel);
            this.Controls.Add(this.welcomeHeader);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.roleSelectionGroupBox);
            this.Controls.Add(this.newCredentialGroupBox);
            this.Controls.Add(this.storageSystemGroupBox);
            this.Controls.Add(this.submitButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.productSelectionGroupBox);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserCreator";
            this.Text = "RBAC User Creator for Data ONTAP®";
            this.storageSystemGroupBox.ResumeLayout(false);
            this.storageSystemGroupBox.PerformLayout();
            this.newCredentialGroupBox.ResumeLayout(false);
            this.newCredentialGroupBox.PerformLayout();
            this.roleSelectionGroupBox.ResumeLayout(false);
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.productSelectionGroupBox.ResumeLayout(false);
            this.productSelectionGroupBox.PerformLayout();
            this.offlineModeGroupBox.ResumeLayout(false);
            this.offlineModeGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Windows Form Designer generated code
    }
}
