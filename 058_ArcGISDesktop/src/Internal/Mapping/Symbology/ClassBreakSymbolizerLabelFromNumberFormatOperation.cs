/*
 * Records a change to the number format of a class breaks renderer's labels as an undoable
 * operation. Do, redo and undo all go through Apply, passing the updated format for do and redo
 * and the original one for undo. Apply relabels the layer's breaks, then updates the layer's
 * symbology page when it is a class breaks page. Undo and redo are offered only while the layer
 * and the format they need are present.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Undoable change of the number format of a class breaks renderer's labels: do and redo label the breaks
  /// with the updated format, undo with the original one; then the class breaks page reads the renderer again.
  /// </summary>
  internal class ClassBreakSymbolizerLabelFromNumberFormatOperation : Operation
  {
    private readonly Layer _layer;
    private readonly CIMNumberFormat _updatedNumberFormat, _originalNumberFormat;
    private readonly string _identifier;
    private readonly RendererTarget _rendererTarget;

    public ClassBreakSymbolizerLabelFromNumberFormatOperation(Layer layer, CIMNumberFormat updatedNumberFormat, CIMNumberFormat originalNumberFormat,
      string identifier, RendererTarget rendererTarget)
    {
      _layer = layer;
      _updatedNumberFormat = updatedNumberFormat;
      _originalNumberFormat = originalNumberFormat;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.ClassBreakNumberFormatOperationMessage, _layer?.Name);

    public override bool CanUndo => _layer != null && _originalNumberFormat != null;

    public override bool CanRedo => _layer != null && _updatedNumberFormat != null;

    protected override Task DoAsync() => Apply(_updatedNumberFormat, false);

    protected override Task RedoAsync() => Apply(_updatedNumberFormat, true);

    protected override Task UndoAsync() => Apply(_originalNumberFormat, true);

    private async Task Apply(CIMNumberFormat numberFormat, bool refreshPage)
    {
      // The labels are rebuilt from the renderer's own break properties, with no progress shown,
      // and this finishes before the page is touched.
      await MappingModule.UpdateRendererClassBreakLabels(_layer.ProjectID, _layer.Map.URI, _layer.URI, numberFormat, UseClassBreaksPropertiesFrom.Renderer,
        _identifier, _rendererTarget, Progressor.None);
      // The page is looked up through the layer on each call. When no page is open, or the page is
      // another kind, only the renderer changes.
      var page = SymbolizerUtils.GetLayerSymbologyContentProvider(_layer)?.SymbolizerBase as ClassbreaksSymbolizerViewModel;
      if (page == null)
        return;
      page.NumberFormat = numberFormat;
      // DoAsync passes false, so only redo and undo read the renderer back into the page.
      if (refreshPage)
        await page.Refresh(true);
    }
  }
}
