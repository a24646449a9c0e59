namespace ArcGIS.Desktop.Internal.Core.DataSourcesRaster.OrthoMapping
{
  // The types that DroneImageCollectionViewModel.SettingsChanged.cs's alias lines name; no file gives or uses their members.
  internal class CatalogPane
  {
  }

  internal class PaneController
  {
  }
}
