using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelCornerSlice 
    /// </summary>
    public class CIMVoxelCornerSlice : CIMVoxelSlice
    {
        #region XML Deserialization Support

        /// <summary>
        /// Reads the current element from the current XmlReader.
        /// </summary>
        /// <param name="reader">An XmlReader located at the opening tag of the current element. Upon completion, the reader will be located at the closing tag of the current element.</param>
        /// <returns>True if the element was read; otherwise false.</returns>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // This slice adds no elements of its own; every element is either handled by
            // CIMVoxelSlice or reported as unread.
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

        /// <summary>
        /// Convert a well formed CIMVoxelCornerSlice XML segment into a 
        /// new CIMVoxelCornerSlice instance
        /// </summary>
        /// <param name="xml">The XML to convert</param>
        public static CIMVoxelCornerSlice FromXml(string xml)
        {
            // The generic type argument decides the concrete type created, so this yields a corner
            // slice even though the content matches the base slice.
            return xml.FromXml<CIMVoxelCornerSlice>();
        }

        /// <summary>
        /// Converts the CIMVoxelCornerSlice to a CIM xml stream representation.
        /// Call this method when you want to generate a CIM xml equivalent to an instance of CIMVoxelCornerSlice.
        /// </summary>
        /// <returns>An XmlStream. </returns>
        public override string ToXml()
        {
            return this.ToXml<CIMVoxelCornerSlice>();
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            // Only the base members are serialized; the concrete type is what tells a corner slice
            // apart.
            base.Serialize(jObject, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
        }

        /// <summary>
        /// Converts a well known CIM JSON stream to an instance of type CIMVoxelCornerSlice.
        /// Call this method when you have a CIM JSON representation of a CIMVoxelCornerSlice
        /// that you wish to convert to an actual instance of CIMVoxelCornerSlice.
        /// </summary>
        /// <param name="json">The JSON stream representation of a CIMVoxelCornerSlice instance.</param>
        /// <param name="settings">Optional deserialization settings</param>
        public static CIMVoxelCornerSlice FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMVoxelCornerSlice>(settings);
        }

        /// <summary>
        /// Converts the CIMVoxelCornerSlice to a CIM JSON stream representation.
        /// Call this method when you want to generate a CIM JSON equivalent to an instance of CIMVoxelCornerSlice.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
        }

        #endregion
    }
}
