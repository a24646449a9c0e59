using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

// Written for this repo from its callers (the first commit lacks it): the trajectory profile data page's time
// intervals (their size, units, aggregation and trimming, the popup's close and reset), its statistics grid and the
// copy of one series' statistics, as the dimensional profile's page has them.
namespace ArcGIS.Desktop.Charts
{
  internal partial class TrajectoryProfileDataViewModel
  {
    public ICommand ResetTimeIntervalCommand { get; private set; }

    public ICommand CopyTableCommand { get; private set; }

    /// <summary>The statistics of each series, one group of rows a series.</summary>
    public ObservableCollection<ObservableCollection<StatItem>> StatsCollection
    {
      get { return _statsCollection; }
      set { SetProperty(ref _statsCollection, value, () => StatsCollection); }
    }

    /// <summary>Values are aggregated by the interval (0) or by the trajectory object (1).</summary>
    public int TimeAggregationTypeSelectedIndex
    {
      get { return _timeAggregationTypeSelectedIndex; }
      set
      {
        if (SetProperty(ref _timeAggregationTypeSelectedIndex, value, () => TimeAggregationTypeSelectedIndex) && ViewModelInitialized)
          UpdateChartProperties(true);
      }
    }

    public List<string> TimeAggregationTypes
    {
      get { return _timeAggregationTypes; }
      set { SetProperty(ref _timeAggregationTypes, value, () => TimeAggregationTypes); }
    }

    public bool TrimIncompleteIntervals
    {
      get { return _bTrimIncompleteIntervals; }
      set
      {
        if (SetProperty(ref _bTrimIncompleteIntervals, value, () => TrimIncompleteIntervals) && ViewModelInitialized)
          UpdateChartProperties(true);
      }
    }

    /// <summary>Sizes outside 1 to 10000 are ignored, and the previous size is kept.</summary>
    public int IntervalSize
    {
      get { return _intervalSize; }
      set
      {
        if (value >= 1 && value <= 10000)
          SetProperty(ref _intervalSize, value, () => IntervalSize);
      }
    }

    public List<TimeUnitsDesc> TimeUnits
    {
      get { return _timeUnits; }
      set { SetProperty(ref _timeUnits, value, () => TimeUnits); }
    }

    public int TimeUnitSelectedIndex
    {
      get { return _timeUnitSelectedIndex; }
      set { SetProperty(ref _timeUnitSelectedIndex, value, () => TimeUnitSelectedIndex); }
    }

    /// <summary>
    /// The interval popup closed: a size and unit other than the ones shown are written into the chart (an interval
    /// the user chose, not a reset, aggregates by MEAN where nothing was aggregated).
    /// </summary>
    private void OnTimeIntervalPopupClosed(bool reset)
    {
      ShowTimeIntervalUI = false;
      int iTimeUnits = TimeUnitSelectedIndex;
      if (IntervalSize < 0 || iTimeUnits < 0 || TimeUnits == null || iTimeUnits >= TimeUnits.Count)
        return;

      string sMsg = $"{IntervalSize} {TimeUnits[iTimeUnits].Name} ";
      if (TimeIntervalString == sMsg)
        return;
      TimeIntervalString = sMsg;
      // Index 2 is MEAN in AggregationList.
      if (!reset && AggregationSelectedIndex == 0)
        AggregationSelectedIndex = 2;
      StatsCollection.Clear();
      UpdateChartProperties(true);
    }

    /// <summary>Puts back the interval, units and aggregation that the chart first reported.</summary>
    private void OnResetTimeInterval()
    {
      if (_defaultTimeInterval == -1 && _defaultTimeUnits == -1 && _defaultAggregationType == -1)
        return;
      if (IntervalSize == _defaultTimeInterval && TimeUnitSelectedIndex == _defaultTimeUnits && AggregationSelectedIndex == _defaultAggregationType)
        return;

      IntervalSize = _defaultTimeInterval;
      TimeUnitSelectedIndex = _defaultTimeUnits;
      AggregationSelectedIndex = _defaultAggregationType;
      OnTimeIntervalPopupClosed(true);
    }

    /// <summary>
    /// Rebuilds the statistics grid from the chart's metadata: its "series" entry holds each series' id and label,
    /// and the new metadata (or, without it, the chart's) each series' statistics (min, max, mean, median, sum,
    /// stddev). Metadata of another shape leaves the grid as it was.
    /// </summary>
    private async void UpdateStatistics(string metadata, CIMChart cimChart = null)
    {
      try
      {
        cimChart ??= await SelectedChart.getCIMChartAsync();
        if (cimChart == null || string.IsNullOrEmpty(cimChart.MetaData))
          return;
        var chartSeries = ReadSeries(cimChart.MetaData);
        var statsSeries = string.IsNullOrEmpty(metadata) ? chartSeries : ReadSeries(metadata);

        var stats = new ObservableCollection<ObservableCollection<StatItem>>();
        foreach (var series in statsSeries)
        {
          if (!series.TryGetProperty("id", out var id) || !series.TryGetProperty("statistics", out var statistics))
            continue;
          var labelled = chartSeries.FirstOrDefault(s => s.TryGetProperty("id", out var sid) && sid.ToString() == id.ToString());
          string label = labelled.ValueKind == JsonValueKind.Object && labelled.TryGetProperty("label", out var l) ? l.ToString() : id.ToString();
          var items = new ObservableCollection<StatItem>();
          foreach (var (key, name) in new[] { ("min", ChartPaneRes.StatMin), ("max", ChartPaneRes.StatMax), ("mean", ChartPaneRes.StatMean),
            ("median", ChartPaneRes.StatMedian), ("sum", ChartPaneRes.StatSum), ("stddev", ChartPaneRes.StatStdDev) })
          {
            if (statistics.TryGetProperty(key, out var value) && double.TryParse(value.ToString(), out double val))
              items.Add(new StatItem(name, id.ToString(), label, Math.Round(val, 3).ToString()));
          }
          stats.Add(items);
        }
        StatsCollection = stats;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateStatistics : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateStatistics : end ---");
      }
    }

    private static List<JsonElement> ReadSeries(string metadata)
    {
      using var document = JsonDocument.Parse(metadata);
      // The series outlive the document, so they are read from a copy of its root.
      var root = document.RootElement.Clone();
      return root.TryGetProperty("series", out var series) && series.ValueKind == JsonValueKind.Array
        ? series.EnumerateArray().ToList() : new List<JsonElement>();
    }

    /// <summary>Copies one series' statistics (sender: its rows) to the clipboard, a row a line.</summary>
    private void OnCopyTable(object sender)
    {
      try
      {
        var obsCollection = sender as ObservableCollection<StatItem>;
        if (obsCollection == null || obsCollection.Count == 0)
          return;
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine($"\t\t{obsCollection[0].ValueLabel}");
        foreach (StatItem item in obsCollection)
          stringBuilder.AppendLine($"{item.StatName}\t\t{item.Value}");
        Clipboard.SetText(stringBuilder.ToString());
      }
      catch { }
    }

    /// <summary>A layer of the series with no trajectory of it picked (no object ID is negative).</summary>
    private Task AddLayer(List<CIMChartTrajectoryProfileLayer> layers, string layerURI) => AddLayer(layers, layerURI, -1);
  }
}
