using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// What the define location step asks of its location writer: save the map's selection as the job's location
    /// (the callback decides, for the geometry type found, whether to go on), and the define location state.
    /// </summary>
    internal interface IDefineLocation
    {
        DefineLocationStepInfoResponseMessage SaveLocation(Map map, LocationMapLockDescriptor descriptor, Func<GeometryType, bool> promptCallback);
        void ActivateState();
        void DeactivateState();
    }
}
