namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal partial class RasterOptionsViewModel : Framework.Contracts.Page
  {
  }
}
