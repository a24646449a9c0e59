namespace ArcGIS.Desktop.Internal.DesktopService
{
  #region Automatically generated. Do NOT edit - refer to header.nref 
  internal enum GeometryUnionMethod : int
  {
    SinglePart = 0,
    Multipart = 1
  }
  #endregion
}
