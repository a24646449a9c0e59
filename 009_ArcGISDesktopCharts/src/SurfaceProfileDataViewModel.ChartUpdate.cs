/*
 * Rebuilds the surface profile definition of the selected chart from the view model's editable
 * collections and writes it back to the chart. UpdateChartProperties fetches the chart definition
 * and fills its first series with location definitions. Depending on the selected source type, it
 * then adds dimension values, bands or per-layer entries, looked up in dictionaries keyed by layer
 * URI. It sets the axis and label flags and commits only when ParametersValid accepts the series.
 * The _canUpdateChart flag is shared state that blocks re-entry while the method awaits. The
 * remaining helpers detach handlers and clear the collections on the UI thread, show or hide
 * location overlay graphics, and hand out line symbols with successive palette colors.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using ArcGIS.Desktop.Catalog;
using Microsoft.Win32;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Xml.Schema;
using Newtonsoft.Json;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using System.Drawing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Charts.ViewModels;

namespace ArcGIS.Desktop.Charts
{
  internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Because this is async void, callers cannot await it. Any exception thrown inside is caught
    /// below and only written to the trace, so the chart is left uncommitted.
    /// </summary>
    internal async void UpdateChartProperties(bool dataChanged = true, bool refresh = true)
    {
      // Records whether this call cleared the gate. A call that returned at the guard checks must
      // not reopen a gate that another in-flight call is holding closed.
      bool closedGate = false;
      try
      {
        if (!_canUpdateChart || _bMetadataUpdating)
          return;

        if (!ViewModelInitialized)
          return;

        if (SelectedChart == null)
          return;

        // Cleared so that re-entrant calls raised while this async method awaits return early at
        // the check above; the finally block of the call that cleared it turns it back on,
        // including on the early returns below.
        _canUpdateChart = false;
        closedGate = true;

        CIMChart currentCIMChart = await SelectedChart.getCIMChartAsync();

        // Only the first series is edited. The as cast gives null for any other series type, and
        // the assignments that follow then throw into the catch block.
        var series = currentCIMChart.Series[0] as CIMChartSurfaceProfileSeries;
        series.Name = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_SurfaceProfile);
        // An index outside the source type list yields a default entry, and that entry's Value is
        // what gets assigned.
        series.PlotType = _sourceTypes.ElementAtOrDefault(_sourceTypeSelectedIndex).Value;
        series.SampleDistance = SampleDistance;
        // All three collections are reset so that only the branch for the current source type
        // fills one of them. Nothing from a previously chosen source type survives.
        series.Bands = null;
        series.DimensionValues = null;
        series.Layers = null;

        // locations
        var locs = new List<CIMChartLocationDefinition>();
        foreach (var l in LocationCollection)
        {
          var loc = new CIMChartLocationDefinition()
          {
            Enabled = l.IsEnabled,
            Geometry = l.Geometry,
            Label = l.Label,
            MapLocationSymbol = l.MapSymbol,
            Symbol = await ChartUtils.GetSymbol(l.Symbol.Symbol, null, l.Size)
          };
          // With size disabled, the location keeps its symbol but its size is forced to 0. The
          // change is made inside QueuedTask.Run.
          if (!l.SizeEnabled)
          {
            await QueuedTask.Run(() =>
            {
              loc.Symbol.Symbol.SetSize(0);
            });
          }
          locs.Add(loc);
        }
        series.Locations = locs.ToArray();

        // Index 0 profiles the selected map member itself. If that member has dimension or time
        // values recorded, they take precedence over its band list.
        if(SourceTypeSelectedIndex == 0)
        {
          _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out var sudDimensions);
          _stdTimeValues.TryGetValue(SelectedMapMember.URI, out var sudTimes);
          _bands.TryGetValue(SelectedMapMember.URI, out var bandNames);
          if ((sudDimensions != null) || (sudTimes != null))
          {
            var dimensionalValues = new CIMChartSurfaceProfileDimensionValues();
            // If no variables are recorded for the member, the method leaves without committing.
            // The finally block still reopens the gate.
            if(!_variables.TryGetValue(SelectedMapMember.URI, out var vars))
              return;
            // Matches the selected variable by display name, but stores the variable's Name in the
            // definition.
            var variableInfo = vars.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex));
            dimensionalValues.Variable = variableInfo.Name;
            dimensionalValues.Dimension = DimensionList.ElementAtOrDefault(DimensionSelectedIndex);

            var dimensionValuesArr = new List<CIMChartSurfaceProfileDimensionValue>();
            // Keeps rows that have either value filled. For example, Value1 "12.5" with an empty
            // Value2 gives Value 12.5 and no Time, because a parse that fails leaves that field
            // unset.
            foreach (var si in SeriesCollection.Where(it => !String.IsNullOrEmpty(it.Value1) || !String.IsNullOrEmpty(it.Value2)))
            {
              var dimensionValue = new CIMChartSurfaceProfileDimensionValue();
              if (Double.TryParse(si.Value1, out double value))
              {
                dimensionValue.Value = value;
              }
              if (DateTime.TryParse(si.Value2, out DateTime time))
              {
                var timeInstant = new TimeInstant();
                timeInstant.Time = time;
                dimensionValue.Time = timeInstant;
              }
              dimensionValue.Symbol = await ChartUtils.GetSymbol(si.Symbol.Symbol, null, si.Width);
              dimensionValue.Label = si.Label;
              dimensionValuesArr.Add(dimensionValue);
            }
            // If no row qualified, DimensionValues stays null from the reset above.
            if (dimensionValuesArr.Count() > 0)
            {
              dimensionalValues.Values = dimensionValuesArr.ToArray();
              series.DimensionValues = dimensionalValues;
            }
          }
          else if (bandNames != null)
          {
            var bandArr = new List<CIMChartSurfaceProfileBand>();
            foreach (var si in SeriesCollection.Where(it => !String.IsNullOrEmpty(it.Value1)))
            {
              // BandID is the position of Value1 in the member's band name list. For example, with
              // bands Red, Green, Blue, the name Green gives 1, and an unknown name gives -1.
              var band = new CIMChartSurfaceProfileBand()
              {
                BandID = bandNames.ToList().IndexOf(si.Value1),
                Symbol = await ChartUtils.GetSymbol(si.Symbol.Symbol, null, si.Width),
                Label = si.Label
              };
              bandArr.Add(band);
            }
            if (bandArr.Count() > 0)
            {
              series.Bands = bandArr.ToArray();
            }
          }
        }
        else if (SourceTypeSelectedIndex == 1)
        {
          if (_layers != null)
          {
            // Layer entries are built only when band, dimension or time information was collected
            // for at least one layer.
            if ((_bands.Count > 0) ||
                (_stdDimensionValues.Count > 0) ||
                (_stdTimeValues.Count > 0))
            {
              var layerArr = new List<CIMChartSurfaceProfileLayer>();
              foreach (var si in SeriesCollection.Where(it => !String.IsNullOrEmpty(it.Value)))
              {
                // The row's Value is matched against the keys of _layers to find the layer URI.
                var layer = new CIMChartSurfaceProfileLayer
                {
                  URI = _layers.Where(it => it.Key == si.Value).FirstOrDefault().Value,
                  Symbol = await ChartUtils.GetSymbol(si.Symbol.Symbol, null, si.Width),
                  Label = si.Label
                };
                if (!String.IsNullOrEmpty(si.Value1))
                {
                  // The band index is resolved in that layer's own band list, not in the selected
                  // member's list.
                  if (_bands.TryGetValue(layer.URI, out var bandNames))
                  {
                    layer.BandID = bandNames.ToList().IndexOf(si.Value1);
                  }
                }
                layerArr.Add(layer);
              }
              if (layerArr.Count() > 0)
              {
                series.Layers = layerArr.ToArray();
              }
            }
          }
        }

        // Axes[0] is treated as the x axis and Axes[1] as the y axis.
        currentCIMChart.Axes[0].CalculateAutomaticMinimum = CalculateAutomaticXMin;
        currentCIMChart.Axes[1].CalculateAutomaticMinimum = CalculateAutomaticYMin;
        currentCIMChart.Axes[0].CalculateAutomaticMaximum = CalculateAutomaticXMax;
        currentCIMChart.Axes[1].CalculateAutomaticMaximum = CalculateAutomaticYMax;
        Array.ForEach(currentCIMChart.Series, s => s.ShowLabels = IsDataLabelOn);
        UpdateGeneralProperties(currentCIMChart);
        UpdateMetadata(currentCIMChart, refresh);
        UpdateStatistics(null, currentCIMChart);

        // Metadata and statistics have already been updated from the edited definition. An invalid
        // series only skips writing it to the chart.
        if (!ParametersValid(series))
        {
          return;
        }

        if (dataChanged || this.Cancelled)
          await SelectedChart.setDataChanged(false);

        // The definition is applied first and then committed. CommitAsync therefore persists the
        // new series.
        await SelectedChart.updateCIMChart(currentCIMChart, false);
        await SelectedChart.CommitAsync(false);
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Surface Profile Chart Properties Data UpdateUpdateSurfaceChartProperties : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Surface Profile Chart Properties Data UpdateUpdateSurfaceChartProperties : end ---");
      }
      finally
      {
        if (closedGate) _canUpdateChart = true;
      }
    }

    /// <summary>
    /// When no color is given, each call takes the next palette color and advances _lineColorIndex,
    /// so successive lines get different colors. Alpha is 100.
    /// </summary>
    private CIMSymbolReference GetLineSymbol(CIMColor color = null)
    {
      var lineColor = color;
      if (lineColor == null)
      {
        var c = ChartUtils.GetPaletteColor(_lineColorIndex++);
        lineColor = CIMColor.CreateRGBColor(c.Item1, c.Item2, c.Item3, 100d);
      }
      return SymbolUtil.DefaultLineSymbol(lineColor).MakeSymbolReference();
    }

    #region Location Related

    /// <summary>
    /// Each location's overlay graphic is removed and its handler detached before the list is
    /// cleared. Otherwise the graphics would stay on the map and the dropped items would keep
    /// raising events into this view model.
    /// </summary>
    private void ClearLocationCollection()
    {
      Utilities.RunOnUIThread(() =>
      {
        foreach (var l in LocationCollection)
        {
          SketchToolset.RemoveOverlayGraphic(l.ID);
          l.PropertyChanged -= OnLocationItemChanged;
        }
        LocationCollection.Clear();
      });
    }
    /// <summary>
    /// Turning graphics on shows only enabled locations. Turning them off hides every location,
    /// enabled or not.
    /// </summary>
    private async void ToggleLocationGraphics(bool bTurnOn)
    {
      foreach (var l in this.LocationCollection)
      {
        if (bTurnOn && l.IsEnabled)
          await SketchToolset.ShowOverlayGraphicAsync(l.ID);
        else
          SketchToolset.HideOverlayGraphic(l.ID);
      }
    }
    #endregion

    #region Series Related
    private void ClearSeriesCollection()
    {
      Utilities.RunOnUIThread(() =>
      {
        foreach (var s in SeriesCollection)
        {
          // Detaching the handler before clearing stops dropped rows from triggering chart
          // updates.
          s.PropertyChanged -= OnSeriesItemChanged;
        }
        SeriesCollection.Clear();
      });
    }
    #endregion

    #region private functions

    /// <summary>
    /// The checks run in order, and the first one that decides returns. Having no locations, or no
    /// rows with a value filled, counts as valid. Having no band, dimension, time or layer
    /// information at all counts as invalid.
    /// </summary>
    private bool ParametersValid(CIMChartSurfaceProfileSeries series)
    {
      if ((LocationCollection == null) && (series.Locations == null))
        return false;
      if ((LocationCollection.Count == 0) || (series.Locations.Count() == 0))
        return true;
      if ((SeriesCollection == null) || (SeriesCollection.Count == 0))
        return false;
      if (SeriesCollection.All(si => String.IsNullOrEmpty(si.Value1) && String.IsNullOrEmpty(si.Value2)))
        return true;
      if ((_bands.Count == 0) &&
          (_stdDimensionValues.Count == 0) &&
          (_stdTimeValues.Count == 0) &&
          (_layers == null))
        return false;
      if ((_bands.Count > 0) && (series.Bands != null) && (series.Bands.Count() == 0))
        return false;

      bool dimensionValuesValid = true;
      if (series.DimensionValues != null)
      {
        // Any dimension value that is NaN fails the dimension check, and any entry without a Time
        // fails the time check.
        if (series.DimensionValues.Values.Any(it => Double.IsNaN(it.Value)))
          dimensionValuesValid = false;
        bool timeSeriesValid = true;
        if (series.DimensionValues.Values.Any(it => it.Time == null))
          timeSeriesValid = false;

        if (SampleDistance == 0)
          return false;

        // Which of the two checks applies depends on which dictionaries hold the selected member.
        // If neither holds it, only the sample distance check below remains.
        if (_stdDimensionValues.ContainsKey(SelectedMapMember.URI) && _stdTimeValues.ContainsKey(SelectedMapMember.URI))
          return dimensionValuesValid && timeSeriesValid;
        else if (_stdDimensionValues.ContainsKey(SelectedMapMember.URI))
          return dimensionValuesValid;
        else if (_stdTimeValues.ContainsKey(SelectedMapMember.URI))
          return timeSeriesValid;
      }

      // A sample distance of 0 is rejected on every path that gets this far.
      if (SampleDistance == 0)
        return false;

      return true;
    }

    #endregion
  }
}
