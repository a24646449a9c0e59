using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class TiePointsFilterViewModel : ViewModelBase
  {
  }
}
