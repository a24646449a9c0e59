namespace org.renleza.util
{
	/// <summary>
	/// Receives the elements of an XML document from SAXParser, in document order: startElement
	/// with the element's attributes, then endElement once its content has been read.
	/// </summary>
	public interface Handler
	{
		void startElement(string uri, string localName, string qName, Attributes attributes);

		void endElement(string uri, string localName, string qName);
	}
}
