namespace ArcGIS.Desktop.Internal.Framework {
  public enum esriStreamingConnectionState {
    esriStreamingConnectionReady = 1,
    esriStreamingConnectionConnecting = 2,
    esriStreamingConnectionOpen = 3,
    esriStreamingConnectionFailed = 4,
    esriStreamingConnectionClosed = 5,
    /// <summary>
    /// Unknown is zero, so an uninitialized value of this enum reads as unknown.
    /// </summary>
    esriStreamingConnectionUnknown = 0
  }
}
