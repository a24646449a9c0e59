/*
 * Turns project outputs into share items and groups them under one web scene sharing job. Raster
 * outputs become tile layer items, vector outputs become feature layer items, and point clouds,
 * meshes and Gaussian splats become scene layer items. When a scene package version of a point
 * cloud is present, its raw LAS version is dropped. Each sub-job is then attached to a parent web
 * scene job. Before sharing, the web scene parameters get the project extent and base map layers
 * from the first scene found on the worker thread.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.TileLayer.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.WebScene
{
    /// <summary>
    /// Shares project products as a web scene. It reuses the vector sharing dock and replaces item
    /// filtering, the details object, item creation and job creation.
    /// </summary>
    internal class ShareAsWebSceneViewModel : SharingVectorDockViewBase
    {
        protected override bool IsCustomSharingJob => true;
        
        internal ShareAsWebSceneViewModel()
        {
            // Combines three display filters: tiled raster, feature layer and scene layer.
            // Scene-related outputs and the 2D tile and feature layers they rely on can then
            // appear in one list.
            ShareItemDisplayFilter = new ShareByCompositeDisplayFilter(new List<ShareItemDisplayFilter>()
            {
                new TiledRasterShareDisplayFilter(),
                new ShareFeatureLayerDisplayFilter(),
                new SceneLayerShareDisplayFilter()
            });
        }
        
        protected override void CreateSharingDetails()
        {
            // Uses web scene details in place of the base class's details, so the web scene
            // settings are kept with this share.
            SharingDetails = new WebSceneSharingDetails();
        }

        protected override Task<IList<IShareItem>> FinalizeShareItemsAsync(IDroneProject project, IList<IShareItem> shareItems)
        {
            // Each slot holds the item of one point-cloud product type. If the list has two items
            // of the same type, the later one overwrites the earlier.
            IShareItem lasPointCloudItem = null;
            IShareItem dsmPointCloudItem = null;
            IShareItem slpkPointCloudItem = null;
            IShareItem slpkDSMPointCloudItem = null;
            IShareItem clippedLasPointCloudItem = null;
            IShareItem clippedDSMPointCloudItem = null;
            IShareItem clippedSlpkPointCloudItem = null;
            IShareItem clippedSlpkDSMPointCloudItem = null;

            foreach (var shareItem in shareItems)
            {
                // Items that are not OutputProductShareItem are not examined and always remain in
                // the list.
                if (shareItem is OutputProductShareItem shareItem1)
                {
                    if (shareItem1.Output.Type == ProjectProductTypeEnum.LasPointCloud)
                        lasPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.SlpkPointCloud)
                        slpkPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.DSMPointCloud)
                        dsmPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.SlpkDSMPointCloud)
                        slpkDSMPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.ClippedLasPointCloud)
                        clippedLasPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.ClippedSlpkPointCloud)
                        clippedSlpkPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.ClippedDSMPointCloud)
                        clippedDSMPointCloudItem = shareItem1;
                    else if (shareItem1.Output.Type == ProjectProductTypeEnum.ClippedSlpkDSMPointCloud)
                        clippedSlpkDSMPointCloudItem = shareItem1;
                }
            }

            // Removals happen after the loop so the list is not changed while it is being
            // enumerated. Each rule drops the LAS or DSM item only when its scene package
            // counterpart is also present. For example, [LAS, SLPK, DSM] becomes [SLPK, DSM],
            // because there is no SLPK DSM item to replace the DSM one.
            if (slpkPointCloudItem != null)
            {
                if (lasPointCloudItem != null)
                    shareItems.Remove(lasPointCloudItem);
            }

            if (clippedSlpkPointCloudItem != null && clippedLasPointCloudItem != null)
            {
                shareItems.Remove(clippedLasPointCloudItem);
            }

            if (clippedSlpkDSMPointCloudItem != null && clippedDSMPointCloudItem != null)
            {
                shareItems.Remove(clippedDSMPointCloudItem);
            }

            if (slpkDSMPointCloudItem != null && dsmPointCloudItem != null)
            {
                shareItems.Remove(dsmPointCloudItem);
            }

            // The caller's list has been changed in place. That same trimmed list is handed to the
            // base implementation.
            return base.FinalizeShareItemsAsync(project, shareItems);
        }

        protected override Task<SharingJob> CreateCustomSharingJobAsync(IList<SharingJob> subSharingJobs)
        {
            // Stays null when subSharingJobs is null, so a null list produces a null job.
            WebSceneShareJob webSceneShareJob = null;

            if (subSharingJobs != null)
            {
                // A selected web scene item produces the parent job. If CreateSharingJob returns
                // something other than a WebSceneShareJob, the cast yields null and the result is
                // null.
                var webSceneItem = new WebSceneShareItem {IsSelectedForShare = true};
                webSceneShareJob = CreateSharingJob(webSceneItem) as WebSceneShareJob;

                if (webSceneShareJob != null)
                {
                    foreach (var item in subSharingJobs)
                    {
                        webSceneShareJob.AddSubJob(item);
                    }
                }
            }

            // Also returns null when the parent has no child jobs. With an empty subSharingJobs
            // list, nothing is added here.
            return Task.FromResult(webSceneShareJob != null && webSceneShareJob.ChildShareJobs.Any() ? (SharingJob)webSceneShareJob : null);
        }

        protected override Task InjectShareItemParametersAsync(IShareItemParameters parameters)
        {
            // Moves the work onto the worker thread with QueuedTask.Run, because the map and layer
            // calls in the internal method are made there.
            return QueuedTask.Run(async () =>
            {
                await InjectShareItemParametersAsyncInternal(parameters);
            });
        }

        private async Task InjectShareItemParametersAsyncInternal(IShareItemParameters parameters)
        {
            // Guards that the call runs on the worker thread that QueuedTask.Run provides.
            Drone2MapModule.EnsureWorkerThread();

            // Only web scene parameters are filled. Any other parameter type passes through
            // unchanged.
            var wmParameters = parameters as WebSceneShareItemParameters;

            if (wmParameters != null)
            {
                // Base Maps
                var map = Drone2MapModule.MappingInternal.Maps.FirstOrDefault(m => m.IsScene);

                if (map != null)
                {
                    // Uses the parameters' own project when they are project-aware and have one;
                    // otherwise uses the current project. The extent stays unset when neither
                    // exists.
                    var project = (parameters as IProjectAwareShareItem)?.Project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject;

                    if (project != null)
                        wmParameters.Extent = await project.GetProjectExtentAsync();
                    
                    // Flattening includes layers nested in group layers. Only those of basemap
                    // background type are considered.
                    var baseMapMembers = map.GetLayersAsFlattenedList().Where(x => x.MapLayerType == ArcGIS.Core.CIM.MapLayerType.BasemapBackground);

                    // Only emitted non-OpenStreetMap layers increment the counter, so the
                    // numbering has no gaps. For example, tiled, OpenStreetMap and image layers
                    // get the ids basemap_0, OpenStreetMap and basemap_1.
                    var baseMapIdCounter = 0;
                    foreach (var mapMember in baseMapMembers)
                    {
                        var isOpenStreetMap = false;

                        var baseMapType = string.Empty;
                        var baseMapStyle = string.Empty;
                        if (mapMember is ArcGIS.Desktop.Mapping.TiledServiceLayer)
                        {
                            baseMapType = "ArcGISTiledMapServiceLayer";
                        }
                        else if (mapMember is ArcGIS.Desktop.Mapping.ImageServiceLayer)
                        {
                            baseMapType = "ArcGISImageServiceLayer";
                        }
                        else if (mapMember is DynamicServiceLayer)
                        {
                            baseMapType = "ArcGISDynamicMapServiceLayer";
                        }
                        else if (mapMember is VectorTileLayer)
                        {
                            // A vector tile layer takes its style from the internal member's
                            // workspace name. If the cast fails, both the type and the style stay
                            // empty.
                            var imbr = mapMember as ArcGIS.Desktop.Internal.Mapping.IInternalMapMember;
                            if (imbr != null)
                            {
                                baseMapType = "VectorTileLayer";
                                baseMapStyle = imbr.WorkspaceName;
                            }
                        }

                        var mapUrl = string.Empty;

                        var dataConnection = mapMember.GetDataConnection();

                        // Only ArcGIS Server service connections supply a URL. Every other
                        // connection leaves mapUrl empty.
                        if (dataConnection is ArcGIS.Core.CIM.CIMAGSServiceConnection agsServiceConnection)
                        {
                            mapUrl = agsServiceConnection.URL;
                        }
                        // OpenStreetMap is recognised only by the exact description text on a
                        // service connection.
                        if (dataConnection is ArcGIS.Core.CIM.CIMServiceConnection serviceConnection && serviceConnection.Description == "OpenStreetMap")
                        {
                            isOpenStreetMap = true;
                        }

                        // Layers with no URL, no style and no OpenStreetMap match are skipped. A
                        // layer of an unrecognised type that has a URL is still emitted, with an
                        // empty layer type.
                        if (isOpenStreetMap || !string.IsNullOrWhiteSpace(mapUrl) ||
                            !string.IsNullOrWhiteSpace(baseMapStyle))
                        {
                            var baseLayerStub = new WebLayerStub()
                            {
                                LayerType = isOpenStreetMap ? "OpenStreetMap" : baseMapType,
                                Title = mapMember.Name,
                                Id = isOpenStreetMap ? "OpenStreetMap" : $"basemap_{baseMapIdCounter++}",
                                SpatialReference = mapMember.GetSpatialReference()
                            };

                            // A URL takes precedence over a style. Only a layer with neither,
                            // which must then be OpenStreetMap, gets the OpenStreetMap type.
                            if (!string.IsNullOrWhiteSpace(mapUrl))
                            {
                                baseLayerStub.Url = mapUrl;
                            }
                            else if (!string.IsNullOrWhiteSpace(baseMapStyle))
                            {
                                baseLayerStub.StyleUrl = baseMapStyle;
                            }
                            else
                            {
                                baseLayerStub.Type = "OpenStreetMap";
                            }

                            wmParameters.BaseMapInfos.Add(baseLayerStub);
                        }

                    }
                }
            }

        }
        protected override Task<IShareItem> CreateShareItemFromOutputAsync(IDroneProject project, IProjectOutput output)
        {
            // All four raster-like output kinds share as tile layers. Vector outputs are delegated
            // to the feature layer view model's item factory.
            if (output is RasterOutput || output is ClippedRasterOutput || output is VirtualRasterLayerOutput || output is MosaicDatasetOutput)
            {
                return Task.FromResult((IShareItem)new TileLayerShareItem(output));
            }
            else if (output is VectorOutput)
            {
                return ShareAsFeatureLayerViewModel.CreateFeatureLayerShareItem(project, output);
            }
            // LAS and DSM point clouds need a LasOutput instance. Otherwise the chain ends and
            // control falls through to the scene package type check below.
            if (output?.Type == ProjectProductTypeEnum.LasPointCloud)
            {
                if (output is LasOutput lasOut)
                    return Task.FromResult((IShareItem)new SceneLayerPointCloudShareItem(lasOut));
            }
            else if (output?.Type == ProjectProductTypeEnum.DSMPointCloud)
            {
                if (output is LasOutput lasOut)
                    return Task.FromResult((IShareItem)new SceneLayerDSMPointCloudShareItem(lasOut));
            }
            else if (output?.Type == ProjectProductTypeEnum.SlpkPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerPointCloudShareItem(output as Product.OM.OMSlpkPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.ClippedSlpkPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerPointCloudShareItem(output as Product.Model.ClippedSlpkPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.SlpkDSMPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerDSMPointCloudShareItem(output as Product.OM.OMSlpkDSMPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.ClippedSlpkDSMPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerDSMPointCloudShareItem(output as Product.Model.ClippedSlpkDSMPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.ClippedLasPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerPointCloudShareItem(output as Product.OM.OMClippedLasPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.ClippedDSMPointCloud)
            {
                return Task.FromResult((IShareItem)new SceneLayerDSMPointCloudShareItem(output as Product.Model.ClippedLASDSMPointCloudOutput));
            }
            else if (output?.Type == ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats)
            {
                // Gaussian splats produce an item only when the active portal can accept them.
                // Otherwise control falls through to the check below.
                if (SceneLayerShareService.Instance.CanShareGaussianSplatsToActivePortal())
                {
                    return Task.FromResult((IShareItem)new GaussianSplatShareItem(output as Product.Model.GaussianSplatsOutput));
                }
            }

            // Any type listed in the workspace's scene package types that has not returned yet is
            // shared as a mesh scene layer.
            if (output != null && WorkspaceInterface.SlpkTypes.Contains(output.Type))
            {
                return Task.FromResult((IShareItem)new SceneLayerMeshShareItem(output));
            }

            // A null output or an unsupported type yields a null item.
            return Task.FromResult((IShareItem)null);
        }
    }
}
