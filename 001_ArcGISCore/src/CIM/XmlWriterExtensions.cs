using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Writes CIM members in the XML form that XmlReaderExtensions reads back: a CIM object as an
	/// element whose xsi:type names its class ("typens:CIMRGBColor") and whose children are its
	/// members, simple values as element text, arrays as an "ArrayOf..." element holding one item
	/// element per entry, geometries and other external objects in their own XML form under the
	/// member's name.
	/// </summary>
	/// <remarks>
	/// The trailing flag comes under several names in the callers (suppressNull, isRequired,
	/// shouldWrite, passXsiNil, writeEmptyCollection) and is always passed false there: it keeps
	/// empty values that are otherwise left out, a null string as an empty element and a null
	/// AnyType as an xsi:nil element. Null CIM objects, arrays and geometries are always left out,
	/// since the reader can only read them back from a typed element.
	/// </remarks>
	static class XmlWriterExtensions
	{
		private const string TypeNsPrefix = "typens";

		static public void WriteElement<T>(this XmlWriter writer, string name, T value, bool suppressNull = true, bool isRequired = true,
			bool shouldWrite = true, bool passXsiNil = true, bool writeEmptyCollection = true, bool writeAsPluginDerived = false)
		{
			bool keepEmpty = !(suppressNull && isRequired && shouldWrite && passXsiNil && writeEmptyCollection);
			object obj = value;

			if (obj == null)
			{
				if (!keepEmpty)
					return;
				if (typeof(T) == typeof(string))
				{
					writer.WriteStartElement(name);
					writer.WriteEndElement();
				}
				else if (typeof(T) == typeof(object))
					writer.WriteAnyNull(name);
				return;
			}

			if (typeof(T) == typeof(object))
			{
				writer.WriteAnyTypeElement(name, obj);
				return;
			}

			if (obj is Array array)
			{
				writer.WriteArray(name, array, array.GetType().GetElementType());
				return;
			}

			if (obj is Dictionary<string, object> propertySet)
			{
				writer.WritePropertySet(name, propertySet);
				return;
			}

			if (!obj.GetType().IsValueType && XmlSerializationUtils.IsCoreGeometryType(obj.GetType()) && !(obj is IXmlSerializable))
			{
				writer.WriteGeometryElement(name, obj);
				return;
			}

			if (obj is IXmlSerializable serializable)
			{
				writer.WriteCIMElement(name, serializable, writeAsPluginDerived);
				return;
			}

			writer.WriteStartElement(name);
			writer.WriteString(ToXmlText(obj));
			writer.WriteEndElement();
		}

		/// <summary>The XML document of a CIM object; FromXml reads it back.</summary>
		static public string ToXml<T>(this T value) where T : IXmlSerializable
		{
			return ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(value);
		}

		static public void WriteCIMElement(this XmlWriter writer, string name, IXmlSerializable value, bool isRoot = false)
		{
			if (value == null)
				return;

			Type type = value.GetType();
			bool root = isRoot || writer.WriteState == WriteState.Start || writer.WriteState == WriteState.Prolog;
			writer.WriteStartElement(string.IsNullOrEmpty(name) ? type.Name : name);
			if (root)
				WriteNamespaceDeclarations(writer);
			writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, TypeNsPrefix + ":" + type.Name);
			value.WriteXml(writer);
			writer.WriteEndElement();
		}

		static public void WriteArrayElement<T>(this XmlWriter writer, string name, T[] array, bool suppressNull = true, bool isRequired = true,
			bool shouldWrite = true, bool passXsiNil = true, bool writeEmptyCollection = true)
		{
			if (array == null)
				return;
			writer.WriteArray(name, array, typeof(T));
		}

		static void WriteArray(this XmlWriter writer, string name, Array array, Type itemType)
		{
			ArrayTypeInfo ati = itemType.GetArrayTypeInfo();
			writer.WriteStartElement(name);
			writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, TypeNsPrefix + ":" + ati.ArrayTypeName);

			foreach (object item in array)
			{
				if (item == null)
					continue;
				if (itemType == typeof(object))
					writer.WriteAnyTypeElement(ati.ItemTypeName, item);
				else if (item is IXmlSerializable serializable && !ati.IsGeometry)
					writer.WriteCIMElement(ati.ItemTypeName, serializable);
				else if (ati.IsGeometry)
					writer.WriteGeometryElement(ati.ItemTypeName, item);
				else
				{
					writer.WriteStartElement(ati.ItemTypeName);
					writer.WriteString(ToXmlText(item));
					writer.WriteEndElement();
				}
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a geometry, spatial reference, unit or datum transformation from its own ToXml form,
		/// with the root element renamed to the member's name, which is what
		/// XmlReaderExtensions.ReadGeometryElement hands back to the builders.
		/// </summary>
		static public void WriteGeometryElement<T>(this XmlWriter writer, string name, T value, bool suppressNull = true)
		{
			object obj = value;
			string xml = obj switch
			{
				ArcGIS.Core.Geometry.Geometry geometry => geometry.ToXml(),
				SpatialReference spatialReference => spatialReference.ToXml(),
				Unit unit => unit.ToXml(),
				CompositeHVDatumTransformation transformation => transformation.ToXml(),
				_ => null
			};
			if (string.IsNullOrEmpty(xml))
				return;

			using (var reader = XmlReader.Create(new StringReader(XmlSerializationUtils.RenameRootElement(xml, name)),
				new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
			{
				reader.MoveToContent();
				writer.WriteNode(reader, true);
			}
		}

		/// <summary>
		/// Writes a property set as a PropertySet element holding PropertySetProperty items, each
		/// with a Key and an AnyType Value, the form XmlReaderExtensions.ReadCIMPropertySetElement reads.
		/// </summary>
		static public void WritePropertySet(this XmlWriter writer, string name, Dictionary<string, object> propertySet, bool suppressNull = true)
		{
			if (propertySet == null)
				return;

			writer.WriteStartElement(name);
			writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, TypeNsPrefix + ":PropertySet");
			writer.WriteStartElement(XmlReaderExtensions.PropertyArrayElement);
			writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, TypeNsPrefix + ":ArrayOf" + XmlReaderExtensions.PropertySetPropertyElement);
			foreach (var pair in propertySet)
			{
				writer.WriteStartElement(XmlReaderExtensions.PropertySetPropertyElement);
				writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, TypeNsPrefix + ":" + XmlReaderExtensions.PropertySetPropertyElement);
				writer.WriteElementString(XmlReaderExtensions.KeyElement, pair.Key);
				if (pair.Value == null)
					writer.WriteAnyNull(XmlReaderExtensions.ValueElement);
				else
					writer.WriteAnyTypeElement(XmlReaderExtensions.ValueElement, pair.Value);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		static public void WriteAnyNull(this XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			writer.WriteAttributeString("xsi", "nil", XmlConstants.Xsi, "true");
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a value of any type with an xsi:type that names it: "xs:double" for simple values,
		/// "typens:CIMRGBColor" for CIM objects and "typens:ArrayOf..." for arrays, the names
		/// XmlSerializationUtils.GetTypeForAnyType resolves.
		/// </summary>
		static public void WriteAnyTypeElement(this XmlWriter writer, string name, object value)
		{
			if (value == null)
			{
				writer.WriteAnyNull(name);
				return;
			}

			if (value is IXmlSerializable serializable)
			{
				writer.WriteCIMElement(name, serializable);
				return;
			}

			if (value is Array array)
			{
				writer.WriteArray(name, array, array.GetType().GetElementType());
				return;
			}

			bool isSimple;
			string typeName = XmlSerializationUtils.GetPrimitiveTypeName(value.GetType(), out isSimple);
			writer.WriteStartElement(name);
			if (typeName != null)
				writer.WriteAttributeString("xsi", "type", XmlConstants.Xsi, "xs:" + typeName);
			writer.WriteString(ToXmlText(value));
			writer.WriteEndElement();
		}

		static void WriteNamespaceDeclarations(XmlWriter writer)
		{
			writer.WriteAttributeString("xmlns", "xsi", null, XmlConstants.Xsi);
			writer.WriteAttributeString("xmlns", "xs", null, XmlConstants.Xs);
			writer.WriteAttributeString("xmlns", TypeNsPrefix, null, XmlConstants.TypeNs);
		}

		/// <summary>
		/// The text of a simple value as XmlReader.ReadContentAs reads it back; enums by name, as
		/// XmlReaderExtensions.ReadEnumByType parses them.
		/// </summary>
		/// <summary>
		/// The name of an enum value as its type declares it first, so that a second name given
		/// to the same value (the name another version uses) is read but never written.
		/// </summary>
		internal static string EnumText(Enum value)
		{
			foreach (var field in value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
				if (Equals(field.GetValue(null), value))
					return field.Name;
			return value.ToString();
		}

		static string ToXmlText(object value)
		{
			switch (value)
			{
				case string s: return s;
				case bool b: return XmlConvert.ToString(b);
				case double d: return XmlConvert.ToString(d);
				case float f: return XmlConvert.ToString(f);
				case int i: return XmlConvert.ToString(i);
				case long l: return XmlConvert.ToString(l);
				case short sh: return XmlConvert.ToString(sh);
				case byte by: return XmlConvert.ToString(by);
				case decimal m: return XmlConvert.ToString(m);
				case DateTime dt: return XmlConvert.ToString(dt, XmlDateTimeSerializationMode.RoundtripKind);
				case Guid g: return g.ToString("B").ToUpperInvariant();
				case byte[] bytes: return Convert.ToBase64String(bytes);
				case Enum e: return EnumText(e);
				default: return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
