/*
 * Declares a proxy for a geoprocessing task run on a remote processing portal. It exposes the job
 * ID, task name, portal URL and task type. ExecuteAsync runs the task, reports events through a
 * callback and returns the GP result.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RemoteTask
{
    internal interface IRemoteTaskProxy
    {
        string JobID { get;}
        string TaskName { get; }
        string ProcessingPortalURL { get; }
        esriRemoteTaskType TaskType { get; }

        /// <summary>
        /// prevTaskJobID defaults to an empty string and queryProgress to false, so a plain call
        /// passes neither a previous job nor a progress request.
        /// </summary>
        Task<IGPResult> ExecuteAsync(RemoteTaskExecuteEventHandler callback,
            CancellationToken cancelToken,
            GPExecuteToolFlags flags,
            string prevTaskJobID = "",
            bool queryProgress = false);
    }

    /// <summary>
    /// The callback is raised with an event name and an untyped payload, so the receiver must cast
    /// o to whatever that event carries.
    /// </summary>
    public delegate void RemoteTaskExecuteEventHandler(string eventName, object o);
}
