namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("2EE193D8-D1B8-4E8E-925F-E6EA6B783D18"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IElevationSurfacesInterop
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetElevationSurfacesXML();
    void SetElevationSurfacesXML([MarshalAs(UnmanagedType.BStr), In] string xml);
    string[] GetInvalidElevationSourceIDs();
    void SetInvalidElevationSourceIDs(string[] elevationSourceIDs);
  }
  #endregion
}
