/*
 * Answers queries against a privilege catalogue kept in the XML file named by XML_FILE. Every
 * lookup reloads and parses that file, with DTD and entity resolution turned off, so nothing is
 * cached between calls. XPath results come back as lists of inner text, single attribute values,
 * attribute lists or id-to-description maps. getOntapDependentNodes filters nodes by a version
 * rule in their value attribute and returns narrower XPath strings that callers can pass back into
 * the other lookups. Version checks go through System.Version comparison.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace ONTAPUserCreator
{
    class ImportPrivs
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ImportPrivs));
        /// <summary>
        /// A relative name resolved against the process working directory; it is a mutable static,
        /// so changing it redirects every later lookup.
        /// </summary>
        internal static string XML_FILE = "ontapPrivs.xml";

        /// <summary>
        /// Parses the whole file into a DOM; the reader is disposed before returning, so the file
        /// is not held open afterwards.
        /// </summary>
        private static XmlDocument loadOntapPrivXML()
        {
            XmlDocument doc = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(XML_FILE))
            {
                // A null resolver stops the reader from fetching external DTDs or entities named
                // in the file.
                reader.XmlResolver = null;
                doc.Load(reader);
            }
            return doc;
        }

        /// <summary>
        /// Streams the file and collects the value of every Text node in document order, echoing
        /// each to the console; whitespace-only runs and CDATA arrive as other node types and are
        /// left out.
        /// </summary>
        public static List<string> readFromXml() {
           List<string> list = new List<string>();
            XmlTextReader reader = new XmlTextReader(XML_FILE);
            reader.XmlResolver = null;

            // Loop through the XML nodes
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Text: //display text content
                        Console.WriteLine(reader.Value);
                        list.Add(reader.Value);
                        break;
                    case XmlNodeType.Element: //for generic XML nodes
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.EndElement:
                        break;
                }
            }
            reader.Close();

            return list;
        }

        private static XmlNodeList getXmlNodeList(string xpath)
        {
            logger.Debug("xpath: " + xpath);
            XmlDocument doc = loadOntapPrivXML();
            XmlNodeList nodelist = doc.SelectNodes(xpath);
            return nodelist;
        }

        public static List<string> getOntapDependentNodes(string xpath, string ontapVersion, string innerChildType) {
            List<string> list = new List<string>();

            XmlNodeList nodelist = getXmlNodeList(xpath);
            bool valid = false;
            string valueString = null;
            string value = null;
            foreach (XmlNode node in nodelist)
            {
                // Reset on each pass so that a value holding both "-" and "+" is rejected rather
                // than inheriting the previous node's result.
                valid = false;
                value = node.Attributes["value"].Value;
                valueString = value;
                Console.WriteLine(valueString);
                if (!(valueString.Contains("-") && valueString.Contains("+")))
                {
                    if (valueString.Contains("-"))
                    {
                        // "-" marks a highest version: "9.5-" becomes "9.5" and matches 9.5 or
                        // lower, so an ontapVersion of 9.8 is rejected.
                        valueString = valueString.Replace("-", string.Empty);
                        valid = isOntapVersionLessThanOrEqual(ontapVersion, valueString);
                    }
                    else if (valueString.Contains("+"))
                    {
                        // "+" marks a lowest version: "9.6+" becomes "9.6", and since 9.8 >= 9.6
                        // the node is kept.
                        valueString = valueString.Replace("+", string.Empty);
                        valid = isOntapVersionGreaterThanOrEqual(ontapVersion, valueString);
                    }
                    else
                    {   
                        // With no sign, or with "=", the value is treated like "+": "=9.8" admits
                        // 9.8 and anything newer.
                        if (valueString.Contains("=")){
                            valueString = valueString.Replace("=", string.Empty);
                        }
                        valid = isOntapVersionGreaterThanOrEqual(ontapVersion, valueString);
                    }
                }
                if (valid) {
                    logger.Debug("Found ONTAP dependent xpath: " + xpath + "[@value='" + value + "']" + innerChildType);
                    list.Add(xpath + "[@value='" + value + "']" + innerChildType);
                }   
            }
            return list;
        }

        /// <summary>
        /// Both strings must parse as System.Version, meaning two to four dot-separated integers
        /// such as "9.8"; a lone "9" or a text suffix throws. Components compare numerically from
        /// left to right, so "9.10" is newer than "9.9".
        /// </summary>
        private static int compareOntapVersions(string ontapVersion, string ontapVersionToCompare)
        {
            Version v1 = new Version(ontapVersion);
            Version v2 = new Version(ontapVersionToCompare);
            return v1.CompareTo(v2);
            
        }

        public static bool isOntapVersionEqual(string ontapVersion, string ontapVersionToCompare)
        {
            int val = compareOntapVersions(ontapVersion, ontapVersionToCompare);
            logger.Debug("Comparing ontapVersion[" + ontapVersion + "] to ontapVersionToCompare[" + ontapVersionToCompare + "]=" + val);
            return val == 0;
        }

        public static bool isOntapVersionGreaterThanOrEqual(string ontapVersion, string ontapVersionToCompare)
        {
            int val = compareOntapVersions(ontapVersion, ontapVersionToCompare);
            logger.Debug("Comparing ontapVersion[" + ontapVersion + "] to ontapVersionToCompare[" + ontapVersionToCompare + "]=" + val);
            return val >= 0;
        }

        public static bool isOntapVersionLessThanOrEqual(string ontapVersion, string ontapVersionToCompare)
        {
            int val = compareOntapVersions(ontapVersion, ontapVersionToCompare);
            logger.Debug("Comparing ontapVersion[" + ontapVersion + "] to ontapVersionToCompare[" + ontapVersionToCompare + "]=" + val);
            return val <= 0;
        }

        /// <summary>
        /// Returns an empty list when nothing matches.
        /// </summary>
        public static List<string> readFromXml(string xpath) {
            XmlNodeList nodelist = getXmlNodeList(xpath);
            logger.Debug("xpath: " + xpath + " count: " + nodelist.Count);
            return readNodeList(nodelist);
        }

        private static List<string> readNodeList(XmlNodeList list) {
            List<string> nodeList = new List<string>();
            foreach (XmlNode node in list)
            {
                if (node != null)
                {
                    // InnerText joins all descendant text, so an element with several children
                    // yields one concatenated string.
                    nodeList.Add(node.InnerText);
                }
            }
            return nodeList;
        }

        private static String readNodeType(XmlElement node)
        {
            MessageBox.Show(node.GetType().ToString());
            return null;
        }

        //Check if exists
        public static bool doesDefaultXmlPrivsFileExist() {
            // File.Exists resolves the relative name against the working directory and returns
            // false on access errors as well as when the file is absent.
            if (File.Exists(XML_FILE))
            {
                // File exists
                Console.WriteLine("The file exists.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads from the first node the xpath selects in document order; if nothing matches or the
        /// attribute is absent, the lookup throws.
        /// </summary>
        public static string getXmlNodeID(string xpath) {
            logger.Debug(xpath);
            string attrValue = null;
            XmlDocument doc = loadOntapPrivXML();
            XmlNode node = doc.SelectSingleNode(xpath);
            attrValue = node.Attributes["id"].Value;
            return attrValue;
        }

        /// <summary>
        /// Follows the same first-match rule as getXmlNodeID, but reads description.
        /// </summary>
        public static string getXmlNodeDescription(string xpath)
        {
            logger.Debug(xpath);
            string attrValue = null;
            XmlDocument doc = loadOntapPrivXML();
            XmlNode node = doc.SelectSingleNode(xpath);
            attrValue = node.Attributes["description"].Value;
            return attrValue;
        }

        /// <summary>
        /// Follows the same first-match rule as getXmlNodeID, but reads label.
        /// </summary>
        public static string getXmlNodeLabel(string xpath) {
            logger.Debug(xpath);
            string attrValue = null;
            XmlDocument doc = loadOntapPrivXML();
            XmlNode node = doc.SelectSingleNode(xpath);
            attrValue = node.Attributes["label"].Value;
            return attrValue;
        }

        public static List<string> getXmlNodes(string xpath, string attr)
        {
            logger.Debug(xpath);
            List<string> nameList = new List<string>();
            XmlNodeList nodelist = getXmlNodeList(xpath);
            foreach (XmlNode node in nodelist)
            {
                // Nodes without an attribute collection, such as text or comment nodes, are
                // skipped.
                if (node.Attributes != null) { 
                    nameList.Add(node.Attributes[attr].Value);
                    // The log line also reads label and id, so every matched element needs those
                    // attributes in addition to attr.
                    logger.Debug("Found " + node.Attributes["label"].Value + "(" + node.Attributes["id"].Value + ") - " + node.ToString());
                }
            }
            return nameList;
        }

        public static List<string> getXmlNodesContainingNode(string xpath, string attr, string nodeNameToFilter)
        {
            logger.Debug(xpath);
            List<string> nameList = new List<string>();
            XmlNodeList nodelist = getXmlNodeList(xpath);
            foreach (XmlNode node in nodelist)
            {
                // InnerXml.Contains is a plain substring test on the child markup, so
                // nodeNameToFilter matches inside element names, attribute values or text alike.
                if (node.Attributes != null && node.InnerXml.Contains(nodeNameToFilter)) {
                    nameList.Add(node.Attributes[attr].Value);
                    logger.Debug("Found " + node.Attributes["label"].Value + "(" + node.Attributes["id"].Value + ")");
                }
            }
            return nameList;
        }

        public static Dictionary<string, string> getXmlNodesMap(string xpath, string attr, string descriptionAttr)
        {
            logger.Debug(xpath);

            Dictionary<string, string> nameMap = new Dictionary<string, string>();
            XmlNodeList nodelist = getXmlNodeList(xpath);
            foreach (XmlNode node in nodelist)
            {
                if (node.Attributes != null)
                {
                    string id = node.Attributes[attr].Value;
                    string idDescription = node.Attributes[descriptionAttr].Value;
                    // Dictionary.Add throws on a repeated key, so attr values must be unique
                    // across the matched nodes.
                    nameMap.Add(id, idDescription);
                    logger.Debug("Found " + id + "(" + idDescription + ")");
                }
            }
            return nameMap;
        }
    }
}
