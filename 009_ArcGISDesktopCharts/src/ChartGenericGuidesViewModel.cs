using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A chart editor's guides page: the directions its guides may take.</summary>
  internal class ChartGenericGuidesViewModel : ChartViewModelBase
  {
    public ChartGenericGuidesViewModel(MapMember mapMember, Chart chart, GuideDirectionType allowGuideDirection)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      AllowGuideDirection = allowGuideDirection;
    }

    public GuideDirectionType AllowGuideDirection { get; set; }

    public override Task InitializeAsync()
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
