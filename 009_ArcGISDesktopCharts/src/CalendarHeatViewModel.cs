using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The calendar heat chart's properties: the pages of CalendarHeatDockPanePage (no data page is written yet).</summary>
  internal class CalendarHeatViewModel : ChartViewModelBase
  {
    public CalendarHeatViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, false, null);
  }
}
