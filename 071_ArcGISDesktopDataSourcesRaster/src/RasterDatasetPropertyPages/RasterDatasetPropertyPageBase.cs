using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>A raster dataset's property page: the dataset's connection and the values the user changed on the page.</summary>
  internal abstract class RasterDatasetPropertyPageBase : Page
  {
    protected string _dataConnectionXML;

    protected Dictionary<string, object> ModifiedValues { get; } = new Dictionary<string, object>();

    protected override Task InitializeAsync()
    {
      ModifiedValues.Clear();
      IsModified = false;
      return base.InitializeAsync();
    }
  }
}
