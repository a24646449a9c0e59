using System;
using System.ComponentModel;

using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// A single result from a find query.
  /// </summary>
  public sealed class FindResultItem
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private long _objectID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _globalID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _sourceID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private GeometryType _geometryType;

    /// <summary>
    /// Maps the native geometry enum onto GeometryType. esriNull maps to Unknown, and any other
    /// value throws ArgumentException, so the constructor fails for an unmapped geometry type.
    /// </summary>
    internal GeometryType ESRIGeomTypeToGeomType(ArcGIS.Core.Geometry.MitaDorType eGeomType)
    {
      switch (eGeomType)
      {
        case MitaDorType.esriPoint:
          return GeometryType.Point;
        case MitaDorType.esriPolygon:
          return GeometryType.Polygon;
        case MitaDorType.esriPolyline:
          return GeometryType.Polyline;
        case MitaDorType.esriEnvelope:
          return GeometryType.Envelope;
        case MitaDorType.mitaDorBag:
          return GeometryType.GeometryBag;
        case MitaDorType.esriMultipatch:
          return GeometryType.Multipatch;
        case MitaDorType.esriMultipoint:
          return GeometryType.Multipoint;
        case MitaDorType.esriNull:
          return GeometryType.Unknown;
      }

      throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FindResultItem(int sourceID, long objectID, Guid globalID, MitaDorType eGeometryType)
    {
      _sourceID = sourceID;
      _objectID = objectID;
      _globalID = globalID;
      // The conversion runs last, so an unsupported type throws from the constructor after the ID
      // fields are already assigned.
      _geometryType = ESRIGeomTypeToGeomType(eGeometryType);
    }

    /// <summary>
    /// The Object ID assigned to this row as it belongs to its container.
    /// </summary>
    public long ObjectID
    {
      get { return _objectID; }
    }
    /// <summary>
    /// The globalID of the result item.
    /// </summary>
    public Guid GlobalID
    {
      get { return _globalID; }
    }

    /// <summary>
    /// The source ID of the result item.
    /// </summary>
    public int SourceID
    {
      get { return _sourceID; }
    }

    /// <summary>
    /// The geometry type for the item.
    /// </summary>
    public GeometryType GeometryType
    {
      get { return _geometryType; }
    }
  }
}
