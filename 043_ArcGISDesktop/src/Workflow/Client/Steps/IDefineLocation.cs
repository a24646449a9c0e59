/*
 * Declares a helper that saves a location drawn from a map under a lock descriptor, and that can
 * be switched on and off.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    internal interface IDefineLocation
    {
        /// <summary>
        /// The callback takes a GeometryType and answers with a bool, letting the caller decide for
        /// each geometry type.
        /// </summary>
        DefineLocationLocationResponse SaveLocation(Map map, LocationMapLockDescriptor descriptor, Func<GeometryType, bool> promptCallback);

        void ActivateState();
        
        void DeactivateState();
    }
}
