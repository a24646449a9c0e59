/*
 * Builds the remote raster-analysis task that turns uploaded source imagery into a hosted imagery
 * layer. GetRemoteTask picks a task name and fills a dictionary of parameters from the wizard
 * state in HIWizardData. That state covers the input type (one image, a collection of images, or a
 * prepared dynamic image collection), the collection processing mode, and whether the web item is
 * tiles-only. Every parameter except outputURI is serialized to a JSON string with
 * PortalUtils.ToJSONString. The finished dictionary goes to
 * ContentsProviderBase.ConstructRemoteTaskProxy as a RasterAnalysis task.
 */
using System.Linq;
using System;
using System.IO;
using System.Windows;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Linq.Expressions;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;
using Newtonsoft.Json;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Layouts;
using System.Security.Policy;
using Dispatcher = System.Windows.Threading.Dispatcher;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    internal partial class HostedImagerySummaryViewModel : HostedImageryProviderBase, _IRasterTaskProgressorSync, _IRasterDatasetInfoCallback
    {        
        /// <summary>
        /// webItemInfo is dynamic, so ItemID, ImageServiceURL, TilesOnly and ItemFolderID are
        /// resolved at run time and fail there if the object lacks them. The one-image and
        /// prepared-collection branches read srcImageryURLs[0], so the list must hold at least one
        /// URL. If the input type matches none of the three branches, the task stays CopyRaster and
        /// can only receive outputURI.
        /// </summary>
        private IRemoteTaskProxy GetRemoteTask(string srcImageryRootFolderURL, List<string> srcImageryURLs, dynamic webItemInfo)
        {
            // CopyRaster is the default; only the dynamic collection, individual items and
            // non-tiles-only prepared collection paths replace it.
            string taskName = "CopyRaster";
            Dictionary<string, string> taskParams = new Dictionary<string, string>();
            // By default the input is keyed "uri" and points at the root folder; the tiled raster
            // type switches to "tiled_urls" with the whole URL list. The prepared-collection
            // branch reuses keyName but always pairs it with the root folder URL.
            string keyName = "uri";
            object keyValue = srcImageryRootFolderURL;
            if (HIWizardData.SelectedRasterType == "Tiled Imagery Layer")
            {
                keyName = "tiled_urls";
                keyValue = srcImageryURLs;
            }
            
            if (HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.OneImage)
            {
                // A single image ignores keyName and always sends only the first URL under "uri".
                taskParams.Add("inputRaster", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "uri", srcImageryURLs[0] } }));

                taskParams.Add("outputName", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "itemId", webItemInfo.ItemID }, { "url", webItemInfo.ImageServiceURL } }));

                taskParams.Add("context", PortalUtils.ToJSONString(HostedImageryUtils.BuildRemoteTaskContextObject(HIWizardData.SelectedRasterTypeProperties) as Dictionary<string, object>));
            }
            else if (HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.CollectionOfImages)
            {
                // The tiles-only test sits here, ahead of the CreateImageCollection branch, so a
                // tiles-only dynamic collection is copied as one raster like a mosaicked item and
                // never reaches that branch.
                if ((HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.MosaickedItem) || (webItemInfo.TilesOnly && HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.DynamicImageCollectionItem))
                {
                    taskParams.Add("inputRaster", PortalUtils.ToJSONString(new Dictionary<string, object>() { { keyName, keyValue }, { "rasterType", HostedImageryUtils.BuildRemoteTaskRasterTypeInfoParam(HIWizardData.SelectedRasterTypeProperties, true) } }));

                    taskParams.Add("outputName", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "itemId", webItemInfo.ItemID }, { "url", webItemInfo.ImageServiceURL } }));

                    taskParams.Add("context", PortalUtils.ToJSONString(HostedImageryUtils.BuildRemoteTaskContextObject(HIWizardData.SelectedRasterTypeProperties, mosX1: true) as Dictionary<string, object>));
                }
                else if (HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.DynamicImageCollectionItem)
                {
                    // Only a dynamic image collection on an item that is not tiles-only gets here.
                    taskName = "CreateImageCollection";

                    taskParams.Add("inputRasters", PortalUtils.ToJSONString(new Dictionary<string, object>() { { keyName, keyValue } }));

                    taskParams.Add("rasterType", PortalUtils.ToJSONString(HostedImageryUtils.BuildRemoteTaskRasterTypeInfoParam(HIWizardData.SelectedRasterTypeProperties, true) as Dictionary<string, object>));

                    taskParams.Add("imageCollection", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "itemId", webItemInfo.ItemID } }));

                    taskParams.Add("context", PortalUtils.ToJSONString(HostedImageryUtils.BuildRemoteTaskContextObject(HIWizardData.SelectedRasterTypeProperties, dynImgColl: true) as Dictionary<string, object>));
                }
                else if (HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.IndividualItems)
                {
                    taskName = "BatchPublishRaster";

                    // One timestamp (local time as yyyyMMddHHmmss plus "_pro") is shared by every
                    // service in the loop. It is passed by ref, so
                    // GenerateServiceNameFromItemFolder can change it for the services that
                    // follow.
                    var timestamp = $"{DateTime.Now:yyyyMMddHHmmss}_pro";
                    var services = new List<Dictionary<string, object>>();
                    
                    // Parse SourceDataFilesToUpload string that contains groups of file paths separated by '|'
                    var groups = HIWizardData.SourceDataFilesToUpload.Split('|');
                    // The first ';' entry of each '|' group is taken as the file path, and blank
                    // ones are dropped. For example, "a.tif;a.aux|b.tif||" yields a.tif and b.tif.
                    foreach (var path in from @group in groups
                                         let parts = @group.Split(';')
                                         select parts.FirstOrDefault()
                                         into path
                                         where !string.IsNullOrWhiteSpace(path)
                                         select path)
                    {
                        // The service properties carry only the bare file name. The service name
                        // comes from the name without its extension, run through
                        // SanitizeServiceName.
                        var fileName = Path.GetFileName(path);
                        var serviceName = HostedImageryUtils.SanitizeServiceName(Path.GetFileNameWithoutExtension(path));

                        // Tiles-only items get the "TIL" naming tag and Image,TilesOnly
                        // capabilities. Other items get "DIL", metadata and mensuration
                        // capabilities, and an explicit rendering provider.
                        if (webItemInfo.TilesOnly)
                        {
                            var serviceConfig = new Dictionary<string, object>()
                            {
                                { "serviceConfig", new Dictionary<string, object>() { 
                                    { "serviceName", GenerateServiceNameFromItemFolder(webItemInfo, serviceName, "TIL", ref timestamp) },
                                    { "type", "ImageServer" },
                                    { "capabilities", "Image,TilesOnly" }, 
                                    { "properties", new Dictionary<string, object>()
                                        {
                                            { "path", fileName },
                                            { "isManaged", true }, 
                                            { "isCached", true },
                                            { "colormapToRGB", "false" },
                                            { "defaultResamplingMethod", 1 }
                                        }
                                    },
                                }},
                                { "itemProperties", new Dictionary<string, object>() { { "folderId", webItemInfo.ItemFolderID } } }
                            };

                            services.Add(serviceConfig);
                        }
                        else
                        {
                            var serviceConfig = new Dictionary<string, object>()
                            {
                                { "serviceConfig", new Dictionary<string, object>() {
                                    { "serviceName", GenerateServiceNameFromItemFolder(webItemInfo, serviceName, "DIL", ref timestamp) },
                                    { "type", "ImageServer" },
                                    { "capabilities", "Image,Metadata,Mensuration"}, 
                                    { "provider", "ArcObjectsRasterRendering" },
                                    { "properties", new Dictionary<string, object>()
                                        {
                                            { "path", fileName },
                                            { "isManaged", true },
                                            { "isCached", true },
                                            { "colormapToRGB", "false" },
                                            { "defaultResamplingMethod", 1 }
                                        }
                                    },
                                }},
                                { "itemProperties", new Dictionary<string, object>() { { "folderId", webItemInfo.ItemFolderID } } }
                            };

                            services.Add(serviceConfig);
                        }
                    }

                    // The per-file service configs travel together with the full source URL list.
                    // If no path survives the filter, services is sent empty.
                    taskParams.Add("inputServices", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "services", services }, { "uris", srcImageryURLs } }));

                    taskParams.Add("context", PortalUtils.ToJSONString(HostedImageryUtils.BuildRemoteTaskContextObject(HIWizardData.SelectedRasterTypeProperties) as Dictionary<string, object>));
                }
            }
            else if (HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.PreparedDynamicImageCollection)
            {
                // The local function below captures this variable, so it must be set before
                // _GetPathMappings runs. That call happens inside the inputRaster(s) line, after
                // the tiles-only assignment.
                var cloudRootDirectoryName = string.Empty;

                object[] _GetPathMappings()
                {
                    var dataPathMappings = new List<object>();

                    // Each unique data path is paired with its sanitized cloud form. For
                    // tiles-only items the form is also prefixed with "/vsiaz/" and the root
                    // directory. For example, a root AbsolutePath of "/box/img" and a sanitized
                    // "sub\a.tif" give "/vsiaz//box/img/sub/a.tif", which the "//" replacement
                    // turns into "/vsiaz/box/img/sub/a.tif".
                    foreach (var p in _uniqueDataPathsInPDIC)
                    {
                        var pm = HostedImageryUtils.SanitizePathForCloud(p);
                        if (webItemInfo.TilesOnly)
                        {
                            pm = "/vsiaz/" + cloudRootDirectoryName + "/" + pm.Replace("\\", "/");
                            pm = pm.Replace("//", "/");
                        }

                        // For items that are not tiles-only, the mapped side is the sanitized path
                        // alone, with backslashes kept.
                        dataPathMappings.Add(new Tuple<string, string>(p, pm));
                    }

                    return dataPathMappings.ToArray();
                }

                if (webItemInfo.TilesOnly)
                {
                    // Uri.AbsolutePath keeps the leading '/' and the escaped form of the folder
                    // path. The doubled slash this creates after "/vsiaz/" is removed in
                    // _GetPathMappings.
                    cloudRootDirectoryName = new Uri(srcImageryRootFolderURL).AbsolutePath;
                }
                else
                {
                    taskName = "CreateImageCollection";
                }
                
                // The parameter is named inputRaster for CopyRaster and inputRasters for
                // CreateImageCollection. The mosaic dataset path is the first URL joined with
                // _nameOfPDIC.
                taskParams.Add(webItemInfo.TilesOnly ? "inputRaster" : "inputRasters", PortalUtils.ToJSONString(new Dictionary<string, object>() { { keyName, srcImageryRootFolderURL }, { "mosaic_dataset", srcImageryURLs[0] + "/" + _nameOfPDIC }, { "data_path", _GetPathMappings() } }));
                
                if (webItemInfo.TilesOnly)
                {
                    taskParams.Add("outputName", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "itemId", webItemInfo.ItemID }, { "url", webItemInfo.ImageServiceURL } }));

                    // Tiles-only prepared collections use a fixed context rather than one built
                    // from the selected raster type properties.
                    taskParams.Add("context", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "resamplingMethod", "BILINEAR" }, { "compression", "LERC 0" }, { "buildFootprints", false } }));

                }
                else
                {
                    taskParams.Add("imageCollection", PortalUtils.ToJSONString(new Dictionary<string, object>() { { "itemId", webItemInfo.ItemID } }));
                }
            }

            // set up outputURI parameter
            if ((webItemInfo as ObservableDynamicObject)?.HasDynamicMember("ImageServiceURL") ?? false)
            {
                // This is added only when webItemInfo is an ObservableDynamicObject that actually
                // has an ImageServiceURL member. It is the raw URL, not a JSON string, and it is
                // added after every branch, so it sits alongside any outputName that already holds
                // the same URL.
                taskParams.Add("outputURI", webItemInfo.ImageServiceURL);
            }

            // Every branch feeds the same call. Only taskName and the contents of taskParams
            // differ between input types and modes.
            return ContentsProviderBase.ConstructRemoteTaskProxy(string.Empty, taskName, esriRemoteTaskType.RasterAnalysis, taskParams, null);
        }
    }
}
