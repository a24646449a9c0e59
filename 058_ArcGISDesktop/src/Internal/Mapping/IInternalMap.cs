using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// internal interface for Map
  /// </summary>
  public interface IInternalMap
  {
    /// <summary>
    /// returns the ID of this map
    /// </summary>
    int ID { get; }

    /// <summary>
    /// returns whether this map is a ortho map or a reality mapping workflow map
    /// </summary>
    uint IsOrthoOrRealityMappingWorkflowMap { get; }

    /// <summary>
    /// Indicates whether the maximum value of a scale range should be included when DefaultFeatureScale is zero.
    /// </summary>
    /// <remarks>
    /// Used for layer's webmap serialization. Do not automatically add a webmap item for a layer this value is true.
    /// </remarks>
    bool IncludeMaximumInScaleRanges { get; }

    #region - Contextual Layers -
    /// <summary>
    /// An uninstantiated object that allows setting symbols for symbolizer properties
    /// of the current Map (et al) class.
    /// </summary>
    MapSymbolizer MapSymbolizer { get; }
    ///<summary>
    /// Async method to update one or more MapMember
    /// </summary>
    /// <param name="mapMembers">MapMembers array</param>
    /// <param name="prop">MapMember properties to update</param>
    /// <param name="values">Values for the properties</param>
    /// <exception cref="NameConflictException">If the rename would create a name conflict</exception>
    /// <exception cref="InvalidNameException">If the specified layer name is invalid</exception>
    /// <exception cref="UserCredentialsRequiredException">If the rename requires a valid workspace db connection then the user will be prompted to enter the
    /// correct username and password. This exception will be thrown if the user omits the entry or cancels the UI prompt.</exception>
    /// <exception cref="ArcFutures.BroadcastFailedException">Broadcast to AGS Pro Server failed</exception>
    /// <exception cref="ArgumentException">Incorrect parameter type or value</exception>
    /// <exception cref="InvalidOperationException">A failure in post-condition</exception>
    /// <exception cref="GeodatabaseException">A failure when using the Geodatabase API</exception>
    /// <exception cref="Exception">An unspecific failure (if possible, do check above...)</exception>
    Task UpdateMapMemberAsync(MapMember[] mapMembers, ArcGIS.Desktop.Mapping.Events.MapMemberEventHint prop, object[] values, Progressor progressor);
    #endregion

    #region - webmap -
    /// <summary>
    /// Saves the map as a webmap
    /// </summary>
    /// <param name="webMapFilePath">The webmap file path to save to</param>
    /// <remarks>
    /// This will overwrite and existing webmap at the location.  It is primarily used for generating webmaps for assets
    /// deployment but could be used to save a webmap to disk.
    /// </remarks>
    Task SaveAsWebMapAsync(string webMapFilePath);
    #endregion - webmap -


    #region - unit -

    /// <summary>
    /// Queries the unit-related information of a map
    /// </summary>
    /// <returns>
    /// A task that, when completes, will contain the unit-related information of the map
    /// </returns>
    Task<ArcGIS.Core.Internal.CIM.Unit> QueryMapUnitAsync();
    #endregion

    #region - adding items to a map -
    /// <summary>
    /// Adds item info values to an existing map.
    /// </summary>
    /// <param name="itemInfoValues">
    /// item info values to add.  ItemInfoValue is a ESRI.ArcGIS.ItemIndex ItemInfoValue.  It consists of 
    /// two strings. One for the serialized ESRI.ArcGIS.ItemIndex ItemInfo object and another for the
    /// naming preference for the layer.  The ItemInfo object itself has a ZoomTo preference.  This method uses
    /// SILO's AddLayer code to perform the insertion so we need to use the same enum.  Valid naming preference enum values are:
    /// None, ItemName, FileName, MapName, LayerName, UserInput.
    /// </param>
    /// <param name="insertIndex">
    /// The index to insert the layer or layers at in the map.  Use -1 if you want no specific position.
    /// </param>
    /// <param name="layerContainerID">
    /// ID of the layer container like map or group layer were the layer will be added.  The default is a -1 which places the layer at the map root.
    /// </param> 
    /// <returns>
    /// The URI of the layer or an empty string.  If the string is empty then it means something bad happened and you should check the logs.
    /// </returns>
    Task<string> AddItemInfosAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue[] itemInfoValues,
                                          int insertIndex, int layerContainerID = -1, SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D);

    /// <summary>
    /// Adds dataset URIs (comma separated list)
    /// </summary>
    /// <param name="dataURI">
    /// dataset URIs to add.
    /// </param>
    /// <returns>
    /// With output parameter receiving successfully added URIs separated by comma (may be an empty string)
    /// </returns>
    ValueTuple<string[], string[]> AddURIData(string[] dataURI);

    /// <summary>
    /// Generates a layer from the function raster connection object and then a asynchronously inserts this layer into the specified map
    /// </summary>
    /// <param name="insertIndex">Position the new layer will be inserted at. Inserted at bottom if -1. 
    /// This Layer inserting logic will place it into the correct drawing position.</param>
    Task AddFunctionDataAsync(Progressor progressor, string connectionObjectXml, int insertIndex);
    #endregion - adding items to a map -

    /// <summary>
    /// Produces a map hash i.e. a hash of the map draw properties
    /// </summary>
    /// <param name="mode">Map viewing mode of the map</param>
    /// <returns>
    /// A task that, when completes, will contain the hash of the map draw properties
    /// </returns>
    Task<string> GenerateHashAsync(MapViewingMode mode);

    /// <summary>
    /// Gets all the non-service sublayers in depth first order
    /// </summary>
    /// <returns>An IEnumerable of the non-service layers</returns>
    IEnumerable<Layer> GetFlattenedNonServiceSubLayers();

    /// <summary>get the zs from the defined elevation surface asynchronously</summary>
    /// <param name="x">x coordinate for the location</param>
    /// <param name="y">y coordinate for the location</param>
    /// <param name="surfaceID">ID of the elevation surface to query</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>an object that holds the z value(s) along with validity information</returns>
    Task<SurfaceZsResult> GetZsFromSurfaceAsync(double x, double y, string surfaceID, System.Threading.CancellationToken cancellationToken);

    /// <summary>get the zs from the defined elevation surface</summary>
    /// <param name="x">x coordinate for the location</param>
    /// <param name="y">y coordinate for the location</param>
    /// <param name="surfaceID">ID of the elevation surface to query</param>
    /// <returns>an object that holds the z value(s) along with validity information</returns>
    SurfaceZsResult GetZsFromSurface(double x, double y, string surfaceID);

    /// <summary>
    /// Returns the environment context of this map
    /// </summary>
    string[] MapContexts { get; }
    

    #region Findisobject implementation for standalonevideos, linkcharts, timelines

    /// <summary>
    /// Find a standalonevido given a video uri
    /// </summary>
    StandaloneVideo FindStandaloneVideo(string videoURI);

    /// <summary>
    /// Retrieves all link charts in the map.
    /// </summary>
    /// <returns>A collection of all link charts</returns>
    ReadOnlyCollection<LinkChart> LinkCharts();

    /// <summary>
    /// Finds a specific link chart by a linkChartURI
    /// </summary>
    /// <returns>LinkChart</returns>
    /// <exception cref="ArgumentException">Throws argument exception if invalid uri passed in</exception>
    LinkChart FindLinkChart(string linkChartURI);

    /// <summary>
    /// Find a timeline given the timelineURI
    /// </summary>
    /// <remarks>
    /// If a match is not found, a null is returned.
    /// </remarks>
    /// <exception cref="ArgumentException">Throws argument exception if invalid uri passed in</exception>
    Timeline FindTimeline(string timelineURI);

    #endregion

    #region Link chart implementation

    /// <summary>
    /// Add a new standalone link chart to the map
    /// </summary>
    /// <param name="mapPath">Path to the map within the project (Map/name)</param>
    /// <param name="cimLinkChart">CIMLinkChart definition</param>
    /// <returns>LinkChart URI</returns>
    /// <remarks>Delegate to FindMapByURIExtensions()</remarks>
    string AddLinkChart(string mapPath, CIMLinkChart cimLinkChart);

    /// <summary>
    /// Add a new standalone timeline to the map.
    /// </summary>
    /// <param name="mapPath">Path to the map within the project (Map/name)</param>
    /// <param name="cimTimeline">A CIMTimeline definition</param>
    /// <returns>Timeline URI</returns>
    /// <remarks>Delegate to FindMapByURIExtensions()</remarks>
    string AddTimeline(string mapPath, CIMTimeline cimTimeline);

    /// <summary>
    /// Add a new standalone link chart to the map asynchronously
    /// </summary>
    /// <param name="mapPath">Path to the map within the project (Map/name)</param>
    /// <param name="cimLinkChart">CIMLinkChart definition</param>
    /// <returns>LinkChart URI</returns>
    Task<string> AddLinkChartAsync(string mapPath, CIMLinkChart cimLinkChart);

    /// <summary>
    /// Add a new standalone timeline to the map asynchronously
    /// </summary>
    /// <param name="mapPath">Path to the map within the project (Map/name)</param>
    /// <param name="cimTimeline">A CIMTimeline definition</param>
    /// <returns>Timeline URI</returns>
    Task<string> AddTimelineAsync(string mapPath, CIMTimeline cimTimeline);

    /// <summary>
    /// Get the graphML path from the definition of the link chart
    /// </summary>
    string GetLinkChartGraphMLPath(string graphMLCIMPath);

    /// <summary>
    /// Create a graphML file from the graphMLFilePath for this link chart.
    /// </summary>
    /// <param name="graphMLFilePath">The path to the file to save to.</param>
    /// <returns>The path to the graphML file.</returns>
    string CreateLinkChartGraphML(string graphMLFilePath);
    #endregion

    #region Timeline (selection sets)

    /// <summary>
    /// Get the selection set path from the definition of the timeline aka selection set file
    /// </summary>
    string GetTimelineSelectionSetPath(string selectionSetCIMPath);

    /// <summary>
    /// Create a timeline saved selection set file from the selectionSetFilePath for this timeline.
    /// </summary>
    /// <param name="selectionSetFilePath">The path to the file to save to.</param>
    /// <returns>The path to the saved selection set file.</returns>
    string CreateTimelineSelectionSet(string selectionSetFilePath);
    #endregion

    #region Multiple object returns

    /// <summary>
    /// Find one or more standalone videos given the name or uri
    /// </summary>
    /// <remarks>
    /// If a match is not found, an empty list is returned.
    /// </remarks>
    /// <param name="name">Name or uri</param>
    /// <returns>IReadOnlyList</returns>
    IReadOnlyList<StandaloneVideo> FindStandaloneVideos(string name);

    /// <summary>
    /// Find one or more link charts given the name or uri
    /// </summary>
    /// <remarks>
    /// If a match is not found, an empty list is returned.
    /// </remarks>
    /// <param name="name">Name or uri</param>
    /// <returns>IReadOnlyList</returns>
    IReadOnlyList<LinkChart> FindLinkCharts(string name);

    /// <summary>
    /// Find one or more timelines given the name or uri
    /// </summary>
    /// <remarks>
    /// If a match is not found, an empty list is returned.
    /// </remarks>
    /// <param name="name">Name or uri</param>
    /// <returns>IReadOnlyList</returns>
    IReadOnlyList<Timeline> FindTimelines(string name);
    #endregion FindIsObjects implementation

    /// <summary>
    /// sets the definition of the map
    /// </summary>
    /// <param name="deMap">new CIMMap definition</param>
    /// <param name="updateHint">indicates which aspects of the map have changed</param>
    void SetDefinition(CIMMap deMap, MapUpdateHint updateHint);
    #region Color

    /// <summary>
    /// The RGB Color profile URI
    /// </summary>
    string RGBColorProfile { get; }

    /// <summary>
    /// The CMYK Color profile URI
    /// </summary>
    string CMYKColorProfile { get; }

    /// <summary>
    /// Color model of the Map - RGB or CMYK
    /// </summary>
    ColorModel ColorModel { get; }
    #endregion
    #region HasEdits

    /// <summary>
    /// Does this map have edits?
    /// </summary>
    bool HasEdits();

    /// <summary>
    /// Does this map have edits asynchronously
    /// </summary>
    Task<bool> HasEditsAsync();

    #endregion

    /// <summary>
    /// Gets the data source categorization engine of this map.
    /// </summary>
    IInternalDatasourceCategorization GetDataSourceCategorization();

    #region MapIndoors Support
    /// <summary>
    /// Initializes the target graphics layer used for indoors support on this map. It takes no
    /// arguments and returns nothing, so callers cannot tell from the return value whether a layer
    /// was created; any state it sets up should be in place before features that rely on it are
    /// used.
    /// </summary>
    void InitTargetGraphicsLayer();
    /// <summary>
    /// Reports whether device location is enabled for this map. It is read-only here; the interface
    /// gives no way to change it, so callers should only query it.
    /// </summary>
    bool IsDeviceLocationEnabled { get; }
    #endregion
    #region StandaloneVideos

    /// <summary>
    /// Retrieves all standalone videos in the map.
    /// </summary>
    /// <remarks>
    /// The Uri's include the Uri of the standalone videos along with the absolute/full path of the fileurl usually pointing to a local file for performance reasons.
    /// </remarks>
    /// <returns>A collection of all standalone videos</returns>
    ReadOnlyCollection<StandaloneVideo> StandaloneVideos { get; }

    #endregion

    #region Map - Elevation Surface Layers
    /// <summary>
    /// Gets the elevation surface container for the map.
    /// </summary>
    ElevationSurfaceLayerContainer ElevationSurfaceLayerContainer { get; }
    #endregion

    /// <summary>
    /// Goedataasync exception got converted into a specifc exception message <seealso cref="ErrorMessageDelegate"/>
    /// Just handle custome convertion.
    /// </summary>
    ErrorMessageDelegate CustomErrorMessageProvider { get; set; }
    /// <summary>
    /// Return Active versionable data source
    /// </summary>
    ITOCDataSource GetActiveVersionableDatasourceCategory();
  }
}
