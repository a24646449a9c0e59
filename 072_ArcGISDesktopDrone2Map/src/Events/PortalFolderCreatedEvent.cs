using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Told when a folder was created in the signed-in user's portal content.
/// </summary>
internal sealed class PortalFolderCreatedEvent : CompositePresentationEvent<EventArgs>
{
    public static void Publish()
    {
        FrameworkApplication.EventAggregator.GetEvent<PortalFolderCreatedEvent>().Broadcast(EventArgs.Empty);
    }
}
