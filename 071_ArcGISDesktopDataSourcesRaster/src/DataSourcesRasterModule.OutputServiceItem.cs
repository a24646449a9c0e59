/*
 * Creates a hosted image service item for a raster analysis output and writes the resulting
 * identifiers back onto the caller's dynamic output description. Name, tags, folder, title and
 * mode flags are read from that dynamic object and passed to CreateJobResultImageServiceItem. The
 * token, item, folder and URL values it returns are then assigned onto the same object, so callers
 * read results from it. Success is reported only as a boolean.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
	public sealed partial class DataSourcesRasterModule
	{
        #region Add Catalog and Import Items

        internal static Task<bool> CreateRasterAnalysisOutputServiceItemAsync(dynamic outputWebItemInfo)
        {
            // The whole body runs through QueuedTask.Run, and the task's result is true on success
            // or false after any caught exception.
            return QueuedTask.Run(() =>
            {

                try
                {
                    string imageServiceUrl = "", serviceName = "";
                    if (!RasterAnalysisJob.GetWebFolderAndItemName(outputWebItemInfo, out imageServiceUrl, out serviceName))
                    {
                        // When no folder and name can be derived, the service name becomes a
                        // random non-negative integer in text form, such as "1843920177".
                        serviceName = new System.Random().Next(int.MaxValue).ToString();
                    }

                    string tagValue = RasterAnalysisJob.GetTags(outputWebItemInfo);
                    var folderId = string.Empty;
                    var itemTitle = string.Empty;
                    var outputWebItemInfoDynamic = outputWebItemInfo as ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject;
                    if (outputWebItemInfoDynamic != null)
                    {
                        // Folder ID and title are read only when the object is an
                        // ObservableDynamicObject that reports these members; otherwise they stay
                        // empty.
                        if (outputWebItemInfoDynamic.HasDynamicMember("ItemFolderID"))
                            folderId = outputWebItemInfo.ItemFolderID;
                        if (outputWebItemInfoDynamic.HasDynamicMember("ItemTitle"))
                            itemTitle = outputWebItemInfo.ItemTitle;
                    }

                    // A blank or whitespace-only title falls back to the service name before it is
                    // sanitized, so the title can keep characters that sanitizing alters.
                    if (string.IsNullOrWhiteSpace(itemTitle?.Trim()))
                    {
                        itemTitle = serviceName;
                    }

                    serviceName = HostedImageryUtils.SanitizeServiceName(serviceName);

                    bool tilesOnlyMode = outputWebItemInfo["TilesOnly"] ?? false;
                    // A missing flag counts as false, and when tiles-only is set, caching is
                    // always false.
                    bool cachingEnabled = !tilesOnlyMode && outputWebItemInfo["DynamicImageCollection"] ?? false;

                    var urlUtil = CreateJobResultImageServiceItem("",
                        serviceName, outputWebItemInfo.Description, tagValue, imageServiceUrl,
                        outputWebItemInfo.SharingInfoJSON, folderId, itemTitle, tilesOnlyMode, cachingEnabled);

                    // Values set before a later failure stay on the object even though false is
                    // returned.
                    outputWebItemInfo.AllTags = tagValue;
                    outputWebItemInfo.ItemName = serviceName;
                    outputWebItemInfo.FolderName = imageServiceUrl;
                    outputWebItemInfo.Token = urlUtil["token"]?.ToString();
                    outputWebItemInfo.ItemID = urlUtil["itemId"]?.ToString();
                    outputWebItemInfo.FolderID = urlUtil["folderId"]?.ToString();
                    outputWebItemInfo.ItemURL = urlUtil["itemURL"]?.ToString();
                    outputWebItemInfo.ImageServiceURL = urlUtil["encodedServiceURL"]?.ToString();
                    outputWebItemInfo.PortalURL = urlUtil["portalURL"]?.ToString();

                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Begin: CreateRasterAnalysisOutputServiceItemAsync");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine("End: CreateRasterAnalysisOutputServiceItemAsync");
                    return false;
                }

                return true;
            });
        }
        #endregion Add Catalog and Import Items
    }
}
