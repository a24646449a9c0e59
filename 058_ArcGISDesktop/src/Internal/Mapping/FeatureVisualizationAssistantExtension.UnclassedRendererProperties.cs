/*
 * Applies a requested set of property changes to a feature layer's unclassed color class-breaks
 * renderer and reports whether the layer was updated. A schema JSON limits which keys of the
 * update JSON are considered. Inside one queued task, each accepted key is either collected into a
 * local variable (fields, symbols, color ramp, normalization, default-symbol settings) or patched
 * straight into the renderer's JSON. The renderer is then rebuilt from that JSON, the collected
 * values are applied over it, and the heading is recomputed. When the field or normalization
 * changes, or the request asks for it, break statistics are queried again and the renderer's color
 * visual variable is replaced; otherwise a new color ramp alone is applied through the renderer
 * service. The result goes to UpdateVisualVariablesAndSetRenderer, and any failure or a request
 * that changes nothing yields an error result.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Mapping.MappingModule;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Any exception, including bad JSON or a layer without a class-breaks renderer, is caught and
    /// turned into the failure result naming the layer; success returns whatever
    /// UpdateVisualVariablesAndSetRenderer returns.
    /// </summary>
    static async Task<AIFunctionResult> UpdateUnclassedRendererProperties(FeatureLayer layer, string rendererSchemaJSON, string updatedRendererPropertiesJSON, string fullUserRequest, string visualVariablePartOfUserRequest)
    {
      // Set inside the queued lambda and read after it; the catch resets it so an exception always
      // ends in the failure result.
      bool updated = false;
      try
      {
        // Parse throws on malformed JSON and AsObject throws on a non-object, both landing in the
        // catch; an empty object fails at once without touching the layer.
        var parsedUpdatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
        if (parsedUpdatedProperties.Count == 0)
          return new AIFunctionError(
                   string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name),
          ""); ;

        // Only the schema's keys are used, so update keys missing from the schema are ignored; the
        // schema's values are never read.
        var schemaObj = JsonNode.Parse(rendererSchemaJSON).AsObject();
        var properties = new HashSet<string>();
        foreach (var schemaObjItem in schemaObj)
          properties.Add(schemaObjItem.Key);

        // These locals are captured by the lambda and applied only after the renderer is rebuilt
        // from JSON, so values set through them win over anything written by the JSON patch.
        CIMClassBreaksRenderer updatedRenderer = null;

        CIMSymbol updatedDefaultSymbol = null;
        CIMSymbol upatedExclusionSymbol = null;
        CIMSymbol updatedTemplateSymbol = null;
        DataNormalizationMethod? updatedDataNormalizationMethod = null;
        string updatedBreakLabel = null;
        CIMColorRamp updatedColorRamp = null;
        // An empty string means the field is left unchanged; it is set only when a requested field
        // matched one on the layer.
        var updatedClassificationField = string.Empty;
        var updatedNormalizationField = string.Empty;
        bool useDefaultSymbol = false;
        var defaultLabel = string.Empty;

        // All CIM reads and writes run inside this queued task, and the lambda is async so symbol
        // and color ramp lookups can be awaited within it.
        await QueuedTask.Run(async () =>
        {
          // Queried at most once, only when a field or normalization field is requested; it stays
          // null otherwise, and the heading code then falls back to the raw field name.
          FieldDescription[] fieldInfos = null;
          // A renderer that is not a CIMClassBreaksRenderer gives null here, and the next line
          // then throws into the outer catch.
          updatedRenderer = layer.GetRenderer() as CIMClassBreaksRenderer;
          var rendererJSON = updatedRenderer.ToJson();
          useDefaultSymbol = updatedRenderer.UseDefaultSymbol;
          defaultLabel = updatedRenderer.DefaultLabel;
          bool regenBreaks;
          foreach (var property in properties)
          {
            // Only schema keys present in the update are handled, and a JSON null value is skipped
            // as if the key were absent.
            if (parsedUpdatedProperties.ContainsKey(property))
            {
              var updatedPropertyJSONNode = parsedUpdatedProperties[property];
              if (updatedPropertyJSONNode == null)
                continue;

              // Keys are matched ignoring case, so "Field" and "field" take the same branch.
              if (string.Compare(property, "field", true) == 0)
              {
                var classificationFieldFromRequest = updatedPropertyJSONNode.ToString();
                if (!string.IsNullOrEmpty(classificationFieldFromRequest))
                {
                  if (fieldInfos == null)
                    fieldInfos = layer.QueryLayerFieldInfo();

                  // An exact alias or name match wins. Otherwise the first field whose alias or name
                  // contains the requested text wins. For example, "pop" matches whichever of
                  // POP2010 or POPDENSITY comes first.
                  FieldDescription newClassificationField = FindRequestedField(fieldInfos, classificationFieldFromRequest);
                  // A requested name matching no field leaves the classification field unchanged
                  // instead of failing.
                  if (newClassificationField != null)
                    updatedClassificationField = newClassificationField.Name;
                }
              }
              else if (string.Compare(property, "normalizationField", true) == 0)
              {
                var normFieldFromRequest = updatedPropertyJSONNode.ToString();
                if (!string.IsNullOrEmpty(normFieldFromRequest))
                {
                  if (fieldInfos == null)
                    fieldInfos = layer.QueryLayerFieldInfo();

                  FieldDescription normalizationField = FindRequestedField(fieldInfos, normFieldFromRequest);
                  if (normalizationField != null)
                    updatedNormalizationField = normalizationField.Name;
                }
              }
              else if (string.Compare(property, "useOutOfRangeSymbol", true) == 0)//out of range symbol
              {
                // The useOutOfRangeSymbol key sets the renderer's DefaultSymbol; the current
                // symbol, if any, is passed in together with the full request text.
                var newDefaultSymbol = await GetCIMSymbolFromJsonNode(updatedPropertyJSONNode,
                  updatedRenderer.DefaultSymbol?.Symbol, fullUserRequest, layer, false);
                updatedDefaultSymbol = newDefaultSymbol;
              }
              else if (string.Compare(property, "exclusionSymbol", true) == 0)//no data symbol
              {
                var newExcludeSymbol = await GetCIMSymbolFromJsonNode(updatedPropertyJSONNode,
                  updatedRenderer.ExclusionSymbol?.Symbol, fullUserRequest, layer, false);
                upatedExclusionSymbol = newExcludeSymbol;
              }
              else if (string.Compare(property, "colorRamp", true) == 0)
              {
                // The node's value is not used; the ramp is built from the full user request text.
                updatedColorRamp = await ParseAndCreateColorRamp(fullUserRequest);
              }
              else if (string.Compare(property, "normalizationType", true) == 0)
              {
                var normalizationType = updatedPropertyJSONNode.ToString();
                // The first matching word wins, so order matters: "log of total" gives Log, and
                // "percent by field" gives ByField; text matching none leaves the normalization
                // unchanged.
                if (normalizationType.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                {
                  updatedDataNormalizationMethod = DataNormalizationMethod.Nothing;
                }
                else if (normalizationType.Contains("field", StringComparison.OrdinalIgnoreCase))
                {
                  updatedDataNormalizationMethod = DataNormalizationMethod.ByField;
                }
                else if (normalizationType.Contains("log", StringComparison.OrdinalIgnoreCase))
                {
                  updatedDataNormalizationMethod = DataNormalizationMethod.Log;
                }
                else if (normalizationType.Contains("percent", StringComparison.OrdinalIgnoreCase) ||
                        normalizationType.Contains("total", StringComparison.OrdinalIgnoreCase))
                {
                  updatedDataNormalizationMethod = DataNormalizationMethod.PercentOfTotal;
                }
              }
              else if (string.Compare(property, "templateSymbol", true) == 0 &&
                       updatedRenderer.Breaks != null && updatedRenderer.Breaks.Length > 0)//sym to apply to all classes
              {
                var newSym = await GetCIMSymbolFromJsonNode(updatedPropertyJSONNode,
                  updatedRenderer.Breaks[0].Symbol?.Symbol, fullUserRequest, layer, true);
                updatedTemplateSymbol = newSym;
              }
              else if (string.Compare(property, "useDefaultSymbol", true) == 0)
              {
                // GetValue throws if the node is not a JSON boolean, which ends in the failure
                // result.
                useDefaultSymbol = updatedPropertyJSONNode.GetValue<bool>();
              }
              else if (string.Compare(property, "defaultLabel", true) == 0)
              {
                defaultLabel = updatedPropertyJSONNode.GetValue<string>();
              }
              else
              {
                // Every other schema key is copied straight into the renderer JSON and counts as a
                // change.
                rendererJSON = UpdateJsonProperty(rendererJSON, property, updatedPropertyJSONNode);
                updated = true;
              }
            }
          }
          // Rebuilt unconditionally, so UseDefaultSymbol and DefaultLabel are always overwritten.
          // They keep the renderer's current values when the request does not set them.
          updatedRenderer = CIMClassBreaksRenderer.FromJson(rendererJSON);
          updatedRenderer.UseDefaultSymbol = useDefaultSymbol;
          updatedRenderer.DefaultLabel = defaultLabel;

          // The request decides whether breaks are regenerated; a changed classification or
          // normalization field below forces it.
          regenBreaks = RegenerateBreaks(parsedUpdatedProperties);
          // This comparison is case-sensitive, so a field differing only in case still counts as a
          // change.
          if (!string.IsNullOrEmpty(updatedClassificationField) &&
            string.Compare(updatedClassificationField, updatedRenderer.Field) != 0)
          {
            updatedRenderer.Field = updatedClassificationField;
            // fieldInfos is non-null here, because updatedClassificationField is only set after
            // the field list was queried; alias is tried before name for the heading.
            var classificationField = fieldInfos?.FirstOrDefault(val =>
                                        string.Compare(val.DatabaseField.AliasName, updatedClassificationField, true) == 0);
            if(classificationField == null)
            {
              classificationField = fieldInfos?.FirstOrDefault(val =>
                                        string.Compare(val.DatabaseField.Name, updatedClassificationField, true) == 0);
            }
            updatedRenderer.Heading = classificationField.Alias;
            regenBreaks = true;
            updated = true;
          }
          if (!string.IsNullOrEmpty(updatedNormalizationField) &&
              string.Compare(updatedNormalizationField, updatedRenderer.NormalizationField) != 0)
          {
            updatedRenderer.NormalizationField = updatedNormalizationField;
            // Choosing a normalization field always switches the type to ByField, though a
            // requested normalizationType still overrides it further down.
            updatedRenderer.NormalizationType = DataNormalizationMethod.ByField;
            regenBreaks = true;
            updated = true;
          }
          // This uses the requested normalization type when one is given, so the heading describes
          // the method that is applied further down. Earlier normalization text is removed first.
          var previousHeading = updatedRenderer.Heading;
          updatedRenderer.Heading = StripNormalizationHeading(updatedRenderer.Heading);
          // For example, heading "Pop" with ByField on a field aliased "Area" becomes "Pop" plus
          // the ByField text plus "Area"; on a later run the strip returns it to "Pop" first, so
          // the suffix is not repeated. Nothing keeps the stripped heading without setting
          // updated.
          switch (updatedDataNormalizationMethod ?? updatedRenderer.NormalizationType)
          {
            case DataNormalizationMethod.ByField:
              {
                FieldDescription normalizationField = null;
                if (fieldInfos != null)
                {
                  normalizationField = fieldInfos.FirstOrDefault(val =>
                                                String.Compare(val.DatabaseField.AliasName, updatedRenderer.NormalizationField, true) == 0);
                  if (normalizationField == null)
                  {
                    normalizationField = fieldInfos.FirstOrDefault(val =>
                                                string.Compare(val.DatabaseField.Name, updatedRenderer.NormalizationField, true) == 0);
                  }
                }
                // The normalization suffix is appended to the heading, from which any earlier
                // normalization text was removed above.
                updatedRenderer.Heading = updatedRenderer.Heading + SymbolizerRes.ClassBreaksNormalizeByField +
                                                (normalizationField == null ? updatedRenderer.NormalizationField : normalizationField.Alias);
                updated |= updatedRenderer.Heading != previousHeading;
                break;
              }
            case DataNormalizationMethod.Log:
              {
                // Log text goes in front of the heading while percent text goes after it, matching
                // where StripNormalizationHeading looks for each.
                updatedRenderer.Heading = SymbolizerRes.ClassBreaksNormalizeByLog + updatedRenderer.Heading;
                updated |= updatedRenderer.Heading != previousHeading;
                break;
              }
            case DataNormalizationMethod.PercentOfTotal:
              {
                updatedRenderer.Heading = updatedRenderer.Heading + SymbolizerRes.ClassBreaksNormalizeByPercent;
                updated |= updatedRenderer.Heading != previousHeading;
                break;
              }
            default: break;
          }
          if (updatedDefaultSymbol != null)
          {
            // A missing symbol reference is created first so the new symbol has somewhere to go.
            if (updatedRenderer.DefaultSymbol == null)
              updatedRenderer.DefaultSymbol = new CIMSymbolReference();

            updatedRenderer.DefaultSymbol.Symbol = updatedDefaultSymbol;
            updated = true;
          }
          if (upatedExclusionSymbol != null)
          {
            if (updatedRenderer.ExclusionSymbol == null)
              updatedRenderer.ExclusionSymbol = new CIMSymbolReference();
            updatedRenderer.ExclusionSymbol.Symbol = upatedExclusionSymbol;
            updated = true;
          }
          if (updatedTemplateSymbol != null)
          {
            // Breaks[0] exists here, because a template symbol is only collected when the renderer
            // had at least one break; only the first break's symbol is set.
            if (updatedRenderer.Breaks[0].Symbol == null)
              updatedRenderer.Breaks[0].Symbol = new CIMSymbolReference();

            updatedRenderer.Breaks[0].Symbol.Symbol = updatedTemplateSymbol;
            updated = true;
          }
          if (updatedDataNormalizationMethod.HasValue)
          {
            // Assigned after the heading switch, which already used this value through the ??
            // fallback, so the heading and the type agree.
            updatedRenderer.NormalizationType = updatedDataNormalizationMethod.Value;
            updated = true;
          }
          if (!string.IsNullOrEmpty(updatedBreakLabel))
          {
            updatedRenderer.Breaks[0].Label = updatedBreakLabel;
            updated = true;
          }
          if (updatedColorRamp != null)
          {
            updatedRenderer.ColorRamp = updatedColorRamp;
            updated = true;
          }

          if (regenBreaks)
          {
            // An expression, when present, is used and breakField is left empty; the field is used
            // only without one. The bin count falls back to 10 when the renderer has no
            // AuthoringInfo.
            var classBreaksArg = new GenerateClassBreaksArgs
            {
              breakExpression = updatedRenderer.ValueExpressionInfo != null ? updatedRenderer.ValueExpressionInfo.Expression : string.Empty,
              breakField = string.IsNullOrEmpty(updatedRenderer.ValueExpressionInfo?.Expression) ? updatedRenderer.Field : string.Empty,
              expressionTypeIsArcade = true,
              cimClassBreakType = Convert.ToInt32(ClassBreakType.UnclassedColor),
              cimClassificationMethod = Convert.ToInt32(ClassificationMethod.StandardDeviation),
              colorRampXML = XmlUtil.SerializeCartoXObject(updatedRenderer.ColorRamp),
              layerURI = layer.URI,
              mapURI = layer.Map.URI,
              cimDataNormalizationMethod = Convert.ToInt32(updatedRenderer.NormalizationType),
              normalizationField = updatedRenderer.NormalizationField,
              repositoryID = layer.ProjectID,
              sampleSize = updatedRenderer.SampleSize,
              activeMapViewScale = SymbolizerUtils.GetMapScale(),
              rendererTarget = RendererTarget.Default,
              minimumSymbolSize = 0,
              maximumSymbolSize = 0,
              requestedNumberOfBreaksOrHistogramBins = updatedRenderer.AuthoringInfo != null ? updatedRenderer.AuthoringInfo.NumberOfHistogramBins : 10,
              definedIntervalSize = 0,
              standardDeviationIntervalSize = 1
            };

            // A null payload skips the statistics update, so the renderer keeps its old range and
            // this block does not mark a change.
            var payload = MappingModule.Current.RendererService.QueryLayerClassBreaks(ref classBreaksArg);
            if (payload != null)
            {
              var stats = payload.GetStatistics();
              var minVal = stats.GetMinimumBreak();
              var maxVal = stats.GetMaximumBreak();
              // The label starts as the plain text of the maximum, e.g. "1234.5", and is replaced
              // by a formatted string only when the service returns a number format.
              var formattedLabel = Convert.ToString(maxVal);
              var numberFormat = payload.GetNumberFormatXML();
              if (!string.IsNullOrEmpty(numberFormat))
                formattedLabel = MappingModule.Current.MapAuthoringService.QueryFormattedStringFromNumberFormat(numberFormat, maxVal);

              // The new color variable spans the queried minimum to maximum break and takes the
              // renderer's ramp, normalization and polygon color target.
              CIMColorVisualVariable updatedVariable = new CIMColorVisualVariable
              {
                MinValue = minVal,
                MaxValue = maxVal,
                ColorRamp = updatedRenderer.ColorRamp,
                NormalizationField = updatedRenderer.NormalizationField,
                NormalizationType = updatedRenderer.NormalizationType,
                ValueExpressionInfo = updatedRenderer.ValueExpressionInfo,
                PolygonSymbolColorTarget = updatedRenderer.PolygonSymbolColorTarget
              };
              if (updatedVariable.ValueExpressionInfo == null)
              {
                // Layers on a relationship query table need an aggregation function in the
                // generated Arcade expression.
                var requiresAggregationFunc = ((IInternalMapMember)layer).DataConnection is CIMRelQueryTableDataConnection;
                updatedVariable.ValueExpressionInfo = new CIMExpressionInfo
                {
                  Expression = SymbolizerUtils.MakeArcadeExpressionFromFieldName(updatedRenderer.Field, requiresAggregationFunc),
                  Title = SymbolizerRes.FormatCustom
                };
              }
              // The new color variable goes first; any existing color variables are dropped and
              // the others are kept in their order.
              if (updatedRenderer.VisualVariables != null)
              {
                IList<CIMVisualVariable> newVariables = new List<CIMVisualVariable>();
                newVariables.Add(updatedVariable);
                foreach (var variable in updatedRenderer.VisualVariables)
                {
                  if (variable is CIMColorVisualVariable)//replace
                    continue;
                  newVariables.Add(variable);
                }
                updatedRenderer.VisualVariables = newVariables.ToArray<CIMVisualVariable>();
              }
              else
                updatedRenderer.VisualVariables = new CIMVisualVariable[1] { updatedVariable };

              // The renderer's first break is given the new maximum as its upper bound and its
              // formatted label.
              updatedRenderer.Breaks[0].UpperBound = maxVal;
              updatedRenderer.Breaks[0].Label = formattedLabel;

              updated = true;
            }
          }
          else if (updatedColorRamp != null)
          {
            // Without regeneration, a new ramp is applied by the renderer service to the whole
            // renderer through an XML round trip, and the deserialized renderer replaces the
            // current one.
            var colorRampResult = MappingModule.Current.RendererService.ApplyColorSchemeToRenderer(
              InternalCoreModule.CIMPayloadUtil.Serialize(updatedColorRamp, CIMPayloadFormat.Xml),
              InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.Xml),
              updatedRenderer.PolygonSymbolColorTarget);
            updatedRenderer = InternalCoreModule.CIMPayloadUtil.Deserialize<CIMClassBreaksRenderer>(colorRampResult);
            updated = true;
          }
        });
        // A visual-variable request is handed on even when nothing else changed, since that call
        // may still update the renderer.
        if (!string.IsNullOrEmpty(visualVariablePartOfUserRequest) || updated)
          return await UpdateVisualVariablesAndSetRenderer(layer, updatedRenderer, visualVariablePartOfUserRequest);
      }
      catch
      {
        // Every exception is swallowed here and reported only as the generic failure naming the
        // layer.
        updated = false;
      }
      if (!updated)
        return new AIFunctionError(
            string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name),
            "");
      return new AIFunctionResult(
                 string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name), false);
    }

    // The field whose alias or name is the requested text (case ignored); otherwise the first field
    // whose alias or name contains it, or null.
    private static FieldDescription FindRequestedField(FieldDescription[] fieldInfos, string requested) =>
      fieldInfos.FirstOrDefault(x => string.Compare(x.Alias, requested, true) == 0 || string.Compare(x.Name, requested, true) == 0) ??
      fieldInfos.FirstOrDefault(x => x.Alias.Contains(requested, StringComparison.OrdinalIgnoreCase) || x.Name.Contains(requested, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Removes every leading log prefix, everything from the first by-field marker onward, and
    /// every trailing percent suffix. For example, log text + log text + "Pop" + by-field text +
    /// "Area" becomes "Pop". Each marker is skipped when empty, since StartsWith or EndsWith with
    /// an empty string is always true and the loops would never end.
    /// </summary>
    private static string StripNormalizationHeading(string heading)
    {
      if (string.IsNullOrEmpty(heading))
        return heading;
      var byLog = SymbolizerRes.ClassBreaksNormalizeByLog;
      while (!string.IsNullOrEmpty(byLog) && heading.StartsWith(byLog, StringComparison.Ordinal))
        heading = heading.Substring(byLog.Length);
      var byField = SymbolizerRes.ClassBreaksNormalizeByField;
      var index = string.IsNullOrEmpty(byField) ? -1 : heading.IndexOf(byField, StringComparison.Ordinal);
      if (index >= 0)
        heading = heading.Substring(0, index);
      var byPercent = SymbolizerRes.ClassBreaksNormalizeByPercent;
      while (!string.IsNullOrEmpty(byPercent) && heading.EndsWith(byPercent, StringComparison.Ordinal))
        heading = heading.Substring(0, heading.Length - byPercent.Length);
      return heading;
    }
  }
}
