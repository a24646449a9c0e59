/*
 * Holds the sizing options for proportional pie charts and moves them through change notification,
 * XML, JSON and binary forms. Each setter stores its value and then raises a change named by the
 * matching XML element constant. Every serializer hands the base class its turn first and then
 * handles this class's eight fields in the same declared order. The binary read and write must
 * match field for field, and the class guid is written only when this object is serialized at the
 * top level. Clone is built on the JSON helpers.
 */
using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Proportional options for pie charts
  /// </summary>
  public class CIMProportionalPieSizeOptions : CIMObject 
  {
    #region Constants
        /// <summary>
        /// These names are used both as XML tags and as the names passed to RaisePropertyChanged,
        /// so renaming one changes the XML output and the notification that listeners see.
        /// </summary>
        private const string _xml_element_FlanneryCompensation = "FlanneryCompensation";
        private const string _xml_element_MinimumSize = "MinimumSize";
        private const string _xml_element_MinimumValue = "MinimumValue";
        private const string _xml_element_MaximumSize = "MaximumSize";
        private const string _xml_element_MaximumValue = "MaximumValue";
        private const string _xml_element_ProportionalBySum = "ProportionalBySum";
        private const string _xml_element_ProportionalFieldName = "ProportionalFieldName";
        private const string _xml_element_ProportionalExpressionInfo = "ProportionalExpressionInfo";
    #endregion
    #region JSON
        /// <summary>
        /// Serialize and Deserialize look up the same constants, so each rename must stay one pair
        /// to keep JSON written here readable here.
        /// </summary>
        private const string _json_property_flanneryCompensation = "flanneryCompensation";
        private const string _json_property_minimumSize = "minimumSize";
        private const string _json_property_minimumValue = "minimumValue";
        private const string _json_property_maximumSize = "maximumSize";
        private const string _json_property_maximumValue = "maximumValue";
        private const string _json_property_proportionalBySum = "proportionalBySum";
        private const string _json_property_proportionalFieldName = "proportionalFieldName";
        private const string _json_property_proportionalExpressionInfo = "proportionalExpressionInfo";
    #endregion

    #region Members
        /// <summary>
        /// Three fields have non-zero starting values: Flannery compensation true, minimum size 12
        /// and proportional by sum true. Serialize passes these same values, true, 12 and true, as
        /// its default arguments, and ReadVariantBool is given true for both booleans.
        /// </summary>
        private bool _flanneryCompensation = true;
        private double _minimumSize = 12D;
        /// <summary>
        /// These three start at 0. A new instance therefore has MaximumSize 0 below MinimumSize 12
        /// until MaximumSize is set.
        /// </summary>
        private double _minimumValue;
        private double _maximumSize;
        private double _maximumValue;
        private bool _proportionalBySum = true;
        private string _proportionalFieldName;
        private CIMExpressionInfo _proportionalExpressionInfo;
    #endregion
    #region Properties
        /// <summary>
        /// True if Flannery compensation should be performed. Only valid for pie charts.
        /// </summary>
        public bool FlanneryCompensation
        {
            get
            {
                return _flanneryCompensation;
            }
            set
            {
                // Every setter in this class assigns and raises the change without comparing
                // against the old value. Setting FlanneryCompensation to its current value still
                // notifies.
                _flanneryCompensation = value;
                RaisePropertyChanged(_xml_element_FlanneryCompensation);
            }
        }
        /// <summary>
        /// The minimum pie size. (Default value is 12)
        /// </summary>
        public double MinimumSize
        {
            get
            {
                return _minimumSize;
            }
            set
            {
                _minimumSize = value;
                RaisePropertyChanged(_xml_element_MinimumSize);
            }
        }
        /// <summary>
        /// The minimum data value associated with the minimum pie size
        /// </summary>
        public double MinimumValue
        {
            get
            {
                return _minimumValue;
            }
            set
            {
                _minimumValue = value;
                RaisePropertyChanged(_xml_element_MinimumValue);
            }
        }
        /// <summary>
        /// The maximum pie size
        /// </summary>
        public double MaximumSize
        {
            get
            {
                return _maximumSize;
            }
            set
            {
                _maximumSize = value;
                RaisePropertyChanged(_xml_element_MaximumSize);
            }
        }
        /// <summary>
        /// The maximum data value associated with the maximum pie size
        /// </summary>
        public double MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                _maximumValue = value;
                RaisePropertyChanged(_xml_element_MaximumValue);
            }
        }
        /// <summary>
        /// True if proportions should be computed by sum. (Default value is true)
        /// </summary>
        public bool ProportionalBySum
        {
            get
            {
                return _proportionalBySum;
            }
            set
            {
                _proportionalBySum = value;
                RaisePropertyChanged(_xml_element_ProportionalBySum);
            }
        }
        /// <summary>
        /// The name of the primary size field
        /// </summary>
        public string ProportionalFieldName
        {
            get
            {
                return _proportionalFieldName;
            }
            set
            {
                _proportionalFieldName = value;
                RaisePropertyChanged(_xml_element_ProportionalFieldName);
            }
        }
        /// <summary>
        /// An expression.
        /// </summary>
        public CIMExpressionInfo ProportionalExpressionInfo
        {
            get
            {
                return _proportionalExpressionInfo;
            }
            set
            {
                _proportionalExpressionInfo = value;
                RaisePropertyChanged(_xml_element_ProportionalExpressionInfo);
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
            // The base class is asked first. A name it claims never reaches the checks below.
            if (base.ReadXmlElement(reader))
                return true;

            // String == is an ordinal, case-sensitive match, so an element named
            // "flanneryCompensation" falls through to return false. Only the exact PascalCase
            // names here are read.
            if (reader.Name == _xml_element_FlanneryCompensation)
            {
                _flanneryCompensation = reader.ReadBasicElement<bool>();                return true;
            }
            if (reader.Name == _xml_element_MinimumSize)
            {
                _minimumSize = reader.ReadBasicElement<double>();                return true;
            }
            if (reader.Name == _xml_element_MinimumValue)
            {
                _minimumValue = reader.ReadBasicElement<double>();                return true;
            }
            if (reader.Name == _xml_element_MaximumSize)
            {
                _maximumSize = reader.ReadBasicElement<double>();                return true;
            }
            if (reader.Name == _xml_element_MaximumValue)
            {
                _maximumValue = reader.ReadBasicElement<double>();                return true;
            }
            if (reader.Name == _xml_element_ProportionalBySum)
            {
                _proportionalBySum = reader.ReadBasicElement<bool>();                return true;
            }
            if (reader.Name == _xml_element_ProportionalFieldName)
            {
                _proportionalFieldName = reader.ReadBasicElement<string>();                return true;
            }
            if (reader.Name == _xml_element_ProportionalExpressionInfo)
            {
                // This is the only nested object. It is read whole by ReadCIMElement rather than
                // as a basic value.
                _proportionalExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();                return true;
            }
            // Returning false reports the element as not understood by this class or its base.
            return false;
        }
        /// <summary>
        /// Writes out the child elements
        /// </summary>
        /// <param name="writer">Writer to write to</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before this class's. The eight fields then follow in
            // declaration order, ending with the expression info.
            base.WriteXmlElements(writer);
            writer.WriteElement<bool>(_xml_element_FlanneryCompensation, _flanneryCompensation);            writer.WriteElement<double>(_xml_element_MinimumSize, _minimumSize);            writer.WriteElement<double>(_xml_element_MinimumValue, _minimumValue);            writer.WriteElement<double>(_xml_element_MaximumSize, _maximumSize);            writer.WriteElement<double>(_xml_element_MaximumValue, _maximumValue);            writer.WriteElement<bool>(_xml_element_ProportionalBySum, _proportionalBySum);            writer.WriteElement<string>(_xml_element_ProportionalFieldName, _proportionalFieldName);            writer.WriteElement<CIMExpressionInfo>(_xml_element_ProportionalExpressionInfo, _proportionalExpressionInfo);        }
    #endregion
    #region JSON
        /// <summary>
        /// Serializes the class instance to the supplied Newtonsoft JObject
        /// </summary>
        /// <returns>A Newtonsoft JObject</returns>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Each boolean and double is passed the same default its field starts with: true, 12,
            // 0, 0, 0, true. The field name is passed with skipNullOrEmptyValue false, and the
            // expression info goes through AddCIMObjectProperty with the settings.
            jObject.AddValueProperty(_json_property_flanneryCompensation, _flanneryCompensation, true, settings);            jObject.AddValueProperty(_json_property_minimumSize, _minimumSize, 12D, settings);            jObject.AddValueProperty(_json_property_minimumValue, _minimumValue, 0D, settings);            jObject.AddValueProperty(_json_property_maximumSize, _maximumSize, 0D, settings);            jObject.AddValueProperty(_json_property_maximumValue, _maximumValue, 0D, settings);            jObject.AddValueProperty(_json_property_proportionalBySum, _proportionalBySum, true, settings);            jObject.AddValueProperty(_json_property_proportionalFieldName, _proportionalFieldName, skipNullOrEmptyValue: false);            jObject.AddCIMObjectProperty(_json_property_proportionalExpressionInfo, _proportionalExpressionInfo, settings);        }

        /// <summary>
        /// Populates the class instance  with JSON from the supplied Newtonsoft JObject
        /// </summary>
        /// <param name="jObject">The JObject to deserialize from</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Members are looked up by the camelCase JSON names after the base has read its own.
            // The expression info is the only one that needs the settings passed on.
            jObject.TrySetSimpleMember(_json_property_flanneryCompensation, ref _flanneryCompensation);            jObject.TrySetSimpleMember(_json_property_minimumSize, ref _minimumSize);            jObject.TrySetSimpleMember(_json_property_minimumValue, ref _minimumValue);            jObject.TrySetSimpleMember(_json_property_maximumSize, ref _maximumSize);            jObject.TrySetSimpleMember(_json_property_maximumValue, ref _maximumValue);            jObject.TrySetSimpleMember(_json_property_proportionalBySum, ref _proportionalBySum);            jObject.TrySetSimpleMember(_json_property_proportionalFieldName, ref _proportionalFieldName);            jObject.TrySetCIMObjectMember(_json_property_proportionalExpressionInfo, ref _proportionalExpressionInfo, settings);        }

        /// <summary>
        /// Create a class instance from a supplied JSON string
        /// </summary>
        /// <param name="json">JSON representation of the class</param>
        /// <param name="settings">Deserialization settings. The MashupReplacements should be used if there are Mashup "holes" in the json string</param>
        /// <returns> new class instance </returns>
        public static new CIMProportionalPieSizeOptions FromJson(string json, JsonDeserializationSettings settings = null)
        {
          // Declared static new so callers get this class as the return type instead of the base
          // type.
          return JsonUtils.FromJson<CIMProportionalPieSizeOptions>(json, settings);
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
        public new CIMProportionalPieSizeOptions Clone()
        {
            // Because this hides the base Clone with new, a call through a variable typed as the
            // base class runs the base method, not this one.
            return ProJsonUtils.Clone(this);
        }
    #endregion
    #region Binary
        // Deserialize from binary
        internal override void Deserialize(BinaryReader reader)
        {
            // The order of reads must mirror Serialize exactly: a bool, then four doubles in the
            // order minimum size, minimum value, maximum size, maximum value, then a bool, a
            // character-counted string and an object. Swapping the two middle doubles in one
            // method but not the other would silently exchange minimum value and maximum size with
            // no error.
            base.Deserialize(reader);

            // The as cast yields null, instead of throwing, when the object read is not a
            // CIMExpressionInfo.
            _flanneryCompensation = BinaryUtil.ReadVariantBool(reader, true);            _minimumSize = reader.ReadDouble();            _minimumValue = reader.ReadDouble();            _maximumSize = reader.ReadDouble();            _maximumValue = reader.ReadDouble();            _proportionalBySum = BinaryUtil.ReadVariantBool(reader, true);            _proportionalFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);            _proportionalExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
        }
        /// <summary>
        /// This guid is static, so every instance shares it. It is written ahead of the fields only
        /// when writeCLSID is true.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(826251201, 62710, 17749, 152, 22, 237, 147, 47, 36, 88, 183);

        /// <summary>
        /// Serialize to binary (Project file)
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="writeCLSID">if true then write the class guid</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the guid. The base is then told not to write its own,
            // so the stream holds one guid followed by the base fields and then these.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, writeCLSID: false);

            // Each BinaryWriter.Write(double) call puts out 8 bytes. The two booleans use the
            // variant form that the read side decodes with ReadVariantBool, so both sides must
            // keep that pairing.
            BinaryUtil.WriteVariantBool(_flanneryCompensation, writer);            writer.Write(_minimumSize);            writer.Write(_minimumValue);            writer.Write(_maximumSize);            writer.Write(_maximumValue);            BinaryUtil.WriteVariantBool(_proportionalBySum, writer);            BinaryUtil.WriteString(_proportionalFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);            BinaryUtil.WriteCIMObject(_proportionalExpressionInfo, writer);        }
    #endregion
    #endregion
  }
}
