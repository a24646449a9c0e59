namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("6FB25AB8-1D9D-41DA-A961-CBFF9507B88F"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IIsosurfaceInterop
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetRGBColorXML();
    void SetRGBColorXML([MarshalAs(UnmanagedType.BStr), In] string rgbColorXML);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetColorXML();
    void SetColorXML([MarshalAs(UnmanagedType.BStr), In] string colorXML);
    bool GetIsCustomColor();
    void SetIsCustomColor([MarshalAs(UnmanagedType.VariantBool), In] bool isCustomColor);
    double GetValue();
    void SetValue([MarshalAs(UnmanagedType.R8), In] double value);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetVariable();
    void SetVariable([MarshalAs(UnmanagedType.BStr), In] string variable);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName();
    void SetName([MarshalAs(UnmanagedType.BStr), In] string name);
    bool GetVisible();
    void SetVisible([MarshalAs(UnmanagedType.VariantBool), In] bool isVisible);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetId();
    void SetId([MarshalAs(UnmanagedType.BStr), In] string id);
  }
  #endregion
}
