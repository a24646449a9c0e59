/*
 * Three undoable operations change a layer's renderer on the queued thread, through the map
 * authoring service (expression title, one legend symbol) or the renderer service (a renderer
 * rebuilt from a payload), and then let the symbology pane's page for that layer read it again.
 * Each operation stores its old and new values when it is built. Do applies the new value, Redo
 * applies it and refreshes the page, and Undo applies the old value and refreshes. On the first
 * Do, the title operation refreshes only when built with refreshOnDo, and the other two never
 * refresh. All of them share RefreshPage.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Undoable change of the title of a renderer's field expression (for a bivariate renderer, of its
  /// first or second field): do and redo set the new title, undo the old one.
  /// </summary>
  internal class SymbolizerFieldExpressionTitleOperation : Operation
  {
    private readonly Layer _layer;
    private readonly string _newTitle, _oldTitle, _identifier, _name;
    private readonly bool _bivariateFieldOne, _refreshOnDo;
    private readonly RendererTarget _rendererTarget;

    public SymbolizerFieldExpressionTitleOperation(Layer layer, string newTitle, string oldTitle, bool bivariateFieldOne, string identifier,
      RendererTarget rendererTarget, string name, bool refreshOnDo = false)
    {
      _layer = layer;
      _newTitle = newTitle;
      _oldTitle = oldTitle;
      _bivariateFieldOne = bivariateFieldOne;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
      _name = name;
      _refreshOnDo = refreshOnDo;
    }

    public override string Category => OperationsRes.CategoryMapping;

    /// <summary>
    /// The undo entry's text combines the operation's given name with the layer's name; a null
    /// layer leaves the layer part empty.
    /// </summary>
    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, _name, _layer?.Name);

    protected override Task DoAsync() => Apply(_newTitle, _refreshOnDo);

    protected override Task RedoAsync() => Apply(_newTitle, true);

    protected override Task UndoAsync() => Apply(_oldTitle, true);

    private async Task Apply(string title, bool refreshPage)
    {
      // The layer and its map are dereferenced here, so applying the operation needs a layer that
      // belongs to a map, even though Name accepts a null layer.
      await QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateLayerRendererExpressionTitle(_layer.ProjectID, _layer.Map.URI,
        _layer.URI, title, _bivariateFieldOne, _identifier, _rendererTarget));
      // The refresh waits for the service call to finish, so the page reads the renderer with the
      // new title already set.
      await SymbolizerPageOperations.RefreshPage(_layer, refreshPage);
    }
  }

  /// <summary>
  /// Undoable change of one symbol of a renderer's legend class (as the contents pane's symbol patch
  /// edits it): do and redo set the new symbol, undo the old one.
  /// </summary>
  internal class SymbolizerUpdateTOCSymbolOperation : Operation
  {
    private readonly Layer _layer;
    private readonly string _newSymbolXml, _oldSymbolXml, _identifier;
    private readonly int _groupIndex, _classIndex, _symbolIndex;
    private readonly RendererTarget _rendererTarget;

    public SymbolizerUpdateTOCSymbolOperation(Layer layer, string newSymbolXml, string oldSymbolXml, int groupIndex, int classIndex, int symbolIndex,
      string identifier, RendererTarget rendererTarget)
    {
      _layer = layer;
      _newSymbolXml = newSymbolXml;
      _oldSymbolXml = oldSymbolXml;
      _groupIndex = groupIndex;
      _classIndex = classIndex;
      _symbolIndex = symbolIndex;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.UndoRedoUpdateRenderer, _layer?.Name);

    /// <summary>
    /// A null or empty old symbol leaves nothing to restore, so the undo stack does not offer undo
    /// for this operation.
    /// </summary>
    public override bool CanUndo => !string.IsNullOrEmpty(_oldSymbolXml);

    protected override Task DoAsync() => Apply(_newSymbolXml, false);

    protected override Task RedoAsync() => Apply(_newSymbolXml, true);

    protected override Task UndoAsync() => Apply(_oldSymbolXml, true);

    private async Task Apply(string symbolXml, bool refreshPage)
    {
      // The group, class and symbol indexes were captured at construction and locate the one
      // symbol to replace within the renderer's classes.
      await QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateLayerSymbol(_layer.ProjectID, _layer.Map.URI, _layer.URI,
        _groupIndex, _classIndex, _symbolIndex, symbolXml, _identifier, _rendererTarget));
      await SymbolizerPageOperations.RefreshPage(_layer, refreshPage);
    }
  }

  /// <summary>
  /// Undoable change of the sample size a renderer's statistics are taken from: do and redo put the
  /// renderer made with the new size on the layer, undo the one made with the old size; the page then
  /// shows the size.
  /// </summary>
  internal class SampleSizeUpdatedOperation : Operation
  {
    private readonly Layer _layer;
    private readonly RendererTarget _rendererTarget;
    private readonly int _oldSampleSize, _newSampleSize;
    private readonly ICIMPayload _oldRendererPayload, _newRendererPayload;
    private readonly string _identifier, _name;

    public SampleSizeUpdatedOperation(Layer layer, RendererTarget rendererTarget, int oldSampleSize, int newSampleSize,
      ICIMPayload oldRendererPayload, ICIMPayload newRendererPayload, string identifier, string name)
    {
      _layer = layer;
      _rendererTarget = rendererTarget;
      _oldSampleSize = oldSampleSize;
      _newSampleSize = newSampleSize;
      _oldRendererPayload = oldRendererPayload;
      _newRendererPayload = newRendererPayload;
      _identifier = identifier;
      _name = name;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, _name, _layer?.Name);

    /// <summary>
    /// Undo can only put back a renderer whose payload was captured, so a null old payload disables
    /// it.
    /// </summary>
    public override bool CanUndo => _oldRendererPayload != null;

    protected override Task DoAsync() => Apply(_newRendererPayload, _newSampleSize, false);

    protected override Task RedoAsync() => Apply(_newRendererPayload, _newSampleSize, true);

    protected override Task UndoAsync() => Apply(_oldRendererPayload, _oldSampleSize, true);

    private async Task Apply(ICIMPayload rendererPayload, int sampleSize, bool refreshPage)
    {
      await QueuedTask.Run(() =>
      {
        var rendererService = MappingModule.Current.RendererService;
        // The payload is turned into a renderer for this layer and target, and that renderer, with
        // its template, replaces the layer's current one.
        rendererService.UpdateLayerRendererAndTemplate(rendererService.CreateRendererInterop(_layer.ProjectID, _layer.Map.URI, _layer.URI,
          rendererPayload, _identifier, _rendererTarget), false);
      });
      // On the first Do, the page has not been told the new size and is not refreshed.
      if (!refreshPage)
        return;
      // The size is passed to the page before the refresh so that the page reads the renderer back
      // with the matching sample size; a page that does not implement ISampleSizeUpdated only gets
      // the refresh.
      var page = SymbolizerUtils.GetLayerSymbologyContentProvider(_layer)?.SymbolizerBase;
      (page as ISampleSizeUpdated)?.SetSampleSize(sampleSize);
      await SymbolizerPageOperations.RefreshPage(_layer, true);
    }
  }

  /// <summary>
  /// Holds the page refresh shared by the three operations, so they all find and refresh the page
  /// the same way.
  /// </summary>
  internal static class SymbolizerPageOperations
  {
    /// <summary>The symbology pane's page of the layer reads its renderer again.</summary>
    internal static async Task RefreshPage(Layer layer, bool refreshPage)
    {
      // When refreshPage is false, no page is looked up at all; a layer with no symbology content
      // provider, or a provider without a page, is also skipped quietly.
      var page = refreshPage ? SymbolizerUtils.GetLayerSymbologyContentProvider(layer)?.SymbolizerBase : null;
      if (page != null)
        await page.Refresh(false);
    }
  }
}
