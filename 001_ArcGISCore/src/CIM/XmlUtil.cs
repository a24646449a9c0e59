using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Whole-document XML conversions of CIM objects and of the XML-serializer classes of the schema
	/// (the "CartoX" objects): CIM objects go through their own ReadXml and WriteXml, other classes
	/// through XmlSerializer in the schema namespace.
	/// </summary>
	public static class XmlUtil
	{
		private static readonly XmlWriterSettings _writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false };

		/// <summary>
		/// The XML document of a CIM object, with the object's class name as root element.
		/// </summary>
		public static string ToXml(IXmlSerializable cimObject)
		{
			if (cimObject == null)
				return null;

			var sb = new StringBuilder();
			using (var writer = XmlWriter.Create(sb, _writerSettings))
			{
				cimObject.WriteXml(writer);
			}
			return sb.ToString();
		}

		public static CIMObject DeserializeCIMObject(this string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			return XmlReaderExtensions.ReadCIMobjectByTypeFromXml(Serializer.UpgradeXML(xml));
		}

		/// <summary>
		/// Reads an object of type T from its XML document. CIM objects read themselves; other
		/// classes go through XmlSerializer. With upgrade set, documents of an older schema are
		/// upgraded first.
		/// </summary>
		public static T DeserializeXML<T>(string xml, bool upgrade = false) where T : class
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			if (upgrade)
				xml = Serializer.UpgradeXML(xml);

			using (var stringReader = new StringReader(xml))
			using (var reader = new XmlTextReader(stringReader) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.All })
			{
				if (typeof(IXmlSerializable).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				{
					var item = (IXmlSerializable)Activator.CreateInstance(typeof(T));
					item.ReadXml(reader);
					return (T)item;
				}
				return new XmlSerializer(typeof(T), XmlConstants.TypeNs).Deserialize(reader) as T;
			}
		}

		/// <summary>
		/// The XML document of an object of the schema: CIM objects and arrays of them in the form
		/// XmlReaderExtensions reads back, other classes through XmlSerializer.
		/// </summary>
		public static string SerializeCartoXObject(object value)
		{
			if (value == null)
				return null;
			if (value is IXmlSerializable serializable)
				return ToXml(serializable);

			var sb = new StringBuilder();
			using (var writer = XmlWriter.Create(sb, _writerSettings))
			{
				if (value is Array array)
				{
					var itemType = array.GetType().GetElementType();
					writer.WriteStartElement("ArrayOf" + itemType.GetArrayTypeInfo().ItemTypeName);
					writer.WriteAttributeString("xmlns", "xsi", null, XmlConstants.Xsi);
					writer.WriteAttributeString("xmlns", "typens", null, XmlConstants.TypeNs);
					writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, "typens:" + itemType.GetArrayTypeInfo().ArrayTypeName);
					foreach (var item in array)
					{
						if (item is IXmlSerializable itemSerializable)
							writer.WriteCIMElement(itemType.GetArrayTypeInfo().ItemTypeName, itemSerializable);
					}
					writer.WriteEndElement();
				}
				else
					new XmlSerializer(value.GetType(), XmlConstants.TypeNs).Serialize(writer, value);
			}
			return sb.ToString();
		}
	}
}
