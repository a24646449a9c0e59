/*
 * Declares a COM interface whose Advise and Unadvise each take an IKMLFileSync pointer, to attach
 * or detach a file sink.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("C93D3112-330B-4954-BB2F-6A3F8FCCDC4D")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLFileRegisterSync
  {
    void Advise(IKMLFileSync sync);

    void Unadvise(IKMLFileSync sync);
  }
}
