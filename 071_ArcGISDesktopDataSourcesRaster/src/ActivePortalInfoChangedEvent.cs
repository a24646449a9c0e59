using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The active portal's information after the user changed portals (or signed in as another user).</summary>
  internal class ActivePortalInfoChangedEventArgs : EventArgs
  {
    public ActivePortalInfoChangedEventArgs(IActivePortalInfo portalInfo)
    {
      PortalInfo = portalInfo;
    }

    public IActivePortalInfo PortalInfo { get; }
  }

  /// <summary>
  /// Raised when the active portal's information changes, so the pages that offer portal-based
  /// processing update what they offer.
  /// </summary>
  internal sealed class ActivePortalInfoChangedEvent : CompositePresentationEvent<ActivePortalInfoChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ActivePortalInfoChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<ActivePortalInfoChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ActivePortalInfoChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<ActivePortalInfoChangedEvent>().Unregister(action);

    internal static void Publish(ActivePortalInfoChangedEventArgs eventArgs) =>
      FrameworkApplication.EventAggregator.GetEvent<ActivePortalInfoChangedEvent>().Broadcast(eventArgs);
  }
}
