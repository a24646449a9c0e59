/*
 * Gives the project view's layout requests an event of their own on the framework's event
 * aggregator; every static method asks the aggregator for the event again and forwards to
 * Register, Unregister or Broadcast.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>Asks the project view to change its layout for an item (open or close its details, show its description).</summary>
  public sealed class ProjectViewLayoutEvent : CompositePresentationEvent<ProjectViewLayoutEventArgs>
  {
    private ProjectViewLayoutEvent() { }
    public static SubscriptionToken Subscribe(Action<ProjectViewLayoutEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectViewLayoutEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectViewLayoutEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectViewLayoutEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectViewLayoutEvent>().Unregister(token);
    /// <summary>
    /// Public, unlike the portal events' internal Publish, so any assembly can ask for a layout
    /// change.
    /// </summary>
    public static void Publish(ProjectViewLayoutEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectViewLayoutEvent>().Broadcast(args);
  }
}
