using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A chart editor's axes page: which of the x, y and right y axes it sets.</summary>
  internal class ChartGenericAxesViewModel : ChartViewModelBase
  {
    public ChartGenericAxesViewModel(MapMember mapMember, Chart chart, bool useXAxis, bool useYAxis, bool useYAxis2)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      UseXAxis = useXAxis;
      UseYAxis = useYAxis;
      UseYAxis2 = useYAxis2;
    }

    public bool UseXAxis { get; }
    public bool UseYAxis { get; }
    public bool UseYAxis2 { get; }

    public override Task InitializeAsync()
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
