/*
 * Publishes an item as a hosted tile layer. PublishAsync runs on a worker thread and requires tile
 * layer parameters. It has the subclass build a tile package, uploads the package as a portal
 * item, then deletes the local file. Next it validates publishing that item under the service name
 * and publishes it as a compact or classic tile package service. Each failure returns the result
 * created with IsError set and a message. Cancellation is checked after packaging and after
 * upload.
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
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// Publishes a product as a hosted tile layer: a subclass makes the tile package, which is
    /// uploaded and published from its package item.
    /// </summary>
    internal abstract class TileLayerShareServiceBase : ShareServiceBase
    {
        /// <summary>
        /// Whether the published tile layer is asked to resample tiles for levels it has none of.
        /// </summary>
        protected virtual bool SetResamplingMethodOnPublish => true;

        /// <summary>
        /// A null response is treated by PublishAsync as a cancellation, the same as WasCancelled.
        /// </summary>
        protected abstract Task<TilePackageCreationResponse> GenerateTilePackageAsync(IShareItem item, IShareItemParameters itemParameters, CancellationToken token);

        public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            // This result stays an error; only a successful publish returns the one
            // HandlePublishResponseAsync builds.
            var response = new PublishServiceResult { IsError = true, ShareItem = shareItem };
            if (shareItemParameters is not TileLayerShareItemParameters tileParams)
            {
                response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return response;
            }

            var package = await GenerateTilePackageAsync(shareItem, shareItemParameters, token);
            if (package == null || package.WasCancelled || token.IsCancellationRequested)
            {
                response.WasCancelled = true;
                response.Message = Properties.Sharing.JobWasCancelled;
                return response;
            }
            // A package marked successful whose file is missing still fails; the package's own
            // message is preferred over the generic one.
            if (!package.IsSuccess || !File.Exists(package.TilePackagePath))
            {
                response.Message = package.Message ?? Properties.Sharing.CouldNotUploadTilePackage;
                return response;
            }

            var uploadItemResponse = await CreateItemFromFilePathAsync(package.TilePackagePath, shareItemParameters, token);
            var itemId = uploadItemResponse?.ItemId;
            // Progress turns indeterminate once the upload is over, since the publish steps report
            // no percentage.
            DroneProcessingProgressChangedEvent.Publish(DroneProcessingProgressChangedArgs.Indeterminate);
            try
            {
                // The package is deleted before the upload result is checked, so it is removed on
                // failure and cancellation too; a failed delete is ignored.
                File.Delete(package.TilePackagePath);
            }
            catch
            {
                // Do nothing
            }

            if (token.IsCancellationRequested)
            {
                response.WasCancelled = true;
                response.Message = Properties.Sharing.JobWasCancelled;
                return response;
            }
            // A missing item id means the upload failed; its error is logged and a generic message
            // is returned.
            if (string.IsNullOrWhiteSpace(itemId))
            {
                LogErrorMessages(uploadItemResponse?.Error);
                response.Message = Properties.Sharing.CouldNotUploadTilePackage;
                return response;
            }

            var name = GetServiceName(shareItem, shareItemParameters);
            var portal = ArcGISPortalManager.Current.GetPortal(shareItemParameters.PortalUri);
            var validateTuple = await ValidatePublish(itemId, name, portal);
            if (!validateTuple.Item1)
            {
                response.Message = validateTuple.Item2;
                return response;
            }

            try
            {
                // OnAfterPublishAsync runs whether the response was an error or not, but is
                // skipped when the request throws.
                await OnBeforePublishAsync(name);
                var publishParameters = new Dictionary<string, object> { { "name", name } };
                if (SetResamplingMethodOnPublish)
                {
                    publishParameters.Add("resampling", true);
                }
                // For a service named "Ortho" with resampling on, the form field holds the JSON
                // text {"name":"Ortho","resampling":true}.
                var publishParams = new Dictionary<string, string>
                {
                    { "publishParameters", JsonConvert.SerializeObject(publishParameters) }
                };
                var publishResult = await ServerRequestIO.Instance.PublishServiceAsync(portal, itemId,
                    tileParams.IsTpkx ? "compactTilePackage" : "tilePackage", shareItemParameters, publishParams);
                bool isError = await CheckPublishServiceResponseForErrorAsync(publishResult);
                await OnAfterPublishAsync();
                if (!isError)
                {
                    var result = await HandlePublishResponseAsync(shareItem, shareItemParameters, publishResult);
                    // The first service in the response, if any, is attached to the result; it
                    // stays null when none are listed.
                    result.Service = publishResult.Services?.FirstOrDefault();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }

            // Reached after an error response or an exception during publishing.
            response.Message = Properties.Sharing.ThereWasAnErrorPublishingTheService;
            return response;
        }
    }
}
