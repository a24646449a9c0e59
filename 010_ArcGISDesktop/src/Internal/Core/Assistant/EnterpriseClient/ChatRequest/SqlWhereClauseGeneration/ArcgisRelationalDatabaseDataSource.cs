/*
 * Data source that describes a database by its required esriConnectionDBMS platform and its field
 * array; the mitaDorStorage value is optional and stays null when unset.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class ArcgisRelationalDatabaseDataSource : DataSource
{
    public override DataSourceType GetDataSourceType()
    {
        return DataSourceType.ArcgisRelationalDatabaseDataSource;
    }

    public required esriConnectionDBMS DatabasePlatform { get; set; }

    public mitaDorStorage? GeometryStorage { get; set; }

    public required Field[] Fields { get; set; }
}
