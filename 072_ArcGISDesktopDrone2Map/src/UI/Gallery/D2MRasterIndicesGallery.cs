/*
 * Adapts the standard raster indices gallery to the current drone project and feeds the computed
 * index layers back into it. GetSourceLayerAsync picks the input raster, either the selected layer
 * or the highest-priority project output that is set to be added to the map.
 * GetTargetLayerContainerUriAsync chooses the group layer that receives the result, and
 * GetLayerName names it. ComputeRasterIndexAsync runs the base computation under a progressor.
 * Once the base gallery reports a computed layer, RasterIndexComputedAsync computes its histogram,
 * registers it as a clipped or unclipped spectral index output, adds any matching clipped product
 * and saves the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.UI.Gallery
{
    /// <summary>
    /// Most overrides move their work onto the worker thread with QueuedTask.Run and catch
    /// exceptions by logging them, so the gallery's callers are not stopped by failures in project
    /// bookkeeping.
    /// </summary>
    internal class D2MRasterIndicesGallery : DataSourcesRaster.RasterIndicesGallery
    {
        /// <summary>
        /// Colorize properties handed to the base gallery. The constructor creates the set, and
        /// GetLayerPropertiesAsync fills it on the worker thread while it still has no entries.
        /// </summary>
        private INativePropertySet _layerProps;
        /// <summary>
        /// Product types that count as a clipped orthomosaic. Their presence in the project decides
        /// whether a clipped copy of a new index output is also added.
        /// </summary>
        private readonly List<ProjectProductTypeEnum> _clippedOrthoTypes;

        /// <summary>
        /// Overriden so we don't try to do anything special with the band indices
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="bandNames"></param>
        /// <returns></returns>
        protected override Task<int[]> GetBandIndicesAsync(Layer layer, string[] bandNames)
        {
            return Task.FromResult<int[]>(null);
        }

        /// <summary>
        /// Returns the URI of the group layer that will hold the index layer. A source already
        /// inside a group layer uses that group. Otherwise the project's imagery products group is
        /// used, for the 3D view when the source map is a scene and for the 2D view otherwise. The
        /// result is null when there is no source layer, when the project is not a
        /// MapSupportDroneProject, or when no group layer is found.
        /// </summary>
        protected override async Task<string> GetTargetLayerContainerUriAsync(GalleryItem item, Layer sourceLayer)
        {
            if (sourceLayer?.Parent is GroupLayer parentGl)
            {
                return parentGl.URI;
            }

            Layer groupLayer = null;

            if (sourceLayer != null && Drone2MapModule.Instance.D2MService.CurrentD2MProject is MapSupportDroneProject msdp)
            {
                // The group layer lookup runs on the worker thread, and its result reaches
                // groupLayer through the closure before the URI is read.
                await QueuedTask.Run(async () =>
                {
                    groupLayer = await msdp.GetImageryProductsGroupLayerAsync(sourceLayer.Map.IsScene ? ProjectView.View3D : ProjectView.View2D);
                });

                return groupLayer?.URI;
            }

            return null;
        }

        /// <summary>
        /// Overriden so pass off to internal method that returns BasicRasterLayer
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override async Task<BasicRasterLayer> GetSourceLayerAsync(GalleryItem item)
        {
            // Moves the search onto the worker thread. The awaited value is the layer chosen by
            // GetSourceLayerAsyncInternal, or null.
            return await QueuedTask.Run<BasicRasterLayer>(() =>
            {
                return GetSourceLayerAsyncInternal(item);
            });
        }

        /// <summary>
        /// Tries sources in a fixed order: the most recently selected table-of-contents layer
        /// first, then the project outputs that can act as index sources. The result is null when
        /// the project is not a MapSupportDroneProject or no candidate has a usable raster layer.
        /// </summary>
        private async Task<BasicRasterLayer> GetSourceLayerAsyncInternal(GalleryItem item)
        {
            if (!(Drone2MapModule.Instance.D2MService.CurrentD2MProject is MapSupportDroneProject msdp))
            {
                return null;
            }

            var selLayer = Drone2MapModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;
            // The selected layer is used only if it is a BasicRasterLayer whose 2D project output
            // implements IRasterIndicesSource. Any other selected layer falls through to the
            // output search.
            if (selLayer is BasicRasterLayer basSelLayer)
            {
                var output = await msdp.GetOutputForLayerAsync(ProjectView.View2D, basSelLayer);
                if (output is IRasterIndicesSource)
                {
                    return basSelLayer;
                }
            }

            // Candidates are ordered by ascending RasterIndicesSourcePriority. For example,
            // outputs with priorities 2 and 1 are tried in the order 1, then 2, and the first
            // match wins.
            var potential = Drone2MapModule.Instance.D2MService?.CurrentD2MProject?.ProjectOutputs.Where(o => o is IRasterIndicesSource).Cast<IRasterIndicesSource>().OrderBy(y => y?.RasterIndicesSourcePriority ?? int.MaxValue).Cast<IProjectOutput>();
            if (potential != null)
            {
                foreach (var cur in potential)
                {
                    // Outputs whose "addToMap" setting is false are skipped, because they are not
                    // expected to have a map layer.
                    if (Drone2MapModule.Instance.D2MService.CurrentD2MProject.GetOutputProductSetting<bool>(cur.Type, "addToMap"))
                    {
                        // The 2D layer is preferred, and the 3D layer is tried only when no 2D
                        // layer exists for the output.
                        var lyr = await msdp.GetLayerForOutputAsync(ProjectView.View2D, cur);
                        if (lyr == null)
                        {
                            lyr = await msdp.GetLayerForOutputAsync(ProjectView.View3D, cur);
                        }
                        if (lyr != null)
                        {
                            if (lyr is BasicRasterLayer basMatch)
                            {
                                return basMatch;
                            }
                            else if (lyr is MosaicLayer mosMatch)
                            {
                                // A mosaic layer is not itself a BasicRasterLayer, so its image
                                // sublayer is used instead. A mosaic without one lets the loop
                                // continue to the next output.
                                var bas = mosMatch.GetImageLayer();
                                if (bas != null)
                                {
                                    return bas;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// We need to handle cases where the source raster is a product from our add-in or a custom raster function.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sourceLayer"></param>
        /// <returns></returns>
        protected override string GetLayerName(GalleryItem item, Layer sourceLayer)
        {
            // Items without a string tag cannot be matched to an index, so they get an empty name
            // instead of the base gallery's name.
            if (!(item is TaggedGalleryItem<string> selItem))
            {
                return string.Empty;
            }

            // The six supported index tags map to the project's product names. Any other tag keeps
            // the base gallery's naming. These tags are the same ones matched in
            // RasterIndexComputedInternalAsync.
            switch (selItem.Tag)
            {
                case "esri_rasterIndex_NDVI":
                    return OutputProductNames.Ndvi;
                case "esri_rasterIndex_SAVI":
                    return OutputProductNames.SAVI;
                case "esri_rasterIndex_TSAVI":
                    return OutputProductNames.TSAVI;
                case "esri_rasterIndex_MSAVI":
                    return OutputProductNames.Msavi;
                case "esri_rasterIndex_GNDVI":
                    return OutputProductNames.GreenNdvi;
                case "esri_rasterIndex_NDVIre":
                    return OutputProductNames.RedEdgeNdvi;
                default:
                    return base.GetLayerName(item, sourceLayer);
            }
        }

        /// <summary>
        /// Wraps the base computation in a progressor and runs it on the worker thread. Exceptions
        /// are logged and not rethrown, so the returned task completes normally even when the
        /// computation fails.
        /// </summary>
        protected override async Task ComputeRasterIndexAsync(TaggedGalleryItem<string> selItem, BasicRasterLayer layer, IReadOnlyDictionary<string, object> fxArgs, string fxURI, string indexID)
        {
            using (var prog = new ProgressorSource(Messages.CreatingIndexLayer))
            {
                try
                {
                    prog.Message = Messages.CreatingIndexLayer;
                    prog.Status = " ";

                    await QueuedTask.Run(async () => { await base.ComputeRasterIndexAsync(selItem, layer, fxArgs, fxURI, indexID); }, prog.Progressor);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(D2MRasterIndicesGallery), nameof(ComputeRasterIndexAsync));
                }
            }
        }

        /// <summary>
        /// The property set is filled at most while it is non-null and has no entries. A null set
        /// is returned as null without being built.
        /// </summary>
        protected override async Task<INativePropertySet> GetLayerPropertiesAsync()
        {
            if (_layerProps != null && _layerProps.Count() == 0)
            {
                await QueuedTask.Run(() => { _layerProps = LayerUtils.Instance.GetColorizeRasterIndexProperties(); });
            }

            return _layerProps;
        }

        /// <summary>
        /// Entry point after the base gallery has created the index layer. The bookkeeping runs on
        /// the worker thread, and any exception is logged instead of propagated.
        /// </summary>
        protected override Task RasterIndexComputedAsync(Layer sourceLayer, string indexId, string computedLayerUri)
        {
            return QueuedTask.Run(async () =>
            {
                try
                {
                    await RasterIndexComputedInternalAsync(sourceLayer, indexId, computedLayerUri);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(D2MRasterIndicesGallery), nameof(RasterIndexComputedAsync));
                }
            });
        }

        /// <summary>
        /// Registers a newly computed index layer as a project output. It logs the usage event,
        /// computes the histogram statistics, resolves the source layer's project output, creates
        /// the matching spectral index output and adds it, then adds a clipped counterpart when the
        /// project has a clipped orthomosaic, and finally saves.
        /// </summary>
        private async Task RasterIndexComputedInternalAsync(Layer sourceLayer, string indexId, string computedLayerUri)
        {
            // Must run on the worker thread. Both the output lookups and the AddOutputAsync calls
            // depend on that.
            Drone2MapModule.EnsureWorkerThread();

            EUEIUtils.Instance.Log(UserExperienceEventType.AddingSpectralIndexLayer, indexId);

            // The usage event is logged before this check, so it is recorded even when nothing is
            // added.
            if (!(Drone2MapModule.Instance.D2MService.CurrentD2MProject is MapSupportDroneProject msdp) || sourceLayer == null || string.IsNullOrWhiteSpace(indexId) || string.IsNullOrWhiteSpace(computedLayerUri))
            {
                return;
            }

            //Force computing full histogram statistics:
            //cancel if not computed
            try
            {
                // The progressor can be cancelled. A cancellation or failure lands in the catch
                // block, and processing continues with the output registration.
                using (var progSource = new CancelableProgressorSource(GeoprocessingLabels.CalculatingHistogram, GeoprocessingLabels.Canceling))
                {
                    // Statistics are computed against the active map view's map, not necessarily
                    // the source layer's map.
                    await MappingModule.ComputeStatsHistogramAsync(global::ArcGIS.Desktop.Core.Project.Current.GetID(), Drone2MapModule.MappingInternal.ActiveMapView.Map.URI, computedLayerUri, progSource.Progressor);
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(D2MRasterIndicesGallery), nameof(RasterIndexComputedInternalAsync));
                //Swallow - this is just an optimization.
            }

            Drone2MapLogger.Debug($"New Spectral layer created with URI {computedLayerUri} from index {indexId}", nameof(D2MRasterIndicesGallery), nameof(RasterIndexComputedAsync));

            IProjectOutput sourceOutput = null;
            if (sourceLayer?.Map != null)
            {
                var rl = sourceLayer;
                // A mosaic sublayer has no project output of its own, so the output is looked up
                // for its parent layer.
                if (rl is ImageMosaicSubLayer)
                {
                    rl = sourceLayer.Parent as global::ArcGIS.Desktop.Mapping.Layer;
                }
                sourceOutput = await msdp.GetOutputForLayerAsync(sourceLayer.Map.IsScene ? ProjectView.View3D : ProjectView.View2D, rl);
            }

            VirtualRasterLayerOutput alVirtualRasterLayerOutput_ColorizedImage = null; ;
            // Chooses the product type from the index tag and from whether the source output is
            // clipped. For example, an NDVI tag with an IClippedOutput source gives
            // ClippedNDVIIndexLayer, and an unclipped source gives NDVIIndexLayer. An unrecognised
            // tag leaves the variable null, so no output is added and the project is not saved.
            switch (indexId)
            {
                case "esri_rasterIndex_NDVI":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedNDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.NDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                case "esri_rasterIndex_SAVI":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedSAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.SAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                case "esri_rasterIndex_TSAVI":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedTSAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.TSAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                case "esri_rasterIndex_MSAVI":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedMSAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.MSAVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                case "esri_rasterIndex_GNDVI":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedGreenNDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.GreenNDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                case "esri_rasterIndex_NDVIre":
                    if (sourceOutput is IClippedOutput)
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ClippedRedEdgeNDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    else
                    {
                        alVirtualRasterLayerOutput_ColorizedImage = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.RedEdgeNDVIIndexLayer) as VirtualRasterLayerOutput;
                    }
                    break;
                default:
                    break;
            }

            if (alVirtualRasterLayerOutput_ColorizedImage != null)
            {
                // Linking the source output and flagging gallery origin happen only when the
                // source layer's output was resolved. Without it the new output carries only its
                // source path.
                if (sourceOutput != null)
                {
                    if (alVirtualRasterLayerOutput_ColorizedImage is SpectralIndexOutput sio)
                    {
                        sio.SetLayerSource(sourceOutput);
                    }

                    if (alVirtualRasterLayerOutput_ColorizedImage is ClippedSpectralIndexOutput csio)
                    {
                        csio.WasAddedFromGallery = true;
                    }
                }

                // Points the new output at the layer that the base gallery computed.
                alVirtualRasterLayerOutput_ColorizedImage.SourceProductPath = computedLayerUri;

                var result = await Drone2MapModule.Instance.D2MService.CurrentD2MProject.AddOutputAsync(alVirtualRasterLayerOutput_ColorizedImage);

                // The clipped counterpart and the project save both depend on the first output
                // being added.
                if (result.IsSuccess)
                {
                    // A clipped copy is looked for only when some project output is a clipped
                    // orthomosaic type. The copy reads from the new output's OutputPath, not from
                    // the computed layer URI.
                    if (Drone2MapModule.Instance.D2MService.CurrentD2MProject.ProjectOutputs.FirstOrDefault(IsClippedOrtho) != null)
                    {
                        var clippedProduct = ClipAreaService.Instance.GetCorrespondingClippedProduct(Drone2MapModule.Instance.D2MService.CurrentD2MProject, alVirtualRasterLayerOutput_ColorizedImage as IClipSource);
                        if (clippedProduct != null)
                        {
                            clippedProduct.SourceProductPath = alVirtualRasterLayerOutput_ColorizedImage.OutputPath;
                            await Drone2MapModule.Instance.D2MService.CurrentD2MProject.AddOutputAsync(clippedProduct);
                        }
                    }

                    //This is important to ensure the product is written to disk.
                    await Drone2MapModule.Instance.SaveProProjectAsync();
                }
            }
        }

        /// <summary>
        /// Prepares the property set that GetLayerPropertiesAsync later fills, and the list of
        /// clipped orthomosaic types.
        /// </summary>
        public D2MRasterIndicesGallery()
        {
            _layerProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();

            _clippedOrthoTypes = new List<ProjectProductTypeEnum>
            {
                ProjectProductTypeEnum.ClippedOrthomosaic,
                ProjectProductTypeEnum.ClippedOrthomosaicNativeRaster
            };
        }

        /// <summary>
        /// Null outputs are treated as not clipped, so FirstOrDefault can run safely over lists
        /// that contain null entries.
        /// </summary>
        private bool IsClippedOrtho(IProjectOutput x)
        {
            return x != null && _clippedOrthoTypes.Contains(x.Type);
        }
    }
}
