using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// A knowledge graph spatial property containing a geometry.
	/// </summary>
	public class CIMKnowledgeGraphSpatialProperty : CIMKnowledgeGraphProperty
	{
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_GeometryType = "GeometryType";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_geometryType = "geometryType";

		/// <summary>
		/// The property remarks require this to be set before Value, but the setter does not check
		/// that order.
		/// </summary>
		private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
		/// <summary>
		/// Defaults to mitaDorPoint, so a property whose geometry type is never set still
		/// reports and serializes Point.
		/// </summary>
		private mitaDorType _geometryType = mitaDorType.mitaDorPoint;

		// Public properties
		/// <summary>
		/// The optional spatial reference. Used if the <see cref="Value"/> is a geometry.
		/// </summary>
		/// <remarks>
		/// When used, <see cref="SpatialReference"/> must be set
		/// before <see cref="Value"/>.
		/// </remarks>
		public ArcGIS.Core.Geometry.SpatialReference SpatialReference
		{
			get
			{
				return _spatialReference;
			}
			set
			{
				_spatialReference = value;
				// The notification uses "SpatialReference", the XML element name, which matches
				// the property name.
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		/// <summary>
		/// The optional geometry type, used if the <see cref="Value"/> is a geometry.
		/// </summary>
		/// <remarks>
		/// When used, <see cref="GeometryType"/> must be set
		/// before <see cref="Value"/>.
		/// </remarks>
		public mitaDorType GeometryType
		{
			get
			{
				return _geometryType;
			}
			set
			{
				_geometryType = value;
				RaisePropertyChanged(_xml_element_GeometryType);
			}
		}

		// XML Serialization
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// CIMKnowledgeGraphProperty handles its own elements first, and only unclaimed
			// elements reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_SpatialReference)
			{
				// SpatialReference is a Geometry type, not a CIM object, so it is read through the
				// geometry reader.
				_spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}

			if (reader.Name == _xml_element_GeometryType)
			{
				_geometryType = reader.ReadBasicElement<mitaDorType>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// It is written with the geometry writer to match ReadGeometryElement on the way in.
			writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement(_xml_element_GeometryType, _geometryType);
		}

		// JSON Serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonSerializationSettings settings)
		{
			// call the base serialize first
			base.Serialize(jObject, settings);

			// then serialize our properties
			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
			// The geometry type is written by member name, for example "mitaDorPoint", so the
			// JSON depends on the enum member names.
			jObject[_json_property_geometryType] = _geometryType.ToString();
		}

		/// <summary>
		/// Serialize passes settings for the spatial reference, but reading here takes it from the
		/// JSON alone.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonDeserializationSettings settings)
		{
			// call the base deserialize first
			base.Deserialize(jObject, settings);

			// then deserialize our properties
			jObject.TrySetExternalObjectMember(_json_property_spatialReference, ref _spatialReference);
			jObject.TrySetEnumMember(_json_property_geometryType, ref _geometryType);
		}

		// FromJson static convenience method
		/// <summary>
		/// Create a new instance of <see cref="CIMKnowledgeGraphSpatialProperty"/> from its JSON representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonDeserializationSettings"/> for deserialization.</param>
		/// <returns>A new instance of <see cref="CIMKnowledgeGraphSpatialProperty"/>.</returns>
		public static CIMKnowledgeGraphSpatialProperty FromJson(string json, Core.CIM.JsonDeserializationSettings settings = null)
			=> Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphSpatialProperty>(json, settings);

		// ToJson public method
		/// <summary>
		/// Returns the JSON representation of the instance.
		/// </summary>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonSerializationSettings"/> for serialization.</param>
		public override string ToJson(Core.CIM.JsonSerializationSettings settings = null)
			=> Core.CIM.JsonUtils.ToJson(this, settings);

		// Clone
		/// <summary>
		/// Create a CIM clone of this Knowledge Graph Spatial Property.
		/// </summary>
		/// <returns>A copy of this Knowledge Graph Spatial Property that shares no references.</returns>
		public CIMKnowledgeGraphSpatialProperty Clone()
			=> Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphSpatialProperty>(this);
	}
}
