/*
 * Response context that carries a single required SQL where clause string, matched by the "kind"
 * value SqlWhereClauseGenerationResponse.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.SqlWhereClauseGeneration;

public sealed class SqlWhereClauseGenerationResponse : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.SqlWhereClauseGenerationResponse;
    }

    public required string SqlWhereClause { get; set; }
}
