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
	/// Represents a CIMLayerElevationSurface CIMObject... 
	/// </summary>
	public class CIMLayerElevationSurface : CIMObject				
	{
		#region Constructor

		public  CIMLayerElevationSurface() { }

		#endregion

		#region Internal Information

		// GUID for the class...
		internal static Guid CLSID { get; } = new Guid(0xbe091f22, 0xe20a, 0x4f9e, 0x92, 0xfa, 0xe2, 0x69, 0xb3, 0x43, 0x27, 0xc9);
					 
		#endregion

		#region Public Properties
		private double _offsetZ;
		/// <summary>
		/// Gets or sets the OffsetZ value.
		/// </summary>
		public double OffsetZ
		{
			get
			{
				return _offsetZ;
			}
			set
			{
				_offsetZ = value;
				// Notification uses the XML element name as the property name; that name equals
				// the public property name, so renaming one means updating the other.
				RaisePropertyChanged(_xml_element_OffsetZ);
			}
		}
		private string _elevationSurfaceLayerURI;
		/// <summary>
		/// Gets or sets the ElevationSurfaceLayerURI value.
		/// </summary>
		public string ElevationSurfaceLayerURI
		{
			get
			{
				return _elevationSurfaceLayerURI;
			}
			set
			{
				_elevationSurfaceLayerURI = value;
				RaisePropertyChanged(_xml_element_ElevationSurfaceLayerURI);
			}
		}
		private bool _isRelativeToScene;
		/// <summary>
		/// Gets or sets the IsRelativeToScene value.
		/// </summary>
		public bool IsRelativeToScene
		{
			get
			{
				return _isRelativeToScene;
			}
			set
			{
				_isRelativeToScene = value;
				RaisePropertyChanged(_xml_element_IsRelativeToScene);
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
			if (reader.Name == _xml_element_OffsetZ)
			{
				// Fields are assigned directly here rather than through the setters, so reading
				// XML raises no property-changed events.
				_offsetZ = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationSurfaceLayerURI)
			{
				_elevationSurfaceLayerURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IsRelativeToScene)
			{
				_isRelativeToScene = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the element to the XmlWriter
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first so the fields of the derived class follow those of
			// CIMObject.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_OffsetZ, _offsetZ, false);
			writer.WriteElement(_xml_element_ElevationSurfaceLayerURI, _elevationSurfaceLayerURI, false);
			writer.WriteElement(_xml_element_IsRelativeToScene, _isRelativeToScene, false);
		}
		#endregion

		#region Private XML Serialization


		#endregion

		#region XML Element Names

		private const string _xml_element_OffsetZ = "OffsetZ";
		private const string _xml_element_ElevationSurfaceLayerURI = "ElevationSurfaceLayerURI";
		private const string _xml_element_IsRelativeToScene = "IsRelativeToScene";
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

			// A zero OffsetZ and a false IsRelativeToScene are the defaults passed here, which the
			// helper may use to leave those properties out of the JSON.
			jObject.AddValueProperty(_json_property_offsetZ, _offsetZ, 0d, settings);
			jObject.AddValueProperty(_json_property_elevationSurfaceLayerURI, _elevationSurfaceLayerURI, true);
			jObject.AddValueProperty(_json_property_isRelativeToScene, _isRelativeToScene, false, settings);
		}

		/// <summary>
		/// Deserialize from a JObject
		/// </summary>
		/// <param name="jObject">the object to deserialize from</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each member is set only when its property is present in the JSON, so an absent key
			// keeps the field's current value.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offsetZ, ref _offsetZ);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_elevationSurfaceLayerURI, ref _elevationSurfaceLayerURI);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_isRelativeToScene, ref _isRelativeToScene);
		}
		#endregion

		#region Public JSON Serialization
		/// <summary>
		/// Creates a <see cref="CIMLayerElevationSurface"/> object from JSON.
		/// </summary>
		/// <param name="json">The JSON object to deserialize from</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		/// <returns><see cref="CIMLayerElevationSurface"/> object</returns>
		public static CIMLayerElevationSurface FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLayerElevationSurface>(json, settings);
		}
			
		/// <summary>
		/// Serializes the <see cref="CIMLayerElevationSurface"/> object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <returns>
		///  JSON representation of the <see cref="CIMLayerElevationSurface"/> object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
			
		/// <summary>
		/// Creates a deep clone of the <see cref="CIMLayerElevationSurface"/> instance.
		/// </summary>
		/// <returns>The cloned <see cref="CIMLayerElevationSurface"/></returns>
		public CIMLayerElevationSurface Clone()
		{
			// Cloning goes through the JSON helper, so only state that Serialize writes and
			// Deserialize reads carries over to the copy.
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region private const JSON Serialization
		private const string _json_property_offsetZ = "offsetZ";
		private const string _json_property_elevationSurfaceLayerURI = "elevationSurfaceLayerURI";
		private const string _json_property_isRelativeToScene = "isRelativeToScene";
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
			// The binary layout has no field names, so the read order here must match the write
			// order in Serialize exactly: a double, a character-counted string, then a variant
			// bool.
			base.Deserialize(reader);

			_offsetZ = reader.ReadDouble();
			_elevationSurfaceLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_isRelativeToScene = BinaryUtil.ReadVariantBool(reader, true);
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

			// The base writes its own fields without a class GUID, since only the outermost
			// object's CLSID is written when writeCLSID is true.
			base.Serialize(writer, false);

			writer.Write(_offsetZ);
			BinaryUtil.WriteString(_elevationSurfaceLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_isRelativeToScene, writer);
		}
		#endregion
		#region Public Binary Serialization
		#endregion
		#endregion
	}
}
