using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class FeatureVisualizationAssistantExtension
  {
    // The updated properties that change how the data is classed, so the breaks are made again.
    private static readonly string[] _classificationProperties = ["classificationMethod", "numberOfBreaks", "normalizationType", "normalizationField", "sampleSize", "showClassGaps"];

    /// <summary>
    /// The symbol that a symbol node of the assistant's answer describes: the style item it names (else a copy of the
    /// current symbol) with the fill color, outline color and size it gives; null when there is neither.
    /// </summary>
    private static async Task<CIMSymbol> GetCIMSymbolFromJsonNode(JsonNode symbolNode, CIMSymbol currentSymbol, string fullUserRequest, FeatureLayer layer, bool classSymbol)
    {
      var (symbol, size, fillColor, outlineColor) = await GetSymbolPropertiesFromJsonNode(symbolNode, fullUserRequest, layer);
      symbol ??= currentSymbol?.Clone();
      if (symbol == null)
        return null;
      if (fillColor != null)
        SymbolUtil.ApplySymbolColor(symbol, false, fillColor);
      if (outlineColor != null)
        SymbolUtil.ApplySymbolColor(symbol, true, outlineColor);
      if (size.HasValue)
        SymbolUtil.ApplySymbolSize(symbol, size.Value);
      return symbol;
    }

    /// <summary>
    /// What a symbol node gives: the symbol of the style item it names ("styleItem"), its size ("size"), fill and outline
    /// colors ("fillColor", "outlineColor": red, green, blue and alpha). A node of plain text is a description of the
    /// symbol, which the assistant reads as it reads a request's symbol.
    /// </summary>
    private static async Task<(CIMSymbol, double?, CIMColor, CIMColor)> GetSymbolPropertiesFromJsonNode(JsonNode symbolNode, string fullUserRequest, FeatureLayer layer)
    {
      if (symbolNode is JsonValue description && description.TryGetValue(out string text))
      {
        var (parsedFill, parsedOutline, parsedSize) = await ParseSymbolProperties(text);
        return (null, parsedSize, parsedFill, parsedOutline);
      }
      if (symbolNode is not JsonObject properties)
        return (null, null, null, null);

      CIMSymbol symbol = null;
      if (properties["styleItem"] is JsonObject styleItemNode)
      {
        var styleItem = styleItemNode.Deserialize<StylesAssistantExtension.AIStyleItemInformation>(new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        symbol = await QueuedTask.Run(() => StylesAssistantExtension.GetSymbolFromStyleItemInformation(styleItem, null, null, null));
      }
      double? size = properties["size"] is JsonValue sizeValue && sizeValue.TryGetValue(out double number) ? number : null;
      return (symbol, size, ReadColor(properties["fillColor"]), ReadColor(properties["outlineColor"]));
    }

    // A color given as red, green, blue and alpha; null for anything else.
    private static CIMColor ReadColor(JsonNode colorNode)
    {
      try
      {
        if (colorNode is JsonArray rgba && rgba.Count >= 4)
          return ColorFactory.Instance.CreateRGBColor(rgba[0].GetValue<double>(), rgba[1].GetValue<double>(), rgba[2].GetValue<double>(), rgba[3].GetValue<double>());
      }
      catch { }
      return null;
    }

    /// <summary>The renderer's JSON with the property (named in any case) set to the value.</summary>
    private static string UpdateJsonProperty(string rendererJSON, string property, JsonNode value)
    {
      var renderer = JsonNode.Parse(rendererJSON).AsObject();
      string key = renderer.Select(pair => pair.Key).FirstOrDefault(name => string.Equals(name, property, StringComparison.OrdinalIgnoreCase)) ?? property;
      renderer[key] = value?.DeepClone();
      return renderer.ToJsonString();
    }

    /// <summary>Whether the updated properties change how the data is classed, so that the breaks are made again.</summary>
    private static bool RegenerateBreaks(JsonObject updatedProperties) =>
      updatedProperties.Any(pair => pair.Value != null && _classificationProperties.Contains(pair.Key, StringComparer.OrdinalIgnoreCase));

    /// <summary>The group index, class index and class of the renderer's class of the label (case ignored); -1, -1 and null for none.</summary>
    private static (int, int, CIMUniqueValueClass) FindCIMUVClassBasedOnLabel(CIMUniqueValueRenderer renderer, string label)
    {
      for (int group = 0; group < (renderer?.Groups?.Length ?? 0); group++)
      {
        var classes = renderer.Groups[group].Classes ?? [];
        for (int index = 0; index < classes.Length; index++)
        {
          if (string.Equals(classes[index].Label, label, StringComparison.OrdinalIgnoreCase))
            return (group, index, classes[index]);
        }
      }
      return (-1, -1, null);
    }

    /// <summary>The "none" entry of a field picker: no field.</summary>
    private static bool IsNoneField(string field) =>
      string.Equals(field, "none", StringComparison.OrdinalIgnoreCase) || string.Equals(field, SymbolizerAttributeDrivenViewModel.NONE, StringComparison.OrdinalIgnoreCase);

    /// <summary>The "random" entry of a field picker: values drawn at random.</summary>
    private static bool IsRandomField(string field) => string.Equals(field, "random", StringComparison.OrdinalIgnoreCase);

    // The layer's field of that name or alias (case ignored).
    private static AIFieldInformation FindField(AIFieldInformation[] fieldInfos, string field) =>
      fieldInfos?.FirstOrDefault(info => string.Equals(info.Name, field, StringComparison.OrdinalIgnoreCase))
      ?? fieldInfos?.FirstOrDefault(info => string.Equals(info.Alias, field, StringComparison.OrdinalIgnoreCase));

    /// <summary>Whether every field is one of the layer's, and numeric for a renderer that classes or counts values (all but unique values).</summary>
    private static bool CheckFieldCompatibilityForRenderer(AIFieldInformation[] fieldInfos, FeatureRendererType rendererType, List<string> fields) =>
      fields.All(field => FindField(fieldInfos, field) is { } info && (rendererType == FeatureRendererType.UniqueValueRenderer || info.IsNumeric));

    /// <summary>Whether a visual variable can be driven by the field: none, random, or a numeric field of the layer.</summary>
    private static bool CheckFieldCompatibilityForVisualVariables(AIFieldInformation[] fieldInfos, string field) =>
      IsNoneField(field) || IsRandomField(field) || FindField(fieldInfos, field)?.IsNumeric == true;

    /// <summary>
    /// Applies the updated properties named in the schema to the layer's heat map renderer (its color ramp from the
    /// assistant's ramp parsing); an error when nothing changed or any step fails.
    /// </summary>
    private static async Task<AIFunctionResult> UpdateHeatMapRendererProperties(FeatureLayer layer, string rendererSchemaJSON, string updatedRendererPropertiesJSON, string fullUserRequest)
    {
      bool updated = false;
      try
      {
        var parsedUpdatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
        if (parsedUpdatedProperties.Count == 0)
          return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");

        var properties = JsonNode.Parse(rendererSchemaJSON).AsObject().Select(pair => pair.Key).ToHashSet();
        CIMColorRamp updatedColorRamp = null;
        if (parsedUpdatedProperties.FirstOrDefault(pair => string.Equals(pair.Key, "colorRamp", StringComparison.OrdinalIgnoreCase)).Value is { } colorRampNode)
          updatedColorRamp = await ParseAndCreateColorRamp(colorRampNode.ToString());

        await QueuedTask.Run(() =>
        {
          var updatedRenderer = layer.GetRenderer() as CIMHeatMapRenderer;
          var rendererJSON = updatedRenderer.ToJson(null);
          foreach (string name in properties)
          {
            if (string.Equals(name, "colorRamp", StringComparison.OrdinalIgnoreCase) || !parsedUpdatedProperties.ContainsKey(name) || parsedUpdatedProperties[name] == null)
              continue;
            rendererJSON = UpdateJsonProperty(rendererJSON, name, parsedUpdatedProperties[name]);
            updated = true;
          }
          updatedRenderer = CIMHeatMapRenderer.FromJson(rendererJSON);
          if (updatedColorRamp != null)
          {
            updatedRenderer.ColorScheme = updatedColorRamp;
            updated = true;
          }
          if (updated)
            layer.SetRenderer(updatedRenderer);
        });
      }
      catch
      {
        updated = false;
      }

      if (!updated)
        return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
      return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name), false);
    }
  }
}
