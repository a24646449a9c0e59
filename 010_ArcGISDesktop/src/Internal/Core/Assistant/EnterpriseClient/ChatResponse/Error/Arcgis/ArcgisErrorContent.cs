/*
 * Error payload: a numeric code that is 0 when absent, a required message and an optional message
 * code.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Arcgis;

public sealed class ArcgisErrorContent
{
    public int Code { get; set; }

    public required string Message { get; set; }

    public string? MessageCode { get; set; }
}
