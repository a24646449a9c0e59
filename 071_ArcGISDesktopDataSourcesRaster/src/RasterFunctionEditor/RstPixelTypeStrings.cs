/*
 * Turns a raster pixel type into two display texts: its bit depth, such as "16 Bit", and its kind,
 * taken from the localized raster resources. Both are extension methods on rstPixelType that work
 * on their own and keep no state.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The texts a raster's source properties show for its pixel type: the depth ("8 Bit", bits first)
  /// and the kind (unsigned, signed, floating point, complex).
  /// </summary>
  internal static class RstPixelTypeStrings
  {
    public static string GetPixelDepthString(this rstPixelType pixelType)
    {
      int bits;
      switch (pixelType)
      {
        case rstPixelType.U1: bits = 1; break;
        case rstPixelType.U2: bits = 2; break;
        case rstPixelType.U4: bits = 4; break;
        // Cases are grouped by width alone, so signed, unsigned and DATA types of one width give
        // the same text, e.g. U8, S8 and DATA8 all give 8.
        case rstPixelType.U8: case rstPixelType.S8: case rstPixelType.DATA8: bits = 8; break;
        case rstPixelType.DATA10: bits = 10; break;
        case rstPixelType.DATA12: bits = 12; break;
        case rstPixelType.U16: case rstPixelType.S16: case rstPixelType.C16: case rstPixelType.DATA16: bits = 16; break;
        case rstPixelType.DATA20: bits = 20; break;
        case rstPixelType.DATA24: bits = 24; break;
        case rstPixelType.U32: case rstPixelType.S32: case rstPixelType.F32: case rstPixelType.C32: case rstPixelType.DATA32: bits = 32; break;
        case rstPixelType.DATA36: bits = 36; break;
        case rstPixelType.F64: case rstPixelType.C64: bits = 64; break;
        case rstPixelType.C128: bits = 128; break;
        // Any type not listed, including UNKNOWN and PT_MIXED, gives 0 and so reads "0 Bit".
        default: bits = 0; break;
      }
      // The " Bit" suffix is a fixed literal and is not localized.
      return bits + " Bit";
    }

    public static string GetPixelTypeString(this rstPixelType pixelType)
    {
      switch (pixelType)
      {
        case rstPixelType.S8: case rstPixelType.S16: case rstPixelType.S32: return RasterResources.SignedInteger;
        case rstPixelType.F32: case rstPixelType.F64: return RasterResources.FloatingPoint;
        case rstPixelType.C16: case rstPixelType.C32: case rstPixelType.C64: case rstPixelType.C128: return RasterResources.Complex;
        case rstPixelType.UNKNOWN: case rstPixelType.PT_MIXED: return RasterResources.Unknown;
        // The unsigned and DATA types, plus any value not matched above, fall through to unsigned
        // integer.
        default: return RasterResources.UnsignedInteger;
      }
    }
  }
}
