/*
 * Synchronization is synchronous (0, the default) or asynchronous (1).
 */
namespace ArcGIS.Core.Data {
  public enum ServiceSynchronizationType { Synchronous, Asynchronous }
}
