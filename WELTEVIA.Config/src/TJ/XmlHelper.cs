/*
 * Writes ConfigItem settings to XML files and reads two parameter item types back from them.
 * Saving hands the item and its own XmlRootName to XMLParser, so each item type chooses its root
 * element. Both loaders follow one pattern. They read the file as text in the default encoding,
 * replace each line holding one element with an empty tag, and then deserialize the rebuilt text
 * with XmlSerializer. Any failure returns null instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using WELTEVIA.Model.DevParam;
using VSBase;

namespace WELTEVIA.Config.TJ
{
    public static class XmlHelper
    {
        /// <summary>
        /// 保存到xml
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="fileFullName"></param>
        public static void SaveToXml<T>(T t, string fileFullName) where T : ConfigItem
        {
            // XMLParser takes the file name first and the object second, the reverse of this
            // method's parameter order.
            XMLParser.SaveToXml(fileFullName,t, t.XmlRootName);
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static DPItemVersionInfo LoadVersionInfo(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, Encoding.Default);
                string content = "";
                StringBuilder s = new StringBuilder();
                while (((content = sr.ReadLine()) != null))
                {
                    // The whole line is swapped for an empty element, so the logo content never
                    // reaches the deserializer. Any other markup on that same line is lost as
                    // well.
                    if (content.Contains("<logo>"))
                        s.AppendLine("<logo/>");
                    else
                        s.AppendLine(content);

                }
                fs.Close();
                sr.Close();
                // Deserializing the rebuilt string, not the file, is what lets the edited lines
                // take effect.
                using (var stringReader = new StringReader(s.ToString()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DPItemVersionInfo));
                    return serializer.Deserialize(stringReader) as DPItemVersionInfo;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static DPItemIOSet LoadIOSet(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, Encoding.Default);
                string content = "";
                StringBuilder s = new StringBuilder();
                while (((content = sr.ReadLine()) != null))
                {
                    // Same line replacement as the version loader, here emptying <name>. The
                    // returned item never carries the name text that stood on that line.
                    if (content.Contains("<name>"))
                        s.AppendLine("<name/>");
                    else
                        s.AppendLine(content);

                }
                fs.Close();
                sr.Close();
                using (var stringReader = new StringReader(s.ToString()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DPItemIOSet));
                    return serializer.Deserialize(stringReader) as DPItemIOSet;
                }
            }
            catch (Exception)
            {
                // A missing file, a read error, or XML that doesn't match DPItemIOSet all end here
                // as null, so callers must check for null.
                return null;
            }
        }
    }
}
