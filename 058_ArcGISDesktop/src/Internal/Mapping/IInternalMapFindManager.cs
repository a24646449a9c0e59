using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Interface to help with querying locator candidates to find and display results on the map
  /// </summary>
  public interface IInternalMapFindManager
  {
    /// <summary>
    /// ZoomToGeometry
    /// </summary>
    /// <param name="geometryXML">geometryXML</param>
    /// <remarks>Renders and Zooms selected data</remarks>
    Task ZoomToGeometryAsync(string geometryXML, Progressor progressor);

    /// <summary>
    /// PanToGeometry
    /// </summary>
    /// <param name="geometryXML">geometryXML</param>
    /// <remarks>Renders and Pans selected data</remarks>
    Task PanToGeometryAsync(string geometryXML, Progressor progressor);

    /// <summary>
    /// Queries the specified candidate to receive a find result
    /// </summary>
    /// <param name="candidate">The candidate to find</param>
    /// <param name="mapView">The mapView to match the candidate in</param>
    /// <param name="cacheKey">cache key (if asynchronous usage)</param>
    /// <param name="progressor">The progressor</param>
    /// <returns>A task returned to the calling code.  On completion contains a dictionary with results.  Ex: ["AddedResultID"] = resultID </returns>
    /// <remarks>This method makes the candidate as the selected candidate, avoid calling this method overtly for a candidate
    /// unless a call to SetSelectedMatchCandidate is also performed.</remarks>
    Task<Dictionary<string, object>> MatchCandidateAsync(CandidateLocation candidate, MapViewInternal mapView, string cacheKey, Progressor progressor);

    /// <summary>
    /// Update the result list with new selections
    /// </summary>
    /// <param name="resultType">The result type</param>
    /// <param name="projectID">The project ID (currently for apps, always 0)</param>
    /// <param name="viewerID">The map ID</param>
    /// <param name="mapPath">The map path</param>
    /// <param name="selectionList">The list of selected ids</param>
    /// <param name="progressor">The progressor</param>
    /// <returns>A List of filtered results</returns>
    Task<IEnumerable<PopupContent>> UpdateSelectedGraphicAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, List<int> selectionList, Progressor progressor);

    /// <summary>
    /// Get only the results which are locator candidates.
    /// </summary>
    /// <param name="resultType">The result type</param>
    /// <param name="projectID">The project ID (currently for apps, always 0)</param>
    /// <param name="viewerID">The map ID</param>
    /// <param name="mapPath">The map path</param>
    /// <param name="selectionList">The list of selected ids</param>
    /// <returns>A List filtered to only include geocoding results (if any).</returns>
    IEnumerable<PopupContent> GetLocatorCandidatePopupInfo(MapFindResultType resultType, int projectID, int viewerID, string mapPath, List<int> selectionList);

    /// <summary>
    /// Update the display list with a new set of selection geometries for the matched records.
    /// </summary>
    /// <param name="mapView">map view</param> 
    /// <param name="layerID">layer id</param>
    /// <param name="selectedOIDs">the oids of the matched records</param>
    /// <param name="searchOptionsXml">the search options should be the same used for the match</param>
    /// <param name="callbackSync">geocode callback listens for the status of the geocode (errors, ZoomTo, etc)</param>
    /// <returns>match results</returns>
    Task<List<Dictionary<string, object>>> AutoRematchRecordSetAsync(MapViewInternal mapView, int layerID, IEnumerable<long> selectedOIDs, string searchOptionsXml, IGeocodeTableCallback callbackSync);
    /// <summary>
    /// Cancel the current auto rematch query
    /// </summary>
    Task CancelCurrentAutoRematch(Progressor progressor);

    /// <summary>
    /// Queries the specified candidate to receive a find result
    /// </summary>
    /// <param name="candidate">The candidate to find</param>
    /// <param name="mapView">The mapView to match the candidate in</param>
    /// <param name="cacheKeys">cache keys that identify results in result set</param>
    /// <param name="progressor">The progressor</param>
    /// <remarks>This method makes the candidate as the selected candidate, avoid calling this method overtly for a candidate
    /// unless a call to SetSelectedMatchCandidate is also performed.</remarks>
    /// <exception cref="GeocodeException">Only thrown by the MapFindManager.</exception>
    Task<Dictionary<string, object>> MatchCandidateToSelectionSetAsync(CandidateLocation candidate, MapViewInternal mapView, IEnumerable<long> selectedOIDs, IEnumerable<string> cacheKeys, Progressor progressor);
  }
}
