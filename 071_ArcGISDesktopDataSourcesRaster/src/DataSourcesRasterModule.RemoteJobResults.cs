/*
 * Static helpers that run remote job and portal service operations on behalf of the raster data
 * sources module, plus the module's handler for active portal changes. Each async method wraps a
 * matching call so that RemoteTaskProcessorService runs off the caller's thread, and most of them
 * return that service's result unchanged. Service item creation turns the service's JSON reply
 * into a dynamic object, and the image variant only chooses the service type string before
 * delegating. The portal change handler clears cached capability state and starts a refresh
 * without waiting for it.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    /// <summary>
    /// Root Module implementation for raster DataSources
    /// </summary>
    public sealed partial class DataSourcesRasterModule
    {
        #region Internal Methods

        /// <summary>
        /// Unlike the other wrappers here, this one passes an explicit normal TaskPriority to
        /// BackgroundTask.Run; it delegates to GetJobOutput, so failures come back as an empty
        /// string rather than a faulted task.
        /// </summary>
        internal static Task<string> GetJobOutputAsync(string portalURL, esriRemoteTaskType taskType, string taskName, string outputParamName, string jobID)
        {
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                return GetJobOutput(portalURL, taskType, taskName, outputParamName, jobID);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Any exception from the remote call is swallowed, so callers cannot tell a failed lookup
        /// from an output that is really empty.
        /// </summary>
        internal static string GetJobOutput(string portalURL, esriRemoteTaskType taskType, string taskName, string outputParamName, string jobID)
        {
            try
            {
                return RemoteTaskProcessorService.GetJobOutput(portalURL, taskType, taskName, outputParamName, jobID);
            }
            catch
            {
                return string.Empty;
            }
        }

        internal static Task<bool> IsServiceNameAvailableAsync(string portalURL, string serviceType, string name)
        {
            return BackgroundTask.Run(() =>
            {
                return RemoteTaskProcessorService.IsServiceNameAvailable(portalURL, serviceType, name);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Same check as IsServiceNameAvailableAsync with the service type fixed to
        /// c_serviceTypeImage.
        /// </summary>
        internal static Task<bool> IsImageServiceNameAvailableAsync(string portalURL, string name)
        {
            return BackgroundTask.Run(() =>
            {
                return RemoteTaskProcessorService.IsServiceNameAvailable(portalURL, c_serviceTypeImage, name);
            }, BackgroundProgressor.None);
        }

        internal static Task<bool> IsDataSourceAccessibleAsync(string portalURL, esriRemoteTaskType taskType, string dataSourceURI)
        {
            return BackgroundTask.Run(() =>
            {
                return RemoteTaskProcessorService.IsDataSourceAccessible(portalURL, taskType, dataSourceURI);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Gets a job result which is a portal service item.
        /// </summary>
        internal static Task<dynamic> CreateJobResultServiceItemAsync(string portalURL, string serviceType, string name, string desc, string tags, string folder, string sharingInfo, string folderId = "", string itemTitle = "")
        {
            return BackgroundTask.Run(() =>
            {
                return CreateJobResultServiceItem(portalURL, serviceType, name, desc, tags, folder, sharingInfo, folderId, itemTitle);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// The service takes itemTitle right after name and folderId after folder, so the arguments
        /// are reordered here relative to this method's own parameter list. The returned JSON text
        /// is deserialized into a dynamic object, and no exception is caught at this level.
        /// </summary>
        internal static dynamic CreateJobResultServiceItem(string portalURL, string serviceType, string name, string desc, string tags, string folder, string sharingInfo, string folderId = "", string itemTitle = "")
        {
            return RFxEditorUtils.DeserializeJSONObject<object>(RemoteTaskProcessorService.CreateJobResultServiceItem(portalURL, serviceType, name, itemTitle, desc, tags, folder, folderId, sharingInfo));
        }

        internal static Task<dynamic> CreateJobResultImageServiceItemAsync(string portalURL, string name, string desc, string tags, string folder, string sharingInfo, string folderId = "", string itemTitle = "", bool tilesOnly = false, bool imgColl = false)
        {
            return BackgroundTask.Run(() =>
            {
                return CreateJobResultImageServiceItem(portalURL, name, desc, tags, folder, sharingInfo, folderId, itemTitle, tilesOnly, imgColl);
            }, BackgroundProgressor.None);
        }

        internal static dynamic CreateJobResultImageServiceItem(string portalURL, string name, string desc, string tags, string folder, string sharingInfo, string folderId = "", string itemTitle = "", bool tilesOnly = false, bool imgColl = false)
        {
            // tilesOnly is tested first, so when tilesOnly and imgColl are both true the
            // tiles-only type wins; with both false the plain image service type is used.
            return CreateJobResultServiceItem(portalURL,
                                              tilesOnly ? c_serviceTypeImageTilesOnly :
                                              imgColl ? c_serviceTypeImageCollection : c_serviceTypeImage,
                                              name, desc, tags, folder, sharingInfo, folderId, itemTitle);
        }

        /// <summary>
        /// Runs on QueuedTask rather than BackgroundTask, unlike the other wrappers in this file.
        /// </summary>
        internal static Task<string> AddJobResultServiceToMapAsync(int repositoryID, string mapPath, string serviceURL)
        {
            return QueuedTask.Run(() =>
            {
                return RemoteTaskProcessorService.AddJobResultServiceToMap(repositoryID, mapPath, serviceURL);
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The three cached fields are set to null before the refresh starts so that values from
        /// the previous portal are not kept. The refresh task is discarded, so this handler returns
        /// without waiting for it, and any exception from it is not observed here.
        /// </summary>
        private void OnActivePortalChanged(ActivePortalChangeEventArgs obj)
        {
            _portalSharingPrivileges = null;
            _canDoRemoteOrthoMapping = null;
            _canDoRemoteRasterAnalysis = null;
            _ = RefreshActivePortalAsync();
        }
        #endregion
    }
}
