using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM class that identifies a CIMSymbolLayer by name.
    /// </summary>
    public class CIMSymbolLayerIdentifier : CIMObject
    {
        #region Private constants

        /// <summary>
        /// XML element and JSON property names.
        /// </summary>
        private const string _xml_element_SymbolLayerName = @"SymbolLayerName";
        private const string _json_property_symbolLayerName = @"symbolLayerName";

        #endregion

        #region Private fields

        private string _symbolLayerName;

        #endregion

        #region Public properties

        /// <summary>
        /// The name is stored as given, with no check for null, empty or duplicate values.
        /// </summary>
        public string SymbolLayerName
        {
            get { return _symbolLayerName; }
            // The XML element name is reused as the notification name, so renaming the constant
            // changes both.
            set { _symbolLayerName = value; RaisePropertyChanged(_xml_element_SymbolLayerName); }
        }

        #endregion

        #region Protected and internal methods (overridden)

        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base-class elements are matched first; false is returned only when neither level
            // recognises the element.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_SymbolLayerName)
            {
                _symbolLayerName = reader.ReadBasicElement<string>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // This single element follows the base elements, mirroring the read order.
            writer.WriteElement(_xml_element_SymbolLayerName, _symbolLayerName, false);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The bool argument here is true, unlike the other properties in these files, which
            // pass false; it tells AddValueProperty how to handle this value.
            jObject.AddValueProperty(_json_property_symbolLayerName, _symbolLayerName, true);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // The field stays unchanged when the member is absent from the JSON.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_symbolLayerName, ref _symbolLayerName);
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Creates an instance of this CIM type from a JSON string.
        /// </summary>
        /// <returns>When this method completes, it returns a CIM object containing data
        ///       from the JSON string.  This method will never return null.</returns>
        /// <exception cref="ArcGIS.Core.CIM.CIMException" > Thrown if an error occurs while extracting CIM data from the JSON.</exception>
        public static CIMSymbolLayerIdentifier FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMSymbolLayerIdentifier>(json, settings);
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
        public CIMSymbolLayerIdentifier Clone()
        {
            return ProJsonUtils.Clone<CIMSymbolLayerIdentifier>(this);
        }

        /// <summary>
        /// CLSID for this CIM type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(4143640845, 20319, 16803, 165, 32, 221, 124, 233, 041, 071, 209);

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The string is read with a character-count length prefix, and must use the same size
            // type as WriteString below or the stream will misalign.
            _symbolLayerName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // False keeps the base class from writing its own CLSID, since this record already has
            // one.
            base.Serialize(writer,false);
            BinaryUtil.WriteString(_symbolLayerName, writer, BinaryUtil.StringSizeType.CharacterCount);
        }

        #endregion
    }
}
