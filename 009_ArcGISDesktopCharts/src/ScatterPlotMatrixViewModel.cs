using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The scatter plot matrix's properties: the pages of ScatterPlotMatrixDockPanePage (no data page is written yet).</summary>
  internal class ScatterPlotMatrixViewModel : ChartViewModelBase
  {
    public ScatterPlotMatrixViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, true, null);
  }
}
