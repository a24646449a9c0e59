/*
 * Routes a request to change a feature layer's renderer to a handler picked by the layer's current
 * renderer type, and implements the handler for simple renderers. The simple handler parses the
 * requested property values and a schema object whose top-level keys list the properties it may
 * change. On the QueuedTask thread it serializes the layer's renderer to JSON, overwrites matching
 * properties, rebuilds the renderer, and attaches any separately built symbol. The result is then
 * passed to UpdateVisualVariablesAndSetRenderer, or a failure result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;
using System.Text.Json.Nodes;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// Every branch returns the handler's task directly, so this method awaits nothing itself;
        /// the dot density and heat map handlers are not given the visual-variable part of the
        /// request.
        /// </summary>
        private static Task<AIFunctionResult> UpdateRendererProperties(FeatureLayer layer, string rendererSchemaJSON, string updatedRendererPropertiesJSON, string fullUserRequest, string visualVariablePartOfUserRequest)
        {
            if(layer.RendererType == FeatureRendererType.SimpleRenderer)
            {
                return UpdateSimpleRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest, visualVariablePartOfUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.GraduatedColorsRenderer || 
                layer.RendererType == FeatureRendererType.GraduatedSymbolsRenderer)
            {
                return UpdateClassBreaksRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest, visualVariablePartOfUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.UnclassedChoroplethRenderer)
            {
                return UpdateUnclassedRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest, visualVariablePartOfUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.UniqueValueRenderer)
            {
                return UpdateUniqueValueRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest, visualVariablePartOfUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.ProportionalRenderer)
            {
                return UpdateProportionalRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest, visualVariablePartOfUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.DotDensityRenderer)
            {
                return UpdateDotDensityRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest);
            }
            else if (layer.RendererType == FeatureRendererType.HeatMapRenderer)
            {
                return UpdateHeatMapRendererProperties(layer, rendererSchemaJSON, updatedRendererPropertiesJSON, fullUserRequest);
            }
            else
            {
                // A renderer type with no branch above gets an error result, and the layer is left
                // unchanged.
                return Task.FromResult((AIFunctionResult)new AIFunctionError(
                    string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererNotSupported, layer.Name), ""));
            }
        }

        private static async Task<AIFunctionResult> UpdateSimpleRendererProperties(FeatureLayer layer, string rendererSchemaJSON, string updatedRendererPropertiesJSON, string fullUserRequest, string visualVariablePartOfUserRequest)
        {
            bool updated = false;
            try
            {
                var parsedUpdatedProperties = System.Text.Json.Nodes.JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
                // An empty update object such as {} fails at once, before the schema is read or
                // the layer is touched.
                if (parsedUpdatedProperties.Count == 0)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
                }

                var parsedSchema = System.Text.Json.Nodes.JsonNode.Parse(rendererSchemaJSON).AsObject();
                // Only names that are top-level keys of the schema are looked up in the update
                // object, so requested properties outside the schema are ignored.
                HashSet<string> properties = new HashSet<string>();
                foreach (var keyvalue in parsedSchema)
                {
                    properties.Add(keyvalue.Key);
                }

                CIMSymbol updatedSymbol = null;
                CIMSimpleRenderer updatedRenderer = null;
                await QueuedTask.Run(async () =>
                {
                    //get the current renderer as JSON
                    updatedRenderer = layer.GetRenderer() as CIMSimpleRenderer;
                    // Non-symbol properties are edited on the JSON text rather than on the CIM
                    // object, so any named renderer property can be set without code for each one.
                    var rendererJSON = updatedRenderer.ToJson(null);

                    //loop for the properties from the mandatory properties
                    foreach (string name in properties)
                    {
                        if (parsedUpdatedProperties.ContainsKey(name))
                        {
                            var value = parsedUpdatedProperties[name];
                            // A JSON null value is skipped, so a property cannot be cleared
                            // through this path.
                            if (value != null)
                            {
                                // The name match is case-insensitive, and the current symbol is
                                // passed in, or null when the renderer has no symbol reference.
                                if (string.Compare(name, "symbolProperties", true) == 0)
                                {
                                    var symbol = await GetCIMSymbolFromJsonNode(value, updatedRenderer.Symbol?.Symbol, fullUserRequest, layer, false);
                                    updatedSymbol = symbol;
                                }
                                else
                                {
                                    //update the renderer json
                                    rendererJSON = UpdateJsonProperty(rendererJSON, name, value);
                                    // Each applied JSON edit marks the renderer as changed; the
                                    // symbol branch marks it only after a non-null symbol is
                                    // attached below.
                                    updated = true;
                                }
                            }
                        }
                    }

                    //turn back the renderer json to an object
                    updatedRenderer = CIMSimpleRenderer.FromJson(rendererJSON);
                    // The symbol is assigned after FromJson, because rebuilding the renderer from
                    // JSON creates a new object that would drop an earlier assignment.
                    if (updatedSymbol != null)
                    {
                        // A renderer with no symbol reference gets a new one, so the assignment
                        // below cannot fail on null.
                        updatedRenderer.Symbol ??= new CIMSymbolReference();
                        updatedRenderer.Symbol.Symbol = updatedSymbol;
                        updated = true;
                    }
                });
                // The renderer is applied when a property changed or when visual-variable text was
                // given; for example, no changed properties plus non-empty visual-variable text
                // still goes to UpdateVisualVariablesAndSetRenderer.
                if (!string.IsNullOrEmpty(visualVariablePartOfUserRequest) | updated)
                {
                    return await UpdateVisualVariablesAndSetRenderer(layer, updatedRenderer, visualVariablePartOfUserRequest);
                }
            }
            catch
            {
                // Any exception, such as malformed JSON or a failed symbol build, becomes the
                // failure result below.
                updated = false;
            }

            // Reached after an exception, or when nothing changed and no visual-variable text was
            // supplied.
            if (!updated)
            {
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), "");
            }
            return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name), false);
        }
    }
}
