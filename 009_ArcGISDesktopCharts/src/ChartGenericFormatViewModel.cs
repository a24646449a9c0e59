using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A chart editor's format page.</summary>
  internal class ChartGenericFormatViewModel : ChartViewModelBase
  {
    public ChartGenericFormatViewModel(MapMember mapMember, Chart chart)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
    }

    public override Task InitializeAsync()
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
