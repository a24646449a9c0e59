using System;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Specifies the rendering information for a network dataset structure element.
    /// </summary>
    /// <remarks>
    /// Use this type to define a live traffic renderer that displays each network dataset structure element using symbol properties that are
    /// based on the connectivity policy of the structure element or on the numeric range from a live traffic source.
    /// </remarks>
    public class CIMNetworkDatasetTrafficRenderer : CIMNetworkDatasetRenderer
    {
        #region Private Constants
        /// <summary>
        /// Each name serves both as the XML element name and as the property-changed name raised by
        /// the matching setter.
        /// </summary>
        private const string _xml_element_Breaks = "Breaks";
        private const string _xml_element_DefaultDescription = "DefaultDescription";
        private const string _xml_element_DefaultLabel = "DefaultLabel";
        private const string _xml_element_DefaultSymbol = "DefaultSymbol";
        private const string _xml_element_ShowLiveTrafficOnly = "ShowLiveTrafficOnly";
        private const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";
        private const string _xml_element_DrawLineWidthByHierarchyLevelIndex = "DrawLineWidthByHierarchyLevelIndex";
        private const string _xml_element_ExteriorLineWidthIncrement = "ExteriorLineWidthIncrement";
        private const string _xml_element_InteriorLineWidthsByHierarchyLevelIndex = "InteriorLineWidthsByHierarchyLevelIndex";
        private const string _xml_element_LineCasingsColor = "LineCasingsColor";
        private const string _xml_element_ScaleFilters = "ScaleFilters";
        private const string _xml_element_UseDerivedLineCasingsColor = "UseDerivedLineCasingsColor";
        private const string _xml_element_UseLineCasings = "UseLineCasings";
        private const string _xml_element_UseScaleFilters = "UseScaleFilters";
        #endregion
        #region Private Fields
        /// <summary>
        /// Class breaks, matched against values from a live traffic source; elements matching no
        /// break may fall back to the default symbol when UseDefaultSymbol is set.
        /// </summary>
        private CIMClassBreak[] _breaks;
        private string _defaultDescription;
        private string _defaultLabel;
        private CIMSymbolReference _defaultSymbol;
        private bool _showLiveTrafficOnly;
        private bool _useDefaultSymbol;
        private bool _drawLineWidthByHierarchyLevelIndex;
        /// <summary>
        /// A single width value, kept separately from the per-level interior widths below.
        /// </summary>
        private double _exteriorLineWidthIncrement;
        /// <summary>
        /// One interior width per hierarchy level index, used when
        /// DrawLineWidthByHierarchyLevelIndex is set; index 0 is the first level.
        /// </summary>
        private double[] _interiorLineWidthsByHierarchyLevelIndex;
        private CIMColor _lineCasingsColor;
        /// <summary>
        /// Scale values, respected only while UseScaleFilters is true.
        /// </summary>
        private double[] _scaleFilters;
        private bool _useDerivedLineCasingsColor;
        private bool _useLineCasings;
        private bool _useScaleFilters;
        #endregion

        #region Public Properties
        /// <summary>
        /// The renderer breaks.
        /// </summary>
        public CIMClassBreak[] Breaks
        {
            get { return _breaks; }
            set
            {
                _breaks = value;
                RaisePropertyChanged(_xml_element_Breaks);
            }
        }

        /// <summary>
        /// The description for the default symbol.
        /// </summary>
        public string DefaultDescription
        {
            get { return _defaultDescription; }
            set
            {
                _defaultDescription = value;
                RaisePropertyChanged(_xml_element_DefaultDescription);
            }
        }

        /// <summary>
        /// The label for the default symbol.
        /// </summary>
        public string DefaultLabel
        {
            get { return _defaultLabel; }
            set
            {
                _defaultLabel = value;
                RaisePropertyChanged(_xml_element_DefaultLabel);
            }
        }

        /// <summary>
        /// The default symbol.
        /// </summary>
        public CIMSymbolReference DefaultSymbol
        {
            get { return _defaultSymbol; }
            set
            {
                _defaultSymbol = value;
                RaisePropertyChanged(_xml_element_DefaultSymbol);
            }
        }

        /// <summary>
        /// A flag indicating that only live traffic information is shown on the map.
        /// </summary>
        public bool ShowLiveTrafficOnly
        {
            get { return _showLiveTrafficOnly; }
            set
            {
                _showLiveTrafficOnly = value;
                RaisePropertyChanged(_xml_element_ShowLiveTrafficOnly);
            }
        }

        /// <summary>
        /// A flag indicating whether the default symbol is used for structure elements that don't match any of the class breaks.
        /// </summary>
        public bool UseDefaultSymbol
        {
            get { return _useDefaultSymbol; }
            set
            {
                _useDefaultSymbol = value;
                RaisePropertyChanged(_xml_element_UseDefaultSymbol);
            }
        }

        /// <summary>
        /// A flag indicating whether line widths are drawn by hierarchy level index.
        /// </summary>
        public bool DrawLineWidthByHierarchyLevelIndex
        {
            get { return _drawLineWidthByHierarchyLevelIndex; }
            set
            {
                _drawLineWidthByHierarchyLevelIndex = value;
                RaisePropertyChanged(_xml_element_DrawLineWidthByHierarchyLevelIndex);
            }
        }

        /// <summary>
        /// The width of the exterior of the lines that represent network edges. 
        /// </summary>
        public double ExteriorLineWidthIncrement
        {
            get { return _exteriorLineWidthIncrement; }
            set
            {
                _exteriorLineWidthIncrement = value;
                RaisePropertyChanged(_xml_element_ExteriorLineWidthIncrement);
            }
        }

        /// <summary>
        /// The width of the lines in the interior (the fill portion) that represent network edges.
        /// </summary>
        public double[] InteriorLineWidthsByHierarchyLevelIndex
        {
            get { return _interiorLineWidthsByHierarchyLevelIndex; }
            set
            {
                _interiorLineWidthsByHierarchyLevelIndex = value;
                RaisePropertyChanged(_xml_element_InteriorLineWidthsByHierarchyLevelIndex);
            }
        }

        /// <summary>
        /// The color of the network edge line casings.
        /// </summary>
        public CIMColor LineCasingsColor
        {
            get { return _lineCasingsColor; }
            set
            {
                _lineCasingsColor = value;
                RaisePropertyChanged(_xml_element_LineCasingsColor);
            }
        }

        /// <summary>
        /// The scale filters.
        /// </summary>
        public double[] ScaleFilters
        {
            get { return _scaleFilters; }
            set
            {
                _scaleFilters = value;
                RaisePropertyChanged(_xml_element_ScaleFilters);
            }
        }

        /// <summary>
        /// A flag that indicates whether the line casing colors are calculated from the main line symbol.
        /// </summary>
        public bool UseDerivedLineCasingsColor
        {
            get { return _useDerivedLineCasingsColor; }
            set
            {
                _useDerivedLineCasingsColor = value;
                RaisePropertyChanged(_xml_element_UseDerivedLineCasingsColor);
            }
        }

        /// <summary>
        /// A flag that indicates whether network edges have casing.
        /// </summary>
        public bool UseLineCasings
        {
            get { return _useLineCasings; }
            set
            {
                _useLineCasings = value;
                RaisePropertyChanged(_xml_element_UseLineCasings);
            }
        }

        /// <summary>
        /// A flag indicating if the scale filters are respected.
        /// </summary>
        public bool UseScaleFilters
        {
            get { return _useScaleFilters; }
            set
            {
                _useScaleFilters = value;
                RaisePropertyChanged(_xml_element_UseScaleFilters);
            }
        }
        #endregion

        #region XmlSerialization
        /// <summary>
        /// Reads the xml element from the given xml reader.
        /// </summary>
        /// <param name="reader">The Xml Reader Object</param>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            //One of the inherited interface method
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Breaks)
            {
                // Breaks are read as an array of CIM objects; the element holds one child per
                // break.
                _breaks = reader.ReadCIMArrayElement<CIMClassBreak>();
                return true;
            }

            if (reader.Name == _xml_element_DefaultDescription)
            {
                _defaultDescription = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_DefaultLabel)
            {
                _defaultLabel = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_DefaultSymbol)
            {
                _defaultSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }

            if (reader.Name == _xml_element_ShowLiveTrafficOnly)
            {
                _showLiveTrafficOnly = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_UseDefaultSymbol)
            {
                _useDefaultSymbol = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_DrawLineWidthByHierarchyLevelIndex)
            {
                _drawLineWidthByHierarchyLevelIndex = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_ExteriorLineWidthIncrement)
            {
                _exteriorLineWidthIncrement = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_InteriorLineWidthsByHierarchyLevelIndex)
            {
                // A simple array of doubles, unlike Breaks which holds whole CIM objects.
                _interiorLineWidthsByHierarchyLevelIndex = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_LineCasingsColor)
            {
                _lineCasingsColor = reader.ReadCIMElement<CIMColor>();
                return true;
            }

            if (reader.Name == _xml_element_ScaleFilters)
            {
                _scaleFilters = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_UseDerivedLineCasingsColor)
            {
                _useDerivedLineCasingsColor = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_UseLineCasings)
            {
                _useLineCasings = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_UseScaleFilters)
            {
                _useScaleFilters = reader.ReadBasicElement<bool>();
                return true;
            }

            // Unrecognised element names return false so the caller can decide what to do with
            // them.
            return false;
        }

        /// <summary>
        /// Writes the xml elements to the given xml writer.
        /// </summary>
        /// <param name="writer">The Xml writer Object</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // XML order here differs from the binary order in Serialize; XML elements are matched
            // by name, so only the binary order is fixed.
            writer.WriteArrayElement<CIMClassBreak>(_xml_element_Breaks, _breaks);
            writer.WriteElement<string>(_xml_element_DefaultDescription, _defaultDescription);
            writer.WriteElement<string>(_xml_element_DefaultLabel, _defaultLabel);
            writer.WriteElement<CIMSymbolReference>(_xml_element_DefaultSymbol, _defaultSymbol);
            writer.WriteElement<bool>(_xml_element_ShowLiveTrafficOnly, _showLiveTrafficOnly);
            writer.WriteElement<bool>(_xml_element_UseDefaultSymbol, _useDefaultSymbol);
            writer.WriteElement<bool>(_xml_element_DrawLineWidthByHierarchyLevelIndex, _drawLineWidthByHierarchyLevelIndex);
            writer.WriteElement<double>(_xml_element_ExteriorLineWidthIncrement, _exteriorLineWidthIncrement);
            writer.WriteArrayElement<double>(_xml_element_InteriorLineWidthsByHierarchyLevelIndex, _interiorLineWidthsByHierarchyLevelIndex);
            writer.WriteElement<CIMColor>(_xml_element_LineCasingsColor, _lineCasingsColor);
            writer.WriteArrayElement<double>(_xml_element_ScaleFilters, _scaleFilters);
            writer.WriteElement<bool>(_xml_element_UseDerivedLineCasingsColor, _useDerivedLineCasingsColor);
            writer.WriteElement<bool>(_xml_element_UseLineCasings, _useLineCasings);
            writer.WriteElement<bool>(_xml_element_UseScaleFilters, _useScaleFilters);
        }
        #endregion

        #region Json Serialization
        private const string _json_property_breaks = "breaks";
        private const string _json_property_defaultDescription = "defaultDescription";
        private const string _json_property_defaultLabel = "defaultLabel";
        private const string _json_property_defaultSymbol = "defaultSymbol";
        private const string _json_property_showLiveTrafficOnly = "showLiveTrafficOnly";
        private const string _json_property_useDefaultSymbol = "useDefaultSymbol";
        private const string _json_property_drawLineWidthByHierarchyLevelIndex = "drawLineWidthByHierarchyLevelIndex";
        private const string _json_property_exteriorLineWidthIncrement = "exteriorLineWidthIncrement";
        private const string _json_property_interiorLineWidthsByHierarchyLevelIndex = "interiorLineWidthsByHierarchyLevelIndex";
        private const string _json_property_lineCasingsColor = "lineCasingsColor";
        private const string _json_property_scaleFilters = "scaleFilters";
        private const string _json_property_useDerivedLineCasingsColor = "useDerivedLineCasingsColor";
        private const string _json_property_useLineCasings = "useLineCasings";
        private const string _json_property_useScaleFilters = "useScaleFilters";

        /// <summary>
        /// Serializes the xml elements to the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // Breaks is written as an array of CIM objects with the settings passed on to each.
            jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
            jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
            jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
            jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
            jObject.AddValueProperty(_json_property_showLiveTrafficOnly, _showLiveTrafficOnly, false, settings);
            jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
            jObject.AddValueProperty(_json_property_drawLineWidthByHierarchyLevelIndex, _drawLineWidthByHierarchyLevelIndex, false, settings);
            // 0.0 is given as the default value for this property.
            jObject.AddValueProperty(_json_property_exteriorLineWidthIncrement, _exteriorLineWidthIncrement, 0.0, settings);
            // The two double arrays go through the simple array path with no settings, as plain
            // numbers.
            jObject.AddSimpleArrayProperty(_json_property_interiorLineWidthsByHierarchyLevelIndex, _interiorLineWidthsByHierarchyLevelIndex);
            jObject.AddCIMObjectProperty(_json_property_lineCasingsColor, _lineCasingsColor, settings);
            jObject.AddSimpleArrayProperty(_json_property_scaleFilters, _scaleFilters);
            jObject.AddValueProperty(_json_property_useDerivedLineCasingsColor, _useDerivedLineCasingsColor, false, settings);
            jObject.AddValueProperty(_json_property_useLineCasings, _useLineCasings, false, settings);
            jObject.AddValueProperty(_json_property_useScaleFilters, _useScaleFilters, false, settings);
        }

        /// <summary>
        /// Sets the values of the properties of this object from the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The deserialization settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Every TrySet call leaves its field unchanged when the property is missing, so
            // partial JSON updates only the fields it names.
            jObject.TrySetCIMObjectArrayMember<CIMClassBreak>(_json_property_breaks, ref _breaks, settings);
            jObject.TrySetSimpleMember<string>(_json_property_defaultDescription, ref _defaultDescription);
            jObject.TrySetSimpleMember<string>(_json_property_defaultLabel, ref _defaultLabel);
            jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_defaultSymbol, ref _defaultSymbol, settings);
            jObject.TrySetSimpleMember<bool>(_json_property_showLiveTrafficOnly, ref _showLiveTrafficOnly);
            jObject.TrySetSimpleMember<bool>(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
            jObject.TrySetSimpleMember<bool>(_json_property_drawLineWidthByHierarchyLevelIndex, ref _drawLineWidthByHierarchyLevelIndex);
            jObject.TrySetSimpleMember<double>(_json_property_exteriorLineWidthIncrement, ref _exteriorLineWidthIncrement);
            jObject.TrySetSimpleArrayMember<double>(_json_property_interiorLineWidthsByHierarchyLevelIndex, ref _interiorLineWidthsByHierarchyLevelIndex);
            // The colour is assigned directly from the helper rather than through a TrySet call,
            // so unlike the other members it is always overwritten by the result of
            // TryGetCIMColorMember.
            _lineCasingsColor = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_lineCasingsColor, settings);
            jObject.TrySetSimpleArrayMember<double>(_json_property_scaleFilters, ref _scaleFilters);
            jObject.TrySetSimpleMember<bool>(_json_property_useDerivedLineCasingsColor, ref _useDerivedLineCasingsColor);
            jObject.TrySetSimpleMember<bool>(_json_property_useLineCasings, ref _useLineCasings);
            jObject.TrySetSimpleMember<bool>(_json_property_useScaleFilters, ref _useScaleFilters);
        }

        /// <summary>
        /// Create an instance of <see cref="CIMNetworkDatasetTrafficRenderer"/> from a json string.
        /// </summary>
        /// <param name="json">The json string.</param>
        /// <param name="settings">The settings to use when deserializing the json string.  If no settings are specified then
        /// settings returned from <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.JsonSerializationBinder"/> are used. 
        /// If no custom settings are specified via the <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.JsonSerializationBinder"/>
        /// method, then <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.CreateProJsonDeserializationSettings"/>
        /// is used.</param>
        /// <returns>
        /// The object deserialized from the json string.
        /// </returns>
        public static CIMNetworkDatasetTrafficRenderer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // With null settings, JsonUtils picks the deserialization settings as the summary
            // describes.
            return JsonUtils.FromJson<CIMNetworkDatasetTrafficRenderer>(json, settings);
        }

        /// <summary>
        /// Serializes a CIM object to a json string.
        /// </summary>
        /// <param name="settings">The settings to use when serializing to the json string.  If no settings are specified then
        /// settings returned from <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.JsonSerializationBinder"/> are used. 
        /// If no custom settings are specified via the <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.JsonSerializationBinder"/>
        /// method, then <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.CreateProJsonSerializationSettings"/>
        /// is used.</param>
        /// <returns>
        /// The json string.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        /// <remarks>This method provides a serialization-independent way of obtaining a deep copy of this object.  
        /// There are no guarantees that any subobjects referenced by this object are immutable.</remarks>
        public CIMNetworkDatasetTrafficRenderer Clone()
        {
            // The deep copy runs through ProJsonUtils, so members that the JSON round trip does
            // not carry are not copied either.
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region CLSID internal static
        /// <summary>
        /// Identifies this class in binary data; a stored stream begins with this id when written
        /// with writeCLSID true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("7FF3A9FC-DD2E-45D1-B3C8-C606765839E1");
        #endregion

        #region BinaryReader | BinaryWriter
        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // The binary order is fixed and differs from the XML and JSON order: the line-width
            // and casing fields come first, then breaks and the default symbol fields. Any change
            // must be made in Serialize as well.
            base.Deserialize(reader);
            _drawLineWidthByHierarchyLevelIndex = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            // A raw 8-byte double with no prefix, matching writer.Write(double) in Serialize.
            _exteriorLineWidthIncrement = reader.ReadDouble();
            _interiorLineWidthsByHierarchyLevelIndex = Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
            // The as cast gives null when the stored object is not a CIMColor.
            _lineCasingsColor = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
            _scaleFilters = Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
            _useDerivedLineCasingsColor = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _useLineCasings = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _useScaleFilters = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            // Breaks are read into the field by reference rather than by assignment.
            Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMClassBreak>(ref _breaks, reader);
            _defaultDescription = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _defaultLabel = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _defaultSymbol = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _showLiveTrafficOnly = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _useDefaultSymbol = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        }

        /// <summary>
        /// Serializes to binary writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="writeCLSID">if set to <c>true</c> [write CLSID].</param>
        /// <value>
        ///   <c>true</c> if [write CLSID]; otherwise, <c>false</c>.
        /// </value>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the class id; the base call below passes false so no
            // second id follows.
            if (writeCLSID)
            {
                Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
            }
            base.Serialize(writer, false);
            Internal.CIM.BinaryUtil.WriteVariantBool(_drawLineWidthByHierarchyLevelIndex, writer);
            // Written as a plain double so it round-trips with reader.ReadDouble.
            writer.Write(_exteriorLineWidthIncrement);
            Internal.CIM.BinaryUtil.WriteSimpleArray(_interiorLineWidthsByHierarchyLevelIndex, writer);
            Internal.CIM.BinaryUtil.WriteCIMObject(_lineCasingsColor, writer);
            Internal.CIM.BinaryUtil.WriteSimpleArray(_scaleFilters, writer);
            Internal.CIM.BinaryUtil.WriteVariantBool(_useDerivedLineCasingsColor, writer);
            Internal.CIM.BinaryUtil.WriteVariantBool(_useLineCasings, writer);
            Internal.CIM.BinaryUtil.WriteVariantBool(_useScaleFilters, writer);
            // Breaks come after the three casing and scale flags here, matching their place in
            // Deserialize.
            Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMClassBreak>(_breaks, writer);
            Internal.CIM.BinaryUtil.WriteString(_defaultDescription, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            Internal.CIM.BinaryUtil.WriteString(_defaultLabel, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            Internal.CIM.BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
            Internal.CIM.BinaryUtil.WriteVariantBool(_showLiveTrafficOnly, writer);
            Internal.CIM.BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
        }
        #endregion
    }
}
