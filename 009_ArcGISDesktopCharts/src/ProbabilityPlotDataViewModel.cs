using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the probability plot's data page. The first
// variable (Var1) is plotted on the y axis, the second (Var2, none for a plot against the normal distribution) on
// the x axis; each is a numeric field of the layer or table.
namespace ArcGIS.Desktop.Charts
{
  internal class ProbabilityPlotDataViewModel : ChartViewModelBase
  {
    private List<FieldInfo> _fieldList = new List<FieldInfo>();
    private int _var1SelectedIndex = -1;
    private int _var2SelectedIndex = 0;
    private bool _showReferenceLine;
    private bool _canUpdateChart;

    public ProbabilityPlotDataViewModel(MapMember mapMember, Chart chart) : base(true)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
    }

    /// <summary>How the field lists show their fields; the guides page lists them the same way.</summary>
    public FieldSettingsViewModel FieldSettingsVM { get; } = new FieldSettingsViewModel();

    /// <summary>Tells the editor of a change: Var1SelectedIndex, Var2SelectedIndex, XNumberFormat, YNumberFormat.</summary>
    public event TabPropertyChange OnTabPropertyChange;

    /// <summary>The numeric fields that may be plotted.</summary>
    public List<FieldInfo> FieldList
    {
      get => _fieldList;
      private set => SetProperty(ref _fieldList, value, () => FieldList);
    }

    /// <summary>The second variable's list: no field first, then the numeric fields.</summary>
    public List<FieldInfo> Var2FieldList => new[] { new FieldInfo("", "", FieldType.Double) }.Concat(FieldList).ToList();

    public int Var1SelectedIndex
    {
      get => _var1SelectedIndex;
      set
      {
        if (SetProperty(ref _var1SelectedIndex, value, () => Var1SelectedIndex))
          _ = UpdateSeriesFieldsAsync(nameof(Var1SelectedIndex), value);
      }
    }

    public int Var2SelectedIndex
    {
      get => _var2SelectedIndex;
      set
      {
        if (SetProperty(ref _var2SelectedIndex, value, () => Var2SelectedIndex))
          _ = UpdateSeriesFieldsAsync(nameof(Var2SelectedIndex), value);
      }
    }

    public bool ShowReferenceLine
    {
      get => _showReferenceLine;
      set
      {
        if (SetProperty(ref _showReferenceLine, value, () => ShowReferenceLine))
          _ = UpdateSeriesAsync(series => series.ShowReferenceLine = value);
      }
    }

    /// <summary>Reads the numeric fields and the chart's series: its fields pick the variables.</summary>
    public override async Task InitializeAsync()
    {
      if (ViewModelInitialized || SelectedMapMember == null || SelectedChart == null)
        return;
      _canUpdateChart = false;
      var fields = await QueuedTask.Run(() => (SelectedMapMember as IDisplayTable)?.GetFieldDescriptions() ?? new List<FieldDescription>());
      FieldList = FieldSettingsVM.SortList(fields.Where(fd => IsNumeric(fd.Type)).Select(fd => new FieldInfo(fd.Name, fd.Alias, fd.Type))).ToList();
      NotifyPropertyChanged(nameof(Var2FieldList));
      var cimChart = await SelectedChart.getCIMChartAsync();
      var series = cimChart?.Series?.OfType<CIMChartProbabilityPlotSeries>().FirstOrDefault();
      string var1 = series?.Fields?.ElementAtOrDefault(0);
      string var2 = series?.Fields?.ElementAtOrDefault(1);
      Var1SelectedIndex = FieldList.FindIndex(fi => fi.FieldName == var1);
      Var2SelectedIndex = string.IsNullOrEmpty(var2) ? 0 : FieldList.FindIndex(fi => fi.FieldName == var2) + 1;
      ShowReferenceLine = series?.ShowReferenceLine ?? false;
      ViewModelInitialized = true;
      _canUpdateChart = true;
      if (OnTabPropertyChange != null && cimChart?.Axes?.Length > 1)
      {
        await OnTabPropertyChange("XNumberFormat", NumberFormatProperties(cimChart.Axes[0]), false);
        await OnTabPropertyChange("YNumberFormat", NumberFormatProperties(cimChart.Axes[1]), false);
      }
    }

    private static NumberFormatPickerProperties NumberFormatProperties(CIMChartAxis axis) =>
      new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats) { CurrentNumberFormat = axis.ValueNumberFormat };

    // ChartUtils.IsNumeric2's test (ChartUtils.cs comes in with the chain; then this calls it).
    private static bool IsNumeric(FieldType type) =>
      type == FieldType.SmallInteger || type == FieldType.Integer || type == FieldType.BigInteger || type == FieldType.Single || type == FieldType.Double;

    /// <summary>Writes the two variables into the series (Var1 first, Var2 only where one is picked) and tells the editor.</summary>
    private async Task UpdateSeriesFieldsAsync(string propertyName, int index)
    {
      if (!_canUpdateChart)
        return;
      string var1 = FieldList.ElementAtOrDefault(Var1SelectedIndex)?.FieldName;
      string var2 = Var2SelectedIndex > 0 ? FieldList.ElementAtOrDefault(Var2SelectedIndex - 1)?.FieldName : null;
      if (var1 == null)
        return;
      await UpdateSeriesAsync(series => series.Fields = var2 == null ? new[] { var1 } : new[] { var1, var2 });
      if (OnTabPropertyChange != null)
        await OnTabPropertyChange(propertyName, index, true);
    }

    private async Task UpdateSeriesAsync(System.Action<CIMChartProbabilityPlotSeries> update)
    {
      if (!_canUpdateChart)
        return;
      var cimChart = await SelectedChart.getCIMChartAsync();
      var series = cimChart?.Series?.OfType<CIMChartProbabilityPlotSeries>().FirstOrDefault();
      if (series == null)
        return;
      update(series);
      await SelectedChart.setDataChanged(true);
      await SelectedChart.updateCIMChart(cimChart, false);
    }
  }
}
