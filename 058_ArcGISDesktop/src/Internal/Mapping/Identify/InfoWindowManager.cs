using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>The pop-up windows a map view opened (identify results); the view closes them together.</summary>
  public class InfoWindowManager
  {
    private readonly MapViewInternal _mapView;
    private readonly List<Window> _windows = new List<Window>();

    public InfoWindowManager(MapViewInternal mapView)
    {
      _mapView = mapView;
    }

    /// <summary>The view the windows belong to.</summary>
    public MapViewInternal MapView => _mapView;

    /// <summary>The pop-up windows that are open.</summary>
    public IReadOnlyList<Window> Windows => _windows;

    /// <summary>Keeps a pop-up window the view opened (until it closes).</summary>
    public void AddWindow(Window window)
    {
      if (window == null || _windows.Contains(window))
        return;
      _windows.Add(window);
      window.Closed += (s, e) => _windows.Remove(window);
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
