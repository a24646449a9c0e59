using System;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Feedback
{
  /// <summary>
  /// Viewer feedback of the select tools: while active, the map view's viewer is in its selection
  /// state, so a sketch of the given kind selects (features or elements) in the view. Escape
  /// cancels the selection in progress and starts the state again, unless the feedback is told to
  /// leave Escape alone. A mouse button pressed over the view is handed to the caller's handler.
  /// </summary>
  public class SelectionFeedback : IViewerFeedback
  {
    private readonly View _view;
    private readonly SelectionType _selectionType;
    private readonly SketchGeometryType _sketchType;
    private readonly bool _ignoreEscape;
    private readonly Action<ViewerMouseButtonEventArgs> _onMouseDown;

    public SelectionFeedback(View view, SelectionType selectionType, SketchGeometryType sketchType, bool ignoreEscape,
      Action<ViewerMouseButtonEventArgs> onMouseDown)
    {
      _view = view;
      _selectionType = selectionType;
      _sketchType = sketchType;
      _ignoreEscape = ignoreEscape;
      _onMouseDown = onMouseDown;
    }

    internal SelectionType SelectionType => _selectionType;

    internal SketchGeometryType SketchGeometryType => _sketchType;

    #region IViewerFeedback members
    public Cursor Cursor { get; set; }

    public void Activate()
    {
      (_view as MapViewInternal)?.StartSelectionState(_selectionType, _sketchType, "");
    }

    public void Deactivate()
    {
      (_view as MapViewInternal)?.EndSelectionState();
    }

    public void OnKeyDown(char key, IntPtr lParam)
    {
      if (_ignoreEscape || key != KeyInterop.VirtualKeyFromKey(Key.Escape))
        return;
      if (_view is MapViewInternal mapView)
      {
        mapView.CancelSelection();
        Activate();
      }
    }

    public void OnMouseDown(ViewerMouseButtonEventArgs e)
    {
      _onMouseDown?.Invoke(e);
    }
    #endregion
  }
}
