/*
 * Declares the entry points into the native DADFLib.dll that this namespace calls: reading a
 * request's status text and cancelling a request by its ID, queueing a COM callback at a
 * TaskPriority, querying the shared pool's size and busy state, and storing a named COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Core.Internal.Threading.Tasks
{
  internal class DADFLib
  {
    /// <summary>
    /// The native side writes up to nMaxCount characters into lpString. Only this import sets
    /// SetLastError, so Marshal.GetLastWin32Error is meaningful only after this call.
    /// </summary>
    [DllImport("DADFLib.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    internal static extern bool TSGetStatusMessageByID(UInt32 requestID, StringBuilder lpString, int nMaxCount);

    [DllImport("DADFLib.dll")]
    internal static extern bool TSCancelRequestByID(UInt32 requestID);

    [DllImport("DADFLib.dll")]
    internal static extern void TSQueueCallbackEx(TaskPriority priority, [MarshalAs(UnmanagedType.IUnknown)] object callback);

    [DllImport("DADFLib.dll")]
    internal static extern UInt32 TSGetSharedPoolSize();

    [DllImport("DADFLib.dll")]
    internal static extern void TSSetTLSValue([MarshalAs(UnmanagedType.LPWStr)] string valueID, [MarshalAs(UnmanagedType.IUnknown)] object value);

    [DllImport("DADFLib.dll")]
    internal static extern bool TSGetSharedPoolBusy();
  }
}
