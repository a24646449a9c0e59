/*
 * When clicked, copies a diagram layout into a target map. It uses the map chosen in the
 * copy-layout gallery when there is one. Otherwise it falls back to the first map related to the
 * active diagram layer and stores that map's name as the gallery selection. If no usable map is
 * found, it stops quietly.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Core.CIM;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
  using ArcGIS.Desktop.Mapping;
  using NetworkDiagrams;
  using System.Linq;

  internal class CopyLayoutFromDiagramButton : DiagramButtonBase
  {
    public CopyLayoutFromDiagramButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      Map map = null;
      var selectedMapName = NetworkDiagramsModule.NetworkDiagramContext?.GetActiveMapGalleryItem(GalleryType.copyLayoutFromDiagram);
      // A blank name or the no-valid-maps placeholder leaves map null, so the fallback below runs.
      if (!string.IsNullOrWhiteSpace(selectedMapName) && selectedMapName != Resources.NoValid_Maps)
        map = NetworkDiagramsUtil.GetMap(selectedMapName);

      // The map already shown in the active view is not accepted as a target, so choosing it also
      // triggers the fallback.
      if (NetworkDiagramsModule.MappingInternal?.ActiveMapView?.Map == map)
        map = null;

      if (map == null)
      {
        var activeDiagramLayer = NetworkDiagramsModule.NetworkDiagramContext?.ActiveDiagramLayer;
        if (activeDiagramLayer == null)
          return;
        var mapNames = NetworkDiagramsModule.NetworkDiagramContext?.FindRelatedDiagramMaps(activeDiagramLayer.URI, ConnectionFilterType.anyConnection);
        if (NetworkDiagramsUtil.IsEmpty(mapNames))
          return;

        map = NetworkDiagramsUtil.GetMap(mapNames.First());
        if (map == null)
          return;

        // Store the fallback map's name as the gallery's selected item, so the gallery matches the
        // map that receives the layout.
        NetworkDiagramsModule.NetworkDiagramContext?.SetActiveMapGalleryItem(GalleryType.copyLayoutFromDiagram, map.Name);
      }

      NetworkDiagramsModule.CopyLayoutFromDiagram(map);
    }
  }
}
