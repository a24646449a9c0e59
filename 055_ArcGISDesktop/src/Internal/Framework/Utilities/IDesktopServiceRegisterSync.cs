/*
 * IUnknown-based COM interface hidden from editors: Advise hands over a sync object marshalled as
 * IUnknown, and Unadvise takes no argument.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  [ComImport]
  [GuidAttribute("81EFF000-30FC-43EB-85DE-4F0F29F15286")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  public interface IDesktopServiceRegisterSync
  {
    void Advise([MarshalAs(UnmanagedType.IUnknown)] object pSync);
    void Unadvise();
  }
}
