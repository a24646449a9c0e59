using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Overrides one property of a named symbol part with a value computed by an expression. It keeps
  /// both a plain expression string and an expression info object.
  /// </summary>
  public class CIMPrimitiveOverride : CIMObject 
  {
    #region Constants
        private const string _xml_element_PrimitiveName = "PrimitiveName";
        private const string _xml_element_PropertyName = "PropertyName";
        private const string _xml_element_Expression = "Expression";
        private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
    #endregion
    #region JSON
        private const string _json_property_primitiveName = "primitiveName";
        private const string _json_property_propertyName = "propertyName";
        private const string _json_property_expression = "expression";
        private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
    #endregion

    #region Members
        private string _primitiveName;
        private string _propertyName;
        private string _expression;
        private CIMExpressionInfo _valueExpressionInfo;
    #endregion
    #region Properties
        public string PrimitiveName
        {
            get
            {
                return _primitiveName;
            }
            set
            {
                _primitiveName = value;
                RaisePropertyChanged(_xml_element_PrimitiveName);
            }
        }
        /// <summary>
        /// Property to modify 
        /// </summary>
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                _propertyName = value;
                RaisePropertyChanged(_xml_element_PropertyName);
            }
        }
        /// <summary>
        /// Expression to evaluate to get new value of property 
        /// </summary>
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                _expression = value;
                RaisePropertyChanged(_xml_element_Expression);
            }
        }
        /// <summary>
        /// An expression that evaluates to the override value. The expression is evaluated in the symbology feature cache, with '$feature' being a reference to the cache. Here is an example of an expression that uses the function to evaluate a property value of the full geometry feature, where the full geometry feature was explicitly cached: ValueExpressionInfo.Expression = "return Esri.FeatureGetEvaluationValue($feature.FullGeometryFeature, '"SOURCE_DUPLICATION_INFO/PROPERTYSET/PropertyValues[0]"', '')"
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
            // The base class is tried first. Only the four names below are claimed here, and
            // anything else returns false.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_PrimitiveName)
            {
                _primitiveName = reader.ReadBasicElement<string>();                return true;
            }
            if (reader.Name == _xml_element_PropertyName)
            {
                _propertyName = reader.ReadBasicElement<string>();                return true;
            }
            if (reader.Name == _xml_element_Expression)
            {
                _expression = reader.ReadBasicElement<string>();                return true;
            }
            if (reader.Name == _xml_element_ValueExpressionInfo)
            {
                // The nested expression info is read as a full CIM element, not as a basic value.
                _valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes out the child elements
        /// </summary>
        /// <param name="writer">Writer to write to</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement<string>(_xml_element_PrimitiveName, _primitiveName);            writer.WriteElement<string>(_xml_element_PropertyName, _propertyName);            writer.WriteElement<string>(_xml_element_Expression, _expression);            writer.WriteElement<CIMExpressionInfo>(_xml_element_ValueExpressionInfo, _valueExpressionInfo);        }
    #endregion
    #region JSON
        /// <summary>
        /// Serializes the class instance to the supplied Newtonsoft JObject
        /// </summary>
        /// <returns>A Newtonsoft JObject</returns>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // All three strings are written even when null, because serializeDefaultValue is true.
            // The expression info goes through the CIM object path, which takes settings.
            jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, skipNullOrEmptyValue: false);            jObject.AddValueProperty(_json_property_propertyName, _propertyName, skipNullOrEmptyValue: false);            jObject.AddValueProperty(_json_property_expression, _expression, skipNullOrEmptyValue: false);            jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);        }

        /// <summary>
        /// Populates the class instance  with JSON from the supplied Newtonsoft JObject
        /// </summary>
        /// <param name="jObject">The JObject to deserialize from</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Members that are missing in the JSON leave the current field unchanged.
            jObject.TrySetSimpleMember(_json_property_primitiveName, ref _primitiveName);            jObject.TrySetSimpleMember(_json_property_propertyName, ref _propertyName);            jObject.TrySetSimpleMember(_json_property_expression, ref _expression);            jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);        }

        /// <summary>
        /// Create a class instance from a supplied JSON string
        /// </summary>
        /// <param name="json">JSON representation of the class</param>
        /// <param name="settings">Deserialization settings. The MashupReplacements should be used if there are Mashup "holes" in the json string</param>
        /// <returns> new class instance </returns>
        public static new CIMPrimitiveOverride FromJson(string json, JsonDeserializationSettings settings = null)
        {
          return JsonUtils.FromJson<CIMPrimitiveOverride>(json, settings);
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
        public new CIMPrimitiveOverride Clone()
        {
            return ProJsonUtils.Clone(this);
        }
    #endregion
    #region Binary
        // Deserialize from binary
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Three strings are read, each with a character-count length, followed by the
            // expression object. The order must match Serialize below.
            _primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);            _propertyName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);            _expression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);            _valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
        }
        /// <summary>
        /// The class id written ahead of the fields when writeCLSID is true. Changing it makes
        /// existing binary data unreadable as this type.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(3618112788, 17958, 17307, 172, 158, 105, 224, 238, 186, 201, 92);

        /// <summary>
        /// Serialize to binary (Project file)
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="writeCLSID">if true then write the class guid</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, writeCLSID: false);

            // Write order: part name, property name, expression, then expression info. Deserialize
            // reads in the same order, so both sides must change together.
            BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);            BinaryUtil.WriteString(_propertyName, writer, BinaryUtil.StringSizeType.CharacterCount);            BinaryUtil.WriteString(_expression, writer, BinaryUtil.StringSizeType.CharacterCount);            BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);        }
    #endregion
    #endregion
  }
}
