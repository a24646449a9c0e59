namespace ArcGIS.Core.Data.Realtime {
  /// <summary>
  /// Starts at 1. PreExisting is 3.
  /// </summary>
  public enum RealtimeRowSource {
    /// <summary>
    /// A new row was created by the stream service (provider) after the cursor was opened
    /// </summary>
    EventInsert = 1,
    /// <summary>
    /// A new row was deleted by the stream service (provider) after the cursor was opened
    /// </summary>
    EventDelete,
    /// <summary>
    /// An 'existing' row created by the the stream service (provider) when the cursor was opened
    /// </summary>
    PreExisting,
  }
}
