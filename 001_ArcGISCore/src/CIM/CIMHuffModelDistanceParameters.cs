/*
 * Holds ten settings and moves them between memory and XML, JSON and binary forms: a numeric
 * exponent, a data source string, a linear unit, a time-unit flag and unit choice, a
 * network-distance flag, a travel mode id, a direction flag, a time instant and a time-zone
 * string. Each format has a read override and a write override, and each one delegates to the base
 * class before handling these members. XML and JSON match members by name. Binary relies only on
 * the fixed field order that Serialize and Deserialize share. Property setters store the value and
 * raise a change notification, while the read paths assign fields directly and raise none.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Core.CIM
{
    public  class CIMHuffModelDistanceParameters : CIMObject
    {
        /// <summary>
        /// Written as the first item of the binary form when Serialize is called with writeCLSID
        /// true, ahead of the base and member data.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(2846083718u, (ushort)15755, (ushort)18525, (byte)186, (byte)146, (byte)239, (byte)189, (byte)148, (byte)227, (byte)76, (byte)233);

        #region Private XML element name fields

        /// <summary>
        /// Each XML element name equals its property's name, and the setters pass these constants
        /// to RaisePropertyChanged, so change listeners receive the property name.
        /// </summary>
        private const string _xml_element_Exponent = "Exponent";
        private const string _xml_element_DataSource = "DataSource";
        private const string _xml_element_DistanceUnits = "DistanceUnits";
        private const string _xml_element_UseTimeUnits = "UseTimeUnits";
        private const string _xml_element_TimeUnits = "TimeUnits";
        private const string _xml_element_UseNetworkDistance = "UseNetworkDistance";
        private const string _xml_element_TravelModeId = "TravelModeId";
        private const string _xml_element_TowardsFacility = "TowardsFacility";
        private const string _xml_element_TimeOfDay = "TimeOfDay";
        private const string _xml_element_TimeZone = "TimeZone";

        #endregion Private XML element name fields

        #region Private JSON property name fields

        /// <summary>
        /// JSON keys are the camel-case forms of the property names and are shared by the
        /// JsonProperty attributes and the hand-written Serialize and Deserialize, so both stay in
        /// step when one constant changes.
        /// </summary>
        private const string _json_property_exponent = "exponent";
        private const string _json_property_dataSource = "dataSource";
        private const string _json_property_distanceUnits = "distanceUnits";
        private const string _json_property_useTimeUnits = "useTimeUnits";
        private const string _json_property_timeUnits = "timeUnits";
        private const string _json_property_useNetworkDistance = "useNetworkDistance";
        private const string _json_property_travelModeId = "travelModeId";
        private const string _json_property_towardsFacility = "towardsFacility";
        private const string _json_property_timeOfDay = "timeOfDay";
        private const string _json_property_timeZone = "timeZone";

        #endregion Private JSON property name fields

        #region Private fields

        private double _exponent;
        private string _dataSource;
        private LinearUnit _distanceUnits;
        private bool _useTimeUnits;
        /// <summary>
        /// Starts at minutes, so a new instance reports minutes, as does one read from XML that has
        /// no TimeUnits element; the DefaultValue attribute on TimeUnits repeats this value.
        /// </summary>
        private esriTimeUnits _timeUnits = esriTimeUnits.esriTimeUnitsMinutes;
        private bool _useNetworkDistance;
        private string _travelModeId;
        /// <summary>
        /// Starts true, unlike the other two flags, and the DefaultValue attribute on
        /// TowardsFacility matches it; XML without a TowardsFacility element leaves it true on a
        /// new instance.
        /// </summary>
        private bool _towardsFacility = true;
        private TimeInstant _timeOfDay;
        private string _timeZone;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Ignore makes attribute-based JSON omit the exponent while it equals the DefaultValue of
        /// 0, so a freshly created instance writes no exponent key that way.
        /// </summary>
        [JsonProperty(PropertyName = _json_property_exponent, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(0)]
        public double Exponent
        {
            get
            {
                return _exponent;
            }
            set
            {
                // Setters store first and notify second, so a listener that reads the property
                // during the notification sees the new value.
                _exponent = value;
                RaisePropertyChanged(_xml_element_Exponent);
            }
        }

        [JsonProperty(PropertyName = _json_property_dataSource, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
                RaisePropertyChanged(_xml_element_DataSource);
            }
        }

        [JsonProperty(PropertyName = _json_property_distanceUnits, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public LinearUnit DistanceUnits
        {
            get
            {
                return _distanceUnits;
            }
            set
            {
                _distanceUnits = value;
                RaisePropertyChanged(_xml_element_DistanceUnits);
            }
        }

        [JsonProperty(PropertyName = _json_property_useTimeUnits, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool UseTimeUnits
        {
            get
            {
                return _useTimeUnits;
            }
            set
            {
                _useTimeUnits = value;
                RaisePropertyChanged(_xml_element_UseTimeUnits);
            }
        }

        /// <summary>
        /// Include makes attribute-based JSON write timeUnits even at its default of minutes; the
        /// hand-written Serialize below also writes it unconditionally.
        /// </summary>
        [JsonProperty(PropertyName = _json_property_timeUnits, DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue(esriTimeUnits.esriTimeUnitsMinutes)]
        public esriTimeUnits TimeUnits
        {
            get
            {
                return _timeUnits;
            }
            set
            {
                _timeUnits = value;
                RaisePropertyChanged(_xml_element_TimeUnits);
            }
        }

        [JsonProperty(PropertyName = _json_property_useNetworkDistance, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool UseNetworkDistance
        {
            get
            {
                return _useNetworkDistance;
            }
            set
            {
                _useNetworkDistance = value;
                RaisePropertyChanged(_xml_element_UseNetworkDistance);
            }
        }

        [JsonProperty(PropertyName = _json_property_travelModeId, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string TravelModeId
        {
            get
            {
                return _travelModeId;
            }
            set
            {
                _travelModeId = value;
                RaisePropertyChanged(_xml_element_TravelModeId);
            }
        }

        /// <summary>
        /// Include keeps towardsFacility in attribute-based output even when it is true, its
        /// default.
        /// </summary>
        [JsonProperty(PropertyName = _json_property_towardsFacility, DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue(true)]
        public bool TowardsFacility
        {
            get
            {
                return _towardsFacility;
            }
            set
            {
                _towardsFacility = value;
                RaisePropertyChanged(_xml_element_TowardsFacility);
            }
        }

        [JsonProperty(PropertyName = _json_property_timeOfDay, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TimeInstant TimeOfDay
        {
            get
            {
                return _timeOfDay;
            }
            set
            {
                _timeOfDay = value;
                RaisePropertyChanged(_xml_element_TimeOfDay);
            }
        }

        [JsonProperty(PropertyName = _json_property_timeZone, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string TimeZone
        {
            get
            {
                return _timeZone;
            }
            set
            {
                _timeZone = value;
                RaisePropertyChanged(_xml_element_TimeZone);
            }
        }

        #endregion Public properties

        #region XML Members

        /// <summary>
        /// Reads the properties of the <see cref="CIMHuffModelDistanceParameters"/> instance from XML.
        /// </summary>
        /// <param name="reader">The reader positioned at the XML element to read.</param>
        /// <returns>True if the element was read, false if the reader doesn't support the specified start element.</returns>
        /// <exception cref="XmlException">Invalid XML encountered while reading.</exception>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // read the CIMObject members; stop if recognized
            if (base.ReadXmlElement(reader))
                return true;

            // read the CIMHuffModelDistanceParameters members
            if (reader.Name == _xml_element_Exponent)
            {
                // Elements are matched by name, so their order inside the XML does not matter;
                // each branch consumes one element and returns true to report it was handled, and
                // base members take precedence because the base is asked first.
                _exponent = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_DataSource)
            {
                _dataSource = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DistanceUnits)
            {
                // The unit is read with the geometry reader rather than the basic one, matching
                // WriteGeometryElement in WriteXmlElements.
                _distanceUnits = reader.ReadGeometryElement<LinearUnit>();
                return true;
            }
            if (reader.Name == _xml_element_UseTimeUnits)
            {
                _useTimeUnits = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_TimeUnits)
            {
                _timeUnits = reader.ReadBasicElement<esriTimeUnits>();
                return true;
            }
            if (reader.Name == _xml_element_UseNetworkDistance)
            {
                _useNetworkDistance = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_TravelModeId)
            {
                _travelModeId = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TowardsFacility)
            {
                _towardsFacility = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_TimeOfDay)
            {
                // The time of day is a nested object read with the external-element reader, while
                // WriteXmlElements writes it back through the general WriteElement.
                _timeOfDay = reader.ReadExternalElement<TimeInstant>();
                return true;
            }
            if (reader.Name == _xml_element_TimeZone)
            {
                _timeZone = reader.ReadBasicElement<string>();
                return true;
            }

            // report not recognized
            return false;
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMHuffModelDistanceParameters"/> instance to XML.
        /// </summary>
        /// <param name="writer">The writer positioned at the start of XML element to be written.</param>
        /// <exception cref="XmlException">Exception writing XML.</exception>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // write the CIMObject members
            base.WriteXmlElements(writer);

            // write the CIMHuffModelDistanceParameters elements; always called regardless of current property values

            // attributes
            WriteElement(writer, _xml_element_Exponent, _exponent);
            WriteElement(writer, _xml_element_DataSource, _dataSource);
            // DistanceUnits is the one member written with the geometry writer, the counterpart of
            // ReadGeometryElement on the read side.
            writer.WriteGeometryElement(_xml_element_DistanceUnits, _distanceUnits);
            WriteElement(writer, _xml_element_UseTimeUnits, _useTimeUnits);
            WriteElement(writer, _xml_element_TimeUnits, _timeUnits);
            WriteElement(writer, _xml_element_UseNetworkDistance, _useNetworkDistance);
            WriteElement(writer, _xml_element_TravelModeId, _travelModeId);
            WriteElement(writer, _xml_element_TowardsFacility, _towardsFacility);
            WriteElement(writer, _xml_element_TimeOfDay, _timeOfDay);
            WriteElement(writer, _xml_element_TimeZone, _timeZone);
        }

        #endregion XML Methods

        #region JSON Members

        /// <summary>
        /// Serializes the properties of the <see cref="CIMHuffModelDistanceParameters"/> instance to JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> instance to write to.</param>
        /// <param name="settings">The <see cref="JsonSerializationSettings"/> instance.</param>
        /// <exception cref="JsonSerializationException" />
        internal override void Serialize(
          JObject jObject,
          JsonSerializationSettings settings)
        {
            // serialize the CIMObject members
            base.Serialize(jObject, settings);

            // write the CIMHuffModelDistanceParameters members
            jObject.AddValueProperty(_json_property_exponent, _exponent, 0.0, settings);
            // String members pass a bool as the third argument, whereas the numeric and flag
            // members pass their default value followed by the settings.
            jObject.AddValueProperty(_json_property_dataSource, _dataSource, true);
            jObject.AddExternalObjectProperty(_json_property_distanceUnits, _distanceUnits, settings);
            jObject.AddValueProperty(_json_property_useTimeUnits, _useTimeUnits, false, settings);
            // timeUnits bypasses AddValueProperty and is always set to the enum member name, for
            // example esriTimeUnitsMinutes, so it is present even at its default; Deserialize
            // reads it back with TrySetEnumMember.
            jObject[_json_property_timeUnits] = this._timeUnits.ToString();
            jObject.AddValueProperty(_json_property_useNetworkDistance, _useNetworkDistance, false, settings);
            jObject.AddValueProperty(_json_property_travelModeId, _travelModeId, true);
            // Passes true as the default, matching the field initializer, unlike the other flags
            // which pass false.
            jObject.AddValueProperty(_json_property_towardsFacility, _towardsFacility, true, settings);
            jObject.AddCIMObjectProperty(_json_property_timeOfDay, _timeOfDay, settings);
            jObject.AddValueProperty(_json_property_timeZone, _timeZone, true);
        }

        /// <summary>
        /// Deserializes the properties of the <see cref="CIMHuffModelDistanceParameters" /> instance from JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> instance to read from.</param>
        /// <param name="settings">The <see cref="JsonDeserializationSettings" /> instance.</param>
        /// <exception cref="JsonSerializationException" />
        internal override void Deserialize(
          JObject jObject,
          JsonDeserializationSettings settings)
        {
            // deserialize the CIMObject members
            base.Deserialize(jObject, settings);

            // read the CIMHuffModelDistanceParameters members
            jObject.TrySetSimpleMember(_json_property_exponent, ref _exponent);
            // Each TrySet call receives the field by ref so it can assign in place, and it uses
            // the same key constants that Serialize writes.
            jObject.TrySetSimpleMember(_json_property_dataSource, ref _dataSource);
            jObject.TrySetExternalObjectMember(_json_property_distanceUnits, ref _distanceUnits);
            jObject.TrySetSimpleMember(_json_property_useTimeUnits, ref _useTimeUnits);
            // Read through the enum helper because Serialize stores the member name as a string,
            // not a number.
            jObject.TrySetEnumMember(_json_property_timeUnits, ref _timeUnits);
            jObject.TrySetSimpleMember(_json_property_useNetworkDistance, ref _useNetworkDistance);
            jObject.TrySetSimpleMember(_json_property_travelModeId, ref _travelModeId);
            jObject.TrySetSimpleMember(_json_property_towardsFacility, ref _towardsFacility);
            // The time of day is a nested CIM object, so the settings are passed on, as in its
            // AddCIMObjectProperty counterpart.
            jObject.TrySetCIMObjectMember(_json_property_timeOfDay, ref _timeOfDay, settings);
            jObject.TrySetSimpleMember(_json_property_timeZone, ref _timeZone);
        }

        /// <summary>
        /// Deserialize a class instance from JSON
        /// </summary>
        /// <param name="json">The JSON</param>
        /// <returns>CIMHuffModelDistanceParameters</returns>
        public static CIMHuffModelDistanceParameters FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Delegates parsing to JsonUtils; a null settings argument is passed through
            // unchanged.
            return JsonUtils.FromJson<CIMHuffModelDistanceParameters>(json, settings);
        }

        /// <summary>
        /// Serialize class instance to a JSON string.
        /// </summary>
        /// <returns>JSON defining current instance.</returns>
        /// <exception cref="JsonSerializationException" />
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Deep copy methods to create copy of object.
        /// </summary>
        /// <returns>Copy of object.</returns>
        public CIMHuffModelDistanceParameters Clone()
        {
            return ProJsonUtils.Clone<CIMHuffModelDistanceParameters>(this);
        }

        #endregion JSON Methods

        #region Binary Members

        /// <summary>
        /// Reads the properties of the <see cref="CIMHuffModelDistanceParameters"/> instance from binary.
        /// </summary>
        /// <param name="reader">The reader positioned at the binary element to read.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // read the CIMObject members
            base.Deserialize(reader);

            // read the CIMHuffModelDistanceParameters members
            _exponent = reader.ReadDouble();
            // Binary has no names or markers, so these reads must follow Serialize exactly in
            // order and encoding: double, string, unit, flag, int, flag, string, flag, object,
            // string. Inserting or reordering one field shifts every later read.
            _dataSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // ReadUnit assigns the unit into the field through ref instead of returning it.
            BinaryUtil.ReadUnit<LinearUnit>(ref _distanceUnits, reader);
            // Flags use the variant-bool encoding rather than BinaryReader.ReadBoolean, to match
            // WriteVariantBool.
            _useTimeUnits = BinaryUtil.ReadVariantBool(reader);
            // The enum travels as a 32-bit integer; the cast accepts any integer, including one
            // with no named esriTimeUnits member.
            _timeUnits = (esriTimeUnits)reader.ReadInt32();
            _useNetworkDistance = BinaryUtil.ReadVariantBool(reader);
            _travelModeId = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _towardsFacility = BinaryUtil.ReadVariantBool(reader);
            // The as cast yields null instead of throwing when the stored object is not a
            // TimeInstant, so the field can end up null.
            _timeOfDay = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
            _timeZone = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMHuffModelDistanceParameters"/> instance to binary.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // write the CLSID
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // write the CIMObject members
            base.Serialize(writer, false);

            // write the CIMHuffModelDistanceParameters members
            writer.Write(_exponent);
            // Members follow the identifier and base data in the same order Deserialize reads
            // them; strings carry a character-count length.
            BinaryUtil.WriteString(_dataSource, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteUnit(_distanceUnits, writer);
            BinaryUtil.WriteVariantBool(_useTimeUnits,writer);
            // Convert.ToInt32 turns the enum into its underlying integer, which Deserialize casts
            // back to esriTimeUnits.
            writer.Write(Convert.ToInt32(_timeUnits));
            BinaryUtil.WriteVariantBool(_useNetworkDistance, writer);
            BinaryUtil.WriteString(_travelModeId, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_towardsFacility, writer);
            // The nested time instant is written whole by WriteCIMObject, paired with
            // ReadCIMObject on the read side.
            BinaryUtil.WriteCIMObject(_timeOfDay, writer);
            BinaryUtil.WriteString(_timeZone, writer, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion Binary Methods
    }
}
