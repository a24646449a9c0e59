using System.Linq;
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

    /// <summary>How the fields that guides may name are listed (the data page's settings, where it has them).</summary>
    public FieldSettingsViewModel FieldSettingsVM { get; set; } = new FieldSettingsViewModel();

    /// <summary>Tells the editor of a change on this page: "Guide" with the number of guides.</summary>
    public event TabPropertyChange OnTabPropertyChange;

    /// <summary>Counts the chart's guides (on all its axes) and tells the editor.</summary>
    public override async Task InitializeAsync()
    {
      var cimChart = await SelectedChart.getCIMChartAsync();
      int guides = cimChart?.Axes?.Sum(axis => axis.Guides?.Length ?? 0) ?? 0;
      ViewModelInitialized = true;
      if (OnTabPropertyChange != null)
        await OnTabPropertyChange("Guide", guides, false);
    }
  }
}
