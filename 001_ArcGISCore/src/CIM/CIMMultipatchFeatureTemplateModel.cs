using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Caches properties for a CIMModelSymbol associated with a multipatch feature class.
	/// This class is provisionally strictly for ArcGIS Pro internal use only.
	/// </summary>
	public class CIMMultipatchFeatureTemplateModel : CIMObject
	{
		/// <summary>
		/// These element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML element and the change notification.
		/// </summary>
		private const string _xml_element_IsActive = "IsActive";
		private const string _xml_element_ModelURI = "ModelURI";
		private const string _xml_element_ModelSourceURI = "ModelSourceURI";
		private const string _xml_element_ThumbnailURI = "ThumbnailURI";
		private const string _xml_element_Camera = "Camera";
		/// <summary>
		/// JSON property names are camel-cased separately from the XML names; the two sets must be
		/// kept in step by hand.
		/// </summary>
		private const string _json_property_isActive = "isActive";
		private const string _json_property_modelURI = "modelURI";
		private const string _json_property_modelSourceURI = "modelSourceURI";
		private const string _json_property_thumbnailURI = "thumbnailURI";
		private const string _json_property_camera = "camera";

		private bool _isActive;
		private string _modelURI;
		private string _modelSourceURI;
		private string _thumbnailURI;
		private CIMViewCamera _camera;

		/// <summary>
		/// Represents the activation state of a symbol.
		/// When set, the symbol is active if True, or inactive if False.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			// The notification is raised after the field is stored, so listeners reading the
			// property see the new value.
			set { _isActive = value; RaisePropertyChanged(_xml_element_IsActive); }
		}

		/// <summary>
		/// URI for the symbol.
		/// </summary>
		public string ModelURI
		{
			get { return _modelURI; }
			set { _modelURI = value; RaisePropertyChanged(_xml_element_ModelURI); }
		}

		/// <summary>
		/// URI for the source file for the symbol.
		/// </summary>
		public string ModelSourceURI
		{
			get { return _modelSourceURI; }
			set { _modelSourceURI = value; RaisePropertyChanged(_xml_element_ModelSourceURI); }
		}

		/// <summary>
		/// URI for the cached thumbnail file settings UI.
		/// </summary>
		public string ThumbnailURI
		{
			get { return _thumbnailURI; }
			set { _thumbnailURI = value; RaisePropertyChanged(_xml_element_ThumbnailURI); }
		}

		/// <summary>
		/// Default camera setting (rotation, field of view, location) used UI preview.
		/// </summary>
		public CIMViewCamera Camera
		{
			get { return _camera; }
			set { _camera = value; RaisePropertyChanged(_xml_element_Camera); }
		}
		#region CIMObject Members

		/// <summary>
		/// Reads the contents of the current XmlReader element into this object
		/// </summary>
		/// <param name="reader">An XmlReader object from which data for this object will be deserialized</param>
		/// <returns>True if deserialization was successful, false otherwise</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element; only names it does not claim
			// fall through to the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_IsActive)
			{
				// Reading assigns the field directly, so XML loading raises no property-change
				// notifications.
				_isActive = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ModelURI)
			{
				_modelURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ModelSourceURI)
			{
				_modelSourceURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ThumbnailURI)
			{
				_thumbnailURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Camera)
			{
				_camera = reader.ReadCIMElement<CIMViewCamera>();
				return true;
			}

			// Returning false tells the caller this element was not recognized here.
			return false;
		}

		/// <summary>
		/// Writes this object to the specified XmlWriter
		/// </summary>
		/// <param name="writer">A XmlWriter to which data for this object will be serialized</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// IsActive is written without the trailing flag used for the nullable members, so it
			// is always emitted, even when false.
			writer.WriteElement(_xml_element_IsActive, _isActive);
			writer.WriteElement(_xml_element_ModelURI, _modelURI, false);
			writer.WriteElement(_xml_element_ModelSourceURI, _modelSourceURI, false);
			writer.WriteElement(_xml_element_ThumbnailURI, _thumbnailURI, false);
			writer.WriteElement(_xml_element_Camera, _camera, false);
		}

		#endregion CIMObject Members

		#region internal json
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The boolean goes through the settings overload, while the URIs pass true for the
			// flag instead; the camera is written as a nested CIM object.
			jObject.AddValueProperty(_json_property_isActive, _isActive, false, settings);
			jObject.AddValueProperty(_json_property_modelURI, _modelURI, true);
			jObject.AddValueProperty(_json_property_modelSourceURI, _modelSourceURI, true);
			jObject.AddValueProperty(_json_property_thumbnailURI, _thumbnailURI, true);
			jObject.AddCIMObjectProperty(_json_property_camera, _camera, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each TrySet call leaves its field unchanged when the property is absent, so missing
			// JSON keys keep the current values.
			jObject.TrySetSimpleMember(_json_property_isActive, ref _isActive);
			jObject.TrySetSimpleMember(_json_property_modelURI, ref _modelURI);
			jObject.TrySetSimpleMember(_json_property_modelSourceURI, ref _modelSourceURI);
			jObject.TrySetSimpleMember(_json_property_thumbnailURI, ref _thumbnailURI);
			jObject.TrySetCIMObjectMember(_json_property_camera, ref _camera, settings);
		}

		#endregion

		#region Public json

		/// <summary>
		/// Returns a <see cref="CIMMultipatchFeatureTemplateModel"/>  from a json string representation.
		/// </summary>
		/// <param name="json ">JSON string containing the object data.</param>
		/// <param name="settings">Additional settings for the deserialization.</param>
		public static new CIMMultipatchFeatureTemplateModel FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMultipatchFeatureTemplateModel>(json, settings);
		}

		/// <summary>
		/// Returns the json string representation of a <see cref="CIMMultipatchFeatureTemplateModel"/>.
		/// </summary>
		/// <param name="settings">Additional settings for the serialization.</param>
		/// <returns>json representation of object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns an independent deep copy of a <see cref="CIMMultipatchFeatureTemplateModel"/>.
		/// </summary>
		/// <returns><see cref="CIMMultipatchFeatureTemplateModel"/></returns>
		public new CIMMultipatchFeatureTemplateModel Clone()
		{
			// Cloning round-trips through the JSON helpers, so only state that survives JSON
			// serialization is copied.
			return ProJsonUtils.Clone<CIMMultipatchFeatureTemplateModel>(this);
		}

		#endregion Public json

		#region internal binary

		/// <summary>
		/// This identifier is written ahead of the object in the binary stream and must never
		/// change, or previously saved streams stop resolving to this class.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("B1B7F10A-967C-4180-BCFC-9FD60D48A9FF");

		/// <summary>
		/// Binary fields have no names; they must be read in exactly the order Serialize writes
		/// them.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_isActive = reader.ReadVariantBool();
			_modelURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_modelSourceURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_thumbnailURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// A stored object of another type yields a null camera here rather than an exception.
			_camera = reader.ReadCIMObject() as CIMViewCamera;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Derived classes pass false, so the identifier is written once, for the most derived
			// type only.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			// The base writes with false so it does not emit its own identifier in the middle of
			// this object's data.
			base.Serialize(writer, false);
			writer.WriteVariantBool(_isActive);
			writer.WriteString(_modelURI, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_modelSourceURI, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_thumbnailURI, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteCIMObject(_camera);
		}
		#endregion internal binary
	}
}
