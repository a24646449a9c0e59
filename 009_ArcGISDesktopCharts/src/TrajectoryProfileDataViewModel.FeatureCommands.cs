/*
 * Manages the list of trajectory features shown in the chart's data grid: deleting, reordering,
 * resetting, resizing, drag-and-drop and selection. The list is filled from map selections by
 * GetSelection, and toolbar commands edit it. The `SeriesTypeSelectedIndex` value (0 to 3) picks
 * which layer is used and how many rows a selection adds: footprint lines, a single footprint
 * polygon, one row per layer, or points. `_selectionGeometry` keeps the last sketch so that delete
 * and reset can subtract it from the map selection later. After each edit,
 * UpdateFeatureToolbarState re-derives the enabled buttons, and most edits then refresh the chart
 * through UpdateChartProperties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts {

  internal partial class TrajectoryProfileDataViewModel: ChartViewModelBase {

    #region Feature Toolbar

    /// <summary>
    /// Deselects the checked rows on the map, then rebuilds FeatureCollection without them.
    /// `featuresToDelete` is a lazy query over the old collection, so it is evaluated again each
    /// time it is enumerated, both inside the queued task and by Except.
    /// </summary>
    private async void OnDeleteFeature() {

      try {

        IEnumerable<TrajectoryFeature> featuresToDelete = FeatureCollection.Where(it => it.IsSelected);

        // The handlers are detached from the old collection and its items so that rebuilding the
        // collection raises no per-item chart updates. They are attached to the new collection
        // afterwards.
        FeatureCollection.CollectionChanged -= OnFeatureCollectionChanged;
        foreach (TrajectoryFeature feature in FeatureCollection) {
          feature.PropertyChanged -= OnFeatureItemChanged;
        }

        // Remove the Trajectory Features from the layer selection
        await QueuedTask.Run(() => {

          // A `return` inside this lambda only leaves the queued task. If the selected map member
          // is not a TrajectoryLayer, the map selection is left as it is, but the rows are still
          // removed below.
          if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1) {

            // An entry with a null ID throws at `ID.Value`, and the catch block handles it.
            var query = new QueryFilter {
              ObjectIDs = featuresToDelete.Select(it => it.ID.Value).ToList().AsReadOnly()
            };

            if (!(SelectedMapMember is TrajectoryLayer trajectoryLayer))
              return;

            trajectoryLayer.GetFootprintLayer().Select(query, SelectionCombinationMethod.Subtract);
          }
          else if (SeriesTypeSelectedIndex == 2) {

            // In series type 2 each row can belong to a different layer, so each row is deselected
            // one at a time in its own layer, found by looking up `feature.Layer` in `_layers`.
            foreach (TrajectoryFeature feature in featuresToDelete) {

              var query = new QueryFilter {
                ObjectIDs = new List<long> { feature.ID.Value }.AsReadOnly()
              };

              // An entry whose layer is not found is skipped, and the entries after it are still
              // deselected on the map. The list is still pruned afterwards.
              if (!(GetLayers().FirstOrDefault(it => it.URI == _layers[feature.Layer]) is TrajectoryLayer layer))
                continue;

              layer.GetFootprintLayer().Select(query, SelectionCombinationMethod.Subtract);
            }
          }
          else if (SeriesTypeSelectedIndex == 3) {

            var query = new QueryFilter {
              ObjectIDs = featuresToDelete.Select(it => it.ID.Value).ToList().AsReadOnly()
            };

            if (!(SelectedMapMember is TrajectoryLayer trajectoryLayer))
              return;

            trajectoryLayer.GetPointLayer().Select(query, SelectionCombinationMethod.Subtract);
          }
        });

        // Remove the Trajectory Features from the collection
        FeatureCollection = new ObservableCollection<TrajectoryFeature>(FeatureCollection.Except(featuresToDelete));

        FeatureCollection.CollectionChanged += OnFeatureCollectionChanged;
        foreach (TrajectoryFeature feature in FeatureCollection) {
          feature.PropertyChanged += OnFeatureItemChanged;
        }

        // In series type 2 the remaining rows are rebuilt from the current map selection, with no
        // geometry passed, after the deletion.
        if (SeriesTypeSelectedIndex == 2)
          await GetSelection();

        // Once the list is empty, every feature inside the last sketched geometry is also removed
        // from the map selection.
        if (FeatureCollection.Count == 0)
          await QueuedTask.Run(() => { if (_selectionGeometry != null) { ChartsModule.ActiveChartPaneVM.MapView.SelectFeatures(_selectionGeometry, SelectionCombinationMethod.Subtract); } });

        UpdateFeatureToolbarState();

        UpdateChartProperties(FeatureCollection.Count == 0, true);
      }
      catch (Exception e) {
        // Removing a handler that is not attached has no effect, so removing and then adding
        // leaves exactly one subscription, whichever step failed.
        FeatureCollection.CollectionChanged -= OnFeatureCollectionChanged;
        FeatureCollection.CollectionChanged += OnFeatureCollectionChanged;
        foreach (TrajectoryFeature feature in FeatureCollection) {
          feature.PropertyChanged -= OnFeatureItemChanged;
          feature.PropertyChanged += OnFeatureItemChanged;
        }
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data DeleteFeature : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data DeleteFeature : end ---");
      }
    }

    public ICommand MoveUpFeatureCommand { get; private set; }

    /// <summary>
    /// Moves each checked row up one place, working from top to bottom so that neighbouring checked
    /// rows keep their relative order.
    /// </summary>
    private void OnMoveUpFeature() {

      try {

        List<TrajectoryFeature> featuresToMove = FeatureCollection.Where(si => si.IsSelected).ToList();
        if (featuresToMove.Count() == 0)
          return;

        foreach (TrajectoryFeature feature in featuresToMove) {
          int index = FeatureCollection.IndexOf(feature);
          // In series type 2 a row at index 1 is never moved into index 0, so the first row stays
          // fixed. Hitting that case ends the whole loop, and the later steps, including the
          // toolbar update, are skipped.
          if (SeriesTypeSelectedIndex == 2 & index == 1)
            return;
          else
            FeatureCollection.Move(index, (index - 1));
        }

        NotifyPropertyChanged(() => FeatureCollection);

        UpdateFeatureToolbarState();
      }
      catch (Exception e) {
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data MoveUpFeature : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data MoveUpFeature : end ---");
      }
    }

    public ICommand MoveDownFeatureCommand { get; private set; }

    /// <summary>
    /// Moves each checked row down one place.
    /// </summary>
    private void OnMoveDownFeature() {

      try {

        IEnumerable<TrajectoryFeature> featuresToMove = FeatureCollection.Where(si => si.IsSelected);
        if (featuresToMove.Count() == 0)
          return;

        // Rows are handled from the bottom up so a lower checked row moves out of the way first.
        // For example, with rows 1 and 2 checked in a list of 4, row 2 moves to 3, then row 1
        // moves to 2. A checked last row would throw on Move, but the toolbar disables the command
        // in that state.
        foreach (TrajectoryFeature feature in featuresToMove.Reverse()) {
          int index = FeatureCollection.IndexOf(feature);
          FeatureCollection.Move(index, (index + 1));
        }

        NotifyPropertyChanged(() => FeatureCollection);

        UpdateFeatureToolbarState();
      }
      catch (Exception e) {
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data MoveDownFeature : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data MoveDownFeature : end ---");
      }
    }

    public ICommand ResetFeatureCommand { get; private set; } 

    /// <summary>
    /// Clears the selection made by the last sketch, empties the list and, in series type 2, adds a
    /// new row and refills it from the current map selection. It then redraws the chart.
    /// </summary>
    private async void OnResetFeature() {

      if (FeatureCollection == null)
        return;

      await QueuedTask.Run(() => { if (_selectionGeometry != null) { ChartsModule.ActiveChartPaneVM.MapView.SelectFeatures(_selectionGeometry, SelectionCombinationMethod.Subtract); } });

      ClearFeatureCollection();
      NotifyPropertyChanged(() => FeatureCollection);

      if (SeriesTypeSelectedIndex == 2) {

        await AddNewFeature();

        await GetSelection();
      }

      UpdateFeatureToolbarState();

      UpdateChartProperties(true, true);
    }

    /// <summary>
    /// Derives the enabled buttons from the checked rows. For example, with 3 rows and only row 0
    /// checked, Delete and Move Down are enabled and Move Up is disabled. Reset only needs a
    /// non-empty list.
    /// </summary>
    private void UpdateFeatureToolbarState() {

      IEnumerable<TrajectoryFeature> selectedItems = FeatureCollection.Where(si => si.IsSelected);

      IsDeleteFeatureEnabled = selectedItems.Count() != 0;
      IsMoveUpFeatureEnabled = selectedItems.Count() != 0 && FeatureCollection.IndexOf(selectedItems.FirstOrDefault()) != 0;
      IsMoveDownFeatureEnabled = selectedItems.Count() != 0 && FeatureCollection.IndexOf(selectedItems.LastOrDefault()) != FeatureCollection.Count() - 1;
      IsResetFeatureEnabled = FeatureCollection.Count() > 0;

      // IsFeatureAsteriskVisible has no backing field, so its change is raised here each time the
      // toolbar state is recomputed.
      NotifyPropertyChanged(() => IsFeatureAsteriskVisible);
    }

    public bool IsDeleteFeatureEnabled {
      get {
        return _bDeleteFeatureEnabled;
      }
      set {
        SetProperty(ref _bDeleteFeatureEnabled, value, () => IsDeleteFeatureEnabled);
      }
    }

    public bool IsMoveUpFeatureEnabled {
      get {
        return _bMoveUpFeatureEnabled;
      }
      set {
        SetProperty(ref _bMoveUpFeatureEnabled, value, () => IsMoveUpFeatureEnabled);
      }
    }

    public bool IsMoveDownFeatureEnabled {
      get {
        return _bMoveDownFeatureEnabled;
      }
      set {
        SetProperty(ref _bMoveDownFeatureEnabled, value, () => IsMoveDownFeatureEnabled);
      }
    }

    public bool IsResetFeatureEnabled {
      get {
        return _bResetFeatureEnabled;
      }
      set {
        SetProperty(ref _bResetFeatureEnabled, value, () => IsResetFeatureEnabled);
      }
    }

    /// <summary>
    /// True while the list is empty.
    /// </summary>
    public bool IsFeatureAsteriskVisible {
      get {
        return FeatureCollection.Count == 0;
      }
    }
    #endregion

    /// <summary>
    /// GroupExpander Header for Data Group Properties
    /// </summary>
    public string FeatureHeader {
      // Series types 0 and 2 show the profile-line header, 1 and 3 show the symbol header, and any
      // other index gives an empty string.
      get {
        if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
          return Charts.LocalResources.ChartPaneRes.DimensionalProfileLine;
        else if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
          return Charts.LocalResources.ChartPaneRes.HeaderSymbol;
        else
          return string.Empty;
      }
    }

    #region Feature Series Properties

    public int FeatureSize {
      get { return _featureSize; }
      set { SetProperty(ref _featureSize, value, () => FeatureSize); }
    }

    public ICommand FeatureSizeChangedCommand { get; private set; }

    /// <summary>
    /// Copies the single FeatureSize value onto every row, then raises the collection change so
    /// that the bound views refresh.
    /// </summary>
    private void OnFeatureSizeChanged() {

      foreach (TrajectoryFeature feature in FeatureCollection) {
        feature.Size = this.FeatureSize;
      }

      NotifyPropertyChanged(() => FeatureCollection);
    }
    #endregion

    public ICommand FeatureDragDropCmd { get; private set; }

    /// <summary>
    /// Do the Drop operation on the DataGrid being Dragged
    /// </summary>
    /// <param name="sender"></param>
    private void OnFeatureDragDrop(object sender) {

      try {

        // The command parameter is expected to be the dragged rows paired with the target index.
        // Anything else is ignored.
        Tuple<List<IDataGridInfo>, int?> rows = sender as Tuple<List<IDataGridInfo>, int?>;
        if (rows == null)
          return;

        foreach (TrajectoryFeature featureToMove in rows.Item1) {

          int OldIndex = FeatureCollection.IndexOf(featureToMove);
          // A null target index throws here, and the catch block handles it.
          int NewIndex = (int)rows.Item2;
          if (NewIndex >= FeatureCollection.Count)
            NewIndex = FeatureCollection.Count - 1;
          FeatureCollection.Move(OldIndex, NewIndex);
        }

        NotifyPropertyChanged(() => FeatureCollection);

        UpdateFeatureToolbarState();
      }
      catch (Exception e) {
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data DragDrop : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine($"--- Trajectory Profile Chart Properties Data DragDrop : end ---");
      }
    }
    
    public ICommand FeatureSelectionChangedCommand { get; set; }

    /// <summary>
    /// Sets each row's IsSelected flag to whether the grid's selected-items list contains it, so
    /// checked state always mirrors the grid.
    /// </summary>
    private void OnFeatureSelectionChanged(object sender) {

      if (sender == null)
        return;

      IList selectedItems = sender as IList;
      // An empty grid selection clears the previous IsSelected flags.
      if (selectedItems == null)
        return;

      foreach (TrajectoryFeature feature in FeatureCollection) {
        feature.IsSelected = selectedItems.Contains(feature);
      }

      UpdateFeatureToolbarState();
    }

    /// <summary>
    /// Observe the feature collection that drives the data properties DataGrid
    /// </summary>
    public ObservableCollection<TrajectoryFeature> FeatureCollection {
      get { return _featureCollection; }
      set { SetProperty(ref _featureCollection, value, () => FeatureCollection); }
    }

    /// <summary>
    /// Update the Feature that represents the polygons selected on the map and in the chart
    /// </summary>
    /// <param name="sketchInfo"></param>
    private async Task OnFeatureSelected(SketchInfo sketchInfo) {

      // A null sketch is ignored. Otherwise the finished sketch geometry becomes the selection
      // area.
      if (sketchInfo == null)
        return;

      await GetSelection(sketchInfo.FinishedSketch);
    }

    /// <summary>
    /// Get any selected Footprint and/or Point Layers
    /// Get their backing data
    /// Update the Data DataGrid
    /// </summary>
    private async Task GetSelection(Geometry geometry = null) {

      // Leaves without any change unless the selected map member is a TrajectoryLayer, even in
      // series type 2, which otherwise works from each row's own layer.
      if (SelectedMapMember is not TrajectoryLayer trajectoryLayer)
        return;

      List<CIMChartTrajectoryProfileFeature> features = null;
      List<CIMChartTrajectoryProfileLayer> layers = null;

      if (geometry != null) {

        // Stored so that delete and reset can later subtract the same area from the map selection.
        _selectionGeometry = geometry;

        if (SeriesTypeSelectedIndex == 0) {

          await QueuedTask.Run(() => {

            features = new List<CIMChartTrajectoryProfileFeature>();

            // Polyline footprint layer
            SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.GetFeatures(geometry, true, false);
            // Every footprint feature hit by the sketch becomes a row.
            if (selectionset.Contains(trajectoryLayer.GetFootprintLayer()))
              selectionset[trajectoryLayer.GetFootprintLayer()].ToList().ForEach(async it => { await AddFeature(features, it); });
          });
        }
        else if (SeriesTypeSelectedIndex == 1) {

          await QueuedTask.Run(() => {

            features = new List<CIMChartTrajectoryProfileFeature>();

            // Polygon footprint layer
            SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.GetFeatures(geometry, true, false);
            if (selectionset.Contains(trajectoryLayer.GetFootprintLayer())) {
              // Only the first object ID is kept, so a polygon sketch yields at most one row.
              var oids = new List<long> { selectionset[trajectoryLayer.GetFootprintLayer()].FirstOrDefault() }.ToList();
              oids.ForEach(async it => { await AddFeature(features, it); });
            }
          });
        }
        else if (SeriesTypeSelectedIndex == 2) {

          await QueuedTask.Run(async () => {

            layers = new List<CIMChartTrajectoryProfileLayer>();

            IEnumerable<Layer> mapLayers = GetLayers();

            // Only rows that name a layer are kept. Each one is refreshed with the first footprint
            // feature hit in its layer, or with no object ID when none is hit.
            List<TrajectoryFeature> featuresNotLayer = new List<TrajectoryFeature>(FeatureCollection.Except(FeatureCollection.Where(it => string.IsNullOrEmpty(it.Layer))));
            foreach (TrajectoryFeature feature in featuresNotLayer) {

              // Rows whose layer key no longer maps to a layer on the map are skipped.
              TrajectoryLayer layer = mapLayers.FirstOrDefault(it => it.URI == _layers[feature.Layer]) as TrajectoryLayer;
              if (layer == null)
                continue;

              SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.GetFeatures(geometry, true, false);
              if (selectionset.Contains(layer.GetFootprintLayer()))
                await AddLayer(layers, layer.URI, selectionset[layer.GetFootprintLayer()].FirstOrDefault());
              else await AddLayer(layers, layer.URI);
            }
          });
        }
        else if (SeriesTypeSelectedIndex == 3) {

          await QueuedTask.Run(async () => {

            features = new List<CIMChartTrajectoryProfileFeature>();

            // Point layer
            var spatialQueryFilter = new SpatialQueryFilter() {
              FilterGeometry = geometry,
              SpatialRelationship = SpatialRelationship.Within
            };
            using RowCursor selectionset = trajectoryLayer.GetPointLayer().Search(spatialQueryFilter);
            // Every point found by the query becomes a row, in cursor order.
            while (selectionset.MoveNext() == true) {
              await AddFeature(features, selectionset.Current.GetObjectID());
            }
          });
        }
      }
      // Polyline footprint layer
      else if (SeriesTypeSelectedIndex == 0) {

        await QueuedTask.Run(() => {

          features = new List<CIMChartTrajectoryProfileFeature>();

          // With no geometry, the existing map selection on the footprint layer is used instead.
          SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.Map.GetSelection();
          if (selectionset.Contains(trajectoryLayer.GetFootprintLayer()))
            selectionset[trajectoryLayer.GetFootprintLayer()].ToList().ForEach(async it => { await AddFeature(features, it); });
        });
      }
      // Polygon footprint layer
      else if (SeriesTypeSelectedIndex == 1) {

        await QueuedTask.Run(() => {

          features = new List<CIMChartTrajectoryProfileFeature>();

          SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.Map.GetSelection();
          if (selectionset.Contains(trajectoryLayer.GetFootprintLayer())) {
            var oids = new List<long> { selectionset[trajectoryLayer.GetFootprintLayer()].FirstOrDefault() }.ToList();
            oids.ForEach(async it => { await AddFeature(features, it); });
          }
        });
      }
      else if (SeriesTypeSelectedIndex == 2) {

        await QueuedTask.Run(async () => {

          layers = new List<CIMChartTrajectoryProfileLayer>();

          IEnumerable<Layer> mapLayers = GetLayers();

          List<TrajectoryFeature> featuresNotLayer = new List<TrajectoryFeature>(FeatureCollection.Except(FeatureCollection.Where(it => string.IsNullOrEmpty(it.Layer))));
          foreach (TrajectoryFeature feature in featuresNotLayer) {

            TrajectoryLayer layer = mapLayers.FirstOrDefault(it => it.URI == _layers[feature.Layer]) as TrajectoryLayer;
            if (layer == null)
              continue;

            // With no geometry, each named layer uses its first selected footprint feature. If
            // none is selected, it uses the first row of its footprint layer, and if the layer is
            // empty, it gets no object ID.
            SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.Map.GetSelection();
            if (selectionset.Contains(layer.GetFootprintLayer()))
              await AddLayer(layers, layer.URI, selectionset[layer.GetFootprintLayer()].FirstOrDefault());
            else {
              using var footprintLayerRows = layer.GetFootprintLayer().Search();
              if (!footprintLayerRows.MoveNext()) {
                await AddLayer(layers, layer.URI);
                continue;
              }
              var oid = footprintLayerRows.Current.GetObjectID();
              await AddLayer(layers, layer.URI, oid);
            }
          }
        });
      }
      // Point layer
      else if (SeriesTypeSelectedIndex == 3) {

        await QueuedTask.Run(() => {

          features = new List<CIMChartTrajectoryProfileFeature>();

          SelectionSet selectionset = ChartsModule.ActiveChartPaneVM.MapView.Map.GetSelection();
          if (selectionset.Contains(trajectoryLayer.GetPointLayer()))
            selectionset[trajectoryLayer.GetPointLayer()].ToList().ForEach(async it => { await AddFeature(features, it); });
        });
      }

      // These series types replace the whole list. Series type 2 is not cleared, so AddFeatures
      // merges the layer entries into the rows already present.
      if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
        ClearFeatureCollection();

      AddFeatures(features, layers);
    }

    /// <summary>
    /// Respond to changes to the Data DataGrid collection
    /// Update the UI for the Feature Data DataGrid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnFeatureCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {

      // Items leave the collection on every action except Move, so their item handlers are
      // detached. A Move reports its item in OldItems too, but the item stays in the list.
      if (e.Action != NotifyCollectionChangedAction.Move) {
        if (e.OldItems != null) {
          foreach (TrajectoryFeature feature in e.OldItems) {
            feature.PropertyChanged -= OnFeatureItemChanged;
          }
        }
      }

      if (e.OldItems != null || e.NewItems != null) {
        NotifyPropertyChanged("FeatureCollection");
        if (e.OldItems != null || e.NewItems != null) {
          // Only a reorder redraws the chart here, and only after initialization and outside
          // series type 3. Other edits call UpdateChartProperties themselves.
          if (e.Action == NotifyCollectionChangedAction.Move && ViewModelInitialized && SeriesTypeSelectedIndex != 3) {
            UpdateChartProperties(false, false);
          }
        }
      }
    }
  }
}
