using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
  /// <summary>What a pixel editor session edits: image pixels or elevation values.</summary>
  internal enum esriPixelEditorType
  {
    Image = 0,
    Elevation = 1,
  }

  /// <summary>
  /// An edit session of the pixel editor on one raster layer, known to the engine by its ID. The
  /// regions and data edits run here; each returns the engine's operation ID (negative when it failed).
  /// </summary>
  internal sealed class PixelEditorSession
  {
    private readonly PixelEditor _editor;

    internal PixelEditorSession(PixelEditor editor, string id, esriPixelEditorType editorType, LayerURI layerURI)
    {
      _editor = editor;
      ID = id;
      EditorType = editorType;
      LayerURI = layerURI;
    }

    internal string ID { get; }

    internal esriPixelEditorType EditorType { get; }

    internal LayerURI LayerURI { get; }

    /// <summary>The value that elevation edits replace pixels with; NaN when none is set.</summary>
    internal double ReplaceValueParam { get; private set; } = double.NaN;

    internal void SetReplaceValueParam(double value) => ReplaceValueParam = value;

    /// <summary>Whether the edges of captured image data are blended, and how wide (pixels).</summary>
    internal bool EnableCapturedImageBlending { get; set; }

    internal double CapturedImageBlendWidth { get; private set; } = double.NaN;

    internal Task SetCapturedImageBlendWidthAsync(int width)
    {
      CapturedImageBlendWidth = width;
      return Task.CompletedTask;
    }

    private IPixelEditorService Service => _editor.Service;

    // Runs an engine call with the geometry's core object, which lives only for the call.
    private Task<T> WithGeometry<T>(ArcGIS.Core.Geometry.Geometry geometry, Func<IntPtr, T> call) =>
      QueuedTask.Run(() =>
      {
        if (geometry == null)
          return call(IntPtr.Zero);
        using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
          return call(coreObj.Handle);
      });

    /// <summary>Adds a region in the colour (packed as R, G, B bytes): (operation ID, region ID).</summary>
    internal Task<Tuple<int, int>> AddRegionAsync(ArcGIS.Core.Geometry.Geometry geometry, CIMRGBColor color)
    {
      int packed = color == null ? 0 : ((int)color.R << 16) | ((int)color.G << 8) | (int)color.B;
      return WithGeometry(geometry, h =>
      {
        int opID = Service.AddRegion(ID, h, packed, out int regionID);
        return Tuple.Create(opID, regionID);
      });
    }

    internal Task<int> RemoveRegionAsync(int region) => QueuedTask.Run(() => Service.RemoveRegion(ID, region));

    internal Task<int> RemoveAllRegionsAsync() => QueuedTask.Run(() => Service.RemoveAllRegions(ID));

    internal Task<int> ReshapeRegionAsync(int region, esriPixelEditorRegionMode mode, ArcGIS.Core.Geometry.Geometry geometry) =>
      WithGeometry(geometry, h => Service.ReshapeRegion(ID, region, mode, h));

    /// <summary>
    /// Runs the data edit: (operation ID, the ID of the region operation it made). Captured image
    /// data is blended at the session's width when blending is on.
    /// </summary>
    internal Task<Tuple<int, int>> DoOperationAsync(PixelEditorDataEditOperation operation)
    {
      var parameters = operation.Parameters;
      if (EnableCapturedImageBlending && !double.IsNaN(CapturedImageBlendWidth))
      {
        parameters.Blend = true;
        parameters.BlendWidth = (int)CapturedImageBlendWidth;
      }
      return WithGeometry(operation.TransientRegion, h =>
      {
        int opID = Service.DoOperation(ID, operation.Operation, ref parameters, h, out int regionOpID);
        return Tuple.Create(opID, regionOpID);
      });
    }

    // An operation the engine never ran (negative ID) has nothing to undo, redo or remove.
    internal Task<bool> UndoOperationAsync(PixelEditorOperationBase operation) =>
      RunOnOperation(operation, ids => Service.UndoOperations(ID, ids));

    internal Task<bool> RedoOperationAsync(PixelEditorOperationBase operation) =>
      RunOnOperation(operation, ids => Service.RedoOperations(ID, ids));

    internal Task RemoveOperationAsync(PixelEditorOperationBase operation) =>
      RunOnOperation(operation, ids => Service.RemoveOperations(ID, ids));

    private Task<bool> RunOnOperation(PixelEditorOperationBase operation, Action<int[]> call)
    {
      if (operation == null || operation.ID < 0)
        return Task.FromResult(false);
      var ids = new[] { operation.ID };
      return QueuedTask.Run(() => { call(ids); return true; });
    }

    /// <summary>Zooms the engine to the region (flashing it when asked) and returns its geometry; null when it has none.</summary>
    internal Task<ArcGIS.Core.Geometry.Geometry> ZoomToRegionAsync(int region, bool edited, bool flash) =>
      QueuedTask.Run(() =>
      {
        var handle = Service.ZoomToRegion(ID, region, edited, flash);
        return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle);
      });

    /// <summary>Zooms the active map to the region; the engine flashes the regions it knows (ZoomToRegionAsync).</summary>
    internal async Task ZoomToAndFlashAsync(ArcGIS.Core.Geometry.Geometry region, bool zoom, bool flash)
    {
      if (region == null || !zoom || MapView.Active == null)
        return;
      await MapView.Active.ZoomToAsync(region);
    }
  }
}
