/*
 * Texture compression styles, with ILLEGAL at zero as the default value.
 */
namespace com.esri.filegdb
{
    internal enum TexCompStyle
    {
        ILLEGAL,
        compressionNever,
        compressionNone,
        compressionJPEG,
        compressionJPEGPlus,
        unknown
    }
}
