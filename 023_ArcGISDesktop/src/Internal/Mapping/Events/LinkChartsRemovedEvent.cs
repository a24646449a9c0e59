/*
 * Carries removed link charts from whoever removes them to their subscribers through the
 * application's event aggregator: Publish broadcasts one LinkChartEventArgs, and Subscribe
 * registers a handler whose token or action an Unsubscribe overload later takes to unregister it.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Tells which link charts a change concerns.
  /// </summary>
  public sealed class LinkChartEventArgs : EventArgs
  {
    public LinkChartEventArgs(LinkChart[] linkCharts)
    {
      // A null array becomes an empty one, so handlers can enumerate LinkCharts without a null
      // check.
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }
  }

  /// <summary>Occurs when link charts were removed from the project.</summary>
  public sealed class LinkChartsRemovedEvent : CompositePresentationEvent<LinkChartEventArgs>
  {
    /// <summary>
    /// Keep the returned token to unsubscribe later; keepSubscriberAlive goes to Register
    /// unchanged.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartsRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartsRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartsRemovedEvent>().Unregister(token);

    internal static void Publish(LinkChartEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartsRemovedEvent>().Broadcast(args);
  }
}
