/*
 * Works on cubic Bezier segments given as four coordinates: a start point, two control points and
 * an end point. The two FromCoords methods take the coordinates by value and need no handle. The
 * others read or write a segment's coordinates through its native handle, either all four at once
 * or one chosen by index.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("B21BA241-E446-4990-B94A-407A92CF1AC1")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICubicBezierIOP
  {
    bool CubicBezierIsLineFromCoords(Coordinate startPt, Coordinate controlPoint1, Coordinate controlPoint2, Coordinate endPt);

    double CubicBezierLengthFromCoords(Coordinate startPt, Coordinate controlPoint1, Coordinate controlPoint2, Coordinate endPt);

    /// <summary>
    /// Returns all four coordinates through out parameters in one call.
    /// </summary>
    void QueryCubicBezierCoordsFromHandle(IntPtr handle, out Coordinate startPt, out Coordinate controlPt1, out Coordinate controlPt2, out Coordinate endPt);

    /// <summary>
    /// Same as the call above, but it also returns the segment's spatial reference properties.
    /// </summary>
    void QueryCubicBezierCoordsAndSRFromHandle(IntPtr handle, out Coordinate startPt, out Coordinate controlPt1, out Coordinate controlPt2, out Coordinate endPt,
                                               out SpatialReferenceProperties srProps);

    Coordinate QueryCubicBezierCoordFromHandle(IntPtr handle, int index);

    /// <summary>
    /// ref passes each coordinate by reference to the native setter.
    /// </summary>
    void SetCubicBezierCoords(IntPtr handle, ref Coordinate startPt, ref Coordinate controlPt1, ref Coordinate controlPt2, ref Coordinate endPt);

    void SetCubicBezierCoord(IntPtr handle, ref Coordinate coord, int index);
  }
}
