/*
 * Publishes a raster output as an image service through the federated server chosen in the
 * parameters. PublishAsync, which must run on the worker thread, checks the parameters and raster
 * path, writes a manifest built by CreateManifest, stages it into a service definition file,
 * uploads that file to the server, then finds the portal item the server made by service name and
 * type and moves it into the chosen folder. Every failure returns the error response built at the
 * start with a message set; only a found item yields success.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using GISClient;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer;

/// <summary>
/// Shares a raster output as an image service on the federated server chosen in its parameters:
/// a service definition is staged from a manifest, uploaded to that server, and the image service
/// item it creates on the portal is found by its service name and moved into the chosen folder.
/// </summary>
internal class ImageryLayerShareService : ShareServiceBase
{
    /// <summary>
    /// Lazy builds the one instance on the first read of Instance; the constructor is private so no
    /// other instance is made.
    /// </summary>
    private static readonly Lazy<ImageryLayerShareService> _instance = new(() => new ImageryLayerShareService());

    public static ImageryLayerShareService Instance => _instance.Value;

    private ImageryLayerShareService()
    {
    }

    /// <summary>
    /// The manifest of an image service that copies the raster to the server.
    /// </summary>
    internal static SVCManifest CreateManifest(string name, string rasterPath, ImageryLayerShareItemParameters parameters)
    {
        // The manifest's Name, configuration name and item name all use the same service name,
        // which PublishAsync later searches for. Title joins Title and Label with a space, so
        // "Site A" and "DSM" give "Site A DSM"; a null Summary or Description becomes an empty
        // string.
        return new SVCManifest
        {
            Name = name,
            Type = esriServiceDefinitionType.esriServiceDefinitionType_New,
            ServerType = esriSVCServerType.esriSVCServerType_ArcGISServer,
            ByReference = false,
            Resources = [new SVCResource { OnPremisePath = rasterPath }],
            Configurations = [new SVCConfiguration { Name = name, TypeName = "ImageServer" }],
            ItemInfo = new ItemInfo
            {
                Name = name,
                Title = $"{parameters.Title} {parameters.Label}",
                Snippet = parameters.Summary ?? string.Empty,
                Description = parameters.Description ?? string.Empty,
                Tags = [.. parameters.Tags]
            }
        };
    }

    public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
    {
        Drone2MapModule.EnsureWorkerThread();
        // The response starts as an error, so each early return only sets Message.
        var response = new PublishServiceResult { IsError = true, ShareItem = shareItem };
        if (shareItemParameters is not ImageryLayerShareItemParameters imageryParams)
        {
            response.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
            return response;
        }
        // Without a federated server URL there is nowhere to upload, so this fails before any temp
        // file is written.
        if (string.IsNullOrWhiteSpace(imageryParams.FederatedServer?.Url))
        {
            response.Message = Properties.Sharing.UnableToPublishImageryHostingRequired;
            return response;
        }

        // Only an OutputProductShareItem carries a raster path; any other item type gives null and
        // fails here.
        string rasterPath = (shareItem as OutputProductShareItem)?.Output?.OutputPath;
        if (string.IsNullOrWhiteSpace(rasterPath))
        {
            Drone2MapLogger.Error("Cannot create imagery layer. Output product is null.");
            response.Message = Properties.Sharing.CouldNotGenerateImageryLayerServiceDescription;
            return response;
        }

        var name = GetServiceName(shareItem, shareItemParameters);
        var portal = ArcGISPortalManager.Current.GetPortal(shareItemParameters.PortalUri);
        string folder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
        // The manifest has a fixed name inside a fresh temp folder, while the service definition
        // is named from the service name, e.g. "Site.sd".
        string manifestPath = Path.Combine(folder, "manifest.xml");
        string serviceDefinitionPath = Path.Combine(folder, PortalHelper.MakeFileName($"{name}.sd"));
        // The || short-circuits, so staging runs only after the manifest was saved; either failure
        // gives the same staging error.
        if (!SaveManifest(CreateManifest(name, rasterPath, imageryParams), manifestPath) ||
            !await StageServiceAsync(manifestPath, "ImageServer", serviceDefinitionPath))
        {
            response.Message = Properties.Sharing.ErrorStagingServiceDefinition;
            return response;
        }
        // Cancellation is checked once, after staging and before upload; the token is not
        // consulted after this point.
        if (token.IsCancellationRequested)
        {
            response.WasCancelled = true;
            response.Message = Properties.Sharing.JobWasCancelled;
            return response;
        }

        try
        {
            await OnBeforePublishAsync(name);
            DroneProjectMessagingEvent.Info(Properties.Sharing.RasterDataIsBeingCopiedToHostedImageryServer, MessagingIconTypeEnum.Publishing,
                ProjectWorkflowCategory.Sharing);
            var uploadResponse = await UploadServiceAsync(serviceDefinitionPath, imageryParams.FederatedServer.Url);
            await OnAfterPublishAsync();
            if (uploadResponse?.Success != true)
            {
                response.Message = Properties.Sharing.ErrorUploadingServiceDefinition;
                return response;
            }

            // The new item is looked up by service name and ImageService type; if none is found
            // the code falls through to the generic publish error.
            PortalItem item = await FindPortalItemFromServiceUrlAsync(portal, name, PortalItemType.ImageService);
            if (item != null)
            {
                // The item is moved only when the chosen folder has an ID; otherwise it stays
                // where the server created it.
                if (!string.IsNullOrWhiteSpace(shareItemParameters.Folder?.ID))
                {
                    await MovePortalItemAsync(portal, item.ItemID, shareItemParameters.Folder.ID);
                }

                response.IsError = false;
                response.Message = Properties.Sharing.ServiceSuccessfullyPublished;
                response.ItemId = item.ItemID;
                response.ItemUrl = item.Url;
                // The reported item name matches the Title given to the manifest's item info.
                response.PortalItemName = $"{shareItemParameters.Title} {shareItemParameters.Label}";
                return response;
            }
        }
        catch (Exception ex)
        {
            Drone2MapLogger.Error(ex);
        }
        finally
        {
            // The finally deletes the service definition on every path past staging, including the
            // success return; a failed delete is ignored.
            try
            {
                File.Delete(serviceDefinitionPath);
            }
            catch
            {
                // Do nothing
            }
        }

        // Reached when the item is not found after upload or any publish step throws.
        response.Message = Properties.Sharing.ThereWasAnErrorPublishingTheService;
        return response;
    }
}
