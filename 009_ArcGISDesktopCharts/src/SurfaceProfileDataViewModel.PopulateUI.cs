/*
 * Loads a saved surface profile chart into this view model and keeps its properties in step with
 * the chart. PopulateUI reads the chart's first series. It builds the _layers map from source key
 * to layer URI, then restores the source type, locations and series rows. It then tops up the
 * series grid with default and blank rows and copies the axis automatic flags.
 * OnChartMetaDataChanged handles metadata events for the selected layer and chart: it either
 * refreshes the axis flags or updates the selection and statistics. UpdateGeneralProperties builds
 * the default chart and axis titles and can write them into a given CIM chart. Most lookups go
 * through dictionaries keyed by layer URI, so _layers and _defaultLayer must be filled before the
 * later sections index them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
  {
    #region private methods

    private async Task PopulateUI()
    {
      // Any exception stops population at the step where it happens. Earlier steps stay applied,
      // and the error only goes to the trace output below.
      try
      {
        // get the cim Chart.
        ArcGIS.Core.CIM.CIMChart currentCIMChart = await SelectedChart.getCIMChartAsync();
        // Only the first series is read. The code treats the chart as holding a surface profile
        // series at index 0.
        CIMChartSurfaceProfileSeries cimChartSeries = currentCIMChart.Series[0] as CIMChartSurfaceProfileSeries;

        #region populate source combo

        // Layers are grouped by name so that layers sharing a name can be given distinct keys
        // below.
        var groupedLayers = GetLayers().GroupBy(it => it.Name);

        // Starts as the selected member's plain name and is overwritten below if that name is
        // shared with other layers.
        _defaultLayer = SelectedMapMember.Name;
        foreach (var grLayers in groupedLayers)
        {
          // When a name is shared, each layer gets a 1-based suffix in enumeration order. For
          // example, two layers named "DEM" become the keys "DEM:1" and "DEM:2".
          var layers = grLayers.Select((it) => it);
          if (layers.Count() > 1)
          {
            int index =1;
            foreach (var layer in layers)
            {
              // Stores the suffixed key that matches the selected member's URI, so the later
              // _layers[_defaultLayer] lookups resolve to the right layer.
              if (layer.URI == SelectedMapMember.URI)
              {
                _defaultLayer = $"{layer.Name}:{index}";
              }
              // TryAdd fails for a key that is already present, so UpdateInfo runs only for keys
              // added in this pass.
              if (_layers.TryAdd(layer.Name + ":" + index, layer.URI))
              {
                await UpdateInfo(layer.URI);
              }
              index++;
            }
          }
          else
          {
            // A layer with a unique name is keyed by its plain name, without a suffix.
            if (_layers.TryAdd(layers.FirstOrDefault().Name, layers.FirstOrDefault().URI))
            {
              await UpdateInfo(layers.FirstOrDefault().URI);
            }
          }
        }

        #endregion populate source combo

        #region source type

        // Reverse lookup: finds the key in _sourceTypes whose value equals the series plot type.
        // The selected index is that key's position in SourceTypes.
        string sourceType = _sourceTypes.Where(it => it.Value == cimChartSeries.PlotType).Select(it => it.Key).FirstOrDefault();
        SourceTypeSelectedIndex = SourceTypes.IndexOf(sourceType);
        // Update the 'Value1' header
        this.NotifyPropertyChanged(() => Value1ColumnHeader);
        #endregion source type

        #region populate general properties

        #region locations

        // Each CIM location is copied into a Location with Maximum fixed at 20. Each one is
        // initialized, awaited, before it is added, so the collection keeps the CIM order.
        if (cimChartSeries.Locations != null)
        {
          foreach (var cimLocation in cimChartSeries.Locations)
          {
            Location loc = new Location();
            loc.IsEnabled = cimLocation.Enabled;
            loc.Geometry = cimLocation.Geometry;
            loc.MapSymbol = cimLocation.MapLocationSymbol;
            loc.Symbol = cimLocation.Symbol;
            loc.Label = cimLocation.Label;
            loc.Maximum = 20;

            await InitializeLocation(loc);

            LocationCollection.Add(loc);
          }

          // The toolbar state is refreshed once, after all locations are in the collection.
          UpdateLocationToolbarState();
          
          this.NotifyPropertyChanged(() => LocationCollection);
        }

        #endregion locations

        #endregion general properties

        #region _populate series

        // Only one source of series is restored: bands first, then dimension values, then layers,
        // whichever is non-null first.
        if (cimChartSeries.Bands != null)
        {
          foreach (var bnd in cimChartSeries.Bands)
          {
            if (_bands.TryGetValue(SelectedMapMember.URI, out var bands))
            { 
              // BandID is used as a position in the selected member's band list.
              // ElementAtOrDefault gives the element type's default when that position is out of
              // range.
              AddNewSeries(SeriesCollection, string.Empty, bands.ElementAtOrDefault(bnd.BandID), string.Empty, bnd.Label, bnd.Symbol);
            }
          }
        }
        else if (cimChartSeries.DimensionValues != null)
        {
          var dimensionValues = cimChartSeries.DimensionValues;

          // A row is added per dimension value for every location. For example, two locations and
          // three values give six rows.
          for (int idx = 0; idx < LocationCollection.Count; idx++)
          {
            foreach (var dimensionValue in dimensionValues.Values)
            {
              if (_stdTimeValues.TryGetValue(SelectedMapMember.URI, out var time))
              {
                // Picks the stored time string whose parsed DateTime equals the CIM time, or null
                // when none matches. A string DateTime.Parse cannot read throws and ends
                // population through the catch.
                string timeValue = time.Where(it => dimensionValue.Time.Time.CompareTo(DateTime.Parse(it)) == 0).FirstOrDefault();
                AddNewSeries(SeriesCollection, string.Empty, dimensionValue.Value.ToString(), timeValue, dimensionValue.Label, dimensionValue.Symbol);
              }
            }
          }
          if (_variables.TryGetValue(SelectedMapMember.URI, out var variables))
          {
            // IndexOf gives -1 when no variable has the series' variable name, because
            // FirstOrDefault then returns null.
            VariableSelectedIndex = variables.IndexOf(variables.FirstOrDefault(it => it.Name == dimensionValues.Variable));
          }

          if (_dimensions.TryGetValue(SelectedMapMember.URI, out var dimensions))
          {
            // The dimension index is the position of the dimension name among the dictionary's
            // keys, in their enumeration order.
            DimensionSelectedIndex = dimensions.Keys.ToList().IndexOf(dimensionValues.Dimension);
          }
        }
        else if (cimChartSeries.Layers != null)
        {
          foreach (CIMChartSurfaceProfileLayer layer in cimChartSeries.Layers)
          {
            // A non-negative BandID marks a band-based layer. Otherwise the row is built from the
            // layer's dimension value and time.
            if (layer.BandID >= 0)
            {
              if (_bands.TryGetValue(SelectedMapMember.URI, out var bands))
              {
                // The row's layer key is a reverse lookup of the layer URI in _layers. The band
                // list comes from the selected member's URI.
                AddNewSeries(SeriesCollection, _layers.Where(it => it.Value == layer.URI).FirstOrDefault().Key, bands.ElementAtOrDefault(layer.BandID), string.Empty, layer.Label, layer.Symbol);
              }
            }
            else
            {
              AddNewSeries(SeriesCollection, _layers.Where(it => it.Value == layer.URI).FirstOrDefault().Key, layer.DimensionValue.ToString(), layer.Time.Time.ToString(), layer.Label, layer.Symbol);
            }
          }
        }
        #endregion populate series 

        #region fill empty series
        // For the single-source type (index 0), seeds one default row when the grid is empty. It
        // appends a trailing blank row once every row has the fields that apply filled in.
        if(SourceTypeSelectedIndex == 0)
        {
          _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out var dimensions);
          _stdTimeValues.TryGetValue(SelectedMapMember.URI, out var times);
          _bands.TryGetValue(SelectedMapMember.URI, out var bands);

          if (dimensions != null || times != null )
          {
            string dimension = string.Empty;

            if (dimension != null)
            {
              // ElementAtOrDefault gives a null dimension name when DimensionSelectedIndex is out
              // of range for DimensionList.
              dimension = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
            }

            string time = string.Empty;
            if (time != null)
            {
              // "StdTime" is the dimension name the default time value is read under.
              time = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
            }

            // The branches are tried in order: both dimension and time, dimension only, then time
            // only.
            if (dimensions != null && !string.IsNullOrEmpty(dimension) && times != null && !string.IsNullOrEmpty(time))
            {
              if (SeriesCollection.Count == 0)
              {
                // _profileIndex numbers the default label. It is incremented whenever this branch
                // runs, even when no row is added.
                AddNewSeries(SeriesCollection, string.Empty, dimension, time, LocalResources.ChartPaneRes.SurfaceProfileLabel + " " + _profileIndex, null);
              }
              _profileIndex++;
              // A blank row is appended only if every row has both Value1 and Value2. A single row
              // with either value empty suppresses it.
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1) && !string.IsNullOrEmpty(it.Value2)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
            else if (dimensions != null && !string.IsNullOrEmpty(dimension))
            {
              if (SeriesCollection.Count == 0)
              {
                AddNewSeries(SeriesCollection, string.Empty, dimension, string.Empty, dimension, null);
              }
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
            else if (times != null && !string.IsNullOrEmpty(time))
            {
              if (SeriesCollection.Count == 0)
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, time, time, null);
              }
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value2)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
          }
          else if (bands != null)
          {
            // GetDefaultBand supplies the band value and a band name, which becomes the row label.
            GetDefaultBand(SelectedMapMember.URI, out string band, out string band_name);
            if (SeriesCollection.Count == 0)
            {
              AddNewSeries(SeriesCollection, string.Empty, band, string.Empty, band_name, null);
            }

            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
            {
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
            }
          }
        }
        else if (SourceTypeSelectedIndex == 1 && _layers != null)
        {
          _stdDimensionValues.TryGetValue(_layers[_defaultLayer], out var dimensions);
          _stdTimeValues.TryGetValue(_layers[_defaultLayer], out var times);
          _bands.TryGetValue(_layers[_defaultLayer], out var bands);

          if (dimensions != null || times != null)
          {
            string dimension = GetDefaultDimensionValue(_layers[_defaultLayer], DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
            string time = GetDefaultDimensionValue(_layers[_defaultLayer], "StdTime");
            if (!string.IsNullOrEmpty(dimension) && !string.IsNullOrEmpty(time))
            {
              if (SeriesCollection.Count == 0)
              {
                AddNewSeries(SeriesCollection, _defaultLayer, dimension, time, _defaultLayer, null);
              }
              // In this mode the layer key (Value) must also be filled on every row before a blank
              // row is appended.
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value) && !string.IsNullOrEmpty(it.Value1) && !string.IsNullOrEmpty(it.Value2)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
            else if (!string.IsNullOrEmpty(dimension))
            {
              if (SeriesCollection.Count == 0)
              {
                AddNewSeries(SeriesCollection, _defaultLayer, dimension, string.Empty, _defaultLayer, null);
              }
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value) && !string.IsNullOrEmpty(it.Value1)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
            else if (!string.IsNullOrEmpty(time))
            {
              if (SeriesCollection.Count == 0)
              {
                AddNewSeries(SeriesCollection, _defaultLayer, string.Empty, time, _defaultLayer, null);
              }
              if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value) && !string.IsNullOrEmpty(it.Value2)))
              {
                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
              }
            }
          }
          else if (bands != null)
          {
            GetDefaultBand(_layers[_defaultLayer], out string band, out string band_name);
            if (SeriesCollection.Count == 0)
            {
              AddNewSeries(SeriesCollection, _defaultLayer, band, string.Empty, band_name, null);
            }

            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value) && !string.IsNullOrEmpty(it.Value1)))
            {
              AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
            }
          }
        }
        #endregion fill empty series

        // The notifications are raised once, after all rows are in place, so bound views refresh a
        // single time.
        this.NotifyPropertyChanged(() => SeriesCollection);
        this.NotifyPropertyChanged(() => IsSeriesAsteriskVisible);
        this.NotifyPropertyChanged(() => Value1ColumnHeader);
        this.NotifyPropertyChanged(() => IsVariableVisible);
        this.NotifyPropertyChanged(() => IsDimensionVisible);

        #region initialize angular properties

        // Axes[0] is treated as the X axis and Axes[1] as the Y axis, matching
        // UpdateGeneralProperties.
        CalculateAutomaticXMin = currentCIMChart.Axes[0].CalculateAutomaticMinimum;
        CalculateAutomaticXMax = currentCIMChart.Axes[0].CalculateAutomaticMaximum;
        CalculateAutomaticYMin = currentCIMChart.Axes[1].CalculateAutomaticMinimum;
        CalculateAutomaticYMax = currentCIMChart.Axes[1].CalculateAutomaticMaximum;
       
        // Called without a chart, so only the default title properties change and no CIM object is
        // written.
        UpdateGeneralProperties();

        #endregion initialize angular properties

      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Surface Profile Chart Properties Data UpdateFields: begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Surface Profile Chart Properties Data UpdateFields : end ---");
      }
    }

    /// <summary>
    /// An async void event handler: exceptions are swallowed, and the finally block clears
    /// _bMetadataUpdating on every exit path, early returns included.
    /// </summary>
    private async void OnChartMetaDataChanged(ChartMetaDataChangedEventArgs obj)
    {
      try
      {
        // Events for another layer or another chart are ignored.
        if (obj.LayerURI != SelectedMapMember.URI || obj.ChartName != SelectedChart.ChartName)
        {
          return;
        }

        _bMetadataUpdating = true;

        // Events that come from the JavaScript chart only refresh the four automatic axis flags,
        // from a freshly read CIM chart. Selection and statistics are left alone.
        if (obj.IsUpdatedFromJsChart)
        {
          if (obj.MetaData == null && obj.Option != "Axes")   // for Axes, MetaData must be null
          {
            _bMetadataUpdating = false;
            return;
          }

          ArcGIS.Core.CIM.CIMChart CIMChart = await SelectedChart.getCIMChartAsync();
          
          CalculateAutomaticXMin = CIMChart.Axes[0].CalculateAutomaticMinimum;
          CalculateAutomaticXMax = CIMChart.Axes[0].CalculateAutomaticMaximum;
          CalculateAutomaticYMin = CIMChart.Axes[1].CalculateAutomaticMinimum;
          CalculateAutomaticYMax = CIMChart.Axes[1].CalculateAutomaticMaximum;
          return;
        }
        // Non-empty metadata for any option other than "Axes" forwards that option to the
        // selection handler before the statistics are updated.
        if (!string.IsNullOrEmpty(obj.MetaData) && obj.Option != "Axes" && obj.ChartName == SelectedChart.ChartName)
        {
          await OnSurfaceProfileSelectionChanged(obj.Option);
        }
        // Null metadata clears the statistics by replacing the collection with an empty one.
        // Otherwise the metadata string is passed to UpdateStatistics.
        if (obj.MetaData == null)
        {
          StatsCollection = new ObservableCollection<ObservableCollection<StatItem>>();
          _bMetadataUpdating = false;
          return;
        }

        UpdateStatistics(obj.MetaData);
      }
      catch (Exception)
      {
      }
      finally
      {
        _bMetadataUpdating = false;
      }
    }

    #endregion private methods

    #region internal methods

    /// <summary>
    /// Computes the default chart, X-axis and Y-axis titles. The optional CIM chart receives each
    /// title only where its automatic title is enabled, and a null chart leaves every CIM object
    /// untouched.
    /// </summary>
    internal void UpdateGeneralProperties(CIMChart currentCIMChart = null)
    {
      #region update default chart title

      string variablesString = string.Empty;
      if (IsMultidimensional)
      {
        // In layer mode, one variable name is collected per row whose layer has an active slice
        // definition, in row order, with duplicates kept. For example, rows on layers with
        // variables A and B give "A, B".
        if (SourceTypeSelectedIndex == 1)
        {
          List<string> variablesList = [];
          foreach (Series seriesItem in SeriesCollection.Where(it => !string.IsNullOrEmpty(it.Value)))
          {
            if (_activeSliceDef.TryGetValue(_layers[seriesItem.Value], out CIMRasterMultidimensionalDisplayDefinition active_def))
            {
              string variableName = active_def.VariableName;
              // When the active definition's variable name is "*", the display name of the
              // variable whose Name equals "*" is used instead.
              if (variableName == "*" && _variables.TryGetValue(_layers[seriesItem.Value], out ObservableCollection<VariableInfo> variables))
              {
                variableName = variables.FirstOrDefault(it => it.Name == variableName).DisplayName;
              }
              variablesList.Add(variableName);
            }
          }
          variablesString = string.Join(", ", variablesList);
        }
        else if (SourceTypeSelectedIndex == 0)
        {
          // In single-source mode the title uses the selected variable. ElementAtOrDefault gives
          // null when the index is out of range.
          variablesString = VariableList.ElementAtOrDefault(VariableSelectedIndex);
        }
      }
      else
      {
        List<string> seriesValuesList = [];
        // For data that is not multidimensional, the title lists the distinct labels of rows whose
        // Value1 is non-empty, in first-seen order.
        seriesValuesList.AddRange(SeriesCollection.Where(si => si.Value1.Length > 0).Select(si => si.Label).Distinct());
        variablesString = string.Join(", ", seriesValuesList);
      }
      // The format string receives the distance label and the joined variable text, which may be
      // empty or null.
      ChartTitleByDefault = string.Format(ArcGIS.Desktop.Charts.LocalResources.Local.ChartTitleSurfaceProfile, LocalResources.ChartPaneRes.SurfaceProfileDistance, variablesString);
      if (currentCIMChart != null && currentCIMChart.GeneralProperties.UseAutomaticTitle)
        currentCIMChart.GeneralProperties.Title = ChartTitleByDefault;

      #endregion update default chart title

      #region update default axis titles

      XAxisTitleByDefault = LocalResources.ChartPaneRes.SurfaceProfileDistance;
      if (currentCIMChart != null && currentCIMChart.Axes[0].UseAutomaticTitle)
      {
        CIMChartSurfaceProfileSeries cimChartSeries = currentCIMChart.Series[0] as CIMChartSurfaceProfileSeries;
        // The X-axis title is built from the series' horizontal unit name. A null unit passes
        // null, which string.Format renders as empty text.
        currentCIMChart.Axes[0].Title = string.Format(LocalResources.Local.ChartSurfaceProfileXAxis, cimChartSeries.HorizontalUnit?.Name);
      }

      // The Y-axis default is a fixed resource string and does not depend on the series.
      YAxisTitleByDefault = LocalResources.Local.ChartSurfaceProfileYAxis;
      if (currentCIMChart != null && currentCIMChart.Axes[1].UseAutomaticTitle)
        currentCIMChart.Axes[1].Title = YAxisTitleByDefault;

      #endregion update default axis titles

    }

    #endregion internal methods
  }
}
