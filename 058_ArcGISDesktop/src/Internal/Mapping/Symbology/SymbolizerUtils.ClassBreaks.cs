using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// What the class breaks page asks of a class breaks renderer and of the symbol layer drawing (symbol
  /// level order) of its layer and the group layers above it.
  /// </summary>
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// Puts the symbol into the renderer where the legend index says: the background, excluded or default
    /// symbol, or a break's symbol (or one of its alternate symbols). A legend group above 0 is the
    /// excluded group when the renderer shows one, else the default group.
    /// </summary>
    internal static void ApplySymbolInRenderer(ref CIMClassBreaksRenderer renderer, LegendIndexContainer legendIndex, CIMSymbolReference symbol)
    {
      if (legendIndex.IsBackgroundSymbol)
        renderer.BackgroundSymbol = symbol;
      else if (legendIndex.IsExclusionSymbol || (legendIndex.LegendGroupIndex == 1 && renderer.UseExclusionSymbol))
        renderer.ExclusionSymbol = symbol;
      else if (legendIndex.IsDefaultSymbol || legendIndex.LegendGroupIndex > 0)
        renderer.DefaultSymbol = symbol;
      else if (legendIndex.AlternateSymbolIndex >= 0)
        renderer.Breaks[legendIndex.LegendClassIndex].AlternateSymbols[legendIndex.AlternateSymbolIndex] = symbol;
      else
        renderer.Breaks[legendIndex.LegendClassIndex].Symbol = symbol;
    }

    /// <summary>
    /// Whether the layer or a group layer above it has symbol layers set in a symbol layer drawing, and
    /// whether one of them draws in it.
    /// </summary>
    internal static Task<(bool hasSld, bool hasEnabledSld)> DoesLayerOrParentLayerHaveSldSetupOrEnabled(Layer layer) => QueuedTask.Run(() =>
    {
      bool hasSld = false, hasEnabledSld = false;
      for (var member = layer; member != null; member = member.Parent as Layer)
      {
        var sld = member.GetDefinition() switch
        {
          CIMGeoFeatureLayerBase featureLayer => featureLayer.SymbolLayerDrawing,
          CIMGroupLayer groupLayer => groupLayer.SymbolLayerDrawing,
          _ => null
        };
        hasSld |= sld?.SymbolLayers?.Length > 0;
        hasEnabledSld |= sld?.UseSymbolLayerDrawing == true;
      }
      return (hasSld, hasEnabledSld);
    });

    /// <summary>
    /// The renderer's symbols changed where a symbol layer drawing is set: the layer takes the renderer
    /// and the engine sets its symbol layer drawing anew from the symbol layers the symbols now have.
    /// </summary>
    internal static Task UpdateLayerDefinitionsForSldWhenSymbolLayerAddedOrRemoved(FeatureLayer layer, CIMRenderer renderer, string identifier,
      FeatureRendererType rendererType, List<LegendIndexContainer> legendIndexes, List<string> oldSymbolsXml, List<string> symbolsXml, bool sldEnabled) =>
      QueuedTask.Run(() =>
      {
        if (layer?.GetDefinition() is not CIMGeoFeatureLayerBase definition)
          return;
        definition.Renderer = renderer;
        if (definition.SymbolLayerDrawing != null)
          definition.SymbolLayerDrawing.UseSymbolLayerDrawing = sldEnabled;
        MappingModule.Current.RendererService.RefreshSldFeatureLayer(layer.ProjectID, layer.Map.URI, layer.URI,
          MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(definition), identifier, null);
      });

    /// <summary>
    /// A new sample size changed the range of the classified values: the sliders of the renderer's visual
    /// variables are kept within the range (from the minimum break to the last break's upper bound).
    /// </summary>
    internal static Task<ICIMPayload> UpdateVisualVariableWhenSampleSizeUpdated(Layer layer, ICIMPayload rendererPayload) => QueuedTask.Run(() =>
    {
      var payloadUtil = MappingModule.InternalCoreModule.CIMPayloadUtil;
      var renderer = payloadUtil.Deserialize<CIMClassBreaksRenderer>(rendererPayload);
      if (renderer?.VisualVariables == null || renderer.Breaks == null || renderer.Breaks.Length == 0)
        return rendererPayload;
      double min = renderer.MinimumBreak, max = renderer.Breaks.Last().UpperBound;
      foreach (var authoringInfo in renderer.VisualVariables.Select(v => v.AuthoringInfo).Where(a => a != null))
      {
        authoringInfo.MinSliderValue = System.Math.Min(System.Math.Max(authoringInfo.MinSliderValue, min), max);
        authoringInfo.MaxSliderValue = System.Math.Max(System.Math.Min(authoringInfo.MaxSliderValue, max), min);
      }
      return payloadUtil.Serialize(renderer);
    });
  }
}
