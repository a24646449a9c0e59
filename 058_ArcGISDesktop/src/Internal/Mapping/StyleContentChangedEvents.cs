using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>What changed in a style: its path, the kind of change, the kind of item and the item's keys before and after (none when not told).</summary>
  public class StyleContentChangedEventArgs : EventArgs
  {
    public enum ChangeType
    {
      Add,
      ItemModified
    }

    public StyleContentChangedEventArgs(string stylePath, ChangeType change, StyleItemType itemType, string itemKey = null, string newItemKey = null)
    {
      StylePath = stylePath;
      Change = change;
      ItemType = itemType;
      ItemKey = itemKey;
      NewItemKey = newItemKey;
    }

    public string StylePath { get; }

    public ChangeType Change { get; }

    public StyleItemType ItemType { get; }

    public string ItemKey { get; }

    public string NewItemKey { get; }
  }

  /// <summary>Raised when items are added to a style or changed in it, so that open views of the style refresh.</summary>
  public class StyleContentChangedEvents : CompositePresentationEvent<StyleContentChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<StyleContentChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<StyleContentChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<StyleContentChangedEvents>().Unregister(token);
    }

    public static void Publish(StyleContentChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<StyleContentChangedEvents>().Broadcast(args);
    }
  }
}
