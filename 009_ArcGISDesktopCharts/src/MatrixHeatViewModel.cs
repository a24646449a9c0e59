using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The matrix heat chart's properties: the pages of MatrixHeatDockPanePage (no data page is written yet).</summary>
  internal class MatrixHeatViewModel : ChartViewModelBase
  {
    public MatrixHeatViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, true, null);
  }
}
