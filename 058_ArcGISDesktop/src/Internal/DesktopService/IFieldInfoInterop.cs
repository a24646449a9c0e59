namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("A144CDB9-7740-4186-9BB9-7896BC9F9F66"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IFieldInfoInterop
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFieldXML();
    void SetFieldXML([MarshalAs(UnmanagedType.BStr), In] string field);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCIMFieldDescriptionXML();
    void SetCIMFieldDescriptionXML([MarshalAs(UnmanagedType.BStr), In] string fieldDescription);
  }
  #endregion
}
