using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Undoable change of a layer's layer effects: it keeps the effects' XML before and after the
  /// change and hands the engine the one to apply. Undo and redo show the change in the pane again.
  /// </summary>
  internal class UpdateLayerEffectsOperation : Operation
  {
    private readonly Layer _layer;
    private readonly string _oldLayerEffectsXML;
    private readonly string _updatedLayerEffectsXML;
    private readonly bool _redraw;
    private readonly string _identifier;

    public UpdateLayerEffectsOperation(Layer layer, string oldLayerEffectsXML, string updatedLayerEffectsXML, bool redraw, string identifier)
    {
      _layer = layer;
      _oldLayerEffectsXML = oldLayerEffectsXML;
      _updatedLayerEffectsXML = updatedLayerEffectsXML;
      _redraw = redraw;
      _identifier = identifier;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.LayerEffects, _layer?.Name);

    protected override Task DoAsync() => Apply(_updatedLayerEffectsXML, _identifier);

    // Undo and redo carry no page identifier, so the page reads the layer's effects again.
    protected override Task UndoAsync() => Apply(_oldLayerEffectsXML, null);

    protected override Task RedoAsync() => Apply(_updatedLayerEffectsXML, null);

    private Task Apply(string layerEffectsXML, string identifier) => QueuedTask.Run(() =>
      MappingModule.Current.MapAuthoringService.UpdateLayerEffects(_layer.ProjectID, _layer.Map.URI, _layer.URI, layerEffectsXML, _redraw, identifier));
  }
}
