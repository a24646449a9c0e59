using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The box plot's properties: the pages of BoxPlotDockPanePage (no data page is written yet).</summary>
  internal class BoxPlotViewModel : ChartViewModelBase
  {
    public BoxPlotViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
