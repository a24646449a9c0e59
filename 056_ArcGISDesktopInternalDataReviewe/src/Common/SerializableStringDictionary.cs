using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DataReviewer.Common
{
	/// <summary>
	/// A string-to-string dictionary that the user settings can keep (the messages the user chose
	/// not to see again): written as item elements with key and value attributes.
	/// </summary>
	public class SerializableStringDictionary : Dictionary<string, string>, IXmlSerializable
	{
		public XmlSchema GetSchema() => null;

		public void ReadXml(XmlReader reader)
		{
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmpty)
			{
				return;
			}
			while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "item")
				{
					string key = reader.GetAttribute("key");
					if (key != null)
					{
						this[key] = reader.GetAttribute("value");
					}
				}
				reader.Read();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (var pair in this)
			{
				writer.WriteStartElement("item");
				writer.WriteAttributeString("key", pair.Key);
				writer.WriteAttributeString("value", pair.Value);
				writer.WriteEndElement();
			}
		}
	}
}
