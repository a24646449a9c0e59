/*
 * Wraps one task assistant tree item, and recursively its children, as a view model for a tree. It
 * relays the model's property changes and keeps UI state (selected, expanded, cut, edit mode) and
 * run state (executing, executed, skipped, has run). Some of these flags are copied up to the
 * parent when the constructor's notify flag is set, or when the item is a step inside a palette.
 * The drop target methods pass the dragged view models to the task assistant view model, which
 * moves them as steps or as tasks. Reset clears the run state, and the cut helpers walk the whole
 * subtree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Filters;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskAssistantTreeViewItemViewModel : ViewModelBase, IProjectItemDropTarget
    {
        protected TaskAssistantTreeViewItem _item;
        protected TaskAssistantTreeViewItemViewModel _parent;
        /// <summary>
        /// Built once in the constructor; after that it changes only through InsertChild and
        /// SwapChildren.
        /// </summary>
        protected readonly ObservableCollection<TaskAssistantTreeViewItemViewModel> _children = null;
        /// <summary>
        /// True only when a parent exists and the caller asked for it. It makes the IsSelected,
        /// IsExecuting, IsExecuted, IsSkipped and HasRun setters copy their value to the parent.
        /// </summary>
        private bool _notifyParent;
        public TaskAssistantTreeViewItemViewModel Parent
        {
            get { return _parent; }
            // Private; it is reassigned only by InsertChild and MakeOrphan.
            private set { _parent = value; }
        }
        public ObservableCollection<TaskAssistantTreeViewItemViewModel> Children { get { return _children; } }

        public TaskAssistantTreeViewItemViewModel(TaskAssistantTreeViewItem projectItem)
            : this(projectItem, null, false)
        {
        }
        public TaskAssistantTreeViewItemViewModel(TaskAssistantTreeViewItem projectItem, TaskAssistantTreeViewItemViewModel parent, bool notifyParent)
        {
            _item = projectItem;
            base.Model = _item;
            _parent = parent;
            // Tying the flag to a non-null parent keeps the setters below from using a missing
            // Parent.
            _notifyParent = _parent != null && notifyParent;

            // Each child gets this instance as its parent and the caller's raw notifyParent flag,
            // so the whole subtree shares one propagation setting.
            _children = new ObservableCollection<TaskAssistantTreeViewItemViewModel>(TaskUtil.Safe(_item.Children).Select(child => new TaskAssistantTreeViewItemViewModel(child, this, notifyParent)).ToList());

            // Changes on the wrapped model object are relayed through Item_PropertyChanged.
            _item.Item.PropertyChanged += Item_PropertyChanged;

            RunCount = 0;
        }

        /// <summary>
        /// The event is raised again under the same name, so bindings on this view model follow the
        /// model. The model's Visible maps to this class's IsVisible, so that name is raised as
        /// well.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventArgs ev = new PropertyChangedEventArgs(e.PropertyName);
            NotifyPropertyChanged(ev);

            if (e.PropertyName == "Visible")
                NotifyPropertyChanged("IsVisible");
        }

        #region Notification
        private bool _isInEditMode;
        public bool InEditMode
        {
            get { return _isInEditMode; }
            set { SetProperty(ref _isInEditMode, value, () => InEditMode); }
        }

        private bool _isCut;
        public bool IsCut
        {
            get { return _isCut; }
            set { SetProperty(ref _isCut, value, () => IsCut); }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
                // This runs even when SetProperty saw no change, so the parent is always set to
                // the incoming value.
                if (_notifyParent)
                    Parent.IsSelected = value;

                // A step inside a palette passes its selection to the palette whenever the
                // designer is off, whether or not the notify flag is set.
                if (ItemIsPaletteStep && !TaskAssistantModule.Current.GetTaskAssistantViewModel().IsDesignerEnabled)
                    Parent.IsSelected = value;
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Only a real change to true goes upward. Expanding a grandchild expands its
                // parent, whose setter then expands the next ancestor, and so on. Collapsing never
                // touches ancestors.
                if (SetProperty(ref _isExpanded, value, () => IsExpanded) && _isExpanded)
                    if (_parent != null && !_parent.IsExpanded)
                        _parent.IsExpanded = true;
            }
        }
        private bool _isExecuting;
        public bool IsExecuting
        {
            get { return _isExecuting; }
            set
            {
                SetProperty(ref _isExecuting, value, () => IsExecuting);
                // IsWaiting is computed from the three run flags, so it has to be raised by each
                // of their setters.
                NotifyPropertyChanged(() => IsWaiting);
                if (_notifyParent)
                    Parent.IsExecuting = value;
                // A palette's run state follows the steps inside it.
                if (ItemIsPaletteStep)
                    Parent.IsExecuting = value;
            }
        }

        private bool _isExecuted;
        public bool IsExecuted
        {
            get { return _isExecuted; }
            set
            {
                SetProperty(ref _isExecuted, value, () => IsExecuted);
                NotifyPropertyChanged(() => IsWaiting);
                if (_notifyParent)
                    Parent.IsExecuted = value;
                if (ItemIsPaletteStep)
                    Parent.IsExecuted = value;
            }
        }

        private bool _isSkipped;
        public bool IsSkipped
        {
            get { return _isSkipped; }
            set
            {
                SetProperty(ref _isSkipped, value, () => IsSkipped);
                NotifyPropertyChanged(() => IsWaiting);
                if (_notifyParent)
                    Parent.IsSkipped = value;
                if (ItemIsPaletteStep)
                    Parent.IsSkipped = value;
            }
        }
        /// <summary>
        /// True only for a step item whose parent view model wraps a palette item.
        /// </summary>
        protected bool ItemIsPaletteStep
        {
            get
            {
                if (_item is TaskAssistantStepItem && Parent != null && Parent.Model is TaskAssistantPaletteItem)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// For example, a step with IsExecuted true is not waiting, whatever the other two flags
        /// are.
        /// </summary>
        public bool IsWaiting
        {
            get { return !IsSkipped && !IsExecuted && !IsExecuting; }
        }
        public void ClearErrors()
        {
            if (Model is TaskAssistantStepItem)
                (Model as TaskAssistantStepItem).StepItem.ClearErrors();
        }
        public bool CanRun
        {
            get
            {
                if (Model is TaskAssistantStepItem)
                {
                    var stepItem = (Model as TaskAssistantStepItem).StepItem;
                    // An error message blocks running unless that error is a command enabled error
                    // or a GP run error. Those two kinds still let the step run again.
                    if (!string.IsNullOrEmpty(stepItem.ErrorMessage) && !stepItem.CommandEnabledError && !stepItem.CommandGPRunError)
                        return false;

                    // An AutoRun step runs once, until HasRun is cleared. Inside a palette it can
                    // run any number of times.
                    if (stepItem.AutoRun == true)
                    {
                        // Always allow Palette items to run
                        if (Parent != null && Parent.Model is TaskAssistantPaletteItem)
                            return true;

                        return !HasRun;
                    }
                }
                return true;
            }
        }
        private bool _hasRun;
        public bool HasRun
        {
            get { return _hasRun; }
            set
            {
                SetProperty(ref _hasRun, value, () => HasRun);
                if (_notifyParent)
                    Parent.HasRun = value;

                // CanRun is read from HasRun, so bindings on it are refreshed here.
                NotifyPropertyChanged(() => CanRun);
            }
        }
        /// <summary>
        /// Zeroed in the constructor and in Reset. It raises no change notification.
        /// </summary>
        internal int RunCount { get; set; }

        public bool IsVisible
        {
            get
            {
                // A step with no Visible value falls through to true. A task always reports its
                // own Visible flag.
                if (_item is TaskAssistantStepItem)
                {
                    TaskAssistantStepItem stepItem = _item as TaskAssistantStepItem;
                    if (stepItem.StepItem.Visible.HasValue)
                        return stepItem.StepItem.Visible.Value;
                }
                else if (_item is TaskAssistantTaskItem)
                {
                    return ((_item as TaskAssistantTaskItem).Item as TaskAssistantTask).Visible;
                }

                return true;
            }
        }

        public string Name
        {
            get { return _item.Name; }
        }
        public string Description
        {
            get { return _item.Description; }
        }
        public string Tooltip
        {
            get
            {
                // Steps and palettes fall back to their own name when they have no tooltip. Other
                // items use the tree item's name.
                if (_item is TaskAssistantStepItem)
                {
                    TaskAssistantStepItem stepItem = _item as TaskAssistantStepItem;
                    if (!string.IsNullOrEmpty(stepItem.StepItem.Tooltip))
                        return stepItem.StepItem.Tooltip;
                    else
                        return stepItem.StepItem.Name;
                }
                else if (_item is TaskAssistantPaletteItem)
                {
                    TaskAssistantPaletteItem paletteItem = _item as TaskAssistantPaletteItem;
                    if (!string.IsNullOrEmpty(paletteItem.PaletteItem.Tooltip))
                        return paletteItem.PaletteItem.Tooltip;
                    else
                        return paletteItem.PaletteItem.Name;
                }

                return _item.Name;
            }
        }

        #endregion

        #region internal operations
        /// <summary>
        /// Clears the cut status on all children of this item
        /// </summary>
        internal void ClearCutItems()
        {
            IsCut = false;
            foreach (TaskAssistantTreeViewItemViewModel child in TaskUtil.Safe(Children))
            {
                child.ClearCutItems();
            }
        }
        /// <summary>
        /// Depth-first and parent before children: it returns the first cut item found, or null
        /// when nothing in the subtree is cut.
        /// </summary>
        internal TaskAssistantTreeViewItemViewModel CutItem
        {
            get
            {
                if (IsCut)
                    return this;
                else
                {
                    foreach (TaskAssistantTreeViewItemViewModel child in TaskUtil.Safe(Children))
                    {
                        var cut = child.CutItem;
                        if (cut != null)
                            return cut;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Removing the child first shifts every later index down by one. For example, with five
        /// children, index 1, newIndex 4 and doDec true, newIndex becomes 3. Three items then
        /// remain after the removal, so the child is inserted at 3. An index past the end appends.
        /// </summary>
        internal void SwapChildren(int index, int newIndex, bool doDec)
        {
            TaskAssistantTreeViewItemViewModel child = _children[index];
            _children.RemoveAt(index);
            if (newIndex > index + 1 && doDec)
                newIndex -= 1;

            if (newIndex <= _children.Count - 1)
                _children.Insert(newIndex, child);
            else
                _children.Add(child);
        }
        internal void InsertChild(int index, TaskAssistantTreeViewItemViewModel child)
        {
            // The parent is set before the insert, so the child already points at this node when
            // the collection raises its change.
            child.Parent = this; 
            Children.Insert(index, child);
        }
        /// <summary>
        /// Only the Parent link is cleared; the node stays in its old parent's Children until it is
        /// removed there.
        /// </summary>
        internal void MakeOrphan()
        {
            Parent = null;
        }
        internal void Reset()
        {
            // Clearing HasRun first also reaches the parent when propagation is on. The other
            // flags then clear IsWaiting back to true.
            HasRun = false;
            RunCount = 0;
            IsSkipped = false;
            IsExecuting = false;
            IsExecuted = false;
        }
        #endregion

        /// <summary>
        /// Dropping between children is offered only on a node that has children and is expanded.
        /// </summary>
        public virtual bool CanDropAtIndex(System.Collections.IList draggedObjects, int index)
        {
            if (Children.Count == 0)
                return false;

            if (!this.IsExpanded)
                return false;

            return CanDropInternal(draggedObjects);
        }

        public virtual async void DropAtIndex(System.Collections.IList draggedObjects, int index)
        {
            // Only the first dragged object is checked. Its model type decides whether the whole
            // list is moved as steps or as tasks.
            if (draggedObjects == null || draggedObjects.Count == 0)
                return;
            if (!(draggedObjects[0] is TaskAssistantTreeViewItemViewModel))
                return;

            TaskAssistantXMLObject xmlItem = ((draggedObjects[0] as TaskAssistantTreeViewItemViewModel).Model as TaskAssistantTreeViewItem).Item;

            if (xmlItem is TaskAssistantStep || xmlItem is TaskAssistantPalette)
            {
                TaskAssistantTreeViewItemViewModel[] items = new TaskAssistantTreeViewItemViewModel[draggedObjects.Count];
                for (int i = 0; i < draggedObjects.Count; i++)
                {
                    // An entry that is not a tree view model becomes null in the array.
                    items[i] = draggedObjects[i] as TaskAssistantTreeViewItemViewModel;
                }
                // Steps and palettes are moved into this node at the given index by the task
                // assistant view model.
                await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveSteps(items, this, index);
            }
            else
            {
                TaskAssistantTreeViewItemViewModel[] items = new TaskAssistantTreeViewItemViewModel[draggedObjects.Count];
                for (int i = 0; i < draggedObjects.Count; i++)
                {
                    items[i] = draggedObjects[i] as TaskAssistantTreeViewItemViewModel;
                }
                await TaskAssistantModule.Current.GetTaskAssistantViewModel().MoveTasks(items, this, index);
            }
        }

        public virtual bool CanDropOn(System.Collections.IList draggedObjects)
        {
            // A group project item view model in first position is never accepted as a drop onto
            // this node.
            if (draggedObjects[0] is TaskAssistantGroupProjectItemViewModel)
                return false;

            return CanDropInternal(draggedObjects);
        }
        public virtual bool CanDropInternal(System.Collections.IList draggedObjects)
        {
            // Accepts any dragged objects; being virtual, subclasses can narrow it.
            return true;
        }

        public virtual void DropOn(System.Collections.IList draggedObjects)
        {
            // A drop onto the node itself places the items at index 0, ahead of the existing
            // children.
            DropAtIndex(draggedObjects, 0);
        }
    }
}
