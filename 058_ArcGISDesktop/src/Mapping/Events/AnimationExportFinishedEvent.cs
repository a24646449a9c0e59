using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map view whose animation was exported, the file or folder it went to, and the error (empty when it succeeded).</summary>
  public sealed class AnimationExportFinishedEventArgs : EventArgs
  {
    internal AnimationExportFinishedEventArgs(MapView mapView, string filePath, string error)
    {
      MapView = mapView;
      FilePath = filePath;
      Error = error;
    }

    public MapView MapView { get; }

    public string FilePath { get; }

    public string Error { get; }
  }

  /// <summary>Raised when an export of an animation has finished.</summary>
  public sealed class AnimationExportFinishedEvent : CompositePresentationEvent<AnimationExportFinishedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<AnimationExportFinishedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<AnimationExportFinishedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<AnimationExportFinishedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<AnimationExportFinishedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<AnimationExportFinishedEvent>().Unregister(token);
    }

    internal static void Publish(AnimationExportFinishedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<AnimationExportFinishedEvent>().Broadcast(args);
    }
  }
}
