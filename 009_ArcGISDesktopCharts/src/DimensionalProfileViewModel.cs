using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// The dimensional profile's properties (the pages of DimensionalProfileDockPanePage); its series type picks the
  /// variant (temporal profile, change detection, dimension profile) that its data page shows.
  /// </summary>
  internal class DimensionalProfileViewModel : ChartViewModelBase
  {
    public DimensionalProfileViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public SeriesType SeriesType { get; set; } = SeriesType.enumSeriesType_TemporalProfile;

    public override Task InitializeAsync() =>
      InitializePagesAsync(() => new DimensionalProfileDataViewModel(SelectedMapMember, SelectedChart) { SeriesType = SeriesType }, true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
