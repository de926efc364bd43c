/*
 * Reads and writes XML property lists as a dynamic dictionary. Loading parses the file text into
 * nested dictionaries, using DynamicDictionary wrappers for dict values and lists of them for
 * arrays. Saving walks Items recursively and turns each value type back into its plist tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Globalization;

namespace MainFrame.Service
{
    /// <summary>
    /// http://en.wikipedia.org/wiki/Property_list
    /// </summary>
    public class Plist : DynamicDictionary
    {
        public Plist()
        {
            this.Items = new Dictionary<string, object>();
        }

        public Plist(string file)
        {
            string XmlString = File.ReadAllText(file);
            
            // Text after the first NUL character is cut off so that the XML reader never sees it.
            int IndexOfNull = XmlString.IndexOf('\0');
            if(IndexOfNull != -1)
                XmlString = XmlString.Substring(0, IndexOfNull);

            // The DTD is ignored and no resolver is set, so the DOCTYPE usual in plist files
            // neither fails the load nor fetches anything.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
            XDocument document;
            using (var reader = XmlReader.Create(new StringReader(XmlString), settings))
                document = XDocument.Load(reader);
            // A missing plist root throws NullReferenceException here, and a root without a
            // top-level dict passes null to Parse, which throws ArgumentException.
            this.Items = Parse(document.Element("plist").Element("dict"));
        }

        private static IDictionary<string, object> Parse(XElement dict)
        {
            if (dict == null || dict.Name != "dict")
                throw new ArgumentException();

            var items = new Dictionary<string, object>();

            var elements = dict.Elements().ToArray();

            // Children alternate key and value. An odd count makes elements[i + 1] throw
            // IndexOutOfRangeException, and a repeated key keeps the later value.
            for (int i = 0; i < elements.Length; i += 2)
            {
                var key = elements[i].Value;
                var element = elements[i + 1];

                switch (element.Name.LocalName)
                {
                    case "string":
                        items[key] = element.Value;
                        break;

                    case "real":
                        // Invariant culture makes 1.5 parse the same whatever the machine's
                        // decimal separator is.
                        items[key] = double.Parse(element.Value.Trim(), CultureInfo.InvariantCulture);
                        break;

                    case "integer":
                        items[key] = int.Parse(element.Value.Trim());
                        break;

                    // Booleans are empty true or false elements, so the value comes from the tag
                    // name alone.
                    case "true":
                        items[key] = true;
                        break;

                    case "false":
                        items[key] = false;
                        break;

                    case "date":
                        items[key] = DateTime.Parse(element.Value.Trim());
                        break;

                    case "data":
                        items[key] = Convert.FromBase64String(element.Value.Trim());
                        break;

                    case "array":
                        // Every array entry must be a dict. The entries are parsed once, here, so
                        // a bad entry throws while loading and changes to an entry are kept.
                        items[key] = element.Elements().Select(n => new DynamicDictionary { Items = Parse(n) }).ToList();
                        break;

                    case "dict":
                        items[key] = new DynamicDictionary { Items = Parse(element) };

                        break;

                    default:
                        throw new NotSupportedException();
                }
            }

            return items;
        }

        private static XElement Save(IDictionary<string, object> dict)
        {
            var element = new XElement("dict");

            foreach (var item in dict)
            {
                // A null value drops its key as well, so the entry does not appear in the saved
                // file.
                if (item.Value == null)
                    continue;

                element.Add(new XElement("key", item.Key));

                if (item.Value is string)
                    element.Add(new XElement("string", item.Value));
                else if (item.Value is int || item.Value is long)
                    element.Add(new XElement("integer", item.Value));
                else if (item.Value is double)
                    element.Add(new XElement("real", ((double)item.Value).ToString("R", CultureInfo.InvariantCulture)));
                else if (item.Value is bool)
                    element.Add(new XElement(item.Value.ToString().ToLowerInvariant()));
                else if (item.Value is DateTime)
                    element.Add(new XElement("date", item.Value));
                else if (item.Value is byte[])
                    element.Add(new XElement("data", Convert.ToBase64String((byte[])item.Value)));
                else if (item.Value is DynamicDictionary)
                    element.Add(Save(((DynamicDictionary)item.Value).Items));
                else if (item.Value is IEnumerable<DynamicDictionary>)
                    element.Add(new XElement("array", ((IEnumerable<DynamicDictionary>)item.Value).Select(x => Save(x.Items))));
            }

            return element;
        }

        public void Save(string file)
        {
            // FileMode.Create truncates an existing file, and the stream is disposed once writing
            // ends.
            using (var stream = File.Open(file, FileMode.Create, FileAccess.Write, FileShare.None))
                Save(stream);
        }

        public void Save(Stream stream)
        {
            // Items is written under a plist root with a UTF-8 declaration, the shape the file
            // constructor reads back.
            var document = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"),
                new XElement("plist", Save(Items)));

            document.Save(stream);
        }
    }
}
