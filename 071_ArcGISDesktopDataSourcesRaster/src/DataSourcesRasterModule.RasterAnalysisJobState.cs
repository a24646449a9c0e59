/*
 * Wraps three raster analysis job service calls as high-priority background tasks: fetching one
 * job's state, querying several jobs' states, and cancelling a job. The fetch deserializes the
 * service's JSON into a job state object, can reverse its message order, and yields null on any
 * failure. The query discards all exceptions, and the cancel returns the service's bool with no
 * exception handling.
 */
using System;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    public sealed partial class DataSourcesRasterModule
    {
        /// <summary>
        /// Retrieves the job info given a job ID
        /// </summary>
        internal static Task<RasterAnalysisJobStateInfo> GetRasterAnalysisJobStateInfoAsync(string jobId, bool latestMsgsOnTop = false)
        {
            // Runs off the caller's thread with no progress reporting.
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                RasterAnalysisJobStateInfo jobInfo = null;
                try
                {
                    var resultJson = RasterFunctionEditorService.GetRasterAnalysisJobStateInfo(jobId);
                    jobInfo = RFxEditorUtils.DeserializeJSONObject<RasterAnalysisJobStateInfo>(resultJson);
                    // Reversal happens only when the caller asks and a message list exists, so a
                    // null list stays null.
                    if (latestMsgsOnTop && jobInfo != null && jobInfo.Messages != null)
                        jobInfo.Messages = jobInfo.Messages.Reverse().ToList();
                }
                catch
                {
                    // Any failure in the service call or in deserialization becomes null, so
                    // callers must check for null rather than catch.
                    jobInfo = null;
                }

                return jobInfo;
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Queries for job states given a list of job IDs and a list of corresponding history item IDs
        /// </summary>
        internal static Task QueryRasterAnalysisJobsStateInfoAsync(
            string[] jobIDs, string[] historyItemIDs,
            BackgroundProgressor progressor)
        {
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    // Exceptions are swallowed, so the returned task completes normally even when
                    // the query fails.
                    RasterFunctionEditorService.QueryRasterAnalysisJobsStateInfo(jobIDs, historyItemIDs);
                }
                catch
                {
                }
            }, progressor);
        }

        /// <summary>
        /// With no try/catch here, a service exception faults the returned task.
        /// </summary>
        internal static Task<bool> CancelRasterAnalysisJobAsync(string jobId, string historyItemID = "")
        {
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                return RasterFunctionEditorService.CancelRasterAnalysisJob(jobId, historyItemID);
            }, BackgroundProgressor.None);
        }
    }
}
