using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelRenderer 
    /// </summary>
    public abstract class CIMVoxelRenderer : CIMObject
    {
        #region XML Deserialization Support

        /// <summary>
        /// Reads the current element from the current XmlReader.
        /// </summary>
        /// <param name="reader">An XmlReader located at the opening tag of the current element. Upon completion, the reader will be located at the closing tag of the current element.</param>
        /// <returns>True if the element was read; otherwise false.</returns>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Abstract renderer with no members of its own; concrete renderers add elements after
            // the base.
            if (base.ReadXmlElement(reader)) return true;

            return false;
        }

        /// <summary>
        /// Write all CIMObject properties to the XML stream.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // ensure we include our base writes....
            base.WriteXmlElements(writer);
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            // Only base members are serialized here, so derived renderers must call this before
            // adding their own properties.
            base.Serialize(jObject, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
        }

        #endregion
    }
}
