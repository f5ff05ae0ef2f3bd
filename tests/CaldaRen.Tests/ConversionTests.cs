/*
 * Tests ConvertCollection, which moves object lists between DataTables, JSON and XML files and
 * makes deep copies, along with the CollectionExtensions helpers and three XML helpers: XmlHelper
 * for LINQ to XML documents, XmlOperate and XmlUtil for serialization. Item has a nullable Size
 * and a Tags list to exercise null cells and nested collections, and Simple is flat. TestDir gives
 * each test a fresh temp folder, so tests that write files don't share paths. Most failure cases
 * are checked as null or empty results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    /// <summary>
    /// Marked serializable so DeepCloneSeria can copy it; Simple is not marked, and DeepCloneSeria
    /// returns null for it.
    /// </summary>
    [Serializable]
    public class Item
    {
        public string Name { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// The second sample item leaves Size unset so that null handling in tables and JSON can be
        /// checked.
        /// </summary>
        public int? Size { get; set; }
        public List<string> Tags { get; set; }
    }

    public class ConversionTests
    {
        /// <summary>
        /// Builds a new list on every call, so a test can change the result without affecting
        /// another test.
        /// </summary>
        private static List<Item> Items()
        {
            return new List<Item>
            {
                new Item { Name = "a", Count = 1, Size = 5, Tags = new List<string> { "x" } },
                new Item { Name = "b", Count = 2, Tags = new List<string>() }
            };
        }

        [Fact]
        public void ConvertCollection_RoundTripsListsThroughDataTableAndJson()
        {
            // The second argument becomes the table name; the int? property becomes an int column,
            // and a null value is stored as DBNull.Value.
            DataTable table = ConvertCollection.ConvertToDataTable(Items(), "items");
            Assert.Equal("items", table.TableName);
            Assert.Equal(typeof(int), table.Columns["Size"].DataType);
            Assert.Equal(DBNull.Value, table.Rows[1]["Size"]);
            Assert.Equal("b", table.Rows[1]["Name"]);
            // With a table name, an empty Simple list still yields a table with its two columns;
            // the one-argument call on an empty Item list returns null.
            Assert.Equal(2, ConvertCollection.ConvertToDataTable(new List<Simple>(), "empty").Columns.Count);
            Assert.Null(ConvertCollection.ConvertToDataTable(new List<Item>()));
            Assert.Equal(typeof(int), ConvertCollection.ConvertToDataTable(Items()).Columns["Size"].DataType);
            // A null cell comes back as null and the columns after it are still set.
            IList<Item> items = ConvertCollection.ConvertToIList<Item>(table);
            // Reading the table back turns DBNull into null, and Tags on that row comes back
            // empty.
            Assert.Null(items[1].Size);
            Assert.Empty(items[1].Tags);

            var simple = new List<Simple> { new Simple { Name = "a", Count = 1 }, new Simple { Name = "b", Count = 2 } };
            IList<Simple> back = ConvertCollection.ConvertToIList<Simple>(ConvertCollection.ConvertToDataTable(simple));
            Assert.Equal(new[] { "a:1", "b:2" }, back.Select(s => s.Name + ":" + s.Count));
            Assert.Null(ConvertCollection.ConvertToIList<Simple>((DataTable)null));

            // The IList overload leaves null properties out of the JSON, while the single-object
            // call below writes "Size":null.
            string json = ConvertCollection.ConvertToJson((IList<Item>)Items());
            Assert.DoesNotContain("\"Size\":null", json);
            IList<Item> fromJson = ConvertCollection.ConvertToIList<Item>(json);
            Assert.Equal(5, fromJson[0].Size);
            Assert.Equal("x", fromJson[0].Tags[0]);
            // Text that is not JSON yields null, and an empty string yields a null model, with no
            // exception in either case.
            Assert.Null(ConvertCollection.ConvertToIList<Item>("not json"));
            Item model = ConvertCollection.ConvertToModel<Item>(ConvertCollection.ConvertToFormatJson(Items()[0]));
            Assert.Equal("a", model.Name);
            Assert.Null(ConvertCollection.ConvertToModel<Item>(""));
            Assert.Contains("\"Size\":null", ConvertCollection.ConvertToJson(Items()[1]));
        }

        public class Simple
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void ConvertCollection_ReadsXmlFiles()
        {
            string dir = TestDir.New();
            string listPath = Path.Combine(dir, "list.xml");
            string modelPath = Path.Combine(dir, "model.xml");
            // Serializable writes either a list or a single object and reports success as true.
            Assert.True(XmlOperate<Simple>.Serializable(new List<Simple> { new Simple { Name = "a", Count = 1 } }, listPath));
            Assert.True(XmlOperate<Simple>.Serializable(new Simple { Name = "m", Count = 3 }, modelPath));
            Assert.Equal("a", ConvertCollection.ConvertXMLToIList<Simple>(listPath)[0].Name);
            Assert.Equal(3, ConvertCollection.ConvertXMLToModel<Simple>(modelPath).Count);
            // A missing file yields null from both XML readers.
            Assert.Null(ConvertCollection.ConvertXMLToIList<Simple>(Path.Combine(dir, "missing.xml")));
            Assert.Null(ConvertCollection.ConvertXMLToModel<Simple>(Path.Combine(dir, "missing.xml")));
        }

        [Fact]
        public void ConvertCollection_ClonesDeeply()
        {
            Item original = Items()[0];
            // The copy has its own Tags list, so adding to it and renaming it leave the original
            // as it was.
            Item copy = ConvertCollection.DeepClone(original);
            copy.Tags.Add("y");
            copy.Name = "c";
            Assert.Equal(new[] { "x" }, original.Tags);
            Assert.Equal("a", original.Name);
            Assert.Equal(2, ConvertCollection.DeepClone(Items()).Count);

            // The serialization-based copy is deep as well: its Tags list is separate from the
            // original's.
            Item seria = ConvertCollection.DeepCloneSeria(original);
            seria.Tags.Add("z");
            Assert.Equal(new[] { "x" }, original.Tags);
            Assert.Equal("b", ConvertCollection.DeepCloneSeria((IList<Item>)Items())[1].Name);
            // Simple is not marked [Serializable], and DeepCloneSeria returns null for it.
            Assert.Null(ConvertCollection.DeepCloneSeria(new Simple()));
        }

        [Fact]
        public void ConvertCollection_GuidTimeAndXmlToJson()
        {
            // A 36-character Guid string comes back 32 characters long.
            Assert.Equal(32, ConvertCollection.ConvertGuid(Guid.NewGuid().ToString()).Length);
            // 1500000000000 is read as milliseconds: ConvertDataTimeToLong returns seconds
            // (1500000000) and ConvertDatetimeToTicks returns the milliseconds as a string.
            DateTime time = ConvertCollection.ConvertLongToDateTime(1500000000000);
            Assert.Equal(1500000000, ConvertCollection.ConvertDataTimeToLong(time));
            Assert.Equal("1500000000000", ConvertCollection.ConvertDatetimeToTicks(time));
            // Attributes become "@"-prefixed keys and child elements become nested keys; unclosed
            // XML gives an empty string.
            Assert.Equal("{\"a\":{\"@b\":\"1\",\"c\":\"x\"}}", ConvertCollection.ConvertXmlToJson("<a b=\"1\"><c>x</c></a>"));
            Assert.Equal("", ConvertCollection.ConvertXmlToJson("<a>"));
        }

        [Fact]
        public void CollectionExtensions_DistinctSplitAndProperties()
        {
            var words = new List<string> { "Apple", "apple", "Bean", "avocado" };
            // Without a comparer the keys are case-sensitive and all four words remain; with
            // OrdinalIgnoreCase the later "apple" is dropped and the first one of each key is
            // kept.
            Assert.Equal(new[] { "Apple", "apple", "Bean", "avocado" }, words.Distinct(w => w));
            Assert.Equal(new[] { "Apple", "Bean", "avocado" }, words.Distinct(w => w, StringComparer.OrdinalIgnoreCase));
            // Keying on the lowercased first letter keeps Apple for 'a' and Bean for 'b', and
            // drops avocado.
            Assert.Equal(new[] { "Apple", "Bean" }, words.Distinct(w => char.ToLower(w[0])));

            // Five items in chunks of 2 give sizes 2, 2 and 1; a chunk size of 0 gives no chunks.
            var parts = new List<int> { 1, 2, 3, 4, 5 }.SpliteList(2);
            Assert.Equal(new[] { 2, 2, 1 }, parts.Select(p => p.Count));
            Assert.Empty(new List<int> { 1 }.SpliteList(0));
            Assert.True(((List<int>)null).IsNullOrEmpty());
            Assert.False(new List<int> { 1 }.IsNullOrEmpty());

            string log = Path.Combine(TestDir.New(), "p.log");
            var item = new Simple { Name = "a" };
            // A successful set and get by property name leave the log file unwritten; an unknown
            // name returns null and logs a NullReferenceException.
            CollectionExtensions.SetPropertyValue(item, "Count", 4, log);
            Assert.Equal(4, CollectionExtensions.GetPropertyValue(item, "Count", log));
            Assert.False(File.Exists(log));
            Assert.Null(CollectionExtensions.GetPropertyValue(item, "Missing", log));
            Assert.Contains("NullReferenceException", File.ReadAllText(log));
        }

        [Fact]
        public void Xml_WritesAndReadsBack()
        {
            string dir = TestDir.New();
            string path = Path.Combine(dir, "doc.xml");
            XmlHelper.WriteXml(path, new XDocument(new XElement("root", new XElement("item", new XAttribute("id", "7"), new XElement("child", "c")))));
            Assert.Equal("root", XmlHelper.ReadXml(path).Root.Name.LocalName);
            // Given an element name and an attribute name, ReadXml returns the attribute's value,
            // or null when the attribute is absent; given only the element name, it returns the
            // element.
            Assert.Equal("7", XmlHelper.ReadXml(path, "item", "id"));
            Assert.Null(XmlHelper.ReadXml(path, "item", "none"));
            XElement item = XmlHelper.ReadXml(path, "item");
            Assert.Equal("c", XmlHelper.GetChildNode(item, "child").Value);
            Assert.Null(XmlHelper.GetChildNode(XmlHelper.GetXElementByPath(path), "child"));
            Assert.Equal("7", XmlHelper.GetXAttributeValue(XmlHelper.GetXElementFromXDocument(XmlHelper.ReadXml(path), "item"), "id"));
            // A null element yields an empty string, not an exception.
            Assert.Equal("", XmlHelper.GetXAttributeValue(null, "id"));
            Assert.Null(XmlHelper.ReadXml(Path.Combine(dir, "missing.xml")));

            var simple = new Simple { Name = "n", Count = 2 };
            // XmlOperate round-trips through a string or a StringBuilder; both UTF-8 and UTF-16
            // output contain the element text, and malformed input reads as null.
            string xml = XmlOperate<Simple>.Write2XmlString(simple);
            Assert.Equal(2, XmlOperate<Simple>.Read4XmlString(xml).Count);
            Assert.Equal("n", XmlOperate<Simple>.Read4XmlStringBuilder(XmlOperate<Simple>.Write2XmlStringBuilder(simple)).Name);
            Assert.Contains("<Name>n</Name>", XmlOperate<Simple>.Write2XmlString(simple, Encoding.UTF8));
            Assert.Contains("<Name>n</Name>", XmlOperate<Simple>.Write2XmlString(simple, Encoding.Unicode));
            Assert.Null(XmlOperate<Simple>.Read4XmlString("<bad"));

            string utilPath = Path.Combine(dir, "util.xml");
            XmlUtil.XmlSerializer(simple, utilPath);
            Assert.Equal("n", XmlUtil.XmlDeserialize<Simple>(utilPath).Name);
            // XmlUtil does not create missing folders, so writing into one throws instead of
            // returning a result.
            Assert.Throws<DirectoryNotFoundException>(() => XmlUtil.XmlSerializer(simple, Path.Combine(dir, "missing", "util.xml")));
            // Serializer returns the XML as a string, and Deserialize accepts either that string
            // or a stream of it.
            Assert.Equal(2, ((Simple)XmlUtil.Deserialize(typeof(Simple), XmlUtil.Serializer(typeof(Simple), simple))).Count);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(XmlUtil.Serializer(typeof(Simple), simple))))
            {
                Assert.Equal("n", ((Simple)XmlUtil.Deserialize(typeof(Simple), stream)).Name);
            }
        }

        [Fact]
        public void XmlUtil_RefusesDtd()
        {
            // The inline DTD declares an entity; both the string and the file reader return null
            // rather than an object.
            string withDtd = "<?xml version=\"1.0\"?><!DOCTYPE Simple [<!ENTITY e \"x\">]><Simple><Name>&e;</Name><Count>1</Count></Simple>";
            Assert.Null(XmlUtil.Deserialize(typeof(Simple), withDtd));
            string path = Path.Combine(TestDir.New(), "dtd.xml");
            File.WriteAllText(path, withDtd);
            Assert.Null(XmlUtil.XmlDeserialize<Simple>(path));
        }
    }

    internal static class TestDir
    {
        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string New()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every call makes a distinct
            // folder; nothing here deletes them.
            string dir = Path.Combine(Path.GetTempPath(), "caldaren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
