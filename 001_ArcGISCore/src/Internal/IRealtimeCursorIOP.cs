/*
 * Declares the COM surface of a native realtime cursor and of the listener object it is given.
 * Managed code passes a cursor handle to unsubscribe, register or deregister a listener, read the
 * cursor state and test a notification flag. The registered listener's OnNotify carries one
 * keepWaiting flag.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RealtimeCursor

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("31C7CC7B-56DF-4082-A5C7-02891C5F616E")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeCursorIOP
  {
    void RealtimeCursor_Unsubscribe(IntPtr realtimeCursorHandle);
    void RealtimeCursor_RegisterListenerSingle(IntPtr realtimeCursorHandle, IRealtimeCursorListener listener);
    void RealtimeCursor_DeregisterListener(IntPtr realtimeCursorHandle);
    ArcGIS.Core.Data.Realtime.RealtimeCursorState RealtimeCursor_GetState(IntPtr realtimeCursorHandle);
    bool RealtimeCursor_CheckAndResetNotifiedFlag(IntPtr realtimeCursorHandle);
  }
  #endregion RealtimeCursor

  #region RealtimeCursorListener

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("6ED22B23-1608-48CB-9093-3BD3E037AD82")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeCursorListener
  {
    /// <summary>
    /// The flag is marshaled explicitly as a two-byte VARIANT_BOOL, so the native caller and this
    /// signature agree on its size.
    /// </summary>
    void OnNotify([MarshalAs(UnmanagedType.VariantBool)] bool keepWaiting);
  }
  #endregion RealtimeCursorListener
}
