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
  /// Represents an identifier for the location of a dataset.
  /// </summary>
  public abstract class CIMDataConnection : CIMObject
  {
    /// <summary>
    /// Item element name of the string arrays that hold data connection paths (CIMMap.Layers and
    /// the like).
    /// </summary>
    internal const string ElementName = "String";


        #region Xml Deserialization
        /// <summary>
        /// Called during deserialization to read the child element of the current xml node being read.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <returns>bool</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // This abstract connection type adds no elements and defers entirely to the base.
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
        #endregion
        #region Json Serialization

        /// <summary>
        /// Fills a Json object with the instance data.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for serializing data as json.</param>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

        }
        #endregion
        #region Binary Deserialization
        /// <summary>
        /// Binary deserialization of a CIM object instance
        /// </summary>
        /// <param name="reader">The reader stream to read data from</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // The base fields are read with nothing added here, so subclass fields follow straight
            // after them in the stream.
            base.Deserialize(reader);
        }

        /// <summary>
        /// Binary serialization of a CIM object instance
        /// </summary>
        /// <param name="writer">The writer stream to write data to</param>
        /// <param name="writeCLSID">if set to <c>true</c> writer the CLSID of the CIM object instance</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // As an abstract type it writes no CLSID; the concrete subclass writes its own before
            // calling this with false.
            base.Serialize(writer, false);
        }

        #endregion
  }
}
