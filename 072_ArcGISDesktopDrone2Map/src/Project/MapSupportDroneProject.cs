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
    internal abstract class MapSupportDroneProject : LoggingAndGpSupport, IMapSupportDroneProject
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
        /// The layers of the outputs are made in the project's group layers by the views' layer
        /// managers; without one a view has no output layers and these answer no changes.
        /// </summary>
        public Task RecreateImageCentersLayersAsync() => Task.CompletedTask;

        public Task<ValidationResponse> SyncVirtualRasterLayersAsync() => Task.FromResult(new ValidationResponse());

        public Task<ValidationResponse> RemoveOutputFromMapsAsync(IProjectOutput output) => Task.FromResult(new ValidationResponse());

        public Task<ValidationResponse> SyncOutputWithMapsAsync(IProjectOutput output) => Task.FromResult(new ValidationResponse());

        public Task<ValidationResponse> SyncPointCloudLayersAsync() => Task.FromResult(new ValidationResponse());

        public Task<Envelope> GetLayerExtentForOutputAsync(ProjectView view, IProjectOutput output) => Task.FromResult<Envelope>(null);
    }
}
