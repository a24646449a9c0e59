/*
 * Declares a COM interface that returns a network link's refresh status as a
 * KMLNetworkLinkRefreshStatus, marshaled as a 32-bit integer.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("4538E244-90A1-4670-94FE-B5F94CF5B44F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLNetworkLink
  {
    KMLNetworkLinkRefreshStatus GetRefreshStatus();
  }
}
