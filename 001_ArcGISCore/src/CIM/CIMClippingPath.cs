/*
 * Stores a clipping type together with a polygon path, as one clipping step. The class reads and
 * writes both fields after the CIMObject base data in three formats: XML by element name, JSON
 * with the polygon handled by the external geometry helpers, and a positional binary stream with
 * an optional leading class id. A typed Clone and JSON text conversion are built on the JSON
 * routines.
 */
using System;
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM Clipping Path
	/// </summary>
	public class CIMClippingPath : CIMObject
	{
		private const string _xml_element_ClippingType = "ClippingType";
		private const string _xml_element_Path = "Path";

        /// <summary>
        /// _clippingType starts as the enum's zero value and _path as null until set or read.
        /// </summary>
        private ClippingType _clippingType;
        private Polygon _path;

        public ClippingType ClippingType
        {
            get { return _clippingType; }
            set { _clippingType = value; RaisePropertyChanged(nameof(ClippingType)); }
        }
        public Polygon Path
        {
            get { return _path; }
            set { _path = value; RaisePropertyChanged(nameof(Path)); }
        }

        #region XML deserialization/serialization routines

        /// <summary>
        /// Deserialize CIMClippingPath instance from XML reader.
        /// </summary>
        /// <param name="reader"></param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_ClippingType)
            {
                _clippingType = reader.ReadBasicElement<ClippingType>();
                return true;
            }
            if (reader.Name == _xml_element_Path)
            {
                // The polygon is read through the geometry-specific XML reader, not the CIM object
                // reader.
                _path = reader.ReadGeometryElement<Polygon>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialize any values in CIMClippingPath instance to XML writer.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_ClippingType, _clippingType, suppressNull: false);
            // The geometry element is written even when _path is null because suppressNull is
            // false.
            writer.WriteGeometryElement(_xml_element_Path, _path, suppressNull: false);
        }

        #endregion

        #region Json deserialization/serialization routines

        private const string _json_property_clippingType = "clippingType";
        private const string _json_property_path = "path";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The clipping type is always written, as its member name. The polygon goes through
            // the external-object helper, not the CIM object helpers.
            jObject[_json_property_clippingType] = _clippingType.ToString();
            jObject.AddExternalObjectProperty(_json_property_path, _path, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetEnumMember(_json_property_clippingType, ref _clippingType);
            // The enum is parsed from the name written above, and the polygon is read back through
            // the matching external-object member helper.
            ProJsonUtils.TrySetExternalObjectMember<Polygon>(jObject, _json_property_path, ref _path);
        }

        /// <summary>
        /// Deserializes the supplied JSON text and returns a CIMClippingPath instance.
        /// </summary>
        /// <returns>
        /// CIMClippingPath instance.
        /// </returns>
        public static CIMClippingPath FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMClippingPath>(settings);
        }

        /// <summary>
        /// Serializes this CIMClippingPath instance and returns the resulting JSON text.
        /// </summary>
        /// <returns>
        /// JSON text.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a copy of this CIMClippingPath instance.
        /// </summary>
        /// <returns>
        /// A new CIMClippingPath instance with a copy of all properties.
        /// </returns>
        public CIMClippingPath Clone()
        {
            return ProJsonUtils.Clone<CIMClippingPath>(this);
        }
        #endregion

        #region Binary deserialization/serialisation routines

        /// <summary>
        /// A fixed GUID written ahead of the fields when Serialize is called with writeCLSID true.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("{8178DA39-F5A1-4826-8D99-9D6DBEF6E6B5}");

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // The Int32 is cast to the enum without a range check. The read order, type then path,
            // must match the write order in Serialize.
            _clippingType = (ClippingType)reader.ReadInt32();
            BinaryUtil.ReadGeometry<Polygon>(ref _path, reader);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            writer.Write(Convert.ToInt32(_clippingType));
            // The type is written as its underlying number, then the polygon through the geometry
            // binary helper, after the base fields.
            BinaryUtil.WriteGeometry<Polygon>(_path, writer);
        }
        #endregion
    }
}
