/*
 * Holds the settings that control how a Maplex label is rotated: an on/off flag, a rotation type,
 * a field name, two alignment flags, an alignment type, an extra integer angle and an optional
 * nested expression object. It moves these settings through three formats. Each public setter
 * stores the value and raises a change notice named after the XML element, which matches the
 * property name. XML, JSON and binary each have a read and a write method that cover the same
 * eight fields, and every one calls its base first so the inherited CIMObject data comes before
 * this class's fields. The binary pair must visit fields in identical order because the stream
 * carries no field names.
 */
using System;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <remarks>Application layer code should not inherit from this class.</remarks>  
    public class CIMMaplexRotationProperties : CIMObject
    {

        #region xml serialization

        /// <summary>
        /// XML element names; the setters also pass these as the property-changed names, so
        /// renaming one changes both the serialized XML and the name that change listeners receive.
        /// </summary>
        private const string _xml_element_Enable = "Enable";
        private const string _xml_element_RotationType = "RotationType";
        private const string _xml_element_RotationField = "RotationField";
        private const string _xml_element_PerpendicularToAngle = "PerpendicularToAngle";
        private const string _xml_element_AlignLabelToAngle = "AlignLabelToAngle";
        private const string _xml_element_AlignmentType = "AlignmentType";
        private const string _xml_element_AdditionalAngle = "AdditionalAngle";
        private const string _xml_element_RotationExpressionInfo = "RotationExpressionInfo";

        /// <summary>
        /// Every read method assigns these backing fields directly, bypassing the setters, so
        /// loading from XML, JSON or binary raises no property-changed notices.
        /// </summary>
        private bool _enable;
        /// <summary>
        /// Starts as Arithmetic rather than the enum's zero value; _alignmentType below has no
        /// initializer and so starts at whichever member equals zero.
        /// </summary>
        private MaplexLabelRotationType _rotationType = MaplexLabelRotationType.Arithmetic;
        private string _rotationField;
        private bool _perpendicularToAngle;
        private bool _alignLabelToAngle;
        private MaplexRotationAlignmentType _alignmentType;
        /// <summary>
        /// Stored as an int, so only whole values survive any of the three formats.
        /// </summary>
        private int _additionalAngle;
        /// <summary>
        /// Null until set or read; it is the only field holding a nested CIM object rather than a
        /// plain value.
        /// </summary>
        private CIMExpressionInfo _rotationExpressionInfo;

        /// <summary>
        /// Gets or sets the Enable
        /// </summary>
        /// <value>The Enable</value>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                RaisePropertyChanged(_xml_element_Enable);
            }
        }
        /// <summary>
        /// Gets or sets the RotationType
        /// </summary>
        /// <value>The RotationType</value>
        public MaplexLabelRotationType RotationType
        {
            get { return _rotationType; }
            set
            {
                _rotationType = value;
                RaisePropertyChanged(_xml_element_RotationType);
            }
        }
        /// <summary>
        /// Gets or sets the RotationField
        /// </summary>
        /// <value>The RotationField</value>
        public string RotationField
        {
            get { return _rotationField; }
            set
            {
                _rotationField = value;
                RaisePropertyChanged(_xml_element_RotationField);
            }
        }
        /// <summary>
        /// Gets or sets the PerpendicularToAngle
        /// </summary>
        /// <value>The PerpendicularToAngle</value>
        public bool PerpendicularToAngle
        {
            get { return _perpendicularToAngle; }
            set
            {
                _perpendicularToAngle = value;
                RaisePropertyChanged(_xml_element_PerpendicularToAngle);
            }
        }
        /// <summary>
        /// Gets or sets the AlignLabelToAngle
        /// </summary>
        /// <value>The AlignLabelToAngle</value>
        public bool AlignLabelToAngle
        {
            get { return _alignLabelToAngle; }
            set
            {
                _alignLabelToAngle = value;
                RaisePropertyChanged(_xml_element_AlignLabelToAngle);
            }
        }
        /// <summary>
        /// Gets or sets the AlignmentType
        /// </summary>
        /// <value>The AlignmentType</value>
        public MaplexRotationAlignmentType AlignmentType
        {
            get { return _alignmentType; }
            set
            {
                _alignmentType = value;
                RaisePropertyChanged(_xml_element_AlignmentType);
            }
        }
        /// <summary>
        /// Gets or sets the AdditionalAngle
        /// </summary>
        /// <value>The AdditionalAngle</value>
        public int AdditionalAngle
        {
            get { return _additionalAngle; }
            set
            {
                _additionalAngle = value;
                RaisePropertyChanged(_xml_element_AdditionalAngle);
            }
        }
        /// <summary>
        /// Gets or sets the RotationExpressionInfo
        /// </summary>
        /// <value>The RotationExpressionInfo</value>
        public CIMExpressionInfo RotationExpressionInfo
        {
            get { return _rotationExpressionInfo; }
            set
            {
                _rotationExpressionInfo = value;
                RaisePropertyChanged(_xml_element_RotationExpressionInfo);
            }
        }

        /// <summary>
        /// Called once per child element: returns true when the element was consumed, either by the
        /// base class or by one of the name checks here, and false for an unknown name so the
        /// caller can deal with it. Names are compared with ordinal string equality, so case must
        /// match exactly.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets first claim on every element, so a name it recognizes never
            // reaches the checks below.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Enable)
            {
                _enable = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_RotationType)
            {
                _rotationType = reader.ReadBasicElement<MaplexLabelRotationType>();
                return true;
            }
            if (reader.Name == _xml_element_RotationField)
            {
                _rotationField = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_PerpendicularToAngle)
            {
                _perpendicularToAngle = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_AlignLabelToAngle)
            {
                _alignLabelToAngle = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_AlignmentType)
            {
                _alignmentType = reader.ReadBasicElement<MaplexRotationAlignmentType>();
                return true;
            }
            if (reader.Name == _xml_element_AdditionalAngle)
            {
                _additionalAngle = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_RotationExpressionInfo)
            {
                // The nested object is parsed as a full CIM element rather than as a basic value.
                _rotationExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the base elements first and then this class's eight fields in declaration order,
        /// using the same names ReadXmlElement looks for; because ReadXmlElement matches by name,
        /// it does not depend on this order.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Enable, _enable, false);
            writer.WriteElement(_xml_element_RotationType, _rotationType, false);
            writer.WriteElement(_xml_element_RotationField, _rotationField, false);
            writer.WriteElement(_xml_element_PerpendicularToAngle, _perpendicularToAngle, false);
            writer.WriteElement(_xml_element_AlignLabelToAngle, _alignLabelToAngle, false);
            writer.WriteElement(_xml_element_AlignmentType, _alignmentType, false);
            writer.WriteElement(_xml_element_AdditionalAngle, _additionalAngle, false);
            writer.WriteElement(_xml_element_RotationExpressionInfo, _rotationExpressionInfo, false);
        }

        #endregion

        #region json serialization

        private const string _json_property_enable = "enable";
        private const string _json_property_rotationType = "rotationType";
        private const string _json_property_rotationField = "rotationField";
        private const string _json_property_perpendicularToAngle = "perpendicularToAngle";
        private const string _json_property_alignLabelToAngle = "alignLabelToAngle";
        private const string _json_property_alignmentType = "alignmentType";
        private const string _json_property_additionalAngle = "additionalAngle";
        private const string _json_property_rotationExpressionInfo = "rotationExpressionInfo";

        /// <summary>
        /// The two enums are written through the indexer as their names, so they appear in every
        /// output whatever their value, while the other members go through helper calls that are
        /// each given a default argument.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_enable, _enable, false, settings);
            // Enum ToString yields the member name, or the decimal number if the value matches no
            // defined member.
            jObject[_json_property_rotationType] = _rotationType.ToString();
            jObject.AddValueProperty(_json_property_rotationField, _rotationField, true);
            jObject.AddValueProperty(_json_property_perpendicularToAngle, _perpendicularToAngle, false, settings);
            jObject.AddValueProperty(_json_property_alignLabelToAngle, _alignLabelToAngle, false, settings);
            jObject[_json_property_alignmentType] = _alignmentType.ToString();
            // The 0 passed here matches the field's implicit starting value; keep this argument in
            // step if _additionalAngle is ever given an initializer.
            jObject.AddValueProperty(_json_property_additionalAngle, _additionalAngle, 0, settings);
            jObject.AddCIMObjectProperty(_json_property_rotationExpressionInfo, _rotationExpressionInfo, settings);
        }
        /// <summary>
        /// Each helper looks up one property by its camelCase name and writes into the field by
        /// reference; the enums use a separate helper because they are stored as names, and only
        /// the nested expression object also receives the settings.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_enable, ref _enable);
            JsonUtils.TrySetEnumMember(jObject, _json_property_rotationType, ref _rotationType);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_rotationField, ref _rotationField);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_perpendicularToAngle, ref _perpendicularToAngle);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_alignLabelToAngle, ref _alignLabelToAngle);
            JsonUtils.TrySetEnumMember(jObject, _json_property_alignmentType, ref _alignmentType);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_additionalAngle, ref _additionalAngle);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_rotationExpressionInfo, ref _rotationExpressionInfo, settings);
        }

        /// <summary>
        /// Create an instance of this Type from a JSON string
        /// </summary>
        public static CIMMaplexRotationProperties FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMMaplexRotationProperties>(json, settings);
        }
        /// <summary>
        /// Convert this instance to a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to customize the JSON serialization behavior.</param>
        /// <returns>System.String.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Creates a new instance of this Type and copies the values from this instance to the new one.
        /// </summary>
        /// <returns>A new instance of CIMMaplexRotationProperties.</returns>
        public CIMMaplexRotationProperties Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region binary serialization


        /// <summary>
        /// Type identifier written ahead of the body when Serialize is called with writeCLSID true;
        /// Deserialize never reads it, so the code reading the stream must consume it before
        /// calling Deserialize.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0x47C120B4, 0x0FA7, 0x4494, 0x90, 0xD6, 0x81, 0x40, 0x40, 0x30, 0x68, 0xAB);  // {47C120B4-0FA7-4494-90D6-8140403068AB}

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them; there are no names or lengths
        /// per field, so inserting, removing or reordering one line here or in Serialize misreads
        /// every later field in existing data.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _enable = BinaryUtil.ReadVariantBool(reader, true);
            // Enums travel as their Int32 value and are cast back, so the stored number, not the
            // member name, is what must stay stable.
            _rotationType = (MaplexLabelRotationType)reader.ReadInt32();
            // The string is read with a character-count size, matching the write call; both sides
            // must use the same StringSizeType.
            _rotationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _perpendicularToAngle = BinaryUtil.ReadVariantBool(reader, true);
            _alignLabelToAngle = BinaryUtil.ReadVariantBool(reader, true);
            _alignmentType = (MaplexRotationAlignmentType)reader.ReadInt32();
            _additionalAngle = reader.ReadInt32();
            // The as cast yields null instead of throwing when the stored object is not a
            // CIMExpressionInfo.
            _rotationExpressionInfo = (BinaryUtil.ReadCIMObject(reader)) as CIMExpressionInfo;
        }

        /// <summary>
        /// When writeCLSID is true the GUID comes first, then the base data, then the eight fields.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // Passing false stops the base class from writing its own identifier, so the stream
            // carries only this type's GUID for the object.
            base.Serialize(writer, false);
            BinaryUtil.WriteVariantBool(_enable, writer);
            writer.Write(Convert.ToInt32(_rotationType));
            BinaryUtil.WriteString(_rotationField, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_perpendicularToAngle, writer);
            BinaryUtil.WriteVariantBool(_alignLabelToAngle, writer);
            writer.Write(Convert.ToInt32(_alignmentType));
            writer.Write(_additionalAngle);
            BinaryUtil.WriteCIMObject(_rotationExpressionInfo, writer);
        }
        #endregion
    }
}
