/*
 * Wrapper whose only member is the required error content object.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Arcgis;

public sealed class ArcgisError
{
    public required ArcgisErrorContent Error { get; set; }
}
