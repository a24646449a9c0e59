/*
 * Declares the COM callback interface, identified by a fixed GUID, that receives a stream service
 * instance ID as a BSTR together with its new streaming connection state.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
  [ComImport, Guid("8E73FA95-3F14-4DC4-BC9F-600DA31119A3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
  public interface IStreamServiceStatusListener
  {
    void OnStatusChanged([In, MarshalAs(UnmanagedType.BStr)] string instance_id, [In] esriStreamingConnectionState streamingConnectionState);
  }
}
