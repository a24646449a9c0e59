/*
 * Six data source kinds numbered 0 to 5, with Unknown last at 5.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum DataSourceType
  {
    FileSystemWorkspace,
    LocalDatabaseWorkspace,
    RemoteDatabaseWorkspace,
    InMemoryWorkspace,
    Service,
    Unknown,
  }
}
