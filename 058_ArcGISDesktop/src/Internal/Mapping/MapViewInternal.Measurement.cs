namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// What the measure tools read from the view's viewer: the measurement it reports (in the units
  /// it was given when measuring started) and whether the sketch snaps.
  /// </summary>
  public partial class MapViewInternal
  {
    /// <summary>Whether the viewer's sketch snaps (false before the viewer is created).</summary>
    public bool SnapEnabled
    {
      get => _isViewerCreated && _viewer.GetSnapEnabled();
      set
      {
        if (_isViewerCreated)
          _viewer.SetSnapEnabled(value);
      }
    }

    /// <summary>The length of the measured path: on the ground, in 3D, and its vertical difference (zeros without a viewer).</summary>
    public (double Length, double Length3D, double VerticalDifference) GetMeasurementLength()
    {
      if (!_isViewerCreated)
        return (0, 0, 0);
      (_viewer as IMapViewer).GetMeasurementLength(out double length, out double length3D, out double verticalDifference);
      return (length, length3D, verticalDifference);
    }

    /// <summary>As <see cref="GetMeasurementLength"/>, for the last segment of the path.</summary>
    public (double Length, double Length3D, double VerticalDifference) GetMeasurementSegmentLength()
    {
      if (!_isViewerCreated)
        return (0, 0, 0);
      (_viewer as IMapViewer).GetMeasurementSegmentLength(out double length, out double length3D, out double verticalDifference);
      return (length, length3D, verticalDifference);
    }

    /// <summary>The area of the measured polygon (zero without a viewer).</summary>
    public double GetMeasurementArea() => _isViewerCreated ? (_viewer as IMapViewer).GetMeasurementArea() : 0;

    /// <summary>The layer and feature measured by the feature measure mode (-1, -1 without a viewer).</summary>
    public (int LayerID, long FeatureID) GetMeasurementFeatureId()
    {
      if (!_isViewerCreated)
        return (-1, -1);
      (_viewer as IMapViewer).GetMeasurementFeatureId(out int layerId, out long featureId);
      return (layerId, featureId);
    }
  }
}
