/*
 * Shows a list of strings as checkboxes and tracks whether every box is ticked. Setting Items
 * rebuilds one CheckboxFieldViewModel per string. A user toggle on a row calls back
 * CheckIfAllSelected, while setting AllSelected pushes the value into every row through
 * SetIsChecked, which does not call back. SelectedItems is not stored: it is read from the rows
 * each time.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class CheckBoxGridViewModel : ViewModelBase, ICheckboxFieldParent
  {
    private string _valueField;
    private List<string> _items;
    private ReadOnlyCollection<CheckboxFieldViewModel> _internalItems;
    private bool _allSelected;

    public CheckBoxGridViewModel()
    {
    }

    public void CheckIfAllSelected()
    {
      // Writes the field and raises the notification directly instead of using the AllSelected
      // setter, which would push the value back into every row.
      _allSelected = AreAllSelected();
      NotifyPropertyChanged("AllSelected");
    }

    private bool AreAllSelected()
    {
      if (InternalItems == null)
      {
        return false;
      }
      // With zero rows both counts are 0, so an empty list counts as all selected.
      if (InternalItems.Where(c => c.IsChecked).Count() == InternalItems.Count())
      {
        return true;
      }
      return false;
    }

    private void OnItemsChanged()
    {
      var invItems = new List<CheckboxFieldViewModel>();
      foreach (var item in Items)
      {
        // SelectedItems is read while the old rows are still in place, so a string present before
        // and after keeps its tick: old {A,B} with B ticked, new {B,C} gives B ticked and C not.
        invItems.Add(new CheckboxFieldViewModel(this, item, SelectedItems?.Contains(item) ?? false));
      }
      InternalItems = new ReadOnlyCollection<CheckboxFieldViewModel>(invItems);
    }

    public string ValueField
    {
      get { return _valueField; }
      set
      {
        SetProperty(ref _valueField, value, () => ValueField);
      }
    }
    public List<string> Items
    {
      get { return _items; }
      set
      {
        SetProperty(ref _items, value, () => Items);
        OnItemsChanged();
      }
    }
    public ReadOnlyCollection<CheckboxFieldViewModel> InternalItems
    {
      get { return _internalItems; }
      set
      {
        SetProperty(ref _internalItems, value, () => InternalItems);
      }
    }
    public List<string> SelectedItems
    {
      get
      {
        var internalItems = InternalItems;
        if (internalItems == null)
        {
          return null;
        }
        var retVal = internalItems.Where(v => v.IsChecked).Select(v => v.Value).ToList();
        return retVal;
      }
      set
      {
        foreach (var selectedItem in value)
        {
          // Items must be set first, and each value must match a row, or First throws; each
          // assignment also triggers CheckIfAllSelected.
          InternalItems.Where(c => c.Value == selectedItem).First().IsChecked = true;
        }
      }
    }
    public bool AllSelected
    {
      get { return _allSelected; }
      set
      {
        SetProperty(ref _allSelected, value, () => AllSelected);
        if (InternalItems != null)
        {
          foreach (var item in InternalItems)
          {
            // SetIsChecked skips the parent callback, so this loop does not recompute and
            // overwrite _allSelected for each row.
            item.SetIsChecked(value);
          }
        }
      }
    }
  }
}
