/*
 * Holds the standard Pro project and a drone batch project as event data, set once at construction
 * and read-only to consumers afterwards.
 */
using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;
internal sealed class D2MBatchProjectChangingEventArgs : EventArgs
{
    public Core.Project Project { get; private set; }
    public IDroneBatchProject DroneBatchProject { get; private set; }

    /// <summary>
    /// Both arguments are stored as given, without null checks.
    /// </summary>
    public D2MBatchProjectChangingEventArgs(Core.Project proProject, IDroneBatchProject batchProject)
    {
        this.Project = proProject;
        this.DroneBatchProject = batchProject;
    }
}
