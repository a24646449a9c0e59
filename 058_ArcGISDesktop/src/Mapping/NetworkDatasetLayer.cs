using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws a network dataset: its edges, junctions, turns, traffic and dirty areas,
  /// each drawn by the renderer of its target (the order of <see cref="NDSRendererTarget"/>).
  /// Its capabilities and data element come from the engine's layer properties; its travel mode
  /// context and renderers from its CIM definition.
  /// </summary>
  public sealed class NetworkDatasetLayer : Layer, IInternalNetworkDatasetLayer
  {
    private bool _areSymbologyOptionsInitialized;
    private CIMNetworkTravelModeDefinitionContext _symbologyTravelModeContext;
    private bool _areRestrictionStatusRenderersClassifiedByPreferenceLevel;
    private CIMNetworkDatasetRenderer[] _renderers;

    internal NetworkDatasetLayer() { }

    NDLayerCapabilityFlag IInternalNetworkDatasetLayer.Capabilities
    {
      get
      {
        object value = GetProperty(LayerProperty.NDCapabilities);
        return value == null ? NDLayerCapabilityFlag.None : (NDLayerCapabilityFlag)Convert.ToInt32(value);
      }
    }

    bool IInternalNetworkDatasetLayer.AreSymbologyOptionsInitialized => _areSymbologyOptionsInitialized;

    CIMNetworkTravelModeDefinitionContext IInternalNetworkDatasetLayer.SymbologyTravelModeContext => _symbologyTravelModeContext;

    bool IInternalNetworkDatasetLayer.AreRestrictionStatusRenderersClassifiedByPreferenceLevel => _areRestrictionStatusRenderersClassifiedByPreferenceLevel;

    /// <summary>Reads the travel mode context and the classification of the restriction renderers from the layer's definition.</summary>
    Task IInternalNetworkDatasetLayer.InitializeSymbologyOptions() => QueuedTask.Run(() =>
    {
      var definition = GetDefinition() as CIMNetworkDatasetLayer;
      _symbologyTravelModeContext = definition?.TravelModeContext;
      _areRestrictionStatusRenderersClassifiedByPreferenceLevel = definition?.ClassifyRestrictionsByPreferenceLevel ?? false;
      _areSymbologyOptionsInitialized = true;
    });

    void IInternalNetworkDatasetLayer.UninitializeSymbologyOptions()
    {
      _symbologyTravelModeContext = null;
      _areRestrictionStatusRenderersClassifiedByPreferenceLevel = false;
      _areSymbologyOptionsInitialized = false;
    }

    bool IInternalNetworkDatasetLayer.AreRenderersInitialized => _renderers != null;

    CIMNetworkDatasetRenderer[] IInternalNetworkDatasetLayer.Renderers => _renderers;

    /// <summary>
    /// Takes each target's renderer from the layer's definition: the one of the type named for the
    /// target (the CIM class name) when a name is given, else the visible one, else the first the
    /// target has.
    /// </summary>
    Task IInternalNetworkDatasetLayer.InitializeRenderers(string[] defaultRendererTypeNames) => QueuedTask.Run(() =>
    {
      var definition = GetDefinition() as CIMNetworkDatasetLayer;
      var targets = (NDSRendererTarget[])Enum.GetValues(typeof(NDSRendererTarget));
      var renderers = new CIMNetworkDatasetRenderer[targets.Length];
      for (int i = 0; i < targets.Length && definition != null; i++)
      {
        var candidates = GetTargetRenderers(definition, targets[i]);
        string typeName = defaultRendererTypeNames != null && i < defaultRendererTypeNames.Length ? defaultRendererTypeNames[i] : null;
        renderers[i] = !string.IsNullOrEmpty(typeName)
          ? candidates.FirstOrDefault(renderer => renderer.GetType().Name == typeName)
          : candidates.FirstOrDefault(renderer => renderer.Visible) ?? candidates.FirstOrDefault();
      }
      _renderers = renderers;
    });

    void IInternalNetworkDatasetLayer.UninitializeRenderers() => _renderers = null;

    /// <summary>Takes the renderers the engine reports after a change, one XML a target; an empty one leaves the target without a renderer.</summary>
    void IInternalNetworkDatasetLayer.RenderersChanged(string[] updatedRendererXMLs)
    {
      _renderers = updatedRendererXMLs?.Select(xml => string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeXMLEx<CIMNetworkDatasetRenderer>(xml, false)).ToArray();
    }

    /// <summary>The network dataset's data element as the engine reports it in the layer's properties; null when it reports none.</summary>
    Task<DENetworkDataset> IInternalNetworkDatasetLayer.QueryNDDataElement() => QueuedTask.Run(() =>
    {
      object value = GetProperty(LayerProperty.NDDataElement);
      return value is DENetworkDataset dataElement ? dataElement
        : value is string xml && !string.IsNullOrEmpty(xml) ? XmlUtil.DeserializeXMLEx<DENetworkDataset>(xml, false) : null;
    });

    private static CIMNetworkDatasetRenderer[] GetTargetRenderers(CIMNetworkDatasetLayer definition, NDSRendererTarget target)
    {
      CIMNetworkDatasetRenderer targetRenderer = target switch
      {
        NDSRendererTarget.Edges => definition.EdgeRenderer,
        NDSRendererTarget.UserJunctions => definition.JunctionRenderer,
        NDSRendererTarget.SystemJunctions => definition.SystemJunctionRenderer,
        NDSRendererTarget.Turns => definition.TurnRenderer,
        NDSRendererTarget.Traffic => definition.TrafficRenderer,
        NDSRendererTarget.DirtyAreas => definition.DirtyAreaRenderer,
        _ => null
      };
      var restrictionStatusRenderers = (definition.RestrictionStatusRenderers ?? new CIMRestrictionStatusRenderer[0])
        .Where(renderer => renderer != null && renderer.RendererTarget == target);
      return new[] { targetRenderer }.Concat(restrictionStatusRenderers).Where(renderer => renderer != null).ToArray();
    }
  }
}
