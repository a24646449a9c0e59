using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models.Queries;
using Xunit;

namespace Tests.Workflow
{
  public class SelectParentDialogViewModelTests
  {
    // A parent picked from the job list is named by the job's name, as one picked by its ID is (the list's
    // fields are JOB_ID, JOB_ID, JOB_TYPE_NAME, JOB_NAME, ASSIGNED_TO).
    [Fact]
    public void AParentPickedFromTheListIsNamedByItsJobName()
    {
      var vm = new Dialog { JobSelectionType = JobSelectionType.ByJobList };
      vm.SelectedItems.Add(new JobQueryRow("12", new object[] { 12, 12, "Data Edits", "Roads 2024", "editor" }));

      vm.OKCommand.Execute(null);

      Assert.True(vm.DialogResult);
      Assert.Equal(("12", "Roads 2024"), (vm.ParentJob.Item1, vm.ParentJob.Item2));
    }

    // The dialog's commands without the query that InitializeAsync runs against the workflow repository.
    class Dialog : SelectParentDialogViewModel
    {
      public Dialog() => InitializeCommands();
    }
  }
}
