namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

/// <summary>
/// The numbers select how geometry is stored, so reordering the members would change their meaning.
/// </summary>
public enum mitaDorStorage
{
	// If storing in other than a geodatabase, use the following values to specify spatial representation.
	mitaDorStorageBinary = 0,
	mitaDorStorageLOB = 1,
	mitaDorStorageWKB = 2,
	mitaDorStorageST = 3,
	mitaDorStorageSDO = 4,
	mitaDorStoragePostGIS = 5,
	mitaDorStorageMSSQLGeometry = 6,
	mitaDorStorageMSSQLGeography = 7,
	mitaDorStoragePostGISGeography = 8,
	mitaDorStorageSnowflakeGeography = 9,
	mitaDorStorageSnowflakeGeometry = 10,
	mitaDorStorageRedshiftGeometry = 11
}
