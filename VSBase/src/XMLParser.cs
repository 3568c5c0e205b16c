using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace VSBase
{
    /// <summary>
    /// XML 保存：the object is written with the given root element name (a device parameter
    /// item's XmlRootName), as UTF-8, replacing the file.
    /// </summary>
    public static class XMLParser
    {
        public static void SaveToXml(string fileFullName, object obj, string rootName)
        {
            XmlSerializer xs = new XmlSerializer(obj.GetType(), new XmlRootAttribute(rootName));
            using (var sw = new StreamWriter(File.Create(fileFullName), Encoding.UTF8))
            {
                xs.Serialize(sw, obj);
            }
        }
    }
}
