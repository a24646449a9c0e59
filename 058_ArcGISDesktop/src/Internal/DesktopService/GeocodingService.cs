namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("58908015-17C2-4F2C-9DA2-1CD7AC35A648"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGeocodingMLService
  {
    [PreserveSig]
    void Initialize();
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsCLTFieldMapperAvailable();
    [PreserveSig]
    void ClassifyTableFields(
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR), In]  string[] refDataPaths,
      [MarshalAs(UnmanagedType.Interface), In]                                    IGeocodingProgressSync pSync);
    [PreserveSig]
    int[] GetFieldMapping(
      [MarshalAs(UnmanagedType.BStr), In]                                         string refDataPath, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR), In]  string[] roleFields);
  }
  #endregion
  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("3A59C90C-D005-46C8-8446-427CCB689DCC"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGeocodingProgressSync
  {
    [PreserveSig]
    void OnBegin(int steps);
    [PreserveSig]
    void OnEnd();
    [PreserveSig]
    void OnProgressStep(int step);
    [PreserveSig]
    void OnProgressMessage([MarshalAs(UnmanagedType.BStr), In] string msg);
    [PreserveSig]
    int Canceled();
    [PreserveSig]
    void Step(int incrementBy);
  }
  #endregion
}
