namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The authentication kinds of a Redshift connection by the codes that the connection service
  /// takes (DatabaseConnectionUtil.GetAuthenticationType gives them).
  /// </summary>
  public enum RedshiftAuthenticationType
  {
    DBMS = 1,
    AWSIAM = 8
  }
}
