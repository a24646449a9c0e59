namespace ArcGIS.Desktop.Internal.DesktopService
{
  #region Automatically generated. Do NOT edit - refer to header.nref 
  internal enum GeoreferenceOutputFormat : int
  {
    Matrix = 0,
    ControlPoints = 1,
    RSTProperties = 2
  }
  #endregion
}
