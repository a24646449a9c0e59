/*
 * Passes word of a changed selection setting through the application's event aggregator: every
 * helper fetches the one shared event from it and registers, unregisters or broadcasts there.
 * Subscribe returns a token, and either that token or the same action handed to Subscribe ends the
 * subscription.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The selection setting that changed.</summary>
  public sealed class SelectionSettingsEventArgs : EventArgs
  {
    public SelectionSettingsEventArgs(SelectionProperty propertyName)
    {
      PropertyName = propertyName;
    }

    public SelectionProperty PropertyName { get; }
  }

  /// <summary>Raised when a selection setting changes (the views take it into their viewers).</summary>
  public sealed class SelectionSettingsChangedEvents : CompositePresentationEvent<SelectionSettingsEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SelectionSettingsEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SelectionSettingsChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<SelectionSettingsEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SelectionSettingsChangedEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SelectionSettingsChangedEvents>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only code of this assembly raises the event; each registered action gets the
    /// same args object.
    /// </summary>
    internal static void Publish(SelectionSettingsEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SelectionSettingsChangedEvents>().Broadcast(args);
    }
  }
}
