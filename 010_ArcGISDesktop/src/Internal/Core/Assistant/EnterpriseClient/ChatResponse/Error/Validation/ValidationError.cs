/*
 * Validation failure body: a required array of entries, each with a required message string and a
 * required type string.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Validation;

public sealed class ValidationError
{
    public required ValidationErrorContent[] Detail { get; set; }
}

public sealed class ValidationErrorContent
{
    public required string Msg { get; set; }

    public required string Type { get; set; }
}
