using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The default culture's language file, as the client's build puts it in Languages\ beside the
    /// program (the tests reference the client, so it lands beside them too). Every key that the
    /// parts' code or XAML look up by a literal name must be in it, once:
    /// GetLanguageText("key") / GetLangText("key") (also GetLangText(this, "key") and the two
    /// literals of GetLangText(cond ? "a" : "b")), and {DynamicResource key} set on a text
    /// property (Content, Header, Text, Title, ToolTip); DynamicResources on other properties are
    /// brushes, styles and icons of the skin. Keys built from enum values are not scanned.
    /// </summary>
    public class LanguageFileTests
    {
        private static readonly Regex CodeLookup = new Regex(
            @"(?:GetLanguageText|GetLangText)\(\s*(?:this\s*,\s*)?""([^""\\]*)""\s*\)" +
            @"|(?:GetLanguageText|GetLangText)\([^()""]*\?\s*""([^""\\]*)""\s*:\s*""([^""\\]*)""\s*\)");

        private static readonly Regex XamlLookup = new Regex(
            @"([\w.:]+)\s*=\s*""\{DynamicResource\s+([^}\s]+)\s*\}""");

        private static readonly string[] TextProperties = { "Content", "Header", "Text", "Title", "ToolTip" };

        [Fact]
        public void Every_key_looked_up_by_name_is_in_the_shipped_language_file()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", "zh-CN.xaml");
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var keys = XDocument.Load(file).Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToList();
            Assert.Empty(keys.GroupBy(k => k).Where(g => g.Count() > 1).Select(g => g.Key));

            var wanted = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var cs in TestServices.Sources(".cs"))
                foreach (Match m in CodeLookup.Matches(File.ReadAllText(cs)))
                    foreach (Group g in m.Groups.Cast<Group>().Skip(1).Where(g => g.Success))
                        wanted.Add(g.Value);
            foreach (var xaml in TestServices.Sources(".xaml"))
                foreach (Match m in XamlLookup.Matches(File.ReadAllText(xaml)))
                    if (TextProperties.Contains(m.Groups[1].Value.Split('.', ':').Last()))
                        wanted.Add(m.Groups[2].Value);

            Assert.True(wanted.Count > 300, "the scan found only " + wanted.Count + " keys");
            Assert.Empty(wanted.Except(keys));
        }
    }
}
