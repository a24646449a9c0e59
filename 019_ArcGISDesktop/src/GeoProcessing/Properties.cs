/*
 * Backs a properties tab that holds a checkable list of choices, an editable list of text entries
 * and an optional tool path. On the first activation, checkInit runs the supplied callback once so
 * it can fill the tab. Every activation then calls RefreshListItems. All commands can run only
 * while IsReady is true. Apply copies checked choice values into the entry list, Del and AddFields
 * edit it, and BrowseDialogToolPath sets ToolPath using ToolPathFilter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class MBProperties : ToolDialogPageViewModel.TabContent
  {
    /// <summary>
    /// Callback that checkInit calls at most once, passing this instance. When it is null,
    /// initialization is skipped.
    /// </summary>
    internal Action<MBProperties> _initalizeAsync;

    private ObservableCollection<Pair> _preconditions = new ObservableCollection<Pair>();
    private ObservableCollection<Pair> _listViewItems = new ObservableCollection<Pair>();

    private bool _isPopOpen;
    private bool _isInitialized;
    private string _toolPath;
    private string _toolPathFilter;
    private bool _isReady;

    public MBProperties(Action<MBProperties> onInitalizeAsync)
    {
      _initalizeAsync = onInitalizeAsync;

      Header = new PanelHeader
      {
        ID = "MBPropPane",
        Text = GpResources.toolDialog_PropertiesTab
      };
    }

    public override void OnActive()
    {
      checkInit();
      RefreshListItems();
    }

    public override object DataBinding { get { return this; } }

    private void checkInit()
    {
      if (_isInitialized)
        return;
      // The flag is set before the callback runs, so a callback that activates the tab again does
      // not rerun itself, and a callback that throws is not retried.
      _isInitialized = true;

      if (_initalizeAsync != null)
        _initalizeAsync(this);
    }

    public ObservableCollection<Pair> ChoiceList { get { return _preconditions; } }
    public ObservableCollection<Pair> ListViewItems { get { return _listViewItems; } }
    public bool IsPopOpen
    {
      get { return _isPopOpen; }
      set { SetProperty(ref _isPopOpen, value, () => IsPopOpen); }
    }

    public bool IsReady
    {
      get { return _isReady; }
      set { SetProperty(ref _isReady, value, () => IsReady); }
    }

    public ICommand OnApply
    {
      get
      {
        // Each read of the property builds a new command. Its can-execute check reads the _isReady
        // field.
        return new RelayCommand((o) =>
        {
          IsPopOpen = false;
          // Only Value is copied into a new Pair, so checked state stays in ChoiceList. Values
          // already in the list are added again. The refresh that follows drops empty rows,
          // including the placeholder blank row.
          foreach (var v in ChoiceList.Where(it => it.IsChecked))
            ListViewItems.Add(new Pair { Value = v.Value });
          RefreshListItems();
        }, () => _isReady, true, true);
      }
    }

    public ICommand OnCheckAll
    {
      get
      {
        return new RelayCommand((o) =>
        {
          // This toggles all choices: if any choice is unchecked, all become checked, and if all
          // are checked, all become unchecked. An empty ChoiceList is left as it is.
          var val = ChoiceList.Any(it => !it.IsChecked);
          foreach (var v in ChoiceList)
            v.IsChecked = val;
        }, () => _isReady, true, true);
      }
    }

    public ICommand OnDel
    {
      get
      {
        return new RelayCommand((o) =>
        {
          var itemToDel = o as Pair;
          // A parameter that is not a Pair is ignored.
          if (itemToDel == null) return;
          ListViewItems.Remove(itemToDel);
          RefreshListItems();
        }, () => _isReady, true, true);
      }
    }

    public ICommand AddFields
    {
      get
      {
        return new RelayCommand((o) =>
        {
          // The blank row is kept until a later refresh, such as LostFocusCommand, removes it if
          // it is still empty.
          ListViewItems.Add(new Pair());
        }, () => _isReady, true, true);
      }
    }

    public ICommand LostFocusCommand
    {
      get
      {
        return new RelayCommand((o) =>
        {
          RefreshListItems();
        }, () => _isReady, true, true);
      }
    }

    public ICommand BrowseDialogToolPath
    {
      get
      {
        return new RelayCommand((o) =>
        {
          ToolPath = ModelBuilderToolDialogViewModel.HandleAdvBrowse(_toolPathFilter);
        }, () => _isReady, true, true);
      }
    }

    public ICommand ToggleCmd
    {
      get
      {
        return new RelayCommand((o) =>
        {
          IsPopOpen = true;
        }, () => _isReady, true, true);
      }
    }

    public bool ShowToolPath { get; internal set; }

    public string ToolPath
    {
      get { return _toolPath; }
      internal set { SetProperty(ref _toolPath, value, () => ToolPath); }
    }

    public string ToolPathFilter
    {
      get { return _toolPathFilter; }
      internal set { SetProperty(ref _toolPathFilter, value, () => ToolPathFilter); }
    }

    internal void RefreshListItems()
    {
      // ToList takes a snapshot first, because removing items while enumerating the collection
      // would throw. Example: "a", "", null becomes "a", and "", "" becomes a single blank row.
      foreach (var s in ListViewItems.Where(s => string.IsNullOrEmpty(s.Value)).ToList())
        ListViewItems.Remove(s);
      if (ListViewItems.Count == 0)
        ListViewItems.Add(new Pair());
    }
  }

  internal class Pair : PropertyChangedBase
  {
    /// <summary>
    /// Writing this internal field directly bypasses the change notification that IsChecked raises.
    /// </summary>
    internal bool _isChecked = false;
    private string _textVal;

    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, () => IsChecked); }
    }
    public string Value
    {
      get { return _textVal; }
      set { SetProperty(ref _textVal, value, () => Value); }
    }
    public override string ToString()
    {
      return _textVal;
    }
  }

}
