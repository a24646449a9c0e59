/*
 * Three undoable operations change a layer's renderer: the patch shapes of legend classes, the
 * coloring from a color ramp, and one legend class's symbol or color. Each captures its new and
 * old values when built, and sends Do, Redo and Undo through one private Apply. Do and redo pass
 * the new values and undo the old ones. The patch shape and symbol operations call a service on
 * the worker thread through QueuedTask.Run, addressing the layer by project ID, map URI and layer
 * URI. The color ramp operation awaits the module's color scheme update and may then refresh the
 * layer's symbology page.
 */
using System.Collections.Generic;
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
  /// Undoable change of the patch shapes (with their custom legend patches) of legend classes of a layer's
  /// renderer; the page is told through its callback once the engine drew the patches anew.
  /// </summary>
  internal class UpdateSymbolPatchShapeOperation : Operation
  {
    private readonly Layer _layer;
    /// <summary>
    /// The group and class index arrays go unchanged to do and undo; only the shapes and custom
    /// patches swap between new and old.
    /// </summary>
    private readonly int[] _groupIndexes, _classIndexes, _oldShapes, _newShapes;
    private readonly ICIMPayload[] _oldPatches, _newPatches;
    private readonly string _identifier;
    private readonly RendererTarget _rendererTarget;
    /// <summary>
    /// The callback is handed to the renderer service on every apply, including undo, so the page
    /// learns of each redraw the same way.
    /// </summary>
    private readonly ISymbolPatchUpdatedCallback _callback;

    public UpdateSymbolPatchShapeOperation(Layer layer, int[] legendGroupIndexes, int[] legendClassIndexes, int[] oldPatchShapes, int[] updatedPatchShapes,
      string identifier, RendererTarget rendererTarget, ISymbolPatchUpdatedCallback callback, ICIMPayload[] oldCustomLegendPatches, ICIMPayload[] updatedCustomLegendPatches)
    {
      _layer = layer;
      _groupIndexes = legendGroupIndexes;
      _classIndexes = legendClassIndexes;
      _oldShapes = oldPatchShapes;
      _newShapes = updatedPatchShapes;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
      _callback = callback;
      _oldPatches = oldCustomLegendPatches;
      _newPatches = updatedCustomLegendPatches;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.ChooseLegendPatch, _layer?.Name);

    /// <summary>
    /// The first do and redo are identical here; no page refresh is made by this operation itself.
    /// </summary>
    protected override Task DoAsync() => Apply(_newShapes, _newPatches);

    protected override Task RedoAsync() => Apply(_newShapes, _newPatches);

    protected override Task UndoAsync() => Apply(_oldShapes, _oldPatches);

    private Task Apply(int[] shapes, ICIMPayload[] patches) =>
      QueuedTask.Run(() => MappingModule.Current.RendererService.UpdateSymbolPatchShape(_layer.ProjectID, _layer.Map.URI, _layer.URI,
        _groupIndexes, _classIndexes, shapes, patches, _identifier, _rendererTarget, _callback));
  }

  /// <summary>
  /// Undoable coloring of a layer's renderer from a color ramp (of the selected items only when given);
  /// undo colors it from the ramp it had. After undo and redo the page reads the renderer again.
  /// </summary>
  internal class SymbolizerColorRampOperation : Operation
  {
    private readonly Layer _layer;
    private readonly CIMColorRamp _newRamp, _oldRamp;
    private readonly PolygonSymbolColorTarget _newTarget, _oldTarget;
    private readonly string _identifier, _name;
    private readonly RendererTarget _rendererTarget;
    private readonly bool _refreshOnDo;
    private readonly List<FeatureRendererSelectedItem> _selectedItems;

    /// <param name="refreshOnDo">The page also reads the renderer again on the first do.</param>
    public SymbolizerColorRampOperation(Layer layer, CIMColorRamp newColorRamp, CIMColorRamp oldColorRamp, PolygonSymbolColorTarget newColorTarget,
      PolygonSymbolColorTarget oldColorTarget, string identifier, RendererTarget rendererTarget, string name, bool refreshOnDo,
      List<FeatureRendererSelectedItem> selectedItems = null)
    {
      _layer = layer;
      _newRamp = newColorRamp;
      _oldRamp = oldColorRamp;
      _newTarget = newColorTarget;
      _oldTarget = oldColorTarget;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
      _name = name;
      _refreshOnDo = refreshOnDo;
      _selectedItems = selectedItems;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, _name, _layer?.Name);

    /// <summary>
    /// Without an old ramp there is nothing to recolor from, so the change cannot be undone.
    /// </summary>
    public override bool CanUndo => _layer != null && _oldRamp != null;

    /// <summary>
    /// Only the first do can skip the page refresh, through refreshOnDo; redo and undo always pass
    /// true.
    /// </summary>
    protected override Task DoAsync() => Apply(_newRamp, _newTarget, _refreshOnDo);

    protected override Task RedoAsync() => Apply(_newRamp, _newTarget, true);

    protected override Task UndoAsync() => Apply(_oldRamp, _oldTarget, true);

    /// <summary>
    /// The color scheme update is awaited before the refresh, so the page reads the renderer after
    /// the new colors are in it.
    /// </summary>
    private async Task Apply(CIMColorRamp ramp, PolygonSymbolColorTarget colorTarget, bool refreshPage)
    {
      // Progressor.None runs the update with no progress display. The selected items, possibly
      // null, are passed on both do and undo.
      await MappingModule.UpdateRendererColorSchemeAsync(_layer.ProjectID, _layer.Map.URI, _layer.URI, ramp, colorTarget, _identifier,
        _rendererTarget, Progressor.None, _selectedItems);
      // The page is null when no refresh is asked or the layer has no symbology content provider;
      // then nothing is refreshed.
      var page = refreshPage ? SymbolizerUtils.GetLayerSymbologyContentProvider(_layer)?.SymbolizerBase : null;
      if (page != null)
        await page.Refresh();
    }
  }

  /// <summary>
  /// Undoable change of one legend class of a layer's renderer by the symbol or color XML given (a color
  /// recolors the class's symbol); undo gives the class the color it had.
  /// </summary>
  internal class UpdateLayerSymbolOperation : Operation
  {
    /// <summary>
    /// The map URI sent to the service comes from this map, not from the layer's own Map.
    /// </summary>
    private readonly Map _map;
    private readonly Layer _layer;
    private readonly int _groupIndex, _classIndex, _symbolIndex;
    private readonly string _newXml, _oldColorXml, _identifier;
    private readonly RendererTarget _rendererTarget;

    /// <summary>
    /// The legend class is read only here, so it must not be null. Its color at this moment becomes
    /// the undo value.
    /// </summary>
    public UpdateLayerSymbolOperation(Map map, Layer layer, LegendClass legendClass, int symbolIndex, string symbolOrColorXml, string identifier, RendererTarget rendererTarget)
    {
      _map = map;
      _layer = layer;
      _groupIndex = legendClass.GroupIndex;
      _classIndex = legendClass.ClassIndex;
      _oldColorXml = legendClass.ColorXML;
      _symbolIndex = symbolIndex;
      _newXml = symbolOrColorXml;
      _identifier = identifier;
      _rendererTarget = rendererTarget;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.PropFillColorOperationMessage, _layer?.Name);

    /// <summary>
    /// A class with no color XML has nothing to restore, so undo is turned off.
    /// </summary>
    public override bool CanUndo => !string.IsNullOrEmpty(_oldColorXml);

    protected override Task DoAsync() => Apply(_newXml);

    protected override Task RedoAsync() => Apply(_newXml);

    /// <summary>
    /// Undo sends the old color XML with the same symbol index, so it restores the class's color
    /// rather than a whole earlier symbol.
    /// </summary>
    protected override Task UndoAsync() => Apply(_oldColorXml);

    private Task Apply(string xml) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateLayerSymbol(_layer.ProjectID, _map.URI, _layer.URI, _groupIndex, _classIndex,
        _symbolIndex, xml, _identifier, _rendererTarget));
  }
}
