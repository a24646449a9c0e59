using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Editing.Events
{
  /// <summary>A split is about to write its features.</summary>
  public sealed class PreSplitEventArgs : EventArgs
  {
  }

  /// <summary>A split has written the new feature beside the existing one it was cut from.</summary>
  public sealed class SplitEventArgs : EventArgs
  {
    public SplitEventArgs(Feature existingFeature, Feature newFeature)
    {
      ExistingFeature = existingFeature;
      NewFeature = newFeature;
    }

    public Feature ExistingFeature { get; }
    public Feature NewFeature { get; }
  }

  /// <summary>Raised for a row of any table that an edit operation creates, changes or deletes.</summary>
  public sealed class RowEvent : RowEventBase
  {
    public static SubscriptionToken Subscribe(Action<RowChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<RowEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<RowEvent>().Unregister(token);
    }
  }

  /// <summary>Raised before a split writes its features.</summary>
  public sealed class PreSplitEvent : CompositePresentationEvent<PreSplitEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<PreSplitEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<PreSplitEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<PreSplitEvent>().Unregister(token);
    }

    internal static void Publish(PreSplitEventArgs args)
    {
      Model.EventAggregator.GetEvent<PreSplitEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised for each feature a split has written.</summary>
  public sealed class SplitEvent : CompositePresentationEvent<SplitEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SplitEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<SplitEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<SplitEvent>().Unregister(token);
    }

    internal static void Publish(SplitEventArgs args)
    {
      Model.EventAggregator.GetEvent<SplitEvent>().Broadcast(args);
    }
  }
}
