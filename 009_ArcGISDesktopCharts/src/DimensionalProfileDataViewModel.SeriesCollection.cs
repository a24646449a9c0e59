/*
 * Manages the editable series grids of a dimensional profile chart's data properties: an outer
 * collection of series lists, a second flat list (SeriesCollection1), and per-row colour editing.
 * Collection and item handlers attach and detach series PropertyChanged events, count a change
 * only when a removed or added row has a non-empty Value, and then call UpdateChartProperties,
 * which most paths skip while change detection is on. Each row's value list is paged: a load-more
 * entry at its end is replaced by the next _pageSize items from the variables, bands or dimension
 * values that match the plot type. Dimension names and values are read from _multidimensionalInfo,
 * whose property sets are keyed as a name or as name;description.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
  internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Expects a tuple of dragged rows and a drop index; any other sender returns with no change.
    /// Each dragged series is looked up in every inner list, and the list that holds it is
    /// reordered in place with Move. Move raises a Move change, which OnSeriesCollectionChanged
    /// refreshes even under change detection. Exceptions are only traced, so a failed drop keeps
    /// any moves already made.
    /// </summary>
    private void OnSeriesDragDrop(object sender)
    {
      try
      {
        Tuple<List<IDataGridInfo>, int?> tuple = sender as Tuple<List<IDataGridInfo>, int?>;
        if (tuple == null)
        {
          return;
        }
        foreach (Series series in tuple.Item1)
        {
          foreach (ObservableCollection<Series> observableCollection in SeriesCollection)
          {
            if (observableCollection.Contains(series))
            {
              int newIndex = tuple.Item2.Value;
              int oldIndex = observableCollection.IndexOf(series);
              // A target on the last row or past the end is clamped to Count - 2, so the item lands
              // above the last row; with 5 rows, a drop at index 5 moves it to index 3.
              if (newIndex >= observableCollection.Count - 1)
              {
                newIndex = observableCollection.Count - 2;
              }
              observableCollection.Move(oldIndex, newIndex);
            }
          }
        }
        // Raised once after all moves so bindings on the outer collection refresh, even though its
        // reference is unchanged.
        NotifyPropertyChanged("SeriesCollection");
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : end ---");
      }
    }
    public ObservableCollection<ObservableCollection<Series>> SeriesCollection
    {
      get
      {
        return _seriesCollection;
      }
      set
      {
        SetProperty(ref _seriesCollection, value, () => SeriesCollection);
      }
    }

    /// <summary>
    /// The header text follows PlotType: Variable, Band and Dimension each map to a resource
    /// string, and every other plot type yields null.
    /// </summary>
    public string ValueColumnHeader
    {
      get
      {
        if (PlotType == ChartDimensionalProfilePlotType.Variable)
        {
          return Charts.LocalResources.ChartPaneRes.HeaderVariable;
        }
        if (PlotType == ChartDimensionalProfilePlotType.Band)
        {
          return Charts.LocalResources.ChartPaneRes.HeaderBand;
        }
        if (PlotType == ChartDimensionalProfilePlotType.Dimension)
        {
          return Charts.LocalResources.ChartPaneRes.HeaderValues;
        }
        return null;
      }
    }

    public ICommand ColorClickedCommand { get; set; }

    /// <summary>
    /// The sender is an object array holding the series row first and the clicked element second.
    /// The row is kept in _colorItem so the picker's later Color assignment knows which row to
    /// restyle. The popup flag is set to false and then true so that a change is raised and the
    /// popup reopens, even if it was already showing.
    /// </summary>
    private void OnColorClicked(object sender)
    {
      object[] items = (object[])sender;
      _colorItem = items[0] as Series;
      if (_colorItem == null)
      {
        return;
      }
      // _color is written directly and announced by hand so the picker opens on the row's current
      // colour without running the Color setter's close-and-apply path.
      _color = SymbolUtil.GetColor(_colorItem.Symbol.Symbol, false);
      NotifyPropertyChanged("Color");
      ColorButton = items[1] as UIElement;
      ShowColorPickerPopup = false;
      ShowColorPickerPopup = true;
    }

    public UIElement ColorButton
    {
      get
      {
        return _colorButton;
      }
      set
      {
        SetProperty<UIElement>(ref _colorButton, value, () => ColorButton);
      }
    }

    public bool ShowColorPickerPopup
    {
      get
      {
        return _bShowColorPickerPopup;
      }
      set
      {
        SetProperty<bool>(ref _bShowColorPickerPopup, value, () => ShowColorPickerPopup);
      }
    }

    public CIMColor Color
    {
      get
      {
        return _color;
      }
      set
      {
        // Only a change reported by SetProperty closes the popup and applies the colour, so
        // picking the same colour again leaves the row as it is.
        if (SetProperty<CIMColor>(ref _color, value, () => Color))
        {
          ShowColorPickerPopup = false;
          OnColorPickerPopupClosed();
        }
      }
    }

    /// <summary>
    /// The symbol is rebuilt with the chosen colour and the row's current width, then assigned back
    /// to the remembered row. OnSeriesItemChanged treats a Symbol property change as a styling edit
    /// and refreshes the chart even under change detection. With no remembered row, nothing
    /// happens.
    /// </summary>
    private async void OnColorPickerPopupClosed()
    {
      if (_colorItem == null)
      {
        return;
      }
      CIMSymbolReference symbol = await ChartUtils.GetSymbol(_colorItem.Symbol.Symbol, Color, _colorItem.Width);
      _colorItem.Symbol = symbol;
    }

    /// <summary>
    /// Serves both the outer collection, whose items are series lists, and each inner list, whose
    /// items are Series, and tells them apart by type. A removed list loses this handler and each
    /// of its series loses the item handler; a removed series loses its item handler. An added
    /// series gains the item handler, but an added list is only scanned for values and gets no
    /// handlers here. Rows with an empty Value never cause a refresh.
    /// </summary>
    private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      bool bUpdateSeriesCollection = false;
      if (e.OldItems != null)
      {
        foreach (object oldItem in e.OldItems)
        {
          ObservableCollection<Series> seriesList = oldItem as ObservableCollection<Series>;
          Series series = oldItem as Series;
          if (seriesList != null)
          {
            seriesList.CollectionChanged -= OnSeriesCollectionChanged;
            foreach (Series s in seriesList)
            {
              s.PropertyChanged -= OnSeriesItemChanged;
              if (!string.IsNullOrEmpty(s.Value))
              {
                bUpdateSeriesCollection = true;
              }
            }
          }
          else if (series != null)
          {
            series.PropertyChanged -= OnSeriesItemChanged;
            if (!string.IsNullOrEmpty(series.Value))
            {
              bUpdateSeriesCollection = true;
            }
          }
        }
      }

      if (e.NewItems != null)
      {
        foreach (object item in e.NewItems)
        {
          ObservableCollection<Series> seriesList = item as ObservableCollection<Series>;
          Series series = item as Series;
          
          if (seriesList != null)
          {
            foreach (Series s in seriesList)
            {
              if (!string.IsNullOrEmpty(s.Value))
              {
                bUpdateSeriesCollection = true;
              }
            }
          }
          else if (series != null)
          {
            series.PropertyChanged += OnSeriesItemChanged;
            
            if (!string.IsNullOrEmpty(series.Value))
            {
              bUpdateSeriesCollection = true;
            }
          }
        }
      }

      if (false == bUpdateSeriesCollection)
      {
        return;
      }
      NotifyPropertyChanged("SeriesCollection");
      // A Move only reorders rows, so it refreshes with false as the first argument even under
      // change detection. Adds, removes and resets pass true and are skipped under change
      // detection. Before the view model is initialised, nothing is refreshed.
      if (e.Action != NotifyCollectionChangedAction.Move)
      {
        if (ViewModelInitialized)
        {
          if (!this.IsChangeDetection)
          {
            UpdateChartProperties(true, false);
          }
        }
      }
      else if (ViewModelInitialized)
      {
        UpdateChartProperties(false, false);
      }
    }

    private async void OnSeriesItemChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every item change re-announces the outer collection first. Selection, image and tooltip
      // changes then stop without a chart update.
      this.NotifyPropertyChanged(() => SeriesCollection);

      if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage" || e.PropertyName == "ColorToolTip")
      {
        return;
      }
      Series series = sender as Series;

      // A value that is not offered in the row's list is cleared with the handler detached, so the
      // clearing does not re-enter this method; the row stays blank and no update follows.
      if (series.ValueList.Contains(series.Value) == false)
      {
        series.PropertyChanged -= OnSeriesItemChanged;
        series.Value = string.Empty;
        series.PropertyChanged += OnSeriesItemChanged;
        return;
      }

      // Outside dimension-profile mode, a fresh blank row is appended to any list whose rows all
      // hold a value, so one empty row stays available for the next entry. No row is added when
      // PlotTypeSelectedIndex is 1.
      foreach (ObservableCollection<Series> seriesList in SeriesCollection)
      {
        if (!IsDimensionProfile)
        {
          if (seriesList.All((Series si) => si.Value.Length != 0) && PlotTypeSelectedIndex != 1)
          {
            AddNewSeries(seriesList, string.Empty, string.Empty, null);
          }
        }
      }

      if (PlotType == ChartDimensionalProfilePlotType.Variable)
      {
        // dictionary is the same instance as _dimensions, so entries are added in place. The blank
        // entry added when it is empty keeps index 0 as the no-selection choice, as
        // UpdateDimensions does.
        Dictionary<string, string> dictionary = _dimensions;
        if (dictionary.Count == 0)
        {
          dictionary.Add(string.Empty, string.Empty);
        }
        // Only pairs not yet present are added, which keeps the existing order and the blank entry
        // at index 0.
        foreach (var item in QueryDimensions(series.Value).Where((KeyValuePair<string, string> i) => !dictionary.Contains(i)))
        {
          dictionary.Add(item.Key, item.Value);
        }
        _dimensions = dictionary;
        NotifyPropertyChanged(() => Dimensions);
        if (Dimensions.Count > 1)
        {
          // Index 0 is the blank entry, so with nothing real selected the default dimension is
          // chosen, but only if GetDefaultDimension returns both a name and a description. The
          // position of its key in Dimensions becomes the selection.
          if (DimensionSelectedIndex < 1)
          {
            GetDefaultDimension(out string dimName, out string dimDesc);
            if (!string.IsNullOrEmpty(dimName) && !string.IsNullOrEmpty(dimDesc))
            {
              DimensionSelectedIndex = Dimensions.IndexOf((from it in _dimensions
                                                           where it.Key == dimName && it.Value == dimDesc
                                                           select it).FirstOrDefault().Key);
            }
          }

          // On a Value change, the values of the selected dimension for the newly chosen variable
          // are appended to the existing ones and made distinct in first-seen order. Every row of
          // SeriesCollection1 then shares that one collection, so the Contains check stops the
          // load-more entry from being added more than once.
          if (e.PropertyName == "Value")
          {
            var newDimensionValuesList = new List<string>(_dimensionValues);

            newDimensionValuesList.AddRange(QueryDimensionValues(series.Value, Dimensions.ElementAt(DimensionSelectedIndex)));
            _dimensionValues = new ObservableCollection<string>(newDimensionValuesList.Distinct());

            foreach (Series s in SeriesCollection1)
            {
              s.ValueList = _dimensionValues;
              if (series.ValueIndex < _dimensionValues.Count() && !s.ValueList.Contains(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore))
              {
                s.ValueList.Add(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
              }
            }
            NotifyPropertyChanged(() => SeriesCollection1);
          }
        }
        NotifyPropertyChanged(() => IsDimensionVisible);
        NotifyPropertyChanged(() => IsDimensionValuesVisible);
      }
      if (e.PropertyName == "Value")
      {
        // Picking the load-more entry pages the list: the entry is removed, the next page of the
        // source for this plot type is appended, and the entry is added back only while source
        // items remain. With 25 bands, _pageSize 10 and ValueIndex 20, Take yields items 20 to 24,
        // ValueIndex becomes 30, and because 30 is not below 25 no load-more entry is added back.
        if (series.Value == Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore)
        {
          // The range is taken before ValueIndex advances. With ValueIndex 10 and _pageSize 10,
          // the range is 10..20 (end exclusive) and ValueIndex becomes 20.
          System.Range currentIndex = new System.Range(new System.Index(series.ValueIndex), new System.Index(series.ValueIndex + _pageSize));
          series.ValueIndex = series.ValueIndex + _pageSize;

          List<string> newValueList = series.ValueList.ToList();
          newValueList.Remove(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
          if (PlotType == ChartDimensionalProfilePlotType.Variable || PlotType == ChartDimensionalProfilePlotType.CreateMap)
          {
            newValueList.AddRange(Variables.Take(currentIndex));
            if (series.ValueIndex < Variables.Count())
            {
              newValueList.Add(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
            }
          }
          else if (PlotType == ChartDimensionalProfilePlotType.Band || PlotType == ChartDimensionalProfilePlotType.LastBand || PlotType == ChartDimensionalProfilePlotType.LayerName)
          {
            newValueList.AddRange(_bands.Take(currentIndex));
            if (series.ValueIndex < _bands.Count())
            {
              newValueList.Add(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
            }
          }
          else if (PlotType == ChartDimensionalProfilePlotType.Dimension)
          {
            newValueList.AddRange(_dimensionValues.Take(currentIndex));
            if (series.ValueIndex < _dimensionValues.Count())
            {
              newValueList.Add(Charts.LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
            }
          }
          series.ValueList = new ObservableCollection<string>(newValueList);
          // The row's value becomes the second-to-last entry. That is the last new item when the
          // load-more entry was added back, or the item before the last when it was not.
          series.Value = series.ValueList.ElementAtOrDefault(series.ValueList.Count - 2);
        }

        // Label mirrors Value, and the handler is detached so that the Label change is not handled
        // as a separate edit.
        series.PropertyChanged -= OnSeriesItemChanged;
        series.Label = series.Value;
        series.PropertyChanged += OnSeriesItemChanged;

        // For Transect, Variable and CreateMap plots, every row of every list is checked one await
        // at a time. In dimension-profile mode the check also receives the field name of the
        // selected x-axis entry. If any row exceeds the limit, the transpose message is shown;
        // otherwise the message is cleared.
        var bExceedsMaxSlices = false;
        if (PlotType == ChartDimensionalProfilePlotType.Transect || PlotType == ChartDimensionalProfilePlotType.Variable ||
          PlotType == ChartDimensionalProfilePlotType.CreateMap)
        {
          foreach (ObservableCollection<Series> seriesList in SeriesCollection)
          {
            foreach (Series si in seriesList)
            {
              if (IsDimensionProfile)
              {
                if (await ExceedsMaxSlices(si.Value, XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName))
                  bExceedsMaxSlices = true;
              }
              else if (await ExceedsMaxSlices(si.Value, null))
                bExceedsMaxSlices = true;
            }
          }
        }

        if (bExceedsMaxSlices)
        {
          MessageLabelText = Charts.LocalResources.ChartPaneRes.DimensionalProfileTranspose;
        }
        else
        {
          MessageLabelText = string.Empty;
        }
      }
      // Symbol, width and label edits refresh with false as the first argument and run even under
      // change detection. Any other property refreshes with true, and only when change detection
      // is off. The second argument is false only for Value, so on the styling branch it is always
      // true.
      if (e.PropertyName == "Symbol" || e.PropertyName == "Width" || e.PropertyName == "Label")
      {
        UpdateChartProperties(false, e.PropertyName != "Value");
        return;
      }
      if (!IsChangeDetection)
      {
        UpdateChartProperties(true, e.PropertyName != "Value");
      }
    }

    /// <summary>
    /// Runs only for Band plots or under change detection. _bands is rebuilt from _bandNames with a
    /// blank entry first, and every row of every list receives that single shared collection as its
    /// value list.
    /// </summary>
    private void UpdateBands()
    {
      if (this.PlotType != ChartDimensionalProfilePlotType.Band
        && !this.IsChangeDetection)
      {
        return;
      }
      var intProject = Project.Current as IInternalProject;
      // ReSharper disable once UnusedVariable
      var currentProject = intProject.ID;
      _bands = new ObservableCollection<string>(_bandNames);
      _bands.Insert(0, string.Empty);
      foreach (ObservableCollection<Series> seriesList in SeriesCollection)
      {
        foreach (Series si in seriesList)
        {
          si.ValueList = _bands;
        }
      }
      NotifyPropertyChanged(() => SeriesCollection);
    }

    /// <summary>
    /// Rebuilds _dimensions for the variable at VariableSelectedIndex. The property-set key is the
    /// variable name, with ;description appended when a description exists. If the variable or its
    /// property set is missing, _dimensions is left unchanged.
    /// </summary>
    private void UpdateDimensions()
    {
      VariableInfo variableInfo = _variables.ElementAtOrDefault(VariableSelectedIndex);
      if (variableInfo == null)
      {
        return;
      }
      string variableKey = variableInfo.Name;
      if (!string.IsNullOrEmpty(variableInfo.Description))
      {
        variableKey = variableKey + ";" + variableInfo.Description;
      }
      INativePropertySet nativePropertySet = _multidimensionalInfo.GetValue(variableKey) as INativePropertySet;
      if (nativePropertySet == null)
      {
        return;
      }
      _dimensions = new Dictionary<string, string>();
      _dimensions.Add(string.Empty, string.Empty);
      for (int i = 0; i < nativePropertySet.Count(); i++)
      {
        nativePropertySet.GetKeyValue(i, out string key, out object _);
        // Each dimension key is split on ';' into a name and an optional description; for example,
        // "depth;meters" gives the name depth and the description meters.
        string[] keyParts = key.Split(';');
        _dimensions.Add(keyParts[0], (keyParts.Length > 1 ? keyParts[1] : string.Empty));
      }
      NotifyPropertyChanged(() => Dimensions);
      // Uses the same default-dimension rule as OnSeriesItemChanged, applied only when a real
      // dimension exists and only the blank entry or nothing is selected.
      if ((Dimensions.Count > 1) && (DimensionSelectedIndex < 1))
      {
        GetDefaultDimension(out string dimName, out string dimDesc);
        if (!string.IsNullOrEmpty(dimName) && !string.IsNullOrEmpty(dimDesc))
        {
          DimensionSelectedIndex = Dimensions.IndexOf((from it in _dimensions
                                                       where it.Key == dimName && it.Value == dimDesc
                                                       select it).FirstOrDefault().Key);
        }
      }
    }

    /// <summary>
    /// Returns the name-to-description map of a variable's dimensions, without the blank entry that
    /// _dimensions carries. The caller passes the plain variable name, and the description suffix
    /// is added here. An empty name, a missing property set, or any exception during lookup or
    /// reading yields an empty dictionary.
    /// </summary>
    private Dictionary<string, string> QueryDimensions(string variable)
    {
      try
      {
        if (string.IsNullOrEmpty(variable))
        {
          return new Dictionary<string, string>();
        }
        VariableInfo variableInfo = (from it in _variables
                                     where it.Name == variable
                                     select it).FirstOrDefault();
        if (!string.IsNullOrEmpty(variableInfo.Description))
        {
          variable = variable + ";" + variableInfo.Description;
        }
        INativePropertySet nativePropertySet = _multidimensionalInfo.GetValue(variable) as INativePropertySet;
        if (nativePropertySet == null)
        {
          return new Dictionary<string, string>();
        }
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        for (int i = 0; i < nativePropertySet.Count(); i++)
        {
          nativePropertySet.GetKeyValue(i, out string key, out object _);
          string[] keyParts = key.Split(';');
          dictionary.Add(keyParts[0], keyParts.Length > 1 ? keyParts[1] : string.Empty);
        }
        return dictionary;

      }
      catch
      {
        return new Dictionary<string, string>();
      }        
    }

    /// <summary>
    /// Rebuilds _dimensionValues as a blank entry followed by each value of the selected dimension
    /// of the selected variable, formatted with double.ToString. Every early return leaves just the
    /// blank entry. The dimension name and description are taken by position from _dimensions' keys
    /// and values at DimensionSelectedIndex.
    /// </summary>
    private void UpdateDimensionValues()
    {
      _dimensionValues = new ObservableCollection<string>();
      _dimensionValues.Add(string.Empty);
      VariableInfo variableInfo = _variables.ElementAtOrDefault(VariableSelectedIndex);
      if (variableInfo == null)
      {
        return;
      }
      string variableKey = variableInfo.Name;
      if (!string.IsNullOrEmpty(variableInfo.Description))
      {
        variableKey = variableKey + ";" + variableInfo.Description;
      }
      INativePropertySet nativePropertySet = _multidimensionalInfo.GetValue(variableKey) as INativePropertySet;
      if (nativePropertySet == null)
      {
        return;
      }
      string dimensionKey = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);
      if (dimensionKey == null)
      {
        return;
      }
      string value = _dimensions.Values.ToList().ElementAtOrDefault(DimensionSelectedIndex);
      if (!string.IsNullOrEmpty(value))
      {
        dimensionKey = dimensionKey + ";" + value;
      }
      // The property set holds each dimension's values as a double array under the dimension's
      // name or name;description key.
      double[] values = (double[])nativePropertySet.GetValue(dimensionKey);
      if (values == null)
      {
        return;
      }
      _dimensionValues = new ObservableCollection<string>();
      _dimensionValues.Add(string.Empty);
      foreach (double it in values)
      {
        _dimensionValues.Add(it.ToString());
      }

      // Only Dimension plots put these values into the rows. The item handler is detached around
      // each assignment so that the new list is not handled as an edit.
      if (_plotType == ChartDimensionalProfilePlotType.Dimension)
      {
        foreach (ObservableCollection<Series> seriesList in SeriesCollection)
        {
          foreach (Series si in seriesList)
          {
            si.PropertyChanged -= OnSeriesItemChanged;
            si.ValueList = _dimensionValues;
            si.PropertyChanged += OnSeriesItemChanged;
          }
        }
      }
      NotifyPropertyChanged(() => SeriesCollection);
    }

    /// <summary>
    /// Returns a variable's distinct values for one dimension in first-seen order, with no blank
    /// entry. Missing info or an empty argument returns an empty collection. The description is
    /// first looked up in _dimensions; if that key finds no array, the variable's own dimensions
    /// are queried for a description and the lookup is tried once more.
    /// </summary>
    private ObservableCollection<string> QueryDimensionValues(string variable, string dimension)
    {
      if (_multidimensionalInfo == null || string.IsNullOrEmpty(variable) || string.IsNullOrEmpty(dimension))
      {
        return new ObservableCollection<string>();
      }
      VariableInfo variableInfo = (from it in _variables
                                   where it.Name == variable
                                   select it).FirstOrDefault();
      if (!string.IsNullOrEmpty(variableInfo.Description))
      {
        variable = variable + ";" + variableInfo.Description;
      }
      INativePropertySet nativePropertySet = _multidimensionalInfo.GetValue(variable) as INativePropertySet;
      if (nativePropertySet == null)
      {
        return new ObservableCollection<string>();
      }
      _dimensions.TryGetValue(dimension, out string value);
      if (!string.IsNullOrEmpty(value))
      {
        dimension = dimension + ";" + value;
      }
      double[] array = (double[])nativePropertySet.GetValue(dimension);
      if (array == null)
      {
        QueryDimensions(variableInfo.Name).TryGetValue(dimension, out value);
        if (!string.IsNullOrEmpty(value))
        {
          dimension = dimension + ";" + value;
        }
        array = (double[])nativePropertySet.GetValue(dimension);
        if (array == null)
        {
          return new ObservableCollection<string>();
        }
      }
      ObservableCollection<string> collection = new ObservableCollection<string>();
      foreach (double d in array)
      {
        // Duplicates are found by comparing the formatted strings, so two doubles that format the
        // same way are merged into one entry.
        if (!collection.Contains(d.ToString()))
          collection.Add(d.ToString());
      }
      return collection;
    }

    /// <summary>
    /// The flat list's add button is enabled only when the list exists, is empty, and
    /// PlotTypeSelectedIndex is 1.
    /// </summary>
    public bool IsAddSeriesEnabled1
    {
      get
      {
        if (SeriesCollection1 == null)
        {
          return false;
        }
        if ((SeriesCollection1.Count == 0) && (PlotTypeSelectedIndex == 1))
        {
          return true;
        }
        return false;
      }
    }

    public ICommand AddSeriesCommand1 { get; private set; }

    /// <summary>
    /// The command parameter must be a series list. One blank row is appended to it, and the flat
    /// list is then re-announced.
    /// </summary>
    private void OnAddSeries1(object sender)
    {
      if (sender == null)
      {
        return;
      }
      ObservableCollection<Series> series = sender as ObservableCollection<Series>;
      if (series == null)
      {
        return;
      }
      AddNewSeries1(series, string.Empty, string.Empty, null);
      NotifyPropertyChanged(() => SeriesCollection1);
    }

    public ICommand DeleteSeriesCommand1 { get; private set; }

    /// <summary>
    /// Removes the rows selected in the given list by replacing SeriesCollection1 with a new
    /// collection. The old collection's handler and each row's item handler are detached first, and
    /// are attached again to the new instance afterwards. If nothing is left, the list is refilled
    /// with a row set to GetDefaultDimensionValue's pick from _dimensionValues, followed by a blank
    /// row.
    /// </summary>
    private void OnDeleteSeries1(object sender)
    {
      try
      {
        if (sender == null)
        {
          return;
        }
        ObservableCollection<Series> series = sender as ObservableCollection<Series>;
        if (series == null)
        {
          return;
        }
        IEnumerable<Series> selectedSeries = from it in series
                                         where it.IsSelected
                                         select it;
        SeriesCollection1.CollectionChanged -= OnSeriesCollectionChanged1;
        foreach (Series s in SeriesCollection1)
        {
          s.PropertyChanged -= OnSeriesItemChanged1;
        }
        SeriesCollection1 = new ObservableCollection<Series>(SeriesCollection1.Except(selectedSeries));
        if (SeriesCollection1.Count == 0)
        {
          string defaultDimensionValue = GetDefaultDimensionValue(_dimensionValues.ToList());
          AddNewSeries1(SeriesCollection1, defaultDimensionValue, defaultDimensionValue, null);
          AddNewSeries1(SeriesCollection1, string.Empty, string.Empty, null);
        }
        SeriesCollection1.CollectionChanged += OnSeriesCollectionChanged1;
        foreach (Series s in SeriesCollection1)
        {
          s.PropertyChanged += OnSeriesItemChanged1;
        }
        // If no valued rows remain, the refresh passes true and is skipped under change detection.
        // Otherwise it passes false and runs regardless.
        bool noValues = true;
        if ((from it in SeriesCollection1
             where !string.IsNullOrEmpty(it.Value)
             select it).Count() > 0)
        {
          noValues = false;
        }
        NotifyPropertyChanged(() => SeriesCollection1);
        if (noValues)
        {
          if (!IsChangeDetection)
          {
            UpdateChartProperties(true, true);
          }
          return;
        }
        UpdateChartProperties(false, true);
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteSeries : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteSeries : end ---");
      }
    }

    public ICommand MoveUpSeriesCommand1 { get; private set; }

    /// <summary>
    /// Moves each selected row one place up, from top to bottom, so adjacent selected rows keep
    /// their order. For example, with rows 1 and 2 selected, row 1 moves to 0 first, then row 2
    /// moves to 1. Exceptions are only traced.
    /// </summary>
    private void OnMoveUpSeries1(object sender)
    {
      try
      {
        if (sender == null)
        {
          return;
        }
        ObservableCollection<Series> seriesList = sender as ObservableCollection<Series>;
        if (seriesList == null)
        {
          return;
        }
        // Materialised with ToList so the selection is fixed before the moves reorder the list.
        List<Series> selectedSeries = (from si in seriesList
                             where si.IsSelected
                             select si).ToList();
        if (selectedSeries.Count() == 0)
        {
          return;
        }
        foreach (Series series in selectedSeries)
        {
          int oldIndex = seriesList.IndexOf(series);
          seriesList.Move(oldIndex, oldIndex - 1);
        }
        NotifyPropertyChanged(() => SeriesCollection1);
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpSeries : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpSeries : end ---");
      }
    }

    public ICommand MoveDownSeriesCommand1 { get; private set; }

    private void OnMoveDownSeries1(object sender)
    {
      try
      {
        if (sender == null)
        {
          return;
        }
        ObservableCollection<Series> seriesList = sender as ObservableCollection<Series>;
        if (seriesList == null)
        {
          return;
        }
        // This is a lazy query. Count re-reads the list, and Reverse buffers the selection when
        // the loop begins, before any row moves.
        IEnumerable<Series> selectedSeries = from si in seriesList
                                         where si.IsSelected
                                         select si;
        if (selectedSeries.Count() == 0)
        {
          return;
        }
        // Bottom-up order keeps adjacent selected rows in sequence: with rows 2 and 3 selected,
        // row 3 moves to 4 first, then row 2 moves to 3.
        foreach (Series series in selectedSeries.Reverse())
        {
          int oldIndex = seriesList.IndexOf(series);
          seriesList.Move(oldIndex, oldIndex + 1);
        }
        NotifyPropertyChanged(() => SeriesCollection1);
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownSeries : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownSeries : end ---");
      }
    }

    /// <summary>
    /// Command for resetting the flat series list; its private setter means only this class can
    /// assign it.
    /// </summary>
    public ICommand ResetSeriesCommand1 { get; private set; }
  }
}
