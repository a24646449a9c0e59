using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Geodatabase topology layer CIM.
    /// </summary>
    public class CIMTopologyLayer : CIMBaseLayer
    {
        #region Private constants


        /// <summary>
        /// XML element and JSON property names.
        /// </summary>
        private const string _xml_element_AllLayers = @"AllLayers";
        /// <summary>
        /// The element name doubles as the property-changed name, so renaming it changes what
        /// listeners receive as well as the XML.
        /// </summary>
        private const string _xml_element_TopologyConnection = @"TopologyConnection";
        private const string _json_property_allLayers = @"allLayers";
        private const string _json_property_topologyConnection = @"topologyConnection";

        #endregion

        #region Private fields

        /// <summary>
        /// Null until set or read; the XML, JSON and binary writers are all handed this value as it
        /// stands, with no default substituted.
        /// </summary>
        private string[] _allLayers;
        private CIMDataConnection _topologyConnection;

        #endregion

        #region Public properties

        public string[] AllLayers
        {
            get { return _allLayers; }
            // The array reference is stored as given, so editing its elements later raises no
            // change notification.
            set { _allLayers = value; RaisePropertyChanged(_xml_element_AllLayers); }
        }

        public CIMDataConnection TopologyConnection
        {
            get { return _topologyConnection; }
            set { _topologyConnection = value; RaisePropertyChanged(_xml_element_TopologyConnection); }
        }

        #endregion

        #region Protected and internal methods (overridden)

        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at every element, so a name it already handles
            // never reaches the checks below.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_AllLayers)
            {
                _allLayers = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TopologyConnection)
            {
                _topologyConnection = reader.ReadCIMElement<CIMDataConnection>();
                return true;
            }

            // False tells the caller this element belongs to no level of the class hierarchy.
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Elements are written base first, then AllLayers, then TopologyConnection, matching
            // the order ReadXmlElement checks for them.
            writer.WriteArrayElement(_xml_element_AllLayers, _allLayers, false);
            writer.WriteElement(_xml_element_TopologyConnection, _topologyConnection, false);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddSimpleArrayProperty(_json_property_allLayers, _allLayers);
            jObject.AddCIMObjectProperty(_json_property_topologyConnection, _topologyConnection, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // A missing JSON member leaves the field as it was, so an older document keeps
            // whatever the constructor set.
            JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_allLayers, ref _allLayers);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_topologyConnection, ref _topologyConnection, settings);
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Creates an instance of this CIM type from a JSON string.
        /// </summary>
        /// <returns>When this method completes, it returns a CIM object containing data
        ///       from the JSON string.  This method will never return null.</returns>
        /// <exception cref="ArcGIS.Core.CIM.CIMException" > Thrown if an error occurs while extracting CIM data from the JSON.</exception>
        public static CIMTopologyLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMTopologyLayer>(json, settings);
        }

        #endregion

        #region Public and internal methods (no base class)

        /// <summary>
        /// Creates a JSON representation of this CIM object.
        /// </summary>
        /// <returns>When this method completes, it returns a string containing
        ///   the serialized contents of the current CIM object.  This method will
        ///   never return null.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a deep copy of this CIM *VERSION* object.
        /// </summary>
        /// <returns>When this method completes, it returns a deep copy of the current
        ///   CIM *VERSION* object.  This method will never return null.</returns>
        public CIMTopologyLayer Clone()
        {
            return ProJsonUtils.Clone<CIMTopologyLayer>(this);
        }

        /// <summary>
        /// CLSID for this CIM type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(3575954044, 50810, 17034, 190, 72, 87, 004, 115, 222, 202, 80);

        internal override void Deserialize(BinaryReader reader)
        {
            // Binary fields carry no names, so these reads must stay in exactly the order
            // Serialize writes them: base fields, the layer array, then the connection.
            base.Deserialize(reader);
            _allLayers = BinaryUtil.ReadStringArray(reader);
            // The cast yields null when the stored object is some other CIM type, so the
            // connection is dropped rather than an exception thrown.
            _topologyConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the type id; the base call passes false so a single
            // CLSID starts the record.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            BinaryUtil.WriteSimpleArray(_allLayers, writer);
            BinaryUtil.WriteCIMObject(_topologyConnection, writer);
        }

        #endregion
    }
}
