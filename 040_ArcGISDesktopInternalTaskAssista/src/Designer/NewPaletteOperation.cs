/*
 * Undoable designer operation for adding a new palette. The base new-item operation receives the
 * palette, file, task view model and selection flag, with palette-step mode off, and Name returns
 * the localized new-palette text.
 */
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class NewPaletteOperation : NewBaseItemOperation
  {
    private TaskAssistantTreeViewItemViewModel _selectedStepVM;

    internal NewPaletteOperation(TaskAssistantPalette newPalette, TaskAssistantFile file, TaskAssistantTaskViewModel vm, TaskAssistantTreeViewItemViewModel selectedStepVM,
      bool fixUISelection = true)
      : base(newPalette, file, vm, fixUISelection, false)
    {
      _selectedStepVM = selectedStepVM;
    }
    public override string Name
    {
      get
      {
        return OperationsRes.NewPalette;
      }
    }
  }
}
