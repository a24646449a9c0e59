/*
 * Keeps a DataGrid's selection and a bindable IList in step in both directions, since
 * DataGrid.SelectedItems itself cannot be bound. Changes on either side are copied to the other,
 * and two flags stop each copy from echoing back. Rows are matched by OBJECTID value rather than
 * by reference, so every item must be a DataRowView with an Int64 OBJECTID column.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  public class TableViewMultiSelectionBehavior : Behavior<DataGrid>
  {
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register("SelectedItems", typeof(IList), typeof(TableViewMultiSelectionBehavior),
        new UIPropertyMetadata(null, new PropertyChangedCallback(SelectedItemsChanged)));

    private bool _isUpdatingTarget;
    private bool _isUpdatingSource;

    /// <summary>
    /// Seeds the grid from a list that was already set when the behavior attaches; event wiring
    /// happens in SelectedItemsChanged.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      if (SelectedItems != null)
      {
        AssociatedObject.SelectedItems.Clear();
        foreach (var item in SelectedItems)
        {
          AssociatedObject.SelectedItems.Add(item);
        }
      }
    }

    public IList SelectedItems
    {
      get
      {
        return (IList)GetValue(SelectedItemsProperty);
      }
      set
      {
        SetValue(SelectedItemsProperty, value);
      }
    }

    /// <summary>
    /// Only lists that implement INotifyCollectionChanged are wired, so any other list leaves the
    /// two sides unsynchronized. The grid is refilled before its SelectionChanged handler is
    /// attached, so the refill is not copied back into the list.
    /// </summary>
    private static void SelectedItemsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var behavior = o as TableViewMultiSelectionBehavior;
      if (behavior == null)
        return;

      var oldValue = e.OldValue as INotifyCollectionChanged;
      var newValue = e.NewValue as INotifyCollectionChanged;

      if (oldValue != null)
      {
        oldValue.CollectionChanged -= behavior.SourceCollectionChanged;
        behavior.AssociatedObject.SelectionChanged -= behavior.DataGridSelectionChanged;
      }
      if (newValue != null)
      {
        behavior.AssociatedObject.SelectedItems.Clear();
        foreach (var item in (IEnumerable)newValue)
        {
          behavior.AssociatedObject.SelectedItems.Add(item);
        }

        behavior.AssociatedObject.SelectionChanged += behavior.DataGridSelectionChanged;
        newValue.CollectionChanged += behavior.SourceCollectionChanged;
      }
    }

    /// <summary>
    /// _isUpdatingSource is set while the grid is writing into the list, so those list changes are
    /// not written back to the grid.
    /// </summary>
    private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (_isUpdatingSource)
        return;

      try
      {
        _isUpdatingTarget = true;
        if (e.OldItems != null)
        {
          foreach (var item in e.OldItems)
          {
            var index = FindDataRowIndex(AssociatedObject.SelectedItems, item as DataRowView);
            if (index >= 0)
              AssociatedObject.SelectedItems.RemoveAt(index);
          }
        }

        if (e.NewItems != null)
        {
          foreach (var item in e.NewItems)
          {
            if (FindDataRowIndex(AssociatedObject.SelectedItems, item as DataRowView) < 0)
              AssociatedObject.SelectedItems.Add(item);
          }
        }

        // A Reset carries no item lists, so the grid selection is simply cleared.
        if (e.Action == NotifyCollectionChangedAction.Reset)
          AssociatedObject.SelectedItems.Clear();
      }
      finally
      {
        _isUpdatingTarget = false;
      }
    }

    /// <summary>
    /// A linear scan: for selected rows with OBJECTIDs 4, 9 and 12, searching for 9 returns 1 and
    /// searching for 7 returns -1.
    /// </summary>
    public static int FindDataRowIndex(IList items, DataRowView rowView)
    {
      int index = 0;
      foreach (System.Data.DataRowView row in items.Cast<DataRowView>())
      {
        if ((Int64)row["OBJECTID"] == (Int64)rowView["OBJECTID"])
        {
          return index;
        }
        index++;
      }
      return -1;
    }

    /// <summary>
    /// Removed grid rows are removed from the list by OBJECTID, and added rows are appended only if
    /// the list does not already hold them.
    /// </summary>
    private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (_isUpdatingTarget)
        return;

      var itemSource = SelectedItems;
      if (itemSource == null)
        return;

      try
      {
        _isUpdatingSource = true;

        foreach (var item in e.RemovedItems)
        {
          var index = FindDataRowIndex(itemSource, item as DataRowView);
          itemSource.RemoveAt(index);
        }

        foreach (var item in e.AddedItems)
        {
          if (FindDataRowIndex(itemSource, item as DataRowView) < 0)
            itemSource.Add(item);
        }
      }
      finally
      {
        _isUpdatingSource = false;
      }
    }
  }
}
