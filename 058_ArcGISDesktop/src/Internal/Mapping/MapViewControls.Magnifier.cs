using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view magnifier's place over the view: its top left corner in the view (-1 while not placed), its centre as ratios of the
  /// view's width and height, and whether the view shows something under it.
  /// </summary>
  public partial class MapViewControls
  {
    internal double MagnifierXRatio => _magnifierXRatio;

    internal double MagnifierYRatio => _magnifierYRatio;

    internal double MagnifierXPosition => _magnifierXPosition;

    internal double MagnifierYPosition => _magnifierYPosition;

    /// <summary>Whether the magnifier stands over a place of the map (its camera could be set).</summary>
    internal bool ValidMagnifierLocation
    {
      get => _validMagnifierLocation;
      set
      {
        if (_validMagnifierLocation == value)
          return;
        _validMagnifierLocation = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>The size of the grid the view draws in (the view's size; empty without a view).</summary>
    internal Size GetViewGridSize() => _mapView?.GetViewSize() ?? Size.Empty;

    /// <summary>
    /// The magnifier was expanded or collapsed: a collapsed magnifier keeps its control hidden until it is expanded again.
    /// </summary>
    internal void OnMagnifierExpandedChanged(bool expanded)
    {
      _keepMagCtrlHidden = !expanded;
      UpdateMagnifierRectangle();
    }

    /// <summary>
    /// Places the magnifier's rectangle from its centre ratios and its size within the view's grid.
    /// </summary>
    internal void UpdateMagnifierRectangle()
    {
      var viewSize = GetViewGridSize();
      if (viewSize.IsEmpty || _keepMagCtrlHidden)
      {
        _magnifierXPosition = -1;
        _magnifierYPosition = -1;
        return;
      }
      _magnifierXPosition = _magnifierXRatio * viewSize.Width - _magnifierWidth / 2;
      _magnifierYPosition = _magnifierYRatio * viewSize.Height - _magnifierHeight / 2;
    }
  }
}
