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
    /// <summary>
    /// Top-level document wrapping a single segmentation profile; it derives from CIMVersion, so
    /// the version members are read and written ahead of the profile in every format.
    /// </summary>
    public class CIMSegmentationProfileDocument : CIMVersion
    {
        /// <summary>
        /// Identifies the document type in the binary stream, separate from the CLSID of the
        /// profile it holds.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(1161030290u, (ushort)55829, (ushort)19606, (byte)153, (byte)189, (byte)153, (byte)236, (byte)250, (byte)183, (byte)200, (byte)160);

        #region Private XML element name fields

        private const string _xml_element_Profile = "Profile";

        #endregion Private XML element name fields

        #region Private JSON property name fields

        private const string _json_property_profile = "profile";

        #endregion Private JSON property name fields

        #region Private fields

        private CIMSegmentationProfile _profile;

        #endregion Private fields

        #region Public properties

        [JsonProperty(PropertyName = _json_property_profile, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public CIMSegmentationProfile Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _profile = value;
                RaisePropertyChanged(_xml_element_Profile);
            }
        }

        #endregion Public properties

        #region XML Members

        /// <summary>
        /// Reads the properties of the <see cref="CIMSegmentationProfileDocument"/> instance from XML.
        /// </summary>
        /// <param name="reader">The reader positioned at the XML element to read.</param>
        /// <returns>True if the element was read, false if the reader doesn't support the specified start element.</returns>
        /// <exception cref="XmlException">Invalid XML encountered while reading.</exception>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // read the CIMVersion members; stop if recognized
            if (base.ReadXmlElement(reader))
                return true;

            // read the CIMSegmentationProfileDocument members
            if (reader.Name == _xml_element_Profile)
            {
                // The profile is read as a nested CIM element and replaces any profile already
                // held.
                _profile = reader.ReadCIMElement<CIMSegmentationProfile>();
                return true;
            }

            // report not recognized
            return false;
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMSegmentationProfileDocument"/> instance to XML.
        /// </summary>
        /// <param name="writer">The writer positioned at the start of XML element to be written.</param>
        /// <exception cref="XmlException">Exception writing XML.</exception>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // write the CIMVersion members
            base.WriteXmlElements(writer);

            // write the CIMSegmentationProfileDocument elements; always called regardless of current property values

            // attributes
            WriteElement(writer, _xml_element_Profile, _profile);
        }

        #endregion XML Methods

        #region JSON Members

        /// <summary>
        /// Serializes the properties of the <see cref="CIMSegmentationProfileDocument"/> instance to JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> instance to write to.</param>
        /// <param name="settings">The <see cref="JsonSerializationSettings"/> instance.</param>
        /// <exception cref="JsonSerializationException" />
        internal override void Serialize(
          JObject jObject,
          JsonSerializationSettings settings)
        {
            // serialize the CIMVersion members
            base.Serialize(jObject, settings);

            // write the CIMSegmentationProfileDocument members
            jObject.AddCIMObjectProperty(_json_property_profile, _profile, settings);
        }

        /// <summary>
        /// Deserializes the properties of the <see cref="CIMSegmentationProfileDocument" /> instance from JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> instance to read from.</param>
        /// <param name="settings">The <see cref="JsonDeserializationSettings" /> instance.</param>
        /// <exception cref="JsonSerializationException" />
        internal override void Deserialize(
          JObject jObject,
          JsonDeserializationSettings settings)
        {
            // deserialize the CIMVersion members
            base.Deserialize(jObject, settings);

            // read the CIMSegmentationProfileDocument members
            jObject.TrySetCIMObjectMember(_json_property_profile, ref _profile, settings);
        }

        /// <summary>
        /// Deserialize a class instance from JSON
        /// </summary>
        /// <param name="json">The JSON</param>
        /// <returns>CIMSegmentationProfileDocument</returns>
        public static CIMSegmentationProfileDocument FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMSegmentationProfileDocument>(json, settings);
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
        public CIMSegmentationProfileDocument Clone()
        {
            // The clone goes through JSON, so it carries its own copy of the profile and not the
            // same instance.
            return ProJsonUtils.Clone<CIMSegmentationProfileDocument>(this);
        }

        #endregion JSON Methods

        #region Binary Members
        /// <summary>
        /// Reads the properties of the <see cref="CIMSegmentationProfileDocument"/> instance from binary.
        /// </summary>
        /// <param name="reader">The reader positioned at the binary element to read.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // read the CIMVersion members
            base.Deserialize(reader);

            // read the CIMSegmentationProfileDocument members
            _profile = BinaryUtil.ReadCIMObject(reader) as CIMSegmentationProfile;
        }

        /// <summary>
        /// Writes the properties of the <see cref="CIMSegmentationProfileDocument"/> instance to binary.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // write the CLSID
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // write the CIMVersion members
            base.Serialize(writer, false);

            // write the CIMSegmentationProfileDocument members
            BinaryUtil.WriteCIMObject(_profile, writer);
        }

        #endregion Binary Members
    }
}
