using ArcGIS.Core.Data;
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// The color visual variable.
    /// 
    /// Use this class to define color as a visual variable.
    /// 
    /// Values provided from this visual variable are compatiable with types such
    /// as <see cref="ArcGIS.Core.CIM.CIMSimpleStroke.Color"/> and <see cref="ArcGIS.Core.CIM.CIMSimpleFill.Color"/>.
    /// 
    /// By default, the visual variable provides a value directly proportional to the underlying data. Use
    /// the <see cref="NormalizationType"/> and <see cref="NormalizationField"/> properties to have the visual
    /// variable normalize the feature values, for example to create a "color-only heat map"
    /// by normalizing the data by an underlying count field.
    /// 
    /// </summary>
    /// <remarks>
    /// Exception: BadConfigurationException if the <see cref="Expression"/>, <see cref="MinValue"/>,
    /// <see cref="MaxValue"/>, or <see cref="ColorRamp"/>properties are not set.
    /// </remarks>
    public class CIMColorVisualVariable : CIMVisualVariable
    {
        /// <summary>
        /// XML element names double as the property-change names raised by the setters, so renaming
        /// one changes both the serialized tag and the notification that listeners see.
        /// </summary>
        private const string _xml_element_Expression = @"Expression";
        private const string _xml_element_MinValue = @"MinValue";
        private const string _xml_element_MaxValue = @"MaxValue";
        private const string _xml_element_ColorRamp = @"ColorRamp";
        private const string _xml_element_NormalizationField = @"NormalizationField";
        private const string _xml_element_NormalizationType = @"NormalizationType";
        private const string _xml_element_ValueExpressionInfo = @"ValueExpressionInfo";
        private const string _xml_element_PolygonSymbolColorTarget = @"PolygonSymbolColorTarget";

        /// <summary>
        /// JSON property names are camel-cased and kept separate from the XML names, so the two
        /// formats can be renamed independently.
        /// </summary>
        private const string _json_property_expression = @"expression";
        private const string _json_property_minValue = @"minValue";
        private const string _json_property_maxValue = @"maxValue";
        private const string _json_property_colorRamp = @"colorRamp";
        private const string _json_property_normalizationField = @"normalizationField";
        private const string  _json_property_normalizationType = @"normalizationType";
        private const string _json_property_valueExpressionInfo = @"valueExpressionInfo";
        private const string _json_property_polygonSymbolColorTarget = @"polygonSymbolColorTarget";
        

        private string _expression;
        private double _minValue;
        /// <summary>
        /// MaxValue starts at 1.0 and MinValue at 0.0, so a new instance maps the range 0 to 1; the
        /// JSON writer treats these same values as defaults.
        /// </summary>
        private double _maxValue = 1.0;
        private CIMColorRamp _colorRamp;
        private string _normalizationField;
        /// <summary>
        /// Normalization is off by default, so NormalizationField is ignored until this changes.
        /// </summary>
        private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
        private CIMExpressionInfo _valueExpressionInfo;
        private PolygonSymbolColorTarget _polygonSymbolColorTarget;

        /// <summary>
        /// Expression used to calculate the representation value.
        /// </summary>
        /// <remarks>The expression is evaluated per feature, and the result is used for symbol representation.</remarks>
        public string Expression
        {
            get { return _expression; }
            set { _expression = value; RaisePropertyChanged(_xml_element_Expression); }
        }

        /// <summary>
        /// Minimum expected value from the result of the expression evaluation.
        /// 
        /// The expression result will be mapped between MinValue and MaxValue and used
        /// to calculate the representation in the stretch visual variable.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; RaisePropertyChanged(_xml_element_MinValue); }
        }

        /// <summary>
        /// Maximum expected value from the result of the expression evaluation.
        /// 
        /// The expression result will be mapped between MinValue and MaxValue and used
        /// to calculate the representation in the stretch visual variable.
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; RaisePropertyChanged(_xml_element_MaxValue); }
        }

        /// <summary>
        /// The color ramp object used by the visual variable.
        /// 
        /// This can be a <see cref="CIMStochasticColorRamp" /> or
        /// a <see cref="CIMMultipartColorRamp" />
        /// </summary>
        /// <remarks>If using a multipart color ramp and not allowing for extrapolation, the visual variable's overall lower and upper bounds ultimately come from the the
        /// first color ramp's lower bound and the last color ramp's upper bound, unless the MinValue,MaxValue on the visual variable restrict them further.</remarks>
        public CIMColorRamp ColorRamp
        {
            get { return _colorRamp; }
            set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
        }

        /// <summary>
        /// If <see cref="NormalizationType"/> is non-zero, it refers to the field in the datasource used to normalize the data value.
        /// 
        /// Normalization is commonly used to create class break renderers with equal areas as defined by the normalization field,
        /// resulting in similar legend entries. n normalization may also be used to create a "color-only heat map"
        /// by normalizing the data by an underlying count field.
        /// </summary>
        public string NormalizationField
        {
            get { return _normalizationField; }
            set { _normalizationField = value; RaisePropertyChanged(_xml_element_NormalizationField); }
        }

        /// <summary>
        /// Controls the normalization applied to the result of the expression.
        /// 
        /// If <see cref="NormalizationType"/> is non-zero, <see cref="NormalizationField"/> must reference a field in the feature class.
        /// </summary>
        public DataNormalizationMethod NormalizationType
        {
            get { return _normalizationType; }
            set { _normalizationType = value; RaisePropertyChanged(_xml_element_NormalizationType); }
        }

        /// <summary>
        /// For mappings containing the raster function variant of Arcade expressions,
        /// this object contains identifier information of the slider-based raster function
        /// (and its raster function template) to be invoked.
        /// </summary>
        /// <remarks>This is used for raster-based color visual variable.
        /// A raster-based color visual variable will be applied to the raster layer where a raster function
        /// template (<see cref="CIMRasterFunction.RasterFunctionTemplatePath"/>) has the slider raster function in the chain.</remarks>
        public CIMExpressionInfo ValueExpressionInfo
        {
            get { return _valueExpressionInfo; }
            set { _valueExpressionInfo = value; RaisePropertyChanged(_xml_element_ValueExpressionInfo); }
        }

        /// <summary>
        /// Specifies how to colorize polygon symbols for complex polygon symbols.
        /// You can color just the fill of the polygon, or you can colorize both the fill and outline.
        /// This property is not applicable for any other feature type or for simple polygon symbols.
        /// </summary>
        /// <value>The polygon symbol color target.</value>
        public PolygonSymbolColorTarget PolygonSymbolColorTarget
        {
            get { return _polygonSymbolColorTarget; }
            set { _polygonSymbolColorTarget = value; RaisePropertyChanged(_xml_element_PolygonSymbolColorTarget); }
        }

        /// <summary>
        /// Written ahead of the binary payload so a reader can choose this type before reading its
        /// fields; changing it makes previously written binary data resolve to a different type or
        /// none.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("379EC706-C9E2-4DB9-8220-CE494282D413");

        #region Xml Overrides
        /// <summary>
        /// Returns true only when the element was consumed here or by the base; false leaves the
        /// element to the caller. The base goes first, so an element name it handles can never be
        /// claimed by this class.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Expression)
            {
                _expression = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_MinValue)
            {
                _minValue = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_MaxValue)
            {
                _maxValue = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_ColorRamp)
            {
                _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
                return true;
            }

            if (reader.Name == _xml_element_NormalizationField)
            {
                _normalizationField = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_NormalizationType)
            {
                // Enum values are read by name through ReadBasicElement, matching what
                // WriteElement emits for the enum in WriteXmlElements.
                _normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
                return true;
            }

            if (reader.Name == _xml_element_ValueExpressionInfo)
            {
                _valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
                return true;
            }

            if (reader.Name == _xml_element_PolygonSymbolColorTarget)
            {
                _polygonSymbolColorTarget = reader.ReadBasicElement<PolygonSymbolColorTarget>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Base elements are written first and this class's elements follow in a fixed order; the
        /// reader matches by name, so the order matters only for consumers that expect this layout.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Expression, _expression);
            writer.WriteElement(_xml_element_MinValue, _minValue);
            writer.WriteElement(_xml_element_MaxValue, _maxValue);
            writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
            writer.WriteElement(_xml_element_NormalizationField, _normalizationField);
            writer.WriteElement(_xml_element_NormalizationType, _normalizationType);
            writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
            writer.WriteElement(_xml_element_PolygonSymbolColorTarget, _polygonSymbolColorTarget);
        }
        #endregion

        #region JsonSerialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_expression, _expression);
            // The third argument is the default that the settings compare against, so 0.0 and 1.0
            // must stay in step with the field initialisers or round-tripped defaults will change.
            jObject.AddValueProperty(_json_property_minValue, _minValue, 0.0, settings);
            jObject.AddValueProperty(_json_property_maxValue, _maxValue, 1.0, settings);
            jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
            jObject.AddValueProperty(_json_property_normalizationField, _normalizationField);
            // Both enums are always written as their names, even at their default values, unlike
            // the numeric properties above.
            jObject[_json_property_normalizationType] = _normalizationType.ToString();
            jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
            jObject[_json_property_polygonSymbolColorTarget] = _polygonSymbolColorTarget.ToString();
        }

        /// <summary>
        /// Each TrySet call leaves the field untouched when its property is absent, so missing JSON
        /// members keep the constructor defaults (MaxValue stays 1.0).
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
            jObject.TrySetSimpleMember(_json_property_minValue, ref _minValue);
            jObject.TrySetSimpleMember(_json_property_maxValue, ref _maxValue);
            jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
            jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
            jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
            jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
            jObject.TrySetEnumMember(_json_property_polygonSymbolColorTarget, ref _polygonSymbolColorTarget);
        }

        /// <summary>
        /// Creates an instance of <see cref="CIMColorVisualVariable"/> from a specified Json string.
        /// </summary>
        /// <param name="json">The json string.</param>
        /// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
        /// <returns>The <see cref="CIMColorVisualVariable"/> instance.</returns>
        public static CIMColorVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMColorVisualVariable>(json, settings);
        }

        /// <summary>
        /// Converts this instance of <see cref="CIMColorVisualVariable"/> to a Json string.
        /// </summary>
        /// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
        /// <returns>The json string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Cloning goes through JSON serialization, so only state written by Serialize survives
        /// into the copy.
        /// </summary>
        public CIMColorVisualVariable Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region Binary Serialization

        /// <summary>
        /// Field order must match Serialize exactly; the binary stream carries no names, so
        /// reordering or inserting a field in only one of the two methods misreads every later
        /// value.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            _expression = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _minValue = reader.ReadDouble();
            _maxValue = reader.ReadDouble();
            // The "as" cast yields null when the stored object is not a colour ramp, instead of
            // throwing.
            _colorRamp = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            _normalizationField = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // Enums are stored as their Int32 values, so renumbering DataNormalizationMethod or
            // PolygonSymbolColorTarget changes the meaning of stored data.
            _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
            _valueExpressionInfo = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
            _polygonSymbolColorTarget = (PolygonSymbolColorTarget)reader.ReadInt32();
        }

        /// <summary>
        /// Only the outermost call writes the CLSID; the base is called with writeCLSID false so
        /// the GUID appears once, for the most derived type.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, writeCLSID: false);

            Internal.CIM.BinaryUtil.WriteString(_expression, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_minValue);
            writer.Write(_maxValue);
            Internal.CIM.BinaryUtil.WriteCIMObject(_colorRamp, writer);
            Internal.CIM.BinaryUtil.WriteString(_normalizationField, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // Convert.ToInt32 turns the enum into its underlying number, which Deserialize reads
            // back with ReadInt32 and casts.
            writer.Write(Convert.ToInt32(_normalizationType));
            Internal.CIM.BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
            writer.Write(Convert.ToInt32(_polygonSymbolColorTarget));
        }

        #endregion
    }
}
