/*
 * Unknown is -1; values skip 3, with JPEG2000 at 4 and LERC at 12.
 */
namespace ArcGIS.Core.Data.Raster {
  public enum RasterCompressionType {
    Unknown = -1,
    Uncompressed = 0,
    LZ77 = 1,
    JPEG,
    JPEG2000 = 4,
    PackBits,
    LZW,
    RLE,
    CCITTG3,
    CCITTG4,
    CCITTRLE,
    JPEGYCbCr,
    LERC
  }
}
