/*
 * Names a palette paste operation for display; the paste work itself comes from the base
 * operation.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class PastePaletteOperation : PasteBaseItemOperation
  {
    internal PastePaletteOperation(TaskAssistantPalette newPalette, TaskAssistantTreeViewItemViewModel cutTreeItem,
      TaskAssistantFile file, TaskAssistantTaskViewModel vm)
      : base(newPalette, cutTreeItem, file, vm)
    {
    }

    public override string Name
    {
      get
      {
        // The as-cast yields null, not an exception, if the stored item is not a palette.
        return string.Format(OperationsRes.PastePalette, (_newBaseItem as TaskAssistantPalette).Name);
      }
    }
  }
}
