/*
 * Asks for SQL to be generated against the given schema. ExplainQuery starts as true and stays
 * true unless a caller sets it to false.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;

public sealed class SqlGenerationRequest : RequestContext
{
    public override RequestContextType GetKind() => RequestContextType.SqlGenerationRequest;

    public required SqlGenerationSchema SchemaInformation { get; set; }

    public bool ExplainQuery { get; set; } = true;
}
