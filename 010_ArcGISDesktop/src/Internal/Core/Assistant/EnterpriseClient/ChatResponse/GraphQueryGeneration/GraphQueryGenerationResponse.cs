/*
 * Response context that carries one required graph query string, tagged
 * GraphQueryGenerationResponse in the polymorphic "kind" property.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.GraphQueryGeneration;

public sealed class GraphQueryGenerationResponse : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.GraphQueryGenerationResponse;
    }

    public required string GraphQuery { get; set; }
}
