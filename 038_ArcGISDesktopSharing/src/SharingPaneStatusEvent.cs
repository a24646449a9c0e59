using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>The arguments of SharingPaneStatusEvent: the external sharing session, the pane's status and its job (-1: none).</summary>
  internal class SharingPaneStatusEventArgs : EventArgs
  {
    public SharingPaneStatusEventArgs(string sessionID, SharingPaneStatus status, int jobID = -1)
    {
      SessionID = sessionID;
      Status = status;
      JobID = jobID;
    }

    public string SessionID { get; }
    public SharingPaneStatus Status { get; }
    public int JobID { get; }
  }

  /// <summary>What the sharing pane tells about the share that an external sharing session asked for.</summary>
  internal sealed class SharingPaneStatusEvent : CompositePresentationEvent<SharingPaneStatusEventArgs>
  {
    private SharingPaneStatusEvent() { }
    public static SubscriptionToken Subscribe(Action<SharingPaneStatusEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<SharingPaneStatusEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<SharingPaneStatusEvent>().Unregister(token);
    public static void Publish(SharingPaneStatusEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<SharingPaneStatusEvent>().Broadcast(args);
  }
}
