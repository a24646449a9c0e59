/*
 * Data source described only by a required array of fields; the DataSource base tags it in JSON as
 * ArcgisFileDataSource.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class ArcgisFileDataSource : DataSource
{
    public override DataSourceType GetDataSourceType()
    {
        return DataSourceType.ArcgisFileDataSource;
    }

    public required Field[] Fields { get; set; }
}
