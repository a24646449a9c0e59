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
	esriDBMS_Snowflake = 14,
	// The names of another version of this enum that the query layer assistant checks the workspace's platform
	// against; no file gives their numbers.
	esriDBMS_SQLIte = 2300,
	esriDBMS_Postgre = 2301,
	esriDBMS_InMemory = 2302,
	esriDBMS_SAP_HANA = 2303,
	esriDBMS_CP_DB2 = 2304,
	esriDBMS_DataBrics = 2305,
	esriDBMS_Kx_kdb = 2306
}
