/*
 * Keeps three display settings of a chart's first spectral profile series in bindable properties
 * and writes each change back to that series. InitializeAsync copies the series' values in while
 * _canUpdateChart is false, so those assignments raise change notifications but write nothing
 * back. After that, each setter whose value changes starts UpdateSeriesAsync without awaiting it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the spectral profile's data page, which sets
// how its series shows the raster's bands (display mode, outliers, standardized values).
namespace ArcGIS.Desktop.Charts
{
  internal class SpectralProfileDataViewModel : ChartViewModelBase
  {
    private SpectralProfileDisplayMode _displayMode;
    private bool _showOutliers;
    private bool _standardizeValues;
    /// <summary>
    /// False until InitializeAsync finishes; while false, UpdateSeriesAsync returns at once.
    /// </summary>
    private bool _canUpdateChart;

    public SpectralProfileDataViewModel(MapMember mapMember, Chart chart)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
    }

    public SpectralProfileDisplayMode DisplayMode
    {
      get => _displayMode;
      set
      {
        // SetProperty returns true only when the value differs, so setting the same mode again
        // writes nothing to the chart.
        if (SetProperty(ref _displayMode, value, () => DisplayMode))
          _ = UpdateSeriesAsync(series => series.DisplayMode = value);
      }
    }

    public bool ShowOutliers
    {
      get => _showOutliers;
      set
      {
        if (SetProperty(ref _showOutliers, value, () => ShowOutliers))
          _ = UpdateSeriesAsync(series => series.ShowOutliers = value);
      }
    }

    public bool StandardizeValues
    {
      get => _standardizeValues;
      set
      {
        if (SetProperty(ref _standardizeValues, value, () => StandardizeValues))
          _ = UpdateSeriesAsync(series => series.StandardizeValues = value);
      }
    }

    /// <summary>Reads the settings from the chart's spectral profile series.</summary>
    public override async Task InitializeAsync()
    {
      // A second call returns at once, as does a call with no chart.
      if (ViewModelInitialized || SelectedChart == null)
        return;
      _canUpdateChart = false;
      // With a null chart, null Series or no spectral profile series, the fields keep their
      // defaults.
      var series = (await SelectedChart.getCIMChartAsync())?.Series?.OfType<CIMChartSpectralProfileSeries>().FirstOrDefault();
      if (series != null)
      {
        DisplayMode = series.DisplayMode;
        ShowOutliers = series.ShowOutliers;
        StandardizeValues = series.StandardizeValues;
      }
      ViewModelInitialized = true;
      _canUpdateChart = true;
    }

    private async Task UpdateSeriesAsync(Action<CIMChartSpectralProfileSeries> update)
    {
      if (!_canUpdateChart)
        return;
      // Fetches the chart anew on each change, applies the one edit to its first spectral profile
      // series and passes the whole chart to updateCIMChart; with no such series nothing is
      // written.
      var cimChart = await SelectedChart.getCIMChartAsync();
      var series = cimChart?.Series?.OfType<CIMChartSpectralProfileSeries>().FirstOrDefault();
      if (series == null)
        return;
      update(series);
      await SelectedChart.updateCIMChart(cimChart, false);
    }
  }
}
