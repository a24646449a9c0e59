/*
 * Each named buffer type is a distinct bit of a uint, so several combine with OR. For example,
 * ElevZ_F32 | ClassCode_U8 is 1 | 8 = 9, and DbgLOD_U8 sits alone at bit 28.
 */
using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.PointCloud.lasx;
/// <summary>
/// Attribute buffer types to signal to the C++
/// </summary>
internal enum AttribBuffType : uint
{
    NotSet = 0,
    ElevZ_F32 = 1 << 0,
    Intensity_U16 = 1 << 1,
    R8G8B8_U24 = 1 << 2,
    ClassCode_U8 = 1 << 3,
    Flags_U8 = 1 << 4,
    Returns_U8 = 1 << 5,
    PointID_U64 = 1 << 6,
    UserData_U8 = 1 << 7,
    PointSrcId_U16 = 1 << 8,
    GpsTime_F64 = 1 << 9,
    ScanRank_I16 = 1 << 10,
    InfraRed_U16 = 1 << 11,
    DbgLOD_U8 = 1 << 28,
}
