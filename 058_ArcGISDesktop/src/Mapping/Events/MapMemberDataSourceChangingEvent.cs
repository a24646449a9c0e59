using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map members whose data source is about to be replaced or removed; a subscriber may cancel.</summary>
  public sealed class MapMemberCancelEventsArgs : CancelEventArgs
  {
    public MapMemberCancelEventsArgs(IEnumerable<MapMember> mapMembers)
    {
      MapMembers = mapMembers?.ToList() ?? new List<MapMember>();
    }

    public IReadOnlyList<MapMember> MapMembers { get; }
  }

  /// <summary>
  /// Raised before the data source of map members is replaced or removed. Subscribers return a
  /// task, and the publisher awaits them all before the change goes ahead.
  /// </summary>
  public sealed class MapMemberDataSourceChangingEvent : AsyncPresentationEvent<MapMemberCancelEventsArgs>
  {
    public static SubscriptionToken Subscribe(Func<MapMemberCancelEventsArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapMemberDataSourceChangingEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapMemberDataSourceChangingEvent>().Unregister(token);
    }

    internal static Task PublishAsync(MapMemberCancelEventsArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapMemberDataSourceChangingEvent>().BroadcastAsync(args);
    }
  }
}
