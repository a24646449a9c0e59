/*
 * Connection states Ready 1 through Closed 5, with Unknown declared last at 0.
 */
namespace ArcGIS.Core.Data.Realtime {
  public enum StreamingConnectionState {
    Ready = 1,
    Connecting,
    Open,
    Failed,
    Closed,
    Unknown = 0,
  }
}
