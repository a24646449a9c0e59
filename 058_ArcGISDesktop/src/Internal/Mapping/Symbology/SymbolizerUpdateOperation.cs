using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Undoable renderer change made on a renderer page: do and redo put the redo side's renderer (with its
  /// drawing, grouping, masking and sort settings) on the layer, undo the undo side's; then the page of
  /// the symbology pane reads the renderer again.
  /// </summary>
  internal class SymbolizerUpdateOperation : Operation
  {
    private readonly Layer _layer;
    private readonly FeatureRendererUpdateItem _undoItem;
    private readonly FeatureRendererUpdateItem _redoItem;
    private readonly string _name;
    private readonly RendererTarget _rendererTarget;
    private readonly bool _refreshOnDo;
    private readonly bool _refreshInBackground;

    /// <param name="refreshOnDo">The page also reads the renderer again on the first do (the pages that
    /// made the change already show it, so they pass false).</param>
    /// <param name="refreshInBackground">The page reads the renderer again without its busy state.</param>
    public SymbolizerUpdateOperation(Layer layer, FeatureRendererUpdateItem undoItem, FeatureRendererUpdateItem redoItem, string name,
      RendererTarget rendererTarget, bool refreshOnDo = false, bool refreshInBackground = false)
    {
      _layer = layer;
      _undoItem = undoItem;
      _redoItem = redoItem;
      _name = name;
      _rendererTarget = rendererTarget;
      _refreshOnDo = refreshOnDo;
      _refreshInBackground = refreshInBackground;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, _name, _layer?.Name);

    public override bool CanUndo => _layer != null && _undoItem?.SymbolizerPayload != null;

    public override bool CanRedo => _layer != null && _redoItem?.SymbolizerPayload != null;

    protected override Task DoAsync() => CanRedo ? Apply(_redoItem, _refreshOnDo) : Task.CompletedTask;

    protected override Task RedoAsync() => CanRedo ? Apply(_redoItem, true) : Task.CompletedTask;

    protected override Task UndoAsync() => CanUndo ? Apply(_undoItem, true) : Task.CompletedTask;

    private async Task Apply(FeatureRendererUpdateItem item, bool refreshPage)
    {
      await QueuedTask.Run(() =>
      {
        var rendererService = MappingModule.Current.RendererService;
        var interop = rendererService.CreateRendererInterop(_layer.ProjectID, _layer.Map.URI, _layer.URI, item.SymbolizerPayload, item.Identifier, _rendererTarget);
        if (item.SymbolLayerDrawingPayload != null)
          interop.SetSymbolLayerDrawingPayload(item.SymbolLayerDrawingPayload);
        if (item.GroupLayerPayload != null)
          interop.SetGroupLayerPayload(item.GroupLayerPayload);
        if (item.SymbolLayerMaskingPayload != null)
          interop.SetSymbolLayerMaskingPayload(item.SymbolLayerMaskingPayload);
        rendererService.UpdateLayerRenderer(interop);
        if (!string.IsNullOrEmpty(item.FeatureSortInfosXML))
          MappingModule.Current.MapAuthoringService.UpdateFeatureDrawOrder(_layer.ProjectID, _layer.Map.URI, _layer.URI, item.FeatureSortInfosXML);
      });

      if (!refreshPage)
        return;
      var page = SymbolizerUtils.GetLayerSymbologyContentProvider(_layer)?.SymbolizerBase;
      if (page != null)
        await page.Refresh(_refreshInBackground);
    }
  }
}
