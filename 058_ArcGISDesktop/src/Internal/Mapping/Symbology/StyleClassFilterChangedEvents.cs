/*
 * Carries a change of the item kind that a style's view is filtered to through the application's
 * event aggregator. Static helpers register, unregister and broadcast on the aggregator's single
 * instance of this event, and the args give the new item kind and the style it applies to.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The kind of items that a style's view is filtered to changed (the style class drop-down publishes it).</summary>
  public class StyleClassFilterChangedEvents : CompositePresentationEvent<StyleClassFilterChangedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is handed to Register as given and is false unless the caller passes
    /// true.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<StyleClassFilterChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<StyleClassFilterChangedEvents>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<StyleClassFilterChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<StyleClassFilterChangedEvents>().Unregister(action);

    public static void Publish(StyleClassFilterChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<StyleClassFilterChangedEvents>().Broadcast(args);
  }

  public class StyleClassFilterChangedEventArgs : EventArgs
  {
    public StyleClassFilterChangedEventArgs(StyleItemType newItemType, StyleProjectItem style)
    {
      NewItemType = newItemType;
      Style = style;
    }

    public StyleItemType NewItemType { get; }

    public StyleProjectItem Style { get; }
  }
}
