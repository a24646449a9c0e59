using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  [Collection("Framework model")]
  public class TaskDockPaneTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a task shown in the dock pane lists its steps and palettes; moving to one of its steps (as the designer's
    // undo and redo do) makes that step current and selects it.
    [Fact]
    public async Task MovingToAStepOfAShownTaskMakesItCurrent()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><task name=\"T\"><step name=\"A\"/><palette name=\"P\"><step name=\"B\"/><step name=\"C\"/></palette><step name=\"D\"/></task></tasks>"));
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      TaskAssistantTask task = file.Tasks[0];
      await vm.ShowTaskSteps(new TaskAssistantTaskItem(null, task));
      var shown = vm.TaskViewModel.CurrentTask;
      Assert.Equal(new[] { "A", "P", "D" }, shown.Children.Select(s => s.Name));
      Assert.Equal(new[] { "B", "C" }, shown.Children[1].Children.Select(s => s.Name));

      await vm.MoveToItem(task, task.Items[2]);
      Assert.Equal(2, vm.TaskViewModel.CurrentStepIndex);
      Assert.True(shown.Children[2].IsSelected);
      Assert.False(shown.Children[0].IsSelected);
    }

    // Job: a task's validation results (here a step without a name) take the user to the step that the result is
    // about: its task is shown and the step becomes current.
    [Fact]
    public async Task MovingToAValidationResultShowsItsStep()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><task name=\"T\"><step name=\"A\"/><step/></task></tasks>"));
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      TaskAssistantTask task = file.Tasks[0];
      await vm.ShowTaskSteps(new TaskAssistantTaskItem(null, task));
      var results = new System.Collections.Generic.List<ValidationItemViewModel>();
      await task.Validate(results, new System.Collections.Generic.List<string>(), null, new System.Collections.Generic.List<ResourceItemViewModel>());

      vm.ValidateResultsVM.SelectedResult = results.Single(r => r.Object == task.Items[1]);
      await vm.ValidateResultsVM.MoveToResult();

      Assert.Equal(1, vm.TaskViewModel.CurrentStepIndex);
      Assert.True(vm.TaskViewModel.CurrentTask.Children[1].IsSelected);
    }

  }
}
