using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  /// <summary>
  /// For now, this practically wraps what people expect to do with MappingProject, which is nominally an abstraction onto 
  /// both a 2D and a 3D project.
  /// </summary>
  internal interface IMapSupportDroneProject 
  {
    string Name { get; }
    /// <summary>
    /// Check this before adding a scene. The map side is always expected, but the scene side is
    /// optional.
    /// </summary>
    bool IsSceneEnabledProject { get; } //Check this if you are going to assume a 3D map should be added to the project.

    Task RecreateImageCentersLayersAsync();

    IMapLayersInfo GetMapViewLayersInfo();

    IMapLayersInfo GetSceneViewLayersInfo();

    /// <summary>
    /// Both a 2D map and a 3D scene are passed together, so the project's map and scene references
    /// are set in one call.
    /// </summary>
    Task SetProjectMapsAsync(ArcGIS.Desktop.Mapping.Map map, ArcGIS.Desktop.Mapping.Map scene);

    Task<ValidationResponse> ValidateMapAsync(ArcGIS.Desktop.Mapping.Map map);

    SpatialReference ProjectSpatialReference { get; }

    Task<Envelope> GetProjectExtentAsync();

    Task<ValidationResponse> SyncVirtualRasterLayersAsync();

    /// <summary>
    /// KeepOnMap and AddToMap are read per output, so each product type can differ.
    /// </summary>
    bool GetKeepOnMapSettingForOutputProduct(IProjectOutput output);

    bool GetAddToMapSettingForOutputProduct(IProjectOutput output);

    /// <summary>
    /// Returns the subset of the given outputs whose KeepOnMap setting is on.
    /// </summary>
    IReadOnlyList<IProjectOutput> GetKeepOnMapProjectOutputs(IEnumerable<IProjectOutput> outputs);

    Task<ValidationResponse> RemoveOutputFromMapsAsync(IProjectOutput output);

    Task<ValidationResponse> SyncOutputWithMapsAsync(IProjectOutput output);

    Task<ValidationResponse> SyncPointCloudLayersAsync();

    void SetOutputProductSetting(ProjectProductTypeEnum productType, string setting, object value, bool saveOutputSettings = true);

    /// <summary>
    /// The view argument chooses whether the extent is taken from the 2D map layer or the 3D scene
    /// layer.
    /// </summary>
    Task<Envelope> GetLayerExtentForOutputAsync(ProjectView view, IProjectOutput output);
  }
}
