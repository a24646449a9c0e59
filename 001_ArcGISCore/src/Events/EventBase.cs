namespace ArcGIS.Core.Events
{
  /// <summary>
  /// Base class of the events handed out by the event aggregator (IEventAggregator.GetEvent) and
  /// of the payloads that derive from it.
  /// </summary>
  public abstract class EventBase
  {
  }
}
