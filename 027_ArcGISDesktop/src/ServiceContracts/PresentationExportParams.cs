/*
 * Holds presentation export settings in sequential field order so the struct can be marshaled to
 * unmanaged code, with strings passed as BSTRs, enums as 32-bit integers and flags as
 * VARIANT_BOOL.
 */
namespace ServiceContracts
{
  using System.Runtime.InteropServices;
  using ArcGIS.Desktop.Internal.DesktopService;
  using ArcGIS.Desktop.Mapping;

  [StructLayout(LayoutKind.Sequential)]
  internal struct PresentationExportParams
  {
    [MarshalAs(UnmanagedType.BStr)] public string PresentationURI;
    [MarshalAs(UnmanagedType.I4)] public ExportPageOptions PageRangeOption;
    [MarshalAs(UnmanagedType.BStr)] public string SelectedPageRanges;

    [MarshalAs(UnmanagedType.I4)] public AdvancedExportFormat ExportFormat;
    public double VideoDataRateFactor;
    public double VideoFPS;
    [MarshalAs(UnmanagedType.VariantBool)] public bool HonorPageAdvancement;
    public double DefaultPageDuration;
    [MarshalAs(UnmanagedType.VariantBool)] public bool IncludeHiddenPages;
    [MarshalAs(UnmanagedType.VariantBool)] public bool IncludeSpeakerNotes;

    /// <summary>
    /// Sets the defaults only when called as new PresentationExportParams();
    /// default(PresentationExportParams) and fresh array elements bypass it, leaving null strings,
    /// zero numbers and false flags.
    /// </summary>
    public PresentationExportParams()
    {
      PresentationURI = string.Empty;
      PageRangeOption = ExportPageOptions.ExportAllPages;
      SelectedPageRanges = string.Empty;
      ExportFormat = AdvancedExportFormat.PPTX;
      VideoDataRateFactor = 50;
      VideoFPS = 30;
      HonorPageAdvancement = true;
      DefaultPageDuration = 2.0;
      IncludeHiddenPages = false;
      IncludeSpeakerNotes = false;
    }
  }
}
