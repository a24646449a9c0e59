/*
 * Defines LasAttributeTypeInternal, whose members after LasAttributeNone each occupy one bit from
 * 1 up to 131072 (bit 17), so a set of attributes fits in one int mask.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D
{
    internal enum LasAttributeTypeInternal
    {
        LasAttributeNone = 0,
        LasAttributeIntensity = 1,
        LasAttributeReturnNumber = 2,
        LasAttributeNumberOfReturns = 4,
        LasAttributeScanDirectionFlag = 8,
        LasAttributeEdgeOfFlightLine = 16,
        LasAttributeClassCode = 32,
        LasAttributeScanAngleRank = 64,
        LasAttributeUserData = 128,
        LasAttributePointSourceID = 256,
        LasAttributeGpsTime = 512,
        LasAttributeColorRed = 1024,
        LasAttributeColorGreen = 2048,
        LasAttributeColorBlue = 4096,
        /// <summary>
        /// LasAttributeColorRGB is a bit of its own, 8192, not the OR of the red, green and blue
        /// members, which would give 7168.
        /// </summary>
        LasAttributeColorRGB = 8192,
        LasAttributeZ = 16384,
        LasAttributeScannerChannel = 32768,
        LasAttributeScanAngleDegree = 65536,
        LasAttributeColorNIR = 131072
    }
}
