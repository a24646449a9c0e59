/*
 * Keeps a list of items and exposes one cached collection view whose filter follows two text
 * properties, a table name filter and a tag filter. Setting either property raises a change
 * notification and then rebuilds the view's filter. The new filter matches on table name, on tag,
 * on both, or is removed. Matching is a case-insensitive substring test on the items' TableName
 * and Tag, so a filter change applies to the same view object that bindings already use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  class ExtractionQueryObservableCollection<T>: ObservableCollection<T> where T : PropertyChangedBase
  {
    /// <summary>
    /// Gets the collection view.
    /// </summary>
    /// <value>
    /// The view.
    /// </value>
    ICollectionView _view { get; set; }

    /// <summary>
    /// Gets the view.
    /// </summary>
    /// <value>
    /// The view.
    /// </value>
    public ICollectionView View
    {
      get
      {
        // The view is created on first access and reused on every later call.
        if (_view == null)
          _view = CollectionViewSource.GetDefaultView(this);

        return _view;
      }
    }

    string _tableNameFilter = string.Empty;
    public string TableNameFilter
    {
      get { return _tableNameFilter; }
      set
      {
        _tableNameFilter = value;
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(TableNameFilter)));
        UpdateFilters();
      }
    }
    string _tagFilter = string.Empty;
    public string TagFilter
    {
      get { return _tagFilter; }
      set
      {
        _tagFilter = value;
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(TagFilter)));
        UpdateFilters();
      }
    }

    public void Add(T item)
    {
      base.Add(item);
    }

    private void UpdateFilters()
    {
      // Each of the four tests covers a different empty or non-empty pair of filters, so exactly
      // one of them applies. Example: TableNameFilter "run" with TagFilter "" selects
      // TableNameFilterHandler, and an item whose TableName is "Runway" passes once both strings
      // are lowercased.
      if (!string.IsNullOrEmpty(TableNameFilter) && !string.IsNullOrEmpty(TagFilter))
        View.Filter = TableNameandTagFilterHandler;
      if (!string.IsNullOrEmpty(TableNameFilter) && string.IsNullOrEmpty(TagFilter))
        View.Filter = TableNameFilterHandler;
      if (!string.IsNullOrEmpty(TagFilter) && string.IsNullOrEmpty(TableNameFilter))
        View.Filter = TagFilterHandler;
      if (string.IsNullOrEmpty(TagFilter) && string.IsNullOrEmpty(TableNameFilter))
        View.Filter = null;
    }

    private bool TableNameFilterHandler(object obj)
    {
      ExtractionQueryViewModel item = obj as ExtractionQueryViewModel;
      if (item.TableName.ToLower().Contains(TableNameFilter.ToLower()))
        return true;
      else
        return false;
    }

    private bool TagFilterHandler(object obj)
    {
      ExtractionQueryViewModel item = obj as ExtractionQueryViewModel;
      if (item.Tag.ToLower().Contains(TagFilter.ToLower()))
        return true;
      else
        return false;
    }

    private bool TableNameandTagFilterHandler(object obj)
    {
      ExtractionQueryViewModel item = obj as ExtractionQueryViewModel;
      // Both substrings must match: TableName "Runway" with Tag "Obstacle" passes for the filters
      // "run" and "obs", but fails when the tag filter is "nav".
      if (item.TableName.ToLower().Contains(TableNameFilter.ToLower()) && item.Tag.ToLower().Contains(TagFilter.ToLower()))
        return true;
      else
        return false;
    }

    public void RemoveFilter()
    {
      View.Filter = null;
    }

    internal void RemoveExtraction(T query)
    {
      base.Remove(query);
    }
  }
}
