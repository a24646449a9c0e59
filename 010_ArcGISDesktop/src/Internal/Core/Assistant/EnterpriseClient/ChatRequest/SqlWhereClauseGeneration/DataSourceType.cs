/*
 * The relational database source is 0 and the default; the file source is 1.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

public enum DataSourceType
{
	ArcgisRelationalDatabaseDataSource = 0,
	ArcgisFileDataSource = 1
}
