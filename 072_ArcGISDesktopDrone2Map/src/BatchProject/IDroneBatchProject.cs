using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Project.Model;

namespace ArcGIS.Desktop.Drone2Map.BatchProject
{
    /// <summary>
    /// A batch project: a set of drone projects that are processed one after the other.
    /// </summary>
    internal interface IDroneBatchProject
    {
        string Name { get; }

        string ProjectFilePath { get; }

        IReadOnlyList<DroneProjectDetails> Projects { get; }
    }
}
