using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Page environment information.
    /// </summary>
	public class CIMPresentation : CIMDefinition
	{
		#region fields
		/// <summary>
		/// Holds a reference, not a copy, so changes made inside the page object do not raise a
		/// change on this presentation.
		/// </summary>
		private CIMPage _pageSettings;

		/// <summary>
		/// Assigned by reference, so editing elements of an array already set here raises no change
		/// notification; assign a new array to get one.
		/// </summary>
		private string[] _pages;
			private CIMAspectRatio _aspectRatio;

			private ColorModel _colorModel;
			private string _rGBColorProfile;
			private string _cMYKColorProfile;

			private ColorVisionDeficiencyType _colorVisionDeficiencyMode;
        
		/// <summary>
		/// Describes the page settings of the CIMPresentation
		/// </summary>
		private const string _xml_element_PageSettings = "PageSettings";
		
		/// <summary>
		/// Lists all pages defined in one presentation.
		/// </summary>
		private const string _xml_element_Pages = "Pages";
			
		/// <summary>
		/// Gets and sets the aspect ratio behavior of presentations.
		/// </summary>
		private const string _xml_element_AspectRatio = "AspectRatio";

			/// <summary>
			/// Represents a default colorspace of presentation.
			/// </summary>
			private const string _xml_element_ColorModel = "ColorModel";
			/// <summary>
			/// Represents a default RGB colorspace of presentation.
			/// </summary>
			private const string _xml_element_RGBColorProfile = "RGBColorProfile";
			/// <summary>
			/// Represents a default CMYK colorspace of presentation.
			/// </summary>
			private const string _xml_element_CMYKColorProfile = "CMYKColorProfile";

			/// <summary>
			/// Represents the color vision deficiency mode for colors used in presentation.
			/// </summary>
			private const string _xml_element_ColorVisionDeficiencyMode = "ColorVisionDeficiencyMode";

		private const string _json_property_pageSettings = "pageSettings";
		private const string _json_property_pages = "pages";
		private const string _json_property_aspectRatio = "aspectRatio";
		private const string _json_property_colorModel = "colorModel";
		private const string _json_property_rGBColorProfile = "rGBColorProfile";
		private const string _json_property_cMYKColorProfile = "cMYKColorProfile";
		private const string _json_property_colorVisionDeficiencyMode = "colorVisionDeficiencyMode";

		internal static Guid CLSID { get; } = new Guid("561DF0D0-363C-4E5A-9E67-DB25C1A06A5B");

        #endregion

        #region properties
        
        /// <summary>
        /// Describes the page settings of the CIMPresentation
        /// </summary>
        public CIMPage PageSettings
        {
			get
			{
				return _pageSettings; 
			}
			set 
			{ 
				_pageSettings = value; 
				// The XML element name is passed as the changed property name; it equals the
				// property name, so renaming either one breaks listeners bound by name.
				RaisePropertyChanged(_xml_element_PageSettings);
			}
        }
        
        /// <summary>
        /// Lists all pages defined in one presentation.
        /// </summary>
        public string[] Pages
        {
			get
			{
				return _pages; 
			}
			set 
			{ 
				_pages = value; 
				RaisePropertyChanged(_xml_element_Pages);
			}
        }
        		/// <summary>
		/// Gets and sets the aspect ratio behavior of presentations.
		/// </summary>
		public CIMAspectRatio AspectRatio
		{
			get { return _aspectRatio; }
			set 
			{ 
				_aspectRatio = value; 
				RaisePropertyChanged(_xml_element_AspectRatio);
			}
		}

		#region ColorManagementSettings

			/// <summary>
			/// Represents a default colorspace of presentation.
			/// </summary>
			public ColorModel ColorModel
			{
				get
				{
					return _colorModel; 
				}
				set 
				{ 
					_colorModel = value; 
					RaisePropertyChanged(_xml_element_ColorModel);
				}
			}

			/// <summary>
			/// Represents a default RGB colorspace of presentation.
			/// </summary>
			public string RGBColorProfile
			{
				get
				{
					return _rGBColorProfile; 
				}
				set 
				{ 
					_rGBColorProfile = value; 
					RaisePropertyChanged(_xml_element_RGBColorProfile);
				}
			}

			/// <summary>
			/// Represents a default CMYK colorspace of presentation.
			/// </summary>
			public string CMYKColorProfile
			{
				get
				{
					return _cMYKColorProfile; 
				}
				set 
				{ 
					_cMYKColorProfile = value; 
					RaisePropertyChanged(_xml_element_CMYKColorProfile);
				}
			}
        

			/// <summary>
			/// Represents the color vision deficiency mode for colors used in presentation.
			/// </summary>
			public ColorVisionDeficiencyType ColorVisionDeficiencyMode
			{
				get
				{
					return _colorVisionDeficiencyMode; 
				}
				set 
				{ 
					_colorVisionDeficiencyMode = value; 
					RaisePropertyChanged(_xml_element_ColorVisionDeficiencyMode);
				}
			}
        
		#endregion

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
            // The base type consumes its own elements first; only elements it rejects are matched
            // against this type's names.
            if(base.ReadXmlElement(reader))
                return true;

			if(reader.Name == _xml_element_PageSettings)
			{
				_pageSettings = reader.ReadCIMElement<CIMPage>(); 
				return true;
			}

			if(reader.Name == _xml_element_Pages)
			{
				_pages = reader.ReadCIMSimpleArrayElement<string>(); 
				return true;
			}
            			if(reader.Name == _xml_element_AspectRatio)
			{
				_aspectRatio = reader.ReadCIMElement<CIMAspectRatio>();
				return true;
			}

			if (reader.Name == _xml_element_ColorModel)
			{
				_colorModel = reader.ReadBasicElement<ColorModel>();
				return true;
			}

			if (reader.Name == _xml_element_RGBColorProfile)
			{
				_rGBColorProfile = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_CMYKColorProfile)
			{
				_cMYKColorProfile = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ColorVisionDeficiencyMode)
			{
				_colorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
				return true;
			}


			// False tells the caller this element belongs to neither this type nor its base, so
			// the caller decides what to do with it.
			return false;
        }

        /// <summary>
        /// Writes an object instance to xml.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before this type's, which keeps the output in the same
            // order as the base-first read.
            base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_PageSettings, _pageSettings);
			writer.WriteArrayElement(_xml_element_Pages, _pages);
			writer.WriteElement(_xml_element_AspectRatio, _aspectRatio);
			writer.WriteElement(_xml_element_ColorModel, _colorModel);
			writer.WriteElement(_xml_element_RGBColorProfile, _rGBColorProfile);
			writer.WriteElement(_xml_element_CMYKColorProfile, _cMYKColorProfile);
			writer.WriteElement(_xml_element_ColorVisionDeficiencyMode, _colorVisionDeficiencyMode);
        }
        #endregion

        #region json methods
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_pageSettings,_pageSettings, settings);
			jObject.AddSimpleArrayProperty(_json_property_pages,_pages);
			jObject.AddCIMObjectProperty(_json_property_aspectRatio,_aspectRatio, settings);
			// Enums go to JSON by member name, so renaming a ColorModel member makes previously
			// saved JSON unreadable for this field.
			jObject[_json_property_colorModel] = _colorModel.ToString();
			// The trailing true is passed the same way for both profile strings, so they stay
			// consistent with each other in the JSON output.
			jObject.AddValueProperty(_json_property_rGBColorProfile,_rGBColorProfile, true);
			jObject.AddValueProperty(_json_property_cMYKColorProfile,_cMYKColorProfile, true);
			// Also written by name; a renamed ColorVisionDeficiencyType member breaks old JSON the
			// same way.
			jObject[_json_property_colorVisionDeficiencyMode] = _colorVisionDeficiencyMode.ToString();

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Members are looked up by key, so the order of properties in the incoming JSON does
			// not matter.
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_pageSettings, ref _pageSettings, settings);
			jObject.TrySetSimpleArrayMember(_json_property_pages, ref _pages);
			jObject.TrySetCIMObjectMember(_json_property_aspectRatio, ref _aspectRatio, settings);
			jObject.TrySetEnumMember(_json_property_colorModel, ref _colorModel);
			jObject.TrySetSimpleMember(_json_property_rGBColorProfile, ref _rGBColorProfile);
			jObject.TrySetSimpleMember(_json_property_cMYKColorProfile, ref _cMYKColorProfile);
			jObject.TrySetEnumMember(_json_property_colorVisionDeficiencyMode, ref _colorVisionDeficiencyMode);
		}
        
        /// <summary>
        /// Creates a <see cref="CIMPresentation"/> from json formatted string
        /// </summary>
        /// <param name="json">A JSON format string.</param>
        /// <param name="settings">(optional) A <see cref="JsonDeserializationSettings"/> object which controls deserialization of the JSON format string.</param>
        /// <returns>A new <see cref="CIMPresentation"/> object.</returns>
        public static new CIMPresentation FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMPresentation>(json, settings);
        }
        
        /// <summary>
        /// Serializes the <see cref="CIMPresentation"/> object to a json formatted string.
        /// </summary> 
        /// <param name="settings">(optional) A <see cref="JsonSerializationSettings"/> object which controls serialization of the JSON format string.</param>
        /// <returns>A json string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        
        /// <summary>
        /// Performs a deep copy of this <see cref="CIMPresentation"/> object.
        /// </summary> 
        /// <returns>A copy of the object.</returns>
        public new CIMPresentation Clone()
        {
            // The copy is made through a JSON round trip, so any field left out of the JSON
            // Serialize and Deserialize is lost in the clone.
            return ProJsonUtils.Clone<CIMPresentation>(this);
        }
        
        #endregion

		#region binary methods
        /// <summary>
        /// Initializes the object from a binary reader.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // Binary fields have no names or tags; this read sequence must match Serialize below
            // field for field, or every later value is read from the wrong bytes.
            base.Deserialize(reader);
            _pageSettings = BinaryUtil.ReadCIMObject(reader) as CIMPage;
            _pages = BinaryUtil.ReadStringArray(reader);
            _aspectRatio = BinaryUtil.ReadCIMObject(reader) as CIMAspectRatio;
            // Enums are stored as raw Int32 values, so renumbering a ColorModel member changes the
            // meaning of existing binary data.
            _colorModel = (ColorModel)reader.ReadInt32();
            // Both string reads use a character-count length prefix, which must match the size
            // type used when writing.
            _rGBColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _cMYKColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _colorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
        }
        
        /// <summary>
        /// Writes an object instance to a binary writer.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="writeCLSID">(optional) Whether to write the class CLSID. The default value is true.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The GUID is written only once, at the outer level; base types are called with false
            // so no second GUID appears mid-stream.
            if(writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObject(_pageSettings, writer);
            BinaryUtil.WriteSimpleArray(_pages, writer);
            BinaryUtil.WriteCIMObject(_aspectRatio, writer);
            // Convert.ToInt32 gives the numeric enum value, the form the reader casts back with
            // (ColorModel).
            writer.Write(Convert.ToInt32(_colorModel));
            BinaryUtil.WriteString(_rGBColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_cMYKColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(Convert.ToInt32(_colorVisionDeficiencyMode));
        }
		#endregion
	}
}
