// A stand-in for a NetApp Data ONTAP storage system (clustered or 7-Mode), which is a device and is not rebuilt here.
// It answers over HTTP on 127.0.0.1, at the ZAPI address, the APIs that ONTAPUserCreator calls, computed from
// the logins, roles, groups and users that it keeps in memory. Any other API fails, as ONTAP does for an API it does not know.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace StorageSystem
{
    public class Controller
    {
        private const string ZAPI_PATH = "/servlets/netapp.servlets.admin.XMLrequest_filer";
        private static readonly string[] COMMON_APIS = { "system-get-version", "system-get-ontapi-version", "system-api-list", "ems-autosupport-log" };
        private static readonly string[] CLUSTERED_APIS = { "system-cli", "vserver-get-iter", "system-node-get-iter", "security-login-role-get-iter",
            "security-login-role-create", "security-login-role-modify", "security-login-create", "security-login-get", "security-login-get-iter" };
        private static readonly string[] SEVEN_MODE_APIS = { "vfiler-list-info", "useradmin-group-list", "useradmin-role-list", "useradmin-user-list",
            "useradmin-role-add", "useradmin-group-add", "useradmin-group-modify", "useradmin-user-add", "useradmin-user-modify", "useradmin-domainuser-add" };

        private readonly bool clustered;
        private readonly string authorization;
        private readonly string version;
        private readonly string[] apis;
        private readonly HttpListener listener = new HttpListener();

        // Clustered state
        public readonly List<XElement> Vservers = new List<XElement>();
        public readonly List<XElement> Nodes = new List<XElement>();
        public readonly List<XElement> Roles = new List<XElement>();
        public readonly List<XElement> Logins = new List<XElement>();
        // 7-Mode state
        public readonly List<XElement> Vfilers = new List<XElement>();
        public readonly List<XElement> UseradminRoles = new List<XElement>();
        public readonly List<XElement> UseradminGroups = new List<XElement>();
        public readonly List<XElement> UseradminUsers = new List<XElement>();
        public readonly List<XElement> DomainUsers = new List<XElement>();
        // Both modes
        public readonly List<XElement> EmsLogs = new List<XElement>();

        public Controller(bool clustered, string user, string password, string version)
        {
            this.clustered = clustered;
            this.authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            this.version = version;
            apis = COMMON_APIS.Concat(clustered ? CLUSTERED_APIS : SEVEN_MODE_APIS).ToArray();

            if (clustered)
            {
                Vservers.Add(info("vserver-info", "vserver-name", "vs1", "vserver-type", "data"));
                Vservers.Add(info("vserver-info", "vserver-name", "cluster1", "vserver-type", "admin"));
                Vservers.Add(info("vserver-info", "vserver-name", "vs2", "vserver-type", "data"));
                Nodes.Add(info("node-details-info", "node", "cluster1-01", "node-uptime", "864000"));
                Roles.Add(role("cluster1", "admin", "DEFAULT", "all"));
                Roles.Add(role("cluster1", "readonly", "DEFAULT", "readonly"));
                foreach (string vserver in new[] { "vs1", "vs2" })
                {
                    Roles.Add(role(vserver, "vsadmin", "DEFAULT", "all"));
                    Roles.Add(role(vserver, "vsadmin-readonly", "DEFAULT", "readonly"));
                    Logins.Add(login(vserver, "vsadmin", "ontapi", "vsadmin", "true"));
                }
                Logins.Add(login("cluster1", "admin", "console", "admin", "false"));
                Logins.Add(login("cluster1", "admin", "ontapi", "admin", "false"));
            }
            else
            {
                Vfilers.Add(info("vfiler-info", "name", "vfiler0"));
                UseradminRoles.Add(new XElement("useradmin-role-info", new XElement("name", "admin"),
                    new XElement("allowed-capabilities", new XElement("useradmin-capability-info", new XElement("name", "*")))));
                UseradminGroups.Add(new XElement("useradmin-group-info", new XElement("name", "Administrators"),
                    new XElement("useradmin-roles", info("useradmin-role-info", "name", "admin"))));
                UseradminUsers.Add(new XElement("useradmin-user-info", new XElement("name", "root"),
                    new XElement("useradmin-groups", info("useradmin-group-info", "name", "Administrators"))));
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.WriteLine("usage: StorageSystem.exe PORT clustered|7-mode USER PASSWORD \"VERSION STRING\"");
                return;
            }
            new Controller(args[1] == "clustered", args[2], args[3], args[4]).Start(Int32.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine((clustered ? "Clustered" : "7-Mode") + " storage system [" + version + "] listening on http://127.0.0.1:" + port + ZAPI_PATH);
            new Thread(serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                using (HttpListenerResponse response = context.Response)
                {
                    if (context.Request.Headers["Authorization"] != authorization)
                    {
                        Console.WriteLine("401: wrong user name or password");
                        response.StatusCode = 401;
                        response.AddHeader("WWW-Authenticate", "Basic realm=\"Administrator\"");
                        continue;
                    }
                    if (context.Request.Url.AbsolutePath != ZAPI_PATH)
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    XElement netapp = XElement.Load(context.Request.InputStream);
                    foreach (XElement element in netapp.DescendantsAndSelf())
                    {
                        element.Name = element.Name.LocalName;
                    }
                    // The vfiler attribute of the envelope is only written to the console: every
                    // request is answered from the same lists, whereas 7-Mode runs a tunneled API
                    // inside the named vfiler's own context.
                    XElement request = netapp.Elements().First();
                    XElement results;
                    lock (this)
                    {
                        results = answer(request);
                    }
                    Console.WriteLine(request.Name + (netapp.Attribute("vfiler") == null ? "" : " (vfiler " + netapp.Attribute("vfiler").Value + ")") +
                        ": " + results.Attribute("status").Value + (results.Attribute("reason") == null ? "" : " - " + results.Attribute("reason").Value));
                    // The envelope version is fixed at 1.21, as is the ONTAPI version that
                    // system-get-ontapi-version reports, whatever version string the Controller
                    // was given; a real system reports the ONTAPI release it runs.
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><netapp version=\"1.21\" xmlns=\"http://www.netapp.com/filer/admin\">" +
                        results.ToString(SaveOptions.DisableFormatting) + "</netapp>");
                    response.ContentType = "text/xml; charset=utf-8";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        private XElement answer(XElement r)
        {
            string api = r.Name.LocalName;
            if (!apis.Contains(api))
            {
                return failed(13005, "Unable to find API: " + api);
            }
            XElement query = r.Element("query") == null ? null : r.Element("query").Elements().FirstOrDefault();
            switch (api)
            {
                case "system-get-version":
                    return passed(new XElement("version", version), new XElement("is-clustered", clustered ? "true" : "false"));
                case "system-get-ontapi-version":
                    return passed(new XElement("major-version", "1"), new XElement("minor-version", "21"));
                case "system-api-list":
                    return passed(new XElement("apis", apis.Select(a => info("system-api-info", "name", a))));
                case "ems-autosupport-log":
                    EmsLogs.Add(r);
                    Console.WriteLine("EMS log: " + (string)r.Element("event-description"));
                    return passed();
                case "vserver-get-iter":
                    return iter(Vservers, query);
                case "system-node-get-iter":
                    return iter(Nodes, query);
                case "security-login-role-get-iter":
                    return iter(Roles, query);
                case "security-login-get-iter":
                    return iter(Logins, query);
                case "security-login-role-create":
                    return create(Roles, role((string)r.Element("vserver"), (string)r.Element("role-name"),
                        (string)r.Element("command-directory-name"), (string)r.Element("access-level")), "vserver", "role-name", "command-directory-name");
                case "security-login-create":
                    return create(Logins, login((string)r.Element("vserver"), (string)r.Element("user-name"), (string)r.Element("application"),
                        (string)r.Element("role-name"), "false"), "vserver", "user-name", "application");
                case "security-login-role-modify":
                    XElement entry = Roles.FirstOrDefault(e => matches(e, r, "vserver", "role-name", "command-directory-name"));
                    if (entry == null)
                    {
                        return failed(15661, "entry doesn't exist");
                    }
                    entry.SetElementValue("access-level", (string)r.Element("access-level"));
                    return passed();
                case "security-login-get":
                    XElement account = Logins.FirstOrDefault(e => matches(e, r, "vserver", "user-name", "application"));
                    return account == null ? failed(16034, "entry doesn't exist") : passed(new XElement("attributes", account));
                case "vfiler-list-info":
                    return passed(new XElement("vfilers", Vfilers));
                case "useradmin-role-list":
                    return list(UseradminRoles, "useradmin-roles", (string)r.Element("role-name"), null);
                case "useradmin-group-list":
                    return list(UseradminGroups, "useradmin-groups", (string)r.Element("group-name"), "Group does not exist");
                case "useradmin-user-list":
                    return list(UseradminUsers, "useradmin-users", (string)r.Element("user-name"), "User does not exist");
                case "useradmin-role-add":
                    return put(UseradminRoles, r.Element("useradmin-role").Element("useradmin-role-info"));
                case "useradmin-group-add":
                case "useradmin-group-modify":
                    return put(UseradminGroups, r.Element("useradmin-group").Element("useradmin-group-info"));
                case "useradmin-user-add":
                case "useradmin-user-modify":
                    return put(UseradminUsers, r.Element("useradmin-user").Element("useradmin-user-info"));
                case "useradmin-domainuser-add":
                    return put(DomainUsers, new XElement("useradmin-user-info", new XElement("name", (string)r.Element("user-identifier")), r.Element("useradmin-groups")));
                default: // listed for the clustered mode's API list, but not answered here
                    return failed(13005, "Unable to find API: " + api);
            }
        }

        private static XElement iter(List<XElement> items, XElement query)
        {
            // Unlike ONTAP's get-iter APIs, this ignores max-records, tag and desired-attributes
            // and always returns every match in one reply with no next-tag. Query values are
            // compared as exact strings, so the wildcards and patterns ONTAP accepts in a query
            // match nothing here.
            List<XElement> found = items.Where(e => query == null || matches(e, query, query.Elements().Select(q => q.Name.LocalName).ToArray())).ToList();
            // as ONTAP does, no attributes-list when no record matches
            return passed(found.Count == 0 ? null : new XElement("attributes-list", found), new XElement("num-records", found.Count));
        }

        private static XElement create(List<XElement> items, XElement item, params string[] keys)
        {
            if (items.Any(e => matches(e, item, keys)))
            {
                return failed(13130, "duplicate entry");
            }
            items.Add(item);
            return passed();
        }

        private static XElement list(List<XElement> items, string listName, string name, string missing)
        {
            List<XElement> found = items.Where(e => name == null || (string)e.Element("name") == name).ToList();
            if (found.Count == 0 && name != null && missing != null)
            {
                return failed(13114, missing);
            }
            return passed(new XElement(listName, found));
        }

        private static XElement put(List<XElement> items, XElement item)
        {
            items.RemoveAll(e => (string)e.Element("name") == (string)item.Element("name"));
            items.Add(new XElement(item));
            return passed();
        }

        private static bool matches(XElement item, XElement query, params string[] keys)
        {
            return keys.All(k => (string)item.Element(k) == (string)query.Element(k));
        }

        private static XElement role(string vserver, string roleName, string commandDirectoryName, string accessLevel)
        {
            return info("security-login-role-info", "vserver", vserver, "role-name", roleName,
                "command-directory-name", commandDirectoryName, "access-level", accessLevel);
        }

        private static XElement login(string vserver, string userName, string application, string roleName, string isLocked)
        {
            return info("security-login-account-info", "vserver", vserver, "user-name", userName, "application", application,
                "authentication-method", "password", "role-name", roleName, "is-locked", isLocked);
        }

        private static XElement info(string name, params string[] childNamesAndValues)
        {
            XElement element = new XElement(name);
            for (int i = 0; i < childNamesAndValues.Length; i += 2)
            {
                element.Add(new XElement(childNamesAndValues[i], childNamesAndValues[i + 1]));
            }
            return element;
        }

        private static XElement passed(params object[] content)
        {
            return new XElement("results", new XAttribute("status", "passed"), content);
        }

        private static XElement failed(int errno, string reason)
        {
            return new XElement("results", new XAttribute("status", "failed"), new XAttribute("errno", errno), new XAttribute("reason", reason));
        }
    }
}
