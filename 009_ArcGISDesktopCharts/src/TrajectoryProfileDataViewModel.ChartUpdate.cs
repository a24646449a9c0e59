/*
 * Rebuilds the single trajectory profile series of the selected chart from the pane's current
 * settings and pushes it back to the chart. UpdateChartProperties reads the CIM chart, clears and
 * refills the series for the chosen plot type, and queries the trajectory points to check whether
 * the chosen variables hold any values. It then sets time aggregation and axis options and
 * refreshes general properties, metadata and statistics. Last, it commits the chart, but only if
 * ParametersValid accepts the series and at least one value was found. The _canUpdateChart flag
 * keeps a second call from running while an earlier one is still awaiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Charts
{
  internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Async void, so callers cannot await it and any failure ends in the catch below. With
    /// dataChanged false, the value query and the message update are skipped, and the button shows
    /// the create text. The refresh argument is only passed on to UpdateMetadata.
    /// </summary>
    internal async void UpdateChartProperties(bool dataChanged = true, bool refresh = true)
    {
      // Records whether this call closed _canUpdateChart, so the finally block reopens the flag
      // only for the call that closed it.
      bool closedGate = false;
      try
      {
        //Update the chart when needed.
        if ((!_canUpdateChart) || (_bMetadataUpdating))
          return;
        //Only update if the viewmodel has initialized
        if (!ViewModelInitialized)
          return;
        if (SelectedChart == null)
          return;
        //Bale out if we are already updating the series
        _canUpdateChart = false;
        closedGate = true;
        // The CIM chart is edited in place and handed back through updateCIMChart and CommitAsync
        // at the end.
        CIMChart currentCIMChart = await SelectedChart.getCIMChartAsync();
        //We only have one  series on this chart that will represent the trajectory profile data
        CIMChartTrajectoryProfileSeries trajectoryProfileSeries = currentCIMChart.Series[0] as CIMChartTrajectoryProfileSeries;
        // Clears every per-type collection and setting first, so values from an earlier update
        // with another plot type or aggregation do not carry over; only the collections for the
        // current type are refilled below.
        trajectoryProfileSeries.Variables = null;
        trajectoryProfileSeries.Features = null;
        trajectoryProfileSeries.Layers = null;
        trajectoryProfileSeries.AreaOfInterestURI = String.Empty;
        trajectoryProfileSeries.FieldAggregation = null;
        trajectoryProfileSeries.GroupFields = null;
        trajectoryProfileSeries.Name = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TrajectoryProfile);

        trajectoryProfileSeries.PlotType = _seriesTypes.ElementAtOrDefault(_seriesTypeSelectedIndex).Value;

        trajectoryProfileSeries.Fields = new[] { XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName };

        // -1 marks that no default has been stored yet, so the first aggregation index seen
        // becomes the default and later calls keep it.
        if (_defaultAggregationType == -1)
          _defaultAggregationType = AggregationSelectedIndex;
        var aggregationFunction = _aggregationFunctions.ElementAtOrDefault(AggregationSelectedIndex).Value;
        // An empty aggregation function means no aggregation, and FieldAggregation and GroupFields
        // keep the null set above. Otherwise the X-axis field is also used as the group field.
        if (!String.IsNullOrEmpty(aggregationFunction))
        {
          trajectoryProfileSeries.FieldAggregation = new[] { aggregationFunction };
          trajectoryProfileSeries.GroupFields = new[] { _xAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName };
        }

        List<CIMChartTrajectoryProfileVariable> variables = new List<CIMChartTrajectoryProfileVariable>();
        // Rows with no variable name are skipped, so the series holds only named variables, in
        // collection order.
        foreach (TrajectoryVariable variable in VariableCollection.Where(it => !String.IsNullOrEmpty(it.Name)))
        {
          CIMChartTrajectoryProfileVariable cimVariable = new CIMChartTrajectoryProfileVariable();
          cimVariable.Name = variable.Name;
          cimVariable.Symbol = await ChartUtils.GetSymbol(variable.Symbol.Symbol, null, variable.Size);
          cimVariable.Label = variable.Label;
          cimVariable.Enabled = variable.IsEnabled;
          // For indices 0 and 2 the variable symbol has its color cleared. If size is turned off,
          // its size is set to 0 inside QueuedTask.Run.
          if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)//plot lines, plot at layers
          {
            cimVariable.Symbol.Symbol.SetColor(null);
            if (variable.SizeEnabled == false)
            {
              await QueuedTask.Run(() =>
              {
                cimVariable.Symbol.Symbol.SetSize(0);
              });
            }
          }
          variables.Add(cimVariable);
        }

        trajectoryProfileSeries.Variables = variables.ToArray();

        if (SeriesTypeSelectedIndex == 2)//plot at layers
        {
          List<CIMChartTrajectoryProfileLayer> layers = new List<CIMChartTrajectoryProfileLayer>();
          foreach (var layer in FeatureCollection.Where(it => !String.IsNullOrEmpty(it.Layer)))
          {
            CIMChartTrajectoryProfileLayer cimLayer = new CIMChartTrajectoryProfileLayer();
            // Maps the layer's display key to a URI through _layers. A key that is not found gives
            // the default pair's value.
            cimLayer.URI = _layers.FirstOrDefault(it => it.Key == layer.Layer).Value;
            cimLayer.Symbol = await ChartUtils.GetSymbol(layer.Symbol.Symbol, null, layer.Size);
            cimLayer.Label = layer.Label;
            cimLayer.Enabled = layer.IsEnabled;
            // The CIM layer keeps its default ID when the row has none.
            if (layer.ID != null)
              cimLayer.ID = layer.ID.Value;
            layers.Add(cimLayer);
          }
          trajectoryProfileSeries.Layers = layers.ToArray();
        }
        else
        {
          List<CIMChartTrajectoryProfileFeature> features = new List<CIMChartTrajectoryProfileFeature>();
          // ID is nullable, and a null ID prints as an empty string, so rows without an ID are
          // dropped before Value is read. GroupBy puts features of the same trajectory next to
          // each other, in order of first appearance.
          foreach (var feature in FeatureCollection.Where(it => !String.IsNullOrEmpty(it.ID.ToString())).GroupBy(it => it.TrajectoryID))
          {
            foreach (var item in feature)
            {
              CIMChartTrajectoryProfileFeature cimFeature = new CIMChartTrajectoryProfileFeature();
              cimFeature.ID = item.ID.Value;
              cimFeature.Symbol = await ChartUtils.GetSymbol(item.Symbol.Symbol, null, item.Size);
              cimFeature.Label = item.Label;
              cimFeature.Enabled = item.IsEnabled;
              cimFeature.TrajectoryID = item.TrajectoryID;
              // Index 1 clears the symbol color and index 3 keeps it. Both set the size to 0 when
              // size is turned off.
              if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)//plot lines at features and points at features
              {
                if (SeriesTypeSelectedIndex == 1)
                {
                  cimFeature.Symbol.Symbol.SetColor(null);
                }
                if (item.SizeEnabled == false)
                {
                  await QueuedTask.Run(() =>
                  {
                    cimFeature.Symbol.Symbol.SetSize(0);
                  });
                }
              }
              features.Add(cimFeature);
            }
          }

          trajectoryProfileSeries.Features = features.ToArray();
        }
        // Stays false unless a query below runs and finds no non-null value. No variables, no
        // features or an unchanged dataset therefore never raises the empty-values message.
        bool bVariablesEmpty = false;
        if (dataChanged)
        {
          if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1)//plot lines, plot lines at features
          {
            // With no variables or no features the query is skipped and no values are reported as
            // empty.
            if (trajectoryProfileSeries.Variables.Count() > 0 && trajectoryProfileSeries.Features.Count() > 0)
            {
              bVariablesEmpty = await QueuedTask.Run(() =>
              {
                QueryFilter queryFilter = null;
                // With an area of interest drawn, only points contained by that geometry are
                // searched.
                if (_aoiGraphicGeometry != null)
                {
                  queryFilter = new SpatialQueryFilter() { FilterGeometry = _aoiGraphicGeometry, SpatialRelationship = SpatialRelationship.Contains };
                }
                else
                {
                  queryFilter = new QueryFilter();
                }


                IEnumerable<string> variables = trajectoryProfileSeries.Variables.Select(it => it.Name);
                IEnumerable<long> ids = trajectoryProfileSeries.Features.Select(it => it.ID);
                if (_trajectoryIDFieldIndex != -1)
                {
                  // Feature IDs are matched against TrajectoryID, for example IDs 3 and 7 give
                  // "TrajectoryID IN (3,7)". Without a trajectory ID field every point that passes
                  // the spatial filter is searched.
                  queryFilter.WhereClause = $"TrajectoryID IN ({String.Join(',', ids)})";
                }
                // The first non-null value of any chosen variable ends the search with false. True
                // is returned only after every matching row has been checked.
                using var rows = ((SelectedMapMember as TrajectoryLayer).GetPointLayer() as BasicFeatureLayer).Search(queryFilter);
                while (rows.MoveNext())
                {
                  using var row = rows.Current;
                  foreach (var variable in variables)
                  {
                    if (row[variable] != null)
                    {
                      return false;
                    }
                  }
                }
                return true;
              });
            }
          }
          else if (SeriesTypeSelectedIndex == 2)//plot at layers
          {
            var mapLayers = GetLayers();
            // Each layer is searched on its own and overwrites bVariablesEmpty. The loop stops at
            // the first layer with a value, so the flag ends true only if every searched layer is
            // empty. An empty layer list leaves it false.
            foreach (CIMChartTrajectoryProfileLayer layer in trajectoryProfileSeries.Layers)
            {
              bVariablesEmpty = await QueuedTask.Run(() =>
              {
                IEnumerable<string> variables = trajectoryProfileSeries.Variables.Select(it => it.Name);
                QueryFilter queryFilter = null;
                if (_aoiGraphicGeometry != null)
                {
                  queryFilter = new SpatialQueryFilter() { FilterGeometry = _aoiGraphicGeometry, SpatialRelationship = SpatialRelationship.Contains };
                }
                else
                {
                  queryFilter = new QueryFilter();
                }
                if (_trajectoryIDFieldIndex != -1)
                {
                  queryFilter.WhereClause = $"TrajectoryID = {layer.ID}";
                }
                // The map layer is found by the URI stored on the CIM layer. Its point layer is
                // then filtered by that layer's single trajectory ID.
                using var rows = ((mapLayers.FirstOrDefault(it => it.URI == layer.URI)) as TrajectoryLayer).GetPointLayer().Search(queryFilter);
                while (rows.MoveNext())
                {
                  using var row = rows.Current;
                  foreach (var variable in variables)
                  {
                    if (row[variable] != null)
                    {
                      return false;
                    }
                  }
                }
                return true;
              });
              if (!bVariablesEmpty)
              {
                break;
              }
            }
          }
          else if (SeriesTypeSelectedIndex == 3)//plot points at features
          {
            if (trajectoryProfileSeries.Variables.Count() > 0 && trajectoryProfileSeries.Features.Count() > 0)
            {
              bVariablesEmpty = await QueuedTask.Run(() =>
              {
                IEnumerable<string> variables = trajectoryProfileSeries.Variables.Select(it => it.Name);
                IEnumerable<long> ids = trajectoryProfileSeries.Features.Select(it => it.ID);
                // Here the feature IDs are used as object IDs rather than trajectory IDs, and no
                // area-of-interest filter is applied.
                QueryFilter queryFilter = new QueryFilter();
                queryFilter.ObjectIDs = new List<long>(ids).AsReadOnly();
                using var rows = ((SelectedMapMember as TrajectoryLayer).GetPointLayer() as BasicFeatureLayer).Search(queryFilter);
                while (rows.MoveNext())
                {
                  using var row = rows.Current;
                  foreach (var variable in variables)
                  {
                    if (row[variable] != null)
                    {
                      return false;
                    }
                  }
                }
                return true;
              });
            }
          }
          // Cleared on each data change, so a message from an earlier run does not stay after
          // values are found.
          MessageLabelText = string.Empty;
          if (bVariablesEmpty)
          {
            MessageLabelText = ChartPaneRes.TrajectoryProfileVariableValuesError;
          }

        }




        //Set the area of interest if we have one
        if (_aoiGraphicGeometry != null)
          await QueuedTask.Run(() =>
          {
            // Stores the area of interest as a binary reference built from the map URI, the layer
            // URI and the geometry. The URI stays empty, as reset above, when no geometry exists.
            trajectoryProfileSeries.AreaOfInterestURI = ChartsModule.DataSourceRasterInternal.CreateBinaryReferenceForGeometry(SelectedMapMember.Map.URI, SelectedMapMember.URI, _aoiGraphicGeometry);
          });

        //Time Aggregation
        trajectoryProfileSeries.TimeAggregationType = (TimeAggregationTypeSelectedIndex == 0)
          ? ChartTimeAggregationType.Interval
          : ChartTimeAggregationType.Object;
        trajectoryProfileSeries.TimeIntervalSize = IntervalSize;
        // A negative index, meaning no unit is chosen, falls back to years.
        trajectoryProfileSeries.TimeIntervalUnits = TimeUnitSelectedIndex >= 0
          ? TimeUnits[TimeUnitSelectedIndex].TimeUnits
          : esriTimeUnits.esriTimeUnitsYears;
        trajectoryProfileSeries.TrimIncompleteTimeInterval = TrimIncompleteIntervals;
        //Set the chart properties
        currentCIMChart.Axes[0].CalculateAutomaticMinimum = CalculateAutomaticXMin;
        currentCIMChart.Axes[1].CalculateAutomaticMinimum = CalculateAutomaticYMin;

        currentCIMChart.Axes[0].CalculateAutomaticMaximum = CalculateAutomaticXMax;
        currentCIMChart.Axes[1].CalculateAutomaticMaximum = CalculateAutomaticYMax;

        Array.ForEach<CIMChartSeries>(currentCIMChart.Series, (s) => { s.ShowLabels = IsDataLabelOn; });

        // These run before the validity check, so metadata and statistics are refreshed even when
        // the chart is not committed below.
        UpdateGeneralProperties(currentCIMChart);
        UpdateMetadata(currentCIMChart, refresh);
        UpdateStatistics(null, currentCIMChart);

        // Invalid settings or all-empty values stop the update before the chart is committed. The
        // finally block still reopens the flag.
        if (!ParametersValid(trajectoryProfileSeries) || bVariablesEmpty)
        {
          return;
        }
        //Update the create button text
        if (ViewModelInitialized && dataChanged)
          CreateChartButtonText = ChartPaneRes.TrajectoryProfileUpdate;
        else
          CreateChartButtonText = ChartPaneRes.TrajectoryProfileCreate;
        NotifyPropertyChanged("CreateChartButtonText");

        // The data-changed flag is cleared before the new CIM definition is applied and committed.
        if (dataChanged || Cancelled)
          await SelectedChart.setDataChanged(false);
        await SelectedChart.updateCIMChart(currentCIMChart, false);
        await SelectedChart.CommitAsync(false);
      }

      catch (Exception exc)
      {
        // Errors go to trace output only and are not rethrown.
        System.Diagnostics.Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateUpdateTrajectoryChartProperties : begin ---");
        System.Diagnostics.Trace.WriteLine(exc.Message);
        System.Diagnostics.Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateUpdateTrajectoryChartProperties : end ---");
      }
      finally
      {
        // The call that closed the flag reopens it, even after an early return or an exception,
        // so later updates can run again. A call turned away at the flag leaves it closed.
        if (closedGate) _canUpdateChart = true;
      }
    }

    /// <summary>
    /// Returns false when the pane has no variable rows. Returns true when the series has no
    /// variables or has features. With no features, the answer depends on the layers: if there are
    /// any, it is the negation of "every layer ID prints empty"; if there are none, it is true.
    /// </summary>
    private bool ParametersValid(CIMChartTrajectoryProfileSeries series)
    {
      if (VariableCollection == null || VariableCollection.Count == 0)
        return false;
      if (series.Variables == null || series.Variables.Count() == 0)
        return true;
      if (series.Features == null || series.Features.Count() == 0)
      {
        if (series.Layers != null && series.Layers.Count() != 0)
        {
          var result = series.Layers.All(it => String.IsNullOrEmpty(it.ID.ToString()));
          return !result;
        }
        else
          return true;
      }
      return true;
    }

  }
}
