/*
 * Models the JSON reply to a data quality request. DataQualityAPIResponse is a ResponseContext,
 * and GetKind lets a caller holding only the base type recognise it. Its Data list holds
 * containers that split results into schema insights and data insights. Each of these is a list of
 * DataQualityLayerData records, which carry SuggestedReviewerRuleInfo entries and a
 * SpatialReference.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse
{
    public class DataQualityAPIResponse : ResponseContext
    {
        [JsonPropertyName("data")]
        public List<DataQualityDataContainer> Data { get; set; }
        /// <summary>
        /// Typed as the base ResponseContext, so any subtype may sit here. Unlike Data, it has no
        /// JsonPropertyName, so its key follows the serializer's naming policy.
        /// </summary>
        public ResponseContext Context { get; set; }
        /// <summary>
        /// required means an object initializer that omits Message does not compile.
        /// </summary>
        public required string Message { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// The result is fixed per type and does not depend on what Data holds.
        /// </summary>
        public override ResponseContextType GetKind()
        {
            return ResponseContextType.DataQualityAPIResponse;
        }
    }

    public class DataQualityDataContainer
    {
        [JsonPropertyName("schema_insights")]
        public List<DataQualityLayerData> SchemaInsights { get; set; }
        [JsonPropertyName("data_insights")]
        public List<DataQualityLayerData> DataInsights { get; set; }
    }
    /// <summary>
    /// One shape serves both layer-level and field-level insights. Layer members such as
    /// geometry_type and field_names sit beside single-field members such as field_name and
    /// field_type, and any reference member the JSON omits stays null.
    /// </summary>
    public class DataQualityLayerData
    {
        [JsonPropertyName("webmap_id")]
        public string WebmapId { get; set; }

        [JsonPropertyName("dataset_id")]
        public string DatasetId { get; set; }

        [JsonPropertyName("layer_id")]
        public string LayerId { get; set; }

        [JsonPropertyName("layer_name")]
        public string LayerName { get; set; }

        [JsonPropertyName("suggested_reviewer_rules")]
        public List<SuggestedReviewerRuleInfo> SuggestedReviewerRules { get; set; }

        /// <summary>
        /// Typed as object, so with System.Text.Json these items arrive as JsonElement values, not
        /// strings.
        /// </summary>
        [JsonPropertyName("layer_subtypes")]
        public List<object> LayerSubtypes { get; set; }

        [JsonPropertyName("geometry_type")]
        public string GeometryType { get; set; }

        /// <summary>
        /// HasZ and HasM are value types, so an absent key reads as false and cannot be told apart
        /// from an explicit false.
        /// </summary>
        [JsonPropertyName("has_z")]
        public bool HasZ { get; set; }

        [JsonPropertyName("has_m")]
        public bool HasM { get; set; }

        [JsonPropertyName("spatial_reference")]
        public SpatialReference SpatialReference { get; set; }

        [JsonPropertyName("field_names")]
        public List<string> FieldNames { get; set; }

        [JsonPropertyName("domain_field_names")]
        public List<object> DomainFieldNames { get; set; }

        [JsonPropertyName("filtered_field_names")]
        public List<string> FilteredFieldNames { get; set; }

        [JsonPropertyName("filtered_domain_field_names")]
        public List<object> FilteredDomainFieldNames { get; set; }

        [JsonPropertyName("field_name")]
        public string FieldName { get; set; }

        [JsonPropertyName("field_type")]
        public string FieldType { get; set; }

        [JsonPropertyName("field_domain")]
        public string FieldDomain { get; set; }

        [JsonPropertyName("geometry_field_name")]
        public string GeometryFieldName { get; set; }

        /// <summary>
        /// Typed as object, so a string, an object or any other JSON shape fits here.
        /// </summary>
        [JsonPropertyName("error")]
        public object Error { get; set; }

        [JsonPropertyName("justification")]
        public string Justification { get; set; }

        [JsonPropertyName("example_configurations")]
        public Dictionary<string, object> ExampleConfigurations { get; set; }
    }
    /// <summary>
    /// An absent wkid or latestWkid reads as 0.
    /// </summary>
    public class SpatialReference
    {
        [JsonPropertyName("latestWkid")]
        public int LatestWkid { get; set; }

        [JsonPropertyName("wkid")]
        public int Wkid { get; set; }
    }
    public class SuggestedReviewerRuleInfo
    {
        [JsonPropertyName("reviewer_rule_name")]
        public string ReviewerRuleName { get; set; }

        [JsonPropertyName("reviewer_rule_type")]
        public int ReviewerRuleType { get; set; }

        /// <summary>
        /// Values must be JSON strings; with System.Text.Json, a number or nested value here fails
        /// deserialization.
        /// </summary>
        [JsonPropertyName("reviewer_rule_config_parameters")]
        public Dictionary<string, string> ReviewerRuleConfigParameters { get; set; }

        [JsonPropertyName("reviewer_rule_config_overview")]
        public string ReviewerRuleConfigOverview { get; set; }

        [JsonPropertyName("reviewer_rule_config_justification")]
        public string ReviewerRuleConfigJustification { get; set; }
    }

    /// <summary>
    /// Extended version of SuggestedReviewerRuleInfo that also carries a field name and a justification.
    /// </summary>
    public class SuggestedReviewerRuleInfoExt : SuggestedReviewerRuleInfo
    {
        /// <summary>
        /// These two members have no JsonPropertyName, so their keys follow the serializer's naming
        /// policy instead of the snake_case keys of the base.
        /// </summary>
        public string FieldName { get; set; }

        public string Justification { get; set; }
    }
}
