/*
 * Describes a marker symbol that draws one character from a font, along with its font settings, an
 * optional fill symbol and 3D and scaling flags. Each property setter stores the value and raises
 * a change notification. The marker reads and writes these fields in three formats: XML by element
 * name, JSON by property name, and a positional binary stream. Each format handles the CIMMarker
 * base fields first, then this class's fields. Field initializers, JSON default values and binary
 * field order must stay consistent across all three formats, or round trips will change values or
 * misalign the stream.
 */
using System;
using System.Drawing;
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM Character Marker
	/// </summary>
	public class CIMCharacterMarker : CIMMarker
	{
		/// <summary>
		/// ReadXmlElement matches these names to decide which field to fill, and WriteXmlElements
		/// uses them as element names. Renaming one changes what is written and what is accepted,
		/// so existing XML using the old name would no longer be read.
		/// </summary>
		private const string _xml_element_CharacterIndex = "CharacterIndex";
		private const string _xml_element_Depth3D = "Depth3D";
		private const string _xml_element_FontFamilyName = "FontFamilyName";
		private const string _xml_element_FontStyleName = "FontStyleName";
		private const string _xml_element_FontType = "FontType";
		private const string _xml_element_FontVariationSettings = "FontVariationSettings";
		private const string _xml_element_ScaleX = "ScaleX";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_VerticalOrientation3D = "VerticalOrientation3D";
		private const string _xml_element_ScaleSymbolsProportionally = "ScaleSymbolsProportionally";
		private const string _xml_element_RespectFrame = "RespectFrame";

        /// <summary>
        /// These initializers are the values a new instance starts with, for example CharacterIndex
        /// 33, ScaleX 1.0 and RespectFrame true. Each one equals the defaultValue passed for the
        /// same property in the JSON Serialize, and both must change together.
        /// </summary>
        private int _characterIndex = 33;
        private double _depth3D = 0.0;
        private string _fontFamilyName = null;
        private string _fontStyleName = null;
        /// <summary>
        /// No initializer, so this starts as the enum's zero value, default(FontType).
        /// </summary>
        private FontType _fontType;
        /// <summary>
        /// Null means no variation settings. The array is handled as a CIM object array in XML,
        /// JSON and binary.
        /// </summary>
        private CIMFontVariation[] _fontVariationSettings = null;
        private double _scaleX = 1.0;
        private CIMPolygonSymbol _symbol = null;
        private bool _verticalOrientation3D = false;
        private bool _scaleSymbolsProportionally = false;
        private bool _respectFrame = true;

        /// <summary>
        /// The character used to draw the marker.
		/// </summary>
		public int CharacterIndex
        {
            get { return _characterIndex; }
            // Each setter assigns and then raises the notification without comparing to the old
            // value, so setting the same value still notifies listeners. The other properties
            // below follow the same pattern.
            set { _characterIndex = value; RaisePropertyChanged(nameof(CharacterIndex)); }
        }
		/// <summary>
		/// The distance of the symbol from the viewer.
		/// </summary>
		public double Depth3D
        {
            get { return _depth3D; }
            set { _depth3D = value; RaisePropertyChanged(nameof(Depth3D)); }
        }
		/// <summary>
		/// The name in the operating system of the font used to draw the character.
		/// </summary>
		public string FontFamilyName
        {
            get { return _fontFamilyName; }
            set { _fontFamilyName = value; RaisePropertyChanged(nameof(FontFamilyName)); }
        }
		/// <summary>
		/// The style name used to draw the font.
		/// </summary>
		public string FontStyleName
        {
            get { return _fontStyleName; }
            set { _fontStyleName = value; RaisePropertyChanged(nameof(FontStyleName)); }
        }
		/// <summary>
		/// The font type to use to draw the character i.e. standard or emoji.
		/// </summary>
		public FontType FontType
        {
            get { return _fontType; }
            set { _fontType = value; RaisePropertyChanged(nameof(FontType)); }
        }
		/// <summary>
		/// The font variations to use when drawing a character in a Variable Font.
		/// </summary>
		public CIMFontVariation[] FontVariationSettings
        {
            get { return _fontVariationSettings; }
            set { _fontVariationSettings = value; RaisePropertyChanged(nameof(FontVariationSettings)); }
        }
		/// <summary>
		/// The character x offset factor.
		/// </summary>
		public double ScaleX
        {
            get { return _scaleX; }
            set { _scaleX = value; RaisePropertyChanged(nameof(ScaleX)); }
        }
		/// <summary>
		/// The symbol used to draw the character.
		/// </summary>
		public CIMPolygonSymbol Symbol
        {
            get { return _symbol; }
            set { _symbol = value; RaisePropertyChanged(nameof(Symbol)); }
        }
		/// <summary>
		/// True to orient along 3D z-axis, otherwise false. Marker will point straight up at the viewer.
		/// </summary>
		public bool VerticalOrientation3D
        {
            get { return _verticalOrientation3D; }
            set { _verticalOrientation3D = value; RaisePropertyChanged(nameof(VerticalOrientation3D)); }
        }
		/// <summary>
		/// True to scale symbolization with the map, otherwise false.
		/// </summary>
		public bool ScaleSymbolsProportionally
        {
            get { return _scaleSymbolsProportionally; }
            set { _scaleSymbolsProportionally = value; RaisePropertyChanged(nameof(ScaleSymbolsProportionally)); }
        }

        /// <summary>
        /// True to respect the frame when drawing. Only applies to display drive maplex point replacement
        /// and multipatches.
		/// </summary>
		public bool RespectFrame
        {
            get { return _respectFrame; }
            set { _respectFrame = value; RaisePropertyChanged(nameof(RespectFrame)); }
        }

        #region XML deserialization/serialization routines

        /// <summary>
        /// Deserialize CIMCharacterMarker instance from XML reader.
        /// </summary>
        /// <param name="reader"></param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at the element. If it recognises the name, this
            // method returns true without checking its own names.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_CharacterIndex)
            {
                // Each branch consumes the matched element, stores the parsed value in its field
                // and returns true. Reading goes by name, so elements may arrive in any order.
                _characterIndex = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Depth3D)
            {
                _depth3D = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_FontFamilyName)
            {
                _fontFamilyName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_FontStyleName)
            {
                _fontStyleName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_FontType)
            {
                // The enum is parsed from the element's text through the same generic
                // basic-element reader.
                _fontType = reader.ReadBasicElement<FontType>();
                return true;
            }
            if (reader.Name == _xml_element_FontVariationSettings)
            {
                // Reads the whole array at once; the result replaces any earlier array rather than
                // being merged into it.
                _fontVariationSettings = reader.ReadCIMArrayElement<CIMFontVariation>();
                return true;
            }
            if (reader.Name == _xml_element_ScaleX)
            {
                _scaleX = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Symbol)
            {
                // The nested element is read as a complete CIMPolygonSymbol object, not as a
                // simple value.
                _symbol = reader.ReadCIMElement<CIMPolygonSymbol>();
                return true;
            }
            if (reader.Name == _xml_element_VerticalOrientation3D)
            {
                _verticalOrientation3D = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ScaleSymbolsProportionally)
            {
                _scaleSymbolsProportionally = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_RespectFrame)
            {
                _respectFrame = reader.ReadBasicElement<bool>();
                return true;
            }
            // False tells the caller that neither this class nor its base handled the element.
            return false;
        }

        /// <summary>
        /// Serialize any values in CIMCharacterMarker instance to XML writer.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written first, then these in a fixed order. That order only
            // matters for readers that expect it, because ReadXmlElement matches by name.
            base.WriteXmlElements(writer);

            // suppressNull: false is used on every element, so a null font name, variation array
            // or symbol still produces an element.
            writer.WriteElement(_xml_element_CharacterIndex, _characterIndex, suppressNull: false);
            writer.WriteElement(_xml_element_Depth3D, _depth3D, suppressNull: false);
            writer.WriteElement(_xml_element_FontFamilyName, _fontFamilyName, suppressNull: false);
            writer.WriteElement(_xml_element_FontStyleName, _fontStyleName, suppressNull: false);
            writer.WriteElement(_xml_element_FontType, _fontType, suppressNull: false);
            writer.WriteArrayElement(_xml_element_FontVariationSettings, _fontVariationSettings, suppressNull: false);
            writer.WriteElement(_xml_element_ScaleX, _scaleX, suppressNull: false);
            writer.WriteElement(_xml_element_Symbol, _symbol, suppressNull: false);
            writer.WriteElement(_xml_element_VerticalOrientation3D, _verticalOrientation3D, suppressNull: false);
            writer.WriteElement(_xml_element_ScaleSymbolsProportionally, _scaleSymbolsProportionally, suppressNull: false);
            writer.WriteElement(_xml_element_RespectFrame, _respectFrame, suppressNull: false);
        }

        #endregion

        #region Json deserialization/serialization routines

        private const string _json_property_characterIndex = "characterIndex";
        private const string _json_property_depth3D = "depth3D";
        private const string _json_property_fontFamilyName = "fontFamilyName";
        private const string _json_property_fontStyleName = "fontStyleName";
        private const string _json_property_fontType = "fontType";
        private const string _json_property_fontVariationSettings = "fontVariationSettings";
        private const string _json_property_scaleX = "scaleX";
        private const string _json_property_symbol = "symbol";
        private const string _json_property_verticalOrientation3D = "verticalOrientation3D";
        private const string _json_property_scaleSymbolsProportionally = "scaleSymbolsProportionally";
        private const string _json_property_respectFrame = "respectFrame";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Whether a value equal to defaultValue is left out depends on the settings. For
            // example, CharacterIndex 33 with Depth3D 0.0 may produce neither property.
            jObject.AddValueProperty(_json_property_characterIndex, _characterIndex, defaultValue: 33, settings: settings);
            jObject.AddValueProperty(_json_property_depth3D, _depth3D, defaultValue: 0.0, settings: settings);
            // Font names have no default-value check. Null or empty strings are skipped, and any
            // other string is always written.
            jObject.AddValueProperty(_json_property_fontFamilyName, _fontFamilyName, skipNullOrEmptyValue: true);
            jObject.AddValueProperty(_json_property_fontStyleName, _fontStyleName, skipNullOrEmptyValue: true);
            // FontType bypasses the default-value helper and is always written as the enum
            // member's name. The indexer assignment replaces any property with the same key.
            jObject[_json_property_fontType] = _fontType.ToString();
            // The variation array and the symbol go through CIM object helpers that serialise each
            // nested object with the same settings.
            jObject.AddCIMObjectArrayProperty(_json_property_fontVariationSettings, _fontVariationSettings, settings);
            jObject.AddValueProperty(_json_property_scaleX, _scaleX, defaultValue: 1.0, settings: settings);
            jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
            jObject.AddValueProperty(_json_property_verticalOrientation3D, _verticalOrientation3D, defaultValue: false, settings: settings);
            jObject.AddValueProperty(_json_property_scaleSymbolsProportionally, _scaleSymbolsProportionally, defaultValue: false, settings: settings);
            jObject.AddValueProperty(_json_property_respectFrame, _respectFrame, defaultValue: true, settings: settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Serialize may leave default-valued properties out. A round trip then relies on the
            // field initializers matching those defaults; for example, an omitted characterIndex
            // reads back as 33 only because _characterIndex starts at 33.
            jObject.TrySetSimpleMember(_json_property_characterIndex, ref _characterIndex);
            jObject.TrySetSimpleMember(_json_property_depth3D, ref _depth3D);
            jObject.TrySetSimpleMember(_json_property_fontFamilyName, ref _fontFamilyName);
            jObject.TrySetSimpleMember(_json_property_fontStyleName, ref _fontStyleName);
            // Parses the member name that Serialize wrote with ToString back into the enum.
            jObject.TrySetEnumMember(_json_property_fontType, ref _fontType);
            jObject.TrySetCIMObjectArrayMember(_json_property_fontVariationSettings, ref _fontVariationSettings, settings);
            jObject.TrySetSimpleMember(_json_property_scaleX, ref _scaleX);
            jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
            jObject.TrySetSimpleMember(_json_property_verticalOrientation3D, ref _verticalOrientation3D);
            jObject.TrySetSimpleMember(_json_property_scaleSymbolsProportionally, ref _scaleSymbolsProportionally);
            jObject.TrySetSimpleMember(_json_property_respectFrame, ref _respectFrame);
        }

        /// <summary>
        /// Deserializes the supplied JSON text and returns a CIMCharacterMarker instance.
        /// </summary>
        /// <returns>
        /// CIMCharacterMarker instance.
        /// </returns>
        public static new CIMCharacterMarker FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // static new hides the inherited FromJson so that calls through this type return a
            // CIMCharacterMarker.
            return json.FromJson<CIMCharacterMarker>(settings);
        }

        /// <summary>
        /// Serializes this CIMCharacterMarker instance and returns the resulting JSON text.
        /// </summary>
        /// <returns>
        /// JSON text.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a copy of this CIMCharacterMarker instance.
        /// </summary>
        /// <returns>
        /// A new CIMCharacterMarker instance with a copy of all properties.
        /// </returns>
        public new CIMCharacterMarker Clone()
        {
            // new hides the base Clone, so a call on a CIMCharacterMarker reference returns this
            // type without a cast.
            return ProJsonUtils.Clone<CIMCharacterMarker>(this);
        }
        #endregion

        #region Binary deserialization/serialisation routines

        /// <summary>
        /// A fixed GUID that identifies this class in binary streams. It is written ahead of the
        /// fields when Serialize is asked to write it. static new hides the base class's CLSID.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("{905640A0-BB92-44A5-80AC-BA915FD92771}");

        internal override void Deserialize(BinaryReader reader)
        {
            // Binary fields carry no names, so reads must follow exactly the order Serialize
            // writes: base, index, depth, two strings, font type, variations, ScaleX, symbol and
            // three flags. One read out of step misaligns every field after it.
            base.Deserialize(reader);

            _characterIndex = reader.ReadInt32();
            _depth3D = reader.ReadDouble();
            // Both font strings use the character-count size mode, which must match the mode used
            // in Serialize.
            _fontFamilyName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _fontStyleName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The stored Int32 is cast straight to the enum. C# does not check the range, so a
            // number with no named member still becomes a FontType value.
            _fontType = (FontType) reader.ReadInt32();
            BinaryUtil.ReadCIMObjectArray<CIMFontVariation>(ref _fontVariationSettings, reader);
            _scaleX = reader.ReadDouble();
            // Because of the as cast, a stored object that is not a CIMPolygonSymbol leaves
            // _symbol null instead of throwing.
            _symbol = BinaryUtil.ReadCIMObject(reader) as Core.CIM.CIMPolygonSymbol;
            // The three flags use the same variant-bool helper with the same argument, matching
            // the WriteVariantBool calls in Serialize.
            _verticalOrientation3D = BinaryUtil.ReadVariantBool(reader, true);
            _scaleSymbolsProportionally = BinaryUtil.ReadVariantBool(reader, true);
            _respectFrame = BinaryUtil.ReadVariantBool(reader, true);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The class id is written only when the caller asks for it, so a caller that has
            // already written the type can pass false.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // Passing false stops the base from writing its own id, so the stream is this class's
            // optional CLSID followed by base fields and then the fields below.
            base.Serialize(writer, false);

            writer.Write(_characterIndex);
            writer.Write(_depth3D);
            BinaryUtil.WriteString(_fontFamilyName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_fontStyleName, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Writes the enum's underlying number, which the (FontType) cast in Deserialize turns
            // back into the enum.
            writer.Write(Convert.ToInt32(_fontType));
            BinaryUtil.WriteCIMObjectArray(_fontVariationSettings, writer);
            writer.Write(_scaleX);
            BinaryUtil.WriteCIMObject(_symbol, writer);
            BinaryUtil.WriteVariantBool(_verticalOrientation3D, writer);
            BinaryUtil.WriteVariantBool(_scaleSymbolsProportionally, writer);
            BinaryUtil.WriteVariantBool(_respectFrame, writer);
        }
        #endregion
    }
}
