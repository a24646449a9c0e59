using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the combination chart's data page is made
// for one layer or table and its chart, and fills its lists from them once.
namespace ArcGIS.Desktop.Charts
{
  internal partial class ComboChartDataViewModel
  {
    public ComboChartDataViewModel(MapMember mapMember, Chart chart) : base(true)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      _categoryOrderSelectionChangeCmd = new ArcGIS.Desktop.Framework.RelayCommand(sender => OnCategoryOrderSelectionChange(sender), () => true);
      _updateNullCategoryLabelCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => UpdateNullCategoryLabel(), () => true);
    }

    /// <summary>Fills the page's lists from the member's fields and the chart's definition (UpdateFields).</summary>
    public override Task InitializeAsync()
    {
      if (ViewModelInitialized)
        return Task.CompletedTask;
      UpdateFields();
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
