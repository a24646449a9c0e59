using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A chart editor's axes page: which of the x, y and right y axes it sets.</summary>
  internal class ChartGenericAxesViewModel : ChartViewModelBase
  {
    public ChartGenericAxesViewModel(MapMember mapMember, Chart chart, bool useXAxis, bool useYAxis, bool useYAxis2)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      UseXAxis = useXAxis;
      UseYAxis = useYAxis;
      UseYAxis2 = useYAxis2;
      XAxisOptions = new AxisOptions(this, (doNavigation, updateChart) => UpdateChartProperties(doNavigation, updateChart));
      YAxisOptions = new AxisOptions(this, (doNavigation, updateChart) => UpdateChartProperties(doNavigation, updateChart));
    }

    public bool UseXAxis { get; }
    public bool UseYAxis { get; }
    public bool UseYAxis2 { get; }

    private bool _xAxisUnitsOptionsEnabled;
    private bool _yAxisScaleOptionsEnabled;

    /// <summary>Whether the page offers the x axis's units (the surface profile's distance units).</summary>
    public bool XAxisUnitsOptionsEnabled
    {
      get => _xAxisUnitsOptionsEnabled;
      set => SetProperty(ref _xAxisUnitsOptionsEnabled, value, () => XAxisUnitsOptionsEnabled);
    }

    /// <summary>Whether the page offers the y axis's scale options.</summary>
    public bool YAxisScaleOptionsEnabled
    {
      get => _yAxisScaleOptionsEnabled;
      set => SetProperty(ref _yAxisScaleOptionsEnabled, value, () => YAxisScaleOptionsEnabled);
    }

    private bool _dateTimeOptionsEnabled;

    /// <summary>Whether the page offers the x axis's date and time options (a time field on the x axis).</summary>
    public bool DateTimeOptionsEnabled
    {
      get => _dateTimeOptionsEnabled;
      set => SetProperty(ref _dateTimeOptionsEnabled, value, () => DateTimeOptionsEnabled);
    }

    /// <summary>The x axis's options; each edit writes them into the chart.</summary>
    public AxisOptions XAxisOptions { get; }

    /// <summary>The y axis's options; each edit writes them into the chart.</summary>
    public AxisOptions YAxisOptions { get; }

    /// <summary>Reads the axes' options from the chart's definition (the x axis first, then the y axis).</summary>
    public override async Task InitializeAsync()
    {
      var cimChart = await SelectedChart.getCIMChartAsync();
      if (cimChart?.Axes != null)
      {
        if (cimChart.Axes.Length > 0)
          ReadAxis(cimChart.Axes[0], XAxisOptions);
        if (cimChart.Axes.Length > 1)
          ReadAxis(cimChart.Axes[1], YAxisOptions);
      }
      ViewModelInitialized = true;
    }

    private static void ReadAxis(CIMChartAxis axis, AxisOptions options)
    {
      options.SetByViewModel = true;
      options.CalculateAutomaticMin = axis.CalculateAutomaticMinimum;
      options.CalculateAutomaticMax = axis.CalculateAutomaticMaximum;
      options.CalculateAutomaticInterval = axis.UseAutomaticInterval;
      options.MinimumBound = axis.Minimum as double?;
      options.MaximumBound = axis.Maximum as double?;
      options.Interval = axis.UseAutomaticInterval ? null : axis.Interval;
      options.IsLogAxis = axis.IsLogarithmic;
      options.IsInvertedAxis = axis.Inverted;
      options.CharacterLimit = axis.LabelCharacterLimit;
      options.SetByViewModel = false;
    }

    /// <summary>Writes the options into the axis: bounds and interval only where they are not calculated.</summary>
    internal static void WriteAxis(AxisOptions options, CIMChartAxis axis)
    {
      axis.CalculateAutomaticMinimum = options.CalculateAutomaticMin;
      axis.CalculateAutomaticMaximum = options.CalculateAutomaticMax;
      axis.UseAutomaticInterval = options.CalculateAutomaticInterval;
      if (!options.CalculateAutomaticMin)
        axis.Minimum = options.MinimumBound;
      if (!options.CalculateAutomaticMax)
        axis.Maximum = options.MaximumBound;
      if (!options.CalculateAutomaticInterval && !options.IntervalError && options.Interval != null)
        axis.Interval = options.Interval.Value;
      axis.IsLogarithmic = options.IsLogAxis;
      axis.Inverted = options.IsInvertedAxis;
      axis.LabelCharacterLimit = options.CharacterLimit;
      axis.ValueNumberFormat = options.AxisNumberFormatHelper?.NumberFormatPickerProps?.CurrentNumberFormat ?? axis.ValueNumberFormat;
    }

    /// <summary>
    /// Writes the axes' options into the chart's definition; doNavigation brings the view back to the axes' whole
    /// range; updateChart hands the definition on to be committed (else it is only held by the service).
    /// </summary>
    public async void UpdateChartProperties(bool doNavigation, bool updateChart)
    {
      if (!ViewModelInitialized || SelectedChart == null)
        return;
      var cimChart = await SelectedChart.getCIMChartAsync();
      if (cimChart?.Axes == null)
        return;
      for (int i = 0; i < cimChart.Axes.Length && i < 2; i++)
      {
        if ((i == 0 && !UseXAxis) || (i == 1 && !UseYAxis))
          continue;
        WriteAxis(i == 0 ? XAxisOptions : YAxisOptions, cimChart.Axes[i]);
        if (doNavigation)
        {
          cimChart.Axes[i].ZoomStartPosition = 0;
          cimChart.Axes[i].ZoomEndPosition = 1;
        }
      }
      await SelectedChart.updateCIMChart(cimChart, updateChart);
    }
  }
}
