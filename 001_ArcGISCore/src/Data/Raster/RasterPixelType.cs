/*
 * Pixel types with UNKNOWN at -1, then U1 at 0 through CLONG at 14.
 */
namespace ArcGIS.Core.Data.Raster {
  public enum RasterPixelType {
    UNKNOWN = -1,
    U1 = 0,
    U2,
    U4,
    UCHAR,
    CHAR,
    USHORT,
    SHORT,
    ULONG,
    LONG,
    FLOAT,
    DOUBLE,
    COMPLEX,
    DCOMPLEX,
    CSHORT,
    CLONG,
  }
}
