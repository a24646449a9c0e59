namespace ArcGIS.Core.Data {
  /// <summary>
  /// Starts at 1: Date 1, Time 2, Timestamp 3.
  /// </summary>
  public enum SQLDateTimeType {
    Date = 1,
    Time,
    Timestamp,
    /// <summary>The date without its time of day: the SQL date type under the name the plug-in callers use.</summary>
    DateOnly = Date,
  }
}
