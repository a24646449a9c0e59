using System;
using System.Collections.Concurrent;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Hands out the one instance of each event type (FrameworkApplication.EventAggregator.GetEvent):
  /// publishers and subscribers of an event meet on it. The event types hide their constructors,
  /// so the instance is made here on first request.
  /// </summary>
  public sealed class EventAggregator : IEventAggregator
  {
    private readonly ConcurrentDictionary<Type, EventBase> _events = new ConcurrentDictionary<Type, EventBase>();

    public TEventType GetEvent<TEventType>() where TEventType : EventBase
    {
      return (TEventType)_events.GetOrAdd(typeof(TEventType), type => (EventBase)Activator.CreateInstance(type, nonPublic: true));
    }
  }
}
