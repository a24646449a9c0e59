namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>What the add event view adds (a point or line event, one or several) or whether events are replaced.</summary>
  public enum AddEventType
  {
    singlePointEvent,
    singleLineEvent,
    multiplePointEvents,
    multipleLineEvents,
    replaceEvents
  }
}
