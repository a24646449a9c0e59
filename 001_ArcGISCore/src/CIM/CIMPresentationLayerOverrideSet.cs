using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Represents layer overrides for one map within presentation.
    /// </summary>
    public class CIMPresentationLayerOverrideSet : CIMObject
	{
		#region fields
		/// <summary>
		/// The layer is identified only by this URI string; nothing here checks that it is non-null
		/// or refers to an existing layer.
		/// </summary>
		private string _layerURI;

		/// <summary>
		/// Visibility defaults to true; the same default appears in JSON Serialize and in the
		/// binary read, and all three must agree.
		/// </summary>
		private bool _visibility = true;

		/// <summary>
		/// Provides the URI of the layer.
		/// </summary>
		private const string _xml_element_LayerURI = "LayerURI";
		
		/// <summary>
		/// Determines the overriden visibility state of the layer.
		/// </summary>
		private const string _xml_element_Visibility = "Visibility";

		internal static Guid CLSID { get; } = new Guid("BCBC761B-25F6-4F29-95BC-BF6EFD631DCF");
			#endregion

		#region properties
        
        /// <summary>
        /// Provides the URI of the layer.
        /// </summary>
        public string LayerURI
        {
			get
			{
				return _layerURI; 
			}
			set 
			{ 
				_layerURI = value; 
				// The XML element name doubles as the changed property name; it matches the
				// property name.
				RaisePropertyChanged(_xml_element_LayerURI);
			}
        }
        
        /// <summary>
        /// Determines the overriden visibility state of the layer.
        /// </summary>
        public bool Visibility
        {
			get
			{
				return _visibility; 
			}
			set 
			{ 
				_visibility = value; 
				RaisePropertyChanged(_xml_element_Visibility);
			}
        }
        #endregion

		#region xml methods
		/// <summary>
		/// Reads an object instance from xml.
		/// </summary>
		/// <param name="reader">The XmlReader.</param>
		/// <returns>
		///   <c>true</c> if the element is read, <c>false</c> otherwise.
		/// </returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base type elements are tried first; this type only handles LayerURI and Visibility.
			if(base.ReadXmlElement(reader))
				return true;

			if(reader.Name == _xml_element_LayerURI)
			{
				_layerURI = reader.ReadBasicElement<string>(); 
				return true;
			}

			if(reader.Name == _xml_element_Visibility)
			{
				// ReadBasicElement<bool> converts the element text, so the XML must hold a value
				// it can turn into a bool.
				_visibility = reader.ReadBasicElement<bool>(); 
				return true;
			}

			// Unknown elements are reported as not handled rather than raising an error here.
			return false;
		}

		/// <summary>
		/// Writes an object instance to xml.
		/// </summary>
		/// <param name="writer">The XmlWriter.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements come first in the output, matching the base-first order used when
			// reading.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_LayerURI, _layerURI);
			writer.WriteElement(_xml_element_Visibility, _visibility);
		}
		#endregion

		#region json methods
		private const string _json_property_layerURI = "layerURI";
		private const string _json_property_visibility = "visibility";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The trailing true is passed the same way as for the presentation's profile strings,
			// keeping string output consistent.
			jObject.AddValueProperty(_json_property_layerURI,_layerURI, true);
			// true here is the default value for visibility and must match the field initializer.
			jObject.AddValueProperty(_json_property_visibility,_visibility, true,settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
			// Members are read by key, so missing or reordered properties do not shift other
			// fields.
			jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
		}
		#endregion

		#region json convenience methods

		/// <summary>
		/// Creates a <see cref="CIMPresentationLayerOverrideSet"/> from json formatted string
		/// </summary>
		/// <param name="json">A JSON format string.</param>
		/// <param name="settings">(optional) A <see cref="JsonDeserializationSettings"/> object which controls deserialization of the JSON format string.</param>
		/// <returns>A new <see cref="CIMPresentationLayerOverrideSet"/> object.</returns>
		public static CIMPresentationLayerOverrideSet FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // The class declares FromJson without new, unlike the derived types, since it defines
            // the method for its own type.
            return JsonUtils.FromJson<CIMPresentationLayerOverrideSet>(json, settings);
        }
        
        /// <summary>
        /// Serializes the <see cref="CIMPresentationLayerOverrideSet"/> object to a json formatted string.
        /// </summary> 
        /// <param name="settings">(optional) A <see cref="JsonSerializationSettings"/> object which controls serialization of the JSON format string.</param>
        /// <returns>A json string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        
        /// <summary>
        /// Performs a deep copy of this <see cref="CIMPresentationLayerOverrideSet"/> object.
        /// </summary> 
        /// <returns>A copy of the object.</returns>
        public CIMPresentationLayerOverrideSet Clone()
        {
            // The copy is produced by a JSON round trip, so both fields must stay in the JSON
            // methods to survive cloning.
            return ProJsonUtils.Clone<CIMPresentationLayerOverrideSet>(this);
        }

		#endregion
		#region binary methods
        /// <summary>
        /// Initializes the object from a binary reader.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // The order of binary reads must mirror Serialize exactly, since the stream carries no
            // field names.
            base.Deserialize(reader);
            // Uses the character-count length prefix, the same size type used in the write.
            _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Read as a variant bool with true supplied as the default, matching the field's
            // initial value.
            _visibility = BinaryUtil.ReadVariantBool(reader, true);
        }
        
        /// <summary>
        /// Writes an object instance to a binary writer.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="writeCLSID">(optional) Whether to write the class CLSID. The default value is true.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The GUID is written only by the outermost call; nested base calls pass false.
            if(writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Written in variant bool form so ReadVariantBool can decode it; a plain
            // writer.Write(bool) would not match.
            BinaryUtil.WriteVariantBool(_visibility, writer);
        }
		#endregion
	}
}
