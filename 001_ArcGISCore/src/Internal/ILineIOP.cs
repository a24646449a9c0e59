/*
 * Declares a COM interface for line segments. Three members compute angle, 2D length and 3D length
 * from two coordinates passed by value. The rest read or write the start and end coordinates of a
 * native line handle, one read also returning its spatial reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C2BDE017-B26C-4161-83CB-7F76D08B69FC")]
internal interface ILineIOP
{
    double LineAngle(Coordinate startPt, Coordinate endPt);
    double LineLength(Coordinate startPt, Coordinate endPt);
    double LineLength3D(Coordinate startPt, Coordinate endPt);

    void QueryLineCoords(IntPtr handle,
        out Coordinate startPt, out Coordinate endPt);

    void QueryLineCoordsAndSR(IntPtr handle,
        out Coordinate startPt, out Coordinate endPt,
        out SpatialReferenceProperties srProps);

    /// <summary>
    /// The single-point setters take the coordinate by ref, while SetLineCoords takes both
    /// coordinates by value.
    /// </summary>
    void SetLineStartPoint(IntPtr handle, ref Coordinate startPt);
    void SetLineEndPoint(IntPtr handle, ref Coordinate endPt);
    void SetLineCoords(IntPtr handle, Coordinate startPt, Coordinate endPt);
}
