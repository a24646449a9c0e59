using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.MotionImagery.Events
{
  /// <summary>
  /// A product (a metadata file, features, frames...) of a video was started or finished: Minimum
  /// is the video time its export started at, Maximum the time it ended at.
  /// </summary>
  public class MotionImageryProductCreatedEventArgs : EventArgs
  {
    public MotionImageryProductCreatedEventArgs(MotionImageryProductType type, string videoURI)
    {
      Type = type;
      VideoURI = videoURI;
    }

    public MotionImageryProductType Type { get; }

    public string VideoURI { get; }

    public string Label { get; init; }

    public TimeSpan? Minimum { get; init; }

    public TimeSpan? Maximum { get; init; }
  }

  /// <summary>Raised when a player creates a product of its video.</summary>
  public sealed class MotionImageryProductCreatedEvent : CompositePresentationEvent<MotionImageryProductCreatedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MotionImageryProductCreatedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MotionImageryProductCreatedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MotionImageryProductCreatedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MotionImageryProductCreatedEvent>().Unregister(action);
    }

    internal static void Publish(MotionImageryProductCreatedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MotionImageryProductCreatedEvent>().Broadcast(args);
    }
  }
}
