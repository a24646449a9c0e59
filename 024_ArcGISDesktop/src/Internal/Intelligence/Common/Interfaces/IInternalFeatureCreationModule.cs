using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Interfaces
{
  /// <summary>
  /// General functionality that can be used within the Intelligence ecosystem to add a Feature Layer to a Map
  /// This type is internal.
  /// </summary>
    public interface IInternalFeatureCreationModule
    {
        /// <summary>
        /// Is an edit session active?
        /// </summary>
        bool IsEditSessionActive();

        /// <summary>
        /// Return all of the in-memory map members in the active map and in the in-memory map
        /// </summary>
        Dictionary<Map, List<MapMember>> GetMapsWithInMemoryMapMembers();


        /// <summary>
        /// Add in-memory feature class, feature layer, to a map
        /// </summary>
        /// <param name="map">The map to add the feature layer to</param>
        /// <param name="geodatabasePath">Fully qualifed path to the scratch geodatabase</param>
        /// <param name="featureClassName">feature class name</param>
        /// <param name="desiredLayerName">Optional desired layer name</param>
        /// <returns>The newly created feature layer or null.</returns>
        FeatureLayer AddMemoryFeatureClassToMap(Map map, string geodatabasePath, string featureClassName, string desiredLayerName = "");

        /// <summary>
        /// Add in-memory feature class, FeatureLayer, to a LayerContainerEdit
        /// </summary>
        /// <param name="layerContainerEdit">The layer container to add the feature layer to</param>
        /// <param name="geodatabasePath">Fully qualifed path to the scratch geodatabase</param>
        /// <param name="featureClassName">feature class name</param>
        /// <param name="desiredLayerName">Optional desired layer name</param>
        /// <returns>The newly created feature layer or null.</returns>
        FeatureLayer AddMemoryFeatureClassToLayerContainer(
          ILayerContainerEdit layerContainerEdit, 
          string geodatabasePath, 
          string featureClassName, 
          string desiredLayerName = "");

        /// <summary>
        /// Create an in-memory feature class
        /// </summary>
        /// <param name="geometryType">The geometry type of the feature class</param>
        /// <param name="spatialReference">The feature class spatial reference</param>
        /// <param name="additionalFields">List of FieldDescription objects</param>
        /// <param name="featureClassName">The feature class name</param>
        /// <returns>Tuple where first element contains the geodatabase (folder) path and second element the memory feature class name.
        /// Will return empty values if feature class creation failed
        /// </returns>
        System.ValueTuple<string, string> CreateInMemoryFeatureClass(GeometryType geometryType, SpatialReference spatialReference, List<FieldDescription> additionalFields = null, string featureClassName = "", bool hasMValues = false, bool hasZValues = false);

        /// <summary>
        /// Create an in-memory feature class and a feature layer that is bound to the feature class
        /// </summary>
        /// <param name="map">The map to add the feature layer to</param>
        /// <param name="geometryType">The geometry type of the feature class</param>
        /// <returns>The created feature layer. Null if creating failed</returns>
        Task<FeatureLayer> CreateInMemoryFeatureClassAndFeatureLayerWithActivatedLabelFieldAsync(ArcGIS.Desktop.Mapping.Map map, 
            ArcGIS.Core.Geometry.GeometryType geometryType);

        /// <summary>
        /// Create an in-memory feature class and a feature layer that is bound to the feature class
        /// </summary>
        FeatureLayer CreateInMemoryFeatureClassAndFeatureLayerWithActivatedLabelField(Map map, 
          GeometryType geometryType, 
          string desiredLayerName = "");


        /// <summary>
        /// Save an in-memory map member to a scratch geodatabase or a geodatabase. 
        /// This will also rebind the map layer to the information in the scratch geodatabase or geodatabase 
        /// if the the useProjectDefaultAsFallback argument = false
        /// </summary>
        /// <param name="mapMember">The in-memory Feature, Raster, or Mosaic Layer</param>
        /// <param name="geoDatabasePath">Optional scratch geodatabase or geodatabase path. 
        /// If the path is not specified and the useProjectDefaultAsFallback is false the default 
        /// geodatabase folder path is used.
        /// </param>
        /// <param name="useProjectDefaultAsFallback">If bound to an in-memory data store
        /// * If set to true and the provided geoDatabasePath is empty the default geodatabase path using ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath.
        /// * If set to false and the provided geoDatabasePath is empty the geodatabase path is queried from ArcGIS.Desktop.Core.Project.CurrentScratchGeodatabasePath.
        ///   If the scratch geodatabase path query fails, the map member DataSourceConnectionPath is used.
        /// </param>
        Task SaveInMemoryMapMemberToGeodatabaseAsync(MapMember mapMember, 
          string geoDatabasePath = "", 
          bool useProjectDefaultAsFallback = true);


        /// <summary>
        /// Save an array of in-memory map members to a scratch geodatabase or as a geodatabase. 
        /// This will also rebind the map layers to the information in the scratch geodatabases or geodatabases
        /// if the the useProjectDefaultAsFallback argument = false
        /// </summary>
        /// <param name="mapMembers">Array of in-memory Feature, Raster, or Mosaic Layers</param>
        /// <param name="geoDatabasePaths">Optional array of scratch geodatabases or geodatabases paths. If the path is not
        /// specified and the useProjectDefaultAsFallback is false the default geodatabase folder path is used.</param>
        /// <param name="useProjectDefaultAsFallback">
        /// * If set to true and the provided geoDatabasePath is empty the default geodatabase path using ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath.
        /// * If set to false and the provided geoDatabasePath is empty the geodatabase path is queried from ArcGIS.Desktop.Core.Project.CurrentScratchGeodatabasePath.
        ///   If the scratch geodatabase path query fails, the map member DataSourceConnectionPath is used.
        /// </param>
        Task SaveInMemoryMapMembersToGeodatabasesAsync(MapMember[] mapMembers, 
          string[] geoDatabasePaths, 
          bool useProjectDefaultAsFallback = true);


        /// <summary>
        /// Sets the label expression of the feature layer's label class under expressionTitle. Call
        /// it on a layer that already exists in a map.
        /// </summary>
        void UpdateFeatureClassLayerLabelValueAndStatus(FeatureLayer featureLayer, 
          string expressionTitle, 
          string labelClassExpression);

        /// <summary>
        /// Reports whether the map member is bound to in-memory data. Use it before saving or
        /// deleting, since the save methods expect in-memory Feature, Raster or Mosaic layers.
        /// </summary>
        bool IsInMemoryMapMember(MapMember mapMember);

        /// <summary>
        /// Return the TOC selected in-memory map members
        /// </summary>
        /// <returns>a list of TOC selected in-memory map members</returns>
        IReadOnlyList<Layer> TOCSelectedInMemoryLayers();

        /// <summary>
        ///  Gets the SelectionSet for the the given MapView
        /// </summary>
        SelectionSet GetMapViewSelectionSet(MapView mapView);

        /// <summary>
        /// Gets the SelectionSet for the current active MapView
        /// </summary>
        Task<SelectionSet> GetActiveMapViewSelectionSetAsync();

        /// <summary>
        /// Deletes only the features whose object IDs are listed, from the given map member. An
        /// empty list gives nothing to delete.
        /// </summary>
        void DeleteMapMemberFeatures(MapMember mapMember, IReadOnlyList<long> objectIDs);

        /// <summary>
        /// Delete selected map members across the editable map members.
        /// </summary>
        void DeleteSelectedFeatures();
    }
}
