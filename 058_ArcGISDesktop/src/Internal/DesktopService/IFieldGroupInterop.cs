namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("C5ADC8A7-4555-40D2-BF89-03CD75D237DD"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFieldGroupInterop
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName();
    void SetName([MarshalAs(UnmanagedType.BStr), In] string name);
    string[] GetFields();
    void SetFields(string[] fields);
    bool GetIsEditingRestrictive();
    void SetIsEditingRestrictive(bool isEditingRestrictive);
  }
  #endregion
}
