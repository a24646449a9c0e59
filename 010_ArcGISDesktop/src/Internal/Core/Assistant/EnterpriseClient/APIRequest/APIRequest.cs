/*
 * Request bodies for the assistant's API. APIRequest carries only a Message. DataQualityAPIRequest
 * adds the datasets and web map to check, a schema entry per layer
 * (LayerSchemaInfoForDataQuality), and field values per layer (LayerDataForDataQuality, which
 * holds one LayerFieldDataForDataQuality per field plus one for geometry).
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest
{
    public class APIRequest
    {
        public string Message { get; set; }
    }

    public sealed class DataQualityAPIRequest : APIRequest
    {
        /// <summary>
        /// All four members are required, so an object initializer must set each of them, though
        /// the lists may still be empty.
        /// </summary>
        public required List<string> datasets { get; set; }
        public required string webmap_id { get; set; }
        public required List<LayerSchemaInfoForDataQuality> layer_schemas { get; set; }
        public required List<LayerDataForDataQuality> layer_data { get; set; }
    }

    public sealed class LayerSchemaInfoForDataQuality
    {
        /// <summary>
        /// Defaults are empty strings and new collections, so a schema entry that is only partly
        /// filled carries empty values instead of nulls.
        /// </summary>
        public string layer_id { get; set; } = "";
        public string layer_name { get; set; } = "";
        public List<string> layer_subtypes { get; set; } = new List<string>();
        public string geometry_type { get; set; } = "";
        public bool has_z { get; set; }
        public bool has_m { get; set; }
        public Dictionary<string, object> spatial_reference { get; set; } = new Dictionary<string, object>();
        public List<string> field_names { get; set; } = new List<string>();
        public List<string> domain_field_names { get; set; } = new List<string>();
    }

    public class LayerFieldDataForDataQuality
    {
        public string field_name { get; set; } = string.Empty;
        public string field_type { get; set; } = string.Empty;
        public string field_domain { get; set; } = string.Empty;
        public List<string> field_data { get; set; } = new List<string>();
    }

    public class LayerDataForDataQuality
    {
        public string layer_id { get; set; } = string.Empty;
        public string layer_name { get; set; } = string.Empty;
        public List<LayerFieldDataForDataQuality> fields { get; set; } = new List<LayerFieldDataForDataQuality>();
        /// <summary>
        /// Starts as an empty field record, so it is never null unless a caller sets it so.
        /// </summary>
        public LayerFieldDataForDataQuality geometry_field { get; set; } = new LayerFieldDataForDataQuality();
    }
}
