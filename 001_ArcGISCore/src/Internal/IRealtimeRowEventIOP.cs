/*
 * Reads, through a realtime row handle, which source a realtime row event came from, as a managed
 * RealtimeRowSource value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RealtimeRowEvent

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("1976F22F-1464-4E78-94C4-7A7209117623")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeRowEventIOP
  {
    ArcGIS.Core.Data.Realtime.RealtimeRowSource RealtimeRowEvent_GetSource(IntPtr realtimeRowHandle);
   
  }

  #endregion RealtimeRowEvent
}
