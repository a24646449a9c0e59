/*
 * Response context that carries one required SQL string; it is chosen when the incoming "kind" is
 * SqlGenerationResponse.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.SqlGeneration;

public sealed class SqlGenerationResponse : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.SqlGenerationResponse;
    }

    public required string Sql { get; set; }
}
