using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Framework.Utilities
{
  /// <summary>
  /// The callback that the native broadcaster calls with each message it delivers (declaration
  /// of a native interface; the native library implements the other side).
  /// </summary>
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IBroadcasterCallback
  {
    void OnMessage(Guid channel, int msgID, [MarshalAs(UnmanagedType.BStr)] string message);
  }
}
