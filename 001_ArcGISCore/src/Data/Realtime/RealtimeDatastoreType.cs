/*
 * A single realtime datastore kind, StreamService, with value 0.
 */
namespace ArcGIS.Core.Data.Realtime {
  public enum RealtimeDatastoreType { StreamService }
}
