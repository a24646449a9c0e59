/*
 * Both public overloads wrap their input in a read-only MemoryStream, encoding a string as UTF-8
 * first, and pass it to the private parse. That method walks an XmlReader node by node and
 * forwards only element starts and ends; text, comments and the DTD are passed over.
 */
namespace org.renleza.util
{
	using global::System.IO;
	using global::System.Xml;

	/// <summary>
	/// Reads an XML document and reports its elements to a Handler, as a SAX parser does. Errors in
	/// the document are thrown as SAXException.
	/// </summary>
	public class SAXParser : global::java.lang.Object
	{
		public virtual void parse(byte[] xml, Handler handler)
		{
			this.parse(new MemoryStream(xml, false), handler);
		}

		public virtual void parse(string xml, Handler handler)
		{
			this.parse(new MemoryStream(global::System.Text.Encoding.UTF8.GetBytes(xml), false), handler);
		}

		private void parse(Stream stream, Handler handler)
		{
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, IgnoreComments = true };
			try
			{
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							string uri = reader.NamespaceURI, local = reader.LocalName, qName = reader.Name;
							// IsEmptyElement is read here, before moving onto the attributes,
							// because it only holds on the element node. An element like <a/> has
							// no EndElement node, so its endElement is sent right after
							// startElement.
							bool empty = reader.IsEmptyElement;
							Attributes attributes = new Attributes();
							while (reader.MoveToNextAttribute())
							{
								attributes.put(reader.Name, reader.Value);
							}
							handler.startElement(uri, local, qName, attributes);
							if (empty)
							{
								handler.endElement(uri, local, qName);
							}
						}
						else if (reader.NodeType == XmlNodeType.EndElement)
						{
							handler.endElement(reader.NamespaceURI, reader.LocalName, reader.Name);
						}
					}
				}
			}
			catch (XmlException e)
			{
				throw new SAXException(e.Message);
			}
		}
	}
}
