using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// The arguments of MetadataEditEvent: the item whose metadata changed (when known), what was done,
  /// and, where the sender has them, the changed metadata and its path.
  /// </summary>
  public class MetadataEditEventArgs : EventArgs
  {
    /// <summary>Who sent the event, where it is not the metadata editor itself.</summary>
    public enum SenderEnum
    {
      None,
      MetadataSynchronize,
      MapPropertyPage,
      ClassLayerMetadata
    }

    public MetadataEditEventArgs(MetadataEditEventAction action)
    {
      Action = action;
    }

    public MetadataEditEventArgs(Item item, MetadataEditEventAction action) : this(action)
    {
      Item = item;
    }

    public Item Item { get; }

    public MetadataEditEventAction Action { get; }

    /// <summary>The changed metadata, where the sender gives it.</summary>
    public string Metadata { get; set; }

    /// <summary>The path of the item or map member whose metadata changed.</summary>
    public string Path { get; set; }

    public bool IsFromEditor { get; set; }

    public bool IsFromSync { get; set; }

    public SenderEnum Sender { get; set; }
  }

  /// <summary>Published when an item's metadata was edited, saved, imported, upgraded or synchronized.</summary>
  public sealed class MetadataEditEvent : CompositePresentationEvent<MetadataEditEventArgs>
  {
    private MetadataEditEvent() { }
    public static SubscriptionToken Subscribe(Action<MetadataEditEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<MetadataEditEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<MetadataEditEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<MetadataEditEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<MetadataEditEvent>().Unregister(token);
    public static void Publish(MetadataEditEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<MetadataEditEvent>().Broadcast(args);
  }
}
