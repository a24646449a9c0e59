using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>A locator is about to be added to the project; a subscriber can cancel the add.</summary>
  public class LocatorAddingEventArgs : CancelEventArgs
  {
  }

  /// <summary>Published before a locator is added to the project; the subscribers run one after the other.</summary>
  public sealed class LocatorAddingEvent : AsyncPresentationEvent<LocatorAddingEventArgs>
  {
    private LocatorAddingEvent() { }

    public static SubscriptionToken Subscribe(Func<LocatorAddingEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LocatorAddingEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<LocatorAddingEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<LocatorAddingEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<LocatorAddingEvent>().Unregister(token);

    internal static Task PublishAsync(LocatorAddingEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<LocatorAddingEvent>().BroadcastAsync(args);
  }

  /// <summary>A locator is about to be removed from the project; a subscriber can cancel the removal.</summary>
  public class LocatorRemovingEventArgs : CancelEventArgs
  {
    public LocatorRemovingEventArgs(Item item)
    {
      Item = item;
    }

    /// <summary>The locator's project item.</summary>
    public Item Item { get; }
  }

  /// <summary>Published before a locator is removed from the project; the subscribers run one after the other.</summary>
  public sealed class LocatorRemovingEvent : AsyncPresentationEvent<LocatorRemovingEventArgs>
  {
    private LocatorRemovingEvent() { }

    public static SubscriptionToken Subscribe(Func<LocatorRemovingEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LocatorRemovingEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<LocatorRemovingEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<LocatorRemovingEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<LocatorRemovingEvent>().Unregister(token);

    internal static Task PublishAsync(LocatorRemovingEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<LocatorRemovingEvent>().BroadcastAsync(args);
  }
}
