using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Link chart feature layer with a reference to its aggregation layer.
	/// </summary>
	public class CIMLinkChartFeatureLayer : Core.CIM.CIMGeoFeatureLayerBase
	{
		private const string _xml_element_AggregationLayerURI = "AggregationLayerURI";
		private const string _json_property_aggregationLayerURI = "aggregationLayerURI";

		/// <summary>
		/// This holds only the URI text. The aggregation layer itself is not stored or serialized
		/// here.
		/// </summary>
		private string _aggregationLayerURI;

		// Public properties

		/// <summary>
		/// URI to the aggregation layer.
		/// </summary>
		public string AggregationLayerURI
		{
			get
			{
				return _aggregationLayerURI;
			}
			set
			{
				_aggregationLayerURI = value;
				// The notification name "AggregationLayerURI" is the XML element name and matches
				// the property name.
				RaisePropertyChanged(_xml_element_AggregationLayerURI);
			}
		}

		// XML Serialization
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// CIMGeoFeatureLayerBase and its bases claim their elements first, and only an element
			// none of them recognizes is tested against AggregationLayerURI.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AggregationLayerURI)
			{
				_aggregationLayerURI = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The URI is written after every inherited layer element.
			writer.WriteElement(_xml_element_AggregationLayerURI, _aggregationLayerURI);
		}

		// JSON Serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonSerializationSettings settings)
		{
			// call the base serialize first
			base.Serialize(jObject, settings);

			// then serialize our properties
			jObject.AddValueProperty(_json_property_aggregationLayerURI, _aggregationLayerURI, true);
		}

		/// <summary>
		/// Only aggregationLayerURI is read here, and every other layer member comes from the base
		/// deserializers called first.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonDeserializationSettings settings)
		{
			// call the base deserialize first
			base.Deserialize(jObject, settings);

			// then deserialize our properties
			jObject.TrySetSimpleMember(_json_property_aggregationLayerURI, ref _aggregationLayerURI);
		}

		// FromJson static convenience method
		/// <summary>
		/// Create a new instance of <see cref="CIMLinkChartFeatureLayer"/> from its JSON representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonDeserializationSettings"/> for deserialization.</param>
		/// <returns>A new instance of <see cref="CIMLinkChartFeatureLayer"/>.</returns>
		public static CIMLinkChartFeatureLayer FromJson(string json, Core.CIM.JsonDeserializationSettings settings = null)
			=> Core.CIM.JsonUtils.FromJson<CIMLinkChartFeatureLayer>(json, settings);

		// ToJson public method
		/// <summary>
		/// Returns the JSON representation of the instance.
		/// </summary>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonSerializationSettings"/> for serialization.</param>
		public override string ToJson(Core.CIM.JsonSerializationSettings settings = null)
			=> Core.CIM.JsonUtils.ToJson(this, settings);

		// Clone
		/// <summary>
		/// Create a CIM clone of this Link Chart Feature Layer.
		/// </summary>
		/// <returns>A copy of this Link Chart Feature Layer.</returns>
		public CIMLinkChartFeatureLayer Clone()
			=> Core.CIM.JsonUtils.Clone<CIMLinkChartFeatureLayer>(this);
	}
}
