/*
 * Declares a COM interface that reads the attributes of one LAS point from its native handle, one
 * member per attribute.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("6001F170-A2D7-4403-811D-43837CF87A30")]
internal interface ILasPointInfoIOP
{
    /// <summary>
    /// Class code, edge of flight line, number of returns, return number, scan direction flag and
    /// scanner channel are returned as single bytes.
    /// </summary>
    byte LasPointInfo_GetClassCode(IntPtr lasPointInfoHandle);
    byte LasPointInfo_GetEdgeOfFlightLine(IntPtr lasPointInfoHandle);
    int LasPointInfo_GetFileIndex(IntPtr lasPointInfoHandle);

    /// <summary>
    /// Color comes back as three separate ints through out parameters, not as one packed value.
    /// </summary>
    void LasPointInfo_GetColor(IntPtr lasPointInfoHandle,
        out int red, out int green, out int blue);

    double LasPointInfo_GetGpsTime(IntPtr lasPointInfoHandle);
    int LasPointInfo_GetIntensity(IntPtr lasPointInfoHandle);
    bool LasPointInfo_GetIsKeyPoint(IntPtr lasPointInfoHandle);
    bool LasPointInfo_GetIsSyntheticPoint(IntPtr lasPointInfoHandle);
    bool LasPointInfo_GetIsWithheld(IntPtr lasPointInfoHandle);

    /// <summary>
    /// Location returns x, y and z as doubles together with spatial reference properties in one
    /// call.
    /// </summary>
    void LasPointInfo_GetLocation(IntPtr lasPointInfoHandle,
        out double x, out double y, out double z,
        out SpatialReferenceProperties srProps);

    byte LasPointInfo_GetNumberOfReturns(IntPtr lasPointInfoHandle);
    double LasPointInfo_GetPointId(IntPtr lasPointInfoHandle);
    int LasPointInfo_GetPointSourceId(IntPtr lasPointInfoHandle);
    byte LasPointInfo_GetReturnNumber(IntPtr lasPointInfoHandle);
    /// <summary>
    /// Scan angle is available two ways: ScanAngleRank returns a short and GetScanAngleDegree
    /// returns a double.
    /// </summary>
    short LasPointInfo_ScanAngleRank(IntPtr lasPointInfoHandle);
    byte LasPointInfo_GetScanDirectionFlag(IntPtr lasPointInfoHandle);
    short LasPointInfo_GetUserData(IntPtr lasPointInfoHandle);
    bool LasPointInfo_GetIsOverlapPoint(IntPtr lasPointInfoHandle);
    int LasPointInfo_GetNearInfraredColor(IntPtr lasPointInfoHandle);
    double LasPointInfo_GetScanAngleDegree(IntPtr lasPointInfoHandle);
    byte LasPointInfo_GetScannerChannel(IntPtr lasPointInfoHandle);
}
