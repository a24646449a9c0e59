using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): a series' own colour on the scatter plot's
// data page, picked from its row's swatch (the page's SelectedColor is the trend line's), and put back to the
// colour the layer gives it.
namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel
  {
    private bool _bShowSeriesColorPicker;

    /// <summary>
    /// A series row's swatch was clicked (sender: the row and the swatch button): the series' picker opens on its
    /// colour. Rows with an empty value have no series and get no picker.
    /// </summary>
    internal async Task SeriesSymbolImageClicked(object sender)
    {
      var args = sender as object[];
      var clickedSeriesInfo = args?[0] as ValueInfoWithList;
      if (clickedSeriesInfo == null || clickedSeriesInfo.Value.Length == 0)
        return;
      _seriesInfoCollectionLastValidSelectedIndex = SeriesInfoCollection.IndexOf(clickedSeriesInfo);
      CurrentColorButton = args.Length > 1 ? args[1] as UIElement : null;
      // The backing field is set so that opening the picker writes nothing to the chart.
      _seriesSelectedColor = clickedSeriesInfo.Symbol?.GetColor();
      NotifyPropertyChanged(() => SeriesSelectedColor);
      ShowSeriesColorPickerPopup = false;
      ShowSeriesColorPickerPopup = true;
      await Task.CompletedTask;
    }

    public System.Windows.Input.ICommand SeriesSymbolImageClickedCmd => _seriesSymbolImageClickedCmd;

    public bool ShowSeriesColorPickerPopup
    {
      get { return _bShowSeriesColorPicker; }
      set { SetProperty(ref _bShowSeriesColorPicker, value, () => ShowSeriesColorPickerPopup); }
    }

    /// <summary>The selected series' marker colour: a colour picked here is the series' own (a single colour).</summary>
    public CIMColor SeriesSelectedColor
    {
      get { return _seriesSelectedColor; }
      set
      {
        if (SetProperty(ref _seriesSelectedColor, value, () => SeriesSelectedColor) && value != null && _canUpdateChart)
          _ = UpdateSelectedSeriesAsync(series =>
          {
            series.MarkerSymbolProperties.Color = value;
            series.ColorType = ChartColorType.SingleColor;
          });
      }
    }

    /// <summary>The selected series takes again the colour type the layer's renderer gives it.</summary>
    private async void ResetSingleSeriesColor()
    {
      var colorType = await GetColorType();
      await UpdateSelectedSeriesAsync(series => series.ColorType = colorType.Item1);
    }

    /// <summary>
    /// Changes the series of the last selected row (rows with an empty value have no series, so they are left out of
    /// its index), shows its colour in the row and commits the chart.
    /// </summary>
    private async Task UpdateSelectedSeriesAsync(System.Action<CIMChartScatterSeries> change)
    {
      int idx = _seriesInfoCollectionLastValidSelectedIndex;
      if (idx < 0 || idx >= SeriesInfoCollection.Count)
        return;
      int nEmptySeries = SeriesInfoCollection.Take(idx + 1).Count(si => si.Value.Length == 0);
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      if (idx - nEmptySeries >= CurrentCIMChart.Series.Length)
        return;
      if (CurrentCIMChart.Series[idx - nEmptySeries] is not CIMChartScatterSeries series || series.MarkerSymbolProperties == null)
        return;
      change(series);
      SeriesInfoCollection[idx].Symbol = GetCIMSymbol(series);

      if (Cancelled)
        await SelectedChart.setDataChanged(false);
      await SelectedChart.updateCIMChart(CurrentCIMChart, false);
      await SelectedChart.CommitAsync(false);
    }
  }
}
