using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The histogram's properties: the pages of HistogramDockPanePage (no data page is written yet).</summary>
  internal class HistogramViewModel : ChartViewModelBase
  {
    public HistogramViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
