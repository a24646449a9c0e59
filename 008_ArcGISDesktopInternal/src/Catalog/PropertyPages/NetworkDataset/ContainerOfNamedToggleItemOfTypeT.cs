/*
 * Groups NamedToggleItem children under one tri-state toggle, where the container's IsActive and
 * IsEditActive are true or false when all children agree and null when they differ. Setting a
 * container value pushes it down to every child, and a child's change notification recomputes the
 * container value from all children. Two private guard flags stop these two directions from
 * setting off each other in a loop. QueryChildrenChangeSets compares each child's edit state with
 * its committed state to report which children were switched on or off.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  public class ContainerOfNamedToggleItemOfTypeT<T> : ViewModelBase where T : NamedToggleItem {
    public ContainerOfNamedToggleItemOfTypeT(string name, T[] children) {
      // Both guards are raised so that the initial IsActive and IsEditActive assignments are not
      // pushed down to the children, which already hold these states.
      IgnoreContainerIsActiveChanges = true;
      IgnoreChildIsActiveChanges = true;
      Name = name;
      Children = children;
      IsActive = QueryChildrenAreActive();
      IsEditActive = IsActive;
      foreach (T t in children) {
        t.PropertyChanged += ChildItem_PropertyChanged;
      }
      IgnoreContainerIsActiveChanges = false;
      IgnoreChildIsActiveChanges = false;
    }

    public string Name { get; set; }

    private bool? _isActive;
    public bool? IsActive {
      get => _isActive;
      set {
        // A null value means the children are mixed and is not pushed down; the child guard keeps
        // each child's notification from recomputing the container mid-loop.
        if (SetProperty(ref _isActive, value, "IsActive") && value.HasValue && !IgnoreContainerIsActiveChanges) {
          IgnoreChildIsActiveChanges = true;
          foreach (T child in Children) {
            child.IsActive = value.Value;
          }
          IgnoreChildIsActiveChanges = false;
        }
      }
    }

    private bool? _isEditActive;
    public bool? IsEditActive {
      get => _isEditActive;
      set {
        if (SetProperty(ref _isEditActive, value, "IsEditActive") && value.HasValue && !IgnoreContainerIsActiveChanges) {
          IgnoreChildIsActiveChanges = true;
          foreach (T child in Children) {
            child.IsEditActive = value.Value;
          }
          IgnoreChildIsActiveChanges = false;
        }
      }
    }

    public T[] Children { get; }

    private bool IgnoreContainerIsActiveChanges { get; set; }

    private bool IgnoreChildIsActiveChanges { get; set; }

    private void ChildItem_PropertyChanged(object sender, PropertyChangedEventArgs eargs) {
      if (!(sender is T)) {
        return;
      }
      if (IgnoreChildIsActiveChanges) {
        return;
      }
      if (eargs == null) {
        return;
      }
      switch (eargs.PropertyName) {
        case "IsActive":
          ResetContainerIsActiveFromChildren();
          break;
        case "IsEditActive":
          ResetContainerIsActiveFromChildren(true);
          break;
      }
    }

    private bool? QueryChildrenAreActive(bool useEditState = false) {
      // Distinct collapses the child states: true, false, true gives two values and so null; all
      // true gives true; no children gives an empty array, where FirstOrDefault yields false.
      var childStates = (from c in Children select useEditState ? c.IsEditActive : c.IsActive).Distinct().ToArray();

      return childStates.Length > 1 ? null : new bool?(childStates.FirstOrDefault());
    }

    private void ResetContainerIsActiveFromChildren(bool useEditState = false) {
      bool? childrenAreActive = QueryChildrenAreActive(useEditState);
      // The container guard stops the recomputed value from being pushed back down to the
      // children.
      IgnoreContainerIsActiveChanges = true;
      UpdateContainerIsActive(useEditState, childrenAreActive);
      IgnoreContainerIsActiveChanges = false;
    }

    private void UpdateContainerIsActive(bool useEditState, bool? isActive) {
      if (useEditState) {
        IsEditActive = isActive;
        return;
      }
      IsActive = isActive;
    }

    internal bool QueryChildrenChangeSets(out IEnumerable<T> addedChildren, out IEnumerable<T> removedChildren, bool applyEditStates) {
      var hasChanges = false;
      var addedChildrenList = new List<T>();
      var removedChildrenList = new List<T>();

      // An edit state of true with a committed state of false counts as added, and the reverse as
      // removed; with applyEditStates the commit changes the child's IsActive, whose notification
      // recomputes the container's IsActive.
      foreach (var child in Children) {
        if (child.IsActive != child.IsEditActive) {
          hasChanges = true;
          (child.IsEditActive ? addedChildrenList : removedChildrenList).Add(child);
          if (applyEditStates) {
            child.IsActive = child.IsEditActive;
          }
        }
      }

      addedChildren = addedChildrenList.ToArray();
      removedChildren = removedChildrenList.ToArray();
      return hasChanges;
    }
  }
}
