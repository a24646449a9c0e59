namespace ArcGIS.Core.Data.Realtime {
  /// <summary>
  /// Starts at 1, so 0 is unnamed. The two unsubscribed states are 2 and 3.
  /// </summary>
  public enum RealtimeCursorState {
    Subscribed = 1,
    /// <summary>
    /// The cursor was unsubscribed by the consumer (Dispose called or out-of-scope)
    /// </summary>
    UnsubscribedNormal,
    /// <summary>
    /// The cursor was unsubscribed by the provider due to capacity overload
    /// </summary>
    UnsubscribedCapacity,
  }
}
