using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>The pop-up windows a map view opened (identify results); the view closes them together.</summary>
  public class InfoWindowManager
  {
    private readonly List<Window> _windows = new List<Window>();

    public InfoWindowManager(MapViewInternal mapView)
    {
    }

    /// <summary>Closes every pop-up window of the view.</summary>
    public void ClosePopups()
    {
      foreach (var window in _windows.ToList())
        window.Close();
      _windows.Clear();
    }
  }
}
