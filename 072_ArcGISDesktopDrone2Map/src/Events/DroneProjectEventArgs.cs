using ArcGIS.Desktop.Drone2Map.Project;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Names the drone project that an event is about.
/// </summary>
internal sealed class DroneProjectEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public DroneProjectEventArgs(IDroneProject droneProject)
    {
        DroneProject = droneProject;
    }
}
