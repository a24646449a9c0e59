/*
 * Carries a timeline selection to listeners through the framework event aggregator. The args hold
 * the map URI, the selected object IDs for each map member, and the modifier keys held during the
 * selection. The event class's static helpers wrap the aggregator, so callers never fetch the
 * event themselves. Publishing is internal to the assembly, while subscribing and unsubscribing
 * are public.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
  /// <summary>
  /// Provides data for the <see cref="TimelineSelectionChangedEvent"/>.
  /// </summary>
  internal sealed class TimelineSelectionChangedEventArgs : EventBase
  {
    /// <summary>
    /// The dictionary is stored as given, not copied.
    /// </summary>
    public TimelineSelectionChangedEventArgs(string mapURI, Dictionary<MapMember, List<long>> dictionaryMapMember2OIDs, ModifierKeys keys)
    {
      MapURI = mapURI;
      DictionaryMapMember2OIDs = dictionaryMapMember2OIDs;
      Keys = keys;
    }

    /// <summary>
    /// Lets listeners tell a plain selection from one made with modifier keys such as Ctrl or
    /// Shift.
    /// </summary>
    public ModifierKeys Keys { get; }
    /// <summary>
    /// Object IDs for each map member, grouped by the layer or table they belong to.
    /// </summary>
    public Dictionary<MapMember, List<long>> DictionaryMapMember2OIDs { get; }

    /// <summary>
    /// Identifies which map the selection applies to.
    /// </summary>
    public string MapURI { get; }
  }

  internal sealed class TimelineSelectionChangedEvent : CompositePresentationEvent<TimelineSelectionChangedEventArgs>
  {
    /// <summary>
    /// Returns a token that can later be passed to the token overload of Unsubscribe. With the
    /// default false, the subscriber is not held alive by the aggregator.
    /// </summary>
    public static SubscriptionToken Subscribe(System.Action<TimelineSelectionChangedEventArgs> action, bool keepSubscriberReferenceAlive = false)
    {
      return FrameworkApplication.EventAggregator
        .GetEvent<TimelineSelectionChangedEvent>()
        .Register(action, keepSubscriberReferenceAlive);
    }

    /// <summary>
    /// Removes a subscription by the same delegate that was registered.
    /// </summary>
    public static void Unsubscribe(System.Action<TimelineSelectionChangedEventArgs> subscriber)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineSelectionChangedEvent>()
        .Unregister(subscriber);
    }

    /// <summary>
    /// Removes a subscription by the token that Subscribe returned.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineSelectionChangedEvent>()
        .Unregister(token);
    }

    /// <summary>
    /// Delivers the payload to every current subscriber of this event.
    /// </summary>
    internal static void Publish(TimelineSelectionChangedEventArgs payload)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineSelectionChangedEvent>()
        .Broadcast(payload);
    }
  }
}
