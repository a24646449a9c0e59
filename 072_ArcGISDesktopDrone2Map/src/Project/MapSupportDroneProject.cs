using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// A drone project that is shown in a 2D map and, where its template has one, a 3D scene: it
    /// keeps the group layer infos of each view (saved with the project) with the maps handed to
    /// it, and answers the map settings of its outputs.
    /// </summary>
    internal abstract partial class MapSupportDroneProject : LoggingAndGpSupport, IMapSupportDroneProject
    {
        private const string c_AddToMapSetting = "addToMap";
        private const string c_KeepOnMapSetting = "keepOnMap";

        [JsonProperty(PropertyName = "mLInfo")]
        public DroneProjectMapLayersInfo MapViewLayersInfo { get; protected set; } = new DroneProjectMapLayersInfo();

        [JsonProperty(PropertyName = "sLInfo")]
        public DroneProjectMapLayersInfo SceneViewLayersInfo { get; protected set; } = new DroneProjectMapLayersInfo();

        /// <summary>
        /// Set when a scene was handed to the project with its map.
        /// </summary>
        [JsonProperty(PropertyName = "sceneEnabled")]
        public bool IsSceneEnabledProject { get; protected set; }

        public IMapLayersInfo GetMapViewLayersInfo() => MapViewLayersInfo;

        public IMapLayersInfo GetSceneViewLayersInfo() => SceneViewLayersInfo;

        public Task SetProjectMapsAsync(ArcGIS.Desktop.Mapping.Map map, ArcGIS.Desktop.Mapping.Map scene)
        {
            if (map != null)
            {
                MapViewLayersInfo.MapUri = map.URI;
            }

            if (scene != null)
            {
                SceneViewLayersInfo.MapUri = scene.URI;
                IsSceneEnabledProject = true;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The project's maps hold no layers that the project must mend; nothing on the map is
        /// changed.
        /// </summary>
        public Task<ValidationResponse> ValidateMapAsync(ArcGIS.Desktop.Mapping.Map map)
        {
            Drone2MapModule.EnsureWorkerThread();

            return Task.FromResult(new ValidationResponse());
        }

        public bool GetKeepOnMapSettingForOutputProduct(IProjectOutput output)
        {
            return output != null && GetOutputProductSetting<bool>(output.Type, c_KeepOnMapSetting);
        }

        public bool GetAddToMapSettingForOutputProduct(IProjectOutput output)
        {
            return output != null && GetOutputProductSetting<bool>(output.Type, c_AddToMapSetting);
        }

        public IReadOnlyList<IProjectOutput> GetKeepOnMapProjectOutputs(IEnumerable<IProjectOutput> outputs)
        {
            return (outputs ?? Enumerable.Empty<IProjectOutput>()).Where(GetKeepOnMapSettingForOutputProduct).ToList();
        }

        /// <summary>
        /// Runs on the worker thread. The layers of the image centers and flight lines are made again
        /// on their data in each view that showed them.
        /// </summary>
        public Task RecreateImageCentersLayersAsync()
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
                var outputs = ProjectOutputs.Where(x => x.Type == ProjectProductTypeEnum.ImageCenters || x.Type == ProjectProductTypeEnum.FlightLines).ToList();
                foreach (var output in outputs)
                {
                    foreach (var view in GetProjectViews())
                    {
                        if (RemoveLayersForOutput(view, output) && IsMapAddable(view, output))
                            await GetLayerForOutputAsync(view, output, true);
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the worker thread. Syncs the layers of the project's virtual raster outputs (and
        /// their clipped ones) with the maps.
        /// </summary>
        public Task<ValidationResponse> SyncVirtualRasterLayersAsync() =>
            SyncOutputsWithMapsAsync(ProjectProductDataTypeEnum.VirtualRaster, ProjectProductDataTypeEnum.ClippedVirtualRaster);

        /// <summary>
        /// Runs on the worker thread. Removes the output's layers from the project's maps; a change
        /// when there were any.
        /// </summary>
        public Task<ValidationResponse> RemoveOutputFromMapsAsync(IProjectOutput output)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                var response = new ValidationResponse();
                foreach (var view in new[] { ProjectView.View2D, ProjectView.View3D })
                {
                    if (RemoveLayersForOutput(view, output))
                        response.ChangesMade = true;
                }
                return response;
            });
        }

        /// <summary>
        /// Runs on the worker thread. Follows the output's add-to-map setting in each view that can
        /// show it: on, the output gets a layer where it has none; off, its layers are removed.
        /// </summary>
        public Task<ValidationResponse> SyncOutputWithMapsAsync(IProjectOutput output)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
                var response = new ValidationResponse();
                var addToMap = GetAddToMapSettingForOutputProduct(output);
                foreach (var view in GetProjectViews().Where(x => IsMapAddable(x, output)))
                {
                    if (addToMap)
                    {
                        if (GetLayersForOutput(view, output).Count == 0 && await GetLayerForOutputAsync(view, output, true) != null)
                            response.ChangesMade = true;
                    }
                    else if (RemoveLayersForOutput(view, output))
                    {
                        response.ChangesMade = true;
                    }
                }
                return response;
            });
        }

        /// <summary>
        /// Runs on the worker thread. Syncs the layers of the project's point cloud outputs (and
        /// their clipped ones) with the maps.
        /// </summary>
        public Task<ValidationResponse> SyncPointCloudLayersAsync() =>
            SyncOutputsWithMapsAsync(ProjectProductDataTypeEnum.PointCloud, ProjectProductDataTypeEnum.ClippedPointCloud);

        /// <summary>
        /// Runs on the worker thread. The extent of the view's layer of the output; null without one.
        /// </summary>
        public Task<Envelope> GetLayerExtentForOutputAsync(ProjectView view, IProjectOutput output)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => GetLayersForOutput(view, output).FirstOrDefault()?.QueryExtent());
        }

        // A product that the project adds is shown in its maps when its add-to-map setting is on
        // ("added to the map when it is produced"); a removed product leaves them.
        protected override Task RasterOutputProductAddedAsync(IProjectOutput output) => ShowAddedOutputAsync(output);

        protected override Task VectorOutputProductAddedAsync(Product.Model.VectorOutput output) => ShowAddedOutputAsync(output);

        protected override Task ClippedVectorOutputProductAddedAsync(IClippedVectorOutput output) => ShowAddedOutputAsync(output);

        protected override Task MeshOutputProductAddedAsync(IProjectOutput output) => ShowAddedOutputAsync(output);

        protected override Task PointCloudOutputProductAddedAsync(IProjectOutput output) => ShowAddedOutputAsync(output);

        protected override Task GaussianSplatOutputProductAddedAsync(IProjectOutput output) => ShowAddedOutputAsync(output);

        protected override Task MosaicDatasetOutputProductAddedAsync(Product.Model.MosaicDatasetOutput output) => ShowAddedOutputAsync(output);

        protected override async Task<bool> OutputProductRemovedAsync(IProjectOutput output)
        {
            await RemoveOutputFromMapsAsync(output);
            return await base.OutputProductRemovedAsync(output);
        }

        private Task ShowAddedOutputAsync(IProjectOutput output) =>
            GetAddToMapSettingForOutputProduct(output) ? SyncOutputWithMapsAsync(output) : Task.CompletedTask;

        private async Task<ValidationResponse> SyncOutputsWithMapsAsync(params ProjectProductDataTypeEnum[] dataTypes)
        {
            var response = new ValidationResponse();
            foreach (var output in ProjectOutputs.Where(x => x != null && dataTypes.Contains(x.DataType)).ToList())
            {
                if ((await SyncOutputWithMapsAsync(output)).ChangesMade)
                    response.ChangesMade = true;
            }
            return response;
        }

        /// <summary>
        /// The project's views: its 2D map, and its scene when it has one.
        /// </summary>
        private IEnumerable<ProjectView> GetProjectViews() =>
            IsSceneEnabledProject ? new[] { ProjectView.View2D, ProjectView.View3D } : new[] { ProjectView.View2D };

        /// <summary>
        /// Whether the output may be shown in the view: not an output kept off the maps, and in a
        /// scene only an output that a scene supports.
        /// </summary>
        private static bool IsMapAddable(ProjectView view, IProjectOutput output) =>
            output != null && !output.HasFlag(ProjectOutputFlags.DoNotAddToMaps)
            && !(view == ProjectView.View3D && output.HasFlag(ProjectOutputFlags.NoSceneSupport));

        /// <summary>
        /// Runs on the worker thread. Removes the output's layers from the view's map; true when it
        /// had any.
        /// </summary>
        private bool RemoveLayersForOutput(ProjectView view, IProjectOutput output)
        {
            var map = GetProjectMap(view);
            var layers = GetLayersForOutput(view, output);
            if (map == null || layers.Count == 0)
                return false;
            map.RemoveLayers(layers);
            return true;
        }

        /// <summary>
        /// The project's map of the view (its scene for the 3D view); null when the project has none
        /// or it is not in the Pro project.
        /// </summary>
        private ArcGIS.Desktop.Mapping.Map GetProjectMap(ProjectView view)
        {
            var mapUri = view == ProjectView.View3D ? SceneViewLayersInfo?.MapUri : MapViewLayersInfo?.MapUri;
            return string.IsNullOrWhiteSpace(mapUri) ? null : Drone2MapModule.MappingInternal?.FindMap(mapUri);
        }

        /// <summary>
        /// Makes the pane of the project's 2D map the active view; false when no pane shows it.
        /// </summary>
        public bool TryToSet2DMapAsActiveMap() => TryToActivateMapPane(MapViewLayersInfo?.MapUri);

        /// <summary>
        /// Makes the pane of the project's scene the active view; false when no pane shows it.
        /// </summary>
        public bool TryToSet3DMapAsActiveMap() => TryToActivateMapPane(SceneViewLayersInfo?.MapUri);

        private static bool TryToActivateMapPane(string mapUri)
        {
            if (string.IsNullOrWhiteSpace(mapUri))
                return false;
            var pane = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.OfType<ArcGIS.Desktop.Mapping.IMapPane>()
                .FirstOrDefault(x => string.Equals(x.MapView?.Map?.URI, mapUri, StringComparison.OrdinalIgnoreCase)) as ArcGIS.Desktop.Framework.Contracts.Pane;
            if (pane == null)
                return false;
            Drone2MapModule.RunOnUIThread(pane.Activate);
            return true;
        }

        /// <summary>
        /// Redraws the views that show the project's 2D map or scene.
        /// </summary>
        public async Task RedrawAsync(bool clearCache)
        {
            var mapUris = new[] { MapViewLayersInfo?.MapUri, SceneViewLayersInfo?.MapUri }.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var mapViews = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.OfType<ArcGIS.Desktop.Mapping.IMapPane>().Select(x => x.MapView)
                .Where(x => x?.Map != null && mapUris.Any(uri => string.Equals(x.Map.URI, uri, StringComparison.OrdinalIgnoreCase))).ToList();
            foreach (var mapView in mapViews)
                await mapView.RedrawAsync(clearCache);
        }

        /// <summary>
        /// The layers of the view's map whose data source is the output's path (or that are the
        /// output, for a product that is a layer).
        /// </summary>
        private IReadOnlyList<ArcGIS.Desktop.Mapping.Layer> GetLayersForOutput(ProjectView view, IProjectOutput output)
        {
            var map = GetProjectMap(view);
            if (map == null || string.IsNullOrWhiteSpace(output?.OutputPath))
                return Array.Empty<ArcGIS.Desktop.Mapping.Layer>();
            var outputPath = FileSystem.FileUtils.Instance.NormalizePath(output.OutputPath);
            return map.GetLayersAsFlattenedList().Where(x => x is not ArcGIS.Desktop.Mapping.GroupLayer
                && (string.Equals(x.URI, output.OutputPath, StringComparison.OrdinalIgnoreCase)
                || string.Equals(FileSystem.FileUtils.Instance.NormalizePath(x.GetPath()?.LocalPath), outputPath, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        /// <summary>
        /// Runs on the worker thread. The first layer of the view's map that shows the output; when
        /// there is none and createIfNoExists is set, a layer of the output's data is added to the map.
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.Layer> GetLayerForOutputAsync(ProjectView view, IProjectOutput output, bool createIfNoExists = false)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                var layer = GetLayersForOutput(view, output).FirstOrDefault();
                if (layer == null && createIfNoExists && Uri.TryCreate(output?.OutputPath, UriKind.Absolute, out var dataUri) && GetProjectMap(view) is { } map)
                    layer = ArcGIS.Desktop.Mapping.LayerFactory.Instance.CreateLayer(dataUri, map);
                return layer;
            });
        }

        /// <summary>
        /// The group layer of the view's map that holds the project's imagery products; null when
        /// the project has no such map or group.
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.Layer> GetImageryProductsGroupLayerAsync(ProjectView view)
        {
            var groupLayerUri = view == ProjectView.View3D ? SceneViewLayersInfo?.ImageryProductsGroupLayerUri : MapViewLayersInfo?.ImageryProductsGroupLayerUri;
            var map = GetProjectMap(view);
            return Task.FromResult(map == null || string.IsNullOrWhiteSpace(groupLayerUri) ? null : map.FindLayer(groupLayerUri));
        }

        /// <summary>
        /// Runs on the worker thread. The project output that the layer of the view's map shows:
        /// the output whose path is the layer's URI (a layer product) or the data source of the layer;
        /// null when the layer shows none of them.
        /// </summary>
        public Task<IProjectOutput> GetOutputForLayerAsync(ProjectView view, ArcGIS.Desktop.Mapping.Layer layer)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                if (layer == null)
                    return null;
                return ProjectOutputs.FirstOrDefault(x => x != null && (string.Equals(x.OutputPath, layer.URI, StringComparison.OrdinalIgnoreCase)
                    || GetLayersForOutput(view, x).Any(l => string.Equals(l.URI, layer.URI, StringComparison.OrdinalIgnoreCase))));
            });
        }

        /// <summary>
        /// Runs on the worker thread. Removes from the project's maps the layers of the output whose
        /// data source no longer connects, so the output's layer is made again when it is asked for.
        /// </summary>
        public Task ValidateLayersForOutputAsync(IProjectOutput output)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                foreach (var view in new[] { ProjectView.View2D, ProjectView.View3D })
                {
                    var map = GetProjectMap(view);
                    var broken = GetLayersForOutput(view, output).Where(x => !x.Valid).ToList();
                    if (map != null && broken.Count > 0)
                        map.RemoveLayers(broken);
                }
            });
        }

        /// <summary>
        /// Runs on the worker thread. Shows or hides the output's layers in both views; shown layers
        /// also make the group layers that hold them visible.
        /// </summary>
        public Task SetProductOutputLayerVisiblilityRecursiveAsync(IProjectOutput output, bool visible)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                foreach (var view in new[] { ProjectView.View2D, ProjectView.View3D })
                {
                    foreach (var layer in GetLayersForOutput(view, output))
                    {
                        layer.SetVisibility(visible);
                        for (var parent = layer.Parent as ArcGIS.Desktop.Mapping.Layer; visible && parent != null; parent = parent.Parent as ArcGIS.Desktop.Mapping.Layer)
                            parent.SetVisibility(true);
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the worker thread. The datum transformations of the view's map (its scene for the
        /// 3D view); none when the project has no such map.
        /// </summary>
        public Task<IReadOnlyList<ArcGIS.Core.CIM.CIMDatumTransform>> GetMapDatumTransformationsAsync(ProjectView view)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                (IReadOnlyList<ArcGIS.Core.CIM.CIMDatumTransform>)(GetProjectMap(view)?.GetDefinition()?.DatumTransforms?.ToList()
                ?? new List<ArcGIS.Core.CIM.CIMDatumTransform>()));
        }

        /// <summary>
        /// Runs on the worker thread. The colorizer of a new layer of the output where the view's map
        /// has none: elevation outputs are stretched over their range with the application's stretch
        /// color ramp; other outputs take the layer's default (null).
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.RasterColorizerDefinition> GetRasterColorizerDefinitionAsync(ProjectView view, IProjectOutput output)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                if (output is not Product.Model.DemOutput && output is not ClippedDEMOutput)
                    return null;
                return (ArcGIS.Desktop.Mapping.RasterColorizerDefinition)new ArcGIS.Desktop.Mapping.StretchColorizerDefinition(0, ArcGIS.Core.CIM.RasterStretchType.MinimumMaximum, 1.0,
                    ArcGIS.Desktop.Core.ApplicationOptions.RasterImageryOptions.GetStretchedColorRamp());
            });
        }

        /// <summary>
        /// The 2D map's layer of the project's elevation profile output; null without the output or
        /// its layer.
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.Layer> GetElevationProfileMapLayerAsync()
        {
            var output = ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ElevationProfile);
            return output == null ? Task.FromResult<ArcGIS.Desktop.Mapping.Layer>(null) : GetLayerForOutputAsync(ProjectView.View2D, output);
        }
    }
}
