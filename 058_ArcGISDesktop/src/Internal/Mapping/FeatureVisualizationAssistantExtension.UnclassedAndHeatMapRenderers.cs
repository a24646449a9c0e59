/*
 * Two assistant-callable functions replace a feature layer's renderer: one with an unclassed
 * (continuous) color renderer and one with a heat map renderer. Each first finds the layer in the
 * active map and rejects it if it is missing, is not a feature layer, already uses the requested
 * renderer type, or cannot take that type. Color ramp and symbol overrides are parsed from the
 * request text before any work is queued. Field information is also queried at that stage. Inside
 * a QueuedTask lambda the field is checked, a renderer definition is built, and the renderer is
 * created and set; a flag shared with the caller reports a bad field once the task ends. Any
 * exception becomes a generic "symbology not applied" error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        #region AIAssistantFunction definitions
        //Include only methods tagged with the AIAssistantFunctionAttribute (either [method: AIAssistantFunctionAttribute] or just [AIAssistantFunctionAttribute] and include a Description.

        [AIAssistantFunction]
        [Description("Creates new unclassed color renderer also known as continuous color renderer to draw or symbolize the feature layer." +
            "Unclassed renderer assigns colors to symbols from a color ramp based on data values from a field without dividing or classifying them into distinct values." +
            "This type of symbology is commonly used to create choropleth maps.")]
        public static async Task<AIFunctionResult> CreateUnclassedRenderer([Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation, 
            [Description("String representing parts of the user request containing only those keywords describing the renderer.")] string rendererRequestPart, 
            [Description("Name of the field from which the numeric attribute values are used.")] string breakFieldName = null, 
            [Description("Color ramp that is used assign colors to symbols.")] StylesAssistantExtension.AIStyleItemInformation colorRamp = null, 
            [Description("Symbol that is used as a template for assigning colors.")] StylesAssistantExtension.AIStyleItemInformation templateSymbol = null, 
            [Description("Name of the field to be used for normalizing data.")] string normalizationFieldName = null, 
            [Description("Label used for the upper data range in the legend")] string upperLabel = null, 
            [Description("Label used for the lower data range in the legend")] string lowerLabel = null, 
            [Description("String representing parts of the user request that correspond to visual variables that talk about overriding or varying the size, color, transparency, rotation of symbol in the renderer.")] string visualVariablePartOfUserRequest = null)
        {
            // Every failure after the null check falls to the catch below, including exceptions
            // from the awaited parsing and from inside the queued lambda, and comes back as a
            // single generic error that names the layer.
            try
            {
                // This is checked before the try block's other work because the later messages,
                // including the one in the catch, read layerInformation.Name.
                if (layerInformation == null)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, "");
                }

                // An AIFunctionError from the lookup is returned unchanged, so the caller sees the
                // lookup's own message.
                var findResult = AIUtilities.FindInActiveMap(layerInformation, false);
                if (findResult is AIFunctionError err)
                {
                    return err;
                }
                // When the lookup result is not a Layer, the error includes a bulleted list of the
                // active map's layers so that a valid name can be chosen next time.
                if (findResult.Result is not Layer layerFromMap)
                {
                    return new AIFunctionError($"{string.Format(AIAssistantRes.MappingSkills_InvalidLayerName, layerInformation.Name)} {string.Format(AIAssistantRes.MappingSkills_LayersOnActiveMap, AIUtilities.GetLayersAsBulletedListString(null))}", "");
                }

                else if (layerFromMap as FeatureLayer == null)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name), "");
                }
                var featureLayer = layerFromMap as FeatureLayer;
                // A layer already drawn this way is not rebuilt; the result is not an error and
                // points the caller to the update function instead.
                if (featureLayer.RendererType == FeatureRendererType.UnclassedChoroplethRenderer)
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                // The layer's current renderer type is passed in as well, so support is judged
                // against the change from that type to an unclassed renderer.
                if (SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.UnclassedChoroplethRenderer, featureLayer.RendererType) == false)
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);

                // These overrides stay null unless a template symbol was supplied, and only then
                // are they parsed from the request text.
                CIMColor overridenFillColor = null;
                CIMColor overridenOutlineColor = null;
                double? overridenSymbolSize = null;
                if (templateSymbol != null)
                {
                    (overridenFillColor, overridenOutlineColor, overridenSymbolSize) = await ParseSymbolProperties(rendererRequestPart);
                }

                // Update color properties if applicable
                CIMColorRamp overridenColorRamp = await ParseAndCreateColorRamp(rendererRequestPart, colorRamp);

                // For quickly checking breakfield
                AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

                // Both locals are written inside the QueuedTask lambda and read only after the
                // awaited task completes.
                CIMClassBreaksRenderer overridenRenderer = null;
                bool compatibleFields = false;
                await QueuedTask.Run(() =>
                {
                    // A null or empty break field skips the compatibility check and counts as
                    // compatible; the definition then carries that empty field.
                    if (breakFieldName?.Length > 0)
                    {
                        compatibleFields = CheckFieldCompatibilityForRenderer(fieldInfos, FeatureRendererType.UnclassedChoroplethRenderer, new List<string>(1) { breakFieldName });
                        if (!compatibleFields)
                        {
                            // Leaving the lambda here means no renderer is created or set, so the
                            // layer keeps its old symbology and the flag is reported after the
                            // task.
                            return;
                        }
                    }
                    else
                    {
                        compatibleFields = true;
                    }


                    //Create draw definition
                    UnclassedColorsRendererDefinition uccrd = new UnclassedColorsRendererDefinition
                    {
                        Field = breakFieldName,
                        UpperLabel = upperLabel,
                        LowerLabel = lowerLabel,
                    };

                    // Without a parsed ramp, the definition keeps whatever ramp it has by default.
                    if (overridenColorRamp != null)
                    {
                        uccrd.ColorRamp = overridenColorRamp;
                    }

                    if (templateSymbol != null)
                    {
                        // The template is applied only when the style item resolves to a non-null
                        // symbol, with the parsed fill, outline and size overrides passed through.
                        if (StylesAssistantExtension.GetSymbolFromStyleItemInformation(templateSymbol, overridenFillColor, overridenOutlineColor, overridenSymbolSize) is { } filteredInSymbol)
                        {
                            uccrd.SymbolTemplate = new CIMSymbolReference() { Symbol = filteredInSymbol };
                        }
                    }

                    if (normalizationFieldName?.Length > 0)
                    {
                        uccrd.NormalizationField = normalizationFieldName;
                    }

                    // The definition is turned into a renderer for this specific layer, and the
                    // result is then edited in place before it is set.
                    overridenRenderer = featureLayer.CreateRenderer(uccrd) as CIMClassBreaksRenderer;

                    // Only applied when no lower label was given; the renderer's MinimumLabel is
                    // then set from the first non-null visual variable's minimum value.
                    if (string.IsNullOrEmpty(lowerLabel))
                    {
                        // query min value in renderer
                        var visualVar = overridenRenderer.VisualVariables.FirstOrDefault((val) => val != null);
                        // If no color visual variable is found, the minimum label falls back to
                        // zero.
                        double minVal = 0;
                        if (visualVar is CIMColorVisualVariable colorVV)
                        {
                            minVal = colorVV.MinValue;
                        }
                        else if (visualVar is CIMMultilevelColorVisualVariable multilevelColVV)
                        {
                            // Only the first level is read; its MinValue stands for the whole
                            // multilevel variable here.
                            minVal = multilevelColVV.Levels[0].MinValue;
                        }
                        // Unformatted fallback text; for example, 12.5 becomes "12.5" under a
                        // culture that uses a period as its decimal separator.
                        var minLabelTxt = Convert.ToString(minVal);
                        if (overridenRenderer.NumberFormat is not null)
                        {
                            // The renderer's number format is serialized to its XML form and
                            // passed with the minimum value to the map authoring service, which
                            // returns the text formatted the same way as the renderer's other
                            // labels.
                            var numericFormat = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(overridenRenderer.NumberFormat);
                            minLabelTxt = MappingModule.Current.MapAuthoringService.QueryFormattedStringFromNumberFormat(numericFormat, minVal);
                        }
                        overridenRenderer.MinimumLabel = minLabelTxt;
                    }

                    // The renderer is set here with its label, and the same object is passed on
                    // afterwards for visual variable changes.
                    featureLayer.SetRenderer(overridenRenderer);
                });
                // The lambda cannot return an error result, so the field failure is turned into an
                // error only after the task finishes.
                if (compatibleFields == false)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_UnclassedInvalidField, "");
                }

                // Update color visual variable
                return await UpdateVisualVariablesAndSetRenderer(featureLayer, overridenRenderer, visualVariablePartOfUserRequest);
            }
            catch
            {
                // The catch ignores the exception details and reports only that symbology was not
                // applied to the named layer.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), "");
            }

        }

        /// <summary>
        /// Radius and rendering quality are copied straight into the definition. The heatMapMode
        /// text picks between a fixed and a scale-dependent density; only "constant", in any letter
        /// case, selects fixed density.
        /// </summary>
        [AIAssistantFunction]
        [Description("Creates new heatmap renderer to draw or symbolize the feature layer." +
            "Heatmap uses colors from a color ramp to represent the relative data density or magnitude.")]
        public static async Task<AIFunctionResult> CreateHeatMapRenderer([Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("User request without any modifications")] string userRequest,
            [Description("Name of the field denoting weighting values for each feature. The field's value is the count or quantity to be spread across the landscape to create a continuous surface. If the value is null, special value will be used and each feature will be counted once")] string weightField = null,
            [Description("Color ramp that is used assign colors to symbols.")] StylesAssistantExtension.AIStyleItemInformation colorRamp = null,
            [Description("Defines how far the heat spreads away from the points. Specified and stored in Points and translates to Pixels at draw time.")] int radius = 25,
            [Description("Controls the pixelation of the raster. This is an arbitrary range that goes from Best (10) to Fastest (0).")] int renderingQuality = 5,
            [Description("A value indicating whether to update renderer's pixel intensity range automatically. Controls how the density definition is calculated. Possible values are constant and dynamic. " +
                         "Constant: The density definition remains constant to compare different areas at the same scale." +
                         "Dynamic: The density definition is recalculated dynamically as the user changes the scale and extent.")] string heatMapMode = "constant",
            [Description("The scale at which the search radius is converted to map units, i.e. the scale at which the radius is locked.")] double? referenceScale = null)
        {
            try
            {
                if (layerInformation == null)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, "");
                }

                var findResult = AIUtilities.FindInActiveMap(layerInformation, false);
                if (findResult is AIFunctionError err)
                {
                    return err;
                }
                if (findResult.Result is not Layer layerFromMap)
                {
                    return new AIFunctionError($"{string.Format(AIAssistantRes.MappingSkills_InvalidLayerName, layerInformation.Name)} {string.Format(AIAssistantRes.MappingSkills_LayersOnActiveMap, AIUtilities.GetLayersAsBulletedListString(null))}", "");
                }

                else if (layerFromMap as FeatureLayer == null)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name), "");
                }
                var featureLayer = layerFromMap as FeatureLayer;

                // As with the unclassed function, a layer already drawn as a heat map is sent back
                // as a non-error result pointing to the update function.
                if (featureLayer.RendererType == FeatureRendererType.HeatMapRenderer)
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                // The layer's current renderer type is passed along so that support is judged for
                // the switch to a heat map.
                if (SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.HeatMapRenderer, featureLayer.RendererType) == false)
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);

                // Update color properties if applicable
                CIMColorRamp overridenColorRamp = await ParseAndCreateColorRamp(userRequest, colorRamp);

                // For quickly checking weightfields
                AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

                // This flag is set inside the queued lambda and read after it completes.
                bool compatibleFields = false;
                await QueuedTask.Run(() =>
                {
                    // With no weight field, the compatibility check is skipped and the definition
                    // gets a null or empty field.
                    if (weightField?.Length > 0)
                    {
                        compatibleFields = CheckFieldCompatibilityForRenderer(fieldInfos, FeatureRendererType.HeatMapRenderer, new List<string>(1) { weightField });
                        if (!compatibleFields)
                        {
                            // An incompatible weight field leaves the layer untouched, and the
                            // error is returned after the task.
                            return;
                        }
                    }
                    else
                    {
                        compatibleFields = true;
                    }


                    // Radius and quality take their defaults of 25 and 5 when the caller omits
                    // them.
                    HeatMapRendererDefinition hmrd = new HeatMapRendererDefinition
                    {
                        WeightField = weightField,
                        Radius = radius,
                        RendereringQuality = renderingQuality,
                    };

                    if (overridenColorRamp != null)
                    {
                        hmrd.ColorRamp = overridenColorRamp;
                    }
                    // The renderer is applied first so that the intensity query below reads heat
                    // map draw attributes; in dynamic mode this is the final renderer.
                    featureLayer.SetRenderer(featureLayer.CreateRenderer(hmrd));

                    // For example, "Constant" matches, while "dynamic" or a null mode gives a
                    // nonzero comparison and keeps the automatic intensity.
                    if (string.Compare(heatMapMode, "constant", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Now that feature layer's draw attributes are correctly configured as heat map,
                        // query the current intensity from the draw attributes
                        var intensity = SymbolizerUtils.QueryHeatMapPixelIntensity(featureLayer);

                        // Get current map scale to refer to
                        var currentScale = MappingModule.ActiveMapViewInternal.MapScale.Value;

                        // Remove dynamic density from heat map
                        var hm = featureLayer.GetRenderer() as CIMHeatMapRenderer;
                        // Turning off auto adjustment and pinning the maximum intensity at the
                        // current scale keeps the color-to-density mapping fixed, so areas viewed
                        // at that scale compare on one density definition.
                        hm.AutoAdjustPixelIntensity = false;
                        hm.MaxPixelIntensityReferenceScale = currentScale;
                        hm.MaxPixelIntensity = intensity;
                        // The reference scale is changed only when one is supplied; otherwise the
                        // value from the created renderer stays.
                        if(referenceScale.HasValue)
                        {
                            hm.ReferenceScale = referenceScale.Value;
                        }
                        // The edits made to the fetched renderer take effect only once it is set
                        // back on the layer.
                        featureLayer.SetRenderer(hm);

                    }
                });
                // A failed field check is reported here, after the queued work, with an error
                // specific to heat map weight fields.
                if (compatibleFields == false)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_HeatMapInvalidField, "");
                }
                // Unlike the unclassed function, there is no visual variable step here, so success
                // is reported directly.
                return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyApplied, layerInformation.Name), false);

            }
            catch
            {
                // The exception details are dropped, and only a not-applied message for the named
                // layer is returned.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), "");
            }
        }
    }
    #endregion AIAssistantFunction definitions
}
