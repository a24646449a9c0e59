/*
 * Describes one column of a query-generation schema: its name, field type, an alias that defaults
 * to empty rather than null, and an optional geometry definition.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class Field
{
    public required string Name { get; set; }

    public string Alias { get; set; } = string.Empty;

    public required esriFieldType FieldType { get; set; }

    public GeometryDef? GeometryDef { get; set; }
}
