/*
 * Undoable designer operations for a task assistant file: pasting a task, removing or re-keying
 * resources, renaming tree items, changing item properties, and a shared base for step action
 * edits. Each class derives from BaseOperation and captures what it needs to reverse itself in its
 * constructor, either an old value or a clone of the file. DoAsync applies the change, UndoAsync
 * reverts it, and RedoAsync reruns DoAsync and then a private FixUI that hands the affected item
 * and a designer panel type to an inherited FixUI overload. Model changes are usually bracketed by
 * setting DesignerManager.InUndoRedoOperation, and resource edits also set the view model's
 * IsBusy, with both reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.TaskAssistant;
using Int = ArcGIS.Desktop.Internal;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Pastes a task by running a NewTaskOperation and, when the source was cut rather than copied,
    /// a DeleteTaskOperation on the cut item. Both nested operations are run through their
    /// ExecuteDo and ExecuteUndo entry points rather than being pushed as separate undo entries.
    /// </summary>
    internal class PasteTaskOperation : BaseOperation
    {
        TaskAssistantTask _newTask;
        TaskAssistantTreeViewItemViewModel _cutItem;
        TaskAssistantFile _file;
        TaskAssistantTreeViewItemViewModel _selectedTreeItem;
        List<TaskAssistantTreeViewItem> _projectItems;
        ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
        /// <summary>
        /// Created on the first DoAsync and reused on every redo, so UndoAsync and later redos act
        /// on the same NewTaskOperation instance and its internal state.
        /// </summary>
        NewTaskOperation op;
        /// <summary>
        /// Stays null when nothing was cut; UndoAsync then skips the removal step and only undoes
        /// the insertion.
        /// </summary>
        DeleteTaskOperation opRemove;
        /// <summary>
        /// False for a first run through ExecuteDo and true for RedoAsync and ExecuteUndo; DoAsync
        /// only calls FixUI when it is true.
        /// </summary>
        bool _isInUndoRedo;

        internal PasteTaskOperation(TaskAssistantTask newTask,
                                     TaskAssistantTreeViewItemViewModel cutTreeItem,
                                     TaskAssistantFile file,
                                     TaskAssistantTreeViewItemViewModel selectedTreeItem,
                                     List<TaskAssistantTreeViewItem> projectItems,
                                     ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks)
            : base()
        {
            _newTask = newTask;
            _cutItem = cutTreeItem;
            _file = file;
            _selectedTreeItem = selectedTreeItem;
            _projectItems = projectItems;
            _tasks = Tasks;
        }

        public override string Name
        {
            get
            {
                // The undo entry's label is built from the pasted task's name, so it reflects that
                // name at the moment the label is read.
                return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.PasteTask, _newTask.Name);
            }
        }


        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        /// <summary>
        /// Entry point for running the paste forward outside the undo stack; clearing the flag
        /// makes DoAsync skip its final FixUI call.
        /// </summary>
        internal Task ExecuteDo()
        {
            _isInUndoRedo = false;
            return DoAsync();
        }

        /// <summary>
        /// Entry point for reverting the paste directly; the flag is set for symmetry with
        /// RedoAsync, and UndoAsync always finishes with its own FixUI.
        /// </summary>
        internal Task ExecuteUndo()
        {
            _isInUndoRedo = true;
            return UndoAsync();
        }

        /// <summary>
        /// The new task is inserted before the cut source is deleted, and both nested operations
        /// receive false as their last constructor argument. The file and the current project are
        /// marked dirty on every run, including redos.
        /// </summary>
        protected override async Task DoAsync()
        {
          if (op == null)
          {
            op = new NewTaskOperation(_newTask, _file, _selectedTreeItem, _projectItems, _tasks, false);
          }
          await op.ExecuteDo();

          if (_cutItem != null)
          {
            // The cut marker is cleared on the view model before deletion, so restoring it on undo
            // brings it back without the cut state.
            _cutItem.IsCut = false;
            if (opRemove == null)
            {
              opRemove = new DeleteTaskOperation(_cutItem, _file, _projectItems, _tasks, false);
            }
            await opRemove.ExecuteDo();
          }
          _file.IsDirty = true;
          global::ArcGIS.Desktop.Core.Project.Current.SetDirty(true);

          // want to make sure that this works, even if its buried inside an undo\redo operation
          if (_isInUndoRedo)
          {
            await FixUI(_newTask, TaskAssistantModule.DesignerPanelTypes.General);
          }

        }

        /// <summary>
        /// Setting the flag before DoAsync is what makes a redo end with the pasted task selected.
        /// </summary>
        protected override Task RedoAsync()
        {
            _isInUndoRedo = true;
            return DoAsync();
        }

        /// <summary>
        /// Steps are reversed in the opposite order from DoAsync: the deleted cut item is restored
        /// first, then the inserted task is removed, then selection returns to the item that was
        /// selected when the paste was created.
        /// </summary>
        protected override async Task UndoAsync()
        {
            if (opRemove != null)
            {
              await opRemove.ExecuteUndo();
            }                 
            await op.ExecuteUndo();
            await FixUI(_selectedTreeItem);
        }

        /// <summary>
        /// Passes null as the second argument of the inherited three-argument overload, together
        /// with the General panel type.
        /// </summary>
        private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
        {
            await FixUI(itemToSelect, null, TaskAssistantModule.DesignerPanelTypes.General);

        }

    }

    /// <summary>
    /// Removes one resource from a task file; a clone of the file taken in the constructor lets
    /// UndoAsync put the step contents back as they were when the operation was built.
    /// </summary>
    internal class RemoveResourceOperation : BaseOperation
    {
        TaskFileResourcesViewModel _vm;
        TaskAssistantFile _file;
        TaskAssistantFile _clonedFile;
        ResourceItemViewModel _resource;

        internal RemoveResourceOperation(TaskFileResourcesViewModel vm,                                          
                                          TaskAssistantFile file,
                                          ResourceItemViewModel resource)
            : base()
        {
            _vm = vm;
            _file = file;
            // The clone reflects the file at construction time, so the operation should be created
            // right before it is executed for undo to restore the state that Do changed.
            _clonedFile = file.Clone() as TaskAssistantFile;
            _resource = resource;
        }

        public override string Name
        {
            get
            {
                return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RemoveResource, _resource.DisplayName);
            }
        }

        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        /// <summary>
        /// The first run only performs the removal; selection is adjusted only on redo and undo.
        /// </summary>
        protected override Task DoAsync()
        {
            return InternalDo();

      }
        protected override async Task RedoAsync()
        {
          await DoAsync();
            await FixUI();
        }

        /// <summary>
        /// RestoreSteps rolls the steps back to the clone, then the resource view model is
        /// re-added. ResourceItems supports FindAll, so it is a List and Add appends the item at
        /// the end rather than at its old position.
        /// </summary>
        protected override async Task UndoAsync()
        {
          _file.RestoreSteps(_clonedFile);
          _file.ResourceItems.Add(_resource);
          await FixUI();
        }

        /// <summary>
        /// The awaited file-level removal runs first, then the view model is dropped from
        /// ResourceItems and the list is refreshed; the finally block resets IsBusy and the
        /// undo/redo flag even if the removal throws.
        /// </summary>
        async Task InternalDo()
        {
                DesignerManager.InUndoRedoOperation = true;
                _vm.IsBusy = true;
                try
                {
                  await _file.RemoveResource(_resource);
                  _file.ResourceItems.Remove(_resource);
                  _vm.RefreshResources(false); // Clients sometimes show different resources based on current ReferencedMap
                }
                finally
                {
                    _vm.IsBusy = false;
                    DesignerManager.InUndoRedoOperation = false;
                }
        }

    /// <summary>
    /// Clears the valid-resource selection and selects the affected resource unless a resource with
    /// the same key is already selected, then hands the file and the General panel to the inherited
    /// FixUI.
    /// </summary>
    private async Task FixUI()
    {
        _vm.SelectedValidResource = null;
        if (_vm.SelectedResource != null)
          {
              if (_vm.SelectedResource.Key != _resource.Key)
                _vm.SelectedResource = _resource;
          }
          else
            _vm.SelectedResource = _resource;

          await FixUI(_file, TaskAssistantModule.DesignerPanelTypes.General);
        }
  }

    /// <summary>
    /// Renames a group, task, step or palette shown in the designer tree by writing the new name
    /// onto the XML object behind the tree item.
    /// </summary>
    internal class RenameItemOperation : BaseOperation
    {
        TaskAssistantTreeViewItemViewModel _itemVM;
        TaskAssistantFile _file;
        List<TaskAssistantTreeViewItem> _projectItems;
        ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
        string _origText;
        string _newText;

        internal RenameItemOperation(TaskAssistantTreeViewItemViewModel itemVM,
                                      string newText,
                                       TaskAssistantFile file,
                                       List<TaskAssistantTreeViewItem> projectItems,
                                       ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks)
            : base()
        {
            _itemVM = itemVM;
            _file = file;
            _projectItems = projectItems;
            _tasks = Tasks;
            _newText = newText;
            // The original name is read from the view model at construction, so UndoAsync restores
            // the name that was current when the operation was created.
            _origText = _itemVM.Name;
        }

        public override string Name
        {
            get
            {
                // The group case is tested on the view model type while the task and step cases
                // test its Model; any other item is labelled as a palette rename. The label always
                // uses the name before the change.
                if (_itemVM is TaskAssistantGroupProjectItemViewModel)
                {
                    return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameGroup, _origText);
                }
                else if (_itemVM.Model is TaskAssistantTaskItem)
                {
                    return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameTask, _origText);
                }
                else if (_itemVM.Model is TaskAssistantStepItem)
                {
                    return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameStep, _origText);
                }
                else
                {
                    return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenamePalette, _origText);
                }

                 
            }
        }

        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        /// <summary>
        /// The rename is synchronous, so a completed task is returned; as with the other
        /// operations, the first run does not call FixUI.
        /// </summary>
        protected override Task DoAsync()
        {
            SetText(_newText);
            return Task.FromResult(0); ;
                
        }
        protected override async Task RedoAsync()
        {
            await DoAsync();
            await FixUI();

        }

        protected override async Task UndoAsync()
        {
            SetText(_origText);
            await FixUI();
        }

        /// <summary>
        /// Does nothing for a null view model. Otherwise it writes the text onto the Item of the
        /// tree item model, choosing the Name setter by the node's concrete type, with palette as
        /// the fallback branch, while the undo/redo flag is raised around the write.
        /// </summary>
        private void SetText(string text)
        {
            if (_itemVM == null)
                return;
            DesignerManager.InUndoRedoOperation = true;

            TaskAssistantXMLObject node = (_itemVM.Model as TaskAssistantTreeViewItem).Item;
            if (node is TaskAssistantGroup)
            {
                (node as TaskAssistantGroup).Name = text;
            }
            else if (node is TaskAssistantTask)
            {
                (node as TaskAssistantTask).Name = text;
            }
            else if (node is TaskAssistantStep)
            {
                (node as TaskAssistantStep).Name = text;
            }
            else
            {
                (node as TaskAssistantPalette).Name = text;
            }
            DesignerManager.InUndoRedoOperation = false;
        }

        private async Task FixUI()
        {
            // Steps and palettes are passed with their parent as the first argument and themselves
            // as the second, while groups and tasks are passed on their own with null.
            if (_itemVM.Model is TaskAssistantStepItem || _itemVM.Model is TaskAssistantPaletteItem)
            {
                await FixUI(_itemVM.Parent, _itemVM, TaskAssistantModule.DesignerPanelTypes.General);
            }
            else
            {
                await FixUI(_itemVM, null, TaskAssistantModule.DesignerPanelTypes.General);
            }
        }


    }

    /// <summary>
    /// Changes one property of a file, group, task, palette or step, chosen by an ItemProperty
    /// value, and writes it through reflection on redo and undo. File-level text properties are
    /// also pushed to the task item metadata.
    /// </summary>
    internal class UpdateItemOperation : BaseOperation
    {
        TaskAssistantXMLObject _item;
        TaskAssistantXMLObject _parent;
        TaskAssistantTask _task;
        ItemProperty _prop;
        object _newValue;
        object _oldValue;
        /// <summary>
        /// Display name captured at construction for the undo label; it stays empty when the item
        /// is none of the five recognised types.
        /// </summary>
        string _itemName;

        internal UpdateItemOperation(TaskAssistantXMLObject item,
                                      TaskAssistantXMLObject parent,
                                       TaskAssistantTask task,
                                       ItemProperty prop,
                                       object oldValue,
                                       object newValue)
            : base()
        {
            _item = item;
            _parent = parent;
            _task = task;
            _prop = prop;
            _oldValue = oldValue;
            _newValue = newValue;

            // Title is used for a file, Name for the other four types; the check order matters
            // only in that each branch casts to the type it tested.
            if (item is TaskAssistantStep)
            {
                _itemName = (item as TaskAssistantStep).Name;
            }
            else if (item is TaskAssistantPalette)
            {
                _itemName = (item as TaskAssistantPalette).Name;
            }
            else if (item is TaskAssistantTask)
            {
                _itemName = (item as TaskAssistantTask).Name;
            }
            else if (item is TaskAssistantGroup)
            {
                _itemName = (item as TaskAssistantGroup).Name;
            }
            else if (item is TaskAssistantFile)
            {
                _itemName = (item as TaskAssistantFile).Title;
            }
            else
            {
                _itemName = "";
            }

        }

        public override string Name
        {
            get
            {
                // Rename cases label the entry with the old value, for example changing TaskName
                // from "Edit" to "Review" gives a label built from "Edit", while other updates use
                // the name captured at construction. Any property not listed gives an empty label.
                switch (_prop)
                {
                    case ItemProperty.TaskFileName:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameTaskFile, _oldValue);                            
                        }
                    case ItemProperty.TaskFileSummary:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskFileDesc:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskFileAuthor:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskFileUseLimitation:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskFileTags:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskFileVersion:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskFile, _itemName);
                        }
                    case ItemProperty.TaskGroupName:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameGroup, _oldValue);
                        }
                    case ItemProperty.TaskGroupDesc:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTaskGroup, _itemName);
                        }
                    case ItemProperty.TaskName:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameTask, _oldValue);
                        }
                    case ItemProperty.TaskDesc:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTask, _itemName);
                        }
                    case ItemProperty.TaskHidden:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateTask, _itemName);
                        }
                    case ItemProperty.PaletteName:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenamePalette, _oldValue);
                        }
                    case ItemProperty.PaletteTooltip:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdatePalette, _itemName);
                        }
                    case ItemProperty.PaletteOptional:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdatePalette, _itemName);
                        }
                    case ItemProperty.StepName:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.RenameStep, _oldValue);
                        }
                    case ItemProperty.StepTooltip:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _itemName);
                        }
                    case ItemProperty.StepUpperDesc:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _itemName);
                        }
                    case ItemProperty.StepLowerDesc:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _itemName);
                        }
                    case ItemProperty.StepOptional:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _itemName);
                        }
                    case ItemProperty.StepHidden:
                        {
                            return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _itemName);
                        }
                    default:
                        {
                            return "";
                        }
                }
            }
        }

        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        /// <summary>
        /// The first run does not write the property itself; it only updates the metadata with the
        /// new value, and the property is written through reflection only in SetProperty on redo
        /// and undo.
        /// </summary>
        protected override Task DoAsync()
        {
          return UpdateTaskItemMetadata(_newValue); 
        }
        protected override async Task RedoAsync()
        {
            // FixUI is started before the flag is cleared but awaited only after. Any part of it
            // that runs after its first await sees the flag already false.
            DesignerManager.InUndoRedoOperation = true;
            Task t;
            try
            {
                // SetProperty writes the value and then awaits the metadata update, both while the
                // flag is still true.
                await SetProperty(_newValue);
                t = FixUI();
            }
            finally
            {
                DesignerManager.InUndoRedoOperation = false;
            }
            await t;
        }

        /// <summary>
        /// Mirrors RedoAsync with the old value, using the same flag and FixUI ordering.
        /// </summary>
        protected override async Task UndoAsync()
        {
            DesignerManager.InUndoRedoOperation = true;
            Task t;
            try
            {
                await SetProperty(_oldValue);
                t = FixUI();
            }
            finally
            {
                DesignerManager.InUndoRedoOperation = false;
            }
            await t;
        }

        /// <summary>
        /// A null item yields an already completed task with no write and no metadata update.
        /// </summary>
        private Task SetProperty(object value)
        {
            if (_item == null)
                return Task.FromResult(0);
            // A null value is written as well, so undoing a change from null clears the property.
            PropertyInfo prop = _item.GetProperty(_prop);
            // When GetProperty finds no matching PropertyInfo, nothing is written, but the
            // metadata update below still runs.
            if (prop != null)
                prop.SetValue(_item, value);
            return UpdateTaskItemMetadata(value);
        }

        private async Task FixUI()
        {
            // Steps and palettes need their task, parent and the item itself to be located; every
            // other item is passed on its own with the General panel.
            if (_item is TaskAssistantStep || _item is TaskAssistantPalette)
            {
               await FixUI((TaskAssistantXMLObject)_task, _parent, _item, TaskAssistantModule.DesignerPanelTypes.General);
            }
            else
            {
               await FixUI(_item, TaskAssistantModule.DesignerPanelTypes.General);
            }
        }

        /// <summary>
        /// Only file items are handled, and only five properties reach TaskUtil; TaskFileSummary
        /// and TaskFileVersion, for example, are skipped. A null value becomes an empty string, so
        /// setting TaskFileTags back to null sends "" with the file's Guid.
        /// </summary>
        private async Task UpdateTaskItemMetadata(object value)
        {
          TaskAssistantFile file = _item as TaskAssistantFile;
          if (file == null)
            return;
          string stringValue;
          switch (_prop)
          {
            case ItemProperty.TaskFileName:
            case ItemProperty.TaskFileDesc:
            case ItemProperty.TaskFileAuthor:
            case ItemProperty.TaskFileUseLimitation:
            case ItemProperty.TaskFileTags:
              stringValue = value?.ToString() ?? "";
              await TaskUtil.UpdateTaskItemMetadata(file.Guid, _prop, stringValue);
              break;            
          }
        }
  }

    /// <summary>
    /// Re-points a resource to a new key. When a new tool type is given it takes the GP path
    /// through ChangeGPResource; otherwise it changes the key and, for a map, remaps the layer and
    /// table resources under that map. A file clone taken in the constructor lets UndoAsync restore
    /// the steps.
    /// </summary>
    internal class UpdateResourcesOperation : BaseOperation
    {
        TaskFileResourcesViewModel _vm;
        TaskAssistantFile _file;
        TaskAssistantFile _clonedFile;
        ResourceItemViewModel _resource;
        string _oldFixedResourceKey;
        string _newResourceKey;
        /// <summary>
        /// Filled during InternalDo with each dependent layer or table resource's fix-up key before
        /// it is changed, and read by UndoAsync to put those keys back. The indexer assignment
        /// overwrites an entry on each redo instead of adding a duplicate.
        /// </summary>
        Dictionary<ResourceItemViewModel, string> _oldDependentKeys = new Dictionary<ResourceItemViewModel, string>();

        string _origToolType;
        string _origToolName;
        string _newToolType;
        string _newToolName;

        internal UpdateResourcesOperation(TaskFileResourcesViewModel vm,
                                     TaskAssistantFile file,
                                     ResourceItemViewModel resource,
                                     string oldFixedResourceKey,
                                     string newResourceKey)
            : base()
        {
            _vm = vm;
            _file = file;
            _clonedFile = file.Clone() as TaskAssistantFile;
            _resource = resource;
            _oldFixedResourceKey = oldFixedResourceKey;
            _newResourceKey = newResourceKey;

            // This constructor leaves the new tool type empty, so DoAsync always takes the non-GP
            // path for operations built with it.
            _origToolName = resource.DisplayName;
            _origToolType = "";
            _newToolType = "";
            _newToolName = "";
        }

        /// <summary>
        /// Used for GP tool changes; a non-empty newToolType sends DoAsync down the InternalDo_GP
        /// path with the new resource name and tool type.
        /// </summary>
        internal UpdateResourcesOperation(TaskFileResourcesViewModel vm,
                                    TaskAssistantFile file,
                                    ResourceItemViewModel resource,
                                    string oldFixedResourceKey,
                                    string newResourceKey,
                                    string newResourceName,
                                    string newToolType) 
            : base()
        {
            _vm = vm;
            _file = file;
            _clonedFile = file.Clone() as TaskAssistantFile;
            _resource = resource;
            _oldFixedResourceKey = oldFixedResourceKey;
            _newResourceKey = newResourceKey;

            _origToolType = _newToolType;
            _origToolName = resource.DisplayName;
            _newToolName = newResourceName;
            _newToolType = newToolType;

        }

        public override string Name
        {
            get
            {
                return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateResource, _resource.DisplayName);
            }
        }

        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        protected override Task DoAsync()
        {
            // InternalDo is synchronous, so the non-GP branch runs it and then returns a completed
            // task.
            if (!String.IsNullOrEmpty(_newToolType))
                return InternalDo_GP(_resource, _origToolName, _newResourceKey, _newToolName, _newToolType);
            else
                InternalDo();
                    return Task.FromResult(0);

        }
        protected override async Task RedoAsync()
        {
            await DoAsync();
            await FixUI();
        }

        protected override async Task UndoAsync()
        {
            // The resource's own fix-up key goes back to the one passed in as the old fixed key,
            // which may be empty.
            _resource.FixParamKey = _oldFixedResourceKey;
            if (_resource.ResourceType == ParameterType.Map)
            {
                //GP Tool resources become Layer, or Table Resources, when they are changed to refer to a new Map (Document)
                //If they are changed back to GP resources, the tool name needs to change, as well as the fix up key, and the type
                int ptr = _resource.Key.IndexOf("/");
                string oldMapDir = _resource.Key;
                if (ptr != -1)
                    oldMapDir = _resource.Key.Substring(0, ptr);
                List<ResourceItemViewModel> restoredGPToolResources = _file.ResourceItems.FindAll(r => (r.ResourceType == ParameterType.Layer || r.ResourceType == ParameterType.StandaloneTable) && r.Key.StartsWith(oldMapDir + "/"));
                
				foreach (ResourceItemViewModel restoredGPToolResource in restoredGPToolResources)
                {
                    // Only resources with an entry in the current symbol table get their fix-up
                    // key put back, and that key is the one each resource had before Do.
                    TaskAssistantParameter stageParam = TaskAssistantSymbolTable.CurrentSymbols[restoredGPToolResource.Key];
                    string oldDependentKey;
                    if (stageParam != null && _oldDependentKeys.TryGetValue(restoredGPToolResource, out oldDependentKey))
                        restoredGPToolResource.FixParamKey = oldDependentKey;
                }
                _vm.RefreshResources(false); // Gp Resources may appear or disappear based on current ReferenceMap
            }
            // Steps are restored from the construction-time clone after the fix-up keys, so step
            // contents match the state when the operation was built.
            _file.RestoreSteps(_clonedFile);
            await FixUI();
        }

        /// <summary>
        /// Sets the resource's fix-up key to the target key, and only for a GPItem resource also
        /// awaits ChangeGPResource with its key, the original tool name and the new key, name and
        /// tool type. IsBusy and the flag are reset in finally.
        /// </summary>
        async Task InternalDo_GP(ResourceItemViewModel resource, string fromToolName, string toResourceKey, string toResourceName, string toToolType)
        {
            DesignerManager.InUndoRedoOperation = true;
            _vm.IsBusy = true;
            try
            {
                resource.FixParamKey = toResourceKey;
                if (resource.ResourceType == ParameterType.GPItem) // It is a tool, which can affect other resources
                {
                    await _file.ChangeGPResource(resource.Key, fromToolName, toResourceKey, toResourceName, toToolType);
                }
            }
            finally
            {
                _vm.IsBusy = false;
                DesignerManager.InUndoRedoOperation = false;
            }
        }
        /// <summary>
        /// Sets the new fix-up key, remaps dependents when the resource is a map, then calls
        /// ChangeResource and refreshes the list, with IsBusy and the flag reset in finally even on
        /// failure.
        /// </summary>
        void InternalDo()
        {
            DesignerManager.InUndoRedoOperation = true;
            _vm.IsBusy = true;
            try
            {
                _resource.FixParamKey = _newResourceKey;
                if (_resource.ResourceType == ParameterType.Map) // It is a reference map. All layers and tables referenced should be changed accordingly
                {
                    string oldMapDir = "";
                    int pind = -1;
                    // With a Uri, the old map directory comes from the key it translates to, cut
                    // at the first slash; without one, the resource's whole Key is used.
                    if (!string.IsNullOrEmpty(_resource.Uri))
                    {
                        string prevKey = TaskUtil.TranslateURIToKey(_resource.Uri);
                        pind = prevKey.IndexOf("/");
                        if (pind != -1)
                            oldMapDir = prevKey.Substring(0, pind);
                        else
                            oldMapDir = prevKey;
                    }
                    else
                        oldMapDir = _resource.Key;
                    // A new key of "MapB/Layer1" gives "MapB"; a key without a slash leaves
                    // newMapDir empty, which clears the dependents' fix-up keys below.
                    pind = _newResourceKey.IndexOf("/");
                    string newMapDir = "";
                    if (pind != -1)
                        newMapDir = _newResourceKey.Substring(0, pind);
                    List<ResourceItemViewModel> stagedGPToolResources = _file.ResourceItems.FindAll(r => (r.ResourceType == ParameterType.Layer || r.ResourceType == ParameterType.StandaloneTable) && r.Key.StartsWith(oldMapDir + "/"));
                    
                    
                    foreach (ResourceItemViewModel stageResource in stagedGPToolResources)
                    {
                        // Only resources present in the current symbol table are remapped, and
                        // their previous fix-up key is saved before any change so UndoAsync can
                        // restore it.
                        TaskAssistantParameter stageSymbol = TaskAssistantSymbolTable.CurrentSymbols[stageResource.Key];
                        if (stageSymbol != null)
                        {
                            _oldDependentKeys[stageResource] = stageResource.FixParamKey;
                            if (!string.IsNullOrEmpty(newMapDir))
                            {
                                // Picks the first layer or table symbol with the same name under
                                // the new map directory, excluding the resource's own key; when
                                // none matches, the fix-up key is left as it was.
                                var validGPToolResources = TaskAssistantSymbolTable.CurrentSymbols.Values.FirstOrDefault(p => ((p.ParameterType == ParameterType.Layer || p.ParameterType == ParameterType.StandaloneTable) && p.Name == stageSymbol.Name && p.Key.StartsWith(newMapDir + "/")) && p.Key != stageResource.Key);
                                if (validGPToolResources != null)
                                {
                                    stageResource.FixParamKey = validGPToolResources.Key;

                                }
                            }
                            else
                            {
                                stageResource.FixParamKey = "";
                            }
                        }
                    }
                }

                bool isGP = false;
                // Layer and table resources are flagged as GP for ChangeResource; every other
                // type, including maps, is passed as non-GP.
                if (_resource.ResourceType == ParameterType.Layer || _resource.ResourceType == ParameterType.StandaloneTable) 
                    isGP = true;
                // The key being replaced is the old fixed key when one was given, otherwise the
                // resource's own Key.
                if (string.IsNullOrEmpty(_oldFixedResourceKey))
                    _file.ChangeResource(_resource.Key, _newResourceKey, isGP);
                else
                    _file.ChangeResource(_oldFixedResourceKey, _newResourceKey, isGP);
                _vm.RefreshResources(false); // Maps can change contents and appearance of other resources
            }
            finally
            {
                _vm.IsBusy = false;
                DesignerManager.InUndoRedoOperation = false;
            }
        }

        /// <summary>
        /// Same selection handling as in RemoveResourceOperation: the changed resource is selected
        /// unless one with its key already is, then the file is handed to the inherited FixUI with
        /// the General panel.
        /// </summary>
        private async Task FixUI()
        {
            _vm.SelectedValidResource = null;
            if (_vm.SelectedResource != null)
            {
                if (_vm.SelectedResource.Key != _resource.Key)
                    _vm.SelectedResource = _resource;
            }
            else
                _vm.SelectedResource = _resource;
            
            await FixUI(_file, TaskAssistantModule.DesignerPanelTypes.General);
        }

    }

    /// <summary>
    /// Shared base for operations that edit a step's actions; it stores the step, its parent and
    /// its task, and supplies the label, the category and a redo that reruns DoAsync and then
    /// reselects the step. It does not override DoAsync or UndoAsync.
    /// </summary>
    internal abstract class StepActionOperation : BaseOperation
    {
        protected TaskAssistantStep _step;
        protected TaskAssistantXMLObject _parent;
        protected TaskAssistantTask _task;
        protected TaskAssistantFile _clonedFile;
        protected StepAction _action;

        internal StepActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask, StepAction stepAction)
            : base()
        {
            _step = step;
            _parent = parent;
            _task = parentTask;
            _action = stepAction;
        }

        public override string Name
        {
            get
            {
                // With no step, the label is formatted with an empty name.
                if (_step != null)
                    return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, _step.Name);
                return String.Format(Int.TaskAssistant.LocalResources.OperationsRes.UpdateStep, "");
            }
        }

        public override string Category
        {
            get
            {
                return Int.TaskAssistant.LocalResources.OperationsRes.CategoryTaskDesigning;
            }
        }

        /// <summary>
        /// Unlike the other operations, this one reselects the step on the Actions panel rather
        /// than the General panel, passing the task, the parent and the step.
        /// </summary>
        protected async Task FixUI()
        {
            await FixUI(_task, _parent, _step, TaskAssistantModule.DesignerPanelTypes.Actions);
        }

        /// <summary>
        /// Redo reruns the subclass's DoAsync and only then adjusts the UI, so the step is selected
        /// after its actions have been changed.
        /// </summary>
        protected override async Task RedoAsync()
        {
            await DoAsync();
            await FixUI();

        }

    }
}
