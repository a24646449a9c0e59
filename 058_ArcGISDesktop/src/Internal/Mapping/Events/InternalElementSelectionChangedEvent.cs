using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Raised by a view when the selected elements of a container that it shows change; the arguments
  /// give the view (through <see cref="IElementSelectionChangedInternal"/>), so the layout and
  /// presentation views can tell their own selection changes from those of other views.
  /// </summary>
  public sealed class InternalElementSelectionChangedEvent : CompositePresentationEvent<ElementSelectionChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ElementSelectionChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<InternalElementSelectionChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ElementSelectionChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<InternalElementSelectionChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<InternalElementSelectionChangedEvent>().Unregister(token);

    internal static void Publish(ElementSelectionChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<InternalElementSelectionChangedEvent>().Broadcast(args);
  }
}
