using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  /// <summary>
  /// Raised when the view shown in a map frame changes; subscribers receive the affected frame
  /// through the event arguments.
  /// </summary>
  internal class MapFrameViewChanged : CompositePresentationEvent<MapFrameViewChangedEventArgs>
  {

    /// <summary>
    /// Register a callback for when the view of a map frame changes
    /// </summary>
    /// <param name="action">The <see cref="System.Action{T}" /> delegate to register. 
    /// Can be null if keepSubscriberAlive is false.</param>
    /// <param name="keepSubscriberAlive">True if the reference should be strong or false if it should be weak</param>
    /// <returns>A token used to unregister the event.</returns>
    /// <remarks>Using a weak reference can cause the event subscriber to be garbage collected even if it still 
    /// listens to the event</remarks>
    public static SubscriptionToken Subscribe(Action<MapFrameViewChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapFrameViewChanged>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregisters all subscriptions with the matching <paramref name="action" />. 
    /// Does not matter if the subscription strongly subscribes.
    /// </summary>
    /// <param name="action">The <see cref="System.Action{T}" /> delegate to unregister.</param>
    public static void Unsubscribe(Action<MapFrameViewChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapFrameViewChanged>().Unregister(action);
    }

    /// <summary>
    /// Unregisters the subscription with the matching <paramref name="token" />.
    /// </summary>
    /// <param name="token">The <see cref="SubscriptionToken" /> returned by <see cref="Subscribe" />.</param>
    /// <remarks>
    /// Since tokens are always unique, only the event associated with the <paramref name="token" /> will be unregistered.
    /// </remarks>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapFrameViewChanged>().Unregister(token);
    }

    /// <summary>
    /// Broadcasts to every live subscription; weakly held subscribers that were already collected
    /// receive nothing.
    /// </summary>
    internal static void Publish(MapFrameViewChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapFrameViewChanged>().Broadcast(args);
    }
  }
  /// <summary>
  /// Carries the map frame whose view changed. The setter is private, so the frame is fixed at
  /// construction and handlers cannot swap it for later subscribers.
  /// </summary>
  internal class MapFrameViewChangedEventArgs : EventArgs
  {
    public MapFrameViewChangedEventArgs(MapFrame mapFrame)
    {
      // Stored as given; no null check is made, so handlers see whatever frame the publisher
      // passed.
      MapFrame = mapFrame;
    }

    /// <summary>
    /// Return the Map Frame
    /// </summary>
    public MapFrame MapFrame { get; private set; }
  }
}
