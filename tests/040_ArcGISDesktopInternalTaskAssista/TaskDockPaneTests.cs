using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.TaskAssistant;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  [Collection("Framework model")]
  public class TaskDockPaneTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a task shown in the dock pane lists its steps and palettes; moving to a step inside a palette (as undo and
    // redo do) expands the palette and, outside the designer, selects the palette with it.
    [Fact]
    public async Task MovingToAPaletteStepOfAShownTaskSelectsItAndItsPalette()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><task name=\"T\"><step name=\"A\"/><palette name=\"P\"><step name=\"B\"/><step name=\"C\"/></palette></task></tasks>"));
      TaskAssistantViewModel vm = TaskAssistantModule.Current.GetTaskAssistantViewModel();
      vm.TaskAssistantModel.CurrentTaskFile = file;
      TaskAssistantTask task = file.Tasks[0];
      await vm.ShowTaskSteps(new TaskAssistantTaskItem(null, task));
      var shown = vm.TaskViewModel.CurrentTask;
      Assert.Equal(new[] { "A", "P" }, shown.Children.Select(s => s.Name));
      Assert.Equal(new[] { "B", "C" }, shown.Children[1].Children.Select(s => s.Name));

      var palette = (TaskAssistantPalette)task.Items[1];
      await vm.MoveToItem(task, palette, palette.Items[1]);
      Assert.True(shown.Children[1].Children[1].IsSelected);
      Assert.True(shown.Children[1].IsExpanded);
      Assert.True(shown.Children[1].IsSelected);
      Assert.False(shown.Children[0].IsSelected);
    }
  }
}
