/*
 * Publishes a scene layer package output as a portal scene service in two steps: the file is
 * uploaded as an item through the base class, then that item is published under the service name.
 * One error result is made up front, and each failed step returns it with its own message. Only a
 * successful publish builds a new result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Sharing
{
    /// <summary>
    /// Shares a scene layer package output (mesh or point cloud): the package is uploaded and
    /// published as a hosted scene layer.
    /// </summary>
    internal class SceneLayerShareService : ShareServiceBase
    {
        /// <summary>
        /// Lazy builds the single instance on first use of Instance; the private constructor keeps
        /// it the only one.
        /// </summary>
        private static readonly Lazy<SceneLayerShareService> _instance = new Lazy<SceneLayerShareService>(() => new SceneLayerShareService());

        public static SceneLayerShareService Instance => _instance.Value;

        private SceneLayerShareService()
        {
        }

        /// <summary>
        /// Gaussian splats are published as 3D tiles services, which only the arcgis.com portals
        /// host: the active portal must be one of them.
        /// </summary>
        public bool CanShareGaussianSplatsToActivePortal()
        {
            // No active portal gives false. The host is matched as a case-insensitive suffix, so
            // subdomains pass too.
            var portalUri = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri;
            return portalUri != null && portalUri.Host.EndsWith("arcgis.com", StringComparison.OrdinalIgnoreCase);
        }

        public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            var response = new PublishServiceResult { IsError = true, ShareItem = shareItem };
            if (shareItemParameters is not SceneLayerShareItemParameters)
            {
                response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return response;
            }

            // A share item of another type, or one with no output, gives a null path.
            // File.Exists(null) is false, so it takes the missing-file branch.
            string packagePath = (shareItem as OutputProductShareItem)?.Output?.OutputPath;
            if (!File.Exists(packagePath))
            {
                Drone2MapLogger.Error("Cannot create scene layer package item. Output product is null.");
                response.Message = Properties.Sharing.CouldNotUploadSceneLayerPackage;
                return response;
            }

            var uploadItemResponse = await CreateItemFromFilePathAsync(packagePath, shareItemParameters, token);
            var itemId = uploadItemResponse?.ItemId;
            // Progress turns indeterminate as soon as the upload returns, whatever its outcome.
            DroneProcessingProgressChangedEvent.Publish(DroneProcessingProgressChangedArgs.Indeterminate);
            // Cancellation is checked before the item id, so a cancelled upload is reported as
            // cancelled, not as failed.
            if (token.IsCancellationRequested)
            {
                response.WasCancelled = true;
                response.Message = Properties.Sharing.JobWasCancelled;
                return response;
            }
            if (string.IsNullOrWhiteSpace(itemId))
            {
                LogErrorMessages(uploadItemResponse?.Error);
                response.Message = Properties.Sharing.CouldNotUploadSceneLayerPackage;
                return response;
            }

            var name = GetServiceName(shareItem, shareItemParameters);
            var portal = ArcGISPortalManager.Current.GetPortal(shareItemParameters.PortalUri);
            // ValidatePublish returns a pass flag and, on failure, the message handed back to the
            // caller.
            var validateTuple = await ValidatePublish(itemId, name, portal);
            if (!validateTuple.Item1)
            {
                response.Message = validateTuple.Item2;
                return response;
            }

            // OnAfterPublishAsync runs after any answer, error or not, but an exception thrown
            // earlier skips it.
            try
            {
                await OnBeforePublishAsync(name);
                // A name Mesh_1 is sent as the single form field
                // publishParameters={"name":"Mesh_1"}.
                var publishParams = new Dictionary<string, string>
                {
                    { "publishParameters", JsonConvert.SerializeObject(new Dictionary<string, object> { { "name", name } }) }
                };
                var publishResult = await ServerRequestIO.Instance.PublishServiceAsync(portal, itemId, "scenePackage", shareItemParameters, publishParams);
                bool isError = await CheckPublishServiceResponseForErrorAsync(publishResult);
                await OnAfterPublishAsync();
                if (!isError)
                {
                    var result = await HandlePublishResponseAsync(shareItem, shareItemParameters, publishResult);
                    // The first service in the response, or null when it lists none.
                    result.Service = publishResult.Services?.FirstOrDefault();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }

            // Error responses and exceptions both end here with one general message.
            response.Message = Properties.Sharing.ThereWasAnErrorPublishingTheService;
            return response;
        }
    }
}
