// A stand-in for NetApp's Manageability SDK (NetApp.Manage), which no registry serves.
// It holds only the members that ONTAPUserCreator calls, and talks ZAPI for real:
// each request is POSTed as XML over HTTP or HTTPS to the storage system, and its answer is read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace NetApp.Manage
{
    public class NaServer
    {
        public enum SERVER_TYPE { FILER }
        public enum TRANSPORT_TYPE { HTTP, HTTPS }
        public enum AUTH_STYLE { LOGIN_PASSWORD }

        private readonly string host;
        private readonly int majorVersion;
        private readonly int minorVersion;
        private string user;
        private string password;
        private string vfiler;

        public NaServer(string host, int majorVersion, int minorVersion)
        {
            this.host = host;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
        }

        public SERVER_TYPE ServerType { get; set; }
        public TRANSPORT_TYPE TransportType { get; set; }
        public int Port { get; set; }
        public AUTH_STYLE Style { get; set; }

        public void SetAdminUser(string user, string password)
        {
            this.user = user;
            this.password = password;
        }

        public void SetVfilerTunneling(string vfiler)
        {
            this.vfiler = vfiler;
        }

        public NaElement InvokeElem(NaElement request)
        {
            string scheme = TransportType == TRANSPORT_TYPE.HTTPS ? "https" : "http";
            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(scheme + "://" + host + ":" + Port + "/servlets/netapp.servlets.admin.XMLrequest_filer");
            web.Method = "POST";
            web.ContentType = "text/xml; charset=utf-8";
            web.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));

            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><netapp version=\"" + majorVersion + "." + minorVersion +
                "\" xmlns=\"http://www.netapp.com/filer/admin\"" + (vfiler == null ? "" : " vfiler=\"" + SecurityElement.Escape(vfiler) + "\"") +
                ">" + request.ToPrettyString("") + "</netapp>";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            XmlDocument answer = new XmlDocument();
            try
            {
                using (Stream stream = web.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                using (WebResponse response = web.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    answer.Load(stream);
                }
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new NaAuthException("Authorization failed for user " + user, e);
            }

            XmlElement results = answer.DocumentElement.ChildNodes.OfType<XmlElement>().First(e => e.LocalName == "results");
            if (results.GetAttribute("status") != "passed")
            {
                throw new NaApiFailedException(results.GetAttribute("reason"), Int32.Parse(results.GetAttribute("errno")));
            }
            return NaElement.fromXml(results);
        }
    }

    public class NaElement
    {
        private readonly string name;
        private string content;
        private readonly List<NaElement> children = new List<NaElement>();

        public NaElement(string name)
        {
            this.name = name;
        }

        public void AddNewChild(string name, string content)
        {
            children.Add(new NaElement(name) { content = content });
        }

        public void AddChildElement(NaElement child)
        {
            children.Add(child);
        }

        public NaElement GetChildByName(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public string GetChildContent(string name)
        {
            NaElement child = GetChildByName(name);
            return child == null ? null : child.content;
        }

        public List<NaElement> GetChildren()
        {
            return new List<NaElement>(children);
        }

        public string ToPrettyString(string indent)
        {
            if (children.Count == 0)
            {
                return indent + "<" + name + ">" + SecurityElement.Escape(content ?? "") + "</" + name + ">\n";
            }
            return indent + "<" + name + ">\n" + string.Concat(children.Select(c => c.ToPrettyString(indent + "\t"))) + indent + "</" + name + ">\n";
        }

        internal static NaElement fromXml(XmlElement xml)
        {
            NaElement element = new NaElement(xml.LocalName);
            List<XmlElement> xmlChildren = xml.ChildNodes.OfType<XmlElement>().ToList();
            if (xmlChildren.Count == 0)
            {
                element.content = xml.InnerText;
            }
            element.children.AddRange(xmlChildren.Select(fromXml));
            return element;
        }
    }

    public class NaAuthException : Exception
    {
        public NaAuthException(string message, Exception inner) : base(message, inner) { }
    }

    public class NaApiFailedException : Exception
    {
        public NaApiFailedException(string reason, int errorNo) : base(reason)
        {
            ErrorNo = errorNo;
        }

        public int ErrorNo { get; private set; }
    }
}
