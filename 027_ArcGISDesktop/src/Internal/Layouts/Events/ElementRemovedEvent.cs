/*
 * Defines the element-removed event for layouts. Its static helpers register, unregister and
 * broadcast through the application's event aggregator, and each call fetches the event from the
 * aggregator by type.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts.Events;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  internal class ElementRemovedEvent : CompositePresentationEvent<ElementsUpdatedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is passed straight to Register and defaults to false.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ElementsUpdatedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElementRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ElementsUpdatedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementRemovedEvent>().Unregister(action);
    }
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementRemovedEvent>().Unregister(token);
    }

    /// <summary>
    /// Subscribers get the same args object that the caller passes in.
    /// </summary>
    internal static void Publish(ElementsUpdatedEventArgs elementsUpdatedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementRemovedEvent>().Broadcast(elementsUpdatedEventArgs);
    }
  }

  /// <summary>What goes with the removal of elements (no subscriber reads more than that it happened).</summary>
  internal class ElementsUpdatedEventArgs : EventArgs
  {
  }
}
