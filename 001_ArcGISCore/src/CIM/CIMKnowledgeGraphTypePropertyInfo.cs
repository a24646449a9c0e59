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
	/// Defines a cim knowledge graph type property info.
	/// </summary>
	public class CIMKnowledgeGraphTypePropertyInfo : CIMObject
	{
		private const string _xml_element_PropertyName = "PropertyName"; //string PropertyName
		private const string _xml_element_IsVisible = "IsVisible"; //bool IsVisible

		/// <summary />
		public CIMKnowledgeGraphTypePropertyInfo() { }
		private string _propertyName;

		/// <summary>
		/// Gets or sets the PropertyName.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
			set
			{
				_propertyName = value;
				RaisePropertyChanged(_xml_element_PropertyName);
			}
		}
		/// <summary>
		/// Defaults to true. XML, JSON and binary loads all leave or restore true when no value is
		/// given, so a new instance reads as visible.
		/// </summary>
		private bool _isVisible = true;

		/// <summary>
		/// Gets or sets the IsVisible.
		/// </summary>
		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				RaisePropertyChanged(_xml_element_IsVisible);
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
			// Base elements are tried first; false means the element name belongs to neither this
			// class nor its base.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PropertyName)
			{
				_propertyName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_IsVisible)
			{
				// An explicit IsVisible element overrides the default true.
				_isVisible = reader.ReadBasicElement<bool>();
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

			writer.WriteElement(_xml_element_PropertyName, _propertyName);
			writer.WriteElement(_xml_element_IsVisible, _isVisible);
		}

		// System.Json.IJsonSerializable
		private const string _json_property_propertyName = "propertyName"; //SimpleMember
		private const string _json_property_isVisible = "isVisible"; //SimpleMember, default = 'True'

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_propertyName, _propertyName);
			// True is passed as the default value for this member, so the JSON form may leave it
			// out when it is true. Deserialize then relies on the field's initial true.
			jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_propertyName, ref _propertyName);
			// If isVisible is missing, the field keeps its initial true rather than becoming
			// false.
			jObject.TrySetSimpleMember(_json_property_isVisible, ref _isVisible);
		}
		public static CIMKnowledgeGraphTypePropertyInfo FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphTypePropertyInfo>(json, settings);
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		public CIMKnowledgeGraphTypePropertyInfo Clone() { return ProJsonUtils.Clone(this); }

		//IBinarySerializable

		internal static Guid CLSID { get; } = new Guid("E58933BA-ED74-42F7-B78F-44EBF361AB0D");

		internal override void Deserialize(Binary reader)
		{
			base.Deserialize(reader);

			_propertyName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The second argument, true, is the fallback used if no flag value is read, matching
			// the field default.
			_isVisible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Only the outermost call writes the CLSID; the base is called with false.
		/// </summary>
		internal override void Serialize(BinaryW writer, bool writeCLSID = true)
		{
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_propertyName, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Written as a variant boolean to match ReadVariantBool on the read side. The property
			// name is written first and must stay first.
			BinaryUtil.WriteVariantBool(_isVisible, writer);
		}

	}
}
