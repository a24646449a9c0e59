using System.Collections.Generic;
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

    private readonly HashSet<FormatElementType> _hiddenElements = new HashSet<FormatElementType>();

    /// <summary>Shows or hides an element in the page's list of elements to format (guide labels only while there are guides).</summary>
    public void SetElementVisibility(FormatElementType element, bool visible)
    {
      if (visible ? _hiddenElements.Remove(element) : _hiddenElements.Add(element))
        NotifyPropertyChanged(nameof(HiddenElements));
    }

    public IReadOnlyCollection<FormatElementType> HiddenElements => _hiddenElements;

    public override Task InitializeAsync()
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
