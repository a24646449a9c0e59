/*
 * Abstract base for form domain types that adds no data of its own: each XML, JSON and binary
 * override only forwards to the CIMObject base. Derived domains such as CIMFormCodedValueDomain
 * call into it first, then read or write their own members after it.
 */
namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormDomain represents a Form Display Control.
    /// </summary>
    public abstract class CIMFormDomain : CIMObject
    {
        #region Xml Serialization
        /// <summary>
        /// Reads from XML.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Returns true only when the base consumed the current element; false tells a derived
            // reader to try its own element names.
            if (base.ReadXmlElement(reader))
                return true;



            return false;
        }

        /// <summary>
        /// Writes to Xml
        /// </summary>
        /// <param name="writer">The writer to which to serialize the objects.</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {

            base.WriteXmlElements(writer);

        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);

        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);

        }
        #endregion

        #region Binary Serialization

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {

            // Passes false whatever writeCLSID holds, so no class identifier is written at this
            // level; a derived class writes its own before calling in.
            base.Serialize(writer, false);

        }
        #endregion
    }
}
