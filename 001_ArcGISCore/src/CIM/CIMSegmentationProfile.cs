/*
 * Holds a named profile and moves it between memory and XML, JSON and binary forms. The profile
 * has three descriptive strings, a volumetric flag, an author string, creation and revision time
 * instants, an integer count array and a double value array. Each format has a read override and a
 * write override, and each one delegates to the base class before handling these nine members. XML
 * and JSON match members by name, while binary depends on the fixed order that Serialize and
 * Deserialize share. Setters store the value and notify, and the read paths assign fields without
 * notification. Nothing here ties the two arrays' lengths to each other or to HasVolumetricData.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    public class CIMSegmentationProfile : CIMObject
    {

        /// <summary>
        /// Written before the base and member data in the binary form when Serialize is called with
        /// writeCLSID true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(1096780887u, (ushort)6432, (ushort)18477, (byte)130, (byte)130, (byte)189, (byte)145, (byte)102, (byte)185, (byte)242, (byte)59);

        #region Private XML element name fields

        /// <summary>
        /// Element names equal the property names and double as the names passed to
        /// RaisePropertyChanged.
        /// </summary>
        private const string _xml_element_Name = "Name";
        private const string _xml_element_SegmentationSystem = "SegmentationSystem";
        private const string _xml_element_SegmentationBase = "SegmentationBase";
        private const string _xml_element_HasVolumetricData = "HasVolumetricData";
        private const string _xml_element_Author = "Author";
        private const string _xml_element_CreationDate = "CreationDate";
        private const string _xml_element_LastRevisionDate = "LastRevisionDate";
        private const string _xml_element_Counts = "Counts";
        private const string _xml_element_VolumetricValues = "VolumetricValues";

        #endregion Private XML element name fields

        #region Private JSON property name fields

        /// <summary>
        /// Camel-case keys shared by the JsonProperty attributes and the hand-written Serialize and
        /// Deserialize.
        /// </summary>
        private const string _json_property_name = "name";
        private const string _json_property_segmentationSystem = "segmentationSystem";
        private const string _json_property_segmentationBase = "segmentationBase";
        private const string _json_property_hasVolumetricData = "hasVolumetricData";
        private const string _json_property_author = "author";
        private const string _json_property_creationDate = "creationDate";
        private const string _json_property_lastRevisionDate = "lastRevisionDate";
        private const string _json_property_counts = "counts";
        private const string _json_property_volumetricValues = "volumetricValues";

        #endregion Private JSON property name fields

        #region Private fields

        private string _name;
        private string _segmentationSystem;
        private string _segmentationBase;
        /// <summary>
        /// Starts false, and XML without a HasVolumetricData element leaves the field at its
        /// current value.
        /// </summary>
        private bool _hasVolumetricData;
        private string _author;
        private TimeInstant _creationDate;
        private TimeInstant _lastRevisionDate;
        /// <summary>
        /// Both arrays are held by reference: the setters store the caller's array itself, so
        /// changing its elements later alters this profile without raising a change notification.
        /// </summary>
        private int[] _counts;
        private double[] _volumetricValues;

        #endregion Private fields

        #region Public properties

        [JsonProperty(PropertyName = _json_property_name, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
        }

        [JsonProperty(PropertyName = _json_property_segmentationSystem, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string SegmentationSystem
        {
            get
            {
                return _segmentationSystem;
            }
            set
            {
                _segmentationSystem = value;
                RaisePropertyChanged(_xml_element_SegmentationSystem);
            }
        }

        [JsonProperty(PropertyName = _json_property_segmentationBase, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string SegmentationBase
        {
            get
            {
                return _segmentationBase;
            }
            set
            {
                _segmentationBase = value;
                RaisePropertyChanged(_xml_element_SegmentationBase);
            }
        }

        /// <summary>
        /// With no DefaultValue attribute, Ignore compares against the bool default of false and
        /// leaves the key out while the flag is false.
        /// </summary>
        [JsonProperty(PropertyName = _json_property_hasVolumetricData, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool HasVolumetricData
        {
            get
            {
                return _hasVolumetricData;
            }
            set
            {
                _hasVolumetricData = value;
                RaisePropertyChanged(_xml_element_HasVolumetricData);
            }
        }

        [JsonProperty(PropertyName = _json_property_author, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
                _author = value;
                RaisePropertyChanged(_xml_element_Author);
            }
        }

        [JsonProperty(PropertyName = _json_property_creationDate, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TimeInstant CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                _creationDate = value;
                RaisePropertyChanged(_xml_element_CreationDate);
            }
        }

        [JsonProperty(PropertyName = _json_property_lastRevisionDate, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TimeInstant LastRevisionDate
        {
            get
            {
                return _lastRevisionDate;
            }
            set
            {
                _lastRevisionDate = value;
                RaisePropertyChanged(_xml_element_LastRevisionDate);
            }
        }

        /// <summary>
        /// Each element of counts passes through IntConverter during attribute-based JSON handling,
        /// and Ignore leaves the key out while the array is null.
        /// </summary>
        [JsonProperty(PropertyName = _json_property_counts, DefaultValueHandling = DefaultValueHandling.Ignore, ItemConverterType = typeof(IntConverter))]
        public int[] Counts
        {
            get
            {
                return _counts;
            }
            set
            {
                // A null array is accepted and stored as is, and the notification still fires.
                _counts = value;
                RaisePropertyChanged(_xml_element_Counts);
            }
        }

        [JsonProperty(PropertyName = _json_property_volumetricValues, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double[] VolumetricValues
        {
            get
            {
                return _volumetricValues;
            }
            set
            {
                _volumetricValues = value;
                RaisePropertyChanged(_xml_element_VolumetricValues);
            }
        }

        #endregion Public properties

        #region XML Members

        /// <summary>
        /// Reads the properties of the <see cref="CIMSegmentationProfile"/> instance from XML.
        /// </summary>
        /// <param name="reader">The reader positioned at the XML element to read.</param>
        /// <returns>True if the element was read, false if the reader doesn't support the specified start element.</returns>
        /// <exception cref="XmlException">Invalid XML encountered while reading.</exception>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // read the CIMObject members; stop if recognized
            if (base.ReadXmlElement(reader))
                return true;

            // read the CIMSegmentationProfile members
            if (reader.Name == _xml_element_Name)
            {
                // Each branch consumes the matching element and returns true; any element absent
                // from the XML leaves its field untouched, so element order within the XML does
                // not matter.
                _name = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SegmentationSystem)
            {
                _segmentationSystem = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SegmentationBase)
            {
                _segmentationBase = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_HasVolumetricData)
            {
                _hasVolumetricData = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_Author)
            {
                _author = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_CreationDate)
            {
                // Both dates are nested objects read with the external-element reader and written
                // back through the general WriteElement.
                _creationDate = reader.ReadExternalElement<TimeInstant>();
                return true;
            }
            if (reader.Name == _xml_element_LastRevisionDate)
            {
                _lastRevisionDate = reader.ReadExternalElement<TimeInstant>();
                return true;
            }
            if (reader.Name == _xml_element_Counts)
            {
                // Each array is read as a simple array of its element type, independently of the
                // other array and of HasVolumetricData.
                _counts = reader.ReadCIMSimpleArrayElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_VolumetricValues)
            {
                _volumetricValues = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            // report not recognized
            return false;
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMSegmentationProfile"/> instance to XML.
        /// </summary>
        /// <param name="writer">The writer positioned at the start of XML element to be written.</param>
        /// <exception cref="XmlException">Exception writing XML.</exception>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // write the CIMObject members
            base.WriteXmlElements(writer);

            // write the CIMSegmentationProfile elements; always called regardless of current property values

            // attributes
            WriteElement(writer, _xml_element_Name, _name);
            WriteElement(writer, _xml_element_SegmentationSystem, _segmentationSystem);
            WriteElement(writer, _xml_element_SegmentationBase, _segmentationBase);
            WriteElement(writer, _xml_element_HasVolumetricData, _hasVolumetricData);
            WriteElement(writer, _xml_element_Author, _author);
            WriteElement(writer, _xml_element_CreationDate, _creationDate);
            WriteElement(writer, _xml_element_LastRevisionDate, _lastRevisionDate);
            // The two arrays need WriteArrayElement, the counterpart of ReadCIMSimpleArrayElement,
            // whereas the strings, flag and dates all go through WriteElement.
            writer.WriteArrayElement(_xml_element_Counts, _counts);
            writer.WriteArrayElement(_xml_element_VolumetricValues, _volumetricValues);
        }

        #endregion XML Methods

        #region JSON Members

        /// <summary>
        /// Serializes the properties of the <see cref="CIMSegmentationProfile"/> instance to JSON.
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

            // write the CIMSegmentationProfile members
            jObject.AddValueProperty(_json_property_name, _name, true);
            // String members pass a bool as the third argument, while the flag passes its false
            // default plus the settings.
            jObject.AddValueProperty(_json_property_segmentationSystem, _segmentationSystem, true);
            jObject.AddValueProperty(_json_property_segmentationBase, _segmentationBase, true);
            jObject.AddValueProperty(_json_property_hasVolumetricData, _hasVolumetricData, false, settings);
            jObject.AddValueProperty(_json_property_author, _author, true);
            // Dates are written as nested CIM objects with the settings passed on, matching
            // TrySetCIMObjectMember in Deserialize.
            jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);
            jObject.AddCIMObjectProperty(_json_property_lastRevisionDate, _lastRevisionDate, settings);
            // The int overload is named explicitly, whereas the double call infers its element
            // type from the array argument.
            jObject.AddSimpleArrayProperty<int>(_json_property_counts, _counts);
            jObject.AddSimpleArrayProperty(_json_property_volumetricValues, _volumetricValues);
        }

        /// <summary>
        /// Deserializes the properties of the <see cref="CIMSegmentationProfile" /> instance from JSON.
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

            // read the CIMSegmentationProfile members
            jObject.TrySetSimpleMember(_json_property_name, ref _name);
            // Fields are filled in place through ref, using the same key constants that Serialize
            // writes.
            jObject.TrySetSimpleMember(_json_property_segmentationSystem, ref _segmentationSystem);
            jObject.TrySetSimpleMember(_json_property_segmentationBase, ref _segmentationBase);
            jObject.TrySetSimpleMember(_json_property_hasVolumetricData, ref _hasVolumetricData);
            jObject.TrySetSimpleMember(_json_property_author, ref _author);
            jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);
            jObject.TrySetCIMObjectMember(_json_property_lastRevisionDate, ref _lastRevisionDate, settings);
            // Arrays are read with the array helper, paired with AddSimpleArrayProperty in
            // Serialize.
            jObject.TrySetSimpleArrayMember(_json_property_counts, ref _counts);
            jObject.TrySetSimpleArrayMember(_json_property_volumetricValues, ref _volumetricValues);
        }

        /// <summary>
        /// Deserialize a class instance from JSON
        /// </summary>
        /// <param name="json">The JSON</param>
        /// <returns>CIMSegmentationProfile</returns>
        public static CIMSegmentationProfile FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Delegates parsing to JsonUtils, passing a null settings argument through unchanged.
            return JsonUtils.FromJson<CIMSegmentationProfile>(json, settings);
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
        public CIMSegmentationProfile Clone()
        {
            return ProJsonUtils.Clone<CIMSegmentationProfile>(this);
        }

        #endregion JSON Methods

        #region Binary Members
        /// <summary>
        /// Reads the properties of the <see cref="CIMSegmentationProfile"/> instance from binary.
        /// </summary>
        /// <param name="reader">The reader positioned at the binary element to read.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // read the CIMObject members
            base.Deserialize(reader);

            // read the CIMSegmentationProfile members
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Binary carries no names, so reads follow the order of Serialize exactly: three
            // strings, a flag, a string, two objects, the int array and then the double array.
            // Moving one field shifts every later read.
            _segmentationSystem = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _segmentationBase = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Uses the variant-bool encoding, paired with WriteVariantBool.
            _hasVolumetricData = BinaryUtil.ReadVariantBool(reader);
            _author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The as cast leaves the date null when the stored object is not a TimeInstant, rather
            // than throwing.
            _creationDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
            _lastRevisionDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
            // Each array reader is the partner of the WriteSimpleArray call for the same field in
            // Serialize.
            _counts = BinaryUtil.ReadIntArray(reader);
            _volumetricValues = BinaryUtil.ReadDoubleArray(reader);
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMSegmentationProfile"/> instance to binary.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // write the CLSID
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // write the CIMObject members
            base.Serialize(writer, false);

            // write the CIMSegmentationProfile members
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Strings carry a character-count length, matching the CharacterCount reads in
            // Deserialize.
            BinaryUtil.WriteString(_segmentationSystem, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_segmentationBase, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_hasVolumetricData, writer);
            BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_creationDate, writer);
            BinaryUtil.WriteCIMObject(_lastRevisionDate, writer);
            // Arrays are written last, ints then doubles, the same order in which Deserialize
            // reads them.
            BinaryUtil.WriteSimpleArray(_counts, writer);
            BinaryUtil.WriteSimpleArray(_volumetricValues, writer);
        }

        #endregion Binary Members
    }
}
