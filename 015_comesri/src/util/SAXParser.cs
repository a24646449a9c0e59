using System.IO;
using System.Xml;

namespace com.esri.util
{
    /// <summary>
    /// Reads an XML text from start to end and hands each element to a Handler: StartElement with
    /// its attributes, EndElement when it closes (an empty element gets both at once).
    /// </summary>
    internal sealed class SAXParser
    {
        internal void Parse(string xml, Handler handler)
        {
            using var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string uri = reader.NamespaceURI, localName = reader.LocalName, qName = reader.Name;
                    bool empty = reader.IsEmptyElement;
                    var attributes = new Attributes();
                    while (reader.MoveToNextAttribute())
                        attributes[reader.Name] = reader.Value;
                    handler.StartElement(uri, localName, qName, attributes);
                    if (empty)
                        handler.EndElement(uri, localName, qName);
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    handler.EndElement(reader.NamespaceURI, reader.LocalName, reader.Name);
                }
            }
        }
    }
}
