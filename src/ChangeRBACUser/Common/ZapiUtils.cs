/*
 * Builds XML API requests for a storage controller with the NaServer and NaElement classes, sends
 * them and reads the replies. It covers connection setup, version and mode detection, and
 * creating, changing and looking up users, groups and roles on 7-Mode and clustered systems. The
 * caller first gets an NaServer from getNaServer and then passes it to the other methods. The
 * class keeps no state besides its logger. Most methods log each request and reply at debug level
 * and turn library exceptions into a plain Exception with a short message; a few lookups treat one
 * specific error as a "not found" answer.
 */
using log4net;
using NetApp.Manage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ONTAPUserCreator
{
    /// <summary>
    /// Every member is static and the logger is the only field, so the methods can be called in any
    /// order once an NaServer exists.
    /// </summary>
    class ZapiUtils
    {
        /// <summary>
        /// Request and reply trees go to Debug and wrapped failures go to Error, so the XML traffic
        /// appears only when debug logging is on for this type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(ZapiUtils));

        /// <summary>
        /// Sets up an NaServer for the host: port, HTTP or HTTPS transport, and login/password
        /// authentication. It logs the settings without the credentials and returns the object.
        /// This method sends no request element of its own. Any exception raised while configuring
        /// is logged and replaced by a new Exception with fixed text. For an authorization failure
        /// the library's detail goes to the log only.
        /// </summary>
        public static NaServer getNaServer(String _hostname, int _port, Boolean _useSSL, String _username, String _password)
        {
            NaServer s = null;

            try
            {
                s = new NaServer(_hostname, 1, 12);
                s.ServerType = NaServer.SERVER_TYPE.FILER;
                // The transport depends only on _useSSL and the port is set separately from _port
                // below, so the caller must choose the two together.
                if (_useSSL)
                {
                    s.TransportType = NaServer.TRANSPORT_TYPE.HTTPS;
                }
                else
                {
                    s.TransportType = NaServer.TRANSPORT_TYPE.HTTP;
                }
                s.Port = _port;
                s.Style = NaServer.AUTH_STYLE.LOGIN_PASSWORD;
                // The credentials are set on the NaServer itself. No other method in this class
                // passes them again; they all reuse the object returned here.
                s.SetAdminUser(_username, _password);

                // Only the host, server type, transport and port are logged; the user name and
                // password stay out of the log.
                logger.Debug("NaServer Hostname : " + _hostname);

                logger.Debug("NaServer Type: " + s.ServerType);
                logger.Debug("NaServer TransportType: " + s.TransportType);
                logger.Debug("NaServer Port: " + s.Port);

                // These two empty debug lines only separate this block from later log output.
                logger.Debug("");
                logger.Debug("");
            }
            catch (NaAuthException ae)
            {
                String msg = "Failed to connect: Authorization Failed";
                logger.Error(msg + ", " + ae.Message);
                throw new Exception(msg);
            }
            catch (NaApiFailedException ape)
            {
                String msg = "API FAILED: " + ape.Message;
                logger.Error(msg);
                throw new Exception(msg);
            }
            catch (Exception e)
            {
                String msg = "Error: " + e.Message;
                logger.Error(msg);
                throw new Exception(msg);
            }

            return s;
        }

        /// <summary>
        /// Sends system-get-ontapi-version and joins the reply's major-version and minor-version
        /// children with a dot. For example, major 1 and minor 21 give "1.21". The local starts as
        /// an empty string, but every path either assigns it or throws, so the empty value is never
        /// returned.
        /// </summary>
        public static String getOntapiVersion(NaServer s)
        {
            String version = "";

            try
            {
                NaElement invoke = new NaElement("system-get-ontapi-version");
                logger.Debug(invoke.ToPrettyString(""));
                NaElement output = s.InvokeElem(invoke);
                String majorVersion = output.GetChildContent("major-version");
                String minorVersion = output.GetChildContent("minor-version");
                logger.Debug(output.ToPrettyString(""));
                // C# string concatenation treats null as empty. A reply without minor-version
                // therefore gives "1." instead of throwing.
                version = majorVersion + "." + minorVersion;
                logger.Debug("Major Version: " + majorVersion);
                logger.Debug("Minor Version: " + minorVersion);
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return version;
        }

        /// <summary>
        /// Returns the reply's version text and sets isClustered from its is-clustered child. The
        /// general catch clause sorts transport and SSL failures into separate messages, which
        /// makes this the method that explains connection problems. isClustered is set to false
        /// before the try. It stays false unless the reply holds exactly "true".
        /// </summary>
        public static String getSystemVersion(NaServer s, out bool isClustered)
        {
            String systemVersion = null;

            isClustered = false;

            try
            {
                NaElement invoke = new NaElement("system-get-version");
                logger.Debug(invoke.ToPrettyString(""));
                NaElement output = s.InvokeElem(invoke);
                logger.Debug(output.ToPrettyString(""));
                systemVersion = output.GetChildContent("version");
                try
                {
                    String isClusteredValue = output.GetChildContent("is-clustered");
                    // The comparison is exact and case-sensitive, so "True" or "yes" leave
                    // isClustered false. A missing child leaves it false as well.
                    if ((isClusteredValue != null) && (isClusteredValue == "true"))
                    {
                        isClustered = true;
                    }
                }
                catch (NullReferenceException)
                {
                    // This call will fail for 7-mode controllers.  
                    // The value will stay false however, which is what we want/expect.
                }
                logger.Debug("IsClustered: " + isClustered);
                logger.Debug(@"System Version: " + systemVersion);
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);

                // GetInnerMostException also logs every nested exception's message and full text.
                // The whole chain therefore reaches the error log before any pattern below is
                // tested.
                Exception innerMostException = GetInnerMostException(e);

                // Logs the message two levels down when the chain is that deep. For a shallower
                // chain this step is skipped and only the walk above has logged it.
                if (e.InnerException != null && e.InnerException.InnerException != null)
                {
                    logger.Error(e.InnerException.InnerException.Message);
                }

                // Matches against the inner-most exception's full ToString text (type name,
                // message and stack trace), not just its message. This test runs before the
                // refused-connection test, so an EOF failure always gets the TLS message.
                if (innerMostException.ToString().Contains("Received an unexpected EOF or 0 bytes from the transport stream"))
                {
                    logger.Error("Transport Layer Security Failure: Please enable 'options tls.enable on' on the controller.");
                    throw new Exception("Transport Layer Security Failure: 'options tls.enable on' needs to be enabled.");
                }
                // The refused-connection text is also searched only in the inner-most exception.
                // The message chosen below depends on the transport this NaServer was configured
                // with.
                if (innerMostException.ToString().Contains("No connection could be made because the target machine actively refused it"))
                {
                    // Over HTTPS the caller gets the SSL hint. Over HTTP the inner-most message
                    // goes only to the log, and the caller gets a general connection message.
                    if (s.TransportType == NaServer.TRANSPORT_TYPE.HTTPS)
                    {
                        logger.Error("SSL Connection Failed: Verify port and SSL settings.");
                        throw new Exception("SSL Connection Failed: Verify port and SSL settings.");
                    }
                    else
                    {
                        logger.Error("Unable to connect: Verify connection settings. - " + innerMostException.Message);
                        throw new Exception("Unable to connect: Verify connection settings.");
                    }
                }
                // Unlike the two tests above, this one searches e.ToString(). Exception.ToString
                // includes the text of nested inner exceptions, so the phrase is found at any
                // depth of the chain.
                if (e.ToString().Contains("The handshake failed"))
                {
                    logger.Error("SSL Handshake Failed: Verify port and SSL settings.  Most likely the port number is correct, but SSL is not enabled on the controller.");
                    throw new Exception("SSL Handshake Failed: Verify SSL settings.");
                }

                // When no pattern matches, the inner-most message becomes the thrown text. The
                // caller sees the deepest recorded cause rather than the outer wrapper's message.
                throw new Exception(innerMostException.Message);
            }

            return systemVersion;
        }

        #region useradmin

        // Links:
        
        // http://library.netapp.com/ecmdocs/ECMP1640362/html/man1/na_useradmin.1.html

        // Create a role:
        // https://library.netapp.com/ecmdocs/ECMP1366845/html/man1/na_useradmin.1.html

        // Possible strings to give access:
        // https://library.netapp.com/ecmdocs/ECMP1196891/html/GUID-F2463D20-D292-4D3A-A8DB-00796AEF4371.html

        /// <summary>
        /// Creates a 7-Mode login role with the specified roleName, roleDescription, and privileges (a.k.a. capabilities)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="roleDescription"></param>
        /// <param name="privs"></param>
        public static void create7ModeLoginRole(NaServer s, string roleName, string roleDescription, List<string> privs)
        {
            // These log lines run before the try. A null privs list makes String.Join throw
            // ArgumentNullException here, and that exception escapes without being logged or
            // wrapped like the failures below.
            logger.Debug("Role Description Name : " + roleDescription);
            logger.Debug("Role Name : " + roleName);
            logger.Debug("Privs : " + String.Join(",", privs));

            try
            {
                // The request nests useradmin-role-add, then useradmin-role, then one
                // useradmin-role-info. That info element holds the allowed-capabilities list, an
                // optional comment and the name. The tree is built bottom-up and each subtree is
                // attached to its parent only after its children are added.
                NaElement useradminRoleAdd = new NaElement("useradmin-role-add");
                NaElement useradminRole = new NaElement("useradmin-role");

                NaElement useradminRoleInfo = new NaElement("useradmin-role-info");

                NaElement allowedCapabilities = new NaElement("allowed-capabilities");

                NaElement useradminCapabilityInfo;
                // Adds one useradmin-capability-info per entry, in list order. An empty privs list
                // still sends an empty allowed-capabilities element, and duplicate entries are
                // sent twice because the List keeps them.
                foreach (string priv in privs)
                {
                    useradminCapabilityInfo = new NaElement("useradmin-capability-info");
                    useradminCapabilityInfo.AddNewChild("name", priv);

                    allowedCapabilities.AddChildElement(useradminCapabilityInfo);

                    logger.Debug("UseradminCapabilityInfo: " + priv);
                }

                useradminRoleInfo.AddChildElement(allowedCapabilities);

                // The comment child is left out when roleDescription is null or empty. The group
                // and user methods below add their comment without this check.
                if (!String.IsNullOrEmpty(roleDescription))
                {
                    useradminRoleInfo.AddNewChild("comment", roleDescription);
                }


                useradminRoleInfo.AddNewChild("name", roleName);


                useradminRole.AddChildElement(useradminRoleInfo);

                useradminRoleAdd.AddChildElement(useradminRole);

                logger.Debug(useradminRoleAdd.ToPrettyString(""));

                // Nothing from the reply is returned; its content is only logged. A normal return
                // means the request succeeded.
                NaElement output = s.InvokeElem(useradminRoleAdd);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Modify a group:
        // http://library.netapp.com/ecmdocs/ECMP1155772/html/man1/na_useradmin-group-modify.1.html

        /// <summary>
        /// Modifies the designated group to include the list of specified roles/description.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleNames"></param>
        /// <param name="oldGroupName"></param>
        /// <param name="groupDescription"></param>
        public static void modify7ModeLoginGroup(NaServer s, List<string> roleNames, string oldGroupName, string groupDescription)
        {
            try
            {
                NaElement useradminGroupModify = new NaElement("useradmin-group-modify");

                NaElement useradminGroup = new NaElement("useradmin-group");

                useradminGroupModify.AddChildElement(useradminGroup);

                NaElement useradminGroupInfo = new NaElement("useradmin-group-info");

                // The comment is added even when groupDescription is null or empty, unlike the
                // guarded comment in create7ModeLoginRole.
                useradminGroupInfo.AddNewChild("comment", groupDescription);

                useradminGroupInfo.AddNewChild("name", oldGroupName);

                NaElement useradminRoles = new NaElement("useradmin-roles");

                NaElement useradminRoleInfo;
                foreach (string roleName in roleNames)
                {
                    useradminRoleInfo = new NaElement("useradmin-role-info");
                    useradminRoleInfo.AddNewChild("name", roleName);

                    useradminRoles.AddChildElement(useradminRoleInfo);
                }

                useradminGroupInfo.AddChildElement(useradminRoles);

                useradminGroup.AddChildElement(useradminGroupInfo);

                // Only the useradmin-group subtree is logged, not the outer useradmin-group-modify
                // element that is actually sent.
                logger.Debug(useradminGroup.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminGroupModify);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Create a group:
        // http://library.netapp.com/ecmdocs/ECMP1155716/html/man1/na_useradmin-group-add.1.html

        /// <summary>
        /// Create a group with the specified groupName, groupDescription, and roleNames.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleNames"></param>
        /// <param name="groupName"></param>
        /// <param name="groupDescription"></param>
        public static void create7ModeLoginGroup(NaServer s, List<string> roleNames, string groupName, string groupDescription)
        {
            try
            {
                NaElement useradminGroupAdd = new NaElement("useradmin-group-add");

                NaElement useradminGroup = new NaElement("useradmin-group");

                useradminGroupAdd.AddChildElement(useradminGroup);

                NaElement useradminGroupInfo = new NaElement("useradmin-group-info");

                useradminGroupInfo.AddNewChild("comment", groupDescription);

                useradminGroupInfo.AddNewChild("name", groupName);

                NaElement useradminRoles = new NaElement("useradmin-roles");

                NaElement useradminRoleInfo;
                // Roles keep the order of roleNames. Duplicates in the list become repeated
                // useradmin-role-info children.
                foreach (string roleName in roleNames)
                {
                    useradminRoleInfo = new NaElement("useradmin-role-info");
                    useradminRoleInfo.AddNewChild("name", roleName);

                    useradminRoles.AddChildElement(useradminRoleInfo);
                }

                useradminGroupInfo.AddChildElement(useradminRoles);

                useradminGroup.AddChildElement(useradminGroupInfo);

                // As in the modify method, the debug output shows the useradmin-group subtree
                // rather than the full useradmin-group-add request.
                logger.Debug(useradminGroup.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminGroupAdd);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Modify a user:
        // http://library.netapp.com/ecmdocs/ECMP1155614/html/man1/na_useradmin-user-modify.1.html

        /// <summary>
        /// Modifies the user specified to have a comment and membership in specified groups.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="userName"></param>
        /// <param name="usernameDescription"></param>
        /// <param name="groupNames"></param>
        public static void modify7ModeLoginUser(NaServer s, string userName, string usernameDescription, HashSet<string> groupNames)
        {
            try
            {
                NaElement useradminUserModify = new NaElement("useradmin-user-modify");

                NaElement useradminUser = new NaElement("useradmin-user");

                NaElement useradminUserInfo = new NaElement("useradmin-user-info");

                // The comment is added even when usernameDescription is null or empty.
                useradminUserInfo.AddNewChild("comment", usernameDescription);

                useradminUserInfo.AddNewChild("name", userName);

                NaElement useradminGroups = new NaElement("useradmin-groups");

                NaElement useradminGroupInfo;
                foreach (string groupName in groupNames)
                {
                    useradminGroupInfo = new NaElement("useradmin-group-info");

                    useradminGroupInfo.AddNewChild("name", groupName);

                    useradminGroups.AddChildElement(useradminGroupInfo);
                }

                useradminUserInfo.AddChildElement(useradminGroups);

                useradminUser.AddChildElement(useradminUserInfo);

                useradminUserModify.AddChildElement(useradminUser);

                logger.Debug(useradminUserModify.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminUserModify);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Create user:
        // http://library.netapp.com/ecmdocs/ECMP1155638/html/man1/na_useradmin-user-add.1.html

        /// <summary>
        /// Creates a user account using the userName, usernameDescription, password, and groupName specified.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="userName"></param>
        /// <param name="usernameDescription"></param>
        /// <param name="password"></param>
        /// <param name="groupName"></param>
        public static void create7ModeLoginUser(NaServer s, string userName, string usernameDescription, string password, string groupName)
        {
            try
            {
                NaElement useradminUserAdd = new NaElement("useradmin-user-add");

                useradminUserAdd.AddNewChild("password", password);

                NaElement useradminUser = new NaElement("useradmin-user");

                NaElement useradminUserInfo = new NaElement("useradmin-user-info");

                useradminUserInfo.AddNewChild("comment", usernameDescription);

                useradminUserInfo.AddNewChild("name", userName);

                NaElement useradminGroups = new NaElement("useradmin-groups");

                NaElement useradminGroupInfo = new NaElement("useradmin-group-info");

                useradminGroupInfo.AddNewChild("name", groupName);

                useradminGroups.AddChildElement(useradminGroupInfo);

                useradminUserInfo.AddChildElement(useradminGroups);

                useradminUser.AddChildElement(useradminUserInfo);

                useradminUserAdd.AddChildElement(useradminUser);

                // The request holds the password, so only the user part is logged.
                logger.Debug(useradminUser.ToPrettyString(""));

                // The full request, password included, is sent here; only the user subtree was
                // logged above.
                NaElement output = s.InvokeElem(useradminUserAdd);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Create domain user:
        // http://library.netapp.com/ecmdocs/ECMP1155646/html/man1/na_useradmin-domainuser-add.1.html

        /// <summary>
        /// Creates a new domain user using the specified userName, usernameDescription, password, and groupName
        /// </summary>
        /// <param name="s"></param>
        /// <param name="userName"></param>
        /// <param name="usernameDescription"></param>
        /// <param name="password"></param>
        /// <param name="groupName"></param>
        public static void create7ModeDomainUser(NaServer s, string userName, string usernameDescription, string password, string groupName)
        {
            try
            {
                NaElement useradminDomainUserAdd = new NaElement("useradmin-domainuser-add");

                useradminDomainUserAdd.AddNewChild("user-identifier", userName);

                NaElement useradminGroups = new NaElement("useradmin-groups");

                NaElement useradminGroupInfo = new NaElement("useradmin-group-info");

                useradminGroupInfo.AddNewChild("name", groupName);

                useradminGroups.AddChildElement(useradminGroupInfo);

                useradminDomainUserAdd.AddChildElement(useradminGroups);

                logger.Debug(useradminDomainUserAdd.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminDomainUserAdd);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }
        }

        // Get group list:
        // http://library.netapp.com/ecmdocs/ECMP1155700/html/man1/na_useradmin-group-list.1.html

        /// <summary>
        /// Query the controller to get a list of existing groups.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getListOf7ModeGroupNames(NaServer s)
        {
            List<String> groupNames = new List<String>();

            try
            {
                NaElement invoke = new NaElement("useradmin-group-list");

                logger.Debug(invoke.ToPrettyString(""));

                NaElement output = s.InvokeElem(invoke);

                logger.Debug(output.ToPrettyString(""));

                NaElement useradminGroups = output.GetChildByName("useradmin-groups");
                List<NaElement> useradminGroupInfos = useradminGroups.GetChildren();
                foreach (NaElement useradminGroupInfo in useradminGroupInfos)
                {
                    String groupName = useradminGroupInfo.GetChildContent("name");
                    logger.Debug("Found groupName: " + groupName);
                    groupNames.Add(groupName);
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return groupNames;
        }

        // Get role list:
        // http://library.netapp.com/ecmdocs/ECMP1155744/html/man1/na_useradmin-role-list.1.html

        /// <summary>
        /// Query the controller to get a list of existing roles.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getListOf7ModeRoleNames(NaServer s)
        {
            List<String> roleNames = new List<String>();

            try
            {
                NaElement invoke = new NaElement("useradmin-role-list");

                logger.Debug(invoke.ToPrettyString(""));

                NaElement output = s.InvokeElem(invoke);

                logger.Debug(output.ToPrettyString(""));

                NaElement useradminRoles = output.GetChildByName("useradmin-roles");
                List<NaElement> useradminRoleInfos = useradminRoles.GetChildren();
                foreach (NaElement useradminRoleInfo in useradminRoleInfos)
                {
                    String roleName = useradminRoleInfo.GetChildContent("name");
                    logger.Debug("Found roleName: " + roleName);
                    roleNames.Add(roleName);
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return roleNames;
        }

        // Get user list:
        // http://library.netapp.com/ecmdocs/ECMP1155788/html/man1/na_useradmin-user-list.1.html

        /// <summary>
        /// Query the controller to get a list of existing usernames (excluding domain users and administrative accounts).
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getListOf7ModeUsernames(NaServer s)
        {
            List<String> usernames = new List<String>();

            try
            {
                NaElement invoke = new NaElement("useradmin-user-list");

                logger.Debug(invoke.ToPrettyString(""));

                NaElement output = s.InvokeElem(invoke);

                logger.Debug(output.ToPrettyString(""));

                NaElement useradminUsers = output.GetChildByName("useradmin-users");
                List<NaElement> useradminUserInfos = useradminUsers.GetChildren();
                foreach (NaElement useradminUserInfo in useradminUserInfos)
                {
                    String username = useradminUserInfo.GetChildContent("name");
                    logger.Debug("Found userName: " + username);
                    usernames.Add(username);
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                // The controller's error number is written to the log, but the thrown message
                // carries only the text.
                logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return usernames;
        }

        /// <summary>
        /// Query the controller to get a list of existing usernames within the specified groups (domain users and administrative accounts only).
        /// </summary>
        /// <param name="s"></param>
        /// <param name="groupNames"></param>
        /// <returns></returns>
        public static List<String> getListOf7ModeDomainUsernames(NaServer s, List<String> groupNames)
        {
            List<String> usernames = new List<String>();

            // For each group, get a list of sids from the controller
            // For each sid found, perform a cifs lookup command utilizing a system-cli call to get a corresponding domain\username value

            List<String> sids = getListOf7ModeDomainSids(s, groupNames);

            foreach (String sid in sids)
            {
                // Each lookup returns zero or one name, so the final list can be shorter than the
                // sid list.
                List<String> username = queryCifsLookup(s, sid);
                usernames.AddRange(username);
            }

            return usernames;
        }

        /// <summary>
        /// Query the controller to get a list of existing sids within the specified groups (domain users and administrative accounts only).
        /// </summary>
        /// <param name="s"></param>
        /// <param name="groupNames"></param>
        /// <returns></returns>
        public static List<String> getListOf7ModeDomainSids(NaServer s, List<String> groupNames)
        {
            List<String> sids = new List<String>();

            try
            {
                NaElement useradminDomainUserGroupList;
                NaElement invoke;
                NaElement useradminDomainUsers;
                List<NaElement> useradminDomainUserInfos;
                String sid;
                // The loop variables are declared once and reassigned on each pass. Each group
                // still gets a fresh request element.
                foreach (String groupName in groupNames)
                {
                    useradminDomainUserGroupList = new NaElement("useradmin-domainuser-list");
                    useradminDomainUserGroupList.AddNewChild("group-name", groupName);

                    logger.Debug(useradminDomainUserGroupList.ToPrettyString(""));

                    invoke = s.InvokeElem(useradminDomainUserGroupList);

                    logger.Debug(invoke.ToPrettyString(""));

                    // The domain users are read from user-identifiers, not from a useradmin-users
                    // element as in the local-user listing.
                    useradminDomainUsers = invoke.GetChildByName("user-identifiers");
                    useradminDomainUserInfos = useradminDomainUsers.GetChildren();
                    foreach (NaElement useradminDomainUserInfo in useradminDomainUserInfos)
                    {
                        sid = useradminDomainUserInfo.GetChildContent("sid");
                        logger.Debug("Found Domain sid: " + sid);
                        sids.Add(sid);
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return sids;
        }

        // Perform CIFS lookup:
        // http://library.netapp.com/ecmdocs/ECMP1155820/html/man1/na_cifs_lookup.1.html

        /// <summary>
        /// Query the controller to perform a CIFS lookup to get a list of existing usernames corresponding to a given sid.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static List<String> queryCifsLookup(NaServer s, String sid)
        {
            List<String> usernames = new List<String>();

            try
            {
                StringBuilder commandToExecute = new StringBuilder();

                NaElement systemCliGet = new NaElement("system-cli");

                NaElement args = new NaElement("args");

                // Create command string and populate xml elements:
                // cifs lookup <sid>
                addCommandElement(commandToExecute, args, "cifs");
                addCommandElement(commandToExecute, args, "lookup");
                addCommandElement(commandToExecute, args, sid);

                systemCliGet.AddChildElement(args);

                logger.Debug(systemCliGet.ToPrettyString(""));

                NaElement output = s.InvokeElem(systemCliGet);

                logger.Debug(output.ToPrettyString(""));

                // The && chain short-circuits, so Int32.Parse never receives null. A non-numeric
                // result value makes Int32.Parse throw FormatException, which the general clause
                // rethrows with its message. For example, a value of "1" adds the output and "0"
                // returns an empty list.
                if ((output != null) && (output.GetChildContent("cli-result-value") != null) && (Int32.Parse(output.GetChildContent("cli-result-value")) != 0))
                {
                    // The whole cli-output text is added without parsing. Any extra text the
                    // command prints around the name becomes part of the returned string.
                    String username = output.GetChildContent("cli-output");
                    logger.Debug("Found Domain username: " + username);
                    usernames.Add(username);
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return usernames;
        }

        /// <summary>
        /// Checks to see if the username given exists on the controller.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="username"></param>
        /// <param name="existingGroupList"></param>
        /// <returns></returns>
        public static Boolean checkIf7ModeUsernameExists(NaServer s, String username, out HashSet<String> existingGroupList)
        {
            Boolean exists = false;
            existingGroupList = new HashSet<String>();

            // Use a verbose query (verbose true) which lists out details important during modification of username.

            try
            {
                NaElement useradminUserList = new NaElement("useradmin-user-list");

                useradminUserList.AddNewChild("user-name", username);
                useradminUserList.AddNewChild("verbose", "true");

                logger.Debug(useradminUserList.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminUserList);

                // Walks three named levels of the reply. If any level is missing, the chained call
                // fails and is rethrown as a general Exception rather than being treated as "user
                // absent".
                NaElement groups = output.GetChildByName("useradmin-users")
                                         .GetChildByName("useradmin-user-info")
                                         .GetChildByName("useradmin-groups");

                List<NaElement> useradminGroups = groups.GetChildren();
                foreach (NaElement useradminGroup in useradminGroups)
                {
                    existingGroupList.Add(useradminGroup.GetChildContent("name"));
                }

                // exists becomes true only after the group names have been read, so a failure
                // during the walk can never return true with a partial set.
                exists = true;

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                // This is a case-sensitive substring match on the message. Any other wording of
                // the same condition falls into the else branch and throws "Command failed".
                if (ape.Message.Contains("User does not exist"))
                {
                    // expecting this exception, so no further action taken
                    exists = false;
                    logger.Debug(username + ": User does not exist");
                }
                else
                {
                    logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return exists;

        }

        /// <summary>
        /// Checks to see if the roleName given exists on the controller.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="allowedList"></param>
        /// <returns></returns>
        public static Boolean checkIf7ModeRoleExists(NaServer s, String roleName, out List<String> allowedList)
        {
            Boolean exists = false;
            allowedList = new List<String>();

            try
            {
                NaElement useradminRoleList = new NaElement("useradmin-role-list");

                useradminRoleList.AddNewChild("role-name", roleName);

                logger.Debug(useradminRoleList.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminRoleList);

                logger.Debug(output.ToPrettyString(""));

                NaElement useradminRoles = output.GetChildByName("useradmin-roles");

                // Only this count decides existence. GetChildByName then picks a single
                // useradmin-role-info, so capabilities of any further matching entry are not read.
                if (useradminRoles.GetChildren().Count != 0)
                {
                    exists = true;

                    List<NaElement> allowedCapabilities = useradminRoles.GetChildByName("useradmin-role-info")
                                                                        .GetChildByName("allowed-capabilities")
                                                                        .GetChildren();
                    foreach (NaElement allowedCapability in allowedCapabilities)
                    {
                        allowedList.Add(allowedCapability.GetChildContent("name"));
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return exists;
        }

        /// <summary>
        /// Checks to see if the groupName given exists on the controller.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="groupName"></param>
        /// <param name="existingRoleList"></param>
        /// <returns></returns>
        public static Boolean checkIf7ModeGroupExists(NaServer s, String groupName, out List<String> existingRoleList)
        {
            Boolean exists = false;
            existingRoleList = new List<String>();

            try
            {
                NaElement useradminGroupList = new NaElement("useradmin-group-list");

                useradminGroupList.AddNewChild("group-name", groupName);
                useradminGroupList.AddNewChild("verbose", "false");

                logger.Debug(useradminGroupList.ToPrettyString(""));

                NaElement output = s.InvokeElem(useradminGroupList);

                logger.Debug(output.ToPrettyString(""));

                // A reply that lacks any of these three levels makes the chain fail and throws,
                // instead of reporting the group as absent.
                NaElement roles = output.GetChildByName("useradmin-groups")
                                        .GetChildByName("useradmin-group-info")
                                        .GetChildByName("useradmin-roles");

                List<NaElement> useradminRoles = roles.GetChildren();
                foreach (NaElement useradminRole in useradminRoles)
                {
                    logger.Debug("Found existing role " + useradminRole.GetChildContent("name"));
                    existingRoleList.Add(useradminRole.GetChildContent("name"));
                }

                // Set only after the role list has been read. A group with no roles still returns
                // true with an empty list.
                exists = true;
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                if (ape.Message.Contains("Group does not exist"))
                {
                    // expecting this exception, so no further action taken
                    exists = false;
                    logger.Debug(groupName + ": Group does not exist");
                }
                else
                {
                    logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return exists;
        }
        #endregion useradmin

        #region cmode login user

        // security-login-create
        // http://mysupport.netapp.com/NOW/public/apbu/onc-apidoc/onc-apidocs/ontap-cli-96/security-login-create.html

        /// <summary>
        /// Creates a new login user for each application within the vserver (which is a clustered vserver).
        /// </summary>
        /// <param name="s"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="roleName"></param>
        /// <param name="applications"></param>
        /// <param name="vserver"></param>
        /// <returns></returns>
        public static Boolean createCModeLoginUser(NaServer s, String username, String password, String roleName, List<String> applications, String vserver)
        {
            Boolean result = false;
            foreach (String application in applications)
            {
                result = createCModeLoginUser(s, username, password, roleName, application, vserver);
            }
            return result;
        }


        /// <summary>
        /// Creates a new login user attached to the specified application within the vserver (which is a clustered vserver).
        /// </summary>
        /// <param name="s"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="roleName"></param>
        /// <param name="application"></param>
        /// <param name="vserver"></param>
        /// <returns></returns>
        public static Boolean createCModeLoginUser(NaServer s, String username, String password, String roleName, String application, String vserver)
        {
            Boolean result = false;

            try
            {
                NaElement securityLoginCreate = new NaElement("security-login-create");

                securityLoginCreate.AddNewChild("application", application);
                securityLoginCreate.AddNewChild("authentication-method", "password");
                securityLoginCreate.AddNewChild("password", password);
                securityLoginCreate.AddNewChild("role-name", roleName);
                securityLoginCreate.AddNewChild("user-name", username);
                securityLoginCreate.AddNewChild("vserver", vserver);

                // The request holds the password, so it is not logged as a whole.
                logger.Debug("security-login-create: user-name=" + username + ", application=" + application + ", role-name=" + roleName + ", vserver=" + vserver);

                NaElement output = s.InvokeElem(securityLoginCreate);

                logger.Debug(output.ToPrettyString(""));

                result = true;
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                // This case returns false without writing anything to the log.
                if (ape.ErrorNo == 13214)
                {
                    // Skip:
                    // User cannot be modified if it has been locked for console login
                    result = false;
                }
                else if (ape.ErrorNo == 13114 || ape.ErrorNo == 13130)
                {
                    // Duplicate entry
                    result = false;
                    // The duplicate error numbers count as harmless only when the message is
                    // exactly "duplicate entry" (Equals is case-sensitive). Any other message
                    // under those numbers is logged and thrown.
                    if (ape.Message.Equals("duplicate entry"))
                    {
                        logger.Info(ape.Message);
                        logger.Info("Duplicate entry [" + username + "(application " + application + ")]");
                    }
                    else
                    {
                        logger.Error("API FAILED: " + ape.Message);
                        throw new Exception("Command failed: " + ape.Message);
                    }
                }
                else
                {
                    logger.Error("API FAILED: " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }


            return result;
        }

        #endregion

        #region cmode login role

        // Help Pages (8.1.2):
        // https://v118.library.netapp.com/olo/apb/man_html/security-login-role-create.html
        // https://v128.library.netapp.com/olo/apb/man_html/security-login-role-modify.html
        // https://v118.library.netapp.com/olo/apb/man_html/security-login-role-modify.html (command-directory-name 'login/telnet' is deprecated.)

        /// <summary>
        /// Creates login roles corresponding to the cmdDirNames list given (command directory names).  The command directory names equate to the same names found inside of the usm.conf.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="cmdDirNames"></param>
        /// <param name="accessLevel"></param>
        /// <param name="vserver"></param>
        /// <returns></returns>
        public static Boolean createCModeLoginRole(NaServer s, String roleName, List<String> cmdDirNames, String accessLevel, String vserver)
        {
            Boolean result = false;
            foreach (String cmdDirName in cmdDirNames)
            {
                // Not checking the role name since command directory names are dynamic per vserver.  Catch exception if not valid.
                result = createCModeLoginRole(s, roleName, cmdDirName, accessLevel, vserver);
            }
            return result;
        }

        /// <summary>
        /// Creates a login role with the cmd directory name given (command directory name).  The command directory name equates to the same names found inside of the usm.conf as aliases.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="cmdDirName"></param>
        /// <param name="accessLevel"></param>
        /// <param name="vserver"></param>
        /// <returns></returns>
        public static Boolean createCModeLoginRole(NaServer s, String roleName, String cmdDirName, String accessLevel, String vserver)
        {
            Boolean result = false;

            try
            {
                NaElement securityLoginRoleCreate = new NaElement("security-login-role-create");

                securityLoginRoleCreate.AddNewChild("access-level", accessLevel);
                securityLoginRoleCreate.AddNewChild("command-directory-name", cmdDirName);
                securityLoginRoleCreate.AddNewChild("role-name", roleName);
                securityLoginRoleCreate.AddNewChild("vserver", vserver);

                logger.Debug(securityLoginRoleCreate.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginRoleCreate);

                logger.Debug(output.ToPrettyString(""));

                result = true;
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                // For the duplicate error numbers with the exact message "duplicate entry", result
                // becomes true first. For access "all" it is then replaced by
                // modifyCModeLoginRole's result. That method returns true or throws, and its
                // exception leaves this catch block directly; the sibling catch (Exception) below
                // does not handle exceptions thrown inside a catch clause.
                if (ape.ErrorNo == 13114 || ape.ErrorNo == 13130)
                {
                    if (ape.Message.Equals("duplicate entry"))
                    {
                        logger.Info(ape.Message);
                        result = true;
                        logger.Info("Duplicate entry [" + cmdDirName + "(access " + accessLevel + ")]");

                        // The test is case-sensitive, so "All" does not trigger the modify call.
                        // Requesting readonly on an entry that already exists leaves that entry as
                        // it is. For example, existing all plus requested readonly returns true
                        // and the access stays all.
                        if (accessLevel.Equals("all"))
                        {
                            // Entry already exists, but is READONLY, and the new access is ALL
                            result = modifyCModeLoginRole(s, roleName, cmdDirName, accessLevel, vserver);
                        }
                    }
                }

                // result is still false for any other error number, and for the duplicate numbers
                // with a different message, so those cases throw "Command failed".
                if (!result)
                {
                    logger.Error("API FAILED: " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Modifies the access of a login role to either READONLY or ALL on a given command directory name
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="cmdDirName"></param>
        /// <param name="accessLevel"></param>
        /// <param name="vserver"></param>
        /// <returns></returns>
        public static Boolean modifyCModeLoginRole(NaServer s, String roleName, String cmdDirName, String accessLevel, String vserver)
        {
            Boolean result = false;

            try
            {
                NaElement securityLoginRoleModifyCommand = new NaElement("security-login-role-modify");

                securityLoginRoleModifyCommand.AddNewChild("vserver", vserver);
                securityLoginRoleModifyCommand.AddNewChild("role-name", roleName);
                securityLoginRoleModifyCommand.AddNewChild("command-directory-name", cmdDirName);
                securityLoginRoleModifyCommand.AddNewChild("access-level", accessLevel);

                logger.Debug(securityLoginRoleModifyCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginRoleModifyCommand);

                logger.Debug(output.ToPrettyString(""));

                result = true;
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("Modify entry [" + cmdDirName + "(access " + accessLevel + ")] failed");
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return result;
        }

        #endregion

        #region cmode login query

        //http://library.netapp.com/ecmdocs/ECMP1196869/html/GUID-BFEF7606-24D0-40A7-8A0F-FBA9EFA13E41.html
        //http://library.netapp.com/ecmdocs/ECMP1610221/html/man1/na_vserver_show.1.html

        /// <summary>
        /// Queries the specified cluster to find the cluster name (cluster-identity).
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String getClusterIdentity(NaServer s)
        {
            String foundClusterName = "";

            try
            {
                NaElement clusterIdentityGet = new NaElement("cluster-identity-get");

                logger.Debug(clusterIdentityGet.ToPrettyString(""));

                NaElement output = s.InvokeElem(clusterIdentityGet);

                logger.Debug(output.ToPrettyString(""));

                NaElement attributes = output.GetChildByName("attributes");

                List<NaElement> clusterIdentityInfo = attributes.GetChildren();

                foreach (NaElement info in clusterIdentityInfo)
                {
                    foundClusterName = info.GetChildContent("cluster-name");
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return foundClusterName;
        }

        /// <summary>
        /// Returns a list of vserver names found for a given cluster/node specific connection.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getClusteredVservers(NaServer s)
        {
            List<String> vserverNames = new List<String>();

            try
            {
                // Sample query for modifying ZAPI request to filter vserver-type:
                /*
                <vserver-get-iter>
                    <desired-attributes>
                        <vserver-info>
                            <vserver-name></vserver-name>
                            <vserver-type></vserver-type>
                        </vserver-info>
                    </desired-attributes>
                    <max-records>4096</max-records>
                    <query>
                        <vserver-info>
                            <vserver-type>cluster</vserver-type>
                            <vserver-type>admin</vserver-type>
                        </vserver-info>
                    </query>
                </vserver-get-iter>
                */
                NaElement vserverGetIterCommand = new NaElement("vserver-get-iter");

                NaElement desiredAttributes = new NaElement("desired-attributes");

                NaElement vserverInfoForDesiredAttributes = new NaElement("vserver-info");

                vserverInfoForDesiredAttributes.AddNewChild("vserver-name", "");
                vserverInfoForDesiredAttributes.AddNewChild("vserver-type", "");

                // At most 2000 records are asked for in this single call, and only this one reply
                // is read.
                vserverGetIterCommand.AddNewChild("max-records", "2000");

                desiredAttributes.AddChildElement(vserverInfoForDesiredAttributes);
                vserverGetIterCommand.AddChildElement(desiredAttributes);

                logger.Debug(vserverGetIterCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(vserverGetIterCommand);

                logger.Debug(output.ToPrettyString(""));

                NaElement clusterAndAdmin = output.GetChildByName("attributes-list");

                List<NaElement> vserverInfos = clusterAndAdmin.GetChildren();

                foreach (NaElement vserverInfo in vserverInfos)
                {
                    String name = vserverInfo.GetChildContent("vserver-name");
                    String type = vserverInfo.GetChildContent("vserver-type");
                    logger.Debug("Vserver Name = " + name + " (" + type + ")");
                    // Cluster and data vservers are listed by name; admin vservers are put first and marked with their type
                    if (type == "cluster" || type == "data")
                    {
                        vserverNames.Add(name);
                    }
                    else if (type == "admin")
                    {
                        // Each admin name is inserted at index 0, so a later admin entry ends up
                        // ahead of an earlier one. For example, replies data vs1, admin cl1 and
                        // cluster c1 give ["cl1 (admin)", "vs1", "c1"]. The " (admin)" suffix is
                        // part of the returned string. Types other than cluster, data and admin
                        // are dropped.
                        vserverNames.Insert(0, name + " (" + type + ")");
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return vserverNames;
        }

        /// <summary>
        /// Returns a list of cluster node names found for a given cluster/node specific connection.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getClusteredNodeNames(NaServer s)
        {
            List<String> nodeNames = new List<String>();

            try
            {
                NaElement nodeGetIterCommand = new NaElement("system-node-get-iter");

                NaElement desiredAttributes = new NaElement("desired-attributes");

                NaElement nodeDetailsInfo = new NaElement("node-details-info");

                nodeDetailsInfo.AddNewChild("node", "");
                nodeDetailsInfo.AddNewChild("node-uptime", "");


                nodeGetIterCommand.AddNewChild("max-records", "2000");

                desiredAttributes.AddChildElement(nodeDetailsInfo);
                nodeGetIterCommand.AddChildElement(desiredAttributes);

                logger.Debug(nodeGetIterCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(nodeGetIterCommand);

                logger.Debug(output.ToPrettyString(""));

                NaElement nodes = output.GetChildByName("attributes-list");

                List<NaElement> nodeDetailsInfos = nodes.GetChildren();

                foreach (NaElement node in nodeDetailsInfos)
                {
                    // In admin vserver, if the node-uptime element exists, then that indicates the node is online (healthy) and reachable

                    if (node.GetChildContent("node-uptime") != null)
                    {
                        logger.Debug("getClusteredNodeNames: Found online node " + node.GetChildContent("node"));
                        nodeNames.Add(node.GetChildContent("node"));
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return nodeNames;
        }

        /// <summary>
        /// Returns a list of role names for a vserver.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="vserverName"></param>
        /// <returns></returns>
        public static List<String> getListOfCModeRoleNames(NaServer s, String vserverName)
        {
            HashSet<String> roleNames = new HashSet<String>();

            try
            {
                // Sample query:
                /*
                <security-login-role-get-iter>
                  <desired-attributes>
                    <security-login-role-info>
                        <role-name></role-name>
                    </security-login-role-info>
                  </desired-attributes>
                  <max-records>4096</max-records>
                  <query>
                    <security-login-role-info>
                        <vserver>cluster-1-01</vserver>
                    </security-login-role-info>
                  </query>
                </security-login-role-get-iter >
                */
                NaElement securityLoginRoleGetIterCommand = new NaElement("security-login-role-get-iter");

                NaElement desiredAttributes = new NaElement("desired-attributes");

                NaElement securityLoginRoleInfoForDesiredAttributes = new NaElement("security-login-role-info");

                securityLoginRoleInfoForDesiredAttributes.AddNewChild("role-name", "");

                desiredAttributes.AddChildElement(securityLoginRoleInfoForDesiredAttributes);


                NaElement query = new NaElement("query");

                NaElement securityLoginRoleInfoForQuery = new NaElement("security-login-role-info");

                securityLoginRoleInfoForQuery.AddNewChild("vserver", vserverName);

                query.AddChildElement(securityLoginRoleInfoForQuery);


                securityLoginRoleGetIterCommand.AddNewChild("max-records", "2000");
                securityLoginRoleGetIterCommand.AddChildElement(desiredAttributes);
                securityLoginRoleGetIterCommand.AddChildElement(query);

                logger.Debug(securityLoginRoleGetIterCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginRoleGetIterCommand);

                logger.Debug(output.ToPrettyString(""));

                NaElement role = output.GetChildByName("attributes-list");

                List<NaElement> securityLoginRoleInfos = role.GetChildren();

                foreach (NaElement securityLoginRoleInfo in securityLoginRoleInfos)
                {
                    String roleName = securityLoginRoleInfo.GetChildContent("role-name");
                    // The command directory is read only for the log line. It is not part of the
                    // desired attributes, and the method does not use it.
                    String commandDirectoryName = securityLoginRoleInfo.GetChildContent("command-directory-name");
                    logger.Debug("Found role: " + roleName + " [" + commandDirectoryName + "]");
                    roleNames.Add(roleName);
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return roleNames.ToList();
        }

        /// <summary>
        /// Returns a list of login usernames (excluding the ones that are locked) for specified vserver.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="vserverName"></param>
        /// <returns></returns>
        public static List<String> getListOfCModeUsernames(NaServer s, String vserverName)
        {
            HashSet<String> usernames = new HashSet<String>();

            try
            {
                // Sample query:
                /*
                <security-login-get-iter>
                  <max-records>4096</max-records>
                  <query>
                    <security-login-account-info>
                      <vserver>vs0</vserver>
                      <user-name>my_new_user</user-name>
                    </security-login-account-info>
                  </query>
                </security-login-get-iter>
                */
                NaElement securityLoginGetIterCommand = new NaElement("security-login-get-iter");

                NaElement desiredAttributes = new NaElement("desired-attributes");

                NaElement securityLoginAccountInfoForDesiredAttributes = new NaElement("security-login-account-info");

                securityLoginAccountInfoForDesiredAttributes.AddNewChild("user-name", "");
                securityLoginAccountInfoForDesiredAttributes.AddNewChild("is-locked", "");
                securityLoginAccountInfoForDesiredAttributes.AddNewChild("application", "");

                desiredAttributes.AddChildElement(securityLoginAccountInfoForDesiredAttributes);


                NaElement query = new NaElement("query");

                NaElement securityLoginAccountInfoForQuery = new NaElement("security-login-account-info");

                securityLoginAccountInfoForQuery.AddNewChild("vserver", vserverName);

                query.AddChildElement(securityLoginAccountInfoForQuery);

                securityLoginGetIterCommand.AddNewChild("max-records", "2000");
                securityLoginGetIterCommand.AddChildElement(desiredAttributes);
                securityLoginGetIterCommand.AddChildElement(query);

                logger.Debug(securityLoginGetIterCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginGetIterCommand);

                logger.Debug(output.ToPrettyString(""));

                NaElement user = output.GetChildByName("attributes-list");

                List<NaElement> securityLoginAccountInfos = user.GetChildren();

                foreach (NaElement securityLoginAccountInfo in securityLoginAccountInfos)
                {
                    String username = securityLoginAccountInfo.GetChildContent("user-name");
                    String isLocked = securityLoginAccountInfo.GetChildContent("is-locked");
                    String application = securityLoginAccountInfo.GetChildContent("application");

                    // A missing is-locked value, or any text other than "true", counts as
                    // unlocked.
                    if ((isLocked != null) && (isLocked == "true"))
                    {
                        logger.Debug("Found LOCKED username: " + username + "[" + application + "]; skipping");
                    }
                    else
                    {
                        logger.Debug("Found username: " + username + "[" + application + "]");
                        usernames.Add(username);
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.ErrorNo + " " + ape.Message);
                throw new Exception("Command failed: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return usernames.ToList();
        }

        // Check if role exists: 

        /// <summary>
        /// Checks to see if the role name given exists on a given vserver and returns a list of existing privileges pertaining to it.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="roleName"></param>
        /// <param name="vserverName"></param>
        /// <param name="existingNonePrivList"></param>
        /// <param name="existingReadOnlyPrivList"></param>
        /// <param name="existingAllAccessPrivList"></param>
        /// <returns></returns>
        public static Boolean checkIfCModeRoleExists(NaServer s, String roleName, String vserverName, out HashSet<String> existingNonePrivList, out HashSet<String> existingReadOnlyPrivList, out HashSet<String> existingAllAccessPrivList)
        {

            Boolean exists = false;
            existingNonePrivList = new HashSet<String>();
            existingReadOnlyPrivList = new HashSet<String>();
            existingAllAccessPrivList = new HashSet<String>();

            try
            {
                // Sample query:
                /*
                <security-login-role-get-iter>
                  <max-records>4096</max-records>
                  <query>
                    <security-login-role-info>
                      <vserver>vs0</vserver>
                      <role-name>my_new_role</role-name>
                    </security-login-role-info>
                  </query>
                </security-login-role-get-iter>
                */
                NaElement securityLoginRoleGetIterCommand = new NaElement("security-login-role-get-iter");
                securityLoginRoleGetIterCommand.AddNewChild("max-records", "2000");

                NaElement query = new NaElement("query");

                NaElement securityLoginRoleInfoForQuery = new NaElement("security-login-role-info");

                securityLoginRoleInfoForQuery.AddNewChild("role-name", roleName);
                securityLoginRoleInfoForQuery.AddNewChild("vserver", vserverName);

                query.AddChildElement(securityLoginRoleInfoForQuery);

                securityLoginRoleGetIterCommand.AddChildElement(query);

                logger.Debug(securityLoginRoleGetIterCommand.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginRoleGetIterCommand);

                logger.Debug(output.ToPrettyString(""));

                //No attributes-list is returned when no entry matches: the role does not exist
                if (output.GetChildByName("attributes-list") == null)
                {
                    return exists;
                }

                List<NaElement> securityLoginRoleInfos = output.GetChildByName("attributes-list").GetChildren();

                // Each entry goes into exactly one set based on its own access level. For example,
                // volume readonly, volume all and lun none give all {volume}, readonly {volume}
                // before the subtraction and none {lun}.
                foreach (NaElement securityLoginRoleInfo in securityLoginRoleInfos)
                {
                    if (securityLoginRoleInfo.GetChildContent("access-level") == "all")
                    {
                        existingAllAccessPrivList.Add(securityLoginRoleInfo.GetChildContent("command-directory-name"));
                    }
                    else if (securityLoginRoleInfo.GetChildContent("access-level") == "readonly")
                    {
                        existingReadOnlyPrivList.Add(securityLoginRoleInfo.GetChildContent("command-directory-name"));
                    }
                    else
                    {
                        // Anything other than "all" or "readonly", including a missing
                        // access-level, lands in the none set.
                        existingNonePrivList.Add(securityLoginRoleInfo.GetChildContent("command-directory-name"));
                    }
                }

                //subtract any all access items from all sets
                existingReadOnlyPrivList.ExceptWith(existingAllAccessPrivList);

                // Reached only when attributes-list was present. A role whose list has no children
                // still returns true with empty sets.
                exists = true;
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                if (ape.ErrorNo == 16031)
                {
                    // expecting this exception, so no further action taken
                    logger.Debug(roleName + "(" + vserverName + ") does not exist.");
                }
                else
                {
                    logger.Error("API FAILED: " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return exists;
        }

        /// <summary>
        /// Checks to see if the login username given exists on a given vserver/application and returns the role name attached.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="username"></param>
        /// <param name="vserverName"></param>
        /// <param name="applicationName"></param>
        /// <param name="roleNameAssignedToUser"></param>
        /// <returns></returns>
        public static Boolean checkIfCModeUserExists(NaServer s, String username, String vserverName, String applicationName, out String roleNameAssignedToUser)
        {
            Boolean exists = false;
            roleNameAssignedToUser = "";

            try
            {
                NaElement securityLoginGet = new NaElement("security-login-get");

                securityLoginGet.AddNewChild("application", applicationName);
                securityLoginGet.AddNewChild("authentication-method", "password");
                securityLoginGet.AddNewChild("user-name", username);
                securityLoginGet.AddNewChild("vserver", vserverName);

                logger.Debug(securityLoginGet.ToPrettyString(""));

                NaElement output = s.InvokeElem(securityLoginGet);

                logger.Debug(output.ToPrettyString(""));

                NaElement attributes = output.GetChildByName("attributes");

                List<NaElement> securityLoginInfos = attributes.GetChildren();

                foreach (NaElement securityLoginInfo in securityLoginInfos)
                {
                    // Equals is called on the returned content. An entry without an application
                    // child gives a null there and a NullReferenceException, which the general
                    // clause rethrows.
                    if (securityLoginInfo.GetChildContent("application").Equals(applicationName))
                    {
                        roleNameAssignedToUser = securityLoginInfo.GetChildContent("role-name");
                        exists = true;
                    }
                }
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                if (ape.ErrorNo == 16034)
                {
                    // User is not found.
                    // expecting this exception, so no further action taken
                    logger.Debug(username + "(" + vserverName + ") does not exist.");
                }
                else
                {
                    logger.Error("API FAILED: " + ape.Message);
                    throw new Exception("Command failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception(e.Message);
            }

            return exists;
        }
        #endregion

        #region Check Direct or Not

        /// <summary>
        /// Gets a list of APIs that the NaServer object supports.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> getSupportedAPIs(NaServer s)
        {
            List<String> apisList = new List<String>();
            NaElement systemApiList = new NaElement("system-api-list");

            logger.Debug(systemApiList.ToPrettyString(""));

            NaElement apis = s.InvokeElem(systemApiList);

            logger.Debug(apis.ToPrettyString(""));

            List<NaElement> apisIter = apis.GetChildByName("apis").GetChildren();
            foreach (NaElement apielement in apisIter)
            {
                apisList.Add(apielement.GetChildContent("name"));
            }

            return apisList;
        }

        /// <summary>
        /// Checks to see if the server is serving content at a direct Vserver (created by RCU).
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Boolean checkIfControllerIsDirectVserver(NaServer s)
        {
            Boolean isDirectVserver = false;

            List<String> apisSupported = getSupportedAPIs(s);

            if (apisSupported == null)
            {
                return false;
            }

            Boolean systemCliNotSupported = !apisSupported.Contains("system-cli");
            Boolean aggrRenameNotSupported = !apisSupported.Contains("aggr-rename");

            Boolean volumeGetIterSupported = apisSupported.Contains("volume-get-iter");
            Boolean cloneGetIterSupported = apisSupported.Contains("volume-clone-get-iter");

            logger.Debug(@"Assessing Direct Vserver - saw " + systemCliNotSupported + " and " + aggrRenameNotSupported + " and " + volumeGetIterSupported + " and " + cloneGetIterSupported);

            if ((systemCliNotSupported)
                &&
                (aggrRenameNotSupported)
                &&
                (volumeGetIterSupported)
                &&
                (cloneGetIterSupported)
                )
            {
                isDirectVserver = true;
            }

            return isDirectVserver;
        }

        /// <summary>
        /// Gets a list of existing vfilers for a given 7-Mode host.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<String> get7ModeVfilers(NaServer s)
        {
            List<String> vfilerNames = new List<String>();

            try
            {
                NaElement vfilerListInfoCommand = new NaElement("vfiler-list-info");

                NaElement output = s.InvokeElem(vfilerListInfoCommand);

                logger.Debug(output.ToPrettyString(""));

                NaElement vfilers = output.GetChildByName("vfilers");
                List<NaElement> vfilerInfos = vfilers.GetChildren();
                foreach (NaElement vfilerInfo in vfilerInfos)
                {
                    vfilerNames.Add(vfilerInfo.GetChildContent("name"));
                }
            }
            catch (NaAuthException ae)
            {
                logger.Debug("Authorization Failed: " + ae.Message);
                throw new Exception("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                if (ape.ErrorNo == 13008)
                {
                    // "vfiler-list-info: multistore is not licensed"  
                    // For R710 LUN/Vvol arrays and 7-Mode servers, MultiStore is not licensed
                    logger.Debug("MultiStore is not licensed.");
                }
                else
                {
                    logger.Debug("API FAILED: " + ape.Message);
                    throw new Exception("API Failed: " + ape.Message);
                }
            }
            catch (Exception e)
            {
                logger.Debug(e.Message);
                throw new Exception(e.Message);
            }

            return vfilerNames;
        }

        /// <summary>
        /// Checks to see if the server is serving content at a direct Vfiler (created by RCU).
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Boolean checkIfControllerIsDirectVfiler(NaServer s)
        {
            Boolean isDirectVfiler = false;

            List<String> vfilers = get7ModeVfilers(s);

            if ((vfilers.Count == 1) && (vfilers.First() != "vfiler0"))
            {
                // It's a direct vfiler
                isDirectVfiler = true;
            }

            return isDirectVfiler;
        }

        #endregion

        #region Telemetry

        /// <summary>
        /// Sends an EMS log event log message the controller provided.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="appName"></param>
        /// <param name="appVersion"></param>
        /// <param name="message"></param>
        public static void sendEmsLog(NaServer s, String appName, String appVersion, String message)
        {
            try
            {
                NaElement emsAutosupportLog = new NaElement("ems-autosupport-log");

                emsAutosupportLog.AddNewChild("app-version", appVersion);
                // bool.ToString() yields "False" with a capital F, and that text is what the
                // request carries.
                emsAutosupportLog.AddNewChild("auto-support", false.ToString());
                emsAutosupportLog.AddNewChild("category", "UserCreation");
                // The machine name is that of the computer running this code, not the
                // controller's.
                emsAutosupportLog.AddNewChild("computer-name", Environment.MachineName);
                emsAutosupportLog.AddNewChild("event-description", message);
                emsAutosupportLog.AddNewChild("event-id", "0");
                emsAutosupportLog.AddNewChild("event-source", appName);
                emsAutosupportLog.AddNewChild("log-level", "6");

                logger.Debug(emsAutosupportLog.ToPrettyString(""));

                NaElement output = s.InvokeElem(emsAutosupportLog);

                logger.Debug(output.ToPrettyString(""));
            }
            catch (NaAuthException ae)
            {
                logger.Error("Authorization Failed: " + ae.Message);
            }
            catch (NaApiFailedException ape)
            {
                logger.Error("API FAILED: " + ape.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Gets the inner-most exception associated with a particular Exception.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static Exception GetInnerMostException(Exception e)
        {
            Exception innerMostException = e;

            while (innerMostException.InnerException != null)
            {
                innerMostException = innerMostException.InnerException;

                logger.Error("GetInnerMostException: " + innerMostException.Message);
                logger.Error("GetInnerMostException: " + innerMostException.ToString());
            }

            return innerMostException;
        }

        /// <summary>
        /// Formats an XML element operation to be used in the arguments section of a command call.
        /// </summary>
        /// <param name="commandToExecute"></param>
        /// <param name="argsElement"></param>
        /// <param name="item"></param>
        static void addCommandElement(StringBuilder commandToExecute, NaElement argsElement, string item)
        {
            commandToExecute.Append(item);
            commandToExecute.Append(" ");
            argsElement.AddNewChild("arg", item);
        }

    }
}
