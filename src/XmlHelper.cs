/*
 * Static helpers that load XML files with LINQ to XML and pull out elements and attribute values.
 * The path-based readers open the file read-only with shared read access and return null when the
 * file does not exist. The XDocument and XElement overloads let a caller load a file once and
 * query it many times. Name lookups return the first matching element in document order, and the
 * attribute helpers differ only in what they return when nothing is found.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace CaldaRen
{
    /// <summary>
    /// XML读取操作
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// 读取XML
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static XDocument ReadXml(string path)
        {
            if (File.Exists(path))
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return XDocument.Load(fs);
                }
            }
            return null;
        }

        /// <summary>
        /// 读取符合某个名称的XML
        /// </summary>
        /// <param name="path"></param>
        /// <param name="xname"></param>
        public static XElement ReadXml(string path, string xname)
        {
            if (File.Exists(path))
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var xdoc = XDocument.Load(fs);
                    // Descendants searches the whole tree, not only direct children; a plain
                    // string name carries no XML namespace, so elements in a namespace do not
                    // match.
                    return xdoc.Descendants(xname).FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// 读取符合某个名称和某个属性名称的XML
        /// </summary>
        /// <param name="path"></param>
        /// <param name="xname"></param>
        /// <param name="aname"></param>
        /// <returns></returns>
        public static string ReadXml(string path, string xname, string aname)
        {
            if (File.Exists(path))
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var xdoc = XDocument.Load(fs);
                    var ds = xdoc.Descendants(xname).FirstOrDefault();
                    // A missing element and a missing attribute both fall through to the null
                    // return below, so callers cannot tell the two cases apart.
                    var ddd = ds == null ? null : ds.Attribute(aname);
                    if (ddd != null)
                    {
                        return ddd.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 读取文件XElement结点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static XElement GetXElementByPath(string path)
        {
            if (File.Exists(path))
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // XElement.Load returns the root element itself, whereas ReadXml(path) wraps
                    // it in a document.
                    return XElement.Load(fs);
                }
            }

            return null;
        }

        /// <summary>
        /// 写入XML
        /// </summary>
        /// <param name="path"></param>
        /// <param name="doc"></param>
        public static void WriteXml(string path, XDocument doc)
        {
            // Save creates or overwrites the file at path; unlike the readers, this method makes
            // no existence check.
            doc.Save(path);
        }

        public static XElement GetXElementFromXDocument(XDocument doc, string xname)
        {
            if (doc == null)
            {
                return null;
            }
            return doc.Descendants(xname).FirstOrDefault();
        }
        public static string GetXAttributeValue(XElement element, string aname)
        {
            // Returns an empty string, not null, when the element or attribute is absent, which
            // differs from the three-argument ReadXml.
            string ret = "";
            if (element != null)
            {
                var ddd = element.Attribute(aname);
                if (ddd != null)
                {
                    ret = ddd.Value;
                }
            }
            return ret;
        }

        public static XElement GetChildNode(XElement element, string xname)
        {
            if (element == null)
            {
                return null;
            }
            // Element looks only at direct children and returns the first match or null, whereas
            // the other lookups here search all descendants.
            return element.Element(xname) ;
        }
    }
}
