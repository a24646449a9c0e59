namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Structure with errors found with Event data
  /// </summary>
  public enum EventDataError
  {
    #region Values
    /// <summary>
    /// The event is expected to be punctual; it expected to have one times property correctly populated
    /// </summary>
    PunctualEventHasNoTime = 0,

    /// <summary>
    /// The event is expected to be durative; it expected to have both times properties correctly populated
    /// </summary>
    DurativeEventHasNoTime = 1,

    /// <summary>
    /// The event is expected to be durative; it expected to have both times properties correctly populated but one is missing
    /// </summary>
    DurativeEventHasOneMissingTime = 2,

    /// <summary>
    /// The event is expected to be durative; it expected to have both times properties correctly populated but one they are swapped
    /// </summary>
    DurativeEventHasSwappedTimes = 3
    #endregion
  }
}
