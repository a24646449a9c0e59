/*
 * Loads an XML document from a file path or a stream, applies resource-string substitution to it,
 * then indexes each codelist element that has a non-empty id attribute in a hashtable keyed by
 * that id. Enumeration yields those id/node pairs. Close and Dispose do nothing because all
 * reading happens in the constructor; a passed-in stream is left for the caller to close.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Resources;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32.SafeHandles;

namespace ArcGIS.Desktop.Metadata.Editor
{
    class CodelistResourceReader : IResourceReader
    {
        /// <summary>
        /// resource dictionary
        /// </summary>
        private Hashtable dict = new Hashtable();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileName">name of file to read resources from</param>
        public CodelistResourceReader(string fileName)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);

            // substitute resource identifiers with english strings in xml and xslt
            Utils.SubstituteXsltResourceStrings(xmldoc);

            // The XPath matches codelist elements at any depth, not only top-level ones.
            foreach (XmlNode node in xmldoc.SelectNodes("//codelist"))
            {
                XmlAttribute idAttribute = node.Attributes["id"];
                if (idAttribute != null)
                {
                    string key = idAttribute.Value;
                    // Elements without an id, or with id="", are skipped.
                    if (key != null && 0 < key.Length)
                    {
                        // Hashtable.Add throws ArgumentException on a repeated key, so two
                        // codelists sharing an id make construction fail.
                        dict.Add(key, node);
                    }
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="stream">stream to read resources from</param>
        public CodelistResourceReader(Stream stream)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(stream);

            // substitute resource identifiers with english strings in xml and xslt
            Utils.SubstituteXsltResourceStrings(xmldoc);

            foreach (XmlNode node in xmldoc.SelectNodes("//codelist"))
            {
                XmlAttribute idAttribute = node.Attributes["id"];
                if (idAttribute != null)
                {
                    string key = idAttribute.Value;
                    if (key != null && 0 < key.Length)
                    {
                        dict.Add(key, node);
                    }
                }
            }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            // Each entry is a DictionaryEntry with a string key and an XmlNode value, in no
            // guaranteed order.
            return dict.GetEnumerator();
        }

        public void Close()
        {
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IDisposable.Dispose()
        {
        }
    }
}
