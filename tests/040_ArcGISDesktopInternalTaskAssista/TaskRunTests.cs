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
  public class TaskRunTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private static async Task<TaskAssistantViewModel> ShowTask(string tasksXml)
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      var file = new TaskAssistantFile(null, XDocument.Parse(tasksXml));
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      await vm.ShowTaskSteps(new TaskAssistantTaskItem(null, file.Tasks[0]));
      vm.TaskViewModel.MoveToStep(0);
      return vm;
    }

    // Job: the user works through a task's steps in order: runs the first and proceeds, skips the second;
    // each goes on the task assistant's undo stack, and undoing the skip takes the task back to the second step.
    [Fact]
    public async Task AStepIsRunAndProceededPastAndAnotherSkippedAndTheSkipUndone()
    {
      var vm = await ShowTask("<tasks><task name=\"T\"><step name=\"A\"/><step name=\"B\"/><step name=\"C\"/></task></tasks>");
      var task = vm.TaskViewModel;
      var steps = task.CurrentTask.Children;

      Assert.True(await task.Execute(enumExecutionMode.Run));
      Assert.True(steps[0].IsExecuted);
      Assert.True(await task.Execute(enumExecutionMode.Proceed));
      Assert.Equal(1, task.CurrentStepIndex);
      Assert.True(await task.Execute(enumExecutionMode.Skip));
      Assert.True(steps[1].IsSkipped);
      Assert.Equal(2, task.CurrentStepIndex);

      Assert.True(vm.OperationManager.CanUndo);
      await vm.OperationManager.UndoAsync();
      Assert.Equal(1, task.CurrentStepIndex);
      Assert.False(steps[1].IsSkipped);
    }

    // Error path: a step whose command the program does not have fails to run: the step tells so, and the failed
    // run is not put on the undo stack.
    [Fact]
    public async Task AStepWhoseCommandIsNotThereFailsAndIsNotUndoable()
    {
      var vm = await ShowTask("<tasks><task name=\"T\"><step name=\"A\"><command>esri_no_such_command</command></step><step name=\"B\"/></task></tasks>");
      var task = vm.TaskViewModel;

      await task.Execute(enumExecutionMode.Run);

      var step = ((TaskAssistantStepItem)task.CurrentStep.Model).StepItem;
      Assert.True(task.HasError);
      Assert.True(step.CommandEnabledError);
      Assert.Equal(0, task.CurrentStepIndex);
      Assert.False(vm.OperationManager.CanUndo);
    }
  }
}
