/*
 * Lets an error arrive as a response context tagged ArcgisErrorAsContext, using the same content
 * shape as ArcgisError.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Arcgis;

public sealed class ArcgisErrorAsContext : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.ArcgisErrorAsContext;
    }

    public required ArcgisErrorContent Error { get; set; }
}
