/*
 * Models a tri-state toggle over a fixed array of two-state child items, for both the committed
 * IsActive state and the pending IsEditActive state. Setting a container value pushes it to every
 * child, and a child change recomputes the matching container value from all children. Two private
 * flags stop each direction from echoing back into the other. QueryChildrenChangeSets compares
 * each child's two states to report which children the pending edits add or remove, and it can
 * commit them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public class AddRemoveToggleContainerItem<T> : ViewModelBase where T : AddRemoveToggleItem
    {
        // Constructor.
        public AddRemoveToggleContainerItem(string name, T[] children)
        {
            // Both flags are raised so that the initial IsActive and IsEditActive assignments
            // neither push values down to the children nor react to child events.
            IgnoreContainerIsActiveChanges = true;
            IgnoreChildIsActiveChanges = true;

            Name = name;
            Children = children;

            IsActive = this.QueryChildrenAreActive();
            // The container's edit state starts as a copy of the committed state computed above,
            // not from the children's IsEditActive values.
            IsEditActive = IsActive;

            // Subscribing after the initial values are set means the constructor's own assignments
            // never reach ChildItem_PropertyChanged.
            foreach (T child in children)
            {
                child.PropertyChanged += ChildItem_PropertyChanged;
            }

            IgnoreContainerIsActiveChanges = false;
            IgnoreChildIsActiveChanges = false;
        }

        #region Properties
        public string Name { get; set; }

        public bool? IsActive
        {
            get => _isActive;
            set
            {
                bool notify = SetProperty(ref _isActive, value, () => IsActive);

                // SetProperty reports whether the value changed. A change to null (mixed) is
                // stored and notified but is not pushed to the children, since there is no single
                // value to apply.
                bool isValueChanged = notify && value.HasValue;
                if (isValueChanged && !this.IgnoreContainerIsActiveChanges)
                {
                    // Child notifications are ignored during the loop, so each child's change does
                    // not recompute this container while the container is still setting the
                    // remaining children.
                    this.IgnoreChildIsActiveChanges = true;
                    foreach (T child in this.Children)
                    {
                        child.IsActive = value.Value;
                    }
                    this.IgnoreChildIsActiveChanges = false;
                }
            }
        }
        private bool? _isActive = null;

        public bool? IsEditActive
        {
            get => _isEditActive;
            set
            {
                bool notify = SetProperty(ref _isEditActive, value, () => IsEditActive);

                bool isValueChanged = notify && value.HasValue;
                if (isValueChanged && !this.IgnoreContainerIsActiveChanges)
                {
                    this.IgnoreChildIsActiveChanges = true;
                    foreach (T child in this.Children)
                    {
                        child.IsEditActive = value.Value;
                    }
                    this.IgnoreChildIsActiveChanges = false;
                }
            }
        }
        private bool? _isEditActive = null;

        public T[] Children
        {
            get;
        }

        /// <summary>
        /// Raised while the container updates itself from its children, so that update does not
        /// cascade back down to them.
        /// </summary>
        private bool IgnoreContainerIsActiveChanges
        {
            get; set;
        }
        /// <summary>
        /// Raised while the container writes to its children, so their PropertyChanged events are
        /// ignored.
        /// </summary>
        private bool IgnoreChildIsActiveChanges
        {
            get; set;
        }
        #endregion

        private void ChildItem_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
        {
            // Events from senders of another type, events raised during container-driven updates,
            // and events with null arguments are all dropped.
            if (!(sender is T))
            {
                return;
            }
            if (this.IgnoreChildIsActiveChanges)
            {
                return;
            }
            if (eargs == null)
            {
                return;
            }

            switch (eargs.PropertyName)
            {
                // The container's property names are the same strings as the child's, so nameof on
                // this class matches the child's IsActive and IsEditActive notifications.
                case nameof(IsActive):
                    {
                        this.ResetContainerIsActiveFromChildren(false);
                        break;
                    }
                case nameof(IsEditActive):
                    {
                        this.ResetContainerIsActiveFromChildren(true);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Reduces the children's committed or edit states to their distinct values. For children
        /// true, false, true the two distinct values give null; for true, true the result is true.
        /// </summary>
        private bool? QueryChildrenAreActive(bool useEditState = false)
        {
            bool[] childrenActiveState =
                Children.Select(c => useEditState ? c.IsEditActive : c.IsActive)
                        .Distinct()
                        .ToArray();
            if (childrenActiveState.Length > 1)
            {
                // Multi-value (many).
                return null;
            }

            // Toggled state (on or off).
            bool? areActive = childrenActiveState.FirstOrDefault();
            // FirstOrDefault on an empty array yields false, so a container with no children reads
            // as off.
            return areActive;
        }

        private void ResetContainerIsActiveFromChildren(bool useEditState = false)
        {
            bool? areActive = this.QueryChildrenAreActive(useEditState);
            // Raising this flag makes the setter called below skip the push to the children, which
            // already hold these states.
            this.IgnoreContainerIsActiveChanges = true;

            this.UpdateContainerIsActive(useEditState, areActive);

            this.IgnoreContainerIsActiveChanges = false;
        }

        private void UpdateContainerIsActive(bool useEditState, bool? isActive)
        {
            if (useEditState)
            {
                this.IsEditActive = isActive;
            }
            else
            {
                this.IsActive = isActive;
            }
        }

        /// <summary>
        /// Returns true when at least one child's IsEditActive differs from its IsActive. Differing
        /// children whose IsEditActive is true go to addedChildren, and the rest go to
        /// removedChildren. Both outputs are arrays, and both are empty when nothing differs.
        /// </summary>
        internal bool QueryChildrenChangeSets(out IEnumerable<T> addedChildren,
                                              out IEnumerable<T> removedChildren,
                                              bool applyEditStates)
        {
            bool isChanged = false;
            List<T> addedChildrenList = new List<T>();
            List<T> removedChildrenList = new List<T>();
            foreach (var child in this.Children)
            {                
                bool isChildChanged = (child.IsActive != child.IsEditActive);
                if (isChildChanged)
                {
                    isChanged = true;

                    List<T> childrenList = child.IsEditActive ? addedChildrenList : removedChildrenList;
                    childrenList.Add(child);

                    if (applyEditStates)
                    {
                        // Committing a child fires its PropertyChanged, which is not ignored here,
                        // so the container's IsActive is recomputed after each commit.
                        child.IsActive = child.IsEditActive;
                    }
                }
            }

            addedChildren = addedChildrenList.ToArray();
            removedChildren = removedChildrenList.ToArray();
            return isChanged;
        }
    }
}
