using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing;

/// <summary>
/// What every row of the performance results shares: the layer it stands for, its draw time, and
/// whether it is the totals row or a layer for which no metrics came back.
/// </summary>
internal abstract partial class LayerMetricsBaseViewModel : PropertyChangedBase
{
  private string _layerURI;
  public string LayerURI
  {
    get => _layerURI;
    set => SetProperty(ref _layerURI, value, () => LayerURI);
  }

  private string _layerName;
  public string LayerName
  {
    get => _layerName;
    set => SetProperty(ref _layerName, value, () => LayerName);
  }

  private bool _brokenDataSource;
  public bool BrokenDataSource
  {
    get => _brokenDataSource;
    set => SetProperty(ref _brokenDataSource, value, () => BrokenDataSource);
  }

  private double? _dataAccessTime;
  public double? DataAccessTime
  {
    get => _dataAccessTime;
    set => SetProperty(ref _dataAccessTime, value, () => DataAccessTime);
  }

  private bool _isTotalRow;
  public bool IsTotalRow
  {
    get => _isTotalRow;
    set => SetProperty(ref _isTotalRow, value, () => IsTotalRow);
  }

  private bool _noMetricsAvailable;
  public bool NoMetricsAvailable
  {
    get => _noMetricsAvailable;
    set => SetProperty(ref _noMetricsAvailable, value, () => NoMetricsAvailable);
  }
}
