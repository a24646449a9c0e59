using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The data source paths given to a raster type (the raster input parameter's value, its paths separated by
  /// semicolons), with the name of the raster type they are for.
  /// </summary>
  public class RasterTypeDataSourceInfo : PropertyChangedBase
  {
    private string _rasterTypeName;
    private IList<string> _paths;

    /// <summary>The raster type the paths are for.</summary>
    public string RasterTypeName
    {
      get => _rasterTypeName;
      set => SetProperty(ref _rasterTypeName, value);
    }

    /// <summary>The data source paths; null until the info is initialized.</summary>
    public IList<string> Paths
    {
      get => _paths;
      set => SetProperty(ref _paths, value);
    }

    /// <summary>Sets the raster type and reads its paths from the parameter's value.</summary>
    public Task InitializeAsync(string rasterTypeName, string value)
    {
      RasterTypeName = rasterTypeName;
      Paths = (value ?? string.Empty).Split(';').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
      return Task.CompletedTask;
    }

    /// <summary>The paths as the parameter's value.</summary>
    public string GetPathsAsValue() => Paths == null ? string.Empty : string.Join(";", Paths);
  }
}
