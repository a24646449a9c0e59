/*
 * Both methods apply a set of requested property changes to a feature layer's current renderer:
 * one for a proportional symbol renderer, one for a dot density renderer. Each reads the allowed
 * property names from a schema JSON, parses the requested values, and does the work on the queued
 * task because it reads and rebuilds CIM objects. Some properties get dedicated handling, such as
 * fields, symbols, colour ramps and normalization. Every other property is patched into the
 * renderer's JSON through UpdateJsonProperty, and the renderer is then rebuilt from that JSON
 * before the typed values are applied on top. The proportional path passes its result to
 * UpdateVisualVariablesAndSetRenderer, while the dot density path rebuilds the dot symbol and
 * calls SetRenderer itself; both report failure on empty input or any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// Returns a failure result when nothing changed or something threw. Otherwise it returns
        /// whatever UpdateVisualVariablesAndSetRenderer returns, so this method never writes the
        /// renderer to the layer itself. visualVariablePartOfUserRequest is forwarded untouched,
        /// and fullUserRequest feeds symbol and colour ramp creation.
        /// </summary>
        private static async Task<AIFunctionResult> UpdateProportionalRendererProperties(FeatureLayer layer,
            string rendererSchemaJSON, string updatedRendererPropertiesJSON,
            string fullUserRequest, string visualVariablePartOfUserRequest)
        {
            // Declared outside the queued lambda because the lambda assigns it and the code after
            // the await hands it on. updated is also written inside the lambda and read
            // afterwards.
            CIMProportionalRenderer updatedRenderer = null;
            bool updated = false;
            try
            {
                // Malformed JSON, or a top-level value that is not an object, throws here and ends
                // in the catch with the failure result. An empty object returns failure before the
                // layer is read.
                JsonObject parsedUpdatedProperties = JsonObject.Parse(updatedRendererPropertiesJSON).AsObject();
                if (parsedUpdatedProperties.Count == 0)
                {
                    return new AIFunctionError(string.Format(
                        AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
                }
                // Only the schema's keys are collected, so the schema decides which requested
                // properties are even looked at. A key that appears in the request but not in the
                // schema is silently ignored.
                var schemaJSON = JsonObject.Parse(rendererSchemaJSON).AsObject();
                System.Collections.Generic.HashSet<string> properties = new System.Collections.Generic.HashSet<string>();
                foreach (var nextProperty in schemaJSON)
                {
                    properties.Add(nextProperty.Key);
                }
                updatedRenderer = null;
                // Every change is first collected into the local variables below and applied only
                // after the loop. This way the generic JSON patches can be applied and the
                // renderer rebuilt from JSON before the typed setters run, and those setters are
                // not overwritten by the rebuild.
                await QueuedTask.Run(async () =>
                {
                    string updatedClassificationField = string.Empty;
                    string updatedNormalizationField = string.Empty;
                    CIMSymbol updatedBackgroundSymbol = null;
                    CIMSymbol updatedDefaultSymbol = null;
                    CIMSymbol upatedExclusionSymbol = null;
                    CIMSymbol updatedMinSymbol = null;
                    DataNormalizationMethod? updatedDataNormalizationMethod = null;
                    CIMColorRamp updatedColorRamp = null;
                    FieldDescription[] fieldInfos = null;
                    bool useNullSymbol = false;
                    string nullLabel = string.Empty;
                    // If the layer's renderer is not a proportional renderer, the cast gives null,
                    // the next line throws, and the outer catch turns that into the failure
                    // result.
                    updatedRenderer = layer.GetRenderer() as CIMProportionalRenderer;
                    useNullSymbol = updatedRenderer.UseDefaultSymbol;
                    nullLabel = updatedRenderer.DefaultLabel;
                    // The JSON snapshot is taken before any property is processed. The generic
                    // branch below accumulates its edits into this string, property after
                    // property.
                    var rendererJSON = updatedRenderer.ToJson();
                    foreach (var nextProperty in properties)
                    {
                        if (parsedUpdatedProperties.ContainsKey(nextProperty))
                        {
                            JsonNode updatedValue = parsedUpdatedProperties[nextProperty];
                            if (updatedValue != null)
                            {
                                if (String.Compare(nextProperty, "field", true) == 0) // the name of the field that contains the numeric values to use when drawing the proportional symbols
                                {
                                    // An empty string leaves the field alone. This does not set
                                    // updated; only a field that is actually found does so later.
                                    string classificationFieldFromRequest = updatedValue.ToString();
                                    if (!string.IsNullOrEmpty(classificationFieldFromRequest))
                                    {
                                        if (fieldInfos == null)
                                            fieldInfos = layer.QueryLayerFieldInfo();
                                        // An exact alias or name match wins, otherwise the first
                                        // substring hit. For example, a request for "pop" can
                                        // resolve to a field called "POP2020". If nothing matches,
                                        // the renderer's field is left unchanged.
                                        var classificationField = FindRequestedField(fieldInfos, classificationFieldFromRequest);
                                        if (classificationField != null)
                                            updatedClassificationField = classificationField.Name;
                                    }
                                }
                                else if (String.Compare(nextProperty, "normalizationField", true) == 0) // the name of the field used to normalize the values
                                {
                                    // Handled the same way as the classification field: fieldInfos
                                    // is fetched at most once per call and shared by both lookups,
                                    // and a name that matches no field leaves the normalization
                                    // field unchanged.
                                    string normFieldFromRequest = updatedValue.ToString();
                                    if (!string.IsNullOrEmpty(normFieldFromRequest))
                                    {
                                        if (fieldInfos == null)
                                            fieldInfos = layer.QueryLayerFieldInfo();
                                        var curfield = FindRequestedField(fieldInfos, normFieldFromRequest);
                                        if (curfield != null)
                                            updatedNormalizationField = curfield.Name;
                                    }
                                }
                                else if (String.Compare(nextProperty, "backgroundSymbol", true) == 0)
                                    updatedBackgroundSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.BackgroundSymbol?.Symbol, fullUserRequest, layer, false);
                                else if (String.Compare(nextProperty, "nullSymbol", true) == 0)
                                    updatedDefaultSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.DefaultSymbol?.Symbol, fullUserRequest, layer, false);
                                else if (String.Compare(nextProperty, "exclusionSymbol", true) == 0)
                                    upatedExclusionSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.ExclusionSymbol?.Symbol, fullUserRequest, layer, false);
                                else if (String.Compare(nextProperty, "minSymbol", true) == 0)
                                    updatedMinSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.MinSymbol?.Symbol, fullUserRequest, layer, false);
                                else if (String.Compare(nextProperty, "colorRamp", true) == 0)
                                    updatedColorRamp = await ParseAndCreateColorRamp(fullUserRequest, null);
                                else if (String.Compare(nextProperty, "normalizationType", true) == 0)
                                {
                                    // The tests run in this order and the first substring hit
                                    // wins, so a value containing both "nothing" and "field"
                                    // becomes Nothing. A value matching none of the four words
                                    // leaves the normalization type unchanged.
                                    var normalizationMethod = updatedValue.ToString();
                                    if (normalizationMethod.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                                        updatedDataNormalizationMethod = DataNormalizationMethod.Nothing;
                                    //Divide the size of each symbol by the value of field in the normalization field parameter.
                                    else if (normalizationMethod.Contains("field", StringComparison.OrdinalIgnoreCase))
                                        updatedDataNormalizationMethod = DataNormalizationMethod.Field;
                                    //Take the log of the value of the normalization field and divide the size of each symbol by that normalized value.
                                    else if (normalizationMethod.Contains("log", StringComparison.OrdinalIgnoreCase))
                                        updatedDataNormalizationMethod = DataNormalizationMethod.Log;
                                    // Like normalize by field, except that each symbol is divided by the sum of all values instead of a single field.
                                    // The total parameter determines whether each value is summed before or after the normalization calculation
                                    else if (normalizationMethod.Contains("percent", StringComparison.OrdinalIgnoreCase) || normalizationMethod.Contains("total", StringComparison.OrdinalIgnoreCase))
                                        updatedDataNormalizationMethod = DataNormalizationMethod.PercentOfTotal;
                                }
                                else if (String.Compare(nextProperty, "useNullSymbol", true) == 0)
                                    useNullSymbol = updatedValue.GetValue<bool>();
                                else if (String.Compare(nextProperty, "nullLabel", true) == 0)
                                    nullLabel = updatedValue.ToString();
                                else
                                {
                                    // for everything else, there're no special setter on the proportional renderer, do generic json update
                                    rendererJSON = UpdateJsonProperty(rendererJSON, nextProperty, updatedValue);
                                    // Any schema property without a dedicated branch counts as a
                                    // change as soon as it is present and non-null, whatever
                                    // UpdateJsonProperty actually does with it.
                                    updated = true;
                                }
                            }
                        }
                    }
                    // Rebuilding from JSON replaces the instance read from the layer. That is why
                    // UseDefaultSymbol and DefaultLabel were captured into locals before the loop
                    // and are written back right after this line.
                    updatedRenderer = CIMProportionalRenderer.FromJson(rendererJSON);
                    // Both of these are set on every call, even when the request does not mention
                    // them. If they are absent, the renderer's current values are kept. Neither
                    // assignment marks the renderer as updated.
                    updatedRenderer.UseDefaultSymbol = useNullSymbol;
                    updatedRenderer.DefaultLabel = nullLabel;
                    //Update any all at once fields
                    if (!string.IsNullOrEmpty(updatedClassificationField))
                    {
                        // Field names are assigned only when a lookup found a real layer field, so
                        // the stored value is always an actual field name and never the raw text
                        // from the request.
                        updatedRenderer.Field = updatedClassificationField;
                        updated = true;
                    }
                    if (!string.IsNullOrEmpty(updatedNormalizationField))
                    {
                        updatedRenderer.NormalizationField = updatedNormalizationField;
                        updated = true;
                    }
                    if (updatedBackgroundSymbol != null)
                    {
                        // A missing symbol reference is created before its Symbol is set, so a
                        // renderer that had no background symbol can gain one. The same pattern
                        // repeats for the default, exclusion and minimum symbols.
                        updatedRenderer.BackgroundSymbol ??= new CIMSymbolReference();
                        updatedRenderer.BackgroundSymbol.Symbol = updatedBackgroundSymbol;
                        updated = true;
                    }
                    if (updatedDefaultSymbol != null)
                    {
                        updatedRenderer.DefaultSymbol ??= new CIMSymbolReference();
                        updatedRenderer.DefaultSymbol.Symbol = updatedDefaultSymbol;
                        updated = true;
                    }
                    if (upatedExclusionSymbol != null)
                    {
                        updatedRenderer.ExclusionSymbol ??= new CIMSymbolReference();
                        updatedRenderer.ExclusionSymbol.Symbol = upatedExclusionSymbol;
                        updated = true;
                    }
                    if (updatedMinSymbol != null)
                    {
                        updatedRenderer.MinSymbol ??= new CIMSymbolReference();
                        updatedRenderer.MinSymbol.Symbol = updatedMinSymbol;
                        updated = true;
                    }
                    // The nullable method stays null unless one of the keywords matched, which
                    // keeps the existing NormalizationType when the request's text is not
                    // recognised.
                    if (updatedDataNormalizationMethod != null)
                    {
                        updatedRenderer.NormalizationType = (DataNormalizationMethod)updatedDataNormalizationMethod;
                        updated = true;
                    }
                    if (updatedColorRamp != null)
                    {
                        // Runs after all symbol and field changes, so the colour scheme is applied
                        // to the already modified renderer, and the renderer is replaced by the
                        // service's deserialized output. The ramp comes from
                        // ParseAndCreateColorRamp on the full user request; the colorRamp
                        // property's own value only triggers this step.
                        var updatedRendererPayload = MappingModule.Current.RendererService.ApplyColorSchemeToRenderer(MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedColorRamp), MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer), PolygonSymbolColorTarget.Fill);
                        updatedRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMProportionalRenderer>(updatedRendererPayload);
                        updated = true;
                    }
                    if (updated)
                    {
                        // Computed last and only when something changed, so the legend symbol
                        // count reflects the final field, normalization and symbols. A renderer
                        // whose only change is UseDefaultSymbol or DefaultLabel keeps its old
                        // count and, unless visual variables were requested, ends as a failure.
                        var totalSymbolCount = MappingModule.Current.RendererService.QueryProportionalRendererLegendSymbolCount(
                            MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer), RendererTarget.Default);
                        updatedRenderer.LegendSymbolCount = Convert.ToInt32(totalSymbolCount);
                    }
                });


                // A visual variable request alone is enough to continue, even when no renderer
                // property changed; in that case the renderer passed on is the one rebuilt from
                // the unchanged JSON.
                if (!string.IsNullOrEmpty(visualVariablePartOfUserRequest) || updated)
                {
                    return await UpdateVisualVariablesAndSetRenderer(layer, updatedRenderer, visualVariablePartOfUserRequest);
                }
            }
            catch
            {
                // Any exception, including one thrown after some properties were already
                // processed, is reported as the same failure message, and the exception's details
                // are dropped.
                updated = false;
            }

            if (!updated)
            {
                return new AIFunctionError(string.Format(
                    AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
            }
            return new AIFunctionResult(string.Format(
                AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name), false);
        }

        /// <summary>
        /// Unlike the proportional version, this method writes the renderer to the layer itself,
        /// only when updated is true. It takes a single user request string that is used for symbol
        /// and colour ramp creation.
        /// </summary>
        private static async Task<AIFunctionResult> UpdateDotDensityRendererProperties(FeatureLayer layer,
            string rendererSchemaJSON, string updatedRendererPropertiesJSON,string userRequest)
        {
            bool updated = false;

            // Parse and validate input properties
            try
            {
                // Parsing and the empty-object check work as in the proportional method: bad JSON
                // throws into the catch, and an empty object returns failure without reading the
                // layer.
                JsonObject parsedUpdatedProperties = JsonObject.Parse(updatedRendererPropertiesJSON).AsObject();
                if (parsedUpdatedProperties.Count == 0)
                {
                    return new AIFunctionError(string.Format(
                        AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
                }
                var schemaJSON = JsonObject.Parse(rendererSchemaJSON).AsObject();
                System.Collections.Generic.HashSet<string> properties = new System.Collections.Generic.HashSet<string>();
                foreach (var nextProperty in schemaJSON)
                {
                    properties.Add(nextProperty.Key);
                }


                // All reading, rebuilding and SetRenderer happen inside this queued task. Only
                // updated leaves it, and it decides the result message.
                await QueuedTask.Run(async () =>
                {
                 
                    string currentBackgroundSymbolXML = null;
                    CIMSymbol updatedBackgroundSymbol = null;
                    CIMSymbol upatedExclusionSymbol = null;
                    bool updateDotValue = false;
                    List<DotDensityItem> dotDensityItems = new List<DotDensityItem>();
                    CIMColorRamp updatedColorRamp = null;
                    FieldDescription[] fieldInfos = null;

                    // The `as` cast gives null for a layer that does not use a dot density
                    // renderer, and the next line then throws into the outer catch.
                    var updatedRenderer = layer.GetRenderer() as CIMDotDensityRenderer;
                    var rendererJSON = updatedRenderer.ToJson();

                    var rendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer);

                    // The interop object supplies the layer's default background symbol XML and
                    // one sample symbol per field. When it is null, dotDensityItems stays empty,
                    // index-based edits find no valid index, and FieldNames and FieldLabels are
                    // kept as they are.
                    MappingModule.Current.RendererService.QuerySymbolRefsForDotDensityRenderer(rendererPayload,
                       layer.UsesRealWorldSymbolSizes, layer.Transparency, out var dotDensityInterop);

                    if (dotDensityInterop != null)
                    {
                        // Reset background symbol xml to reflect layer
                        currentBackgroundSymbolXML = dotDensityInterop.GetDefaultBackgroundSymbolXML();

                        //Get symbol references for sample symbols
                        var symbols = dotDensityInterop.GetSymbolReferences();

                        // Builds one editable item per renderer field, pairing FieldNames[i] and
                        // FieldLabels[i] with symbols[i]. It relies on the three sequences being
                        // index-aligned.
                        for (int i = 0; i < updatedRenderer.FieldNames.Length; i++)
                        {
                            dotDensityItems.Add(new DotDensityItem()
                            {
                                symbolRef = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(symbols[i]),
                                fieldName = updatedRenderer.FieldNames[i],
                                fieldLabel = updatedRenderer.FieldLabels[i]
                            });
                        }
                    }

                    // Each property is only collected here, except dotDensityItems, whose entries
                    // are edited in place in the list built above. The list is written back to the
                    // renderer after the JSON rebuild.
                    foreach (var nextProperty in properties)
                    {
                        if (parsedUpdatedProperties.ContainsKey(nextProperty))
                        {
                            JsonNode updatedValue = parsedUpdatedProperties[nextProperty];
                            if (updatedValue != null)
                            {
                                if (String.Compare(nextProperty, "exclusionSymbol", true) == 0)
                                {
                                    upatedExclusionSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.ExclusionSymbol?.Symbol, userRequest, layer, false);
                                }
                                else if (String.Compare(nextProperty, "backgroundSymbol", true) == 0)
                                    updatedBackgroundSymbol = await GetCIMSymbolFromJsonNode(updatedValue, updatedRenderer.BackgroundSymbol?.Symbol, userRequest, layer, false);
                                else if (String.Compare(nextProperty, "colorRamp", true) == 0)
                                    updatedColorRamp = await ParseAndCreateColorRamp(userRequest, null);
                                else if (String.Compare(nextProperty, "dotDensityItems", true) == 0)
                                {
                                    // Each array element describes one field entry by its "index".
                                    // Elements without an index keep breakIndex at -1 and are
                                    // skipped.
                                    var jsonBreaksArray = updatedValue.AsArray();
                                    for (int i = 0; i < jsonBreaksArray.Count; ++i)
                                    {
                                        var breakPropertiesDict = jsonBreaksArray[i].AsObject().ToDictionary();
                                        var breakIndex = -1;
                                        if (breakPropertiesDict.TryGetValue("index", out var updatedIndex))
                                        {
                                            // The index is 1-based. For example, with three
                                            // fields, "index": 3 gives breakIndex 2, the last
                                            // item, while 0 or 4 falls outside 0..2 and is
                                            // skipped. A non-numeric index throws and fails the
                                            // whole call.
                                            breakIndex = Convert.ToInt32(updatedIndex.ToString()) - 1;
                                        }
                                        // only process breaks with valid index
                                        if (breakIndex >= 0 && (breakIndex <= dotDensityItems.Count-1))
                                        {
                                            // Setting a symbol replaces that item's sample symbol,
                                            // which is only used later when the combined dot
                                            // density symbol is rebuilt.
                                            if (breakPropertiesDict.TryGetValue("symbol", out var updatedSymbolNode))
                                            {
                                                var cimSymbol = await GetCIMSymbolFromJsonNode(updatedSymbolNode, dotDensityItems[breakIndex].symbolRef?.Symbol, userRequest, layer, true);
                                                dotDensityItems[breakIndex].symbolRef ??= new CIMSymbolReference();
                                                dotDensityItems[breakIndex].symbolRef.Symbol = cimSymbol;
                                            }
                                            // Unlike the proportional path, there is no
                                            // empty-string check here. The request text goes
                                            // straight to FindRequestedField, and the item's field
                                            // changes only when a layer field matches.
                                            if (breakPropertiesDict.TryGetValue("fieldName", out var updatedFieldName))
                                            {
                                                string fieldFromRequest = updatedFieldName.ToString();
                                                if (fieldInfos == null)
                                                    fieldInfos = layer.QueryLayerFieldInfo();
                                                var classificationField = FindRequestedField(fieldInfos, fieldFromRequest);

                                                if (classificationField != null)
                                                {
                                                    dotDensityItems[breakIndex].fieldName = classificationField.Name;
                                                    updateDotValue = true;  // force update dot value since field changes
                                                }
                                            }
                                            if (breakPropertiesDict.TryGetValue("fieldLabel", out var updatedFieldLabel))
                                            {
                                                // A label change sets neither updated nor
                                                // updateDotValue. It still reaches the layer because
                                                // the symbol rebuild at the end normally marks the
                                                // renderer as updated.
                                                dotDensityItems[breakIndex].fieldLabel = updatedFieldLabel.ToString();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // for everything else, there're no special setter on cimdotdensity layer, do generic json update
                                    rendererJSON = UpdateJsonProperty(rendererJSON, nextProperty, updatedValue);
                                    updated = true;
                                }
                            }
                        }
                    }
                    // The rebuilt renderer carries every generic JSON edit, such as a new DotSize,
                    // which CreateDotDensitySymbol reads further down.
                    updatedRenderer = CIMDotDensityRenderer.FromJson(rendererJSON);

                    // As in the proportional method, the ramp is built from the user request, and
                    // the service returns a renderer that replaces the rebuilt one. That is why
                    // the exclusion symbol and field arrays are applied only after this step.
                    if (updatedColorRamp != null)
                    {
                        var updatedRendererPayload = MappingModule.Current.RendererService.ApplyColorSchemeToRenderer(MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedColorRamp), MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer), PolygonSymbolColorTarget.Fill);
                        updatedRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMDotDensityRenderer>(updatedRendererPayload);
                        updated = true;
                    }
                    if (upatedExclusionSymbol != null)
                    {
                        updatedRenderer.ExclusionSymbol ??= new CIMSymbolReference();
                        updatedRenderer.ExclusionSymbol.Symbol = upatedExclusionSymbol;
                        updated = true;
                    }
                    
                    //Get currently visible extent on active map (or empty)
                    var activeMapView = MappingModule.ActiveMapViewInternal;
                    // -1 is passed to the statistics query when there is no active map view.
                    // Otherwise the view's viewer ID is used.
                    int? viewerId = -1;
                    if (activeMapView != null)
                        viewerId = activeMapView.ViewerID;

                    // Skipped when the interop returned nothing, so an empty list never wipes the
                    // renderer's fields.
                    if (dotDensityItems.Count > 0)
                    {
                        updatedRenderer.FieldNames = dotDensityItems.Select(x => x.fieldName).ToArray();
                        updatedRenderer.FieldLabels = dotDensityItems.Select(x => x.fieldLabel).ToArray();
                    }

                    //Find the dot value from the above modified renderer
                    if (updateDotValue)
                    {
                        // Runs only after a field name actually changed, and after FieldNames were
                        // written back, so the statistics and the new dot value are computed for
                        // the new fields.
                        MappingModule.Current.RendererService.QueryDotDensityRendererStatistics(layer.ProjectID,
                            layer.Map.URI, layer.URI, viewerId.Value,
                            MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer),
                            out var renderer);

                        if (renderer != null)
                        {
                            updatedRenderer.DotValue = renderer.GetDotValue();
                            updated = true;
                        }
                    }

                    // The background symbol is not set on the renderer directly. It replaces the
                    // background XML passed to CreateDotDensitySymbol, which would otherwise be
                    // the layer's default from the interop.
                    if (updatedBackgroundSymbol != null)
                    {
                        var backgroundsymb = new CIMSymbolReference();
                        backgroundsymb.Symbol = updatedBackgroundSymbol;
                        currentBackgroundSymbolXML = backgroundsymb.SerializeCartoXObject();
                        updated = true;
                    }

                    // Only create new symbol after all property updates are made to renderer
                    var symbolRefs = dotDensityItems.Select(x => x.symbolRef.SerializeCartoXObject());
                    // Uses every item's sample symbol, the chosen background XML and the
                    // renderer's current DotSize. With an empty item list an empty array is
                    // passed.
                    MappingModule.Current.RendererService.CreateDotDensitySymbol(symbolRefs.ToArray(),
                        currentBackgroundSymbolXML, updatedRenderer.DotSize, out var updatedSymbol);
                    // A non-empty result marks the renderer as updated even when no requested
                    // property changed, so a request that only touched labels or unknown entries
                    // can still be applied.
                    if (!string.IsNullOrEmpty(updatedSymbol))
                    {
                        updatedRenderer.DotDensitySymbol =
                            XmlUtil.DeserializeXMLEx<CIMSymbolReference>(updatedSymbol);
                        updated = true;
                    }

                    // SetRenderer is reached only here. When nothing marked the renderer as
                    // updated the layer is left as it was, and the caller receives the failure
                    // message.
                    if (updated)
                        layer.SetRenderer(updatedRenderer);
                });
            }
            catch
            {
                updated = false;
            }

            // updated is true only when the queued task finished without throwing and something
            // set the flag. In that case SetRenderer has already been called.
            if (!updated)
            {
                return new AIFunctionError(string.Format(
                    AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
            }
            else
                return new AIFunctionResult(string.Format(
                    AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name), false);
        }

    }
}
