/*
 * Provides an undo/redo operation base whose Do, Redo and Undo finish at once without changing
 * anything, plus FixUI helpers that subclasses call after editing the task tree. Each helper first
 * asks the module's task assistant view model to move to the affected item. If a designer dock
 * pane is found, it then sets that pane's sub-panel to the integer value of the given panel enum.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class BaseOperation : Operation
  {
    public override string Name
    {
      get
      {
        // An empty name; subclasses override it with a formatted, localized label.
        return "";
      }
    }

    protected override Task DoAsync()
    {
      return Task.FromResult(0);
    }

    protected override Task RedoAsync()
    {
      return Task.FromResult(0);
    }

    protected override Task UndoAsync()
    {
      return Task.FromResult(0);
    }

    protected async Task FixUI(TaskAssistantXMLObject item, TaskAssistantModule.DesignerPanelTypes panel)
    {
      if (item == null)
        return;
      // Steps and palettes return here, so for them neither the selection nor the sub-panel
      // changes.
      if ((item is TaskAssistantStep) || (item is TaskAssistantPalette))
        return;
      await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveToItem(item);
      var dp = TaskAssistantModule.FindDesignerDockPane(false);
      if (dp != null)
      {
        dp.SubPanelIndex = (int)panel;
      }
    }
    protected async Task FixUI(TaskAssistantXMLObject task, TaskAssistantXMLObject parent, TaskAssistantXMLObject item, TaskAssistantModule.DesignerPanelTypes panel)
    {
      if (task == null || parent == null)
        return;

      // Only task and palette parents lead to navigation; any other parent returns before the
      // sub-panel is touched.
      if (parent is TaskAssistantTask)
      {
        await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveToItem(task, item);
      }
      else if (parent is TaskAssistantPalette)
      {
        await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveToItem(task, parent, item);
      }
      else
        return;

      var dp = TaskAssistantModule.FindDesignerDockPane(false);
      if (dp != null)
      {
        dp.SubPanelIndex = (int)panel;
      }
    }
    protected async Task FixUI(TaskAssistantTreeViewItemViewModel itemVM, TaskAssistantTreeViewItemViewModel stepVM, TaskAssistantModule.DesignerPanelTypes panel)
    {
      // Unlike the other overloads, this one has no null guard and always navigates before
      // switching panels.
      await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveToItemForUndoRedo(itemVM, stepVM);
      var dp = TaskAssistantModule.FindDesignerDockPane(false);
      if (dp != null)
      {
        dp.SubPanelIndex = (int)panel;
      }
    }
  }
}
