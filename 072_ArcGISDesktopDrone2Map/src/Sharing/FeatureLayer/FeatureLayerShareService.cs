/*
 * Publishes a share item's vector outputs as a hosted feature service. PublishAsync, which must
 * run on the worker thread, gathers the item's feature class paths, copies them into a new file
 * geodatabase and zips it, uploads the zip as a portal item, validates the service name and then
 * publishes that item as a "fileGeodatabase" service. Every failure or cancellation returns the
 * response built at the start, with IsError still true and a message set; only a publish with no
 * error returns the result of HandlePublishResponseAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer
{
    /// <summary>
    /// Shares vector outputs as a hosted feature layer: the item's feature classes are copied into
    /// a new file geodatabase, which is zipped, uploaded and published as a feature service.
    /// </summary>
    internal class FeatureLayerShareService : ShareServiceBase
    {
        /// <summary>
        /// Lazy builds the one instance on the first read of Instance; the private constructor
        /// keeps other code from making more.
        /// </summary>
        private static readonly Lazy<FeatureLayerShareService> _instance = new Lazy<FeatureLayerShareService>(() => new FeatureLayerShareService());

        public static FeatureLayerShareService Instance => _instance.Value;

        private FeatureLayerShareService()
        {
        }

        /// <summary>
        /// The feature classes of a single or multi output item; outputs without a path are left out.
        /// </summary>
        private static IReadOnlyList<string> GetFeatureClassPaths(IShareItem shareItem)
        {
            // A single-output item gives a one-element array, whose element may be null, and a
            // multi-output item gives its outputs; any other item gives none, which PublishAsync
            // reports as an upload failure.
            IEnumerable<Product.IProjectOutput> outputs = shareItem switch
            {
                ISingleOutputShareItem single => new[] { single.Output },
                IMultiOutputShareItem multi => multi.Outputs,
                _ => Enumerable.Empty<Product.IProjectOutput>()
            };
            // Null outputs and blank paths are dropped: outputs with paths "a", "" and null give
            // the list ["a"].
            return outputs.Where(x => !string.IsNullOrWhiteSpace(x?.OutputPath)).Select(x => x.OutputPath).ToList();
        }

        /// <summary>
        /// Copies the feature classes into a new file geodatabase in a temp folder and zips it;
        /// null when a copy fails.
        /// </summary>
        private async Task<string> CreateFeatureGeodatabaseZipAsync(IShareItem shareItem, IShareItemParameters parameters, IReadOnlyList<string> featureClasses)
        {
            string folder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            // The geodatabase is named from the same service name that PublishAsync later
            // publishes under, passed through MakeFileName.
            string gdbPath = Path.Combine(folder, PortalHelper.MakeFileName($"{GetServiceName(shareItem, parameters)}.gdb"));
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateFGDB(gdbPath);
            foreach (string featureClass in featureClasses)
            {
                // Each feature class keeps its own file name inside the new geodatabase, so
                // ".../x.gdb/ImageCenters" is copied to "<gdbPath>/ImageCenters".
                var tool = new GPToolInfo(Properties.GeoprocessingLabels.CopyingFeatureClass, "management.CopyFeatures", ProjectWorkflowCategory.Sharing,
                    Geoprocessing.MakeValueArray(featureClass, Path.Combine(gdbPath, Path.GetFileName(featureClass))));
                var result = await ExecuteGpAsync(tool);
                // The first copy that does not report success ends the build with null;
                // PublishAsync then fails at its File.Exists check, since File.Exists(null) is
                // false.
                if (result?.Success != true)
                {
                    return null;
                }
            }

            // The hook runs after every copy and before zipping, so whatever it adds to the
            // geodatabase ends up in the uploaded zip.
            if (shareItem is IFeatureServiceShareItem featureServiceShareItem)
            {
                await featureServiceShareItem.OnBeforeFeatureClassesUploadedAsync(parameters, gdbPath);
            }

            string zipPath = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), PortalHelper.MakeFileName($"{Guid.NewGuid()}.zip"));
            // With includeBaseDirectory true, the zip's root entry is the .gdb folder itself
            // rather than its loose contents.
            ZipFile.CreateFromDirectory(gdbPath, zipPath, CompressionLevel.Optimal, true);
            return zipPath;
        }

        public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            // The response starts as an error, so each early return only has to set Message.
            var response = new PublishServiceResult { IsError = true, ShareItem = shareItem };
            if (shareItemParameters is not FeatureLayerShareItemParameters)
            {
                response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return response;
            }

            var featureClasses = GetFeatureClassPaths(shareItem);
            if (!featureClasses.Any())
            {
                Drone2MapLogger.Error("Cannot create feature layer item. Output product is null.");
                response.Message = Properties.Sharing.CouldNotUploadFeaturePackage;
                return response;
            }

            // An exception while building the zip is logged and leaves zipPath null, which the
            // File.Exists check below turns into CouldNotUploadFeaturePackage.
            string zipPath = null;
            try
            {
                zipPath = await CreateFeatureGeodatabaseZipAsync(shareItem, shareItemParameters, featureClasses);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }
            // The token is not passed into the zip build, so a cancellation made during the copies
            // is only seen here, after they finish.
            if (token.IsCancellationRequested)
            {
                response.WasCancelled = true;
                response.Message = Properties.Sharing.JobWasCancelled;
                return response;
            }
            if (!File.Exists(zipPath))
            {
                response.Message = Properties.Sharing.CouldNotUploadFeaturePackage;
                return response;
            }

            var uploadItemResponse = await CreateItemFromFilePathAsync(zipPath, shareItemParameters, token);
            var itemId = uploadItemResponse?.ItemId;
            // Progress is set to indeterminate once the upload returns, whether or not it produced
            // an item.
            DroneProcessingProgressChangedEvent.Publish(DroneProcessingProgressChangedArgs.Indeterminate);
            try
            {
                // The zip is deleted whatever the upload's outcome; a failed delete is ignored so
                // it can't hide the upload result.
                File.Delete(zipPath);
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
            // A missing item id means the upload failed; the upload's own error is logged before
            // the generic message is returned.
            if (string.IsNullOrWhiteSpace(itemId))
            {
                LogErrorMessages(uploadItemResponse?.Error);
                response.Message = Properties.Sharing.CouldNotUploadFeaturePackage;
                return response;
            }

            var name = GetServiceName(shareItem, shareItemParameters);
            var portal = ArcGISPortalManager.Current.GetPortal(shareItemParameters.PortalUri);
            // Item1 says whether publishing may go ahead, and Item2 holds the message shown when
            // it may not.
            var validateTuple = await ValidatePublish(itemId, name, portal);
            if (!validateTuple.Item1)
            {
                response.Message = validateTuple.Item2;
                return response;
            }

            try
            {
                await OnBeforePublishAsync(name);
                var publishParams = new Dictionary<string, string>
                {
                    { "publishParameters", JsonConvert.SerializeObject(new Dictionary<string, object> { { "name", name } }) }
                };
                var publishResult = await ServerRequestIO.Instance.PublishServiceAsync(portal, itemId, "fileGeodatabase", shareItemParameters, publishParams);
                bool isError = await CheckPublishServiceResponseForErrorAsync(publishResult);
                await OnAfterPublishAsync();
                if (!isError)
                {
                    var result = await HandlePublishResponseAsync(shareItem, shareItemParameters, publishResult);
                    // Service is the first service the publish call returns, or null when it
                    // returns none.
                    result.Service = publishResult.Services?.FirstOrDefault();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }

            // Reached when the publish response reports an error or any step of the publish
            // throws.
            response.Message = Properties.Sharing.ThereWasAnErrorPublishingTheService;
            return response;
        }
    }
}
