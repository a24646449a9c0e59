/*
 * COM-visible struct of print job settings. It holds BSTR job, device, port and file names, a
 * two-byte raster sample ratio, an overlap size, VARIANT_BOOL flags and a TileIds array.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct BGLPrinterSettings
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string jobName;

    [MarshalAs(UnmanagedType.BStr)]
    public string devName;

    [MarshalAs(UnmanagedType.BStr)]
    public string devPort;

    [MarshalAs(UnmanagedType.BStr)]
    public string prnFileName;

    [MarshalAs(UnmanagedType.I2)]
    public short rasterSampleRatio;

    public double overlapSize;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool Tiling;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool DrawOverlapGuides;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool DrawTrimGuides;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool ScaleUpToPrintPaper;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool PrintOutputAsImage;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool includeSelectionSymbology;

    /// <summary>
    /// TileIds has no MarshalAs, so its unmanaged form falls to the marshaler's default for array
    /// fields.
    /// </summary>
    public int[] TileIds;
  }
}
