namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

/// <summary>
/// The numbers have gaps and must keep their exact values, because they are matched by number.
/// </summary>
public enum esriConnectionDBMS
{
	esriDBMS_Oracle = 1,
	esriDBMS_SQLServer = 3,
	esriDBMS_DB2 = 4,
	esriDBMS_PostgreSQL = 5,
	esriDBMS_Teradata = 7,
	esriDBMS_SQLite = 8,
	esriDBMS_Hana = 9,
	esriDBMS_Dameng = 11,
	esriDBMS_BigQuery = 12,
	esriDBMS_Redshift = 13,
	esriDBMS_Snowflake = 14
}
