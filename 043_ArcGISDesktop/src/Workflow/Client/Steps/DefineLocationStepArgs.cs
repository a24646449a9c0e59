/*
 * Extends StepArgs with a map item and a geometry type for a location-definition step.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    internal class DefineLocationStepArgs : StepArgs
    {
        public ProItem LocationMap { get; set; }
        public GeometryType GeometryType { get; set; }

	}
}
