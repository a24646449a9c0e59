/*
 * Five geodatabase kinds, FileSystem at 0 through Memory at 4.
 */
namespace ArcGIS.Core.Data {
  public enum GeodatabaseType { FileSystem, LocalDatabase, RemoteDatabase, Service, Memory }
}
