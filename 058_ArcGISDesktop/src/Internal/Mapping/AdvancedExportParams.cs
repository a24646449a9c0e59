/*
 * Struct of export settings. Only strPassword carries a MarshalAs, so its three bools take the
 * marshaler's default struct bool form, not the VARIANT_BOOL that neighboring structs request.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct AdvancedExportParams
  {
    public AdvancedExportsFormat exportFormat;

    public bool bIncludeGeoInfo;

    public bool bCompressDocContent;

    public bool bReduceDocSize;

    [MarshalAs(UnmanagedType.BStr)]
    public string strPassword;

    public Desktop.Mapping.LayersAndAttributes layersAndAttributes;

    public Desktop.Mapping.ImageCompression imageCompression;

    public short sCompressionQuality;

    public short sRasterDownsampleRatio;
  }
}
