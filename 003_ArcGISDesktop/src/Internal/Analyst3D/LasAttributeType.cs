/*
 * Lists LAS point attributes as distinct single-bit values from 0x1 to 0x20000, with None as zero,
 * so several attributes can be combined into one mask with bitwise OR and tested with AND.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D
{
  internal enum LasAttributeType
  {
    LasAttributeNone = 0x00000000,
    LasAttributeIntensity = 0x00000001,
    LasAttributeReturnNumber = 0x00000002,
    LasAttributeNumberOfReturns = 0x00000004,
    LasAttributeScanDirectionFlag = 0x00000008,
    LasAttributeEdgeOfFlightLine = 0x00000010,
    LasAttributeClassCode = 0x00000020,
    LasAttributeScanAngleRank = 0x00000040,
    LasAttributeUserData = 0x00000080,
    LasAttributePointSourceID = 0x00000100,
    LasAttributeGpsTime = 0x00000200,
    LasAttributeColorRed = 0x00000400,
    LasAttributeColorGreen = 0x00000800,
    LasAttributeColorBlue = 0x00001000,
    /// <summary>
    /// ColorRGB has its own bit, so a mask holding the Red, Green and Blue bits together is not
    /// equal to ColorRGB.
    /// </summary>
    LasAttributeColorRGB = 0x00002000,
    LasAttributeZ = 0x00004000,
    LasAttributeScannerChannel = 0x00008000,
    LasAttributeScanAngleDegree = 0x00010000,
    LasAttributeColorNIR = 0x00020000,
  }
}
