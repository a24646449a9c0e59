/*
 * Turns CIM XML into objects, reading with an XmlReader positioned on an element. Each element is
 * routed by its xsi:type attribute or by the requested type. Simple values and enums are parsed
 * from text content, and CIM classes read themselves through IXmlSerializable.ReadXml. Geometry,
 * spatial references, units and transformations are cut out as outer XML and handed to their
 * builders. Array readers walk item elements up to the array's end tag and pass each item to those
 * readers, AnyType values recurse through the same routing, and readers that open their own
 * XmlTextReader clear its XmlResolver.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using Unit = ArcGIS.Core.Geometry.Unit;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using AreaUnit = ArcGIS.Core.Geometry.AreaUnit;
using AngularUnit = ArcGIS.Core.Geometry.AngularUnit;
using ArcGIS.Core.Internal.Geometry;

using EnvelopeBuilder = ArcGIS.Core.Geometry.EnvelopeBuilder;
using PolylineBuilder = ArcGIS.Core.Geometry.PolylineBuilder;
using PolygonBuilder = ArcGIS.Core.Geometry.PolygonBuilder;
using MultipointBuilder = ArcGIS.Core.Geometry.MultipointBuilder;
using MultipatchBuilder = ArcGIS.Core.Geometry.MultipatchBuilder;
using MapPointBuilder = ArcGIS.Core.Geometry.MapPointBuilder;
using GeometryBagBuilder = ArcGIS.Core.Geometry.GeometryBagBuilder;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Extension methods on XmlReader and string that keep no state of their own, so the only state
	/// shared between calls is the reader's position.
	/// </summary>
	static class XmlReaderExtensions
	{
		/// <summary>
		/// Returns the current element with its markup as a string and moves the reader past it, so
		/// callers can keep that XML unparsed.
		/// </summary>
		static public string ReadRaw(this XmlReader reader)
		{
			return reader.ReadOuterXml();
		}

		/// <summary>
		/// For T of object, the element's xsi:type decides what is built. Otherwise T is read from
		/// the text content. An empty element gives string.Empty for string and default(T) for
		/// anything else, after stepping past it.
		/// </summary>
		static public T ReadBasicElement<T>(this XmlReader reader)
		{
			Type type = typeof(T);

			if (type == typeof(object))
			{
				object obj = reader.ReadAnyTypeElement();

				if (obj == null)
					return default(T);
				else
					return (T)obj;
			}

			if (reader.IsEmptyElement)
			{
				reader.Read();
				if (typeof(string) == type)
					return (T)(object)string.Empty;
				else
					return default(T);
			}

			return (T)reader.ReadBasicElementByType(type);
		}

		/// <summary>
		/// An empty element gives DateTime.MinValue. With ignoreDateTimeOffset the text is cut
		/// before any offset and parsed with DateTime.Parse, so the offset part never reaches the
		/// parser.
		/// </summary>
		static public DateTime ReadDateTime(this XmlReader reader, bool ignoreDateTimeOffset = false)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return DateTime.MinValue;
			}

			reader.Read();

			DateTime ret;

			if (ignoreDateTimeOffset)
			{
				//Parse the string up to the offset (trying to handle as many variants as possible)
				string dateString = reader.ReadContentAsString();
				// The offset is looked for only after the 'T', because the '-' signs of the date
				// part come before it. For "…T12:30:00+02:00" the cut is at '+', giving
				// "…T12:30:00". Text with no 'T' is parsed whole.
				int indexOfOffset = (dateString.IndexOf('T') == -1) ? -1 : dateString.IndexOfAny(new char[] { '-', '+', 'Z' }, dateString.IndexOf('T'));
				if (indexOfOffset == -1)
				{
					ret = DateTime.Parse(dateString);
				}
				else
				{
					ret = DateTime.Parse(dateString.Substring(0, indexOfOffset));
				}
			}
			else
			{
				ret = reader.ReadContentAsDateTime();
			}

			// Content reading stops on the end tag, and stepping past it leaves the reader on the
			// next sibling, which the array loops expect.
			if (reader.NodeType == XmlNodeType.EndElement)
			{
				reader.Read();
			}

			return ret;
		}

		/// <summary>
		/// Run-time form of ReadBasicElement. An empty element gives string.Empty for string and
		/// otherwise a new instance from the type's parameterless constructor, which for value
		/// types is their default.
		/// </summary>
		static public object ReadBasicElementByType(this XmlReader reader, Type type)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
				if (typeof(string) == type)
					return string.Empty;
				else
					return Activator.CreateInstance(type);
			}

			reader.Read();

			object ret;

			if (type.IsEnum)
				ret = reader.ReadEnumByType(type);
			else
				ret = reader.ReadContentAs(type, null);

			if (reader.NodeType == XmlNodeType.EndElement)
				reader.Read();

			return ret;
		}

		static public T ReadEnum<T>(this XmlReader reader)
		{
			return (T)reader.ReadEnumByType(typeof(T));
		}


		/// <summary>
		/// Enum.Parse matches member names case-sensitively, also accepts numeric text, and throws
		/// for text that is neither.
		/// </summary>
		static public object ReadEnumByType(this XmlReader reader, Type type)
		{
			string val = reader.ReadContentAsString();
			return Enum.Parse(type, val);
		}

		/// <summary>
		/// MoveToContent first skips whitespace and comments, so the xsi:type comes from the next
		/// element. If the reader is not on an element, the result is null.
		/// </summary>
		static public Type GetCIMTypeFromElement(this XmlReader reader)
		{
			if (reader.MoveToContent() == XmlNodeType.Element)
				return reader.GetAttribute("xsi:type").GetTypeFromTypename();

			return null;
		}

		/// <summary>
		/// The three transformation names are matched whole first because they differ from their
		/// type names. For other values, "typens:ArrayOfPolygon" becomes "Polygon" before the name
		/// lookup. A missing or empty attribute gives null.
		/// </summary>
		static public Type GetGeometryTypeFromElement(this XmlReader reader)
		{
			if (reader.MoveToContent() == XmlNodeType.Element)
			{
				var value = reader.GetAttribute("xsi:type");

				if (!string.IsNullOrEmpty(value))
				{
					if (value == "typens:GeoTransformation")
						return typeof(GeographicTransformation);

					if (value == "typens:CompositeGeoTransformation")
						return typeof(CompositeGeographicTransformation);

					if (value == "typens:HVCompositeDatumTransformation")
						return typeof(CompositeHVDatumTransformation);

					value = value.Replace("typens:", "");

					if (value.Contains("ArrayOf"))
						value = value.Replace("ArrayOf", "");

					return value.GetGeometryTypeFromName();
				}
			}

			return null;
		}

		/// <summary>
		/// With the prefix and "ArrayOf" stripped, "typens:ArrayOfAnyType" matches typeName
		/// "AnyType". An element without the attribute never matches.
		/// </summary>
		static public bool IsArrayOfType(this XmlReader reader, string typeName)
		{
			if (reader.MoveToContent() == XmlNodeType.Element)
			{
				var value = reader.GetAttribute("xsi:type");

				if (!string.IsNullOrEmpty(value))
				{
					value = value.Replace("typens:", "");

					if (value.Contains("ArrayOf"))
						value = value.Replace("ArrayOf", "");

					return value == typeName;
				}
			}

			return false;
		}

		/// <summary>
		/// Strips both the "typens:" and "xs:" prefixes so CIM names and schema built-in names
		/// share one lookup. An attribute that is only a prefix, such as "xs:", gives null, the
		/// same as no attribute.
		/// </summary>
		static public XmlTypeInfo GetTypeForAnyType(this XmlReader reader)
		{
			if (reader.MoveToContent() == XmlNodeType.Element)
			{
				var value = reader.GetAttribute("xsi:type");

				if (!string.IsNullOrEmpty(value))
				{
					value = value.Replace("typens:", "");
					value = value.Replace("xs:", "");

					if (string.IsNullOrEmpty(value))
						return null;

					return value.GetTypeForAnyType();
				}
			}

			return null;
		}

		/// <summary>
		/// Only "true" and "1" count as nil, the two true forms of an xsd:boolean.
		/// </summary>
		static public bool IsAnyTypeNull(this XmlReader reader)
		{
			if (reader.MoveToContent() == XmlNodeType.Element)
			{
				var value = reader.GetAttribute("xsi:nil");
				if (!string.IsNullOrEmpty(value))
				{
					return value == "true" || value == "1";
				}
			}

			return false;
		}

		/// <summary>
		/// The element's own xsi:type picks the class, so T may be a base class.
		/// CompositeHVDatumTransformation is built from its outer XML by its factory instead of
		/// through ReadXml.
		/// </summary>
		static public T ReadCIMElement<T>(this XmlReader reader) where T : class
		{
			Type type = reader.GetCIMTypeFromElement();

			if (type == typeof(CompositeHVDatumTransformation))
				return CompositeHVDatumTransformation.CreateFromXml(reader.ReadOuterXml()) as T;
			else
				return (T)reader.ReadCIMElementByType(type);
		}

		/// <summary>
		/// Creates the object with its parameterless constructor and lets its ReadXml consume the
		/// element, so the type must implement IXmlSerializable.
		/// </summary>
		static public object ReadCIMElementByType(this XmlReader reader, Type type)
		{
			var obj = Activator.CreateInstance(type) as IXmlSerializable;
			obj.ReadXml(reader);
			return obj;
		}

		static public T ReadGeometryElement<T>(this XmlReader reader) where T : class
		{
			return reader.ReadGeometryElementByType(typeof(T)) as T;
		}

		static public object ReadGeometryElementByType(this XmlReader reader, Type type)
		{
			Type typeFromXml = null;

			// Will use xml element default, since type is Geometry is unknown.
			// For example reading a Multipoint from MapPoint xml.
			if (type == typeof(ArcGIS.Core.Geometry.Geometry))
				typeFromXml = reader.GetGeometryTypeFromElement();

			// The type has to be taken from the element's attributes before this ReadOuterXml,
			// which consumes the element and moves past it.
			return ReadGeometryElementByType(reader.ReadOuterXml(), type, typeFromXml);
		}

		/// <summary>
		/// Inserts the declarations of XmlConstants.XsAndTypeNs just before the first '&gt;', so a
		/// fragment cut out of a larger document parses on its own. For "&lt;Polygon&gt;…" they go
		/// inside the start tag. In "&lt;Polygon/&gt;" the "/&gt;" starts one before that '&gt;',
		/// so the fragment comes back unchanged.
		/// </summary>
		static string AddNamespace(string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return xml;

			int posEnd = xml.IndexOf(">");
			int posNoContent = xml.IndexOf("/>");

			// When no content
			if (posNoContent != -1 && posNoContent < posEnd)
				return xml;

			return xml.Insert(posEnd, XmlConstants.XsAndTypeNs);
		}

		/// <summary>
		/// Returns null for any type not listed, which DeserializeExternalXMLByType takes as the
		/// signal to fall back to general deserialization. A request for the base Geometry with no
		/// type from the XML also gives null. The recursive call passes null for typeFromXml, so it
		/// recurses at most once.
		/// </summary>
		static object ReadGeometryElementByType(string xml, Type type, Type typeFromXml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			// Transformation types other than the composite vertical one are read as a CIM
			// GeoTransformation and converted with ToDatumTransformation, without the namespace
			// step.
			if (type == typeof(MapPoint))
				return MapPointBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Multipoint))
				return MultipointBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Polyline))
				return PolylineBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Polygon))
				return PolygonBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Envelope))
				return EnvelopeBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Multipatch))
				return MultipatchBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.GeometryBag))
				return GeometryBagBuilder.FromXML(AddNamespace(xml));
			else if (type == typeof(ArcGIS.Core.Geometry.Geometry) && typeFromXml != null)
				return ReadGeometryElementByType(xml, typeFromXml, null); // use the type from the xml element since we dont have the type (when reading a CIMSurroundings for example)
			else if (type == typeof(SpatialReference))
				return SpatialReferenceBuilder.FromXml(AddNamespace(xml));
			else if (type == typeof(Unit) || type == typeof(LinearUnit) || type == typeof(AreaUnit) || type == typeof(AngularUnit))
				return Unit.ConstructFromXml(AddNamespace(xml));
			else if (type == typeof(CompositeHVDatumTransformation))
				return CompositeHVDatumTransformation.CreateFromXml(AddNamespace(xml));
			else if (type == typeof(CompositeGeographicTransformation) || type == typeof(GeographicTransformation) || type == typeof(DatumTransformation))
				return (xml.DeserializeCIMObject() as ArcGIS.Core.Internal.CIM.GeoTransformation).ToDatumTransformation();

			return null;
		}

		/// <summary>
		/// Reads an object of a class from outside the CIM schema from its XML document: the geometry
		/// library's classes (geometries, spatial references, units, transformations) through their
		/// builders, other classes through their own XML reading. With upgrade set, documents of an
		/// older schema are upgraded first.
		/// </summary>
		static public T DeserializeExternalXML<T>(this string xml, bool upgrade) where T : class
		{
			return xml.DeserializeExternalXMLByType(typeof(T), upgrade) as T;
		}

		/// <summary>
		/// Geometry-library types are tried first on the XML as given. Only when that gives null is
		/// the XML upgraded and read through a reader. Concrete IXmlSerializable types read
		/// themselves. Anything else, abstract types included, goes to an XmlSerializer with
		/// XmlConstants.TypeNs as the default namespace.
		/// </summary>
		static public object DeserializeExternalXMLByType(this string xml, Type type, bool upgrade)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;
			var external = ReadGeometryElementByType(xml, type, null);
			if (external != null)
				return external;
			if (upgrade)
				xml = Serializer.UpgradeXML(xml);
			using (var stringReader = new System.IO.StringReader(xml))
			using (var reader = new XmlTextReader(stringReader) { XmlResolver = null })
			{
				if (typeof(IXmlSerializable).IsAssignableFrom(type) && !type.IsAbstract)
				{
					var item = (IXmlSerializable)Activator.CreateInstance(type);
					item.ReadXml(reader);
					return item;
				}
				return new XmlSerializer(type, XmlConstants.TypeNs).Deserialize(reader);
			}
		}

		/// <summary>
		/// The element is loaded into an XmlDocument so the xs and typens declarations can be set
		/// on its root. Its outer XML then parses alone even where those prefixes were declared on
		/// an ancestor. It is always read with upgrade on.
		/// </summary>
		static public T ReadExternalElement<T>(this XmlReader reader) where T : class
		{
			string xml = reader.ReadOuterXml();
			if (string.IsNullOrWhiteSpace(xml))
				return default(T);

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			doc.DocumentElement.SetAttribute("xmlns:xs", "http://www.w3.org/2001/XMLSchema");
			doc.DocumentElement.SetAttribute("xmlns:typens", "http://www.esri.com/schemas/ArcGIS/3.7.0");
			return doc.DocumentElement.OuterXml.DeserializeExternalXML<T>(true);
		}

		/// <summary>
		/// Run-time form of ReadExternalElement. An empty or whitespace result from ReadOuterXml
		/// gives null.
		/// </summary>
		static public object ReadExternalElementByType(this XmlReader reader, Type type)
		{
			string xml = reader.ReadOuterXml();
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			doc.DocumentElement.SetAttribute("xmlns:xs", "http://www.w3.org/2001/XMLSchema");
			doc.DocumentElement.SetAttribute("xmlns:typens", "http://www.esri.com/schemas/ArcGIS/3.7.0");
			return doc.DocumentElement.OuterXml.DeserializeExternalXMLByType(type, true);
		}

		/// <summary>
		/// Reads an array of simple values or enums. An empty element like &lt;Values/&gt; gives
		/// null, while an open and a close tag with no items give an empty array. Items are child
		/// elements named by the item type name from GetArrayTypeInfo, and other child elements are
		/// skipped whole. If the document ends before the array's end tag, the items read so far
		/// are returned.
		/// </summary>
		static public T[] ReadCIMSimpleArrayElement<T>(this XmlReader reader)
		{
			ArrayTypeInfo ati = typeof(T).GetArrayTypeInfo();
			if (!ati.IsSimple && !ati.Type.IsEnum)
				throw new ArgumentException("The type is not simple, use the ReadCIMArray<T>() function.");

			reader.MoveToContent();
			// The name is captured before stepping in, because the loop ends on the first end tag
			// with this name.
			string arrayName = reader.Name;
			var items = new List<T>();

			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			// Steps into the array so the loop starts on its first child.
			reader.Read();

			while (!reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// Child elements with a different name are skipped whole here.
						// ReadBasicElement only advances on the item elements.
						if (reader.Name == ati.ItemTypeName)
						{
							items.Add(reader.ReadBasicElement<T>());
						}
						else
						{
							reader.Skip();
						}
						break;
					case XmlNodeType.EndElement:
						if (reader.Name == arrayName)
						{
							reader.Read();
							return items.ToArray();
						}
						break;
					// Whitespace, text and comments between items are passed one node at a time.
					default:
						reader.Read();
						break;
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// Run-time form of ReadCIMSimpleArrayElement that returns an object array and checks only
		/// IsSimple.
		/// </summary>
		static public object ReadCIMSimpleArrayElementByType(this XmlReader reader, Type type)
		{
			ArrayTypeInfo ati = type.GetArrayTypeInfo();
			if (!ati.IsSimple)
				throw new ArgumentException("The type is not simple, use the ReadCIMArray<T>() function.");

			reader.MoveToContent();
			string arrayName = reader.Name;
			var items = new List<object>();

			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			reader.Read();

			while (!reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == ati.ItemTypeName)
						{
							items.Add(reader.ReadBasicElementByType(type));
						}
						else
						{
							reader.Skip();
						}
						break;
					case XmlNodeType.EndElement:
						if (reader.Name == arrayName)
						{
							reader.Read();
							return items.ToArray();
						}
						break;
					default:
						reader.Read();
						break;
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// The item type comes from the array element's xsi:type, not from T. A matching item goes
		/// to the external, CIM or geometry reader, tried in that order. Each of those consumes its
		/// item, so the loop does not call Read after them.
		/// </summary>
		static public T[] ReadCIMArrayElement<T>(this XmlReader reader) where T : class
		{
			ArrayTypeInfo ati = reader.GetCIMTypeFromElement().GetArrayTypeInfo();

			if (!ati.IsIXmlSerializable && !ati.IsCartoXSerializable && !ati.IsGeometry)
				throw new ArgumentException("The type is simple, use the ReadCIMSimpleArray<T>() function.");

			reader.MoveToContent();
			string arrayName = reader.Name;
			var items = new List<T>();

			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			reader.Read();

			while (!reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == ati.ItemTypeName)
						{
							if (ati.IsCartoXSerializable)
								items.Add(reader.ReadExternalElement<T>());
							else if (ati.IsIXmlSerializable)
								items.Add(reader.ReadCIMElement<T>());
							else if (ati.IsGeometry)
								items.Add(reader.ReadGeometryElement<T>());
						}
						else
						{
							reader.Skip();
						}
						break;
					case XmlNodeType.EndElement:
						if (reader.Name == arrayName)
						{
							reader.Read();
							return items.ToArray();
						}
						break;
					default:
						reader.Read();
						break;
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// Each CIM item's class is taken from that item's own xsi:type, so an array of a base
		/// class can hold subclasses.
		/// </summary>
		static public object[] ReadCIMArrayElementByType(this XmlReader reader, Type type)
		{
			ArrayTypeInfo ati = type.GetArrayTypeInfo();

			if (!ati.IsIXmlSerializable && !ati.IsCartoXSerializable)
				throw new ArgumentException("The type is simple, use the ReadCIMSimpleArray<T>() function.");

			reader.MoveToContent();
			string arrayName = reader.Name;
			var items = new List<object>();

			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			reader.Read();

			while (!reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == ati.ItemTypeName)
						{
							if (ati.IsCartoXSerializable)
								items.Add(reader.ReadExternalElementByType(type));
							else if (ati.IsIXmlSerializable)
							{
								var objType = reader.GetCIMTypeFromElement();
								items.Add(reader.ReadCIMElementByType(objType));
							}
						}
						else
						{
							reader.Skip();
						}
						break;
					case XmlNodeType.EndElement:
						if (reader.Name == arrayName)
						{
							reader.Read();
							return items.ToArray();
						}
						break;
					default:
						reader.Read();
						break;
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// Geometry arrays take the CIM array path, where the item type's IsGeometry flag sends
		/// each item to ReadGeometryElement.
		/// </summary>
		static public T[] ReadGeometryArrayElement<T>(this XmlReader reader) where T : class
		{
			return reader.ReadCIMArrayElement<T>();
		}

		/// <summary>
		/// With no usable xsi:type, the element is either nil, which gives null, or plain text,
		/// which is read as a string. Array types go to the AnyType, CIM or simple array reader,
		/// and single values to the external, CIM or simple reader. A type that is none of these
		/// gives null.
		/// </summary>
		static public object ReadAnyTypeElement(this XmlReader reader)
		{
			XmlTypeInfo ti = reader.GetTypeForAnyType();

			if (ti == null)
			{
				if (reader.IsAnyTypeNull())
				{
					reader.Read(); // Move to NextNode after AnyType element.
					return null;
				}

				// Since its a string, skip the AnyType
				return reader.ReadBasicElement<string>();
			}

			if (ti.IsArrayOf)
			{
				if (ti.ItemTypeName == "ArrayOfAnyType")
				{
					return reader.ReadAnyTypeArrayElement();
				}
				else if (ti.IsCartoXSerializable || ti.IsIXmlSerializable)
					return reader.ReadCIMArrayElementByType(ti.Type);
				else
					return reader.ReadCIMSimpleArrayElementByType(ti.Type);
			}

			if (ti.IsCartoXSerializable)
				return reader.ReadExternalElementByType(ti.Type);
			else if (ti.IsIXmlSerializable)
				return reader.ReadCIMElementByType(ti.Type);
			else if (ti.IsSimple)
				return reader.ReadBasicElementByType(ti.Type);

			return null;
		}

		/// <summary>
		/// Reads an element whose xsi:type is an AnyType array and whose items are elements named
		/// AnyType, each read by ReadAnyTypeElement. An empty element gives null, and any other
		/// xsi:type throws ArgumentException. Every other node, including elements with other
		/// names, is passed with one Read.
		/// </summary>
		static public object[] ReadAnyTypeArrayElement(this XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			string expectedAnyTypeName = "AnyType";

			if (!reader.IsArrayOfType(expectedAnyTypeName))
				throw new ArgumentException("The current element is not an AnyType array.");

			reader.MoveToContent();
			string arrayName = reader.Name;
			var items = new List<object>();

			reader.Read();

			while (!reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == expectedAnyTypeName)
						{
							items.Add(reader.ReadAnyTypeElement());
							continue; // Avoid calling read on Xml, since all Read functions move the xml position.
						}
						break;
					case XmlNodeType.EndElement:
						if (reader.Name == arrayName)
						{
							reader.Read();
							return items.ToArray();
						}
						break;
				}

				reader.Read();
			}

			return items.ToArray();
		}

		/// <summary>
		/// The XML is upgraded before every read, and T is built directly, so the root's xsi:type
		/// is not consulted.
		/// </summary>
		static public T FromXml<T>(this string xml) where T : class, IXmlSerializable, new()
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			xml = Serializer.UpgradeXML(xml);

			using (StringReader sr = new StringReader(xml))
				using (XmlTextReader reader = new XmlTextReader(sr))
			{
				reader.WhitespaceHandling = WhitespaceHandling.All; // Needed to read rands from CIM arrays with numeric such as dash patterns.
				reader.XmlResolver = null;
				var item = new T();
				item.ReadXml(reader);

				return item;
			}
		}

		/// <summary>
		/// No upgrade is applied here, unlike FromXml. The root element is read as the array, and
		/// an empty root element gives null.
		/// </summary>
		static public T[] ReadCIMobjectArrayFromXml<T>(string xml) where T : class
		{
			using (StringReader sr = new StringReader(xml))
				using (XmlTextReader reader = new XmlTextReader(sr))
			{
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.All; // Needed to read rands from CIM arrays with numeric such as dash patterns.
				reader.XmlResolver = null;
				var cimobjects = reader.ReadCIMArrayElement<T>();
				return cimobjects;
			}
		}

		/// <summary>
		/// Reads the items as object[] and copies them into an array of the element type so the
		/// result can be cast to a typed array. Array.Copy throws when an item is not of that type.
		/// An empty array element gives null.
		/// </summary>
		static public object ReadCIMobjectArrayFromXmlByType(string xml, Type type)
		{
			using (StringReader sr = new StringReader(xml))
				using (XmlTextReader reader = new XmlTextReader(sr))
			{
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.All; // Needed to read rands from CIM arrays with numeric such as dash patterns.
				reader.XmlResolver = null;
				var objects = reader.ReadCIMArrayElementByType(type);
				if (objects == null)
					return null;

				Array arr = Array.CreateInstance(type, objects.Length);
				Array.Copy(objects, arr, objects.Length);

				return arr;
			}
		}

		/// <summary>
		/// Array types take the typed-array path with their element type. Anything else is built
		/// from the root's xsi:type and then cast to T, so a root of another type fails at that
		/// cast.
		/// </summary>
		static public T ReadCIMobjectFromXml<T>(string xml)
		{
			Type type = typeof(T);

			if (type.IsArray)
			{
				var arrResult = ReadCIMobjectArrayFromXmlByType(xml, type.GetArrayElementType());
				if (arrResult == null)
					return default(T);

				return (T)arrResult;
			}

			using (StringReader sr = new StringReader(xml))
				using (XmlTextReader reader = new XmlTextReader(sr))
			{
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.All; // Needed to read rands from CIM arrays with numeric such as dash patterns.
				reader.XmlResolver = null;
				var objType = reader.GetCIMTypeFromElement();
				var obj = Activator.CreateInstance(objType) as IXmlSerializable;
				obj.ReadXml(reader);
				return (T)(object)obj;
			}
		}

		/// <summary>
		/// Matches the non-array path of ReadCIMobjectFromXml, except that an object that is not a
		/// CIMObject comes back as null from the as cast.
		/// </summary>
		static public CIMObject ReadCIMobjectByTypeFromXml(this string xml)
		{
			using (StringReader sr = new StringReader(xml))
				using (XmlTextReader reader = new XmlTextReader(sr))
			{
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.All; // Needed to read rands from CIM arrays with numeric such as dash patterns.
				reader.XmlResolver = null;
				var objType = reader.GetCIMTypeFromElement();
				var obj = Activator.CreateInstance(objType) as IXmlSerializable;
				obj.ReadXml(reader);
				return obj as CIMObject;
			}
		}

		/// <summary>
		/// Covers only the types handled by the geometry dispatch; any other type gives default(T).
		/// </summary>
		static public T ReadGeometryObjectFromXml<T>(string xml)
		{	
			var obj = ReadGeometryElementByType(xml, typeof(T), null);
			if (obj == null)
				return default(T);

			return (T)obj;
		}
			/// <summary>
			/// Element names of the property set layout. Only Key and Value are matched by the
			/// reader below.
			/// </summary>
			internal const string PropertyArrayElement = "PropertyArray";
		internal const string PropertySetPropertyElement = "PropertySetProperty";
		internal const string KeyElement = "Key";
		internal const string ValueElement = "Value";

		/// <summary>
		/// Reads a property set written by XmlWriterExtensions.WritePropertySet: a PropertyArray of
		/// PropertySetProperty items, each a Key and an AnyType Value. An empty element gives null.
		/// </summary>
		static public Dictionary<string, object> ReadCIMPropertySetElement(this XmlReader reader)
		{
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return null;
			}

			var result = new Dictionary<string, object>();
			// The set element's depth identifies its own end tag, so the end tags of PropertyArray
			// and of each item do not stop the loop.
			int depth = reader.Depth;
			string key = null;
			reader.Read();
			while (!reader.EOF && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
			{
				// Key and Value are matched at any depth below the set. The PropertyArray and
				// PropertySetProperty wrappers are entered by the plain Read at the bottom of the
				// loop.
				if (reader.NodeType == XmlNodeType.Element && reader.Name == KeyElement)
				{
					key = reader.ReadBasicElement<string>();
					continue;
				}
				if (reader.NodeType == XmlNodeType.Element && reader.Name == ValueElement)
				{
					object value = reader.ReadAnyTypeElement();
					// A Value with no Key before it is read and dropped, and a repeated key keeps
					// its last value. Clearing the key pairs each Key with one Value only. An
					// empty Key element gives string.Empty, which is kept as a key.
					if (key != null)
						result[key] = value;
					key = null;
					continue;
				}
				reader.Read();
			}
			// Steps past the set's end tag so the caller sits on the next node. At EOF there is
			// nothing left to step past.
			if (!reader.EOF)
				reader.Read();
			return result;
		}
	}

}
