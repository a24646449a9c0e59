/*
 * Keeps the layer and chart given at construction, then builds the combined chart's pages, passing
 * a factory that creates a ComboChartDataViewModel from them.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The combined chart's properties: the pages of ComboChartDockPanePage.</summary>
  internal class ComboChartViewModel : ChartViewModelBase
  {
    public ComboChartViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    /// <summary>
    /// The lambda reads SelectedMapMember and SelectedChart only when it runs, so
    /// ComboChartDataViewModel gets their values at that time, which are the constructor's unless
    /// they have been changed since.
    /// </summary>
    public override Task InitializeAsync() => InitializePagesAsync(() => new ComboChartDataViewModel(SelectedMapMember, SelectedChart), true, GuideDirectionType.enumGuideDirectionType_ComboAll, true);
  }
}
