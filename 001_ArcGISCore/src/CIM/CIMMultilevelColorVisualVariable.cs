using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A colour visual variable with levels, serialized to XML, JSON and binary. The binary layout is
  /// positional, so the field order in Serialize and Deserialize must stay identical.
  /// </summary>
  public class CIMMultilevelColorVisualVariable : CIMMultilevelVisualVariable 
  {
    #region Constants
        private const string _xml_element_ColorRamp = "ColorRamp";
        private const string _xml_element_NormalizationField = "NormalizationField";
        private const string _xml_element_NormalizationType = "NormalizationType";
        private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
        private const string _xml_element_PolygonSymbolColorTarget = "PolygonSymbolColorTarget";
    #endregion
    #region JSON
        private const string _json_property_colorRamp = "colorRamp";
        private const string _json_property_normalizationField = "normalizationField";
        private const string _json_property_normalizationType = "normalizationType";
        private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
        private const string _json_property_polygonSymbolColorTarget = "polygonSymbolColorTarget";
    #endregion

    #region Members
        private CIMColorRamp _colorRamp;
        private string _normalizationField;
        /// <summary>
        /// Nothing is the default. XML, JSON and binary readers overwrite it only when the value is
        /// present in the input.
        /// </summary>
        private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
        private CIMExpressionInfo _valueExpressionInfo;
        private PolygonSymbolColorTarget _polygonSymbolColorTarget;
    #endregion
    #region Properties
        /// <summary>
        /// Color ramp to use to color features.
        ///<para>For non-generalized renderers, the first defined level in the Levels array should have MinValue and MaxValue defined. The remaining array entries should have one or both of MinValue and MaxValue 'null'.</para>
        /// </summary>
        public CIMColorRamp ColorRamp
        {
            get
            {
                return _colorRamp;
            }
            set
            {
                _colorRamp = value;
                RaisePropertyChanged(_xml_element_ColorRamp);
            }
        }
        /// <summary>
        /// The field used for normalization when NormalizationType is set to esriNormalizeByField.
        /// </summary>
        public string NormalizationField
        {
            get
            {
                return _normalizationField;
            }
            set
            {
                _normalizationField = value;
                RaisePropertyChanged(_xml_element_NormalizationField);
            }
        }
        /// <summary>
        /// Specifies how values should be normalized before breaks are applied. (Default value is <see cref="DataNormalizationMethod.Nothing"/>)
        /// </summary>
        public DataNormalizationMethod NormalizationType
        {
            get
            {
                return _normalizationType;
            }
            set
            {
                _normalizationType = value;
                RaisePropertyChanged(_xml_element_NormalizationType);
            }
        }
        /// <summary>
        /// An expression.
        /// </summary>
        public CIMExpressionInfo ValueExpressionInfo
        {
            get
            {
                return _valueExpressionInfo;
            }
            set
            {
                _valueExpressionInfo = value;
                RaisePropertyChanged(_xml_element_ValueExpressionInfo);
            }
        }
        /// <summary>
        /// Specifies the polygon symbol layer to apply color to.  At 1.0 or above, this setting is ignored since polygon colors are derived from the Color effect.
        /// </summary>
        public PolygonSymbolColorTarget PolygonSymbolColorTarget
        {
            get
            {
                return _polygonSymbolColorTarget;
            }
            set
            {
                _polygonSymbolColorTarget = value;
                RaisePropertyChanged(_xml_element_PolygonSymbolColorTarget);
            }
        }
    #endregion
    #region Constructors
    #endregion
    #region Overrides
    #region XML
        /// <summary>
        /// Read the child XML element
        /// </summary>
        /// <param name="reader">Reader to read element from</param>
        /// <returns>True if the node was read/understood, false otherwise</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element, so Levels and the base fields
            // are resolved before this class's own names are checked.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_ColorRamp)
            {
                _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
                return true;
            }
            else if (reader.Name == _xml_element_NormalizationField)
            {
                _normalizationField = reader.ReadBasicElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_NormalizationType)
            {
                _normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
                return true;
            }
            else if (reader.Name == _xml_element_ValueExpressionInfo)
            {
                _valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
                return true;
            }
            else if (reader.Name == _xml_element_PolygonSymbolColorTarget)
            {
                _polygonSymbolColorTarget = reader.ReadBasicElement<PolygonSymbolColorTarget>();
                return true;
            }
            // Returning false tells the caller that the element was not recognized here.
            return false;
        }
        /// <summary>
        /// Writes out the child elements
        /// </summary>
        /// <param name="writer">Writer to write to</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp);
            writer.WriteElement<string>(_xml_element_NormalizationField, _normalizationField);
            writer.WriteElement<DataNormalizationMethod>(_xml_element_NormalizationType, _normalizationType);
            writer.WriteElement<CIMExpressionInfo>(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
            writer.WriteElement<PolygonSymbolColorTarget>(_xml_element_PolygonSymbolColorTarget, _polygonSymbolColorTarget);
        }
    #endregion
    #region JSON
        /// <summary>
        /// Serializes the class instance to the supplied Newtonsoft JObject
        /// </summary>
        /// <returns>A Newtonsoft JObject</returns>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
            // serializeDefaultValue true keeps the property in the output even when the field is
            // null or empty.
            jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, skipNullOrEmptyValue: false);
            // The enum is written as its name rather than its number. Renaming a member therefore
            // breaks JSON that is read back through TrySetEnumMember.
            jObject[_json_property_normalizationType] = _normalizationType.ToString();
            jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
            // This is always written, even when it holds the default value, so JSON output carries
            // both enum properties every time.
            jObject[_json_property_polygonSymbolColorTarget] = _polygonSymbolColorTarget.ToString();        }

        /// <summary>
        /// Populates the class instance  with JSON from the supplied Newtonsoft JObject
        /// </summary>
        /// <param name="jObject">The JObject to deserialize from</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
            jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
            // If the property is absent, the ref field is left unchanged, so a fresh instance
            // keeps its default value of Nothing.
            jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
            jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
            jObject.TrySetEnumMember(_json_property_polygonSymbolColorTarget, ref _polygonSymbolColorTarget);
        }

        /// <summary>
        /// Create a class instance from a supplied JSON string
        /// </summary>
        /// <param name="json">JSON representation of the class</param>
        /// <param name="settings">Deserialization settings. The MashupReplacements should be used if there are Mashup "holes" in the json string</param>
        /// <returns> new class instance </returns>
        public static new CIMMultilevelColorVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
        {
          return JsonUtils.FromJson<CIMMultilevelColorVisualVariable>(json, settings);
        }
        /// <summary>
        /// Serialize class instance to JSON string
        /// </summary>
        /// <param name="settings">Serialization settings. The MashupReplacements is used to record Mashup locations in the json</param>
        /// <returns>JSON string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Clone/copy class instance
        /// </summary>
        /// <returns>a deep clone of the class instance</returns>
        public new CIMMultilevelColorVisualVariable Clone()
        {
            return ProJsonUtils.Clone(this);
        }
    #endregion
    #region Binary
        // Deserialize from binary
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // The fields are read in exactly the order Serialize writes them: colour ramp,
            // normalization field, normalization type, expression, polygon target. Reordering
            // either side shifts every later read.
            _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            _normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Enums are stored as Int32. Renumbering DataNormalizationMethod would change the
            // meaning of values already saved in project files.
            _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
            _valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
            // The cast does not check the value, so an integer with no matching member still
            // becomes an enum value.
            _polygonSymbolColorTarget = (PolygonSymbolColorTarget)reader.ReadInt32();

        }
        /// <summary>
        /// This class id is written ahead of the fields when writeCLSID is true. It must stay
        /// unchanged for saved binary data to map back to this type.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(1778437174, 44394, 19944, 128, 242, 73, 95, 63, 177, 17, 123);

        /// <summary>
        /// Serialize to binary (Project file)
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="writeCLSID">if true then write the class guid</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // The base class is always called with writeCLSID false, so only this class's id leads
            // the record and the base fields follow without a guid of their own.
            base.Serialize(writer, writeCLSID: false);

            BinaryUtil.WriteCIMObject(_colorRamp, writer);
            BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(Convert.ToInt32(_normalizationType));
            BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
            writer.Write(Convert.ToInt32(_polygonSymbolColorTarget));
        }
    #endregion
    #endregion
  }
}
