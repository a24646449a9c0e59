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

		/// <summary>The XML document of a CIM object of type T.</summary>
		public static string ToXml<T>(T cimObject) where T : IXmlSerializable
		{
			return ToXml((IXmlSerializable)cimObject);
		}

		/// <summary>The XML document of any object of the schema or of a plain value.</summary>
		public static string SerializeObject(object value)
		{
			return SerializeCartoXObject(value);
		}

		/// <summary>The name of the root element of an XML document; throws where the text is no XML.</summary>
		public static string GetRootElementName(string xml)
		{
			using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null }))
			{
				reader.MoveToContent();
				return reader.LocalName;
			}
		}

		/// <summary>
		/// Reads an object of type T, or of the class that the document names where T is a CIM base
		/// class, from a document of the current schema.
		/// </summary>
		public static T FromXml<T>(string xml) where T : class
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			return typeof(CIMObject).IsAssignableFrom(typeof(T)) ? xml.ReadCIMobjectByTypeFromXml() as T : DeserializeXML<T>(xml);
		}

		/// <summary>
		/// Reads an object of type T, or of the class that the document names where T is a CIM base
		/// class, from a document of this or an older schema (upgraded first).
		/// With bThrow false, a document that can't be read gives null instead of an exception.
		/// </summary>
		public static T DeserializeXMLEx<T>(string xml, bool bThrow = true) where T : class
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			try
			{
				return typeof(CIMObject).IsAssignableFrom(typeof(T)) ? DeserializeCIMObject(xml) as T : DeserializeXML<T>(xml, true);
			}
			catch (Exception) when (!bThrow)
			{
				return null;
			}
		}

		/// <summary>Reads the CIM objects of an array document (as SerializeCartoXObject writes it), upgraded first.</summary>
		public static T[] DeserializeCIMArray<T>(string xml) where T : class
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			using (var stringReader = new StringReader(Serializer.UpgradeXML(xml)))
			using (var reader = new XmlTextReader(stringReader) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.All })
			{
				reader.MoveToContent();
				return reader.ReadCIMArrayElement<T>();
			}
		}

		/// <summary>Reads a CIM object of the class its document names, from a document of this or an older schema.</summary>
		public static CIMObject UpgradeAndDeserializeCIMObject(string xml)
		{
			return DeserializeCIMObject(xml);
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
		/// upgraded first. With bThrow false, a document that can't be read gives the default value
		/// instead of an exception.
		/// </summary>
		public static T DeserializeXML<T>(string xml, bool upgrade = false, bool bThrow = true)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return default;
			try
			{
				return DeserializeXMLCore<T>(upgrade ? Serializer.UpgradeXML(xml) : xml);
			}
			catch (Exception) when (!bThrow)
			{
				return default;
			}
		}

		private static T DeserializeXMLCore<T>(string xml)
		{

			using (var stringReader = new StringReader(xml))
			using (var reader = new XmlTextReader(stringReader) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.All })
			{
				// A spatial reference's class comes from the document's xsi:type.
				if (typeof(T) == typeof(SpatialReference))
				{
					reader.MoveToContent();
					return (T)(object)SpatialReference.ReadElement(reader);
				}
				if (typeof(IXmlSerializable).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				{
					var item = (IXmlSerializable)Activator.CreateInstance(typeof(T));
					item.ReadXml(reader);
					return (T)item;
				}
				return (T)new XmlSerializer(typeof(T), XmlConstants.TypeNs).Deserialize(reader);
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
