using System;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <remarks>Application layer code should not inherit from this class.</remarks>  
    public class CIMStandardGeneralPlacementProperties : CIMGeneralPlacementProperties
    {

        #region xml serialization

        /// <summary>
        /// Adds no elements of its own, so the XML content is exactly the base class's.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
        }

        #endregion

        #region json serialization


        /// <summary>
        /// Adds no JSON properties beyond the base.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
        }
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
        }

        /// <summary>
        /// Create an instance of this Type from a JSON string
        /// </summary>
        public static CIMStandardGeneralPlacementProperties FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMStandardGeneralPlacementProperties>(json, settings);
        }
        /// <summary>
        /// Convert this instance to a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to customize the JSON serialization behavior.</param>
        /// <returns>System.String.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Creates a new instance of this Type and copies the values from this instance to the new one.
        /// </summary>
        /// <returns>A new instance of CIMStandardGeneralPlacementProperties.</returns>
        public CIMStandardGeneralPlacementProperties Clone()
        {
            // Cloning via JSON copies only the serialized base state.
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region binary serialization


        /// <summary>
        /// This identifier is what sets this type apart from its base in binary form, because the
        /// payload is identical to the base payload.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0x2DA6C139, 0x133F, 0x4DCB, 0xBE, 0x72, 0xB8, 0xF2, 0x61, 0xCB, 0x72, 0x95);   // {2DA6C139-133F-4DCB-BE72-B8F261CB7295}

        /// <summary>
        /// Reads only the base fields, since the identifier was consumed before this method runs.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
        }

        /// <summary>
        /// Writes this type's identifier and then the base fields, passing false so the base does
        /// not write its own identifier over this one.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
        }
        #endregion
    }
}
