using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Published after a project's options dialog applied changed options, with the project.
/// </summary>
internal sealed class ProjectProcessingOptionsChangedEvent : CompositePresentationEvent<DroneProjectEventArgs>
{
    public static void Publish(IDroneProject droneProject)
    {
        FrameworkApplication.EventAggregator.GetEvent<ProjectProcessingOptionsChangedEvent>().Broadcast(new DroneProjectEventArgs(droneProject));
    }
}
