/*
 * Numbers the states of a streaming connection, with 0 for an unknown state.
 */
namespace ArcGIS.Desktop.Internal.Framework {
  public enum esriStreamingConnectionState {
    esriStreamingConnectionReady = 1,
    esriStreamingConnectionConnecting = 2,
    esriStreamingConnectionOpen = 3,
    esriStreamingConnectionFailed = 4,
    esriStreamingConnectionClosed = 5,
    // the names the workflow client's socket reads the same states by
    esriStreamingConnectionState_Open = esriStreamingConnectionOpen,
    /// <summary>
    /// These aliases share the values 3, 4 and 5 with the members above, so a comparison gives the
    /// same result under either name.
    /// </summary>
    esriStreamingConnectionState_Failed = esriStreamingConnectionFailed,
    esriStreamingConnectionState_Closed = esriStreamingConnectionClosed,
    /// <summary>
    /// Zero is the default of an uninitialized field of this type, so such a field reads as
    /// unknown.
    /// </summary>
    esriStreamingConnectionUnknown = 0
  }
}
