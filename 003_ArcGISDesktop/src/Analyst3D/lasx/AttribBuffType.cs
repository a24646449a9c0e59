/*
 * Defines AttribBuffType as a uint enum where each member except NotSet is one bit, so kinds
 * combine by bitwise OR; ElevZ_F32 | ClassCode_U8 gives 9.
 */
using System;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Analyst3D.lasx
{
    #region Atribute Buffer type enums
    internal enum AttribBuffType : uint
    {
        NotSet = 0,
        ElevZ_F32 = 1,
        Intensity_U16 = 2,
        R8G8B8_U24 = 4,
        ClassCode_U8 = 8,
        Flags_U8 = 16,
        Returns_U8 = 32,
        PointID_U64 = 64,
        UserData_U8 = 128,
        PointSrcId_U16 = 256,
        GpsTime_F64 = 512,
        ScanRank_I16 = 1024,
        InfraRed_U16 = 2048,
        /// <summary>
        /// Sits at bit 28, well above the other members, so it never overlaps them when combined.
        /// </summary>
        DbgLOD_U8 = 0x10000000 /* for Debugging purposes only */
    };
    #endregion
}
