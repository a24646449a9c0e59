using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Layout properties for Knowledge Link Charts.
	/// </summary>
	public class CIMKnowledgeLinkChartLayout : CIMObject
	{
		private const string _xml_element_Algorithm = "Algorithm";
		private const string _json_property_algorithm = "algorithm";

		/// <summary>
		/// This holds 0 until set, which is Organic_Standard, so a new layout uses the standard
		/// organic algorithm.
		/// </summary>
		private KnowledgeLinkChartLayoutAlgorithm _algorithm;

		// Public properties
		/// <summary>
		/// The layout algorithm type.
		/// </summary>
		public KnowledgeLinkChartLayoutAlgorithm Algorithm
		{
			get
			{
				return _algorithm;
			}
			set
			{
				_algorithm = value;
				// The notification name "Algorithm" is the XML element name, which equals the
				// property name.
				RaisePropertyChanged(_xml_element_Algorithm);
			}
		}

		// XML Serialization
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements are tested first, and only an unclaimed element is compared with
			// "Algorithm".
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Algorithm)
			{
				_algorithm = reader.ReadBasicElement<KnowledgeLinkChartLayoutAlgorithm>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The algorithm follows all base elements in the written XML.
			writer.WriteElement(_xml_element_Algorithm, _algorithm);
		}

		// JSON Serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonSerializationSettings settings)
		{
			// call the base serialize first
			base.Serialize(jObject, settings);

			// then serialize our properties
			jObject[_json_property_algorithm] = _algorithm.ToString();
		}

		/// <summary>
		/// Serialize writes the algorithm as its member name, for example "Tree_LeftToRight", not
		/// its number. This reads the same "algorithm" key back, so renaming an enum member changes
		/// the JSON on both sides.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonDeserializationSettings settings)
		{
			// call the base deserialize first
			base.Deserialize(jObject, settings);

			// then deserialize our properties
			jObject.TrySetEnumMember(_json_property_algorithm, ref _algorithm);
		}

		// FromJson static convenience method
		/// <summary>
		/// Create a new instance of <see cref="CIMKnowledgeLinkChartLayout"/> from its JSON representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonDeserializationSettings"/> for deserialization.</param>
		/// <returns>A new instance of <see cref="CIMKnowledgeLinkChartLayout"/>.</returns>
		public static CIMKnowledgeLinkChartLayout FromJson(string json, Core.CIM.JsonDeserializationSettings settings = null)
			=> Core.CIM.JsonUtils.FromJson<CIMKnowledgeLinkChartLayout>(json, settings);

		// ToJson public method
		/// <summary>
		/// Returns the JSON representation of the instance.
		/// </summary>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonSerializationSettings"/> for serialization.</param>
		public override string ToJson(Core.CIM.JsonSerializationSettings settings = null)
			=> Core.CIM.JsonUtils.ToJson(this, settings);

		// Clone
		/// <summary>
		/// Create a CIM clone of this Knowledge Link Chart Layout.
		/// </summary>
		/// <returns>A copy of this Knowledge Link Chart Layout that shares no references.</returns>
		public CIMKnowledgeLinkChartLayout Clone()
			=> Core.CIM.JsonUtils.Clone<CIMKnowledgeLinkChartLayout>(this);
	}
}
