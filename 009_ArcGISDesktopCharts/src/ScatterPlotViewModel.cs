/*
 * Holds the scatter plot's property pages for one map member and chart, and builds them through
 * the base class when InitializeAsync is called.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The scatter plot's properties: the pages of ScatterPlotDockPanePage.</summary>
  internal class ScatterPlotViewModel : ChartViewModelBase
  {
    public ScatterPlotViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    /// <summary>
    /// The factory reads SelectedMapMember and SelectedChart when it runs, so the data page gets
    /// whatever they hold then.
    /// </summary>
    public override Task InitializeAsync() => InitializePagesAsync(() => new ScatterPlotDataViewModel(SelectedMapMember, SelectedChart), true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
