/*
 * Internal IUnknown COM callback whose single Invoke receives text marshalled as a null-terminated
 * UTF-16 string.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  [ComImport]
  [GuidAttribute("2807578B-C513-4CCB-AF7D-E4D39957F24E")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IGenericAsyncCallback
  {
    void Invoke([MarshalAs(UnmanagedType.LPWStr)] string text);
  }
}
