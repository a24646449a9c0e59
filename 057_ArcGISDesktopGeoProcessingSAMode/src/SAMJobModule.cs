/*
 * Exposes two SAService calls as awaitable tasks: reading a job's status and adding a job's result
 * service to the map.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    public sealed class SAMJobModule
    {
        #region Internal
        internal static Task<esriOnlineSAMJobStatus> GetSAMJobStatusAsync(string jobId)
        {
            // Runs the status query at normal priority with no progressor, so no progress is shown
            // while it runs.
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                return GeoprocessingModule.SAService.GetImageServiceJobStatus(jobId);
            }, BackgroundProgressor.None, TaskContinuationOptions.None);
        }

        internal static Task AddJobResultServiceToMapAsync(INativePropertySet pProps)
        {
            // The map addition goes through QueuedTask rather than the background task used for
            // the status query.
            return QueuedTask.Run(() =>
            {
                GeoprocessingModule.SAService.AddJobResultServiceToMap(pProps);
            });
        }
        #endregion
    }
}
