/*
 * Receives the engine's ortho mapping callbacks and routes each by its workspace id to the
 * matching open session, its GCP manager view model or the fiducial editor. When no match is
 * found, the callback is dropped. Log and FindSessionByID are the shared path, so a message for an
 * unknown workspace is lost without error. GCP callbacks keep the GCP manager's list in step with
 * the engine: query results are appended, and collection changes replace, remove or clear entries.
 * The file also holds the licence checks and the renaming of the reference imagery layer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The engine's ortho mapping callbacks, each for the session of the workspace it names, and the
  /// mapper's licence-driven abilities.
  /// </summary>
  internal partial class OrthoMapper
  {
    // Ortho mapping needs the image analyst licence; reality mapping also the advanced drone level.
    internal bool CanDoOM() => DataSourcesRasterModule.HasImageAnalystLicense;

    /// <summary>
    /// The two checks are joined by or, so either the image analyst licence or IsDrone2MapAdvanced
    /// alone is enough for reality mapping.
    /// </summary>
    internal bool CanDoRM() => CanDoOM() || IsDrone2MapAdvanced;

    // The workflow map's reference imagery layer takes the workspace's name for its basemap.
    private static Task RenameReferenceImageryLayerAsync(Map map)
    {
      // A null map gives an already completed task, so callers can await the result without
      // checking the map first.
      if (map == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        // Only the first layer whose name equals "World Imagery" exactly is renamed. The flattened
        // list also searches inside group layers, and if nothing matches the map is left
        // unchanged.
        var layer = map.GetLayersAsFlattenedList().FirstOrDefault(l => l.Name == "World Imagery");
        layer?.SetName(OrthoMappingResourcesReferenceImagery);
      });
    }

    /// <summary>
    /// The new layer name is this fixed text, the same for every workspace.
    /// </summary>
    private const string OrthoMappingResourcesReferenceImagery = "Reference Imagery";

    /// <summary>
    /// The message is wrapped as a single entry and goes to the session's log only when a session
    /// has this id.
    /// </summary>
    private void Log(string wksId, GPMessageType type, string msg) =>
      FindSessionByID(wksId)?.LogMessages(new[] { new Tuple<GPMessageType, string>(type, msg) });

    public void OnWorkspaceInfoChanged(string wksId, bool success)
    {
      // A success raises nothing, while a failure logs only the method name as the error text.
      if (!success)
        Log(wksId, GPMessageType.Error, nameof(OnWorkspaceInfoChanged));
    }

    public void OnWorkspaceContentsChanged(string wksId, string path) => Log(wksId, GPMessageType.Informative, path);

    /// <summary>
    /// Each queried GCP arrives in its own callback and is appended. Nothing happens when the
    /// session or its GCP manager view model is absent.
    /// </summary>
    public void OnQueryGCPs(string wksId, int oid, int pid, bool isCheckPoint, double[] xyz, double[] xyzAccuracies, double[] residuals, int nLinks, string label) =>
      FindSessionByID(wksId)?._gcpManagerVM?.AddGCP(oid, pid, isCheckPoint, xyz, residuals, nLinks, label);

    /// <summary>
    /// Reset empties the list and adds nothing. Any other action first removes the entry with this
    /// OID, then adds the new values unless the action is ItemRemoved. So an update for OID 7
    /// replaces the old entry 7 with a fresh one at the list's end. An isCheckPoint of 0 becomes
    /// false, and any other value becomes true.
    /// </summary>
    public void OnGCPCollectionChanged(string wksId, int oid, int pid, int isCheckPoint, double[] xyz, double[] xyzAccuracies, double[] residuals, int nLinks, string label, esriCollectionChangedAction action)
    {
      var vm = FindSessionByID(wksId)?._gcpManagerVM;
      if (vm == null)
        return;
      if (action == esriCollectionChangedAction.Reset)
      {
        vm.GCPs.Clear();
        return;
      }
      var existing = vm.GCPs.FirstOrDefault(g => g.OID == oid);
      if (existing != null)
        vm.GCPs.Remove(existing);
      if (action != esriCollectionChangedAction.ItemRemoved)
        vm.AddGCP(oid, pid, isCheckPoint != 0, xyz, residuals, nLinks, label);
    }

    public void OnQueryOverlappingImagesAndTiePointsForGCP(string wksId, int gcpOID, int gcpPID, int imgOID, string imgName, int tpOID, int status, double[] residuals, double score) { }

    // The fiducial callbacks go to the editor that the fiducial editor pane shows, when it edits the named workspace's session.
    private static FiducialEditorViewModel FiducialEditorOf(string wksId) =>
      (FrameworkApplication.DockPaneManager.Find(c_FiducialEditorDockPaneID) as FiducialEditorDockPaneViewModel)?.FiducialEditorVM is FiducialEditorViewModel vm
        && vm.SessionID == wksId ? vm : null;

    public void OnQueryFiducialTemplates(string wksId, int[] oid, string[] camera, string[] loc, string[] path) =>
      FiducialEditorOf(wksId)?.OnQueryFiducialTemplates(oid, camera, loc);

    public void OnUpdateFiducialTemplate(string wksId, int oid, string name, string path) { }

    public void OnQueryFiducialPoints(string wksId, int[] oids, double[] imagex, double[] imagey, double[] filmx, double[] filmy, double[] scores, double[] residuals, double[] mapx, double[] mapy, int[] status, int[] locations, int fcs) =>
      FiducialEditorOf(wksId)?.OnQueryFiducialPoints(oids, imagex, imagey, filmx, filmy, scores, residuals, mapx, mapy, status, locations, fcs);

    public void OnQueryPointsetProperties(string wksId, int pid, string res, string solutinPoint) { }

    public void OnQueryTiePointsInfo(string wksId, int tpOID, int pid, int imageID, nint tp, nint sp, nint mtps, int type, double score, double residual, int status, string name) { }

    public void OnQueryTiePoints(string wksId, int[] pid, int[] oid, int[] imageID, int[] type, double[] score, double[] residual, double[] residualx, double[] residualy, int[] status, string[] name, int[] fids, int pointsCount) { }

    // The adjustment's accuracy goes to the session's log.
    public void OnUpdateRmse(string wksId, string gcpRmse, string ckpRmse) =>
      Log(wksId, GPMessageType.Informative, $"GCP RMSE: {gcpRmse}; CKP RMSE: {ckpRmse}");
  }
}
