using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The data clock's properties: the pages of DataClockDockPanePage (no data page is written yet).</summary>
  internal class DataClockViewModel : ChartViewModelBase
  {
    public DataClockViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, false, null);
  }
}
