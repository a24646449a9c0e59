using System;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Mapping.Feedback
{
  /// <summary>
  /// Viewer feedback of the measure tools: the viewer sketches the measurement itself; Escape
  /// clears the measurement and its results.
  /// </summary>
  internal class MeasureFeedback : IViewerFeedback
  {
    private const char Escape = (char)27;
    private readonly MapViewInternal _mapView;
    private readonly MeasureResultsViewModel _results;

    public MeasureFeedback(MapViewInternal mapView, MeasureResultsViewModel results)
    {
      _mapView = mapView;
      _results = results;
    }

    public Cursor Cursor { get; set; }

    public void Activate() { }

    public void Deactivate() { }

    public void OnKeyDown(char key, IntPtr lParam)
    {
      if (key != Escape)
        return;
      _mapView?.ClearMeasurementOverlay();
      _results?.ClearResults();
    }

    public void OnMouseDown(ViewerMouseButtonEventArgs e) { }
  }
}
