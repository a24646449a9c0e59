namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability modeler's transform panel ("Transform" among the panel parameters): its charts are web pages
  /// (the transformation's chart and the curve's), which are drawn into only once loaded; the chart helper reports
  /// when a page starts and finishes loading.
  /// </summary>
  internal class SuitabilityTransformPanelViewModel : SuitabilityBase
  {
    private bool _isLoading;
    private bool _isTransformChartLoaded;
    private bool _isCurveChartLoaded;

    public bool IsLoading
    {
      get => _isLoading;
      private set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    public bool IsTransformChartLoaded
    {
      get => _isTransformChartLoaded;
      private set => SetProperty(ref _isTransformChartLoaded, value, () => IsTransformChartLoaded);
    }

    public bool IsCurveChartLoaded
    {
      get => _isCurveChartLoaded;
      private set => SetProperty(ref _isCurveChartLoaded, value, () => IsCurveChartLoaded);
    }

    internal void OnLoadStarted()
    {
      IsLoading = true;
    }

    internal void OnLoadCompleted(bool isTransform)
    {
      IsLoading = false;
      if (isTransform)
        IsTransformChartLoaded = true;
      else
        IsCurveChartLoaded = true;
    }
  }
}
