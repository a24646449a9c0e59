using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>
  /// A raster's source properties read from the engine's source info property set: the raster
  /// information rows (its "RasterInfo" set, by key, with the values as stored) and the extent rows
  /// (top, bottom, left, right of its "ExtentInfo" set). Each row has a Name and a Value.
  /// </summary>
  internal class DatasourcePropertiesViewModel : PropertyChangedBase
  {
    private bool _isLoading;

    public bool IsLoading
    {
      get => _isLoading;
      set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    /// <summary>Set when the rows edit a raster function's RasterInfo argument.</summary>
    public bool IsInRasterFunctionMode { get; set; }

    public INativePropertySet Propertyset { get; private set; }

    public ObservableCollection<dynamic> RasterInfo { get; private set; } = new ObservableCollection<dynamic>();

    public ObservableCollection<dynamic> Extent { get; private set; } = new ObservableCollection<dynamic>();

    internal Task InitializeAsyncInternal(INativePropertySet propertySet)
    {
      Propertyset = propertySet;
      var rasterInfo = new ObservableCollection<dynamic>();
      if (propertySet.GetValue("RasterInfo") is INativePropertySet info)
        for (int i = 0, count = info.Count(); i < count; i++)
        {
          info.GetKeyValue(i, out var key, out var value);
          rasterInfo.Add(CreateRow(key, value));
        }
      var extent = new ObservableCollection<dynamic>();
      if (propertySet.GetValue("ExtentInfo") is INativePropertySet extentInfo)
        foreach (var key in new[] { "Top", "Bottom", "Left", "Right" })
          extent.Add(CreateRow(key, extentInfo.GetValue(key)));
      RasterInfo = rasterInfo;
      Extent = extent;
      IsLoading = false;
      NotifyPropertyChanged(nameof(Propertyset));
      NotifyPropertyChanged(nameof(RasterInfo));
      NotifyPropertyChanged(nameof(Extent));
      return Task.CompletedTask;
    }

    private static dynamic CreateRow(string name, object value)
    {
      dynamic row = new ObservableDynamicObject();
      row.Name = name;
      row.Value = value;
      return row;
    }
  }
}
