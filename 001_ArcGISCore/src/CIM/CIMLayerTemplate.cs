using System;
using System.Collections.Generic; // Required for CIMPropertySet and some of the Serialize methods 

using ArcGIS.Core.CIM;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using System.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a CIMLayerTemplate CIMObject... 
	/// </summary>
	public class CIMLayerTemplate : CIMObject				
	{
		#region Constructor

		public  CIMLayerTemplate() { }

		#endregion

		#region Internal Information

		// GUID for the class...
		internal static Guid CLSID { get; } = new Guid(0x73208793, 0xfc2c, 0x425e, 0x82, 0xee, 0xe5, 0x98, 0xe9, 0xd3, 0x32, 0x53);
					 
		#endregion

		#region Public Properties
		private string _layerTemplateId;
		/// <summary>
		/// Gets or sets the LayerTemplateId value.
		/// </summary>
		public string LayerTemplateId
		{
			get
			{
				return _layerTemplateId;
			}
			set
			{
				_layerTemplateId = value;
				RaisePropertyChanged(_xml_element_LayerTemplateId);
			}
		}
		private Dictionary<string, object> _parameters;
		/// <summary>
		/// Gets or sets the Parameters value.
		/// </summary>
		public IDictionary<string, object> Parameters
		{
			get
			{
				return _parameters;
			}
			set
			{
				// The setter copies the incoming dictionary, so later changes to the caller's map
				// do not reach this object; null stays null.
				_parameters = value == null ? null : new Dictionary<string, object>(value);
				RaisePropertyChanged(_xml_element_Parameters);
			}
		}
		private string _dataURI;
		/// <summary>
		/// Gets or sets the DataURI value.
		/// </summary>
		public string DataURI
		{
			get
			{
				return _dataURI;
			}
			set
			{
				_dataURI = value;
				RaisePropertyChanged(_xml_element_DataURI);
			}
		}
		#endregion
		#region Xml Serialization

		#region Public XML Serialization

		#endregion

		#region Protected XML Serialization

		/// <summary>
		/// Read the current element from the XmlReader
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// pass on to base class if we don't recognise the element
			if (base.ReadXmlElement(reader))
				return true;

			// Read the current element, if we recognise it, read it and return true, else return false
			if (reader.Name == _xml_element_LayerTemplateId)
			{
				_layerTemplateId = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Parameters)
			{
				// The XML reader assigns whatever dictionary the property-set reader returns, with
				// no copy made, and raises no change event.
				_parameters = reader.ReadCIMPropertySetElement();
				return true;
			}
			if (reader.Name == _xml_element_DataURI)
			{
				_dataURI = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the element to the XmlWriter
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_LayerTemplateId, _layerTemplateId, false);
			// The property set is written between the two strings, the same order ReadXmlElement
			// and the binary methods expect.
			writer.WritePropertySet(_xml_element_Parameters, _parameters, false);
			writer.WriteElement(_xml_element_DataURI, _dataURI, false);
		}
		#endregion

		#region Private XML Serialization


		#endregion

		#region XML Element Names

		private const string _xml_element_LayerTemplateId = "LayerTemplateId";
		private const string _xml_element_Parameters = "Parameters";
		private const string _xml_element_DataURI = "DataURI";
		#endregion

		#endregion

		#region Json Serialization
		#region Internal JSON Serialization
		/// <summary>
		/// Serialize to a JObject
		/// </summary>
		/// <param name="jObject">the object to serialize to</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_layerTemplateId, _layerTemplateId, true);
			// Parameters goes through the dictionary helpers in both directions, so each value's
			// own JSON form decides how it round-trips.
			jObject.AddDictionaryProperty(_json_property_parameters, _parameters, settings);
			jObject.AddValueProperty(_json_property_dataURI, _dataURI, true);
		}


		/// <summary>
		/// Deserialize from a JObject
		/// </summary>
		/// <param name="jObject">the object to deserialize from</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_layerTemplateId, ref _layerTemplateId);
			// The dictionary is replaced only when the "parameters" key is present; otherwise the
			// current map stays.
			JsonUtils.TrySetDictionaryMember(jObject, _json_property_parameters, ref _parameters, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_dataURI, ref _dataURI);
		}
	
		#endregion

		#region Public JSON Serialization
		/// <summary>
		/// Creates a <see cref="CIMLayerTemplate"/> object from JSON.
		/// </summary>
		/// <param name="json">The JSON object to deserialize from</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		/// <returns><see cref="CIMLayerTemplate"/> object</returns>
		public static CIMLayerTemplate FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLayerTemplate>(json, settings);
		}
			
		/// <summary>
		/// Serializes the <see cref="CIMLayerTemplate"/> object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <returns>
		///  JSON representation of the <see cref="CIMLayerTemplate"/> object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
			
		/// <summary>
		/// Creates a deep clone of the <see cref="CIMLayerTemplate"/> instance.
		/// </summary>
		/// <returns>The cloned <see cref="CIMLayerTemplate"/></returns>
		public CIMLayerTemplate Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region private const JSON Serialization
		private const string _json_property_layerTemplateId = "layerTemplateId";
		private const string _json_property_parameters = "parameters";
		private const string _json_property_dataURI = "dataURI";
		#endregion
		#endregion

		#region Binary Serialization

		#region Internal Binary Serialization
		/// <summary>
		/// Deserialize from a BinaryReader
		/// </summary>
		/// <param name="reader">the object to deserialize from</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_layerTemplateId = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The binary order is id, property set, then data URI; it must stay the same as the
			// order Serialize writes.
			_parameters = BinaryUtil.ReadPropertySet(reader);
			_dataURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serialize to a BinaryWriter
		/// </summary>
		/// <param name="writer">the object to serialize to</param>
		/// <param name="writeCLSID">Write the class GUID</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Only this class's CLSID is written; the base writes its fields with no GUID of its
			// own.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_layerTemplateId, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WritePropertySet(_parameters, writer);
			BinaryUtil.WriteString(_dataURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
		#region Public Binary Serialization
		#endregion
		#endregion
	}
}
