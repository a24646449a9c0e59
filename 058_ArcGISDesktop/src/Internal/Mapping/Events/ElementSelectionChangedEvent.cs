using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Provides data for the element selection changed event: the container (a layout or a graphics
  /// layer) whose selected elements changed, and the view that shows it.
  /// </summary>
  public class ElementSelectionChangedEventArgs : EventArgs, IElementSelectionChangedInternal
  {
    internal ElementSelectionChangedEventArgs(View view, IElementContainer elementContainer)
    {
      View = view;
      ElementContainer = elementContainer;
    }

    /// <summary>The container whose selected elements changed.</summary>
    public IElementContainer ElementContainer { get; }

    internal View View { get; }

    View IElementSelectionChangedInternal.View => View;

    IElementContainer IElementSelectionChangedInternal.Container => ElementContainer;
  }

  /// <summary>
  /// Raised when the selected elements of a layout or graphics layer change.
  /// </summary>
  public sealed class ElementSelectionChangedEvent : CompositePresentationEvent<ElementSelectionChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ElementSelectionChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<ElementSelectionChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ElementSelectionChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<ElementSelectionChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<ElementSelectionChangedEvent>().Unregister(token);

    internal static void Publish(ElementSelectionChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<ElementSelectionChangedEvent>().Broadcast(args);
  }
}
