using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
  /// <summary>
  /// The pixel editor: the engine's pixel editor service and the edit session open on it (one at a
  /// time). The module hands it out as DataSourcesRasterModule.PixelEditor.
  /// </summary>
  internal sealed class PixelEditor
  {
    /// <summary>The category of the pixel editor's operations on the undo stack.</summary>
    internal const string c_OperationsCategory = "esri_datasourcesraster_pixelEditorOperations";

    private static PixelEditor _instance;
    private IPixelEditorService _service;

    private PixelEditor() { }

    internal static PixelEditor Instance => _instance ?? (_instance = new PixelEditor());

    /// <summary>The engine's pixel editor service, looked up on first use.</summary>
    internal IPixelEditorService Service => _service ?? (_service = ServiceManager.Find<IPixelEditorService>());

    internal PixelEditorSession CurrentEditSession { get; private set; }

    internal bool HasActiveEditSession => CurrentEditSession != null;

    /// <summary>
    /// Opens an edit session on the layer in the viewer; the session becomes the current one. Null
    /// when the layer can't be edited.
    /// </summary>
    internal Task<PixelEditorSession> OpenEditSessionAsync(int viewerId, LayerURI layerURI, esriPixelEditorType editorType)
    {
      return QueuedTask.Run(() =>
      {
        if (!Service.CanEdit(layerURI))
          return null;
        var id = Service.OpenEditSession(viewerId, layerURI);
        CurrentEditSession = string.IsNullOrEmpty(id) ? null : new PixelEditorSession(this, id, editorType, layerURI);
        return CurrentEditSession;
      });
    }

    /// <summary>Closes the current session, saving its edits or discarding them.</summary>
    internal Task CloseEditSessionAsync(bool save)
    {
      var session = CurrentEditSession;
      CurrentEditSession = null;
      if (session == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        if (save)
          Service.Save(session.ID);
        else
          Service.DiscardEdits(session.ID);
        Service.CloseEditSession(session.ID);
      });
    }

    /// <summary>Adds a region in the session: (operation ID, region ID); -1 when it failed.</summary>
    internal Task<Tuple<int, int>> AddRegionAsync(PixelEditorSession session, ArcGIS.Core.Geometry.Geometry geometry, CIMRGBColor color) =>
      session.AddRegionAsync(geometry, color);

    // The engine operations by ID, in the current session; without one there is nothing to do.
    internal Task UndoOperationAsync(int[] ids) => RunOnOperations(ids, (s, i) => Service.UndoOperations(s, i));

    internal Task RedoOperationAsync(int[] ids) => RunOnOperations(ids, (s, i) => Service.RedoOperations(s, i));

    internal Task RemoveOperationAsync(int[] ids) => RunOnOperations(ids, (s, i) => Service.RemoveOperations(s, i));

    private Task RunOnOperations(int[] ids, Action<string, int[]> call)
    {
      var session = CurrentEditSession;
      if (session == null || ids == null || ids.Length == 0)
        return Task.CompletedTask;
      return QueuedTask.Run(() => call(session.ID, ids));
    }
  }
}
