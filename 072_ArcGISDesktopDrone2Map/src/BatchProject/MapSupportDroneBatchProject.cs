/*
 * Ties a batch drone project to a 2D map and a 3D scene through two layer managers, each built
 * from its own serialized layers info. Callers reach a manager through GetMapViewLayerManagerAsync
 * or GetSceneViewLayerManagerAsync, which look up the stored map URI among the current project's
 * maps and bind a manager to the map they find. SetProjectMapsAsync and ValidateMapAsync instead
 * bind managers to maps that are handed in. Validation, zooming, renderer refresh and the
 * attribute table all go through these managers and touch only the project areas layer. The
 * output-product and sync members return empty responses, false or null and do nothing.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Drone2Map.Base;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Elevation;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using MultiPolygon = ArcGIS.Core.Geometry.Polygon;
using Polygon = ArcGIS.Core.Geometry.Polygon;
using System.Windows.Media;
using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs;

namespace ArcGIS.Desktop.Drone2Map.BatchProject
{
    internal abstract class MapSupportDroneBatchProject : LoggingAndGpSupport, IDisposable, IMapSupportDroneProject
    {
        #region  BatchProject layerInfos
        /// <summary>
        /// Starts as an empty info object. Each manager getter skips building a manager while its
        /// info is null.
        /// </summary>
        [JsonProperty(PropertyName = "sLInfo")]
        public DroneBatchProjectMapLayersInfo SceneViewLayersInfo { get; protected set; } = new DroneBatchProjectMapLayersInfo();

        [JsonProperty(PropertyName = "mLInfo")]
        public DroneBatchProjectMapLayersInfo MapViewLayersInfo { get; protected set; } = new DroneBatchProjectMapLayersInfo();


        #endregion

        #region constructors

        internal MapSupportDroneBatchProject()
        {
            // IsSceneEnabledProject has no setter, so this constructor fixes it at false for every
            // batch project. As a result, GetSceneViewLayerManagerAsync never builds a scene
            // manager itself, and the scene side only has a manager after SetProjectMapsAsync
            // receives a non-null scene.
            IsSceneEnabledProject = false;
        }

        #endregion

        #region validation

        public Task<ValidationResponse> ValidateMapDataAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            // Passes the whole project to MapUtils for validation and returns its task without
            // awaiting it.
            return MapUtils.Instance.ValidateMapDataAsync(this);
        }

        /// <summary>
        /// Binds a fresh manager to each non-null argument. A null argument leaves that view's
        /// current manager in place.
        /// </summary>
        public async Task SetProjectMapsAsync(ArcGIS.Desktop.Mapping.Map map, ArcGIS.Desktop.Mapping.Map scene)
        {
            if (map != null)
            {
                await InitializeMapViewLayerManagerAsync(map);
            }

            if (scene != null)
            {
                await InitializeSceneViewLayerManagerAsync(scene);
            }
        }

        public async Task<ValidationResponse> ValidateMapAsync(ArcGIS.Desktop.Mapping.Map map)
        {
            Drone2MapModule.EnsureWorkerThread();

            var response = new ValidationResponse();

            //Drone project Project traverses only 2d maps...
            //no need to handle scene maps
            if (!map.IsScene)
            {
                // A 2D map gets a new map-view manager bound to it, which replaces any earlier
                // one. A scene map uses the scene manager, which may be null; validation is then
                // skipped and an untouched response is returned.
                await InitializeMapViewLayerManagerAsync(map);
            }

            var layerManager = map.IsScene ? await GetSceneViewLayerManagerAsync() : await GetMapViewLayerManagerAsync();
            if (layerManager != null)
            {
                var result = await ValidateMapLayersAsync(layerManager);
                // Only the ChangesMade flag is copied from the inner response to the one returned.
                if (result.ChangesMade)
                {
                    response.ChangesMade = true;
                }
            }

            return response;
        }

        public Task<ValidationResponse> SyncVirtualRasterLayersAsync()
        {
            return Task.FromResult(new ValidationResponse());
        }

        public bool GetVisibleOnAddToMapSettingForOutputProduct(IProjectOutput output)
        {
            return false;
        }

        public bool GetKeepOnMapSettingForOutputProduct(IProjectOutput output)
        {
            return false;
        }

        public bool GetAddToMapSettingForOutputProduct(IProjectOutput output)
        {
            return false;
        }

        public IReadOnlyList<IProjectOutput> GetKeepOnMapProjectOutputs(IEnumerable<IProjectOutput> outputs)
        {
            // Returns null rather than an empty list, so callers must check before enumerating.
            return null;
        }

        public Task<ValidationResponse> SyncOutputWithMapsAsync(IProjectOutput output)
        {
            return Task.FromResult(new ValidationResponse());
        }

        public Task<ValidationResponse> SyncPointCloudLayersAsync()
        {
            return Task.FromResult(new ValidationResponse());
        }

        public void SetOutputProductSetting(ProjectProductTypeEnum productType, string setting, object value, bool saveOutputSettings = true)
        {
        }

        public Task<ValidationResponse> RemoveOutputFromMapsAsync(IProjectOutput output)
        {
            return Task.FromResult(new ValidationResponse());
        }


        /// <summary>
        /// Validates only the project areas layer of the given manager. A null manager yields a
        /// fresh, untouched response.
        /// </summary>
        private async Task<ValidationResponse> ValidateMapLayersAsync(DroneBatchProjectLayerManager layerManager)
        {
            var response = new ValidationResponse();

            Drone2MapModule.EnsureWorkerThread();

            Drone2MapLogger.Debug("ValidateMapLayers", nameof(MapSupportDroneBatchProject), "ValidateMapLayersAsync", ServiceContracts.ApplicationLoggerType.Main);

            if (layerManager != null)
            {
                var validationReponse = await layerManager.ValidateProjectAreasLayerAsync();
                if (validationReponse.ChangesMade)
                {
                    response.ChangesMade = true;
                }
            }

            return response;
        }

        [JsonIgnore]
        public bool IsSceneEnabledProject { get; }

        #endregion

        public Task RecreateImageCentersLayersAsync()
        {
            //BatchProject do not have ImageCenter(s) layers
            return Task.CompletedTask;
        }

        /// <summary>
        /// View2D zooms the 2D map. Every other view goes to the scene manager, which zooms only
        /// when IsSceneEnabledProject is set, so with the flag fixed at false nothing happens.
        /// </summary>
        public async Task ZoomToProjectAreaAsync(ProjectView viewMode)
        {
            Drone2MapModule.EnsureWorkerThread();

            if (viewMode == ProjectView.View2D)
            {
                var layerManager = await GetMapViewLayerManagerAsync();
                await layerManager.ZoomToProjectAreaLayerAsync();
            }
            else
            {
                var sceneViewLayerManager = await GetSceneViewLayerManagerAsync();

                //Only for Scene Enabled projects, we zoom using scene view manager...
                if (IsSceneEnabledProject && sceneViewLayerManager != null)
                {
                    await sceneViewLayerManager.ZoomToProjectAreaLayerAsync();
                }
            }
        }

        public async Task ZoomToProjectAreaAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            // Both managers are fetched first, scene then map. Each available one then zooms, the
            // 2D view before the scene, and a missing manager is skipped.
            var sceneViewLayerManager = await GetSceneViewLayerManagerAsync();
            var mapViewLayerManager = await GetMapViewLayerManagerAsync();

            if (mapViewLayerManager != null)
            {
                await mapViewLayerManager.ZoomToProjectAreaLayerAsync();
            }

            if (sceneViewLayerManager != null)
            {
                await sceneViewLayerManager.ZoomToProjectAreaLayerAsync();
            }
        }

        public IMapLayersInfo GetMapViewLayersInfo()
        {
            return MapViewLayersInfo;
        }

        public IMapLayersInfo GetSceneViewLayersInfo()
        {
            return SceneViewLayersInfo;
        }

        /// <summary>
        /// The scene manager is null unless SetProjectMapsAsync bound a scene, and in that case
        /// this returns null.
        /// </summary>
        public async Task<Layer> GetProjectAreasSceneLayerAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            var layerManager = await GetSceneViewLayerManagerAsync();
            return layerManager != null ? await layerManager.GetProjectAreasLayerAsync() : null;
        }

        public async Task<ITablePane> ShowProjectAreasAttributeTableAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            // The table is always opened through the 2D manager. The result is null when there is
            // no map layers info to build a manager from.
            var layerManager = await GetMapViewLayerManagerAsync();
            if (layerManager != null)
            {
                return await layerManager.ShowProjectAreasLayerAttributeTableAsync();
            }

            return null;
        }

        public async Task<Layer> GetProjectAreasMapLayerAsync()
        {
            var layerManager = await GetMapViewLayerManagerAsync();
            return layerManager != null ? await layerManager.GetProjectAreasLayerAsync() : null;
        }

        #region manage layer manager

        private async Task InitializeMapViewLayerManagerAsync(ArcGIS.Desktop.Mapping.Map map)
        {
            Drone2MapModule.EnsureWorkerThread();

            // A new manager is built on every call with a usable map and discards any earlier one.
            // A null map or a null layers info leaves the field as it was.
            if (map != null && MapViewLayersInfo != null)
            {
                _mapViewLayerManager = new DroneBatchProjectLayerManager(this, MapViewLayersInfo);
                await _mapViewLayerManager.SetMapAsync(map);
            }
        }

        protected async Task<DroneBatchProjectLayerManager> GetMapViewLayerManagerAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            //Initializing the Map View Layer Manager on demand...
            if (MapViewLayersInfo != null && _mapViewLayerManager == null)
            {
                // The manager is stored before its map is looked up. If no project map matches,
                // this unbound manager stays in the field and is returned as-is on later calls.
                // When a map is found, InitializeMapViewLayerManagerAsync replaces it with a
                // second, bound manager.
                _mapViewLayerManager = new DroneBatchProjectLayerManager(this, MapViewLayersInfo);

                if (MapViewLayersInfo != null)
                {
                    var mapUri = MapViewLayersInfo?.MapUri;

                    var mapContainer = ArcGIS.Desktop.Core.Project.Current.GetMaps();
                    // Map items are matched on their exact Path. On a miss, the URI is converted
                    // with ToggleCIMUriFormat and matched a second time, and a second miss leaves
                    // mapPi null.
                    var mapPi = mapContainer.FirstOrDefault(x => x.Path == mapUri);
                    if (mapPi == null)
                    {
                        mapUri = LayerUtils.Instance.ToggleCIMUriFormat(mapUri);
                        mapPi = mapContainer.FirstOrDefault(x => x.Path == mapUri);
                    }

                    await InitializeMapViewLayerManagerAsync(mapPi?.GetMap());
                }
            }

            return _mapViewLayerManager;
        }

        private async Task InitializeSceneViewLayerManagerAsync(ArcGIS.Desktop.Mapping.Map map)
        {
            Drone2MapModule.EnsureWorkerThread();

            if (map != null && SceneViewLayersInfo != null)
            {
                _sceneViewLayerManager = new DroneBatchProjectLayerManager(this, SceneViewLayersInfo);
                await _sceneViewLayerManager.SetMapAsync(map);
            }
        }

        /// <summary>
        /// When this block runs, nothing is stored if the scene is not found, so the next call
        /// repeats the lookup. With IsSceneEnabledProject false, the block is skipped and the
        /// result is whatever SetProjectMapsAsync bound, or null.
        /// </summary>
        protected async Task<DroneBatchProjectLayerManager> GetSceneViewLayerManagerAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            //Initializing the Scene View Layer Manager on demand...
            if (IsSceneEnabledProject && SceneViewLayersInfo != null && _sceneViewLayerManager == null)
            {
                var mapUri = SceneViewLayersInfo?.MapUri;

                var mapContainer = ArcGIS.Desktop.Core.Project.Current.GetMaps();
                var mapPi = mapContainer.FirstOrDefault(x => x.Path == mapUri);
                if (mapPi == null)
                {
                    mapUri = LayerUtils.Instance.ToggleCIMUriFormat(mapUri);
                    mapPi = mapContainer.FirstOrDefault(x => x.Path == mapUri);
                }

                await InitializeSceneViewLayerManagerAsync(mapPi?.GetMap());
            }
            return _sceneViewLayerManager;
        }

        /// <summary>
        /// Null until SetProjectMapsAsync binds a scene, and cleared again by Dispose.
        /// </summary>
        private DroneBatchProjectLayerManager _sceneViewLayerManager;

        /// <summary>
        /// Set by the on-demand getter or by an explicit bind, and cleared by Dispose.
        /// </summary>
        private DroneBatchProjectLayerManager _mapViewLayerManager;

        #endregion
        /// <summary>
        /// Refreshes the renderer in the 2D view, then in the scene, skipping any view that has no
        /// manager.
        /// </summary>
        public async Task RefreshProjectAreasLayerRendererAsync()
        {
            var sceneLayerManager = await GetSceneViewLayerManagerAsync();
            var mapLayerManager = await GetMapViewLayerManagerAsync();

            if (mapLayerManager != null)
            {
                await mapLayerManager.RefreshProjectAreasLayerRendererAsync();
            }

            if (sceneLayerManager != null)
            {
                await sceneLayerManager.RefreshProjectAreasLayerRendererAsync();
            }
        }

        public Task<Envelope> GetLayerExtentForOutputAsync(ProjectView view, IProjectOutput output)
        {
            return Task.FromResult<Envelope>(null);
        }

        /// <summary>
        /// Hooks the map manager's BatchProjectMouseDown to mouse presses on the pane's content.
        /// Nothing is hooked when there is no manager or the argument is not a Pane.
        /// </summary>
        internal async void RegisterProjectTablePane(ITablePane batchProjectTablePane)
        {
            var mapViewLayerManager = await GetMapViewLayerManagerAsync();
            if (mapViewLayerManager != null)
            {
                var pane = batchProjectTablePane as Pane;
                if (pane != null)
                {
                    ((UIElement)pane.Content).MouseDown += mapViewLayerManager.BatchProjectMouseDown;
                }
            }
        }

        /// <summary>
        /// The spatial reference of the batch project's 2D map; null until the map's layer manager
        /// has a map.
        /// </summary>
        [JsonIgnore]
        public SpatialReference ProjectSpatialReference => _mapViewLayerManager?.Map?.SpatialReference;

        /// <summary>
        /// Runs on the worker thread. The extent of the project areas layer of the 2D map; null
        /// without the layer.
        /// </summary>
        public async Task<Envelope> GetProjectExtentAsync()
        {
            // The layer comes from the 2D manager, which is built on demand if needed. The extent
            // is queried on that layer.
            var layer = await GetProjectAreasMapLayerAsync();
            return layer?.QueryExtent();
        }

        /// <summary>
        /// Lets go of the views' layer managers; they are made again when asked for.
        /// </summary>
        public void Dispose()
        {
            // Only the references are cleared. The next GetMapViewLayerManagerAsync call rebuilds
            // a map manager from MapViewLayersInfo, while the scene manager stays null until
            // SetProjectMapsAsync binds a scene again.
            _mapViewLayerManager = null;
            _sceneViewLayerManager = null;
        }
    }
}
