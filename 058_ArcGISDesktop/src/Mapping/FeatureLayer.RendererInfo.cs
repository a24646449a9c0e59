/*
 * Reads and writes a feature layer's renderers through its CIM geo feature layer definition, with
 * one renderer slot for each renderer target. A read picks the slot for the target: the main
 * renderer, previous observations, track lines, or the visualization renderer of a binning or
 * clustering feature reduction. A write puts a renderer in the matching slot and then writes the
 * whole definition back to the layer. The async members run these steps through QueuedTask. The
 * remaining members report tracking and representation facts, falling back to false, zero, null or
 * an empty array when the definition or the engine property is absent.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The symbology pane's renderer pages read and set the layer's renderers, one a renderer target, through its CIM definition.</summary>
  public partial class FeatureLayer : IInternalFeatureRendererInfo
  {
    /// <summary>
    /// Null when the layer's definition is not a geo feature layer definition, so every reader
    /// below must handle null.
    /// </summary>
    private CIMGeoFeatureLayerBase GeoDefinition => GetDefinition() as CIMGeoFeatureLayerBase;

    public CIMRenderer GetRendererWorkerThread(RendererTarget target = RendererTarget.Default)
    {
      var def = GeoDefinition;
      switch (target)
      {
        case RendererTarget.PreviousObservations: return def?.PreviousObservationsRenderer;
        case RendererTarget.TrackLines: return def?.TrackLinesRenderer;
        // A definition whose feature reduction is not binning, or is missing, yields null here
        // instead of throwing.
        case RendererTarget.Bins: return (def?.FeatureReduction as CIMBinningFeatureReduction)?.Visualization?.Renderer;
        case RendererTarget.Clusters: return (def?.FeatureReduction as CIMClusteringFeatureReduction)?.Visualization?.Renderer;
        // Default and any target not listed above read the main renderer.
        default: return def?.Renderer;
      }
    }

    private void SetRendererWorkerThread(CIMRenderer renderer, RendererTarget target)
    {
      // With no geo definition the renderer is dropped and nothing is written back.
      if (GeoDefinition is not CIMGeoFeatureLayerBase def)
        return;
      switch (target)
      {
        case RendererTarget.PreviousObservations: def.PreviousObservationsRenderer = renderer; break;
        case RendererTarget.TrackLines: def.TrackLinesRenderer = renderer; break;
        case RendererTarget.Bins: case RendererTarget.Clusters:
          // Takes the visualization of whichever reduction the definition holds, binning first and
          // then clustering, so either of these two targets writes into that one visualization.
          var visualization = (def.FeatureReduction as CIMBinningFeatureReduction)?.Visualization ?? (def.FeatureReduction as CIMClusteringFeatureReduction)?.Visualization;
          // With no reduction visualization the method returns before writing the definition back.
          if (visualization == null)
            return;
          visualization.Renderer = renderer;
          break;
        default: def.Renderer = renderer; break;
      }
      // Only the paths that changed a slot reach this call, which pushes the edited definition to
      // the layer.
      SetDefinition(def);
    }

    /// <summary>The renderer that the definition makes for the layer at the map's scale; the layer keeps its own renderer.</summary>
    public CIMRenderer CreateRenderer(RendererDefinition rendererDefinition) =>
      MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMRenderer>(MappingModule.Current.RendererService.CreateFeatureLayerRenderer(
        ProjectID, Map.URI, URI, rendererDefinition.GetProperties(), false, SymbolizerUtils.GetMapScale(), RendererTarget.Default));

    /// <summary>
    /// Runs the read on QueuedTask's worker thread.
    /// </summary>
    public Task<CIMRenderer> GetRendererAsync(RendererTarget target = RendererTarget.Default) => QueuedTask.Run(() => GetRendererWorkerThread(target));

    /// <summary>
    /// This method always writes the main renderer; other targets are set through
    /// OnLayerRendererChanged.
    /// </summary>
    public Task SetRendererAsync(CIMRenderer updatedRenderer) => QueuedTask.Run(() => SetRendererWorkerThread(updatedRenderer, RendererTarget.Default));

    /// <summary>
    /// A null renderer, for example a missing bins slot, is passed to SymbolizerUtils as it is.
    /// </summary>
    public FeatureRendererType GetRendererType(RendererTarget target = RendererTarget.Default) => SymbolizerUtils.GetRendererType(GetRendererWorkerThread(target));

    // Track lines draw as lines, bins as polygons and clusters as points, whatever the features are.
    public mitaDorType GetShapeType(RendererTarget target = RendererTarget.Default) => target switch
    {
      RendererTarget.TrackLines => mitaDorType.mitaDorPolyline,
      RendererTarget.Bins => mitaDorType.mitaDorPolygon,
      RendererTarget.Clusters => mitaDorType.mitaDorPoint,
      _ => ShapeType,
    };

    public string CurrentRepresentationClassName => GetProperty(LayerProperty.CurrentRepresentationClassName) as string;

    /// <summary>
    /// Any value that is not a string array gives an empty array, never null.
    /// </summary>
    public string[] RepresentationClassNames => GetProperty(LayerProperty.RepresentationClassNames) as string[] ?? Array.Empty<string>();

    // The pane has pages for every renderer type it knows.
    public bool IsRendererSupported(FeatureRendererType featureRendererType, RendererTarget target) => featureRendererType != FeatureRendererType.UnknownRenderer;

    /// <summary>
    /// Parses the payload's XML into a CIM object and, on the worker thread, places it in the
    /// target's slot as a renderer.
    /// </summary>
    public Task OnLayerRendererChanged(ICIMPayload updatedSymbolizerPayload, string identifier, RendererTarget target) =>
      QueuedTask.Run(() => SetRendererWorkerThread(XmlUtil.DeserializeCIMObject(updatedSymbolizerPayload.GetXMLString()) as CIMRenderer, target));

    public bool UsesRealWorldSymbolSizes => GeoDefinition?.UseRealWorldSymbolSizes ?? false;

    public string TrackIdFieldName => GetProperty(LayerProperty.TrackIdFieldName) as string;

    /// <summary>
    /// Zero when the layer has no geo definition.
    /// </summary>
    public int PreviousObservationsCount => GeoDefinition?.PreviousObservationsCount ?? 0;

    public bool ShowPreviousObservations => GeoDefinition?.ShowPreviousObservations ?? false;

    public bool ShowTrackLines => GeoDefinition?.ShowTracks ?? false;

    /// <summary>
    /// Only a reported boolean true counts; a missing value or one of another type counts as false.
    /// </summary>
    public bool HasNonSpatialTracks => GetProperty(LayerProperty.HasNonSpatialTracks) is bool b && b;

    public FeatureLayerAggregationType SelectedFeatureAggregationType => AggregationType;
  }
}
