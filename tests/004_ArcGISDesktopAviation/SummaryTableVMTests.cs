using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class SummaryTableVMTests
  {
    // Job: the always-enabled delete commands of the summary table page do nothing when no mapping or key field is
    // selected.
    [Fact]
    public void DeleteWithoutSelectionDoesNothing()
    {
      var vm = new SummaryTableVM(new SummaryTablePreference { Name = "Summary", Tags = new() }, null);

      vm.DeleteFieldMappingCommand.Execute(null);
      vm.DeleteKeyFieldCommand.Execute(null);

      Assert.Null(vm.SelectedFieldMapping);
      Assert.Null(vm.SelectedKeyField);
    }
  }
}
