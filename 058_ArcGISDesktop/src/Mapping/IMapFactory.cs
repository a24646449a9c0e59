using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Factory that allows you to create a new map that you can use in the <see cref="MapProjectItem"/> class.
  /// </summary>
  public interface IMapFactory
  {
    /// <summary>
    /// Creates the map.
    /// </summary>
    /// <param name="name">The name of the new map.</param>
    /// <param name="mapType">Type of the map.</param>
    /// <param name="defaultViewingMode">The default viewing mode.</param>
    /// <param name="basemap">The basemap to use.</param>
    Map CreateMap(string name, MapType mapType = MapType.Map, MapViewingMode defaultViewingMode = MapViewingMode.Map, Basemap basemap = Basemap.ProjectDefault);

    /// <summary>
    /// Creates the map from JSON.
    /// </summary>
    /// <param name="json">The JSON.</param>
    /// <remarks>The JSON Document must be properly formatted.</remarks>
    Map CreateMapFromJson(string json);

    /// <summary>
    /// Creates the map.
    /// </summary>
    /// <param name="dataUri">The data URI to use to intialize layer (one or more) into a new map.</param>
    /// <returns>Created Map object.</returns>
    Map CreateMap(Uri dataUri);

    /// <summary>
    /// Creates a local basemap
    /// </summary>
    /// <param name="name">The name of the new map.</param>
    Map CreateLocalBasemap(string name);

    /// <summary>
    /// Creates the map from item.
    /// </summary>
    /// <param name="item">The item to create the map from.</param>
    Map CreateMapFromItem(Item item);

    /// <summary>
    /// Creates a scene.
    /// </summary>
    /// <param name="name">The name of the new scene.</param>
    /// <param name="groundElevationSourceUri">An optional URI for a Elevation layer to be added to the newly created scene map.</param>
    /// <param name="defaultViewingMode">The default viewing mode.</param>
    /// <param name="basemap">The basemap to use.</param>
    Map CreateScene(string name, Uri groundElevationSourceUri = null, MapViewingMode defaultViewingMode = MapViewingMode.SceneGlobal, Basemap basemap = Basemap.ProjectDefault);

    /// <summary>
    /// Creates a blank Link Chart Map with no Nodes and Edge Layers with the given LayerIDSets for Nodes, Edges, and Partitions.
    /// </summary>
    /// <param name="name">The name of the new Link Chart.</param>
    /// <param name="knowledgeGraphServiceUri">The URI</param>
    /// <param name="idSet">The set of logical IDs to create the template layers.</param>
    /// <returns>A new blank LinkChart Map</returns>
    Map CreateLinkChart(string name, Uri knowledgeGraphServiceUri, KnowledgeGraphLayerIDSet idSet);

    /// <summary>
    /// Creates a blank Link Chart Map with no Nodes and Edge Layers with the given LayerIDSets for Nodes, Edges, and Partitions. / Uses the specified template MapX as the template for style and symbology.
    /// </summary>
    /// <param name="name">The name of the new Link Chart.</param>
    /// <param name="knowledgeGraphServiceUri">The URI</param>
    /// <param name="idSet">The set of logical IDs to create the template layers.</param>
    /// <param name="templateLinkChartPath">The location on disk of a MapX containing a Link Chart to use as the default layout and symbology.</param>
    /// <returns>A new blank LinkChart Map</returns>
    Map CreateLinkChart(string name, Uri knowledgeGraphServiceUri, KnowledgeGraphLayerIDSet idSet, string templateLinkChartPath);

    /// <summary>
    /// Creates a blank Link Chart Map with no Nodes and Edge Layers with the given LayerIDSets for Nodes, Edges, and Partitions.
    /// </summary>
    /// <param name="name">The name of the new Link Chart.</param>
    /// <param name="knowledgeGraph">The knowledge graph object</param>
    /// <param name="idSet">The set of logical IDs to create the template layers.</param>
    /// <returns>A new blank LinkChart Map</returns>
    Map CreateLinkChart(string name, KnowledgeGraph knowledgeGraph, KnowledgeGraphLayerIDSet idSet);

    /// <summary>
    /// Creates a blank Link Chart Map with no Nodes and Edge Layers with the given LayerIDSets for Nodes, Edges, and Partitions. / Uses the specified template MapX as the template for style and symbology.
    /// </summary>
    /// <param name="name">The name of the new Link Chart.</param>
    /// <param name="knowledgeGraph">The knowledge graph object</param>
    /// <param name="idSet">The set of logical IDs to create the template layers.</param>
    /// <param name="templateLinkChartPath">The location on disk of a MapX containing a Link Chart to use as the default layout and symbology.</param>
    /// <returns>A new blank LinkChart Map</returns>
    Map CreateLinkChart(string name, KnowledgeGraph knowledgeGraph, KnowledgeGraphLayerIDSet idSet, string templateLinkChartPath);

    /// <summary>
    /// Copies the map.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <returns>new map</returns>
    /// <exception cref="System.InvalidOperationException">Invalid conversion specified</exception>
    Map CopyMap(Map map);

    /// <summary>
    /// Converts the map.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <param name="convertTo">The convert to.</param>
    /// <param name="openView">if set to <c>true</c> to open view.</param>
    /// <returns>new map</returns>
    /// <exception cref="System.InvalidOperationException">Invalid conversion specified</exception>
    Map ConvertMap(Map map, MapConversionType convertTo, bool openView);

    /// <summary>
    /// Converts the map from item.
    /// </summary>
    /// <param name="mapItem">The map item.</param>
    /// <param name="convertTo">The convert to.</param>
    /// <param name="openView">if set to <c>true</c> to open view.</param>
    /// <returns>new map</returns>
    /// <exception cref="System.InvalidOperationException">Invalid conversion specified</exception>
    Map ConvertMapFromItem(MapProjectItem mapItem, MapConversionType convertTo, bool openView);

    /// <summary>
    /// Determines whether this instance [can convert map] the specified map.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <param name="convertTo">Convert to.</param>
    bool CanConvertMap(Map map, MapConversionType convertTo);

    /// <summary>
    /// Determines whether this instance [can convert map from item] the specified map item.
    /// </summary>
    /// <param name="mapItem">The map item.</param>
    /// <param name="convertTo">Convert to.</param>
    bool CanConvertMapFromItem(MapProjectItem mapItem, MapConversionType convertTo);

    /// <summary>
    /// Determines whether this instance [can create map from] the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    bool CanCreateMapFrom(Item item);
  }
}
