/*
 * Declares a COM interface, based on IUnknown, through which listeners register and unregister for
 * a stream service instance ID and a connection state is pushed with Notify. Strings marshal as
 * BSTR. Notify's second parameter, named listener, carries an esriStreamingConnectionState.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The GUID identifies this interface to COM, so it must match the native definition or the
  /// interface cast fails.
  /// </summary>
  [ComImport, Guid("F3F3FDA9-B9B4-402A-8498-4B96620C4025"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IStreamServiceMonitor
  {
    void RegisterListener([In, MarshalAs(UnmanagedType.BStr)] string instance_id, [In] IStreamServiceStatusListener listener);

    void UnregisterListener([In, MarshalAs(UnmanagedType.BStr)] string instance_id, [In] IStreamServiceStatusListener listener);

    void Notify([In, MarshalAs(UnmanagedType.BStr)] string instance_id, [In] esriStreamingConnectionState listener);
  }
}
