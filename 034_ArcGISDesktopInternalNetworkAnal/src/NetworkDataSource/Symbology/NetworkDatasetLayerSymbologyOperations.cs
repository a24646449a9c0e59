/*
 * Undoable symbology-pane changes to a network dataset layer: each operation keeps the value
 * before and after the change, and its DoAsync and UndoAsync both go through one private Apply
 * that calls a NetworkAnalysisTransportationModule method with the new or the old value. Apply
 * addresses the layer by the current project's ID, the map's URI and the layer's URI rather than
 * by the layer object. The three item classes carry a travel mode, renderer type or renderer state
 * between the pane and these operations. Operation names are built from resource format strings,
 * the renderer target's header and the layer name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using OperationsRes = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.OperationsRes;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>A state of a network dataset layer's symbology travel mode: the context (XML) and the name it is shown by.</summary>
  internal sealed class NDSLTravelModeUpdateItem
  {
    public string Label { get; set; }
    /// <summary>
    /// The travel mode context that Apply passes on; a null item passes a null context.
    /// </summary>
    public string Xml { get; set; }
  }

  /// <summary>A state of a renderer target's renderer type (empty for none).</summary>
  internal sealed class NDSLRendererTypeUpdateItem
  {
    /// <summary>
    /// Apply passes this on, with a null item or null type sent as an empty string.
    /// </summary>
    public string RendererType { get; set; }
  }

  /// <summary>A state of a renderer target's renderer (XML), the symbols the change touched and the symbology pane page (Basic or Advanced) it was made on.</summary>
  internal sealed class NDSLSymbolizerUpdateItem
  {
    /// <summary>
    /// The page type is fixed here, while the renderer and symbol XML are filled in afterwards
    /// through the setters.
    /// </summary>
    public NDSLSymbolizerUpdateItem(string symbologyDockPaneViewModelType)
    {
      SymbologyDockPaneViewModelType = symbologyDockPaneViewModelType;
    }

    /// <summary>
    /// Of the item's members, only this XML reaches the module when the operation is applied.
    /// </summary>
    public string SymbolizerXML { get; set; }
    public List<string> SymbolsXML { get; set; }
    public string SymbologyDockPaneViewModelType { get; set; }
  }

  /// <summary>
  /// The base of the symbology pane's undoable changes to a network dataset layer: each addresses the layer by its
  /// project, map and layer paths and puts one value back on undo.
  /// </summary>
  internal abstract class NetworkDatasetLayerSymbologyOperationBase : Operation
  {
    /// <summary>
    /// The header is the operation-specific part of the name. Derived Apply methods read
    /// Layer.Map.URI and Layer.URI each time they run, so the layer must have a map whenever Do or
    /// Undo is called.
    /// </summary>
    protected NetworkDatasetLayerSymbologyOperationBase(NetworkDatasetLayer layer, string header)
    {
      Layer = layer;
      Name = string.Format(OperationsRes.Operation_NetworkDatasetLayerSymbologyGenericUpdateFormat2ArgHeaderAndLayer, header, layer?.Name);
    }

    protected NetworkDatasetLayer Layer { get; }

    /// <summary>
    /// This is read on every Do and Undo, not at construction, so it is the ID of the project open
    /// at that moment; -1 stands for no current project.
    /// </summary>
    protected int ProjectID => Project.Current?.GetID() ?? -1;

    /// <summary>
    /// The name is set once in the constructor and does not follow later changes to the layer name.
    /// </summary>
    public override string Name { get; }

    public override string Category => OperationsRes.Operation_Category_NetworkAnalyst;

    /// <summary>
    /// The target is formatted into the header through its enum ToString, so the operation name
    /// shows the target's name.
    /// </summary>
    protected static string SubRendererHeader(NDSRendererTarget target) =>
      string.Format(OperationsRes.Operation_Header_NetworkDatasetLayerSymbologySubRendererUpdateHeaderFormat1ArgRendererTargetType, target);
  }

  /// <summary>Sets the symbol of one legend class of a renderer target.</summary>
  internal sealed class NetworkDatasetLayerSymbolizerUpdateTOCSymbolOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    /// <summary>
    /// Undo reapplies the old symbol XML exactly as it was captured.
    /// </summary>
    private readonly string _newSymbolXml, _oldSymbolXml;
    /// <summary>
    /// These two indexes alone locate the legend class. The target only shapes the operation name
    /// and is not passed to the module.
    /// </summary>
    private readonly int _groupIndex, _classIndex;

    public NetworkDatasetLayerSymbolizerUpdateTOCSymbolOperation(NetworkDatasetLayer layer, NDSRendererTarget target,
      string newSymbolXml, string oldSymbolXml, int groupIndex, int classIndex)
      : base(layer, string.Format(OperationsRes.Operation_ExtendedHeader_NetworkDatasetLayerSymbologyGenericUpdateExtendedHeaderFormat2ArgBaseHeaderAndAdditionalMsg,
          SubRendererHeader(target), OperationsRes.Operation_AdditionalMessage_SymbolUpdated))
    {
      _newSymbolXml = newSymbolXml;
      _oldSymbolXml = oldSymbolXml;
      _groupIndex = groupIndex;
      _classIndex = classIndex;
    }

    /// <summary>
    /// Do and Undo differ only in the symbol XML passed here.
    /// </summary>
    private Task Apply(string symbolXml) =>
      NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassSymbolAsync(ProjectID, Layer.Map.URI, Layer.URI, _groupIndex, _classIndex, symbolXml, Progressor.None);

    protected override Task DoAsync() => Apply(_newSymbolXml);

    protected override Task UndoAsync() => Apply(_oldSymbolXml);
  }

  /// <summary>Sets the label of one legend class of a renderer target.</summary>
  internal sealed class NetworkDatasetLayerUpdateLegendClassLabelOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    /// <summary>
    /// Undo restores this label as it was captured, including a null label.
    /// </summary>
    private readonly string _newLabel, _oldLabel;
    private readonly int _groupIndex, _classIndex;

    public NetworkDatasetLayerUpdateLegendClassLabelOperation(NetworkDatasetLayer layer, NDSRendererTarget target,
      int groupIndex, int classIndex, string newLabel, string oldLabel)
      : base(layer, SubRendererHeader(target))
    {
      _groupIndex = groupIndex;
      _classIndex = classIndex;
      _newLabel = newLabel;
      _oldLabel = oldLabel;
    }

    /// <summary>
    /// Do and Undo differ only in the label passed here.
    /// </summary>
    private Task Apply(string label) =>
      NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassLabelAsync(ProjectID, Layer.Map.URI, Layer.URI, _groupIndex, _classIndex, label, Progressor.None);

    protected override Task DoAsync() => Apply(_newLabel);

    protected override Task UndoAsync() => Apply(_oldLabel);
  }

  /// <summary>Sets the description of one legend class of a renderer target.</summary>
  internal sealed class NetworkDatasetLayerUpdateLegendClassDescriptionOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    private readonly string _newDescription, _oldDescription;
    private readonly int _groupIndex, _classIndex;

    public NetworkDatasetLayerUpdateLegendClassDescriptionOperation(NetworkDatasetLayer layer, NDSRendererTarget target,
      int groupIndex, int classIndex, string newDescription, string oldDescription)
      : base(layer, SubRendererHeader(target))
    {
      _groupIndex = groupIndex;
      _classIndex = classIndex;
      _newDescription = newDescription;
      _oldDescription = oldDescription;
    }

    /// <summary>
    /// Do and Undo differ only in the description passed here.
    /// </summary>
    private Task Apply(string description) =>
      NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassDescriptionAsync(ProjectID, Layer.Map.URI, Layer.URI, _groupIndex, _classIndex, description, Progressor.None);

    protected override Task DoAsync() => Apply(_newDescription);

    protected override Task UndoAsync() => Apply(_oldDescription);
  }

  /// <summary>Sets the travel mode the layer's symbology is drawn for.</summary>
  internal sealed class NetworkDatasetLayerUpdateRendererTravelModeContextOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    /// <summary>
    /// Whole items are kept, but Apply sends only their Xml.
    /// </summary>
    private readonly NDSLTravelModeUpdateItem _oldItem, _newItem;

    public NetworkDatasetLayerUpdateRendererTravelModeContextOperation(NetworkDatasetLayer layer, NDSLTravelModeUpdateItem oldItem, NDSLTravelModeUpdateItem newItem)
      : base(layer, OperationsRes.Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateTravelMode)
    {
      _oldItem = oldItem;
      _newItem = newItem;
    }

    /// <summary>
    /// With a null item, a null context is passed to the module.
    /// </summary>
    private Task Apply(NDSLTravelModeUpdateItem item) =>
      NetworkAnalysisTransportationModule.SetSymbologyTravelModeContextAsync(ProjectID, Layer.Map.URI, Layer.URI, item?.Xml, Progressor.None);

    protected override Task DoAsync() => Apply(_newItem);

    protected override Task UndoAsync() => Apply(_oldItem);
  }

  /// <summary>Turns on or off the classifying of the restriction status renderers by preference level.</summary>
  internal sealed class NetworkDatasetLayerUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    /// <summary>
    /// Only the new value is stored, and undo applies its negation. For example, true makes Do set
    /// true and Undo set false, which presumes the setting held the opposite value before.
    /// </summary>
    private readonly bool _updatedValue;

    public NetworkDatasetLayerUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelOperation(NetworkDatasetLayer layer, bool updatedValue)
      : base(layer, OperationsRes.Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevel)
    {
      _updatedValue = updatedValue;
    }

    private Task Apply(bool value) =>
      NetworkAnalysisTransportationModule.SetSymbologyAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(ProjectID, Layer.Map.URI, Layer.URI, value, Progressor.None);

    protected override Task DoAsync() => Apply(_updatedValue);

    protected override Task UndoAsync() => Apply(!_updatedValue);
  }

  /// <summary>Sets the renderer type of a renderer target; the layer then tells the pane of its changed renderers.</summary>
  internal sealed class NetworkDatasetLayerRendererTypeUpdateOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    /// <summary>
    /// The target is stored because Apply passes it to the module as its int value.
    /// </summary>
    private readonly NDSRendererTarget _target;
    private readonly NDSLRendererTypeUpdateItem _oldItem, _newItem;

    public NetworkDatasetLayerRendererTypeUpdateOperation(NetworkDatasetLayer layer, NDSRendererTarget target, NDSLRendererTypeUpdateItem oldItem, NDSLRendererTypeUpdateItem newItem)
      : base(layer, string.Format(OperationsRes.Operation_ExtendedHeader_NetworkDatasetLayerSymbologyGenericUpdateExtendedHeaderFormat2ArgBaseHeaderAndAdditionalMsg,
          SubRendererHeader(target), OperationsRes.Operation_AdditionalMessage_RendererTypeUpdated))
    {
      _target = target;
      _oldItem = oldItem;
      _newItem = newItem;
    }

    private async Task Apply(NDSLRendererTypeUpdateItem item)
    {
      // The first element of the returned tuple is discarded. A non-empty renderers XML is handed
      // to the layer as a one-element array so that it can tell the pane of its changed renderers,
      // while null or empty passes null. This step only runs if the layer implements
      // IInternalNetworkDatasetLayer.
      var (_, renderersXml) = await NetworkAnalysisTransportationModule.SetRendererTypeOfNetworkDatasetLayerRendererTargetAsync(
        ProjectID, Layer.Map.URI, Layer.URI, (int)_target, item?.RendererType ?? string.Empty, Progressor.None);
      (Layer as IInternalNetworkDatasetLayer)?.RenderersChanged(string.IsNullOrEmpty(renderersXml) ? null : new[] { renderersXml });
    }

    protected override Task DoAsync() => Apply(_newItem);

    protected override Task UndoAsync() => Apply(_oldItem);
  }

  /// <summary>Replaces the renderer of a renderer target.</summary>
  internal sealed class NetworkDatasetLayerSymbolizerUpdateOperation : NetworkDatasetLayerSymbologyOperationBase
  {
    private readonly NDSRendererTarget _target;
    private readonly NDSLSymbolizerUpdateItem _oldItem, _newItem;

    /// <summary>
    /// Without an additional message the name uses the sub-renderer header alone; otherwise the
    /// extended format combines that header with the message.
    /// </summary>
    public NetworkDatasetLayerSymbolizerUpdateOperation(NetworkDatasetLayer layer, NDSRendererTarget target, string additionalMessage,
      NDSLSymbolizerUpdateItem oldItem, NDSLSymbolizerUpdateItem newItem)
      : base(layer, string.IsNullOrEmpty(additionalMessage) ? SubRendererHeader(target)
          : string.Format(OperationsRes.Operation_ExtendedHeader_NetworkDatasetLayerSymbologyGenericUpdateExtendedHeaderFormat2ArgBaseHeaderAndAdditionalMsg,
              SubRendererHeader(target), additionalMessage))
    {
      _target = target;
      _oldItem = oldItem;
      _newItem = newItem;
    }

    /// <summary>
    /// Only the item's SymbolizerXML is sent, and a null item sends null. The symbols list and the
    /// page type do not reach the module.
    /// </summary>
    private Task Apply(NDSLSymbolizerUpdateItem item) =>
      NetworkAnalysisTransportationModule.ReplaceRendererOfNetworkDatasetLayerRendererTargetAsync(ProjectID, Layer.Map.URI, Layer.URI, (int)_target, item?.SymbolizerXML, Progressor.None);

    protected override Task DoAsync() => Apply(_newItem);

    /// <summary>
    /// Undo replaces the target's renderer with the one captured before the change.
    /// </summary>
    protected override Task UndoAsync() => Apply(_oldItem);
  }
}
