/*
 * Defines the arguments and the aggregator-backed event for layout changes: the assembly builds a
 * LayoutEventArgs and calls the internal Publish, and handlers added through Subscribe receive it
 * until removed by action or by token.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Sent when a layout changes: its properties, its page (OldPage holds the page before the
  /// change) or its map series.
  /// </summary>
  public class LayoutEventArgs : EventArgs
  {
    /// <summary>
    /// oldPage is optional and stays null unless the caller passes the previous page.
    /// </summary>
    internal LayoutEventArgs(Layout layout, LayoutEventHint hint, CIMPage oldPage = null)
    {
      Layout = layout;
      Hint = hint;
      OldPage = oldPage;
    }

    /// <summary>
    /// All three properties are get-only, fixed by the constructor, so handlers share one
    /// unchanging snapshot.
    /// </summary>
    public Layout Layout { get; }

    public LayoutEventHint Hint { get; }

    public CIMPage OldPage { get; }
  }

  public sealed class LayoutEvent : CompositePresentationEvent<LayoutEventArgs>
  {
    /// <summary>
    /// Keep the returned token to remove this handler later through the token overload of
    /// Unsubscribe.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayoutEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayoutEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayoutEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutEvent>().Unregister(token);
    }

    internal static void Publish(LayoutEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutEvent>().Broadcast(args);
    }
  }
}
