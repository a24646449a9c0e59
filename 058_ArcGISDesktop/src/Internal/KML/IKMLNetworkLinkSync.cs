/*
 * Declares a COM interface of three notifications for a network link, none taking arguments:
 * refresh started, refresh finished and turned on.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("0ED5036C-16C0-46DF-A53A-90DFBCF13C83")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLNetworkLinkSync
  {
    void RefreshingStarted();

    void RefreshingFinished();

    void TurnedOn();
  }
}
