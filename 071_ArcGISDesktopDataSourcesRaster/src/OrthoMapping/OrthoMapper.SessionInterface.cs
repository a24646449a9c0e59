/*
 * Adds the workspace-facing operations of the ortho mapping session, covering its panes,
 * confirmations, queries and product runs. The GCP manager, tie point editor and image inspector
 * panes are looked up by ID through the dock pane manager on each access. Their view models are
 * made on first use and kept for the session. Service queries run inside QueuedTask.Run. Edits are
 * built as GPToolInfo lists and handed to ExecuteGPToolsAsync, and new outputs are registered
 * through AddWorkspaceItemsAsync as parallel arrays of item types, paths, flags and IDs.
 * RunProductsProcessingAsync keeps the caller's busy handler in _externalIsBusyStateHandler only
 * while its run lasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper
  {
    private partial class OrthoMapperSession
    {
      /// <summary>
      /// Made on the first LaunchGCPManagerAsync call and kept, so later launches show the same
      /// view model with whatever state it holds; it is internal, so other parts of OrthoMapper can
      /// reach it.
      /// </summary>
      internal GCPManagerViewModel _gcpManagerVM;
      /// <summary>
      /// Made on the first LaunchTPEditorAsync call with the image collection path and reused
      /// afterwards.
      /// </summary>
      private TiePointManagerViewModel _tiePointEditorVM;

      /// <summary>
      /// Null when the manager has no pane with this ID or the pane is of another type, so callers
      /// use ?. on it.
      /// </summary>
      private GCPManagerDockPaneViewModel GCPManagerDockPane => FrameworkApplication.DockPaneManager.Find(c_GCPManagerDockPaneID) as GCPManagerDockPaneViewModel;
      private ImageInspectorDockPaneViewModel ImageInspectorDockPane => FrameworkApplication.DockPaneManager.Find(c_ImageInspectorDockPaneID) as ImageInspectorDockPaneViewModel;
      /// <summary>
      /// Asks the manager for the pane's visibility by ID, without looking up the pane's view
      /// model.
      /// </summary>
      private bool IsImageInspectorDockPaneVisible => FrameworkApplication.DockPaneManager.IsVisible(c_ImageInspectorDockPaneID);
      private TiePointEditorDockPaneViewModel TiePointEditorDockPane => FrameworkApplication.DockPaneManager.Find(c_TiePointEditorDockPaneID) as TiePointEditorDockPaneViewModel;

      // The session's GCP manager is made once and shown in the GCP manager pane.
      private Task LaunchGCPManagerAsync(bool activate)
      {
        _gcpManagerVM ??= new GCPManagerViewModel(this, IsRealityMapping);
        // Without a pane this returns a completed task instead of null, so awaiting callers never
        // await null.
        return GCPManagerDockPane?.ActivateAsync(_gcpManagerVM, activate) ?? Task.CompletedTask;
      }

      private Task<string> GetControlPointsAsJSONAsync() => QueuedTask.Run(() =>
      {
        try
        {
          // The service call runs inside QueuedTask.Run; on failure the exception goes to
          // ProcessException and the task yields null, so callers must check for null.
          return Service.GetControlPointsAsJSON(WorkspaceInfo);
        }
        catch (Exception ex)
        {
          ProcessException(nameof(GetControlPointsAsJSONAsync), ex);
        }
        return null;
      });

      // The adjustment runs on the workspace's parameters. Once the block has been adjusted the user chooses
      // whether the run reuses its control points; cancel answers (false, _), which stops the run.
      private Task<(bool?, bool?)> ShowBlockAdjustmentOptionsAsync()
      {
        // With no adjustment done there is nothing to choose: the run goes on (true) without
        // reusing control points (false).
        if (!HasSomeAdjustmentDone)
          return Task.FromResult<(bool?, bool?)>((true, false));
        var answer = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Name, Name, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        // Yes gives (true, true) and reuses the points, No gives (true, false), and Cancel gives
        // (false, null).
        return Task.FromResult<(bool?, bool?)>(answer == MessageBoxResult.Cancel ? (false, null) : (true, answer == MessageBoxResult.Yes));
      }

      // A new adjustment replaces the one done; the workspace must allow that, and the user agrees.
      private Task<bool> CheckConfirmIfOkToResetForReAdjustmentAsync(bool confirm)
      {
        // With nothing adjusted there is nothing to reset, so the new adjustment may go ahead at
        // once.
        if (!HasSomeAdjustmentDone)
          return Task.FromResult(true);
        // Refuses without asking while an adjustment runs or when the workspace does not allow a
        // reset.
        if (!CanResetAdjustment || !WorkspaceInfo.GetAllowAdjustmentReset())
          return Task.FromResult(false);
        // With confirm false an allowed reset goes ahead silently.
        if (!confirm)
          return Task.FromResult(true);
        var answer = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Name, Name, MessageBoxButton.YesNo, MessageBoxImage.Question);
        // Only Yes allows the reset; No yields false.
        return Task.FromResult(answer == MessageBoxResult.Yes);
      }

      internal Task<IMapPane> OpenMapViewAsync() => OrthoUtils.OpenMapViewAsync(WorkspaceInfo.GetWorkflowMapPath(), IsRealityMapping);

      #region IOrthoMapperSession

      /// <summary>The workspace's elevation models by item name: its reference DEM, solution DSM and DEM products.</summary>
      public IReadOnlyDictionary<string, string> ElevationModels
      {
        // The dictionary is built anew on each get and is keyed by the enum names, for example
        // "ReferenceDEM"; types without a path are left out, so it can be empty.
        get
        {
          var models = new Dictionary<string, string>();
          foreach (var type in new[] { esriOrthoWksItemType.ReferenceDEM, esriOrthoWksItemType.SolutionDSM, esriOrthoWksItemType.ProductDSM, esriOrthoWksItemType.ProductDTM })
          {
            var path = WorkspaceInfo.GetItemPath(type);
            if (!string.IsNullOrEmpty(path))
              models[type.ToString()] = path;
          }
          return models;
        }
      }

      // The wizard's prepared data (an adjusted collection with its points and solution) becomes the
      // workspace's items; a collection made from images is loaded by the engine with the wizard's files.
      public async Task<bool> LoadImageCollectionAsync(IOrthoWorkspaceWizardData owsWizardData)
      {
        // Null wizard data adds nothing and reports false.
        if (owsWizardData == null)
          return false;
        var items = new List<Tuple<esriOrthoWksItemType, string>>();
        // Drops empty paths, so only the items the wizard set reach the workspace, and the type
        // and path of each entry stay paired.
        void Add(esriOrthoWksItemType t, string p) { if (!string.IsNullOrEmpty(p)) items.Add(Tuple.Create(t, p)); }
        if (owsWizardData.ImportAndUsePreparedData)
        {
          Add(esriOrthoWksItemType.ImageCollection, owsWizardData.PreparedImageCollection);
          Add(esriOrthoWksItemType.ControlPoints, owsWizardData.PreparedControlPoints);
          Add(esriOrthoWksItemType.SolutionPoints, owsWizardData.PreparedSolutionPoints);
          Add(esriOrthoWksItemType.SolutionTable, owsWizardData.PreparedSolutionTable);
          Add(esriOrthoWksItemType.SolutionDSM, owsWizardData.PreparedSolutionDSM);
          Add(esriOrthoWksItemType.FiducialPoints, owsWizardData.PreparedFiducialPoints);
          Add(esriOrthoWksItemType.FiducialTemplates, owsWizardData.PreparedFiducialTemplates);
        }
        else
          Add(esriOrthoWksItemType.ImageCollection, owsWizardData.ImageCollectionInfoFile);
        // The default reference DEM is added in both modes.
        Add(esriOrthoWksItemType.ReferenceDEM, owsWizardData.DefaultReferenceDEM);
        // Nothing to load, for example prepared mode with every prepared path and the default DEM
        // empty.
        if (items.Count == 0)
          return false;
        // Adjustment_Refined is passed only for prepared data flagged as adjusted; otherwise the
        // state argument is null.
        esriOrthoWksState? state = owsWizardData.ImportAndUsePreparedData && owsWizardData.PreparedCollectionIsAdjusted ? esriOrthoWksState.Adjustment_Refined : null;
        // The three arrays come from the same list, so the indexes line up; the flag is true only
        // for the ImageCollection entry, for example [ImageCollection, ControlPoints,
        // ReferenceDEM] gives [true, false, false].
        await AddWorkspaceItemsAsync(state, items.Select(i => i.Item1).ToArray(), items.Select(i => i.Item2).ToArray(),
          items.Select(i => i.Item1 == esriOrthoWksItemType.ImageCollection).ToArray(), null, 0);
        return true;
      }

      // The products' steps run in order; the products made become the workspace's items.
      public async Task<bool> RunProductsProcessingAsync(IOrthoProductsWizardData productsWizardData, Action<bool> isBusyStateHandler, Action onRunStartedHandler)
      {
        // Returns false when nothing could be prepared, before the busy handler is ever called.
        var info = await PrepareProductsProcessingInfoAsync(productsWizardData);
        if (info == null)
          return false;
        // Kept so other session code can report busy state during portal work; the finally block
        // clears it.
        _externalIsBusyStateHandler = isBusyStateHandler;
        try
        {
          isBusyStateHandler?.Invoke(true);
          SetupGPToolHandlerAndLogger();
          onRunStartedHandler?.Invoke();
          // Item1 is the list of steps to run and Item2 holds the product URIs to register.
          bool succeeded = await ExecuteGPToolsAsync(info.Item1);
          // Products are registered only after every step succeeded; each is flagged true, and a
          // null ID becomes "".
          if (succeeded && info.Item2.Count > 0)
            await AddWorkspaceItemsAsync(null, info.Item2.Select(p => p.ItemType).ToArray(), info.Item2.Select(p => p.ItemPath).ToArray(),
              info.Item2.Select(p => true).ToArray(), info.Item2.Select(p => p.ItemID ?? "").ToArray(), 0);
          return succeeded;
        }
        finally
        {
          // Runs even when a step throws, so the caller never stays busy.
          isBusyStateHandler?.Invoke(false);
          _externalIsBusyStateHandler = null;
        }
      }

      // The inspection features come from the image footprints (made once) and take the solution's
      // per-image results; the coverage is added where the workspace has one.
      public async Task<bool> PrepareForImageInspectionAsync(string imgInspectorFCPath, string footprintLyrURI, bool fcExists, string solutionTablePath, string coverageFCPath)
      {
        // The steps run in list order: the join and the append work on the feature class the copy
        // makes.
        var tools = new List<GPToolInfo>();
        // The footprints are copied only when the inspection feature class does not exist yet, so
        // an existing one is kept.
        if (!fcExists)
          tools.Add(CreateToolInfo("CopyFeatures", "CopyFeatures_management", ImageCollectionPath + "\\Footprint", imgInspectorFCPath));
        // Matches the solution table's ImageID to the features' OBJECTID.
        if (!string.IsNullOrEmpty(solutionTablePath))
          tools.Add(CreateToolInfo("JoinField", "JoinField_management", imgInspectorFCPath, "OBJECTID", solutionTablePath, "ImageID"));
        // NO_TEST appends without requiring the two schemas to match.
        if (!string.IsNullOrEmpty(coverageFCPath))
          tools.Add(CreateToolInfo("Append", "Append_management", coverageFCPath, imgInspectorFCPath, "NO_TEST"));
        // With no steps this returns true without running anything.
        return tools.Count == 0 || await ExecuteGPToolsAsync(tools);
      }

      // The images are connected again in the image collection layer.
      public async Task<bool> ActivateImagesAsync(string imageCollectionLyrURI)
      {
        // Without a layer URI or an open project there is nothing to connect, so this returns
        // false.
        if (string.IsNullOrEmpty(imageCollectionLyrURI) || Project.Current == null)
          return false;
        await Instance.ConnectLayerAsync(Project.Current.GetID(), imageCollectionLyrURI, true);
        return true;
      }

      // The layer's selected images (its definition expression) leave the image collection.
      public Task<bool> RemoveSelectedRastersAsync(string imageCollectionLyrURI, string defExpression) =>
        ExecuteGPToolsAsync(new[] { CreateToolInfo("RemoveRastersFromMosaicDataset", "RemoveRastersFromMosaicDataset_management", ImageCollectionPath, defExpression) });

      /// <summary>
      /// Passes the chosen image OIDs to the pane; without a pane this completes without doing
      /// anything.
      /// </summary>
      public async Task LaunchTPEditorAsync(int[] imgOIDs)
      {
        _tiePointEditorVM ??= new TiePointManagerViewModel(this, ImageCollectionPath);
        await (TiePointEditorDockPane?.ActivateAsync(_tiePointEditorVM, imgOIDs) ?? Task.CompletedTask);
      }

      /// <summary>
      /// Runs the Delete tool on the given table path and reports whether it succeeded.
      /// </summary>
      public Task<bool> DeleteImageInspectorTableAsync(string _imgInspectorTablePath) =>
        ExecuteGPToolsAsync(new[] { CreateToolInfo("Delete", "Delete_management", _imgInspectorTablePath) });

      // The tie points are adjusted again through a silent block adjustment.
      public Task<bool> RunAdjustTiePointsAsync() => RunBlockAdjustmentAsync(true);

      // The reality products' advanced settings of the workspace in their dialog; true where they were committed (OK).
      // Only a reality mapping workspace has them.
      public bool OpenRealityProdsAdvancedPropsPage()
      {
        // Returns false for any workspace that is not a reality mapping workspace, without opening
        // the dialog.
        if (!IsRealityMapping)
          return false;
        var vm = new RealityProdsAdvancedPropsViewModel(WorkspaceInfo, true);
        vm.InitializeAsync();
        var view = new RealityProdsAdvancedPropsDialogView { DataContext = vm, Owner = FrameworkApplication.Current?.MainWindow };
        // Only the OK button calls OnOK; the result is read from DialogResult after the modal
        // dialog closes.
        view.OkButton.Click += (s, e) => vm.OnOK();
        view.ShowDialog();
        // Runs after ShowDialog returns, whichever way the dialog was closed.
        vm.Uninitialize();
        return vm.DialogResult == true;
      }

      #endregion

      #region IBlockGeoreferencingSupport, IFiducialSupport (the rest)

      /// <summary>
      /// The query runs on the area of interest through WithHandle, and the page number passed in
      /// is returned unchanged.
      /// </summary>
      public Task<int> QueryTiePointsAsync(Geometry aoi, string whereclause, string resFilter, int page) =>
        QueuedTask.Run(() => WithHandle(aoi, h => { Service.QueryTiePoints(WorkspaceInfo, h, whereclause, resFilter, page); return page; }));

      /// <summary>
      /// Removes every tie point of the point set whose OID is given, passing the OID as a string.
      /// </summary>
      public Task DeletePointsetAsync(int oid) => QueuedTask.Run(() => Service.DeleteAllTiePoints(WorkspaceInfo, oid.ToString(), string.Empty));

      // The GCP manager opens (its import page takes the file) and the points are queried again.
      public async Task ImportGCPsAsync()
      {
        // The manager opens and activates first; the points are queried again only after that.
        await LaunchGCPManagerAsync(true);
        await QueryGCPsAsync();
      }

      /// <summary>
      /// Returns the connection passed in when the command yields no CIMDataConnection.
      /// </summary>
      public async Task<CIMDataConnection> SharpenImageAsync(CIMDataConnection dataConn, bool yes) =>
        await Instance.ExecuteAsync(esriOrthoWksCommand.SharpenImage, new object[] { dataConn, yes }) as CIMDataConnection ?? dataConn;

      /// <summary>
      /// Copies the rows of the workspace's fiducial templates table to tblPath.
      /// </summary>
      public Task ExportTemplatesAsync(string tblPath, List<object> photoList) =>
        ExecuteGPToolsAsync(new[] { CreateToolInfo("ExportTemplates", "CopyRows_management", WorkspaceInfo.GetItemPath(esriOrthoWksItemType.FiducialTemplates), tblPath) });

      public Task<Tuple<int[], string[], string>> QueryImageListAsync(string selString, int filterIndex, string fiducialQueryString, string cameraFilter) =>
        QueuedTask.Run(() =>
        {
          // The filter index is cast to esriFiducialFilter, and the camera filter applies only
          // when it is not empty.
          Service.QueryImageList(WorkspaceInfo, selString, (esriFiducialFilter)filterIndex, fiducialQueryString, cameraFilter, !string.IsNullOrEmpty(cameraFilter),
            out int[] ids, out string[] names, out string newSel);
          return Tuple.Create(ids, names, newSel);
        });

      /// <summary>
      /// An empty where clause or empty fiducial settings become "#", which leaves the tool's
      /// default.
      /// </summary>
      public Task<bool> RunComputeFiducialsAsync(string whereclause, string fcs) =>
        ExecuteGPToolsAsync(new[] { CreateToolInfo("ComputeFiducials", "ComputeFiducials_management", ImageCollectionPath, GPValue(whereclause), GPValue(fcs)) });

      /// <summary>
      /// The OID is sent as text; fcsOnly adds "FCS_ONLY", otherwise "#".
      /// </summary>
      public Task<bool> RunUpdateInteriorOrientationAsync(string whereclause, string fcs, int fcsid, bool fcsOnly) =>
        ExecuteGPToolsAsync(new[] { CreateToolInfo("UpdateInteriorOrientation", "UpdateInteriorOrientation_management", ImageCollectionPath, GPValue(whereclause), GPValue(fcs), fcsid.ToString(), fcsOnly ? "FCS_ONLY" : "#") });

      #endregion
    }
  }
}
