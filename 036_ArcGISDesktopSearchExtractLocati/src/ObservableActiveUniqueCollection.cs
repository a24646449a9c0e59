/*
 * Adds a single active item to the unique collection. The stored item is rechecked on every
 * property change notification, so removing it from the collection clears the active state and
 * raises an extra Active change before the original notification.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class ObservableActiveUniqueCollection<T> : ObservableUniqueCollection<T>
  {
    private T _activeItem;

    public ObservableActiveUniqueCollection() { }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (HaveActive && !Contains(_activeItem))
      {
        clearActive();
        base.OnPropertyChanged(new PropertyChangedEventArgs("Active"));
      }
      base.OnPropertyChanged(e);
    }
    public T Active
    {
      get
      {
        // If the stored item is absent, such as default(T) after clearing, it is returned as is.
        var indexOf = this.IndexOf(_activeItem);
        if (-1 == indexOf)
          return _activeItem;
        return this[indexOf];
      }
      set
      {
        // A value not in the collection clears the active item instead; both paths raise Active
        // and a Reset so bound views refresh.
        if (this.Contains(value))
        {
          setActive(value);
        }
        else
        {
          clearActive();
        }
        base.OnPropertyChanged(new PropertyChangedEventArgs("Active"));
        base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      }
    }
    protected virtual void setActive(T item)
    {
      this._activeItem = item;
      HaveActive = true;
    }
    protected virtual void clearActive()
    {
      this._activeItem = default(T);
      HaveActive = false;
    }
    public bool IsActive(T item)
    {
      if (_activeItem is null)
        return false;
      // Uses Equals, so an item equal to the active one also counts.
      return _activeItem.Equals(item);
    }
    public bool HaveActive { get; private set; }
  }
}
