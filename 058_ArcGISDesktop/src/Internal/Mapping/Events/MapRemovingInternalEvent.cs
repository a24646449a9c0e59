using System;
using System.Threading.Tasks;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

  /// <summary>The path (URI) of a map about to be removed from the project.</summary>
  public sealed class MapRemovingInternalEventArgs : EventArgs
  {
    public MapRemovingInternalEventArgs(string mapPath)
    {
      MapPath = mapPath;
    }

    public string MapPath { get; }
  }

  /// <summary>Raised while a map project item is being removed, before it leaves the project; subscribers return a task.</summary>
  public sealed class MapRemovingInternalEvent : AsyncPresentationEvent<MapRemovingInternalEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<MapRemovingInternalEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<MapRemovingInternalEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<MapRemovingInternalEventArgs, Task> action) =>
      Model.EventAggregator.GetEvent<MapRemovingInternalEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      Model.EventAggregator.GetEvent<MapRemovingInternalEvent>().Unregister(token);

    internal static Task PublishAsync(MapRemovingInternalEventArgs args) =>
      Model.EventAggregator.GetEvent<MapRemovingInternalEvent>().BroadcastAsync(args);
  }
}
