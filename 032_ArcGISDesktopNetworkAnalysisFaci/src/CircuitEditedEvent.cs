using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>A circuit was created or modified.</summary>
  internal sealed class CircuitEditedEventArgs : EventArgs
  {
  }

  /// <summary>Raised when the create circuit pane has stored a circuit, so that lists of circuits reload.</summary>
  internal sealed class CircuitEditedEvent : CompositePresentationEvent<CircuitEditedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<CircuitEditedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<CircuitEditedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<CircuitEditedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<CircuitEditedEvent>().Unregister(action);
    }

    internal static void Publish(CircuitEditedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<CircuitEditedEvent>().Broadcast(args);
    }
  }
}
