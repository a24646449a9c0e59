/*
 * Carries the map item to lock and open, and the geometry type the location must have.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal class DefineLocationStepArgs : StepArgs
    {
        public ProItem LocationMap { get; set; }
        public GeometryType GeometryType { get; set; }
    }
}
