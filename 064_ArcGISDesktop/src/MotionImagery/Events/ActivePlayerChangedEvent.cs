using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.MotionImagery.Events
{
  /// <summary>
  /// The active player changed: the player of the pane that became active (null when that pane
  /// holds none) and the one of the pane before.
  /// </summary>
  public class ActivePlayerChangedEventArgs : EventArgs
  {
    public ActivePlayerChangedEventArgs(Player incomingPlayer, Player outgoingPlayer)
    {
      IncomingPlayer = incomingPlayer;
      OutgoingPlayer = outgoingPlayer;
    }

    public Player IncomingPlayer { get; }

    public Player OutgoingPlayer { get; }
  }

  /// <summary>Raised when the active pane's player changes.</summary>
  public sealed class ActivePlayerChangedEvent : CompositePresentationEvent<ActivePlayerChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ActivePlayerChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ActivePlayerChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ActivePlayerChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActivePlayerChangedEvent>().Unregister(action);
    }

    internal static void Publish(ActivePlayerChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActivePlayerChangedEvent>().Broadcast(args);
    }
  }
}
