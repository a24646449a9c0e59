/*
 * Names a step paste operation for display; the paste work itself comes from the base operation.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class PasteStepOperation : PasteBaseItemOperation
  {
    internal PasteStepOperation(TaskAssistantStep newStep, TaskAssistantTreeViewItemViewModel cutTreeItem,
      TaskAssistantFile file, TaskAssistantTaskViewModel vm)
      : base(newStep, cutTreeItem, file, vm)
    {
    }

    public override string Name
    {
      get
      {
        // The step's name fills the resource format; the as-cast yields null if the stored item is
        // not a step.
        return string.Format(OperationsRes.PasteStep, (_newBaseItem as TaskAssistantStep).Name);
      }
    }
  }
}
