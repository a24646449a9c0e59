using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents the group catalog layer which is an accumulation of catalog layer records.
  /// </summary>
  public class CIMCatalogDynamicGroupLayer : CIMBaseLayer
  {

        #region Xml Deserialization
        /// <summary>
        /// Called during deserialization to read the child element of the current xml node being read.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <returns>bool</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // This layer adds no settings of its own, so every element is left to the base class.
            if (base.ReadXmlElement(reader)) return true;

            return false;
        }
        #endregion
        #region Xml Serialization
        /// <summary>
        /// Called during serialization to write the element for each public property.
        /// </summary>
        /// <param name="writer">The xml writer</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

        }
        #endregion

        #region Json Deserialization

        /// <summary>
        /// Fills the CIM object instance using data from a JSON object.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for deserializing JSON data</param>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

        }

        /// <summary>
        /// Creates a CIM object from JSON.
        /// </summary>
        /// <param name="json">Json string (UTF-8)</param>
        /// <param name="settings">Parameters for deserializing json data</param>
        /// <returns>CIMCatalogDynamicGroupLayer</returns>
        public static CIMCatalogDynamicGroupLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMCatalogDynamicGroupLayer>(json, settings);
        }
        #endregion
        #region Json Serialization

        /// <summary>
        /// Fills a Json object with the instance data.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for serializing data as json.</param>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            // No JSON properties are added beyond the base, so the JSON of this type differs from
            // the base only in how its type is recorded by the serializer.
            base.Serialize(jObject, settings);

        }

        /// <summary>
        /// Generate a json string that represents this object.
        /// </summary>
        /// <param name="settings">Optional parameters for formatting the serialized data.</param>
        /// <returns>String that contains the json used to create this object.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this CIM object graph
        /// </summary>
        public new CIMCatalogDynamicGroupLayer Clone() => ProJsonUtils.Clone<CIMCatalogDynamicGroupLayer>(this);

        #endregion
        #region Binary Deserialization
        /// <summary>
        /// Binary deserialization of a CIM object instance
        /// </summary>
        /// <param name="reader">The reader stream to read data from</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // The binary form of this type is exactly the base class fields; no extra data follows
            // them.
            base.Deserialize(reader);
        }

        /// <summary>
        /// Binary serialization of a CIM object instance
        /// </summary>
        /// <param name="writer">The writer stream to write data to</param>
        /// <param name="writeCLSID">if set to <c>true</c> writer the CLSID of the CIM object instance</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the CLSID distinguishes this type from its base in the binary stream, so it
            // must be written whenever writeCLSID is true.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
        }

        #endregion
        #region Private members
        /// <summary>
        /// This identifier tags the binary form of the group layer and must stay stable for stored
        /// data to load.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("EE127AC0-DF90-44FA-B220-2DDE8BB5B98A");

        #endregion
  }
}
