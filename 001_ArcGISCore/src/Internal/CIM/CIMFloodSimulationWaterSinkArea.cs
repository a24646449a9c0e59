using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>Object that represents a polygonal area within the flood simulation, where the water flow is removed from the model. This object is not represented in the geodatabase.</summary>
	public class CIMFloodSimulationWaterSinkArea : CIMFloodSimulationWaterObject
	{
		private const string _xml_element_Area = @"Area";
		private const string _xml_element_MaximumIntake = @"MaximumIntake";
		private const string _json_property_area = @"area";
		private const string _json_property_maximumIntake = @"maximumIntake";

		/// <summary>Property. The polygon that defines the water removal area.</summary>
		public ArcGIS.Core.Geometry.Polygon Area {
			get {
				return _area;
			}

			set {
				_area = value;
				RaisePropertyChanged(_xml_element_Area);
			}
		}

		private ArcGIS.Core.Geometry.Polygon _area;

		/// <summary>Property. The maximum amount of water that can be removed from the sink area per second.</summary>
		public double MaximumIntake {
			get {
				return _maximumIntake;
			}

			set {
				_maximumIntake = value;
				RaisePropertyChanged(_xml_element_MaximumIntake);
			}
		}

		private double _maximumIntake;

		/// <summary>Read a CIM object from XML (XML Deserialization).</summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Area) {
				_area = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumIntake) {
				_maximumIntake = reader.ReadBasicElement<System.Double>();
				return true;
			}

			return false;
		}

		/// <summary>Write a CIM object to XML (XML Serialization).</summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteGeometryElement<ArcGIS.Core.Geometry.Polygon>(_xml_element_Area, _area, false);

			writer.WriteElement<System.Double>(_xml_element_MaximumIntake, _maximumIntake, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The polygon is serialized as an external geometry object rather than a CIM object,
			// which is why it is read back with ProJsonUtils and not JsonUtils.
			jObject.AddExternalObjectProperty(_json_property_area, _area, settings);

			// 0.0 is the default, so an intake of zero may be left out of the JSON and read back
			// as zero.
			jObject.AddValueProperty(_json_property_maximumIntake, _maximumIntake, 0.0, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing area property leaves _area as it was, so a sink area read from JSON can
			// have no polygon.
			ArcGIS.Core.CIM.JsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Polygon>(jObject, _json_property_area, ref _area);

			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_maximumIntake, ref _maximumIntake);
		}

		/// <summary>
		/// Deserialize a CIM object from JSON.
		/// </summary>
		public static CIMFloodSimulationWaterSinkArea FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFloodSimulationWaterSinkArea>(json, settings);
		}

		/// <summary>
		/// Serialize a CIM object to JSON.
		/// </summary>
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Cloning goes through JSON, so only fields with a JSON property are copied; the result
		/// shares no array or geometry instances with the source.
		/// </summary>
		public CIMFloodSimulationWaterSinkArea Clone() {
			return ArcGIS.Core.CIM.JsonUtils.Clone<CIMFloodSimulationWaterSinkArea>(this);
		}
		internal static readonly System.Guid CLSID = new System.Guid(805760034, 22574, 20429, 183, 147, 207, 99, 227, 253, 93, 122);

		internal override void Deserialize(System.IO.BinaryReader reader) {
			base.Deserialize(reader);
			// Reads the polygon written by WriteGeometry; the helper assigns through ref, so a
			// stored empty geometry can leave _area null.
			BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Polygon>(ref _area, reader);
			_maximumIntake = reader.ReadDouble();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
			// The CLSID marks the concrete type at the start of the stream so a reader can choose
			// the right class; nested base calls pass false so only one GUID is written.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The geometry goes after all base and water-object fields and before the intake;
			// Deserialize reads them in exactly this order.
			BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Polygon>(_area, writer);
			writer.Write(_maximumIntake);
		}
	}
}
