using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIMGlossaryTable is a map product surround element that displays an automatically generated glossary table.
    /// A Glossary Table shows users mnemonic or abbreviation and the value (synonym) for which it stands.
    /// </summary>
    /// <remarks>
    /// The name of the table is specified the element name of the MapSurroundElement. Also, the TablePosition specified in the MapSurroundElement instance is ignored. It is not
    /// possible to apply other styling to the table separators or text.
    /// </remarks>
    [CIMClass(CLSID="{7EF7B6E6-8E64-4019-BA89-A9C8CD84AA9E}", Serializable=true)]
    public class CIMGlossaryTable : CIMMapProductSurround
    {
        // The type code of this CIM object.
        internal static Guid CLSID { get; } = new Guid("{7EF7B6E6-8E64-4019-BA89-A9C8CD84AA9E}");

        #region Private Fields

        // XML element names.
        private const string _xml_element_FittingStrategy = "FittingStrategy";
        private const string _xml_element_MapMemberURI = "MapMemberURI";
        private const string _xml_element_Fields = "Fields";
        private const string _xml_element_Title = "Title";
        private const string _xml_element_TitleTextSymbol = "TitleTextSymbol";
        private const string _xml_element_RightToLeft = "RightToLeft";
        private const string _xml_element_MinFontSize = "MinFontSize";
        private const string _xml_element_TitleGap = "TitleGap";
        private const string _xml_element_HeadingGap = "HeadingGap";
        private const string _xml_element_RowGap = "RowGap";
        private const string _xml_element_HorizontalTextGap = "HorizontalTextGap";
        private const string _xml_element_VerticalTextGap = "VerticalTextGap";
        private const string _xml_element_DelimiterCharacter = "DelimiterCharacter";
        private const string _xml_element_DelimiterTextSymbol = "DelimiterTextSymbol";

        // JSON Property Names.
        private const string
      _json_property_fittingStrategy = "fittingStrategy",
      _json_property_mapMemberURI = "mapMemberURI",
      _json_property_fields = "fields",
      _json_property_title = "title",
      _json_property_titleTextSymbol = "titleTextSymbol",
      _json_property_rightToLeft = "rightToLeft",
      _json_property_minFontSize = "minFontSize",
      _json_property_titleGap = "titleGap",
      _json_property_headingGap = "headingGap",
      _json_property_rowGap = "rowGap",
      _json_property_horizontalTextGap = "horizontalTextGap",
      _json_property_verticalTextGap = "verticalTextGap",
      _json_property_delimiterCharacter = "delimiterCharacter",
      _json_property_delimiterTextSymbol = "delimiterTextSymbol";

        // Field backings for properties.
        private TableFrameFittingStrategy _fittingStrategy;
        private string _mapMemberURI = null; // optional.
        private CIMTableFrameField[] _fields = null; // optional.
        private string _title = ""; // optional.
        private CIMSymbolReference _titleTextSymbol = null; // optional.
        private bool _rightToLeft = false; // optional.
        private double _minFontSize = 0.0d; // optional.
        private double _titleGap = 2.0d; // optional.
        private double _headingGap = 2.0d; // optional.
        private double _rowGap = 2.0d; // optional.
        private double _horizontalTextGap = 2.0d; // optional.
        private double _verticalTextGap = 2.0d; // optional.
        private string _delimiterCharacter = "."; // optional.
        private CIMSymbolReference _delimiterTextSymbol = null; // optional.

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Read the value of this element from an XML reader.
        /// </summary>
        /// <param name="reader">The XML reader to read the value from.</param>
        /// <returns>True if the reader has the correct start element for this class was located; False if no known element or end of element was detected.</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element, so a subclass element name
            // that matches a base element name would never reach the checks below.
            if (base.ReadXmlElement(reader))
                return true;

            // try find a match in the known xml element names.
            if (reader.Name == _xml_element_FittingStrategy)
            {
                // The XML element names are matched exactly and case-sensitively, and their order
                // in the document does not matter. An element that is absent leaves the field at
                // its initializer value.
                _fittingStrategy = reader.ReadBasicElement<TableFrameFittingStrategy>();
                return true;
            }
            if (reader.Name == _xml_element_MapMemberURI)
            {
                _mapMemberURI = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Fields)
            {
                // An XML Fields element replaces the whole array. Entries are never merged into an
                // existing array.
                _fields = reader.ReadCIMArrayElement<CIMTableFrameField>();
                return true;
            }
            if (reader.Name == _xml_element_Title)
            {
                _title = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TitleTextSymbol)
            {
                _titleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            if (reader.Name == _xml_element_RightToLeft)
            {
                _rightToLeft = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_MinFontSize)
            {
                _minFontSize = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_TitleGap)
            {
                _titleGap = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_HeadingGap)
            {
                _headingGap = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_RowGap)
            {
                _rowGap = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_HorizontalTextGap)
            {
                _horizontalTextGap = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_VerticalTextGap)
            {
                _verticalTextGap = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_DelimiterCharacter)
            {
                _delimiterCharacter = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DelimiterTextSymbol)
            {
                _delimiterTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            // Returning false tells the caller that the element is unknown to this class and its
            // bases, and leaves the caller to decide how to skip it.
            return false;
        }

        /// <summary>
        /// Writes the elements of this object to a Xml writer.
        /// </summary>
        /// <param name="writer">The writer to write the elements to.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written first, and every element of this class follows in a fixed
            // order. A reader that depends on element order would need both sides changed
            // together.
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_FittingStrategy, _fittingStrategy);
            // Null values are handed to the writer unchanged. Whether an element is emitted for
            // them depends on the WriteElement overload.
            writer.WriteElement(_xml_element_MapMemberURI, _mapMemberURI);
            writer.WriteArrayElement(_xml_element_Fields, _fields);
            writer.WriteElement(_xml_element_Title, _title);
            writer.WriteElement(_xml_element_TitleTextSymbol, _titleTextSymbol);
            writer.WriteElement(_xml_element_RightToLeft, _rightToLeft);
            writer.WriteElement(_xml_element_MinFontSize, _minFontSize);
            writer.WriteElement(_xml_element_TitleGap, _titleGap);
            writer.WriteElement(_xml_element_HeadingGap, _headingGap);
            writer.WriteElement(_xml_element_RowGap, _rowGap);
            writer.WriteElement(_xml_element_HorizontalTextGap, _horizontalTextGap);
            writer.WriteElement(_xml_element_VerticalTextGap, _verticalTextGap);
            writer.WriteElement(_xml_element_DelimiterCharacter, _delimiterCharacter);
            writer.WriteElement(_xml_element_DelimiterTextSymbol, _delimiterTextSymbol);
        }

        #endregion Protected Methods

        #region Internal Methods

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The enum is stored by its name rather than its number, so renaming a
            // TableFrameFittingStrategy member changes the JSON text. Deserialize reads it back
            // with TrySetEnumMember.
            jObject[_json_property_fittingStrategy] = _fittingStrategy.ToString();
            jObject.AddValueProperty(_json_property_mapMemberURI, _mapMemberURI);
            jObject.AddCIMObjectArrayProperty(_json_property_fields, _fields, settings);
            jObject.AddValueProperty(_json_property_title, _title);
            jObject.AddCIMObjectProperty(_json_property_titleTextSymbol, _titleTextSymbol, settings);
            // The third argument is compared against the value, and it matches the field
            // initializer. Gaps at 2 or MinFontSize at 0 may therefore be left out of the output,
            // depending on settings. If an initializer changes, this default must change with it,
            // or omitted values will read back differently.
            jObject.AddValueProperty(_json_property_rightToLeft, _rightToLeft, false, settings);
            jObject.AddValueProperty(_json_property_minFontSize, _minFontSize, 0, settings);
            jObject.AddValueProperty(_json_property_titleGap, _titleGap, 2, settings);
            jObject.AddValueProperty(_json_property_headingGap, _headingGap, 2, settings);
            jObject.AddValueProperty(_json_property_rowGap, _rowGap, 2, settings);
            jObject.AddValueProperty(_json_property_horizontalTextGap, _horizontalTextGap, 2, settings);
            jObject.AddValueProperty(_json_property_verticalTextGap, _verticalTextGap, 2, settings);
            // DelimiterCharacter and Title are passed without a default, unlike the numeric
            // values. Their initializers "." and "" are restored only when the property is absent
            // on read.
            jObject.AddValueProperty(_json_property_delimiterCharacter, _delimiterCharacter);
            jObject.AddCIMObjectProperty(_json_property_delimiterTextSymbol, _delimiterTextSymbol, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Each TrySet call leaves the field untouched when the property is absent. A missing
            // property therefore keeps the initializer value, which is what lets the defaults
            // written in Serialize be omitted.
            jObject.TrySetEnumMember(_json_property_fittingStrategy, ref _fittingStrategy);
            jObject.TrySetSimpleMember(_json_property_mapMemberURI, ref _mapMemberURI);
            jObject.TrySetCIMObjectArrayMember(_json_property_fields, ref _fields, settings);
            jObject.TrySetSimpleMember(_json_property_title, ref _title);
            jObject.TrySetCIMObjectMember(_json_property_titleTextSymbol, ref _titleTextSymbol, settings);
            jObject.TrySetSimpleMember(_json_property_rightToLeft, ref _rightToLeft);
            jObject.TrySetSimpleMember(_json_property_minFontSize, ref _minFontSize);
            jObject.TrySetSimpleMember(_json_property_titleGap, ref _titleGap);
            jObject.TrySetSimpleMember(_json_property_headingGap, ref _headingGap);
            jObject.TrySetSimpleMember(_json_property_rowGap, ref _rowGap);
            jObject.TrySetSimpleMember(_json_property_horizontalTextGap, ref _horizontalTextGap);
            jObject.TrySetSimpleMember(_json_property_verticalTextGap, ref _verticalTextGap);
            jObject.TrySetSimpleMember(_json_property_delimiterCharacter, ref _delimiterCharacter);
            jObject.TrySetCIMObjectMember(_json_property_delimiterTextSymbol, ref _delimiterTextSymbol, settings);
        }

        /// <summary>
        /// Deserializes the CIMGlossaryTable class from a JSON representation.
        /// </summary>
        /// <param name="json">JSON representation of a CIMGlossaryTable object</param>
        /// <param name="settings">JSON deserialization settings</param>
        public new static CIMGlossaryTable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMGlossaryTable>(json, settings);
        }

        /// <summary>
        /// Serializes the CIMGlossaryTable class to a JSON representation.
        /// </summary>
        /// <param name="settings">JSON serialization settings</param>
        /// <returns>JSON representation of a CIMGlossaryTable object</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Deep creates a deep copy of this object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public new CIMGlossaryTable Clone()
        {
            // The copy is made through the serializer, so it holds only state that is serialized.
            // Fields and symbol references are new instances and are not shared with this object.
            return ProJsonUtils.Clone<CIMGlossaryTable>(this);
        }

        /// <summary>
        /// The read order must match Serialize(BinaryWriter) field for field, because the binary
        /// stream has no names or tags. Adding, removing or reordering any step breaks every stream
        /// written earlier.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Stored as a 32-bit integer, so the numeric values of the enum members are part of
            // the stored format.
            _fittingStrategy = (TableFrameFittingStrategy)reader.ReadInt32();
            _mapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.ReadCIMObjectArray(ref _fields, reader);
            _title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The "as" cast turns an object of an unexpected type into null instead of throwing.
            // The stream has already advanced past that object.
            _titleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            // This mirrors WriteVariantBool. The boolean is not stored as a plain byte from
            // BinaryWriter.Write(bool).
            _rightToLeft = BinaryUtil.ReadVariantBool(reader, true);
            _minFontSize = reader.ReadDouble();
            _titleGap = reader.ReadDouble();
            _headingGap = reader.ReadDouble();
            _rowGap = reader.ReadDouble();
            _horizontalTextGap = reader.ReadDouble();
            _verticalTextGap = reader.ReadDouble();
            _delimiterCharacter = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _delimiterTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID is written only by the outermost call. The base is told not to write its
            // own, so a subclass object carries exactly one type code, and it names the most
            // derived class.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // Convert.ToInt32 writes the enum's underlying number, which Deserialize casts back.
            // The two widths must stay equal.
            writer.Write(Convert.ToInt32(_fittingStrategy));
            // Strings are written with a character-count prefix. The reader must use the same
            // StringSizeType, or lengths will be misread.
            BinaryUtil.WriteString(_mapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObjectArray(_fields, writer);
            BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_titleTextSymbol, writer);
            BinaryUtil.WriteVariantBool(_rightToLeft, writer);
            // The six doubles are written raw in this exact order: MinFontSize, TitleGap,
            // HeadingGap, RowGap, HorizontalTextGap, VerticalTextGap. Swapping two of them swaps
            // their values on read without any error.
            writer.Write(_minFontSize);
            writer.Write(_titleGap);
            writer.Write(_headingGap);
            writer.Write(_rowGap);
            writer.Write(_horizontalTextGap);
            writer.Write(_verticalTextGap);
            BinaryUtil.WriteString(_delimiterCharacter, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_delimiterTextSymbol, writer);
        }

        #endregion Internal Methods

        #region Public Properties

        /// <summary>
        /// Property for FittingStrategy.
        /// </summary>
        /// <remarks>
        /// Specifies the behavior if the map frame is smaller than the table frame. Can be clipped or overlapping. Default is layer clipped.
        /// </remarks>
        public TableFrameFittingStrategy FittingStrategy
        {
            get
            {
                return _fittingStrategy;
            }
            set
            {
                _fittingStrategy = value;
                // The notification names the XML element rather than a different name, and here
                // the two are the same text. The notification fires even when the value is
                // unchanged.
                RaisePropertyChanged(_xml_element_FittingStrategy);
            }
        }

        /// <summary>
        /// Property for MapMemberURI.
        /// </summary>
        /// <remarks>
        /// The map members include all or current layers on the map. The map members are optional. It holds the uniform resource identifier (URI) for the map members that are
        /// referenced by a map product surround.
        /// </remarks>
        public string MapMemberURI
        {
            get
            {
                return _mapMemberURI;
            }
            set
            {
                _mapMemberURI = value;
                RaisePropertyChanged(_xml_element_MapMemberURI);
            }
        }

        /// <summary>
        /// Property for Fields.
        /// </summary>
        /// <remarks>
        /// Fields define the columns of the table.
        /// </remarks>
        public CIMTableFrameField[] Fields
        {
            get
            {
                return _fields;
            }
            set
            {
                // The array is stored by reference and is not copied. Changing its entries later
                // raises no notification.
                _fields = value;
                RaisePropertyChanged(_xml_element_Fields);
            }
        }

        /// <summary>
        /// Property for Title.
        /// </summary>
        /// <remarks>
        /// This is an optional element as the title is set on the MapSurroundElement in most cases.
        /// </remarks>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged(_xml_element_Title);
            }
        }

        /// <summary>
        /// Property for TitleTextSymbol.
        /// </summary>
        public CIMSymbolReference TitleTextSymbol
        {
            get
            {
                return _titleTextSymbol;
            }
            set
            {
                _titleTextSymbol = value;
                RaisePropertyChanged(_xml_element_TitleTextSymbol);
            }
        }

        /// <summary>
        /// Property for RightToLeft.
        /// </summary>
        /// <remarks>
        /// Determines the direction of the table layout. This is defaulted to false.
        /// </remarks>
        public bool RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                _rightToLeft = value;
                RaisePropertyChanged(_xml_element_RightToLeft);
            }
        }

        /// <summary>
        /// Property for MinFontSize.
        /// </summary>
        /// <remarks>
        /// to fit to the column width, If the text doesn't fit into the column width the font size is automatically adjusted to the column width down to the minFontSize.
        /// Null or empty means text is clipped in case of overflow.
        /// </remarks>
        public double MinFontSize
        {
            get
            {
                return _minFontSize;
            }
            set
            {
                // The setter does no range check, so any double, including zero or a negative
                // value, is kept and serialized as given.
                _minFontSize = value;
                RaisePropertyChanged(_xml_element_MinFontSize);
            }
        }

        /// <summary>
        /// Property for TitleGap.
        /// </summary>
        /// <remarks>
        /// Specifies the gap between the title text and the table.
        /// </remarks>
        public double TitleGap
        {
            get
            {
                return _titleGap;
            }
            set
            {
                _titleGap = value;
                RaisePropertyChanged(_xml_element_TitleGap);
            }
        }

        /// <summary>
        /// Property for HeadingGap.
        /// </summary>
        /// <remarks>
        /// Specifies the gap between the heading text and the body of the table.
        /// </remarks>
        public double HeadingGap
        {
            get
            {
                return _headingGap;
            }
            set
            {
                _headingGap = value;
                RaisePropertyChanged(_xml_element_HeadingGap);
            }
        }

        /// <summary>
        /// Property for RowGap.
        /// </summary>
        /// <remarks>
        /// Specifies the gap between the text and the row line.
        /// </remarks>
        public double RowGap
        {
            get
            {
                return _rowGap;
            }
            set
            {
                _rowGap = value;
                RaisePropertyChanged(_xml_element_RowGap);
            }
        }

        /// <summary>
        /// Property for HorizontalTextGap.
        /// </summary>
        /// <remarks>
        /// Specifies the horizontal gap between two columns.
        /// </remarks>
        public double HorizontalTextGap
        {
            get
            {
                return _horizontalTextGap;
            }
            set
            {
                _horizontalTextGap = value;
                RaisePropertyChanged(_xml_element_HorizontalTextGap);
            }
        }

        /// <summary>
        /// Property for VerticalTextGap.
        /// </summary>
        /// <remarks>
        /// Specifies the vertical gap between two rows.
        /// </remarks>
        public double VerticalTextGap
        {
            get
            {
                return _verticalTextGap;
            }
            set
            {
                _verticalTextGap = value;
                RaisePropertyChanged(_xml_element_VerticalTextGap);
            }
        }

        /// <summary>
        /// Property for DelimiterCharacter.
        /// </summary>
        /// <remarks>
        /// The expression will be formatted as [abbreviation character][delimiter character][separator character][term/label].
        /// </remarks>
        public string DelimiterCharacter
        {
            get
            {
                return _delimiterCharacter;
            }
            set
            {
                _delimiterCharacter = value;
                RaisePropertyChanged(_xml_element_DelimiterCharacter);
            }
        }

        /// <summary>
        /// Property for DelimiterTextSymbol.
        /// </summary>
        public CIMSymbolReference DelimiterTextSymbol
        {
            get
            {
                return _delimiterTextSymbol;
            }
            set
            {
                _delimiterTextSymbol = value;
                RaisePropertyChanged(_xml_element_DelimiterTextSymbol);
            }
        }

        #endregion Public Properties
    }
}
