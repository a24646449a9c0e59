/*
 * Declares a COM interface that opens KML from a URI in a given KMLFileMode. It also takes a layer
 * URI and a viewer ID, and returns the file as an IKMLFile.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("63EB257F-5308-4075-ACA4-7BBC2DD54162")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLService
  {
    IKMLFile OpenKMLFile(
      [In] [MarshalAs(UnmanagedType.BStr)] string uri,
      [In] KMLFileMode mode,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerURI,
      [In] int viewerID);
  }
}
