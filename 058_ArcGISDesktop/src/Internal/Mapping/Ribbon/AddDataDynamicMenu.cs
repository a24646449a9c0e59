/*
 * Fills a drop-down menu, each time it pops up, with references to existing controls identified by
 * string IDs. The set of controls depends on the active map's default viewing mode. OnPopup reads
 * the active map view and picks one of two builders: a shorter list for stereo maps, and a fuller
 * list for every other mode, in which a few entries depend on whether the map is a local or global
 * scene. Separators split each list into groups, so the order of the AddReference and AddSeparator
 * calls is the order the user sees.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class AddDataDynamicMenu : DynamicMenu
  {
    #region Constructors

    public AddDataDynamicMenu()
    {
    }

    #endregion Constructors


    /// <summary>
    /// Runs when the menu opens, so the items are chosen from whichever view is active at that
    /// moment rather than when the menu is built.
    /// </summary>
    protected override void OnPopup()
    {
      var map = MapView.Active?.Map;
      // With no active view, or a view without a map, no item is added.
      if (map == null)
        return;

      // Stereo maps get their own list; every other mode, including 2D maps and both kinds of
      // scene, goes through AddMapItems.
      if (map.DefaultViewingMode == MapViewingMode.MapStereo)
        AddStereoItems();
      else
        AddMapItems(map.DefaultViewingMode);
    }

    /// <summary>
    /// Stereo list: seven references in four groups, with no geocoding, raster, voxel, space-time
    /// cube, trajectory or route event layer entries.
    /// </summary>
    private void AddStereoItems()
    {
      var contentAddinID = "esri_mapping_addDataFromBrowseButton";
      AddReference(contentAddinID);

      var addDataPathAddinID = "esri_mapping_addDataFromPathButton";
      AddReference(addDataPathAddinID);

      AddSeparator();

      var table2pointMenuAddinID = "esri_mapping_pointsFromTableMenu";
      AddReference(table2pointMenuAddinID);

      var routeEventAddinID = "esri_mapping_extractLocationsButton";
      AddReference(routeEventAddinID);

      AddSeparator();

      var makeQueryLayerAddinID = "esri_mapping_makeQueryLayerButton";
      AddReference(makeQueryLayerAddinID);

      var makeSubtypeGroupLayerAddinID = "esri_mapping_makeSubtypeGroupLayerButton";
      AddReference(makeSubtypeGroupLayerAddinID);

      AddSeparator();

      var makeElevationSourceLayerAddinID = "esri_mapping_makeElevationSourceLayerButton";
      AddReference(makeElevationSourceLayerAddinID);
    }

    private void AddMapItems(MapViewingMode viewingMode)
    {
      var contentAddinID = "esri_mapping_addDataFromBrowseButton";
      AddReference(contentAddinID);

      var addDataPathAddinID = "esri_mapping_addDataFromPathButton";
      AddReference(addDataPathAddinID);

      AddSeparator();

      var table2pointMenuAddinID = "esri_mapping_pointsFromTableMenu";
      AddReference(table2pointMenuAddinID);

      var geocodeTableAddinID = "esri_mapping_geocodeTableButton";
      AddReference(geocodeTableAddinID);

      var extractLocationstID = "esri_mapping_extractLocationsButton";
      AddReference(extractLocationstID);

      AddSeparator();

      var makeQueryLayerAddinID = "esri_mapping_makeQueryLayerButton";
      AddReference(makeQueryLayerAddinID);

      var makeSubtypeGroupLayerAddinID = "esri_mapping_makeSubtypeGroupLayerButton";
      AddReference(makeSubtypeGroupLayerAddinID);

      AddSeparator();

      var makeHyperspectralRasterLayerAddinID = "esri_mapping_makeHyperspectralRasterLayerButton";
      AddReference(makeHyperspectralRasterLayerAddinID);

      var makeMultidimensionalRasterLayerAddinID = "esri_mapping_makeMultidimensionalRasterLayerButton";
      AddReference(makeMultidimensionalRasterLayerAddinID);

      // The voxel entry appears only for global scenes. For example, a local scene skips it but
      // still gets the space-time cube entry below, and a 2D map gets neither.
      if (viewingMode == MapViewingMode.SceneGlobal)
      {
        var makeMultidimensionalVoxelLayerAddinID = "esri_mapping_makeMultidimensionalVoxelLayerButton";
        AddReference(makeMultidimensionalVoxelLayerAddinID);
      }

      if (viewingMode == MapViewingMode.SceneLocal || viewingMode == MapViewingMode.SceneGlobal)
      {
        var makeSpaceTimeCubeLayerAddinID = "esri_mapping_makeSpaceTimeCubeLayerButton";
        AddReference(makeSpaceTimeCubeLayerAddinID);
      }

      var makeTrajectoryLayerAddinID = "esri_mapping_makeTrajectoryLayerButton";
      AddReference(makeTrajectoryLayerAddinID);

      var makeElevationSourceLayerAddinID = "esri_mapping_makeElevationSourceLayerButton";
      AddReference(makeElevationSourceLayerAddinID);

      var makeRouteEventLayerAddinID = "esri_mapping_makeRouteEventLayerButton";
      AddReference(makeRouteEventLayerAddinID);

      return;
    }

  }
}
