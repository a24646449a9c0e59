namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// The authentication kinds of a database connection by the codes that the connection service
  /// takes (DatabaseConnectionUtil.GetAuthenticationType gives them): the two of BigQuery.
  /// </summary>
  public enum DatabaseType
  {
    BigQueryUser = 4,
    BigQueryService = 5
  }
}
