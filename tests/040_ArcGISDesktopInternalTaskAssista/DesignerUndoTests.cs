using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class DesignerUndoTests
  {
    // Job: the designer changes a step's actions (here its selections and its name) after copying the task file;
    // undoing puts every task's steps back as the copy has them, in grouped and ungrouped tasks alike.
    [Fact]
    public void UndoingAnActionChangePutsTheStepsBackFromTheFilesCopy()
    {
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><group name=\"G\"><task name=\"T1\"><step name=\"A\">"
        + "<execSelection type=\"ClearSelection\"/></step></task></group><task name=\"T2\"><step name=\"B\"/></task></tasks>"));
      var copy = (TaskAssistantFile)file.Clone();
      var a = (TaskAssistantStep)file.TaskGroups[0].Tasks[0].Items[0];
      var b = (TaskAssistantStep)file.Tasks[0].Items[0];

      a.ExecSelections.Clear();
      a.PostQA.Add(new TaskAssistantQA());
      b.Name = "Renamed";
      file.RestoreSteps(copy);

      Assert.Equal(TaskAssistantSelection.enumSelectionType.ClearSelection, Assert.Single(a.ExecSelections).SelectionType);
      Assert.Empty(a.PostQA);
      Assert.Equal("B", b.Name);
    }

    // Undoing puts a palette's steps back as a new list, and the palette tells its views so.
    [Fact]
    public void UndoingAPaletteChangeTellsThePalettesViews()
    {
      var file = new TaskAssistantFile(null, XDocument.Parse("<tasks><task name=\"T\"><palette name=\"P\" tooltip=\"\"><step name=\"A\"/></palette></task></tasks>"));
      var copy = (TaskAssistantFile)file.Clone();
      var palette = (TaskAssistantPalette)file.Tasks[0].Items[0];
      palette.Items.Add(new TaskAssistantStep("B"));
      var changed = new System.Collections.Generic.List<string>();
      palette.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

      file.RestoreSteps(copy);

      Assert.Equal("A", Assert.Single(palette.Items).Name);
      Assert.Contains("Items", changed);
    }
  }
}
