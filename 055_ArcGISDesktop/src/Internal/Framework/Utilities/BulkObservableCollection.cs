using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// An observable collection that changes in bulk: while its notifications are suspended it tells
  /// nothing, and tells one reset when they resume after changes; AddRange_FireReset adds many items
  /// with one reset.
  /// </summary>
  public class BulkObservableCollection<T> : ObservableCollection<T>, ISuspendableObservableCollection
  {
    private bool _suspended;
    private bool _changedWhileSuspended;

    public BulkObservableCollection()
    {
    }

    public BulkObservableCollection(IEnumerable<T> collection) : base(collection)
    {
    }

    /// <summary>True while the collection tells no changes; set back to false, it tells one reset if it changed.</summary>
    public bool IsNotificationSuspended
    {
      get => _suspended;
      set
      {
        if (_suspended == value)
          return;
        _suspended = value;
        if (!value && _changedWhileSuspended)
        {
          _changedWhileSuspended = false;
          FireReset();
        }
      }
    }

    /// <summary>Adds the items, then tells one reset (when notifications are not suspended).</summary>
    public void AddRange_FireReset(IEnumerable<T> items)
    {
      if (items == null)
        return;
      CheckReentrancy();
      foreach (T item in items)
        Items.Add(item);
      if (_suspended)
        _changedWhileSuspended = true;
      else
        FireReset();
    }

    /// <summary>
    /// Adds the items as one change; with fireWhileSuspended the reset is told now even while the
    /// notifications are suspended (a cleared and refilled list is seen as one reset).
    /// </summary>
    public void AddRange_FireReset(IEnumerable<T> items, bool fireWhileSuspended)
    {
      AddRange_FireReset(items);
      if (fireWhileSuspended && _suspended)
        ForceNotification();
    }

    /// <summary>Adds the items as one change (one reset, as <see cref="AddRange_FireReset"/>).</summary>
    public void Add(IEnumerable<T> items) => AddRange_FireReset(items);

    /// <summary>Removes the items as one change (one reset, as <see cref="AddRange_FireReset"/>).</summary>
    public void Remove(IEnumerable<T> items)
    {
      if (items == null)
        return;
      CheckReentrancy();
      foreach (T item in items)
        Items.Remove(item);
      if (_suspended)
        _changedWhileSuspended = true;
      else
        FireReset();
    }

    /// <summary>Tells one reset now, even while notifications are suspended (items were changed in place).</summary>
    public void ForceNotification()
    {
      _changedWhileSuspended = false;
      FireReset();
    }

    /// <summary>True when the item is in the collection and not its first.</summary>
    public bool CanMoveUp(T item) => IndexOf(item) > 0;

    /// <summary>True when the item is in the collection and not its last.</summary>
    public bool CanMoveDown(T item)
    {
      int index = IndexOf(item);
      return index >= 0 && index < Count - 1;
    }

    /// <summary>Moves the item one place towards the start; nothing when it can't move.</summary>
    public void MoveItemUp(T item)
    {
      if (CanMoveUp(item))
      {
        int index = IndexOf(item);
        Move(index, index - 1);
      }
    }

    /// <summary>Moves the item one place towards the end; nothing when it can't move.</summary>
    public void MoveItemDown(T item)
    {
      if (CanMoveDown(item))
      {
        int index = IndexOf(item);
        Move(index, index + 1);
      }
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      if (_suspended)
      {
        _changedWhileSuspended = true;
        return;
      }
      base.OnCollectionChanged(e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (!_suspended)
        base.OnPropertyChanged(e);
    }

    private void FireReset()
    {
      base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
      base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
      base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
  }
}
