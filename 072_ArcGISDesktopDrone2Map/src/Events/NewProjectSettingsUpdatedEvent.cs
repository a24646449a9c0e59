using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Published after the new project settings of the options are saved.
/// </summary>
internal sealed class NewProjectSettingsUpdatedEvent : CompositePresentationEvent<EventArgs>
{
    public static void Publish()
    {
        FrameworkApplication.EventAggregator.GetEvent<NewProjectSettingsUpdatedEvent>().Broadcast(EventArgs.Empty);
    }
}
