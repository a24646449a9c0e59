/*
 * Publishes a Gaussian splats output product to a portal as a hosted 3D Tiles service.
 * PublishAsync checks the parameters and the share item. It then packages the folder holding the
 * output path into a temporary .3tz file with the Package3DTiles geoprocessing tool, uploads that
 * file as a portal item and deletes the local copy. Finally PublishGaussianSplatsLayerAsync turns
 * the uploaded item into a service. The class is a lazily created singleton. PublishAsync reports
 * its own failures, including caught exceptions, as a returned result with IsError set and a
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats;

internal class GaussianSplatsShareService : ShareServiceBase
{
    #region Singleton definition

    /// <summary>
    /// Lazy&lt;T&gt; with its default thread-safe mode runs the factory once, so concurrent first
    /// reads of Instance still share one object.
    /// </summary>
    private static readonly Lazy<GaussianSplatsShareService> _instance = new(() => new GaussianSplatsShareService());

    public static GaussianSplatsShareService Instance
    {
        get => _instance.Value;
    }


    /// <summary>
    /// Private so the only instance is the one handed out through Instance.
    /// </summary>
    private GaussianSplatsShareService()
    {
    }
    #endregion

    /// <summary>
    /// Runs the Package 3D Tiles geoprocessing tool to create a 3tz package of the 3DTiles directory.
    /// </summary>
    /// <param name="srcFolder">input 3D tiles directory</param>
    /// <param name="outputFile">output 3D tiles package path</param>
    private async Task<bool> Package3DTilesAsync(string srcFolder, string outputFile)
    {
        // Returns false without running the tool when the source folder is missing or no output
        // path is given. PublishAsync notices this because no package file appears.
        if (!Directory.Exists(srcFolder) || string.IsNullOrWhiteSpace(outputFile))
            return false;

        // The tool writes to outputFile, so its parent folder is created first.
        FileUtils.Instance.EnsureFilePathParentExists(outputFile);
        // Create 3tz package
        if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is MapSupportDroneProject)
        {

            // Reached only when the current project is a MapSupportDroneProject. Arguments go in
            // positional order: input folder, then output file.
            IReadOnlyList<string> Gpargs = Geoprocessing.MakeValueArray(srcFolder, outputFile);
            GPToolInfo ToolInfo = new(ArcGIS.Desktop.Drone2Map.Properties.GeoprocessingLabels.Generating3DTilesPackage, "management.Package3DTiles",
                ProjectWorkflowCategory.Sharing, Gpargs, GPExecuteToolFlags.RefreshProjectItems);

            GeoprocessingResponse GPResult = await ExecuteGpAsync(ToolInfo);
            // A null geoprocessing response counts as failure.
            return GPResult?.Success ?? false;
        }

        // Other project types produce no package.
        return false;
    }
    public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
    {
        Drone2MapModule.EnsureWorkerThread();

        // Starts as an error so that every early return reports failure. Only a successful publish
        // below clears IsError.
        PublishServiceResult response = new()
        {
            IsError = true,
            ShareItem = shareItem
        };

        try
        {
            if (shareItemParameters is not GaussianSplatsShareItemParameters gaussShareParams)
            {
                Drone2MapLogger.Error("sharing parameter is not of type GaussianSplatsShareItemParameters", nameof(PublishAsync), nameof(PublishAsync),
                    ApplicationLoggerType.Main);
                response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return response;
            }

            // The property pattern fails for a null share item, for another item type, and for a
            // null Output.
            if (shareItem is not OutputProductShareItem { Output: not null })
            {
                Drone2MapLogger.Error($"Cannot create Gaussian Splats package item. Output product is null.", nameof(GaussianSplatsShareService), nameof(PublishAsync),
                    ApplicationLoggerType.Main);
                response.Message = Properties.Sharing.CouldNotUploadGaussianSplatsPackage;
                return response;
            }



            // Package 3DTiles
            var threeDPackage = ((OutputProductShareItem)shareItem).Output;
            // The package source is the folder that contains OutputPath, not OutputPath itself.
            // GetDirectoryName can return null, and Directory.Exists(null) is false, so that case
            // also stops here.
            var threeDOutputPath = Path.GetDirectoryName(threeDPackage.OutputPath);
            if (!Directory.Exists(threeDOutputPath))
            {
                Drone2MapLogger.Error($"Cannot create 3D Tiles package item. 3D Tiles package could not be generated", nameof(GaussianSplatsShareService), nameof(PublishAsync),
                    ApplicationLoggerType.Main);
                response.Message = Properties.Sharing.CouldNotUploadGaussianSplatsPackage;
                return response;
            }

            // A fresh temp folder plus a GUID file name keeps repeated shares from colliding on
            // the package path.
            var package3DDir = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            var outputPackagePath = Path.Combine(package3DDir, $"{Guid.NewGuid()}.3tz");

            // The bool result is ignored. Success is judged by whether the file exists afterwards,
            // which also covers the early false returns.
            await Package3DTilesAsync(threeDOutputPath, outputPackagePath);

            if (!File.Exists(outputPackagePath))
            {
                Drone2MapLogger.Error($"Cannot create Gaussian Splats package item. Output product is null.", nameof(GaussianSplatsShareService), nameof(PublishAsync),
                    ApplicationLoggerType.Main);
                response.Message = Properties.Sharing.CouldNotUploadGaussianSplatsPackage;
                return response;
            }

            // Upload 3tz file to portal
            var uploadItemResponse = await CreateItemFromFilePathAsync(outputPackagePath, shareItemParameters, token);
            // A null upload response gives a null itemId, which is rejected after the cancellation
            // check.
            var itemId = uploadItemResponse?.ItemId;
            // Switches the progress display to indeterminate for the publish phase, where no
            // measurable progress is reported.
            DroneProcessingProgressChangedEvent.Publish(DroneProcessingProgressChangedArgs.Indeterminate);

            try
            {
                // The local package is deleted whatever the upload result, and before the
                // cancellation check, so cancelled or failed jobs leave no temp file. A failed
                // delete is swallowed so it cannot abort publishing.
                File.Delete(outputPackagePath);
            }
            catch
            {
                // Do nothing
            }

            if (token.IsCancellationRequested)
            {
                response.Message = Properties.Sharing.JobWasCancelled;
                response.WasCancelled = true;
                return response;
            }

            if (string.IsNullOrWhiteSpace(itemId))
            {
                Drone2MapLogger.Error("There was an error uploading 3D Tiles package.", nameof(GaussianSplatsShareService), nameof(PublishAsync),
                    ApplicationLoggerType.Main);
                response.Message = Properties.Sharing.CouldNotUploadGaussianSplatsPackage;
                return response;
            }

            // Share the 3D Tiles package item as a 3D Tiles service
            Drone2MapLogger.Info("Create Gaussian Splats 3D Tiles Package portal item complete", nameof(GaussianSplatsShareService), nameof(PublishAsync),
                ApplicationLoggerType.Main);
            Drone2MapLogger.Debug("Publishing Gaussian Splats service from 3D Tiles package", nameof(GaussianSplatsShareService), nameof(PublishAsync), ApplicationLoggerType.Main);
            // GetServiceName comes from the base class and supplies the service name that
            // validation and publishing use.
            var name = GetServiceName(shareItem, shareItemParameters);
            PublishServiceServerResponse publishResult = await PublishGaussianSplatsLayerAsync(itemId, shareItemParameters.PortalUri, name, gaussShareParams);
            // The property pattern also treats a null publishResult as an error.
            if (publishResult is { IsError: false })
            {
                response.IsError = false;
                response.Service = publishResult?.Services?.FirstOrDefault();
            }
            else
            {
                response.IsError = true;
                response.Message = string.Empty;
            }

            // On success, HandlePublishResponseAsync produces the returned result, and the
            // response built just above is discarded.
            if (!publishResult.IsError)
                return await HandlePublishResponseAsync(shareItem, shareItemParameters, publishResult);

            return response;
        }
        catch (Exception ex)
        {
            // Any exception in the whole flow becomes the generic unknown-error message; only the
            // exception text is logged.
            Drone2MapLogger.Error(ex.Message, nameof(GaussianSplatsShareService), nameof(PublishAsync), ApplicationLoggerType.Main);
            response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
            return response;

        }
    }

    /// <summary>
    /// Validates the item and name against the portal, then sends one publish request asking for a
    /// 3DTilesService output. IsError stays true on validation failure or an exception, and
    /// otherwise reflects CheckPublishServiceResponseForErrorAsync.
    /// </summary>
    private async Task<PublishServiceServerResponse> PublishGaussianSplatsLayerAsync(string itemId, Uri portalUri, string name, GaussianSplatsShareItemParameters shareParams)
    {
        var publishResponse = new PublishServiceServerResponse() { IsError = true };
        ArcGISPortal portal = ArcGISPortalManager.Current.GetPortal(portalUri);

        // ValidatePublish gives back a pair: Item1 is whether publishing may go on, and Item2 is
        // the message shown when it may not.
        var validateTuple = await ValidatePublish(itemId, name, portal);
        if (!validateTuple.Item1)
        {
            publishResponse.Message = validateTuple.Item2;
            return publishResponse;
        }

        Drone2MapLogger.Info($"Publishing hosted gaussian splats layer item: {itemId} as service: {name}", nameof(GaussianSplatsShareService), nameof(PublishGaussianSplatsLayerAsync), 
            ApplicationLoggerType.Main);

        try
        {
            // OnBeforePublishAsync and OnAfterPublishAsync bracket the request. If an exception is
            // thrown in between, OnAfterPublishAsync is skipped.
            await OnBeforePublishAsync(name);

            Drone2MapLogger.Debug("--Publish parameters--", nameof(GaussianSplatsShareService), nameof(PublishGaussianSplatsLayerAsync), ApplicationLoggerType.Main);

            // Add additional publish service parameters
            int maxRecordCount = shareParams?.MaxRecordCount ?? 2000;
            // maxRecordCount falls back to 2000 when the value is null, for example when
            // shareParams is null.
            Dictionary<string, object> itemInfo = new()
            {
                { "name", name },
                { "maxRecordCount", maxRecordCount },
            };

            // publishParameters travels as a JSON string, e.g.
            // {"name":"Site","maxRecordCount":2000}, beside the plain outputType field.
            Dictionary<string, string> publishParams = new()
            {
                { "publishParameters", JsonConvert.SerializeObject(itemInfo) },
                { "outputType", "3DTilesService" }
            };

            publishResponse = await ServerRequestIO.Instance.PublishServiceAsync(portal, itemId, "3DTilesPackage", shareParams, publishParams);
            // Overwrites whatever IsError the server call set with the result of the base class
            // check.
            publishResponse.IsError = await CheckPublishServiceResponseForErrorAsync(publishResponse);

            await OnAfterPublishAsync();
        }
        catch (Exception ex)
        {
            Drone2MapLogger.Error(ex, nameof(GaussianSplatsShareService), nameof(PublishGaussianSplatsLayerAsync), ApplicationLoggerType.Main);
            publishResponse.IsError = true;
            publishResponse.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
        }
        return publishResponse;
    }
}
