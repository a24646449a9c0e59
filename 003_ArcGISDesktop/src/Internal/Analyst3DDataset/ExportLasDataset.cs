namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  #region ILASDatasetInterop

  #endregion

}
