using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel
  {
    /// <summary>The series toolbar's move up: the selected rows and their CIM series go up one.</summary>
    private Task MoveUpSeriesInfo()
    {
      return ReorderSeriesInfoAsync(series => ChartUtils.MoveUpItems<ValueInfoWithList, CIMChartSeries>(SeriesInfoCollection, series, 0), nameof(MoveUpSeriesInfo));
    }

    /// <summary>The series toolbar's move down: the selected rows and their CIM series go down one.</summary>
    private Task MoveDownSeriesInfo()
    {
      return ReorderSeriesInfoAsync(series => ChartUtils.MoveDownItems<ValueInfoWithList, CIMChartSeries>(SeriesInfoCollection, series, 0), nameof(MoveDownSeriesInfo));
    }

    /// <summary>The series grid's drag and drop: the dropped rows and their CIM series move with them.</summary>
    internal Task DragDrop(object sender)
    {
      if (sender == null)
        return Task.CompletedTask;
      return ReorderSeriesInfoAsync(series => ChartUtils.DragDropItem<ValueInfoWithList, CIMChartSeries>(sender, SeriesInfoCollection, series, 0), nameof(DragDrop));
    }

    /// <summary>
    /// Reorders the rows and the chart's series together, refreshes the toolbar either way, and
    /// writes the chart only when the order changed. _bSeriesUpdating stays set for the whole update.
    /// </summary>
    private async Task ReorderSeriesInfoAsync(Func<CIMChartSeries[], bool> reorder, string caller)
    {
      if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
        return;

      _bSeriesUpdating = true;
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      bool bChanged = reorder(CurrentCIMChart.Series);
      ChartUtils.UpdateDataGridToolbarState<ValueInfoWithList>(SeriesInfoCollection, SeriesToolbar);

      if (bChanged)
      {
        try
        {
          if (Cancelled)
            await SelectedChart.setDataChanged(false);
          await SelectedChart.updateCIMChart(CurrentCIMChart, false);
          await SelectedChart.CommitAsync(false);
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- Scatter Plot Properties Data " + caller + " : begin ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- Scatter Plot Properties Data " + caller + " : end ---");
        }
      }
      _bSeriesUpdating = false;
    }
  }
}
