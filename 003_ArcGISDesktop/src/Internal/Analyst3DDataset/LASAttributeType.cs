/*
 * Names LAS point attributes, each with a distinct single bit from bit 0 to bit 17, so several can
 * be OR-ed into one value and tested with AND.
 */
namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  public enum LasAttributeType
  {
    /// <summary>
    /// Zero sets no bits, so a combined value equal to None selects no attribute.
    /// </summary>
    None = 0,
    Intensity = (1 << 0),
    ReturnNumber = (1 << 1),
    NumberOfReturns = (1 << 2),
    ScanDirectionFlag = (1 << 3),
    EdgeOfFlightLine = (1 << 4),
    ClassCode = (1 << 5),
    ScanAngleRank = (1 << 6),
    UserData = (1 << 7),
    PointSourceID = (1 << 8),
    GpsTime = (1 << 9),
    ColorRed = (1 << 10),
    ColorGreen = (1 << 11),
    ColorBlue = (1 << 12),
    /// <summary>
    /// ColorRGB has its own bit, so testing it is separate from testing ColorRed, ColorGreen or
    /// ColorBlue.
    /// </summary>
    ColorRGB = (1 << 13),
    Z = (1 << 14),
    ScannerChannel = (1 << 15),
    ScanAngleDegree = (1 << 16),
    ColorNIR = (1 << 17),
  }
}
