namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability modeler's transform panel ("Transform" among the panel parameters): its charts are web pages
  /// (the transformation's chart and the curve's), which are drawn into only once loaded; the chart helper reports
  /// when a page starts and finishes loading.
  /// </summary>
  internal partial class SuitabilityTransformPanelViewModel : SuitabilityBase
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

    /// <summary>Whether the suitability chart has been drawn for the rows' transforms.</summary>
    public bool HasSuitabilityPlot { get; set; }

    /// <summary>Whether the rows' transforms are kept with the model when it is saved (set for a model loaded with them).</summary>
    public bool SaveTransforms { get; set; }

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
