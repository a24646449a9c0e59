using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using XmlReader = System.Xml.XmlReader;
using XmlWriter = System.Xml.XmlWriter;
using Binary = System.IO.BinaryReader;
using BinaryW = System.IO.BinaryWriter;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines a cim knowledge graph type lookup.
	/// </summary>
	public class CIMKnowledgeGraphTypeLookup : CIMObject
	{
		private const string _xml_element_TypeName = "TypeName"; //string TypeName
		private const string _xml_element_Properties = "Properties"; //CIMKnowledgeGraphProperty[] Properties

		/// <summary />
		public CIMKnowledgeGraphTypeLookup() { }
		private string _typeName;

		/// <summary>
		/// Gets or sets the TypeName.
		/// </summary>
		public string TypeName
		{
			get { return _typeName; }
			set
			{
				_typeName = value;
				RaisePropertyChanged(_xml_element_TypeName);
			}
		}
		private CIMKnowledgeGraphProperty[] _properties;

		/// <summary>
		/// Gets or sets the Properties.
		/// </summary>
		public CIMKnowledgeGraphProperty[] Properties
		{
			get { return _properties; }
			set
			{
				_properties = value;
				// Replacing the array raises a change notification, but editing an element in
				// place does not.
				RaisePropertyChanged(_xml_element_Properties);
			}
		}

		//XmlSerializable

		/// <summary>
		/// Reads the properties of this instance from the XML element that the reader is currently positioned on.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the reader processed the XML element.</returns>
		/// <remarks>Called by the static _FromXml_ functions.</remarks>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Returning false for an unrecognised element lets the caller skip it or report it.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_TypeName)
			{
				_typeName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Properties)
			{
				// The whole array is replaced on read rather than merged with any existing
				// contents.
				_properties = reader.ReadCIMArrayElement<CIMKnowledgeGraphProperty>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the properties of this instance to the XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <remarks>Called by ToXml.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_TypeName, _typeName);
			writer.WriteArrayElement(_xml_element_Properties, _properties);
		}

		// System.Json.IJsonSerializable
		private const string _json_property_typeName = "typeName"; //SimpleMember
		private const string _json_property_properties = "properties"; //CIMObject Array Member

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_typeName, _typeName);
			// The array may be null; the helper receives it as is, along with the settings used
			// for nested objects.
			jObject.AddCIMObjectArrayProperty(_json_property_properties, _properties, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_typeName, ref _typeName);
			// If the member is absent, the existing array, null by default, is kept.
			jObject.TrySetCIMObjectArrayMember(_json_property_properties, ref _properties, settings);
		}
		public static CIMKnowledgeGraphTypeLookup FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphTypeLookup>(json, settings);
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		public CIMKnowledgeGraphTypeLookup Clone() { return ProJsonUtils.Clone(this); }

		//IBinarySerializable

		internal static Guid CLSID { get; } = new Guid("814F168D-10E0-4356-9CCE-D4F62298F288");

		/// <summary>
		/// The type name is read before the property array, in the order Serialize writes them.
		/// Both methods must change together.
		/// </summary>
		internal override void Deserialize(Binary reader)
		{
			base.Deserialize(reader);

			_typeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The array is filled through a ref parameter, matching how WriteCIMObjectArray lays
			// out the count and elements.
			BinaryUtil.ReadCIMObjectArray(ref _properties, reader);
		}

		/// <summary>
		/// The GUID is written only at the top level. The base is called with false so the stream
		/// has a single type marker before the fields.
		/// </summary>
		internal override void Serialize(BinaryW writer, bool writeCLSID = true)
		{
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_typeName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_properties, writer);
		}

	}
}
