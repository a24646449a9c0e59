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
    // undoing the skip (as the task session does) takes the task back to the second step, not skipped.
    // (The session's own path goes through the framework's application and runs only with WPF.)
    [Fact]
    public async Task AStepIsRunAndProceededPastAndAnotherSkippedAndTheSkipUndone()
    {
      var vm = await ShowTask("<tasks><task name=\"T\"><step name=\"A\"/><step name=\"B\"/><step name=\"C\"/></task></tasks>");
      var task = vm.TaskViewModel;
      var steps = task.CurrentTask.Children;

      await task.DoRun();
      Assert.False(task.HasError);
      Assert.True(steps[0].IsExecuted);
      await task.DoProceed();
      Assert.Equal(1, task.CurrentStepIndex);
      await task.DoSkip();
      Assert.True(steps[1].IsSkipped);
      Assert.Equal(2, task.CurrentStepIndex);

      await task.Undo();
      Assert.Equal(1, task.CurrentStepIndex);
      Assert.False(steps[1].IsSkipped);
    }

    // Job: a task file's step keeps its command and its actions, each list in order, when the task is written back.
    [Fact]
    public void AStepsCommandAndActionsAreWrittenBackInOrder()
    {
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><task name=\"T\"><step name=\"A\">"
        + "<command>esri_editing_SplitTool</command>"
        + "<execSelection type=\"AttributeSelection\" inputSet=\"current\" outputSet=\"first\"/>"
        + "<execSelection type=\"ClearSelection\"/>"
        + "<postQA inputSet=\"first\" layer=\"parcels\" operator=\"=\" numRecords=\"1\"/></step></task></tasks>"));
      var step = (TaskAssistantStep)file.Tasks[0].Items[0];

      Assert.Equal("esri_editing_SplitTool", step.Command.ID);
      Assert.Equal(new[] { TaskAssistantSelection.enumSelectionType.AttributeSelection, TaskAssistantSelection.enumSelectionType.ClearSelection },
        step.ExecSelections.Select(s => s.SelectionType));
      XElement written = step.AsXElement();
      Assert.Equal(new[] { "AttributeSelection", "ClearSelection" }, written.Elements("execSelection").Select(e => (string)e.Attribute("type")));
      Assert.Equal("first", (string)written.Element("postQA").Attribute("inputSet"));
      Assert.Single(written.Elements("command"));
    }
  }
}
