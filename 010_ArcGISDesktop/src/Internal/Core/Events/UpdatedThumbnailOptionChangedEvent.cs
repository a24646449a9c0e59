using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The project's thumbnail option changed (the options page committed it).</summary>
  public sealed class UpdatedThumbnailOptionChangedEvent : CompositePresentationEvent<UpdatedThumbnailOptionChangedEventArgs>
  {
    internal static void Publish(UpdatedThumbnailOptionChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<UpdatedThumbnailOptionChangedEvent>().Broadcast(args);
  }
}
