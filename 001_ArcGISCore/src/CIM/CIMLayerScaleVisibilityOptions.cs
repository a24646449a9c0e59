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
	/// Represents a CIMLayerScaleVisibilityOptions CIMObject... 
	/// </summary>
	public class CIMLayerScaleVisibilityOptions : CIMObject				
	{
		#region Constructor

		public  CIMLayerScaleVisibilityOptions() { }

		#endregion

		#region Internal Information

		// GUID for the class...
		internal static Guid CLSID { get; } = new Guid(0xec096e19, 0x2440, 0x4ff4, 0x9d, 0x11, 0xdf, 0x61, 0x8b, 0xc0, 0xaf, 0x75);
					 
		#endregion

		#region Public Properties
		private double _savedMaxScale;
		/// <summary>
		/// Gets or sets the SavedMaxScale value.
		/// </summary>
		public double SavedMaxScale
		{
			get
			{
				return _savedMaxScale;
			}
			set
			{
				_savedMaxScale = value;
				// The event name is the XML element name, which matches the property name
				// "SavedMaxScale".
				RaisePropertyChanged(_xml_element_SavedMaxScale);
			}
		}
		private double _savedMinScale;
		/// <summary>
		/// Gets or sets the SavedMinScale value.
		/// </summary>
		public double SavedMinScale
		{
			get
			{
				return _savedMinScale;
			}
			set
			{
				_savedMinScale = value;
				RaisePropertyChanged(_xml_element_SavedMinScale);
			}
		}
		private bool _showLayerAtAllScales;
		/// <summary>
		/// Gets or sets the ShowLayerAtAllScales value.
		/// </summary>
		public bool ShowLayerAtAllScales
		{
			get
			{
				return _showLayerAtAllScales;
			}
			set
			{
				_showLayerAtAllScales = value;
				RaisePropertyChanged(_xml_element_ShowLayerAtAllScales);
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
			if (reader.Name == _xml_element_SavedMaxScale)
			{
				// The field is set directly, so loading from XML raises no change notifications.
				_savedMaxScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SavedMinScale)
			{
				_savedMinScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ShowLayerAtAllScales)
			{
				_showLayerAtAllScales = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the element to the XmlWriter
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements come first, followed by this class's elements in declaration order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_SavedMaxScale, _savedMaxScale, false);
			writer.WriteElement(_xml_element_SavedMinScale, _savedMinScale, false);
			writer.WriteElement(_xml_element_ShowLayerAtAllScales, _showLayerAtAllScales, false);
		}
		#endregion

		#region Private XML Serialization


		#endregion

		#region XML Element Names

		private const string _xml_element_SavedMaxScale = "SavedMaxScale";
		private const string _xml_element_SavedMinScale = "SavedMinScale";
		private const string _xml_element_ShowLayerAtAllScales = "ShowLayerAtAllScales";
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

			// Zero scales and a false flag are the defaults passed, so a freshly built object may
			// serialize to an almost empty JSON object.
			jObject.AddValueProperty(_json_property_savedMaxScale, _savedMaxScale, 0d, settings);
			jObject.AddValueProperty(_json_property_savedMinScale, _savedMinScale, 0d, settings);
			jObject.AddValueProperty(_json_property_showLayerAtAllScales, _showLayerAtAllScales, false, settings);
		}

		/// <summary>
		/// Deserialize from a JObject
		/// </summary>
		/// <param name="jObject">the object to deserialize from</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A key missing from the JSON leaves the field at its existing value, which is 0 or
			// false for a new instance.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_savedMaxScale, ref _savedMaxScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_savedMinScale, ref _savedMinScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_showLayerAtAllScales, ref _showLayerAtAllScales);
		}
		#endregion

		#region Public JSON Serialization
		/// <summary>
		/// Creates a <see cref="CIMLayerScaleVisibilityOptions"/> object from JSON.
		/// </summary>
		/// <param name="json">The JSON object to deserialize from</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		/// <returns><see cref="CIMLayerScaleVisibilityOptions"/> object</returns>
		public static CIMLayerScaleVisibilityOptions FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLayerScaleVisibilityOptions>(json, settings);
		}
			
		/// <summary>
		/// Serializes the <see cref="CIMLayerScaleVisibilityOptions"/> object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <returns>
		///  JSON representation of the <see cref="CIMLayerScaleVisibilityOptions"/> object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
			
		/// <summary>
		/// Creates a deep clone of the <see cref="CIMLayerScaleVisibilityOptions"/> instance.
		/// </summary>
		/// <returns>The cloned <see cref="CIMLayerScaleVisibilityOptions"/></returns>
		public CIMLayerScaleVisibilityOptions Clone()
		{
			// The copy is built from the JSON form, so it holds exactly the state that round-trips
			// through Serialize and Deserialize.
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region private const JSON Serialization
		private const string _json_property_savedMaxScale = "savedMaxScale";
		private const string _json_property_savedMinScale = "savedMinScale";
		private const string _json_property_showLayerAtAllScales = "showLayerAtAllScales";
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

			// Binary order is max scale, min scale, then the flag; Serialize writes the same
			// order, and any change must be made in both methods together.
			_savedMaxScale = reader.ReadDouble();
			_savedMinScale = reader.ReadDouble();
			_showLayerAtAllScales = BinaryUtil.ReadVariantBool(reader, true);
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

			// The base is always told not to write a GUID, so a single CLSID, this class's,
			// prefixes the record.
			base.Serialize(writer, false);

			writer.Write(_savedMaxScale);
			writer.Write(_savedMinScale);
			BinaryUtil.WriteVariantBool(_showLayerAtAllScales, writer);
		}
		#endregion
		#region Public Binary Serialization
		#endregion
		#endregion
	}
}
