using System;
using System.Collections;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// The raster input control's model: the raster type's data source info it shows and the input
  /// paths selected in its list.
  /// </summary>
  internal class RasterInputControlViewModel : PropertyChangedBase, IDisposable
  {
    private RasterTypeDataSourceInfo _rasterTypeDataSourceInfo;
    private IList _selectedPathInfos;

    public IList SelectedPathInfos
    {
      get => _selectedPathInfos;
      set => SetProperty(ref _selectedPathInfos, value);
    }

    /// <summary>Takes a raster type's data source info; the selection of the last one is dropped.</summary>
    public void Initialize(RasterTypeDataSourceInfo rasterTypeDataSourceInfo)
    {
      _rasterTypeDataSourceInfo = rasterTypeDataSourceInfo;
      SelectedPathInfos = null;
    }

    public void Dispose()
    {
      _rasterTypeDataSourceInfo = null;
      _selectedPathInfos = null;
    }
  }
}
