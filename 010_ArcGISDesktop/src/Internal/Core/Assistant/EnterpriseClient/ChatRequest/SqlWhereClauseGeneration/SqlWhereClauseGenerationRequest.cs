/*
 * Request context that carries a data source description. ExplainQuery starts as true, so it is
 * sent as true unless the sender sets it to false.
 */
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

public sealed class SqlWhereClauseGenerationRequest : RequestContext
{
    public override RequestContextType GetKind()
    {
        return RequestContextType.SqlWhereClauseGenerationRequest;
    }

    public required DataSource DataSourceInformation { get; set; }

    public bool ExplainQuery { get; set; } = true;
}
