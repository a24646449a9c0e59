/*
 * SAX-style callbacks for the start and end of an element, with namespace URI, local name and
 * qualified name.
 */
namespace com.esri.util
{
    internal interface Handler
    {
        void StartElement(string uri, string localName, string qName, Attributes attributes);
        void EndElement(string uri, string localName, string qName);
    }
}
