using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using ArcGISGeometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Location condition defined by one or more geometries
    /// </summary>
    public class CIMGeometryLocationCondition : CIMLocationCondition
    {

        /// <summary>
        /// The XML tag for Geometries
        /// </summary>
        private const string _xml_element_Geometries = "Geometries";

        /// <summary>
        /// The JSON tag for geometries
        /// </summary>
        private const string _json_property_geometries = "geometries";

        /// <summary>
        /// Null until it is set or read. XML, JSON and binary all carry the geometries as one
        /// array.
        /// </summary>
        private ArcGISGeometry[] _geometries;

        /// <summary>
        /// Geometries that specify this location condition
        /// </summary>
        public ArcGISGeometry[] Geometries
        {
            // The change notification uses the XML tag name, as the other CIM types do.
            set { _geometries = value; RaisePropertyChanged(_xml_element_Geometries); }
            get { return _geometries; }
        }

        #region CIM IO

		/// <summary>
		/// Reads CIM object from <see href="https://docs.microsoft.com/en-us/dotnet/standard/data/xml/">Xml Format</see>.
		/// </summary>
		/// <param name="reader">The reader instance.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            // Elements of the base location condition are handled first.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Geometries)
            {
                // Geometries go through the geometry-specific array reader, not the CIM object
                // reader.
                _geometries = reader.ReadGeometryArrayElement<ArcGISGeometry>();
                return true;
            }

            // Any other tag is left to the caller.
            return false;
        }

		/// <summary>
		/// Writes the elements of CIM object to <see href="https://docs.microsoft.com/en-us/dotnet/standard/data/xml/">Xml Format</see>.
		/// </summary>
		/// <param name="writer">The writer instance.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteArrayElement(_xml_element_Geometries, _geometries);
        }

		/// <summary>
		/// Serializes a CIM object with appropriate JSON structures to assist with deserialization.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/> that will be serialized.</param>
		/// <param name="settings">Settings that control the serialization.</param>
		/// <returns></returns>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // Geometries are not CIM objects, so the external-object array form is used. The read
            // side must use the matching external-object setter.
            jObject.AddExternalObjectArrayProperty(_json_property_geometries, _geometries, settings);
        }

		/// <summary>
		/// De serializes an instance of a <seealso cref="JObject"/> into a CIM object.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/> representation of a CIM object.</param>
		/// <param name="settings">Settings that control the deserialization.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Takes no settings argument, unlike the CIM object members.
            jObject.TrySetExternalObjectArrayMember(_json_property_geometries, ref _geometries);
        }

        /// <summary> 
        /// Reads CIMGeometryLocationCondition from a <see href="http://json.org/">JSON</see> string.
        /// </summary>
        public static CIMGeometryLocationCondition FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMGeometryLocationCondition>(settings);
        }

        /// <summary>
        /// Serialize the CIMGeometryLocationCondition into a <see href="http://json.org/">JSON</see> string.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Returns a deep copy of the this CIMGeometryLocationCondition.
		/// </summary>
        public CIMGeometryLocationCondition Clone()
        {
            // The deep copy is produced by the generic Clone helper for this type.
            return this.Clone<CIMGeometryLocationCondition>();
        }

        // deserialize
        internal override void Deserialize(BinaryReader reader)
        {
            // Base fields come first, then the geometry array. This mirrors Serialize.
            base.Deserialize(reader);
            _geometries = BinaryUtil.ReadGeometryArray(reader);
        }

        /// <summary>
        /// This fixed GUID tags this type in the binary stream. Changing it breaks reading of data
        /// written earlier.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("{4E022487-59BC-409B-BD0C-D51B266AC3DF}");

        //serialize
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID is written only when this is the outermost call. Base classes are called
            // with false so the stream holds one type tag.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // Must stay after the base fields to match the read order in Deserialize.
            BinaryUtil.WriteGeometryArray(_geometries, writer);
        }
        #endregion CIM IO
    }
}
