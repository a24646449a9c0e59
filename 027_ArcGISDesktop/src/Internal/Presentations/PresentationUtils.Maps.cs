using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using MapItem = ArcGIS.Desktop.Internal.Mapping.Ribbon.MapItem;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    private static bool IsScene(MapViewingMode? mode) => mode == MapViewingMode.SceneLocal || mode == MapViewingMode.SceneGlobal;

    /// <summary>The tip of a map gallery item: a bookmark's, an open view's or a project map's, of a map or a scene.</summary>
    internal static void UpdateMapGalleryItemToolTip(MapItem item)
    {
      if (item == null || item.Data == null)
        return;
      string tip;
      if (item.Data is Bookmark)
        tip = PresentationRes.MapGalleryBookmarkTip;
      else if (item.MapView != null)
        tip = IsScene(item.ViewingMode) ? PresentationRes.MapGallerySceneViewTip : PresentationRes.MapGalleryMapViewTip;
      else
        tip = IsScene(item.ViewingMode) ? PresentationRes.MapGallerySceneTip : PresentationRes.MapGalleryMapTip;
      item.SetTooltip(null, tip);
    }

    /// <summary>
    /// Adds to the tips of the gallery's map items whether their maps are time aware and range aware (a layer of the map
    /// has time or a range): read on the worker thread, the tips set after.
    /// </summary>
    internal static void UpdateMapTimeRangeAwareness(IList<MapItem> items)
    {
      var mapItems = items?.Where(item => (item?.Data as MapProjectItem) != null).ToList();
      if (mapItems == null || mapItems.Count == 0)
        return;
      QueuedTask.Run(() => mapItems.Select(item =>
      {
        var layers = (item.Data as MapProjectItem).GetMap()?.GetLayersAsFlattenedList()?.ToList() ?? new List<Layer>();
        return (item, time: layers.Any(l => l.IsTimeEnabled()), range: layers.Any(l => l.IsRangeEnabled()));
      }).ToList()).ContinueWith(t =>
      {
        if (t.IsFaulted)
          return;
        ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
        {
          foreach (var (item, time, range) in t.Result)
          {
            UpdateMapGalleryItemToolTip(item);
            var tip = item.Tooltip;
            if (time)
              tip += "\n" + PresentationRes.TimeIsEnabled;
            if (range)
              tip += "\n" + PresentationRes.RangeIsEnabled;
            item.SetTooltip(null, tip);
          }
        });
      });
    }

    /// <summary>The contents (map, layers and tables) of a map page's view, made anew for the page's item in the presentation's contents.</summary>
    internal static Contents CreateMapTOC(MapViewInternal mapView)
    {
      if (mapView?.Map == null)
        return null;
      return new Contents { ContentsViewModel = new ArcGIS.Desktop.Internal.Mapping.TOC.TOCControlViewModel(mapView), OperationManager = mapView.Map.OperationManager };
    }

    /// <summary>
    /// Points a map page's definition at another map: the view shows the new map in its default viewing mode; the camera
    /// carries over from the previous map when it had the same viewing mode, else the new map's default camera is taken;
    /// the previous map's layer overrides are dropped (they name its layers).
    /// </summary>
    internal static void ChangeMapSource(CIMMapPresentationPage pageDef, Map previousMap, Map map, CIMMap mapDef)
    {
      if (pageDef == null || map == null)
        return;
      pageDef.MapView ??= new CIMPresentationMapView();
      var view = pageDef.MapView.MapView ?? new CIMMapView();
      var mode = mapDef?.DefaultViewingMode ?? view.ViewingMode;
      if (previousMap == null || previousMap.GetDefinition()?.DefaultViewingMode != mode || view.Camera == null)
        view.Camera = mapDef?.DefaultCamera;
      view.ViewableObjectPath = map.URI;
      view.ViewingMode = mode;
      pageDef.MapView.MapView = view;
      pageDef.MapView.LayerOverrides = null;
    }

    /// <summary>Pastes a presentation given by its JSON into the project as a copy of its own (a new id); its URI.</summary>
    internal static string PastePresentation(int repositoryID, string json)
    {
      if (string.IsNullOrEmpty(json))
        return null;
      return ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.IPresentationService>()?.ImportPresentationJSON(repositoryID, json, false, false, true);
    }
  }
}
