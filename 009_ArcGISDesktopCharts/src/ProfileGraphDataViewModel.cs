using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the profile graph's data page, which sets how
// its series draws the profile (line style, vertical exaggeration, direction).
namespace ArcGIS.Desktop.Charts
{
  internal class ProfileGraphDataViewModel : ChartViewModelBase
  {
    private ProfileGraphLineSeriesType _lineSeriesType;
    private double _verticalExaggeration = 1;
    private bool _flipDirection;
    private bool _canUpdateChart;

    public ProfileGraphDataViewModel(MapMember mapMember, Chart chart)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
    }

    /// <summary>How the field lists show their fields; the guides page lists them the same way.</summary>
    public FieldSettingsViewModel FieldSettingsVM { get; } = new FieldSettingsViewModel();

    /// <summary>Tells the editor of each setting changed here, by its property name.</summary>
    public event TabPropertyChange OnTabPropertyChange;

    public ProfileGraphLineSeriesType LineSeriesType
    {
      get => _lineSeriesType;
      set
      {
        if (SetProperty(ref _lineSeriesType, value, () => LineSeriesType))
          _ = UpdateSeriesAsync(nameof(LineSeriesType), value, series => series.LineSeriesType = value);
      }
    }

    /// <summary>Only a positive exaggeration is taken.</summary>
    public double VerticalExaggeration
    {
      get => _verticalExaggeration;
      set
      {
        if (value <= 0)
          return;
        if (SetProperty(ref _verticalExaggeration, value, () => VerticalExaggeration))
          _ = UpdateSeriesAsync(nameof(VerticalExaggeration), value, series => series.VerticalExaggeration = value);
      }
    }

    public bool FlipDirection
    {
      get => _flipDirection;
      set
      {
        if (SetProperty(ref _flipDirection, value, () => FlipDirection))
          _ = UpdateSeriesAsync(nameof(FlipDirection), value, series => series.FlipDirection = value);
      }
    }

    /// <summary>Reads the settings from the chart's profile graph series.</summary>
    public override async Task InitializeAsync()
    {
      if (ViewModelInitialized || SelectedChart == null)
        return;
      _canUpdateChart = false;
      var series = (await SelectedChart.getCIMChartAsync())?.Series?.OfType<CIMChartProfileGraphSeries>().FirstOrDefault();
      if (series != null)
      {
        LineSeriesType = series.LineSeriesType;
        VerticalExaggeration = series.VerticalExaggeration;
        FlipDirection = series.FlipDirection;
      }
      ViewModelInitialized = true;
      _canUpdateChart = true;
    }

    private async Task UpdateSeriesAsync(string propertyName, object value, Action<CIMChartProfileGraphSeries> update)
    {
      if (!_canUpdateChart)
        return;
      var cimChart = await SelectedChart.getCIMChartAsync();
      var series = cimChart?.Series?.OfType<CIMChartProfileGraphSeries>().FirstOrDefault();
      if (series == null)
        return;
      update(series);
      await SelectedChart.updateCIMChart(cimChart, false);
      if (OnTabPropertyChange != null)
        await OnTabPropertyChange(propertyName, value, true);
    }
  }
}
