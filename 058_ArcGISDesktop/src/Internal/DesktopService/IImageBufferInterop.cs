namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("33A43C64-AFFB-4BCD-B8C0-FC63991C5C6D"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IImageBufferInterop
  {
    [PreserveSig]
    int GetSize();
    [PreserveSig]
    IntPtr GetBuffer();
  }
  #endregion
}
