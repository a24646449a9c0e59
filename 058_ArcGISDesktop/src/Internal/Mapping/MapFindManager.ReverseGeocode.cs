using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class MapFindManager
  {
    /// <summary>
    /// Reverse geocodes the map point under a client point of the view with the locator and shows the addresses
    /// found as pop-ups of the view. The engine answers a row an address: its pop-up's title and the HTML file it
    /// wrote (as for the pop-up previews). The pop-ups shown; null when it found none.
    /// </summary>
    internal static async Task<IEnumerable<PopupContent>> ReverseGeocodeStreamingPopupAsync(int projectID, MapViewInternal mapView, FindProvider findProvider, System.Windows.Point clientPoint, Progressor progressor)
    {
      if (mapView == null || findProvider == null)
        return null;
      var popups = await QueuedTask.Run(() =>
      {
        var point = MappingModule.GetPublicMapView(mapView)?.ClientToMap(clientPoint);
        if (point == null)
          return null;
        object[,] rows;
        try
        {
          rows = Service.ReverseGeocodePoint(string.Empty, projectID, mapView.ViewerID, mapView.MapURI, findProvider.Path, findProvider.Name, point.X, point.Y);
        }
        catch (Exception ex)
        {
          Trace.WriteLine(MapFindRes.ReverseGeocodeAsyncError + ": " + ex.Message);
          return null;
        }
        var found = new List<PopupContent>();
        for (int i = 0; rows != null && rows.GetLength(1) >= 2 && i < rows.GetLength(0); i++)
          if (rows[i, 1] is string htmlFile && !string.IsNullOrEmpty(htmlFile))
            found.Add(new PopupContent(new Uri(htmlFile), rows[i, 0] as string));
        return found;
      }, progressor);
      if (popups == null || popups.Count == 0)
        return null;
      mapView.IdentifyWindowManager.ShowCustomPopup(popups, null, true);
      return popups;
    }
  }
}
