/*
 * Carries the spatial reference a picker changed to, set once by the constructor and read-only
 * afterwards.
 */
using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>The spatial reference a picker now has.</summary>
  public sealed class SpatialReferenceChangedEventArgs : EventArgs
  {
    public SpatialReferenceChangedEventArgs(SpatialReference spatialReference)
    {
      // Stored as given, with no null check.
      SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }
  }
}
