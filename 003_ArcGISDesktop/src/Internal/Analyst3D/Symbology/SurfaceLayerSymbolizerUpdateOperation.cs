using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>
  /// Undoable step that puts one of two stored renderer payloads into the surface layer's
  /// renderer list (the new one to do and redo it, the old one to undo it) and hands the list to
  /// the engine.
  /// </summary>
  internal class SurfaceLayerSymbolizerUpdateOperation : Operation
  {
    private readonly SurfaceLayer _layer;
    private readonly SurfaceLayerSymbolizerUpdateItem _oldItem;
    private readonly SurfaceLayerSymbolizerUpdateItem _newItem;

    public SurfaceLayerSymbolizerUpdateOperation(SurfaceLayer layer, SurfaceLayerSymbolizerUpdateItem oldItem, SurfaceLayerSymbolizerUpdateItem newItem)
    {
      _layer = layer;
      _oldItem = oldItem;
      _newItem = newItem;
    }

    public override string Category => OperationsRes.CategoryAnalyst3D;

    public override string Name => _layer == null ? string.Empty : string.Format(OperationsRes.UndoRedoUpdateSurfaceLayerRenderer, _layer.Name);

    public override bool CanRedo => _layer != null && _newItem != null;

    public override bool CanUndo => _layer != null && _oldItem != null;

    protected override Task DoAsync() => CanRedo ? Apply(_newItem) : Task.CompletedTask;

    protected override Task UndoAsync() => CanUndo ? Apply(_oldItem) : Task.CompletedTask;

    private Task Apply(SurfaceLayerSymbolizerUpdateItem item)
    {
      var renderers = (_layer as IInternalSurfaceLayer)?.UnmodifiedRenderers?.ToArray();
      if (renderers == null || item.SymbolizerIndex < 0 || item.SymbolizerIndex >= renderers.Length)
        return Task.CompletedTask;

      renderers[item.SymbolizerIndex] = item.SymbolizerPayload;
      return Analyst3DModule.UpdateSurfaceLayerRenderersAsync(_layer, renderers);
    }
  }
}
