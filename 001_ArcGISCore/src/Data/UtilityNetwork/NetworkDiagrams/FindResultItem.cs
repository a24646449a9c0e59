using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents an item returned from a find operation on a <see cref="NetworkDiagram"/>.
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
    /// Translates the native geometry enum into the public one. A null geometry maps to Unknown,
    /// and any other value not listed throws, so a new native type has to be added here before
    /// items of that type can be built.
    /// </summary>
    internal GeometryType ESRIGeomTypeToGeomType(MitaDorType eGeomType)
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

        default:
          throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
      }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FindResultItem(int sourceID, long objectID, Guid globalID, MitaDorType eGeometryType)
    {
      _sourceID = sourceID;
      _objectID = objectID;
      _globalID = globalID;
      // The conversion runs in the constructor, so an unsupported geometry type fails when the
      // item is created rather than when it is read.
      _geometryType = ESRIGeomTypeToGeomType(eGeometryType);
    }

    /// <summary>
    /// Gets the object ID of the feature from which this result item was found.
    /// </summary>
    public int ObjectID
    {
      // The object ID is stored as a long but exposed as an int. The checked cast throws
      // OverflowException for IDs beyond the int range instead of wrapping them.
      get { return checked((int)_objectID); }
    }

    /// <summary>
    /// Gets the global ID of the feature from which this result item was found.
    /// </summary>
    public Guid GlobalID
    {
      get { return _globalID; }
    }

    /// <summary>
    /// Gets the ID of the table or subtype from which this result item was found.
    /// </summary>
    public int SourceID
    {
      get { return _sourceID; }
    }

    /// <summary>
    /// Gets the <see cref="ArcGIS.Core.Geometry.GeometryType"/> of the feature from which this result item was found.
    /// </summary>
    public GeometryType GeometryType
    {
      get { return _geometryType; }
    }
  }
}
