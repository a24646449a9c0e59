using System;
using System.Xml;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Sublayer that groups further sublayers under one service URI, with an optional definition
    /// expression. Its XML, JSON and binary forms all carry the same three fields after the base
    /// fields.
    /// </summary>
    public class CIMServiceCompositeSubLayer : CIMSubLayerBase
    {
  	CIMSubLayerBase[] _subLayers;
  	string _definitionExpression;
  	string _uRI;

  	private const string _xml_element_SubLayers = "SubLayers";
  	private const string _xml_element_DefinitionExpression = "DefinitionExpression";
  	private const string _xml_element_URI = "URI";

  	private const string _json_property_subLayers = "subLayers";
  	private const string _json_property_definitionExpression = "definitionExpression";
  	private const string _json_property_uRI = "uRI";

		public CIMSubLayerBase[] SubLayers
		{
			get
			{
				return _subLayers;
			}
			set
			{
				_subLayers = value;
				// The notification uses the XML element name, so renaming the element constant
				// also changes the property name that listeners see.
				RaisePropertyChanged(_xml_element_SubLayers);
			}
		}

		public string DefinitionExpression
		{
			get
			{
				return _definitionExpression;
			}
			set
			{
				_definitionExpression = value;
				RaisePropertyChanged(_xml_element_DefinitionExpression);
			}
		}

		public string URI
		{
			get
			{
				return _uRI;
			}
			set
			{
				_uRI = value;
				RaisePropertyChanged(_xml_element_URI);
			}
		}

		
		#region Xml Serialization

		/// <summary>
		/// Reads the object's child elements from the xml.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so an element name that the
			// base already handles would never reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_SubLayers)
			{
				_subLayers = reader.ReadCIMArrayElement<CIMSubLayerBase>();
				return true;
			}

			if (reader.Name == _xml_element_DefinitionExpression)
			{
				_definitionExpression = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_URI)
			{
				_uRI = reader.ReadBasicElement<string>();
				return true;
			}

		  // Returning false tells the caller that the element is unknown to this class and its
		  // bases.
		  return false;
		}

		/// <summary>
		/// Writes the object's child elements to the xml.
		/// </summary>
		/// <param name="writer">The Xml writer to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
		  // Base elements are written first, and the fields follow in a fixed order.
		  base.WriteXmlElements(writer);

		  writer.WriteArrayElement(_xml_element_SubLayers, _subLayers, false);
		  writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression, false);
		  writer.WriteElement(_xml_element_URI, _uRI, false);
		  
		}
		#endregion
				
		#region Json Serialization

		/// <summary>
		/// Serializes the object's properties to a Json object
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_subLayers, _subLayers, settings);
			// Unlike the sublayer array, these two strings are written with the extra flag set to
			// true, the same call form used for every plain string in these files.
			jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
			jObject.AddValueProperty(_json_property_uRI, _uRI, true);

		}

		/// <summary>
		/// Deserializes an `JObject` into properties on this object
		/// </summary>
		/// <param name="jObject">The `JObject` that represents the Json serialized object that should be deserialized</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing JSON member leaves the field with its current value rather than clearing
			// it.
			jObject.TrySetCIMObjectArrayMember(_json_property_subLayers, ref _subLayers, settings);
			jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
			jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
			
		}

		/// <summary>
		/// Deserializes a Json string into a `CIMServiceCompositeSubLayer`
		/// </summary>
		/// <param name="json">The Json string that represents the CIMServiceCompositeSubLayer.</param>
		/// <param name="settings">[Optional] The JsonDeserializationSettings that control how the Json is deserialized.</param>
		/// <returns>A CIMServiceCompositeSubLayer</returns>
		public static CIMServiceCompositeSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMServiceCompositeSubLayer>(json, settings);
		}

		/// <summary>
		/// Serializes this `CIMServiceCompositeSubLayer` to a Json string
		/// </summary>
		/// <param name="settings">[Optional] The JsonSerializationSettings that controls what properties are serialized</param>
		/// <returns>A Json string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMServiceCompositeSubLayer Clone()
		{
			// The copy goes through the JSON round trip, so only state that JSON serialization
			// carries survives in the clone.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization
		/// <summary>
		/// The CLSID for this serializable
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2882155613u, 41489, 17927, 147, 215, 56, 229, 220, 184, 144, 6);

		/// <summary>
		/// Deserializes fields from a binary stream
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Fields must be read in exactly the order Serialize writes them, because the binary
			// stream holds no names. The order is base fields, sublayers, expression, URI.
			BinaryUtil.ReadCIMObjectArray(ref _subLayers, reader);
			_definitionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serializes fields to a binary stream
		/// </summary>
		/// <param name="writer">The binary writer</param>
		/// <param name="writeCLSID">(Optional) If true, writes the CLSID at the start of the object's serialization</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the identifier. The base is called with false so that
			// a single identifier precedes the whole object.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObjectArray(_subLayers, writer);
			// Strings are length-prefixed by character count. The reader must use the same size
			// type or it will misread every following field.
			BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
	}
}
