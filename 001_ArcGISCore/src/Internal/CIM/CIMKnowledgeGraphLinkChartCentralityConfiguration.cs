/*
 * Holds three settings for centrality in a link chart: how relationships are interpreted, a
 * multiedge factor and a normalization choice. It maps them to XML elements and JSON keys. The
 * factor starts at 1.0, and the two enums start at their zero-valued members. JSON writes both
 * enums as their member names through ToString and reads them back through TrySetEnumMember. The
 * factor instead goes through AddValueProperty together with the same 1.0 the field starts with.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents the configuration settings for computing knowledge graph centrality in the link chart.
	/// </summary>
	public class CIMKnowledgeGraphLinkChartCentralityConfiguration : CIMObject
	{
		private const string _xml_element_RelationshipsInterpretation = "RelationshipsInterpretation";
		private const string _xml_element_MultiedgeFactor = "MultiedgeFactor";
		private const string _xml_element_Normalization = "Normalization";
		/// <summary>
		/// JSON keys are the XML element names with a lower-case first letter; reading depends on
		/// these exact spellings.
		/// </summary>
		private const string _json_property_relationshipsInterpretation = "relationshipsInterpretation";
		private const string _json_property_multiedgeFactor = "multiedgeFactor";
		private const string _json_property_normalization = "normalization";

		#region  Private Members
		/// <summary>
		/// Starts at the enum's zero-valued member until set or read.
		/// </summary>
		private CentralityRelationshipInterpretation _relationshipsInterpretation;
		/// <summary>
		/// XML input without a MultiedgeFactor element leaves this at 1.0, because reading only
		/// assigns fields whose element is present.
		/// </summary>
		private double _multiedgeFactor = 1.0d;
		private CentralityScoresNormalization _normalization;
		#endregion

		public CentralityRelationshipInterpretation RelationshipsInterpretation
		{
			get => _relationshipsInterpretation;
			set
			{
				_relationshipsInterpretation = value;
				RaisePropertyChanged(_xml_element_RelationshipsInterpretation);
			}
		}

		public double MultiedgeFactor
		{
			get => _multiedgeFactor;
			set
			{
				_multiedgeFactor = value;
				RaisePropertyChanged(_xml_element_MultiedgeFactor);
			}
		}

		public CentralityScoresNormalization Normalization
		{
			get => _normalization;
			set
			{
				_normalization = value;
				RaisePropertyChanged(_xml_element_Normalization);
			}
		}

		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first, then this class's three names in turn; each match
			// reads its value and returns true.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_RelationshipsInterpretation)
			{
				_relationshipsInterpretation = reader.ReadBasicElement<CentralityRelationshipInterpretation>();
				return true;
			}
			if (reader.Name == _xml_element_MultiedgeFactor)
			{
				// Read as a double straight into the field, so no change notification is raised
				// during load.
				_multiedgeFactor = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Normalization)
			{
				_normalization = reader.ReadBasicElement<CentralityScoresNormalization>();
				return true;
			}

			// Any other element name is left for the caller to deal with.
			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The three elements are always written in this order after the base's elements,
			// including enums at their default member.
			writer.WriteElement(_xml_element_RelationshipsInterpretation, _relationshipsInterpretation);
			writer.WriteElement(_xml_element_MultiedgeFactor, _multiedgeFactor);
			writer.WriteElement(_xml_element_Normalization, _normalization);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enum is written as its member name, so renaming an enum member changes the JSON
			// text and breaks reading older output by name.
			jObject[_json_property_relationshipsInterpretation] = _relationshipsInterpretation.ToString();
			// The 1.0 passed here is the same value the field is initialized with.
			jObject.AddValueProperty(_json_property_multiedgeFactor, _multiedgeFactor, 1.0d);
			jObject[_json_property_normalization] = _normalization.ToString();
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Enum text is read back by name into the field by reference, matching the ToString
			// form used on write.
			jObject.TrySetEnumMember(_json_property_relationshipsInterpretation, ref _relationshipsInterpretation);
			jObject.TrySetSimpleMember(_json_property_multiedgeFactor, ref _multiedgeFactor);
			jObject.TrySetEnumMember(_json_property_normalization, ref _normalization);
		}
		#endregion

		#region Factory methods
		public static CIMKnowledgeGraphLinkChartCentralityConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Builds a new instance from JSON text through the generic extension, typed as this
			// class.
			return json.FromJson<CIMKnowledgeGraphLinkChartCentralityConfiguration>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphLinkChartCentralityConfiguration Clone()
		{
			// Returns a typed copy through the generic Clone extension.
			return this.Clone<CIMKnowledgeGraphLinkChartCentralityConfiguration>();
		}
		#endregion
	}
}
