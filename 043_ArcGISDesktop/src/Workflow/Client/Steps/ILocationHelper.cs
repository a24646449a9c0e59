/*
 * Declares the map operations for a job's location: add it to a map, with an optional geometry
 * type and a read-only flag, getting a string back. It can also bookmark the location, clear it,
 * remove it together with a named bookmark, and read its geometry. Every member is asynchronous,
 * and each takes the Map it acts on.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Internal.CIM;
using System.Windows;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    internal interface ILocationHelper
    {
        Task RemoveLocationAndBookmark(string jobId, string locationURI, Map map, string bookmarkName);
        /// <summary>
        /// geomType is nullable, so callers can leave the geometry type unspecified.
        /// </summary>
        Task<string> AddLocationToMap(string jobId, Map map, GeometryType? geomType, bool readOnly);
        Task<string> CreateLocationBookmark(string jobId, Map map);
        Task<bool> ClearLocation(Map map);
        /// <summary>The job location's geometry in the map's spatial reference; null where the job has none or it cannot be read.</summary>
        Task<ArcGIS.Core.Geometry.Geometry> GetLocationGeometry(string jobId, JobLocation location, Map map);
    }
}
