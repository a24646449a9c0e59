/*
 * Declares a COM interface for an opened KML file that returns its URI as a BSTR and its root
 * IKMLFeature.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("94BA5885-99C2-44DD-9702-C1B3E64E98C4")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IKMLFile
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetURI();

    IKMLFeature GetRootFeature();
  }
}
