/*
 * Declares a COM interface that reads LAS points from a native cursor handle. Points come either
 * one handle at a time or in batches copied into caller-supplied arrays, and the cursor can be
 * reset.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("63F23983-09F9-47E3-87A2-8BD0084DE10B")]
internal interface ILasPointCursorIOP
{

    IntPtr LasPointCursor_Next(IntPtr lasPointCursorHandle);
    /// <summary>
    /// SizeParamIndex 2 refers to numPoints, so all four arrays are marshaled with numPoints
    /// elements in both directions. With numPoints 500, each array must hold at least 500 entries.
    /// </summary>
    int LasPointCursor_NextArray(IntPtr lasPointCursorHandle,
        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] Coordinate3D[] points,
        int numPoints,
        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] intensities,
        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] fileIndices,
        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] double[] pointIds);

    void LasPointCursor_Reset(IntPtr lasPointCursorHandle);
}
