/*
 * Runs an editing session on a job's map, from building the map to closing it again. DefineAsync
 * imports the map document or creates a new map, adds up to two scratch layers and locks the map
 * under an AOIMapLockDescriptor that stores their layer IDs. ClearAOIAsync and
 * FinishDefineAOIAsync read that descriptor back through the active view's map URI, so they depend
 * on DefineAsync having locked the map that is now active. A pane-changed subscription turns the
 * "esri_workflow_defineAOIState" state on or off by checking whether the incoming pane's map
 * carries such a descriptor, and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using System.IO;

using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

using MapView = ArcGIS.Desktop.Mapping.MapView;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// Holds the buffer settings read by FinishDefineAOIAsync and a weak handle on the workflow
  /// connection, which DefineAsync, ClearAOIAsync and FinishDefineAOIAsync reach through
  /// Connection.
  /// </summary>
  internal sealed class DefineAOIHelper : IDisposable
  {
    #region Member vars

    /// <summary>
    /// Kept so that Dispose can unsubscribe; until Dispose runs, the pane-changed lambda stays
    /// registered.
    /// </summary>
    private readonly SubscriptionToken paneChangedToken;

    // The workflow connection, wrapped in a weak reference, because we don't want the connection to be persisted for the scitool's lifetime
    private readonly WeakReference<WorkflowConnectionInternal> connection;

    #endregion

    #region Constructor

    public DefineAOIHelper(WorkflowConnectionInternal conn)
    {
      // Set the defaults
      BufferEnabled = false;
      // With buffering disabled and a zero distance, FinishDefineAOIAsync takes the unbuffered
      // save path until BufferEnabled is true and BufferDistance is above zero.
      BufferDistance = 0d;
      BufferUnits = esriUnits.esriMeters;

      // Save a handle on the workflow connection
      connection = new WeakReference<WorkflowConnectionInternal>(conn);

      // Toggle the define AOI state whenever the user switches between panes
      paneChangedToken = ActivePaneChangedEvent.Subscribe(e =>
      {
        // An incoming pane that is not a map pane gives null here and falls through to
        // deactivating the state, as does a map pane without a view or map.
        IMapPane mapPane = e.IncomingPane as IMapPane;
        if (mapPane != null && mapPane.MapView != null && mapPane.MapView.Map != null &&
            WorkflowModule.Current.MapLocker.GetMapLockDescriptor(mapPane.MapView.Map.URI) is AOIMapLockDescriptor)
        {
          FrameworkApplication.State.Activate("esri_workflow_defineAOIState");
        }
        else
        {
          FrameworkApplication.State.Deactivate("esri_workflow_defineAOIState");
        }
      }, false);
    }

    #endregion

    #region IDisposable Implementation

    public void Dispose()
    {
      ActivePaneChangedEvent.Unsubscribe(paneChangedToken);
    }

    #endregion

    #region Properties

    internal bool BufferEnabled { get; set; }

    internal double BufferDistance { get; set; }

    internal esriUnits BufferUnits { get; set; }

    /// <summary>
    /// Returns null once the connection has been collected; callers read .Path from the result
    /// directly, so the connection must still be alive when they run.
    /// </summary>
    internal WorkflowConnectionInternal Connection
    {
      get
      {
        WorkflowConnectionInternal conn;
        this.connection.TryGetTarget(out conn);
        return conn;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Takes the map from the document at mxdPath, or creates a new one when the path is null or
    /// empty, then names it, adds the scratch layers, locks it, sets the bookmark and opens its
    /// view. Any failure after the map exists removes the map again and rethrows.
    /// </summary>
    internal async Task DefineAsync(string jobID, string jobName, string mxdPath)
    {
      Map map = null;

      // Get a jobs manager instance
      JobsManager jobMgr = WorkflowModule.GetManager<JobsManager>(this.Connection.Path);
      if (!string.IsNullOrEmpty(mxdPath))
      {
        // Open the mxd and grab the map
        string mapUri = null;
        var importParams = Internal.DesktopService.ImportParameters.Default();
        // Imported items are marked transient.
        importParams.makeItemsTransient = true;
        // One path goes in, so the first URI of the import result is the imported map's URI.
        mapUri = (await WorkflowModule.MappingInternal.ImportMapDocumentAsync(new string[] { mxdPath },
          importParams,
          CancelableProgressor.None)).Item2[0];
        if (mapUri != null)
          map = (await WorkflowModule.MappingInternal.GetMapAsync(mapUri));
        if (map == null)
        {
          throw new DefineAOIException(Resources.FailedToImportLOIMap);
        }
        // Builds one list of every flattened layer plus every standalone table and sends one false
        // value per member, e.g. three layers and one table give four members and four false
        // values, so the two arrays stay parallel.
        List<MapMember> toUpdate = map.GetLayersAsFlattenedList().OfType<Layer>().Cast<MapMember>().ToList();
        foreach (var standaloneTable in map.StandaloneTables)
          toUpdate.Add(standaloneTable);
        await ((IInternalMap)map).UpdateMapMemberAsync(toUpdate.ToArray(), Mapping.Events.MapMemberEventHint.IsLayerTransparencySupportedChanged,
          toUpdate.Select(_ => (object)false).ToArray(), Progressor.None);
      }
      else
      {
        // Create a new map
        map = WorkflowModule.MappingInternal.CreateNewMapAsync(Progressor.None, MapViewingMode.Map, MapType.Map, true).Result;
      }
      // Catches the create-new-map branch returning null; the import branch already threw.
      if (map == null)
      {
        throw new DefineAOIException(Resources.FailedToImportLOIMap);
      }

      // From here on the map exists, so the catch below can remove it.
      try
      {
        // Give it a name
        string mapName = string.Format(Resources.LOIMapName, jobName);
        await QueuedTask.Run(() => map.SetName(mapName));

        // Create the AOI and POI layers, and add them to map
        Job job = await jobMgr.GetJobAsync(jobID);
        // The first path becomes the polygon layer and the second the multipoint layer; with fewer
        // paths, or a null array, the missing layer stays null and its ID is stored as -1.
        string[] fcPaths = await job.CreateFeatureClassesAsync(Project.Current.DefaultGeodatabasePath);
        Layer aoiLayer = null;
        Layer poiLayer = null;
        if (fcPaths != null)
        {
          if (fcPaths.Length > 0)
            aoiLayer = await AddLayerToMap(map, fcPaths[0], string.Format(Resources.AOIMapName, jobName), GeometryType.Polygon);
          if (fcPaths.Length > 1)
            poiLayer = await AddLayerToMap(map, fcPaths[1], string.Format(Resources.POIMapName, jobName), GeometryType.Multipoint);
        }

        // Lock the map now, before we add it to the project
        WorkflowModule.Current.MapLocker.LockMap(map.URI, new AOIMapLockDescriptor(this.Connection.Path)
        {
          JobID = jobID,
          AOILayerID = aoiLayer != null ? ((IInternalMapMember)aoiLayer).ID : -1,
          POILayerID = poiLayer != null ? ((IInternalMapMember)poiLayer).ID : -1
        });

        // Bookmark reads and removals go through QueuedTask.Run.
        ReadOnlyObservableCollection<Bookmark> bookmarks = await QueuedTask.Run(() => map.GetBookmarks());
        // Remove old LOI bookmark if it exists
        string loiBookmarkName = string.Format(Resources.LOIBookmarkName, jobName);
        // Matching by name means a bookmark left from an earlier run for the same job name is
        // replaced rather than duplicated.
        var loiBookmark = bookmarks.FirstOrDefault(b => b.Name == loiBookmarkName);
        if (loiBookmark != null)
          await QueuedTask.Run(() => map.RemoveBookmark(loiBookmark));
        // Add the new LOI bookmark
        if (await job.CreateLOIBookmarkAsync(map, loiBookmarkName, 1.0d))
        {
          // Zoom to the LOI bookmark once the map has been initialized
          MapHelper.PerformActionOnMapInitialized(async () =>
          {
            // Get a handle on the just-created bookmark
            bookmarks = await QueuedTask.Run(() => map.GetBookmarks());
            // The bookmark is looked up again inside the callback, which runs once the map has
            // initialized, and the result is written back into the outer variables.
            loiBookmark = bookmarks.FirstOrDefault(b => b.Name == loiBookmarkName);
            // Zooms only in whatever map view is active at that moment; with no active view
            // nothing happens.
            MapViewInternal activeView = WorkflowModule.MappingInternal.ActiveMapView;
            if (activeView != null)
            {
              await activeView.ZoomToBookmark(loiBookmark, true);
            }
          });
        }

        // Register AOI map edits, so that we can detect illegal edits
        this.Connection.EditValidator.MapEditStarted(map);

        // Show the map
        RunOnUIThread(() =>
        {
          // Open the view
          WorkflowModule.MappingInternal.OpenMapView(map.URI, map.DefaultViewingMode);

          // Ensure we have a separate ribbon state
          FrameworkApplication.State.Activate("esri_workflow_defineAOIState");
          // The state is activated here directly as well as by the pane-changed handler, and the
          // tab is brought forward.
          FrameworkApplication.ActivateTab("esri_workflow_defineAOITab");
        });
      }
      catch (Exception)
      {
        // Covers failures in naming, layer creation, locking, bookmarks and opening the view.
        Logger.Log(() => "Failed to prepare and load map, so removing it");

        // Remove the map if something goes wrong
        WorkflowModule.MappingInternal.RemoveMapAsync(map.URI, Progressor.None).ContinueWith(t =>
        {
          // The removal is not awaited; this continuation runs only on failure and returns true
          // for every inner exception, marking them handled so the original exception is the one
          // rethrown.
          t.Exception.Handle((x) =>
          {
            return true;
          });
        }, TaskContinuationOptions.OnlyOnFaulted);
        // Rethrow the exception
        throw;
      }
    }

    /// <summary>
    /// Adds the feature class at fcPath through a single item info, then finds the new layer by the
    /// last segment of the path, e.g. "...\Scratch.gdb\AOI_12" gives "AOI_12", renames it to
    /// newLayerName and applies the renderer built by GetRenderer. Returns null when no layer of
    /// that name is found.
    /// </summary>
    internal async Task<Layer> AddLayerToMap(Map map, string fcPath, string newLayerName, GeometryType geomType)
    {
      ItemInfoValue[] itemInfos = new ItemInfoValue[1];
      itemInfos[0] = new ItemInfoValue();
      itemInfos[0].catalogPath = fcPath;
      itemInfos[0].title = newLayerName;
      string layerName = Path.GetFileName(fcPath);
      itemInfos[0].name = layerName;
      // Only Multipoint gets the multipoint type ID; every other geometry type is registered with
      // the polygon type ID.
      if (geomType == GeometryType.Multipoint)
      {
        itemInfos[0].type = "File Geodatabase Feature Class";
        itemInfos[0].typeID = "fgdb_fc_multipoint";
      }
      else
      {
        itemInfos[0].type = "File Geodatabase Feature Class";
        itemInfos[0].typeID = "fgdb_fc_polygon";
      }
      await ((IInternalMap)map).AddItemInfosAsync(itemInfos, -1);

      // Searches only the map's top-level layers, and the first layer with that name wins if
      // several share it.
      var layer = map.Layers.FirstOrDefault(l => l.Name == layerName);
      if (layer != null)
      {
        await ((IInternalMapMember)layer).RenameAsync(newLayerName, Progressor.None);
        var fl = layer as FeatureLayer;
        if (fl != null)
        {
          var renderer = GetRenderer(geomType);
          await ((IInternalFeatureRendererInfo)fl).SetRendererAsync(renderer);
        }
      }
      return layer;
    }

    /// <summary>
    /// Deletes the scratch content of both layers recorded in the active map's lock descriptor,
    /// then clears the selection; with no active view nothing happens.
    /// </summary>
    internal async Task ClearAOIAsync()
    {
      MapViewInternal view = WorkflowModule.MappingInternal.ActiveMapView;
      if (view != null)
      {
        Map map = view.Map;
        if (map != null)
        {
          JobsManager mgr = WorkflowModule.GetManager<JobsManager>(this.Connection.Path);
          AOIMapLockDescriptor desc = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(map.URI) as AOIMapLockDescriptor;
          if (desc != null)
          {
            //Delete LOIs
            if (desc.AOILayerID > 0)
              await mgr.DeleteScratchLOIsAsync(view.Map, desc.AOILayerID);
            // IDs of -1 mark a layer that was never created, and the "> 0" test also skips zero.
            if (desc.POILayerID > 0)
              await mgr.DeleteScratchLOIsAsync(view.Map, desc.POILayerID);
          }
        }
        // Always clear selection, too
        view.ClearMapSelection();
      }
    }

    /// <summary>
    /// Saves or discards the session's edits, then unlocks and closes the map, deletes the
    /// temporary feature classes, removes the scratch layers and the map, and completes the job's
    /// step with a return code. Save failures are rethrown at once; discard failures are held in
    /// prevEx and rethrown only after cleanup, once the step is marked Stopped.
    /// </summary>
    internal async Task FinishDefineAOIAsync(bool save)
    {
      MapLocker mapLocker = WorkflowModule.Current.MapLocker;
      MapViewInternal view = WorkflowModule.MappingInternal.ActiveMapView;
      Map map = view.Map;
      string mapPath = map.URI;
      // The job ID comes from the lock taken in DefineAsync.
      string jobID = mapLocker.GetLockingJobId(mapPath);

      Job job = null;
      Exception prevEx = null;
      int aoiLayerID = -1;
      int poiLayerID = -1;
      // Stays NoLOI on the discard path, so the return code computed at the end is "0" there.
      SaveLOIResult saveResult = SaveLOIResult.NoLOI;
      try
      {
        // Obtain the job object
        job = await WorkflowModule.GetManager<JobsManager>(this.Connection.Path).GetJobAsync(jobID);
        if (job == null)
          throw new AOIFinalizeException(Resources.UnknownJobFinishDefineLOI);

        // Get the descriptor to see which additional layers were added
        AOIMapLockDescriptor desc = mapLocker.GetMapLockDescriptor(map.URI) as AOIMapLockDescriptor;
        // A map without an AOIMapLockDescriptor ends the method here, before any save, close or
        // step completion.
        if (desc == null)
          return;
        aoiLayerID = desc.AOILayerID;
        poiLayerID = desc.POILayerID;

        // Obtain the "finish sketch" command
        Func<Task> finishSketchCommand = FrameworkApplication.ExecuteCommand("esri_editing_FinishSketch");

        if (save)
        {
          //Saving
          Logger.Log(() => ("Saving LOI edits"));
          using (var progSource = new ProgressorSource(Resources.SavingLOI))
          {
            var prog = progSource.Progressor;
            // Finishing the open sketch part first turns a sketch still in progress into a feature
            // that the save includes.
            if (finishSketchCommand != null && view.CanFinishEditSketchPart()) //Ensure final feature is created
              await finishSketchCommand();
            // The buffered save skips the geometry checks and message boxes below.
            if (this.BufferEnabled && this.BufferDistance > 0.0d)
            {
              //There is a buffer, so can only proceed if there's an AOI ie. polygons?
              saveResult = await job.SaveLOIAsync(prog, map, aoiLayerID, poiLayerID, this.BufferDistance, this.BufferUnits);
            }
            else
            {
              bool pointsExist = EditsIncludeGeometryFeature(map, poiLayerID, GeometryType.Point);
              // Passing -1 works because EditsIncludeGeometryFeature skips the layer lookup for
              // polylines and checks only the selection.
              bool linesExist = EditsIncludeGeometryFeature(map, -1, GeometryType.Polyline);
              bool polysExist = EditsIncludeGeometryFeature(map, aoiLayerID, GeometryType.Polygon);
              // Lines alone stop the save; lines with points and no polygons, or polygons with
              // lines or points, ask for confirmation; anything else saves directly. For example,
              // polygons plus points without lines shows the SavingLOIWarning prompt.
              if ((linesExist && !pointsExist && !polysExist))
              {
                //Only lines > exit
                MessageBox.Show(Resources.SavingLOIWarning_LinesOnly, Resources.SavingLOI, MessageBoxButton.OK, MessageBoxImage.Information);
                // Returning here, or on Cancel below, leaves the map open and locked and skips all
                // the cleanup after the catch.
                return;
              }
              if (linesExist && pointsExist && !polysExist)
              {
                //Point and Lines > Confirm
                if (MessageBox.Show(Resources.SavingLOIWarning_PointsAndLines, Resources.SavingLOI, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                  return;
              }
              else if (polysExist && (linesExist || pointsExist))
              {
                //Lines/points and polygons > Confirm
                if (MessageBox.Show(Resources.SavingLOIWarning, Resources.SavingLOI, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                  return;
              }
              //Only Points, Polygons or No Features > proceed
              saveResult = await job.SaveLOIAsync(prog, map, aoiLayerID, poiLayerID);
            }
          }
          // A Cancel result also leaves the map open and locked without saving project edits.
          if (saveResult == SaveLOIResult.Cancel)
          {
            // User has cancelled saving of the LOI
            Logger.Log(() => ("Discarding AOI edits, user has cancelled saving of the LOI"));
            return;
          }
          // Clear selection to avoid attempting to apply edits to deleted scratch LOIs
          WorkflowModule.MappingInternal.ActiveMapView.ClearMapSelection();
          // Saves are committed only after SaveLOIAsync has returned something other than Cancel.
          await Project.Current.SaveEditsAsync();
        }
        else
        {
          //Discarding
          Logger.Log(() => ("Discarding AOI edits"));
          //Complete any in progress sketch edits
          if (finishSketchCommand != null)
            await finishSketchCommand();
          // Discards all pending project edits, not only those on the scratch layers.
          await Project.Current.DiscardEditsAsync();
        }
      }
      catch (Exception ex)
      {
        // Project.SaveEdits or Project.DiscardEdits threw
        // Here, don't fire an event. Just rethrow
        if (save)
          throw ex;

        // If we're discarding our edits, don't bother to throw what we've received
        // Just keep going with our close, but remember the error
        Logger.Log(() => ("Failed to discard AOI edits, but closing map anyways"));
        // Reached only on the discard path, including when GetJobAsync returned null, which leaves
        // job null for the steps below.
        prevEx = ex;
      }

      // Close the pane before doing the housekeeping
      try
      {
        // Unlocking first means the check below, on the pane that becomes active after the close,
        // no longer sees this map as locked.
        mapLocker.UnlockMap(mapPath);
        RunOnUIThread(() =>
        {
          // Closes whichever pane is active, which is taken to be the view whose map was read at
          // the start.
          FrameworkApplication.Panes.ClosePane(FrameworkApplication.Panes.ActivePane.InstanceID);
          IMapPane mapPane = FrameworkApplication.Panes.ActivePane as IMapPane;
          if (mapPane == null || mapPane.MapView == null || mapPane.MapView.Map == null ||
              WorkflowModule.Current.MapLocker.GetMapLockDescriptor(mapPane.MapView.Map.URI) is not AOIMapLockDescriptor)
          {
            FrameworkApplication.State.Deactivate("esri_workflow_defineAOIState");
          }
        });
      }
      catch (Exception ex)
      {
        Logger.Log(() => string.Format("Failed to close LOI map after {0} LOI {1}", save ? "saving" : "discarding", ex.ToString()), 3);
        // A failed close ends the method here, skipping the temporary file deletion, layer and map
        // removal and step completion.
        throw new AOIFinalizeException(Resources.ErrorWhileClosingLOIMap, ex);
      }

      // Leaving the LOI temporary files lying around isn't a fatal error, however
      try
      {
        // Each deletion has its own try so a failure on the first still lets the second run;
        // failures are only logged.
        if (job != null)
          await job.DeleteTemporaryLOIAsync(aoiLayerID);
      }
      catch (Exception ex)
      {
        Logger.Log(() => ("Failed to delete temporary AOI FC: " + ex.ToString()));
      }
      try
      {
        if (job != null)
          await job.DeleteTemporaryLOIAsync(poiLayerID);
      }
      catch (Exception ex)
      {
        Logger.Log(() => ("Failed to delete temporary POI FC: " + ex.ToString()));
      }

      // Also, try to remove the LOI layers from the job map
      if (aoiLayerID > 0)
      {
        try
        {
          // Layers are matched by the internal IDs stored in the descriptor, not by name.
          Layer layer = map.Layers.FirstOrDefault(l => ((IInternalMapMember)l).ID == aoiLayerID);
          if (layer != null)
            await QueuedTask.Run(() => map.RemoveLayer(layer));
        }
        catch (Exception ex)
        {
          Logger.Log(() => (string.Format("Failed to remove AOI layer from job map (job ID = {0}) : {1}", jobID, ex.ToString())), 3);
        }
      }
      if (poiLayerID > 0)
      {
        try
        {
          Layer layer = map.Layers.FirstOrDefault(l => ((IInternalMapMember)l).ID == poiLayerID);
          if (layer != null)
            await QueuedTask.Run(() => map.RemoveLayer(layer));
        }
        catch (Exception ex)
        {
          Logger.Log(() => (string.Format("Failed to remove POI layer from job map (job ID = {0}) : {1}", jobID, ex.ToString())), 3);
        }
      }

      // Remove the map
      try
      {
        // Failures removing the map are ignored.
        await WorkflowModule.MappingInternal.RemoveMapAsync(mapPath, Progressor.None);
      }
      catch
      {
      }

      // Make sure we finish off the step execution as well
      string stepID;
      // When the job is not in the executing list, stepID stays null.
      WorkflowModule.GetExecutingJobs(this.Connection.Path).TryGetValue(jobID, out stepID);
      if (prevEx != null)
      {
        // Marks execution Stopped before rethrowing the held discard error, so a failed discard
        // never reaches FinishSplitExecutionStepAsync.
        WorkflowModule.GetManager<JobsManager>(this.Connection.Path).OnJobExecutionStatusChanged(this, jobID, stepID, ExecutionStatus.Stopped, false);

        // We've finished what we can; now rethrow the last exception
        throw prevEx;
      }
      Logger.Log(() => ("About to finish step execution"));
      // "1" only for a save whose result was HasLOI; a save with NoLOI and every discard give "0".
      string stepRC = (save && saveResult == SaveLOIResult.HasLOI) ? "1" : "0";
      if (job != null)
        await job.FinishSplitExecutionStepAsync(stepID, new string[] { "/ReturnCode:" + stepRC });
    }

    /// <summary>
    /// Unlocks every map whose descriptor is an AOIMapLockDescriptor, then removes those maps one
    /// at a time, ignoring each failure. As async void, callers cannot await it or observe its
    /// exceptions.
    /// </summary>
    internal async void RemoveAllAOIMapsAsync()
    {
      MapLocker mapLocker = WorkflowModule.Current.MapLocker;
      // ToList fixes the set of paths before unlocking, so the second loop still has them after
      // the locker no longer reports them.
      var aoiMaps = mapLocker.GetLockedMaps((kvp) => kvp.Value is AOIMapLockDescriptor).Select((kvp) => kvp.Key).ToList();
      foreach (string mapPath in aoiMaps)
      {
        mapLocker.UnlockMap(mapPath);
      }
      // This is in a loop (one by one) vs. a bulk operation because in the absence of a project job,
      // the bulk operation throws an exception and offers no elegant opportunity to do a try/catch
      foreach (string mapPath in aoiMaps)
      {
        try
        {
          await WorkflowModule.MappingInternal.RemoveMapAsync(mapPath, Progressor.None);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Reports whether the scratch layer with layerID has any row, for polygon, point or multipoint
    /// requests, or else whether any selected feature layer has a matching shape type. Polylines
    /// are checked only against the selection. The QueuedTask is waited on with .Result, so the
    /// caller's thread is held until it finishes.
    /// </summary>
    private bool EditsIncludeGeometryFeature(Map map, int layerID, GeometryType geomType)
    {
      return QueuedTask.Run(() =>
      {
        bool featureExists = false;
        if (geomType == GeometryType.Polygon || geomType == GeometryType.Point || geomType == GeometryType.Multipoint)
        {
          //Check the specified LOI layer
          FeatureLayer loiLayer = WorkflowModule.MappingInternal.GetLayer(layerID) as FeatureLayer;
          if (loiLayer != null)
          {
            // A null filter returns every row, so one successful MoveNext is enough to show the
            // layer holds a feature.
            using (RowCursor rs = loiLayer.GetTable().Search(null, true))
            {
              if (rs != null && rs.MoveNext() && rs.Current != null)
                featureExists = true;
            }
          }
        }
        if (!featureExists)
        {
          var selection = map.GetSelection().ToDictionary();
          foreach (var kvp in selection)
          {
            FeatureLayer fLayer = kvp.Key as FeatureLayer;
            if (fLayer != null)
            {
              GeometryType t = fLayer.GetFeatureClass().GetDefinition().GetShapeType();
              // Polygon and polyline need an exact shape match, while point and multipoint count
              // for each other, e.g. a selected multipoint layer satisfies a Point request.
              if ((t == geomType && geomType == GeometryType.Polygon) ||
                  (t == geomType && geomType == GeometryType.Polyline) ||
                  ((geomType == GeometryType.Point || geomType == GeometryType.Multipoint) && (t == GeometryType.Point || t == GeometryType.Multipoint)))
              {
                return true;
              }
            }
          }
        }
        return featureExists;
      }).Result;
    }

    #region Static Methods

    /// <summary>
    /// Builds a single-symbol renderer: polygons get the outline stroke plus a 45-degree hatch,
    /// points and multipoints a size-10 circle in the outline color, polylines the stroke alone.
    /// Any other geometry type leaves the symbol null inside the reference.
    /// </summary>
    static CIMSimpleRenderer GetRenderer(GeometryType geomType)
    {
      var outlineColor = new CIMRGBColor() { R = 199, G = 85, B = 46 };
      var fillColor = new CIMRGBColor() { R = 199, G = 85, B = 46, Alpha = 50 };

      // fills
      var solidFill = new CIMSolidFill
      {
        Enable = true,
        ColorLocked = false,
        Color = fillColor
      };

      // outlines
      var solidStroke = new CIMSolidStroke
      {
        Enable = true,
        ColorLocked = false,
        Color = outlineColor,
        Width = 2
      };

      //Hatched line going down on the right
      var rightDiagMarker = SymbolUtil.DefaultHatchFill(
                              color: (CIMColor)fillColor,
                              rotation: 45,
                              spacing: 4);

      CIMSymbol symbol = null;
      if (geomType == GeometryType.Polygon)
      {
        CIMPolygonSymbol polygonSymbol = new CIMPolygonSymbol();
        polygonSymbol.SymbolLayers = new CIMSymbolLayer[]
        {
          solidStroke, rightDiagMarker
        };
        symbol = polygonSymbol;
      }
      if (geomType == GeometryType.Point || geomType == GeometryType.Multipoint)
      {
        // The point symbol is constructed inside QueuedTask.Run and waited on with .Result.
        symbol = QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(outlineColor, 10, SimpleMarkerStyle.Circle)).Result;
      }
      else if (geomType == GeometryType.Polyline)
      {
        CIMLineSymbol polylineSymbol = new CIMLineSymbol();
        polylineSymbol.SymbolLayers = new CIMSymbolLayer[]
        {
          solidStroke
        };
        symbol = polylineSymbol;
      }
      var symbolReference = new CIMSymbolReference()
      {
        Symbol = symbol
      };
      CIMSimpleRenderer renderer = new CIMSimpleRenderer()
      {
        Symbol = symbolReference
      };

      return renderer;
    }

    /// <summary>
    /// In test mode the action runs inline on the calling thread; otherwise Dispatcher.Invoke runs
    /// it on the UI thread and blocks until it completes.
    /// </summary>
    private static void RunOnUIThread(Action action)
    {
      if (FrameworkApplication.TestMode)
      {
        action();
        return;
      }

      System.Windows.Application.Current.Dispatcher.Invoke(action);
    }

    #endregion

    #endregion

    #region Inner classes

    /// <summary>
    /// Lock descriptor that records the IDs of the two scratch layers; each is -1 when DefineAsync
    /// created no such layer.
    /// </summary>
    internal class AOIMapLockDescriptor : MapLockDescriptor
    {
      public int AOILayerID { get; set; }

      public int POILayerID { get; set; }

      public AOIMapLockDescriptor(string path)
        : base(path)
      {
        // Sets isAOI on every instance, including those built through the second constructor.
        isAOI = true;
        Action = Action;
      }

      /// <summary>
      /// Runs the path constructor first, then replaces Action with the supplied delegate.
      /// </summary>
      internal AOIMapLockDescriptor(string path, Func<string, string, string, bool> altAction)
        : this(path)
      {
        this.Action = altAction;
      }
    }

    #endregion
  }
}
