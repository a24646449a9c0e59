/*
 * Undoable designer operation for adding a new step. All work is passed to the base new-item
 * operation, including whether the step belongs to a palette, and Name returns the localized
 * new-step text.
 */
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class NewStepOperation : NewBaseItemOperation
  {
    internal NewStepOperation(TaskAssistantStep newStep, TaskAssistantFile file, TaskAssistantTaskViewModel vm, bool fixUISelection = true,  bool isPaletteStep =false)
      : base(newStep, file, vm, fixUISelection, isPaletteStep)
    {
    }

    public override string Name
    {
      get
      {
        return OperationsRes.NewStep;
      }
    }
  }
}
