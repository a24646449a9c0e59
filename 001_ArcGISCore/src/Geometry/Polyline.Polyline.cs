using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A polyline geometry defines one or more disconnected paths. Each path is defined by an ordered collection of segments.
  /// </summary>
  /// <remarks>
  /// <para>An ArcGIS.Core.Geometry.Polyline is considered a collection of paths (each composed of segments).</para>
  /// <para>Each path does not have to be closed (does not need to form a ring). All segments, linear or curve segments, are tangentially continuous. When set, the IsKnownSimple property value identifies a polyline as non-self-intersecting, otherwise IsKnownSimple is set to false.</para></remarks>
  public sealed class Polyline : Multipart
  {
    /// <summary>
    /// Recycling instances are created empty and are filled in later by the recycling path.
    /// </summary>
    internal Polyline(bool isRecycling = false)
      : base(null, null, false)
    {
      _isRecycling = isRecycling;
    }

    internal Polyline(byte[] buffer, SpatialReference sr, bool knownSimple)
      : base(buffer, sr, knownSimple)
    {
    }

    internal Polyline(byte[] buffer, SpatialReferenceProperties srProps)
      : base(buffer, srProps)
    {
    }

    /// <summary>Used only for batch builders (from handle)</summary>
    internal Polyline(System.IntPtr handle, SpatialReference sr)
      : base(handle, sr)
    {
    }

    /// <summary>
    /// Gets the geometry type.
    /// </summary>
    /// <value>The geometry type.</value>
    public override GeometryType GeometryType => GeometryType.Polyline;

    internal override CoreObjectsBase ToCoreObjectsBase()
    {
      return new PolylineBuilder(this);
    }

    internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
    {
      return new PolylineBuilder(this, validateThread);
    }

    /// <summary>
    /// Gets the area of the polyline geometry.
    /// </summary>
    /// <remarks> Returns 0, because a  <c>Polyline</c> does not have an area.</remarks>
    public override double Area => 0;

    /// <summary>
    /// Compares the geometric equality of two polylines.
    /// </summary>
    /// <param name="polyline">The polyline geometry.</param>
    /// <returns><c>bool</c>.</returns>
    /// <remarks>
    /// <para>Comparing geometries for equivalence does not consider spatial reference match. </para>
    /// </remarks>
    public bool IsEqual(Polyline polyline)
    {
      return base.IsEqual(polyline);
    }

    internal override MitaDorType mitaDorType => MitaDorType.esriPolyline;

    /// <summary>
    /// The buffer is copied, so the clone shares no storage with this polyline.
    /// </summary>
    internal override Geometry FullCloneInternal()
    {
      return new Polyline(CloneBuffer(), _sr, IsKnownSimple);
    }
  }
}
