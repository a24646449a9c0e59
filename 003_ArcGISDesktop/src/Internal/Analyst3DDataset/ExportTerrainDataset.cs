namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  #region ITerrainDatasetInterop

  #endregion
}
