namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("48DBCD3F-AF25-42EA-8218-8064D6B9DBF1"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IContingentValueInterop
  {
    long GetID();
    void SetID(long ID);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFieldGroupName();
    void SetFieldGroupName([MarshalAs(UnmanagedType.BStr), In] string name);
    long GetSubtypeCode();
    void SetSubtypeCode(long subtypeCode);
    bool GetIsRetired();
    void SetIsRetired([MarshalAs(UnmanagedType.VariantBool), In] bool isRetired);
    IContingentValueElementInterop[] GetContingentValueElements();
    void SetContingentValueElements(IContingentValueElementInterop[] pValues);
  }
  #endregion
}
