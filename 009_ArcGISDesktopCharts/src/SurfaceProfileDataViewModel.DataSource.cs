/*
 * Keeps the surface profile's map locations, drawn as overlay graphics, in step with the chart,
 * and builds the default chart series for the selected data source. Adding a location draws its
 * graphic and numbers its label. Later edits to a location either refresh the chart's data, redraw
 * the graphic, or restyle the chart, depending on the property that changed. Choosing a source
 * type clears the locations and rebuilds the series from per-URI lookups of dimension, StdTime and
 * band values. The remaining helpers pick default variables, dimensions, bands and dimension
 * values from those lookups, from the multidimensional JSON info and from the active slice
 * definition.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts {
  internal partial class SurfaceProfileDataViewModel : ChartViewModelBase {
    #region Property
    #region Location Collection and Toolbar

    /// <summary>
    /// Handles additions, removals and reorders of the location list, detaching removed items and
    /// refreshing the chart only after the view model is initialized.
    /// </summary>
    void OnLocationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      // A Move reports the same still-present item in OldItems, so unsubscribing or removing its
      // graphic on a move would leave a listed location with no handler and no overlay.
      if (e.Action != NotifyCollectionChangedAction.Move && e.OldItems != null) {
        //Fix bug#3464 Memory will not get released if a LocationCollection item is removed
        foreach (Location item in e.OldItems) {
          item.PropertyChanged -= OnLocationItemChanged;
          SketchToolset.RemoveOverlayGraphic(item.ID);
        }
      }
      if (e.OldItems != null || e.NewItems != null) {
        NotifyPropertyChanged("LocationCollection");
        // All returns true on an empty list, so clearing every location leaves the select-all box
        // checked.
        IsSelectAllLocationsChecked = LocationCollection.All(it => it.IsEnabled);
        if (e.OldItems != null || e.NewItems != null) {
          // Adding or removing a location passes true as the first argument, the same value the
          // item handler uses for geometry changes; a pure reorder passes false.
          if (e.Action != NotifyCollectionChangedAction.Move) {
            if (ViewModelInitialized) UpdateChartProperties(true, false);
          } else if (ViewModelInitialized) {
            UpdateChartProperties(false, false);
          }
        }
      }
    }
    /// <summary>
    /// Draws the location's overlay graphic and stores the returned ID, which the hide call below
    /// and every later show, hide or remove call depend on, so the ID must be set before anything
    /// else uses it.
    /// </summary>
    async Task InitializeLocation(Location loc) {
      var graphic = await ChartUtils.GetSymbol(loc.MapSymbol.Symbol);
      loc.ID = await SketchToolset.AddOverlayGraphicAsync(loc.Geometry, graphic);
      loc.OriginalLabel = string.Format(ChartPaneRes.SurfaceProfileLine, _locationIndex);
      //Workaround to fix the issue that if the label is "Line xx"
      var reg = new Regex(@"^" + ChartPaneRes.SurfaceProfileLine + @"\s\d*$");
      // A user-typed label is kept; only an empty label or one matching the generated pattern is
      // renumbered with the current index, so a location gets a fresh number when it is
      // initialized again.
      if (string.IsNullOrEmpty(loc.Label) || reg.Match(loc.Label).Success) {
        loc.Label = string.Format(ChartPaneRes.SurfaceProfileLine, _locationIndex);
      }
      // Disabled locations are drawn and then hidden at once, so enabling them later only needs
      // ShowOverlayGraphicAsync rather than a new graphic.
      if (!loc.IsEnabled)  {
        SketchToolset.HideOverlayGraphic(loc.ID);
      }
      loc.PropertyChanged += OnLocationItemChanged;
      // Both counters advance once per initialized location and are reset to their starting values
      // when the source type changes.
      _locationIndex++;
      _locationColorIndex++;
    }
    /// <summary>
    /// Raises the collection notification for every property change, including the ignored image
    /// and selection ones, then sends the rest to one of three paths: a data refresh, a rebuilt map
    /// graphic, or a symbol refresh.
    /// </summary>
    async void OnLocationItemChanged(object sender, PropertyChangedEventArgs e) {
      NotifyPropertyChanged("LocationCollection");
      //Fix bug Fix bug#3597 - Accidental input leads to property changes, which leads to the program calling AddOverlayGraphic too frequently
      if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage" || e.PropertyName == "MapSymbolImage")
        return;
      var loc = sender as Location;
      if (e.PropertyName == "IsEnabled") {
        if (loc.IsEnabled) {
          await SketchToolset.ShowOverlayGraphicAsync(loc.ID);
        } else {
          SketchToolset.HideOverlayGraphic(loc.ID);
        }
      }
      //Fix Bug#3067 In Surface Profile some operation didn't need to update select all label
      IsSelectAllLocationsChecked = LocationCollection.All(it => it.IsEnabled);
      // Any property not listed here, such as a geometry change, takes the full refresh with both
      // arguments true.
      if (e.PropertyName != "Symbol" && e.PropertyName != "MapSymbol" &&
          e.PropertyName != "SizeEnabled" && e.PropertyName != "Size" &&
          e.PropertyName != "MapSize" && e.PropertyName != "Label" && e.PropertyName != "IsEnabled") {
        UpdateChartProperties(true, true);//Add and remove a location, or change the geometry of the location 
      } else if (e.PropertyName == "MapSize") {
        var graphic = await ChartUtils.GetSymbol(loc.MapSymbol.Symbol, loc.MapSymbol.Symbol.GetColor(), loc.MapSize);
        SketchToolset.RemoveOverlayGraphic(loc.ID);
        loc.ID = await SketchToolset.AddOverlayGraphicAsync(loc.Geometry, graphic);
      } else {
        // Turning size on while the size is 0 sets it to 1, so an enabled size never starts at
        // zero.
        if (e.PropertyName == "SizeEnabled" && loc.Size == 0d)
          loc.Size = 1d;
        if (e.PropertyName == "Symbol" || e.PropertyName == "MapSymbol")
          await UpdateSymbolImage(loc);
        UpdateChartProperties(false, true);//Change the symbol of the location
      }
    }
    #endregion

    #region commands
    public ICommand SelectAllLocationsCommand { get; set; }

    /// <summary>
    /// The command parameter is cast straight to bool, so it must be a boxed bool; each location's
    /// IsEnabled change then runs through OnLocationItemChanged and shows or hides its graphic.
    /// </summary>
    void OnSelectAllLocationsChanged(object isChecked) {
      foreach (var location in LocationCollection) {
        location.IsEnabled = (bool)isChecked;
      }
      NotifyPropertyChanged("LocationCollection");
    }
    #endregion


    #region notification label
    public bool IsMessageLabelVisible {
      get { return _isMessageLabelVisible; }
      set {
        SetProperty(ref _isMessageLabelVisible, value,
                    () => IsMessageLabelVisible);
      }
    }

    /// <summary>
    /// Setting the text also drives visibility: a null or empty text hides the label, any other
    /// text shows it.
    /// </summary>
    public string MessageLabelText {
      get { return _messageLabelText; }
      set {
        SetProperty(ref _messageLabelText, value,
                    () => MessageLabelText);
        IsMessageLabelVisible = !string.IsNullOrEmpty(MessageLabelText);
      }
    }
    #endregion

    #region Data Source

    /// <summary>
    /// Source type keys that start with "dummy" are kept in the map but never offered in the list.
    /// </summary>
    public List<string> SourceTypes {
      get {
        return _sourceTypes.Keys.Where(it => !it.StartsWith("dummy")).ToList();
      }
    }

    /// <summary>
    /// Setting the index always clears the locations and resets the label and color counters, even
    /// before initialization; series are rebuilt only once the view model is initialized.
    /// </summary>
    public int SourceTypeSelectedIndex {
      get { return _sourceTypeSelectedIndex; }
      set {
        ClearLocationCollection();
        UpdateLocationToolbarState();
        SetProperty(ref _sourceTypeSelectedIndex, value,
                    () => SourceTypeSelectedIndex);
        if (ViewModelInitialized) {
          LocationSize = 0;
          SeriesWidth = 1;
        }

        _locationIndex = _profileIndex = 1;
        _locationColorIndex = _lineColorIndex = 0;
        if (ViewModelInitialized) {
          ClearSeriesCollection();
          // Index 0 looks values up by the selected map member's URI, index 1 by the URI stored in
          // _layers for _defaultLayer, which requires that key to be present.
          if (_sourceTypeSelectedIndex == 0) {
            // raster layer or raster dataset
            string[] sliceDimValues;
            _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out sliceDimValues);
            string[] stdTimeValues;
            _stdTimeValues.TryGetValue(SelectedMapMember.URI, out stdTimeValues);
            string[] band;
            _bands.TryGetValue(SelectedMapMember.URI, out band);
            //Fix Bug#3268 In Dimensional Profiles multiple profiles, band_1, band_2 and etc aren't working
            if (sliceDimValues != null || stdTimeValues != null) {
              string dim = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
              string stdTime = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
              if (!string.IsNullOrEmpty(dim) && !string.IsNullOrEmpty(stdTime)) {
                // With both a dimension and a time value, the series gets a numbered generic
                // label, and _profileIndex advances only in this case.
                AddNewSeries(SeriesCollection, string.Empty, dim, stdTime, LocalResources.ChartPaneRes.SurfaceProfileLabel + " " + _profileIndex++);
              } else if (!string.IsNullOrEmpty(dim)) {
                AddNewSeries(SeriesCollection, string.Empty, dim, string.Empty, dim);
              } else if (!string.IsNullOrEmpty(stdTime)) {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, stdTime, stdTime);
              }
              //Fix Bug#3284 Dimension Profiles default behavior
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
            } else if (band != null) {
              string name, alias;
              GetDefaultBand(SelectedMapMember.URI, out name, out alias);
              AddNewSeries(SeriesCollection, string.Empty, name, string.Empty, alias);
              //Fix Bug#3284 Dimension Profiles default behavior
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
            }
          } else if (_sourceTypeSelectedIndex == 1 && _layers != null) {
            // dimension layer
            string[] sliceDimValues;
            _stdDimensionValues.TryGetValue(_layers[_defaultLayer], out sliceDimValues);
            string[] stdTimeValues;
            _stdTimeValues.TryGetValue(_layers[_defaultLayer], out stdTimeValues);
            string[] band;
            _bands.TryGetValue(_layers[_defaultLayer], out band);
            if (sliceDimValues != null || stdTimeValues != null) {
              string dim = GetDefaultDimensionValue(_layers[_defaultLayer], DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
              string stdTime = GetDefaultDimensionValue(_layers[_defaultLayer], "StdTime");
              if (!string.IsNullOrEmpty(dim) && !string.IsNullOrEmpty(stdTime)) {
                AddNewSeries(SeriesCollection, _defaultLayer, dim, stdTime, _defaultLayer);
              } else if (!string.IsNullOrEmpty(dim)) {
                AddNewSeries(SeriesCollection, _defaultLayer, dim, string.Empty, _defaultLayer);
              } else if (!string.IsNullOrEmpty(stdTime)) {
                AddNewSeries(SeriesCollection, _defaultLayer, string.Empty, stdTime, _defaultLayer);
              }
              //Fix Bug#3284 Dimension Profiles default behavior
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
            } else if (band != null) {
              string name, alias;
              GetDefaultBand(_layers[_defaultLayer], out name, out alias);
              // In the dimension layer's band branch, the label is numbered and _profileIndex
              // advances; in the raster band branch above, the band alias is used instead.
              AddNewSeries(SeriesCollection, _defaultLayer, name, string.Empty, LocalResources.ChartPaneRes.SurfaceProfileLabel + " " + _profileIndex++);
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
            }
          }
          NotifyPropertyChanged("SeriesCollection");
          NotifyPropertyChanged("Value1ColumnHeader");
          NotifyPropertyChanged("IsVariableVisible");
          NotifyPropertyChanged("IsDimensionVisible");
          UpdateSeriesToolbarState();
        }
      }
    }
    /// <summary>
    /// Returns an empty string in every case.
    /// </summary>
    string GetMessageLabelText() {
      return string.Empty;
    }
    #endregion

    #region SliceDistance and SeriesCollection
    public double SampleDistance {
      get { return _sampleDistance; }
      set {
        // Only a real change of value, reported by SetProperty, triggers the full chart refresh.
        if (SetProperty(ref _sampleDistance, value, () => SampleDistance)) {
          if (ViewModelInitialized)
            UpdateChartProperties(true, true);
        }
      }
    }
    public double SampleDistanceIncrement {
      get { return _sampleDistanceIncrement; }
      set {
        SetProperty(ref _sampleDistanceIncrement, value,
                    () => SampleDistanceIncrement);
      }
    }

    /// <summary>
    /// Builds one series with its value lists and appends it. Nothing is added when the list is
    /// null or the selected map member is not a BasicRasterLayer. Empty string arguments leave the
    /// matching Series properties unset.
    /// </summary>
    void AddNewSeries(ObservableCollection<Series> seriesList, string value, string value1, string value2, string label, CIMSymbolReference symbol = null) {
      if (seriesList == null) return;
      if (symbol == null) symbol = GetLineSymbol(null);
      if (SelectedMapMember is not BasicRasterLayer) return;
      var series = new Series();
      series.Symbol = symbol;
      if (!string.IsNullOrEmpty(value))
        series.Value = value;
      if (!string.IsNullOrEmpty(value1))
        series.Value1 = value1;
      if (!string.IsNullOrEmpty(value2))
        series.Value2 = value2;
      if (!string.IsNullOrEmpty(label))
        series.Label = label;
      // Every value list begins with an empty entry, so the first choice in each list is blank.
      if (SourceTypeSelectedIndex == 0) {
        // raster layer or raster dataset
        _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out string[] sliceDimValues);
        _stdTimeValues.TryGetValue(SelectedMapMember.URI, out string[] stdTimeValues);
        _bands.TryGetValue(SelectedMapMember.URI, out string[] band);
        if (sliceDimValues != null || stdTimeValues != null) {
          // Take with 0.._pageSize yields _pageSize values, because Take on a Range
          // excludes the end. For example, _pageSize 20 lists 20 slice values plus the leading
          // empty entry.
          var range = 0.._pageSize;
          // For example, with _pageSize 20 and 50 slice values, the list holds the blank entry, 20
          // values and the "load more" entry; if the index starts at 0 it becomes 20, and 20 < 50
          // adds the entry. With 15 values the entry is not added.
          if (sliceDimValues != null) {
            var dim = new ObservableCollection<string>(sliceDimValues.Take(range));
            dim.Insert(0, string.Empty);
            // ValueIndex1 counts how far the list has been paged. It is bumped by the full
            // _pageSize, the number of values listed, and the "load more" entry is added
            // only while values remain beyond that count.
            series.ValueIndex1 += _pageSize;
            if (series.ValueIndex1 < sliceDimValues.Count())
              dim.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
            series.ValueList1 = dim;
          }
          if (stdTimeValues != null) {
            var stdTime = new ObservableCollection<string>(stdTimeValues.Take(range));
            stdTime.Insert(0, string.Empty);
            series.ValueIndex2 += _pageSize;
            if (series.ValueIndex2 < stdTimeValues.Count())
              stdTime.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
            series.ValueList2 = stdTime;
          }
        } else if (band != null) {
          // Band names are listed in full, without paging or a "load more" entry.
          var name = new ObservableCollection<string>(band);
          name.Insert(0, string.Empty);
          series.ValueList1 = name;
        }
      } else if (SourceTypeSelectedIndex == 1 && _layers != null) {
        // dimension layer
        var variables = new ObservableCollection<string>(_layers.Select(it => it.Key));
        variables.Insert(0, string.Empty);
        series.ValueList = variables;
        // update dimension list and Std Time according to the layer selection
        if (!string.IsNullOrEmpty(series.Value)) {
          _stdDimensionValues.TryGetValue(_layers[series.Value], out string[] sliceDimValues);
          _stdTimeValues.TryGetValue(_layers[series.Value], out string[] stdTimeValues);
          _bands.TryGetValue(_layers[series.Value], out string[] band);
          if (sliceDimValues != null || stdTimeValues != null) {
            var range = 0.._pageSize;
            if (sliceDimValues != null) {
              var dim = new ObservableCollection<string>(sliceDimValues.Take(range));
              dim.Insert(0, string.Empty);
              series.ValueIndex1 += _pageSize;
              if (series.ValueIndex1 < sliceDimValues.Count())
                dim.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
              series.ValueList1 = dim;
            }
            if (stdTimeValues != null) {
              var stdTime = new ObservableCollection<string>(stdTimeValues.Take(range));
              stdTime.Insert(0, string.Empty);
              series.ValueIndex2 += _pageSize;
              if (series.ValueIndex2 < stdTimeValues.Count())
                stdTime.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
              series.ValueList2 = stdTime;
            }
          } else if (band != null) {
            var name = new ObservableCollection<string>(band);
            name.Insert(0, string.Empty);
            series.ValueList1 = name;
          }
        }
      }
      seriesList.Add(series);
    }

    /// <summary>
    /// Picks the first variable that has both a display name and a name, unless the active slice
    /// definition names a specific variable other than "*". Both outputs stay empty when no
    /// variables are known for the URI.
    /// </summary>
    void GetDefaultVariable(string uri, out string varName, out string varDesc) {
      varName = varDesc = string.Empty;
      if (_variables == null || _variables.Count == 0)
        return;
      if (!_variables.TryGetValue(uri, out var vars))
        return;
      var loadVar = vars.Where(it => !string.IsNullOrEmpty(it.DisplayName) && !string.IsNullOrEmpty(it.Name)).FirstOrDefault();
      if (_activeSliceDef.TryGetValue(uri, out var activeSliceDef) && activeSliceDef.VariableName != "*") {
        loadVar = vars.Where(it => it.Name == activeSliceDef.VariableName).FirstOrDefault();
      }
      varName = loadVar.Name;
      varDesc = loadVar.Description;
    }

    /// <summary>
    /// Picks the first dimension with a non-empty key, or the active slice definition's range
    /// dimension when it is not "*". The key becomes the name and the value becomes the
    /// description.
    /// </summary>
    void GetDefaultDimension(string uri, out string dimName, out string dimDesc) {
      dimName = dimDesc = string.Empty;
      if (_dimensions == null || _dimensions.Count == 0)
        return;
      if (!_dimensions.TryGetValue(uri, out var dims))
        return;
      var loadDim = dims.Where(it => !string.IsNullOrEmpty(it.Key)).FirstOrDefault();
      if (_activeSliceDef.TryGetValue(uri, out var activeSliceDef) && activeSliceDef.RangeDimensionName != "*") {
        loadDim = dims.Where(it => it.Key == activeSliceDef.RangeDimensionName).FirstOrDefault();
      }
      dimName = loadDim.Key;
      dimDesc = loadDim.Value;
    }

    /// <summary>
    /// Returns the first non-empty band for the URI, using it as both the name and the description.
    /// </summary>
    void GetDefaultBand(string uri, out string bandName, out string bandDesc) {
      bandName = bandDesc = string.Empty;
      if (_bands == null || _bands.ToList().Count == 0)
        return;
      if (!_bands.TryGetValue(uri, out var band))
        return;
      var loadBand = band.Where(it => !string.IsNullOrEmpty(it) && !string.IsNullOrEmpty(it)).FirstOrDefault();
      bandName = bandDesc = loadBand;
    }

    /// <summary>
    /// Reads the multidimensional JSON for the URI and maps each dimension of the named variable to
    /// its description. The map starts with an empty-to-empty entry and leaves out StdTime. It
    /// returns null when the variable is null or the URI is unknown, and an empty map when no
    /// variable matches.
    /// </summary>
    Dictionary<string, string> QueryDimensions(string uri, string variable) {
      if (variable == null)
        return null;
      if (!_multidimensionalInfo.TryGetValue(uri, out var multidimensionalInfo))
        return null;
      Dictionary<string, string> dimNames = new Dictionary<string, string>();
      var varName = variable;
      var variables = multidimensionalInfo.RootElement.EnumerateObject().Where(it => it.Name == "variables").FirstOrDefault().Value;
      foreach (var variable_cube in variables.EnumerateArray()) {
        variable_cube.TryGetProperty("name", out JsonElement varName_cube);
        if (varName_cube.GetString() != varName) continue;
        // TryAdd keeps the first entry for a repeated dimension name, so duplicate dimensions are
        // added only once.
        dimNames.TryAdd(string.Empty, string.Empty);
        foreach (JsonElement dims in variable_cube.GetProperty("dimensions").EnumerateArray()) {
          dims.TryGetProperty("name", out JsonElement name);
          dims.TryGetProperty("description", out JsonElement description);
          if (name.GetString() != "StdTime")
            dimNames.TryAdd(name.GetString(), description.ValueKind == JsonValueKind.String ? description.GetString() : string.Empty);
        }
      }
      return dimNames;
    }

    /// <summary>
    /// Returns the "values" array of the given dimension of the given variable, taken from the
    /// first matching variable and dimension. It returns null when an argument is empty, the URI is
    /// unknown, or nothing matches.
    /// </summary>
    string[] QueryDimensionValues(string uri, string variable, string dimension) {
      if (_multidimensionalInfo == null || string.IsNullOrEmpty(variable) || string.IsNullOrEmpty(dimension))
        return null;

      if (!_multidimensionalInfo.TryGetValue(uri, out var multidimensionalInfo))
        return null;

      var variables = multidimensionalInfo.RootElement.EnumerateObject().Where(it => it.Name == "variables").FirstOrDefault().Value;
      foreach (var variable_cube in variables.EnumerateArray()) {
        variable_cube.TryGetProperty("name", out JsonElement varName_cube);
        if (varName_cube.GetString() != variable) continue;
        variable_cube.TryGetProperty("dimensions", out JsonElement dims);
        foreach (var dim in dims.EnumerateArray()) {
          dim.TryGetProperty("name", out JsonElement name);
          dim.TryGetProperty("description", out JsonElement description);
          if (name.GetString() != dimension) continue;
          var values = new List<string>();
          dim.TryGetProperty("values", out JsonElement dimValues);
          foreach (var dimValue in dimValues.EnumerateArray())
            values.Add(dimValue.GetString());
          return values.ToArray();
        }
      }
      return null;
    }

    /// <summary>
    /// Picks the default value for the currently selected dimension or for StdTime, and returns an
    /// empty string for any other dimension.
    /// </summary>
    string GetDefaultDimensionValue(string uri, string dimension) {
      // Fix Bug#3284 Dimension Profiles default behavior
      if (_stdDimensionValues.TryGetValue(uri, out string[] sliceDimValues) && sliceDimValues != null &&
          dimension == DimensionList.ElementAtOrDefault(DimensionSelectedIndex)) {
        // Chooses the numeric value closest to zero by absolute value and skips any value that
        // does not parse. For example, "-5", "2", "10" gives "2". Because the comparison is a
        // strict less-than, the first of two equal distances wins.
        double target_dim = System.Double.NaN; // look for the smallest (close to zero)
        string target_dim_time = string.Empty;
        foreach (var dim_value in sliceDimValues) {
          double time_diff = System.Double.NaN;
          if (System.Double.TryParse(dim_value, out time_diff)) {
            time_diff = Math.Abs(time_diff);
            if (System.Double.IsNaN(target_dim) || time_diff < target_dim) {
              target_dim = time_diff;
              target_dim_time = dim_value;
            }
          }
        }
        if (!_variables.TryGetValue(uri, out var vars))
          return System.Double.NaN.ToString();
        // When the active slice definition has a range dimension and belongs to the currently
        // selected variable, its range minimum replaces the closest-to-zero value. The minimum
        // comes from the main range dimension, or from the additional dimension with the same
        // name.
        if (_activeSliceDef.TryGetValue(uri, out var activeSliceDef) && activeSliceDef.HasRangeDimension){
          var activeVar = vars.Where(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).FirstOrDefault();
          if (activeSliceDef.VariableName == activeVar.Name) {
            if (activeSliceDef.RangeDimensionName == dimension || (activeSliceDef.AdditionalDimensionValues?.Any(dimVal => dimVal.RangeDimensionName == dimension) ?? false))
              target_dim_time = activeSliceDef.RangeDimensionName == dimension ? activeSliceDef.RangeDimensionValue.Min.ToString() : activeSliceDef.AdditionalDimensionValues.First(dimVal => dimVal.RangeDimensionName == dimension).RangeDimensionValue.Min.ToString();
          }
        }
        return target_dim_time;
      } else if (_stdTimeValues.TryGetValue(uri, out string[] stdTimeValues) &&
               dimension == "StdTime") {
        if (stdTimeValues == null) return string.Empty;
        // The default time is the first non-empty value. When the active slice belongs to the
        // selected variable, it is replaced by the value whose parsed OLE Automation date equals
        // the slice's start time, and the result is null if no value matches.
        var value = stdTimeValues.Where(it => !string.IsNullOrEmpty(it)).FirstOrDefault();
        if (!_variables.TryGetValue(uri, out var vars))
          return string.Empty;
        if (_activeSliceDef.TryGetValue(uri, out var activeSliceDef)) {
          var activeVar = vars.Where(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).FirstOrDefault();
          if (activeSliceDef.VariableName == activeVar.Name) {
            value = stdTimeValues.Where(it => DateTime.Parse(it).ToOADate() == activeSliceDef.TimeValue.StartTime.ToOADate()).FirstOrDefault();
          }
        }
        return value;
      }
      return string.Empty;
    }
    #endregion
    #endregion
  }
}
