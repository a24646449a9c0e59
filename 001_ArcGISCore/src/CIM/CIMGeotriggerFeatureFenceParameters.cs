/*
 * Describes a fence built from features and extends the base fence parameters. It adds a buffer
 * distance, a data connection and a layer name that say where the features come from, and a nested
 * filter object. Setters store a value and raise a notification named after its XML element, while
 * the XML, JSON and binary readers assign the fields directly without notifications. Each reader
 * and writer calls the base first. The writers and the binary reader then take the four fields in
 * the order buffer distance, data connection, layer, filter.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
    // ======================================================================
    /// <summary>
    /// <para> Geotrigger feature fence's base parameters</para>
    /// </summary>
    public class CIMGeotriggerFeatureFenceParameters : CIMGeotriggerFenceParameters
    {
        #region Static Constructor
        /// <summary>
        /// This GUID is written before the binary payload only when Serialize receives writeCLSID
        /// true, and it tags streams written by this class.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("407ac5cb-0234-4b58-affd-610f92a5284a");
        #endregion

        #region Xml constants
        /// <summary>
        /// These names are both the XML tags and the property names given to RaisePropertyChanged
        /// by the setters.
        /// </summary>
        private const string _xml_element_BufferDistance = "BufferDistance";
        private const string _xml_element_SourceDataConnection = "SourceDataConnection";
        private const string _xml_element_SourceLayer = "SourceLayer";
        private const string _xml_element_Filter = "Filter";
        #endregion

        #region Json constants
        /// <summary>
        /// These are the JSON keys written by Serialize and read by Deserialize; renaming one stops
        /// older JSON from filling its field.
        /// </summary>
        private const string _json_property_bufferDistance = "bufferDistance";
        private const string _json_property_sourceDataConnection = "sourceDataConnection";
        private const string _json_property_sourceLayer = "sourceLayer";
        private const string _json_property_filter = "filter";
        #endregion

        #region Member Variables
        /// <summary>
        /// The buffer distance defaults to 0.0, while the two object fields and the layer name
        /// default to null until they are assigned.
        /// </summary>
        private double _bufferDistance;
        /// <summary>
        /// The connection and the filter are nested CIM objects, serialized through the
        /// object-level helpers rather than as plain values.
        /// </summary>
        private CIMDataConnection _sourceDataConnection;
        private string _sourceLayer;
        private CIMGeotriggerFenceFilter _filter;
        #endregion

        #region Properties

        /// <summary>
        /// <para> Extent around the feature.</para>
        /// </summary>
        public double BufferDistance
        {
            get { return _bufferDistance; }
            set
            {
                // Like every setter here, it notifies even when the new value equals the old one.
                _bufferDistance = value;
                RaisePropertyChanged(_xml_element_BufferDistance);
            }
        }

        /// <summary>
        /// <para> Source feature class connection for arcade feature fence.</para>
        /// </summary>
        public CIMDataConnection SourceDataConnection
        {
            get { return _sourceDataConnection; }
            set
            {
                _sourceDataConnection = value;
                RaisePropertyChanged(_xml_element_SourceDataConnection);
            }
        }

        /// <summary>
        /// <para> Source layer for arcade feature fence.</para>
        /// </summary>
        public string SourceLayer
        {
            get { return _sourceLayer; }
            set
            {
                _sourceLayer = value;
                RaisePropertyChanged(_xml_element_SourceLayer);
            }
        }

        /// <summary>
        /// <para> Feature fence filter section of the geotrigger.</para>
        /// </summary>
        public CIMGeotriggerFenceFilter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                RaisePropertyChanged(_xml_element_Filter);
            }
        }
        #endregion

        #region Read Xml

        /// <summary>
        /// This method reads one element per call and returns true only if the base or one of the
        /// four names below consumed it.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base elements are checked first, so inherited names take precedence.
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            if (reader.Name == _xml_element_BufferDistance)
            {
                _bufferDistance = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_SourceDataConnection)
            {
                // The nested objects are read through ReadCIMElement with their declared types,
                // unlike the plain values, which use ReadBasicElement.
                _sourceDataConnection = reader.ReadCIMElement<CIMDataConnection>();
                return true;
            }

            if (reader.Name == _xml_element_SourceLayer)
            {
                _sourceLayer = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_Filter)
            {
                _filter = reader.ReadCIMElement<CIMGeotriggerFenceFilter>();
                return true;
            }
            // Returning false hands an unrecognised element back to the caller.
            return false;
        }
        #endregion

        #region Write Xml

        protected override void WriteXmlElements(XmlWriter writer)
        {
            // The base elements come first, then the four fields in the same order as the binary
            // writer.
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_BufferDistance, _bufferDistance);
            writer.WriteElement(_xml_element_SourceDataConnection, _sourceDataConnection);
            writer.WriteElement(_xml_element_SourceLayer, _sourceLayer);
            writer.WriteElement(_xml_element_Filter, _filter);
        }
        #endregion

        #region Json Serialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The double passes 0.0 as its default along with the settings, whereas the layer
            // string below uses the overload with a boolean flag.
            jObject.AddValueProperty(_json_property_bufferDistance, _bufferDistance, 0.0, settings);
            // The settings are passed on, so the nested connection and filter are serialized with
            // the same settings as this object.
            jObject.AddCIMObjectProperty(_json_property_sourceDataConnection, _sourceDataConnection, settings);
            jObject.AddValueProperty(_json_property_sourceLayer, _sourceLayer, true);
            jObject.AddCIMObjectProperty(_json_property_filter, _filter, settings);
        }
        #endregion

        #region Json Deserialization
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // The fields are passed by reference, so the helpers assign them directly without
            // going through the setters.
            jObject.TrySetSimpleMember(_json_property_bufferDistance, ref _bufferDistance);
            // The nested objects are rebuilt through TrySetCIMObjectMember, which receives the
            // same deserialization settings.
            jObject.TrySetCIMObjectMember(_json_property_sourceDataConnection, ref _sourceDataConnection, settings);
            jObject.TrySetSimpleMember(_json_property_sourceLayer, ref _sourceLayer);
            jObject.TrySetCIMObjectMember(_json_property_filter, ref _filter, settings);
        }
        #endregion

        #region Json FromJson
        /// <summary>
        /// Creates a instance of CIMGeotriggerFeatureFenceParameters class from its JSON representation
        /// <para><see cref="CIMGeotriggerFeatureFenceParameters"/> class, <seealso cref="JsonDeserializationSettings"/></para>
        /// <para>See SDKHelp for an example of how to manually deserialize a list of objects.</para>
        /// </summary>
        /// <param name="json">A Json string representation of CIMGeotriggerFeatureFenceParameters</param>
        /// <param name="settings">Additional deserialization-specific settings</param>
        /// <returns>
        /// The class instance
        /// </returns>
        public static CIMGeotriggerFeatureFenceParameters FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMGeotriggerFeatureFenceParameters>(json, settings);
        }
        #endregion

        #region Json ToJson
        /// <summary>
        /// Returns a JSON representation of an instance of the CIMGeotriggerFeatureFenceParameters class
        /// <para><see cref="CIMGeotriggerFeatureFenceParameters"/> class, <seealso cref="JsonSerializationSettings"/></para>
        /// <para>See SDKHelp for an example of how to manually serialize a list of objects.</para>
        /// </summary>
        /// <param name="settings">Additional serialization-specific settings</param>
        /// <returns>
        /// JSON representation of CIMGeotriggerFeatureFenceParameters class object
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion

        #region Clone
        /// <summary>
        /// Returns a clone3 of the specified CIMGeotriggerFeatureFenceParameters object
        /// <para><see cref="CIMGeotriggerFeatureFenceParameters"/> class</para>
        /// </summary>
        /// <returns>
        /// Returns a new object that is a clone of this instance.
        /// </returns>
        public CIMGeotriggerFeatureFenceParameters Clone()
        {
            return ProJsonUtils.Clone< CIMGeotriggerFeatureFenceParameters>(this);
        }
        #endregion
        #region Binary Read
        /// <exclude />
        internal override void Deserialize(BinaryReader reader)
        {
            // This method reads no GUID, so the stream must already be past any class id that
            // Serialize wrote. After the base data, the fields must be read in exactly the order
            // they are written.
            base.Deserialize(reader);
            // ReadDouble consumes the 8 bytes written by writer.Write(double).
            _bufferDistance = reader.ReadDouble();
            // The as cast gives null, rather than throwing, when the object read is not a
            // CIMDataConnection; the same applies to the filter below.
            _sourceDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
            // The layer name uses the CharacterCount size type on both sides, which keeps the read
            // and write lengths aligned.
            _sourceLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _filter = BinaryUtil.ReadCIMObject(reader) as CIMGeotriggerFenceFilter;
        }
        #endregion

        #region Binary Write
        /// <exclude />
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The GUID is written only when the caller asks for it; this method passes false to
            // its own base.
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }
            // False stops the base from writing its own class id, so at most one GUID precedes the
            // payload.
            base.Serialize(writer, false);
            // The double is written as 8 raw bytes, which pairs with ReadDouble in the reader.
            writer.Write(_bufferDistance);
            // The nested objects are written through WriteCIMObject, which pairs with
            // ReadCIMObject in the reader.
            BinaryUtil.WriteCIMObject(_sourceDataConnection, writer);
            BinaryUtil.WriteString(_sourceLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_filter, writer);
        }
        #endregion
    }
}
