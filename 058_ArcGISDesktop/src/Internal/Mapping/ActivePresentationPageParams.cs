/*
 * Struct of presentation-page activation options. Its string crosses as a BSTR and its flags as
 * two-byte VARIANT_BOOLs, so field order and these MarshalAs settings fix the unmanaged layout.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public struct ActivePresentationPageParams
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string PagePath;

    public int PageIndex;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool ZoomFullExtent;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool ActivateSubView;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool FullScreen;

    public int FullScreenWidth;

    public int FullScreenHeight;
  }
}
