/*
 * Describes a named index as a list of field names plus a flag for whether it is unique.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class FieldIndex
{
    public required string Name { get; set; }

    public required bool IsUnique { get; set; }

    public required string[] Fields { get; set; }
}
