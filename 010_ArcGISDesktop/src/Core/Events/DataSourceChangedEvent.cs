using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core.Events
{
  /// <summary>The data source (its connection path) whose version or connection changed.</summary>
  public sealed class DataSourceChangedEventArgs : EventArgs
  {
    public DataSourceChangedEventArgs(string dataSource)
    {
      DataSource = dataSource;
    }

    public string DataSource { get; }
  }

  /// <summary>Raised when a data source of the project changes version or connection.</summary>
  public sealed class DataSourceChangedEvent : CompositePresentationEvent<DataSourceChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<DataSourceChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<DataSourceChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<DataSourceChangedEvent>().Unregister(token);
    }

    public static void Publish(DataSourceChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<DataSourceChangedEvent>().Broadcast(args);
    }
  }
}
