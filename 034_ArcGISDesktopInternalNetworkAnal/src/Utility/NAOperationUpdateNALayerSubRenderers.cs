/*
 * Builds an undoable map operation that switches the renderers and transparencies of an analysis
 * layer's feature sublayers between two states computed by the native service.
 * CreateAndApplyOperationAsync runs the private constructor on the MCT. The constructor gets
 * parallel per-class-type arrays from the service and sends each entry through Add. Add keeps only
 * class types that resolve to a feature sublayer, so _before, _after and _naClassTypes stay
 * aligned by index. DoAsync applies _after and UndoAsync applies _before, both through ApplyAsync.
 * ApplyAsync also publishes NASharedSymbologyUpdatedEvent on every do and undo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using InternalNAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Resets (to the given shared settings) or synchronizes the renderers of an analysis layer's
  /// sublayers as one operation of the layer's map. The native service hands, for each sublayer's
  /// class type, the renderer (and transparency) it has and the one it gets; undo puts back the first.
  /// </summary>
  internal sealed class NAOperationUpdateNALayerSubRenderers : Operation
  {
    /// <summary>
    /// Each entry is a state that UndoAsync restores. A null transparency means the layer's
    /// transparency is left as it is.
    /// </summary>
    private readonly List<(FeatureLayer Layer, string RendererXml, double? Transparency)> _before = [];
    /// <summary>
    /// Each entry is a state that DoAsync applies. It has the same length and order as _before.
    /// </summary>
    private readonly List<(FeatureLayer Layer, string RendererXml, double? Transparency)> _after = [];
    private readonly NetworkAnalystLayer _naLayer;
    private readonly NASharedSymbologyUpdateModeType _updateMode;
    /// <summary>
    /// These class types follow the same order as the two state lists. They are reported in the
    /// event each time a state is applied.
    /// </summary>
    private readonly List<InternalNAClassType> _naClassTypes = [];

    private NAOperationUpdateNALayerSubRenderers(NetworkAnalystLayer naLayer, NASharedSymbologyUpdateModeType updateMode, NASharedRendererProperties settings)
    {
      _naLayer = naLayer;
      _updateMode = updateMode;
      // The value is -1 when no project is open. It is passed to the service unchanged.
      int projectID = Project.Current?.GetID() ?? -1;
      int mapID = (naLayer.Map as IInternalMap)?.ID ?? -1;
      int layerID = ((IInternalMapMember)naLayer).ID;
      var service = NetworkAnalysisTransportationModule.Singleton.NativeService;
      if (updateMode == NASharedSymbologyUpdateModeType.SynchronizeSymbology)
      {
        Name = string.Format(OperationsRes.Operation_NASynchronizeSubRenderers_Format1ArgLayerName, naLayer.Name);
        // The three arrays line up by index, one entry per class type. Synchronize returns no
        // transparencies, so in this mode only renderers change.
        service.QueryUpdatedDynamicNASubRenderers(projectID, mapID, layerID, out var classTypes, out var currentXmls, out var updatedXmls);
        // A null classTypes gives zero iterations. The other arrays are read with the same index,
        // so they must be at least as long.
        for (int i = 0; i < (classTypes?.Length ?? 0); i++)
          Add(classTypes[i], currentXmls[i], null, updatedXmls[i], null);
      }
      else
      {
        // OneToMany uses the color-linked scheme name. Every other mode uses the single
        // representative color name.
        Name = string.Format(settings.DynamicSymbologyMode == NALayerDynamicSymbologyMode.OneToMany
          ? OperationsRes.Operation_NAResetSubRenderersToColorLinkedSymbologyUsingSpecifiedColorScheme_Format1ArgLayerName
          : OperationsRes.Operation_NAResetSubRenderersToSingleRepresentativeColorSymbologyUsingSpecifiedColor_Format1ArgLayerName, naLayer.Name);
        // Settings is passed by ref, so the service can write to it. The local copy is not read
        // again afterwards.
        service.QueryResetThenUpdatedDynamicNASubRenderers(projectID, mapID, layerID, ref settings,
          out var classTypes, out var currentXmls, out var resetXmls, out var currentTransparencies, out var resetTransparencies);
        for (int i = 0; i < (classTypes?.Length ?? 0); i++)
          Add(classTypes[i], currentXmls[i], currentTransparencies[i], resetXmls[i], resetTransparencies[i]);
      }
    }

    /// <summary>
    /// A class type whose sublayer is missing or is not a FeatureLayer is dropped from all three
    /// lists. For example, three types with one unmatched leave two entries in each list.
    /// </summary>
    private void Add(short naClassType, string currentXml, double? currentTransparency, string updatedXml, double? updatedTransparency)
    {
      if (!(((IInternalNetworkAnalystLayer)_naLayer).FindSubDataLayer((InternalNAClassType)naClassType) is FeatureLayer subLayer))
        return;
      _naClassTypes.Add((InternalNAClassType)naClassType);
      _before.Add((subLayer, currentXml, currentTransparency));
      _after.Add((subLayer, updatedXml, updatedTransparency));
    }

    public override string Name { get; }

    public override string Category => OperationsRes.Operation_Category_NetworkAnalyst;

    /// <summary>Queries the renderers on the MCT and runs the operation on the layer's map.</summary>
    internal static async Task CreateAndApplyOperationAsync(NetworkAnalystLayer naLayer, NASharedSymbologyUpdateModeType updateMode, NASharedRendererProperties settings = default)
    {
      // The constructor calls the native service and looks up sublayers, so it runs on QueuedTask.
      // The map's operation manager then calls DoAsync and records the operation for undo.
      var operation = await QueuedTask.Run(() => new NAOperationUpdateNALayerSubRenderers(naLayer, updateMode, settings));
      await naLayer.Map.OperationManager.DoAsync(operation);
    }

    /// <summary>
    /// An empty XML, or XML that does not deserialize to a CIMRenderer, leaves the renderer
    /// unchanged. Renderer and transparency are applied independently.
    /// </summary>
    private Task ApplyAsync(List<(FeatureLayer Layer, string RendererXml, double? Transparency)> states)
      => QueuedTask.Run(() =>
      {
        foreach (var (layer, rendererXml, transparency) in states)
        {
          if (!string.IsNullOrEmpty(rendererXml) && rendererXml.DeserializeCIMObject() is CIMRenderer renderer)
            layer.SetRenderer(renderer);
          if (transparency.HasValue)
            layer.SetTransparency(transparency.Value);
        }
        // The event is published even when states is empty. ToArray gives listeners a snapshot of
        // the class types.
        NASharedSymbologyUpdatedEvent.Publish(new NASharedSymbologyUpdatedEventArgs(_naLayer, _naClassTypes.ToArray(), _updateMode));
      });

    protected override Task DoAsync() => ApplyAsync(_after);

    protected override Task UndoAsync() => ApplyAsync(_before);
  }
}
