/*
 * Declares a COM interface whose Advise and Unadvise take an IKMLNetworkLinkSync pointer, with the
 * same shape as IKMLFileRegisterSync.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("AA4140CA-94AF-47E4-83BB-85C99D6E2166")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLNetworkLinkRegisterSync
  {
    void Advise(IKMLNetworkLinkSync sync);

    void Unadvise(IKMLNetworkLinkSync sync);
  }
}
