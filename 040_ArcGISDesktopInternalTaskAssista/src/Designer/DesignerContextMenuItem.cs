/*
 * Defines the designer tree's context-menu commands, each derived from ContextCommandBase. OnClick
 * forwards to the task assistant view model taken from TaskAssistantModule.Current. IsEnabled
 * decides from the clicked node (Context), its Model type, its Parent and that view model's
 * HasControl flag. New groups and tasks are offered only when HasControl is false, and new
 * palettes and palette steps only when it is true. New steps are offered when HasControl is true
 * or the node is a step, palette or task. Paste looks only at ClipboardHelper.CanPaste.
 */
using System;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    internal class OpenItemContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            // A group node is only expanded; any other node is treated as a task, and its steps
            // are shown.
            if (Context is TaskAssistantGroupProjectItemViewModel)
            {
                Context.IsExpanded = true;
            }
            else
            {
                // IsEnabled enables non-group nodes only when Model is a TaskAssistantTaskItem, so
                // this cast is expected to succeed.
                TaskAssistantTaskItem task = Context.Model as TaskAssistantTaskItem;

                await TaskAssistantModule.Current.GetTaskAssistantViewModel().ShowTaskSteps(task);
            }
        }

        protected override bool IsEnabled()
        {
            if (Context == null)
                return false;

            // allow the expand option on groups
            if (Context is TaskAssistantGroupProjectItemViewModel)
            {
                // A group is offered for expansion only while it is collapsed and has at least one
                // child; otherwise the check falls through, and a group whose Model is not a task
                // item gets a disabled command.
                if (Context.IsExpanded == false && Context.Children.Count > 0)
                {
                    return true;
                }
            }

            // enable task open by default
            if (Context != null && Context.Model is TaskAssistantTaskItem)
                return true;

            return false;
        }
    }

    internal class NewTaskGroupContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().CreateNewTaskGroup();
        }

        protected override bool IsEnabled()
        {
            // This is the opposite condition to the palette commands, so group and task creation
            // are never offered together with palette creation.
            if (TaskAssistantModule.Current.GetTaskAssistantViewModel().HasControl == true)
                return false;

            return true;
        }
    }

    internal class NewTaskContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().CreateNewTask();
        }

        protected override bool IsEnabled()
        {
            if (TaskAssistantModule.Current.GetTaskAssistantViewModel().HasControl == true)
                return false;

            return true;
        }
    }

    internal class NewStepContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().CreateNewStepAsync(false, "", "", "", false);
        }

        protected override bool IsEnabled()
        {
            // When HasControl is true, the command is enabled even with no node under the cursor.
            if (TaskAssistantModule.Current.GetTaskAssistantViewModel().HasControl == true)
                return true;

            if (Context == null)
                return false;

            if (Context != null)
            {
                if (Context.Model is TaskAssistantStepItem)
                    return true;

                if (Context.Model is TaskAssistantPaletteItem)
                    return true;

                if (Context.Model is TaskAssistantTaskItem)
                    return true;
            }

            return false;
        }
    }

    internal class NewPaletteContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().CreateNewPaletteAsync();
        }

        protected override bool IsEnabled()
        {
            if (TaskAssistantModule.Current.GetTaskAssistantViewModel().HasControl == false)
                return false;

            if (Context == null)
                return false;

            // A palette can be added only on a step whose parent node is a task, so not on a step
            // that already sits inside a palette.
            if (Context != null && Context.Model is TaskAssistantStepItem && Context.Parent.Model is TaskAssistantTaskItem)
                return true;

            return false;
        }
    }

    internal class NewPaletteStepContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().CreateNewPaletteStepAsync();
        }

        protected override bool IsEnabled()
        {
            if (TaskAssistantModule.Current.GetTaskAssistantViewModel().HasControl == false)
                return false;
            
            if (Context == null)
                return false;

            if (Context != null)
            {
                // Palette steps can be added on the palette node itself or on any step whose
                // parent node is a palette.
                if (Context.Model is TaskAssistantPaletteItem)
                    return true;

                if (Context.Model is TaskAssistantStepItem && Context.Parent != null && Context.Parent.Model is TaskAssistantPaletteItem)
                    return true;
            }

            return false;
        }
    }

    internal class RenameItemContextCommand : ContextCommandBase
    {
        protected override void OnClick()
        {
            // Context is not passed here, so which item gets renamed is decided inside the view
            // model; delete, cut and copy follow the same pattern.
            TaskAssistantModule.Current.GetTaskAssistantViewModel().RenameItem();
        }

        protected override bool IsEnabled()
        {
            // Rename, delete, cut and copy need only some node under the cursor, whatever its
            // type.
            if (Context == null)
                return false;

            return true;
        }
    }

    internal class DeleteItemContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().DeleteItem();
        }

        protected override bool IsEnabled()
        {
            if (Context == null)
                return false;

            return true;
        }
    }

    internal class CutItemContextCommand : ContextCommandBase
    {
        protected override void OnClick()
        {
            TaskAssistantModule.Current.GetTaskAssistantViewModel().CutItem();
        }

        protected override bool IsEnabled()
        {
            if (Context == null)
                return false;

            return true;
        }
    }

    internal class CopyItemContextCommand : ContextCommandBase
    {
        protected override void OnClick()
        {
            TaskAssistantModule.Current.GetTaskAssistantViewModel().CopyItem();
        }

        protected override bool IsEnabled()
        {
            if (Context == null)
                return false;

            return true;
        }
    }

    internal class PasteItemContextCommand : ContextCommandBase
    {
        protected override async void OnClick()
        {
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().PasteItem();
        }

        protected override bool IsEnabled()
        {
            // Paste ignores Context and is enabled whenever the shared clipboard holds at least
            // one object.
            return ClipboardHelper.CanPaste;
        }
    }
}
