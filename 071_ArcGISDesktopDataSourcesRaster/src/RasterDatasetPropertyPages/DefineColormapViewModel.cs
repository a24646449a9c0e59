using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>The colormap dialog's content: the colormap parameters of a variable ("None" when it has none).</summary>
  internal class DefineColormapViewModel : MetroDialogContentViewModel
  {
    private string _colormapParams;

    public string ColormapParams
    {
      get => _colormapParams;
      set => SetProperty(ref _colormapParams, value);
    }

    public Task InitializeAsync(string colormapParams)
    {
      ColormapParams = string.IsNullOrWhiteSpace(colormapParams) ? "None" : colormapParams;
      return Task.CompletedTask;
    }

    public Task<string> GetColormapParamsAsync() => Task.FromResult(ColormapParams);
  }
}
