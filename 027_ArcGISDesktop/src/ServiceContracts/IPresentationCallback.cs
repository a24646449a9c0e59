/*
 * Declares a COM callback that reports presentation changes by path and hint. The attributes
 * arrive as a SAFEARRAY of VARIANT, and each element is unpacked into a boxed managed value whose
 * type depends on what the native side put in it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ServiceContracts
{
  [Guid("8A666431-F512-39A1-1CB3-E57C965E243B"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IPresentationCallback
  {
    void OnPresentationChanged([In, MarshalAs(UnmanagedType.BStr)] string path, PresentationChangedHints hint, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] attributes);
  }
}
