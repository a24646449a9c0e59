/*
 * Holds a set of raster color-correction options (a pre-stretch type, color balance and color
 * matching methods, a contrast flag, a target color surface type, a target raster connection and a
 * reference choice) and persists them in XML, JSON and binary. Each public property stores its
 * value and then raises a change notice keyed by the XML element name, not the JSON name. XML
 * reading matches elements by name, so their order in the input does not matter, while the binary
 * reader must take fields in exactly the order the binary writer emits them. In every format the
 * base CIMObject part is handled first, then this class's fields.
 */
using ArcGIS.Core.CIM;
using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// The class adds storage and persistence only; nothing here validates the fields or relates
    /// them to one another, so ReferenceOID keeps its value whether UserDefinedReference is true or
    /// false.
    /// </summary>
    public class CIMRasterColorCorrection : CIMObject
    {
        private const string _xml_element_PreStretchType = "PreStretchType";
        private const string _xml_element_ColorBalanceMethod = "ColorBalanceMethod";
        private const string _xml_element_ColorMatchingMethod = "ColorMatchingMethod";
        private const string _xml_element_NeedContrastAdjustment = "NeedContrastAdjustment";
        private const string _xml_element_TargetColorSurfaceType = "TargetColorSurfaceType";
        private const string _xml_element_TargetColorRaster = "TargetColorRaster";
        private const string _xml_element_UserDefinedReference = "UserDefinedReference";
        private const string _xml_element_ReferenceOID = "ReferenceOID";
        private const string _json_property_preStretchType = "preStretchType";
        private const string _json_property_colorBalanceMethod = "colorBalanceMethod";
        private const string _json_property_colorMatchingMethod = "colorMatchingMethod";
        private const string _json_property_needContrastAdjustment = "needContrastAdjustment";
        private const string _json_property_targetColorSurfaceType = "targetColorSurfaceType";
        private const string _json_property_targetColorRaster = "targetColorRaster";
        private const string _json_property_userDefinedReference = "userDefinedReference";
        private const string _json_property_referenceOID = "referenceOID";
        /// <summary>
        /// _preStretchType and _targetColorSurfaceType start at the enum default, the value 0,
        /// while the two method fields start explicitly at None.
        /// </summary>
        private ColorCorrectionStretchType _preStretchType = default;
        private ColorBalanceMethod _colorBalanceMethod = ColorBalanceMethod.None;
        private ColorMatchingMethod _colorMatchingMethod = ColorMatchingMethod.None;
        private bool _needContrastAdjustment = false;
        private TargetColorSurfaceType _targetColorSurfaceType = default;
        private CIMDataConnection _targetColorRaster = default;
        private bool _userDefinedReference = false;
        /// <summary>
        /// The same -1 is passed as the default argument when this field is written to JSON, so it
        /// matches what a new object holds; if one changes, the other should follow.
        /// </summary>
        private int _referenceOID = -1;

        public CIMRasterColorCorrection() { }

        /// <summary>
        /// Serialize writes this identifier ahead of the payload when writeCLSID is true, but
        /// Deserialize never reads it, so whatever reads a stream must consume the identifier
        /// before calling Deserialize.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(796366602u, 52427, 18770, 179, 154, 163, 58, 201, 213, 228, 202);

        public ColorCorrectionStretchType PreStretchType
        {
            get => _preStretchType;
            // The setter stores the value before raising the notice, so a handler that reads the
            // property sees the new value; no setter compares with the old value, so assigning the
            // same value still raises a notice.
            set
            {
                _preStretchType = value;
                RaisePropertyChanged(_xml_element_PreStretchType);
            }
        }

        public ColorBalanceMethod ColorBalanceMethod
        {
            get => _colorBalanceMethod;
            set
            {
                _colorBalanceMethod = value;
                RaisePropertyChanged(_xml_element_ColorBalanceMethod);
            }
        }

        public ColorMatchingMethod ColorMatchingMethod
        {
            get => _colorMatchingMethod;
            set
            {
                _colorMatchingMethod = value;
                RaisePropertyChanged(_xml_element_ColorMatchingMethod);
            }
        }

        public bool NeedContrastAdjustment
        {
            get => _needContrastAdjustment;
            set
            {
                _needContrastAdjustment = value;
                RaisePropertyChanged(_xml_element_NeedContrastAdjustment);
            }
        }

        public TargetColorSurfaceType TargetColorSurfaceType
        {
            get => _targetColorSurfaceType;
            set
            {
                _targetColorSurfaceType = value;
                RaisePropertyChanged(_xml_element_TargetColorSurfaceType);
            }
        }

        public CIMDataConnection TargetColorRaster
        {
            get => _targetColorRaster;
            set
            {
                // The caller's instance is stored as is and may be null.
                _targetColorRaster = value;
                RaisePropertyChanged(_xml_element_TargetColorRaster);
            }
        }

        public bool UserDefinedReference
        {
            get => _userDefinedReference;
            set
            {
                _userDefinedReference = value;
                RaisePropertyChanged(_xml_element_UserDefinedReference);
            }
        }

        public int ReferenceOID
        {
            get => _referenceOID;
            set
            {
                _referenceOID = value;
                RaisePropertyChanged(_xml_element_ReferenceOID);
            }
        }

        #region XmlElementsOverride


        /// <summary>
        /// Returns true when the current element was consumed, either by the base class or by one
        /// of the name checks below, and false for any other name; a matched element overwrites its
        /// field, so a repeated element leaves the last value read.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance, so a name it handles never reaches the checks
            // here.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_PreStretchType)
            {
                _preStretchType = reader.ReadBasicElement<ColorCorrectionStretchType>();
                return true;
            }
            if (reader.Name == _xml_element_ColorBalanceMethod)
            {
                _colorBalanceMethod = reader.ReadBasicElement<ColorBalanceMethod>();
                return true;
            }
            if (reader.Name == _xml_element_ColorMatchingMethod)
            {
                _colorMatchingMethod = reader.ReadBasicElement<ColorMatchingMethod>();
                return true;
            }
            if (reader.Name == _xml_element_NeedContrastAdjustment)
            {
                _needContrastAdjustment = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_TargetColorSurfaceType)
            {
                _targetColorSurfaceType = reader.ReadBasicElement<TargetColorSurfaceType>();
                return true;
            }
            if (reader.Name == _xml_element_TargetColorRaster)
            {
                // This element holds a nested CIM object, so it is read with ReadCIMElement rather
                // than as a basic value like the others.
                _targetColorRaster = reader.ReadCIMElement<CIMDataConnection>();
                return true;
            }
            if (reader.Name == _xml_element_UserDefinedReference)
            {
                _userDefinedReference = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ReferenceOID)
            {
                _referenceOID = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes every field after the base elements; the order here shapes only the output, since
        /// ReadXmlElement matches by name.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_PreStretchType, _preStretchType);
            writer.WriteElement(_xml_element_ColorBalanceMethod, _colorBalanceMethod);
            writer.WriteElement(_xml_element_ColorMatchingMethod, _colorMatchingMethod);
            writer.WriteElement(_xml_element_NeedContrastAdjustment, _needContrastAdjustment);
            writer.WriteElement(_xml_element_TargetColorSurfaceType, _targetColorSurfaceType);
            writer.WriteElement(_xml_element_TargetColorRaster, _targetColorRaster);
            writer.WriteElement(_xml_element_UserDefinedReference, _userDefinedReference);
            writer.WriteElement(_xml_element_ReferenceOID, _referenceOID);
        }

        #endregion

        /// <summary>
        /// Builds the JSON form after the base properties: enum fields become strings, the two
        /// booleans and the OID go through AddValueProperty with a default equal to their field
        /// initializer, and the nested connection is added as a CIM object property.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // ToString on an enum gives its member name, or the number as text when the value has
            // no named member.
            jObject[_json_property_preStretchType] = _preStretchType.ToString();
            jObject[_json_property_colorBalanceMethod] = _colorBalanceMethod.ToString();
            jObject[_json_property_colorMatchingMethod] = _colorMatchingMethod.ToString();
            jObject.AddValueProperty(_json_property_needContrastAdjustment, _needContrastAdjustment, false, settings);
            jObject[_json_property_targetColorSurfaceType] = _targetColorSurfaceType.ToString();
            jObject.AddCIMObjectProperty(_json_property_targetColorRaster, _targetColorRaster, settings);
            jObject.AddValueProperty(_json_property_userDefinedReference, _userDefinedReference, false, settings);
            jObject.AddValueProperty(_json_property_referenceOID, _referenceOID, -1, settings);
        }

        /// <summary>
        /// Reads each property back by its JSON name once the base class has read its part: enum
        /// parsing for the four enum fields, a CIM object reader for the connection, and simple
        /// readers for the bools and the int, each writing into its field through a ref.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetEnumMember<ColorCorrectionStretchType>(_json_property_preStretchType, ref _preStretchType);
            jObject.TrySetEnumMember<ColorBalanceMethod>(_json_property_colorBalanceMethod, ref _colorBalanceMethod);
            jObject.TrySetEnumMember<ColorMatchingMethod>(_json_property_colorMatchingMethod, ref _colorMatchingMethod);
            jObject.TrySetSimpleMember<bool>(_json_property_needContrastAdjustment, ref _needContrastAdjustment);
            jObject.TrySetEnumMember<TargetColorSurfaceType>(_json_property_targetColorSurfaceType, ref _targetColorSurfaceType);
            jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_targetColorRaster, ref _targetColorRaster, settings);
            jObject.TrySetSimpleMember<bool>(_json_property_userDefinedReference, ref _userDefinedReference);
            jObject.TrySetSimpleMember<int>(_json_property_referenceOID, ref _referenceOID);
        }

        public static CIMRasterColorCorrection FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMRasterColorCorrection>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMRasterColorCorrection Clone()
        {
            return ProJsonUtils.Clone(this);
        }


        #region BinaryPersistenceOverride
        /// <summary>
        /// Reads fields in the same order Serialize writes them (three Int32 enums, a bool, an
        /// Int32 enum, a CIM object, a bool, an Int32), so a change to either method must be
        /// mirrored in the other.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Enums are cast straight from Int32 with no range check, so an unknown number becomes
            // an enum value with no named member.
            _preStretchType = (ColorCorrectionStretchType)reader.ReadInt32();
            _colorBalanceMethod = (ColorBalanceMethod)reader.ReadInt32();
            _colorMatchingMethod = (ColorMatchingMethod)reader.ReadInt32();
            _needContrastAdjustment = BinaryUtil.ReadVariantBool(reader, true);
            _targetColorSurfaceType = (TargetColorSurfaceType)reader.ReadInt32();
            // The as cast yields null instead of throwing when the stored object is not a
            // CIMDataConnection.
            _targetColorRaster = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
            _userDefinedReference = BinaryUtil.ReadVariantBool(reader, true);
            _referenceOID = reader.ReadInt32();
        }

        /// <summary>
        /// Writes this class's CLSID when writeCLSID is true, then the base part with writeCLSID
        /// set to false, then the fields in the order Deserialize expects.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // Convert.ToInt32 on an enum gives its underlying number, matching the Int32 cast used
            // when reading.
            writer.Write(Convert.ToInt32(_preStretchType));
            writer.Write(Convert.ToInt32(_colorBalanceMethod));
            writer.Write(Convert.ToInt32(_colorMatchingMethod));
            BinaryUtil.WriteVariantBool(_needContrastAdjustment, writer);
            writer.Write(Convert.ToInt32(_targetColorSurfaceType));
            BinaryUtil.WriteCIMObject(_targetColorRaster, writer);
            BinaryUtil.WriteVariantBool(_userDefinedReference, writer);
            writer.Write(_referenceOID);
        }

        #endregion
    }
}
