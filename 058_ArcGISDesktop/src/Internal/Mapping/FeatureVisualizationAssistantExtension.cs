/*
 * Adds four assistant-callable functions that each build a new renderer of one type (graduated
 * symbols, single symbol, proportional or dot density) for a feature layer in the active map.
 * Every function follows the same path: it validates the layer information, resolves it with
 * AIUtilities.FindInActiveMap, rejects anything that is not a FeatureLayer, declines if the layer
 * already uses the requested renderer type, and asks SymbolizerUtils whether the switch is
 * supported. Optional symbol colors and size are parsed from the request text, field information
 * is queried, and the renderer definition is built and turned into a CIMRenderer inside
 * QueuedTask.Run. The result is passed to UpdateVisualVariablesAndSetRenderer, and any exception
 * is reported as a generic "symbology not applied" error for the layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Internal.Mapping.LocalResources.AIAssistantRes;

// Suppress the warning for missing XML comments
#pragma warning disable CS1591

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        #region Functions
        /// <summary>
        /// Builds a graduated symbols renderer from the break field, classification settings, size
        /// range, sample size and optional normalization, optionally using a template symbol
        /// recolored or resized from the request text. It returns an error for a missing,
        /// unresolved, non-feature or unsupported layer, or for an incompatible break field. If the
        /// layer is already graduated symbols, it returns a non-error result pointing to the update
        /// function and changes nothing.
        /// </summary>
        [AIAssistantFunctionAttribute]
        [Description("Creates a new graduated symbols renderer to draw or symbolize the feature layer by classifying" +
            "the data into ranges based on a field or expression and assigning symbols that vary in size to each data range." +
            "Graduated symbols use quantitative symbols that vary in size larger or smaller to classify the different data ranges.")]
        public static async Task<AIFunctionResult> CreateGraduatedSymbolsRenderer(
            [Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("String representing parts of the user request containing only those keywords describing the renderer.")]
            string rendererRequestPart,
            [Description("Name of the field to be used for classifying data.")] string breakFieldName = null,
            [Description("Symbol that is used as a template each class break.")] StylesAssistantExtension.AIStyleItemInformation templateSymbol = null,
            [Description("The classification method to be used to compute class breaks")] ClassificationMethod breakClassificationMethod = ClassificationMethod.NaturalBreaks,
            [Description("The number of classes or breaks to be generated")] int breakCount = 5,
            [Description("Name of the field to be used for normalizing data.")] string normalizationFieldName = null,
            [Description("The minimum symbol size that can be used to classify the features.")] double minimumSize = 4.0,
            [Description("The maximum symbol size that can be used to classify the features.")] double maximumSize = 18.0,
            [Description("Number of records be used as samples to compute class breaks.")] int sampleSize = 10000,
            [Description("String representing parts of the user request that correspond to visual variables that talk about overriding or varying the size, color, transparency, rotation of symbol in the renderer.")]
            string visualVariablePartOfUserRequest = null)
        {
            // Any exception from the lookup, parsing, field query or the QueuedTask work ends in
            // the catch below, so callers always get an AIFunctionResult rather than an exception.
            try
            {
                // 1. Check if layerInformation is null
                if (layerInformation == null)
                {
                    // A null layer description is rejected before any map access, so the catch
                    // block can always read layerInformation.Name safely.
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, string.Empty);
                }

                // 2. Find the feature layer
                AIFunctionResult findLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                // Lookup failures are passed back unchanged so the caller sees the lookup's own
                // message.
                if (findLayerResult is AIFunctionError)
                {
                    return findLayerResult;
                }

                object featureObject = findLayerResult.Result;
                // The pattern both tests and binds featureLayer; any other object found in the
                // map, including null, fails here with the requested layer name in the message.
                if (featureObject is not FeatureLayer featureLayer)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name), string.Empty);
                }

                // Switching to the renderer type the layer already has is declined. The message
                // formatted with the layer's own name points the caller to the update function
                // instead of rebuilding the renderer.
                if (featureLayer.RendererType == FeatureRendererType.GraduatedSymbolsRenderer)
                {
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                }

                // The check takes both the requested and the current renderer type, so support
                // depends on the transition and not just the target type.
                bool isRendererTypeSupported = SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.GraduatedSymbolsRenderer, featureLayer.RendererType);

                if (!isRendererTypeSupported)
                {
                    // Unlike the other errors, the layer name goes in the second argument instead
                    // of being formatted into the message.
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);
                }

                // These overrides stay null unless a template symbol was supplied, and they are
                // only consumed when that template is converted to a CIM symbol.
                CIMColor updatedFillColor = null, updatedOutlineColor = null;
                double? updatedSymbolSize = null;

                // Parsing symbol properties from rendererRequestPart if templateSymbol is not null
                if (templateSymbol != null)
                {
                    (CIMColor, CIMColor, double?) colorAndSize = await ParseSymbolProperties(rendererRequestPart);
                    (updatedFillColor, updatedOutlineColor, updatedSymbolSize) = colorAndSize;
                }

                // Query the needed fields information from the featureLayer
                AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

                // Both locals are captured by the lambda, written on the QueuedTask thread and
                // read after the await.
                CIMRenderer updatedRenderer = null;
                bool compatibleFields = false;
                // Building and creating the renderer runs on the queued worker thread, where layer
                // methods such as GetFieldDescriptions and CreateRenderer are called.
                await QueuedTask.Run(() =>
                {
                    // 7. Check field compatibility for renderer
                    if (!string.IsNullOrEmpty(breakFieldName))
                    {
                        // The single break field is wrapped in a one-element collection so the
                        // same compatibility check can serve multi-field renderers.
                        compatibleFields = CheckFieldCompatibilityForRenderer(fieldInfos, FeatureRendererType.GraduatedSymbolsRenderer, [breakFieldName]);
                        if (compatibleFields == false)
                        {
                            // Leaving the lambda early skips definition and renderer creation, so
                            // updatedRenderer stays null; the compatibleFields check after the
                            // await returns an error before that null is used.
                            return;
                        }
                    }
                    else
                    {
                        // With no break field given, no check is made and the definition is built
                        // with a null ClassificationField, leaving that choice to CreateRenderer.
                        compatibleFields = true;
                    }


                    // 9. Create and modify the final symbol using the template and specific properties

                    GraduatedSymbolsRendererDefinition graduatedSymbolsRendererDefinition = new GraduatedSymbolsRendererDefinition()
                    {
                        ClassificationField = breakFieldName,
                        ClassificationMethod = breakClassificationMethod,
                        BreakCount = breakCount,
                        MinimumSymbolSize = minimumSize,
                        MaximumSymbolSize = maximumSize,
                        SampleSize = sampleSize
                    };

                    // The template is applied only if it converts to a non-null CIM symbol;
                    // otherwise SymbolTemplate stays unset and the definition's default symbol is
                    // used.
                    if (templateSymbol != null)
                    {
                        CIMSymbol templateSymCIM = StylesAssistantExtension.GetSymbolFromStyleItemInformation(templateSymbol, updatedFillColor, updatedOutlineColor, updatedSymbolSize);
                        if (templateSymCIM != null)
                        {
                            graduatedSymbolsRendererDefinition.SymbolTemplate = new CIMSymbolReference() { Symbol = templateSymCIM };
                        }
                    }

                    if (!string.IsNullOrEmpty(normalizationFieldName))
                    {
                        // A name that matches a layer field is used as the normalization field.
                        // Otherwise normalization is chosen by substring. Any name containing "log"
                        // gives Log normalization, and any containing "percent" or "total" gives
                        // Percentage. For example, "Pop_Total" selects Percentage when no such
                        // field exists. The "log" test runs first, so "LogTotal" gives Log.
                        bool normalizationIsField = featureLayer.GetFieldDescriptions().Exists(f => string.Equals(f.Name, normalizationFieldName, StringComparison.OrdinalIgnoreCase));
                        // The field match compares ordinally ignoring case, while the keyword
                        // tests use current-culture case-insensitive matching.
                        if (!normalizationIsField && normalizationFieldName.Contains("log", StringComparison.CurrentCultureIgnoreCase))
                        {
                            graduatedSymbolsRendererDefinition.NormalizationType = DataNormalizationMethod.Log;
                        }
                        else if (!normalizationIsField && (normalizationFieldName.Contains("percent", StringComparison.CurrentCultureIgnoreCase) || normalizationFieldName.Contains("total", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            graduatedSymbolsRendererDefinition.NormalizationType = DataNormalizationMethod.Percentage;
                        }
                        else
                        {
                            // Only this branch passes the name on as a NormalizationField. This
                            // also covers names that are not real fields and match no keyword.
                            graduatedSymbolsRendererDefinition.NormalizationType = DataNormalizationMethod.Field;
                            // A name that matches a field keeps the caller's spelling here, even
                            // if its case differs from the actual field name.
                            graduatedSymbolsRendererDefinition.NormalizationField = normalizationFieldName;
                        }
                    }

                    // This only builds the renderer object; nothing is applied to the layer until
                    // UpdateVisualVariablesAndSetRenderer runs.
                    updatedRenderer = featureLayer.CreateRenderer(graduatedSymbolsRendererDefinition);
                });

                // This is checked after the await because a return inside the lambda only ends the
                // queued work, not this method.
                if (!compatibleFields)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_GraduatedSymbolsInvalidField,string.Empty );
                }

                // Visual variable text such as size or rotation overrides is applied to the new
                // renderer by the shared helper, which also sets it on the layer and produces the
                // final result.
                return await UpdateVisualVariablesAndSetRenderer(featureLayer, updatedRenderer, visualVariablePartOfUserRequest);
            }
            catch
            {
                // The generic failure message includes the requested layer name; layerInformation
                // is known to be non-null here because the null case returned before anything
                // could throw.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), string.Empty);
            }
        }

        /// <summary>
        /// Builds a single-symbol renderer with optional label, description and template symbol,
        /// with the same layer validation and same-type refusal as the other create functions. No
        /// field is involved, so it has no field query and no compatibility check.
        /// </summary>
        [AIAssistantFunctionAttribute]
        [Description("Creates a new simple renderer to draw or symbolize the feature layer using a single symbol for all the features.")]
        public static async Task<AIFunctionResult> CreateSimpleRenderer(
            [Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("String representing parts of the user request containing only those keywords describing the renderer.")]
            string rendererRequestPart,
            [Description("Symbol to be used to draw each feature.")] StylesAssistantExtension.AIStyleItemInformation templateSymbol = null,
            [Description("the description that is used in layouts")] string description = null,
            [Description("label that is shown in the table of contents next the symbol.")] string label = null,
            [Description("String representing parts of the user request that correspond to visual variables that talk about overriding or varying the size, color, transparency, rotation of symbol in the renderer.")]
            string visualVariablePartOfUserRequest = null
            )
        {
            // Every exception below becomes the generic symbology error for the named layer.
            try
            {
                // 1. Check if layerInformation is null
                if (layerInformation == null)
                {
                    // Null layer information is rejected before the map is searched.
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, string.Empty);
                }

                // 2. Find the feature layer
                AIFunctionResult findLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (findLayerResult is AIFunctionError)
                {
                    // The lookup's own error is returned as is.
                    return findLayerResult;
                }

                object featureObject = findLayerResult.Result;
                // Only FeatureLayer instances can take these renderers; anything else is reported
                // by the requested name.
                if (featureObject is not FeatureLayer featureLayer)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name), string.Empty);
                }

                // If the layer already uses a simple renderer, a non-error message redirects to
                // the update function and the layer is left unchanged.
                if (featureLayer.RendererType == FeatureRendererType.SimpleRenderer)
                {
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                }

                // Support is judged from the current renderer type as well as the requested one.
                bool isRendererSupported = SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.SimpleRenderer, featureLayer.RendererType);

                if (!isRendererSupported)
                {
                    // The layer name is supplied as the error's second argument rather than inside
                    // the message.
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);
                }

                // These overrides remain null without a template symbol.
                CIMColor updatedFillColor = null, updatedOutlineColor = null;
                double? updatedSymbolSize = null;

                // Parsing symbol properties from rendererRequestPart if templateSymbol is not null
                if (templateSymbol != null)
                {
                    (CIMColor, CIMColor, double?) colorAndSize = await ParseSymbolProperties(rendererRequestPart);
                    (updatedFillColor, updatedOutlineColor, updatedSymbolSize) = colorAndSize;
                }

                // Captured by the queued lambda and read after the await.
                CIMRenderer updatedRenderer = null;

                // Symbol conversion and CreateRenderer run on the queued worker thread.
                await QueuedTask.Run(() =>
                {
                    // A null label or description is passed through unchanged, leaving the
                    // defaults to CreateRenderer.
                    SimpleRendererDefinition simpleRendererDefinition = new SimpleRendererDefinition()
                    {
                        Label = label,
                        Description = description
                    };

                    if (templateSymbol != null)
                    {
                        // The parsed fill color, outline color and size, each possibly null, are
                        // applied while the style item is converted to a CIM symbol.
                        CIMSymbol templateSymCIM = StylesAssistantExtension.GetSymbolFromStyleItemInformation(templateSymbol, updatedFillColor, updatedOutlineColor, updatedSymbolSize);
                        if (templateSymCIM != null)
                        {
                            // A null conversion leaves SymbolTemplate unset rather than failing
                            // the call.
                            simpleRendererDefinition.SymbolTemplate = new CIMSymbolReference() { Symbol = templateSymCIM };
                        }
                    }

                    // The renderer is only created here; applying it to the layer happens in the
                    // next step.
                    updatedRenderer = featureLayer.CreateRenderer(simpleRendererDefinition);
                });

                // Visual variable overrides are applied and the renderer is set on the layer by
                // the shared helper.
                return await UpdateVisualVariablesAndSetRenderer(featureLayer, updatedRenderer, visualVariablePartOfUserRequest);
            }
            catch
            {
                // The layer is always non-null here because the null case returned before the
                // lookup.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), string.Empty);
            }
        }

        /// <summary>
        /// Builds a proportional renderer where symbol size follows the field value, with optional
        /// template and background symbols, normalization, size limits, Flannery compensation and
        /// units. The background symbol is converted first and must be a polygon symbol. The field
        /// is checked for compatibility only when one is given.
        /// </summary>
        [AIAssistantFunctionAttribute]
        [Description("Creates new proportional renderer to draw or symbolize the feature layer using symbol sizes directly proportional to the data values. " +
            "Proportional renderer does not classify the data into ranges like Graduated colors and Graduated symbols.")]
        public static async Task<AIFunctionResult> CreateProportionalRenderer(
            [Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("String representing parts of the user request containing only those keywords describing the renderer.")]
            string rendererRequestPart,
            [Description("Name of the field to be used to find attribute value for each feature.")] string fieldName = null,
            [Description("Symbol that is used as a template.")] StylesAssistantExtension.AIStyleItemInformation templateSymbol = null,
            [Description("Symbol that is used as a background symbol. This must be a polygon symbol")] StylesAssistantExtension.AIStyleItemInformation backgroundSymbol = null,
            [Description("Name of the field to be used for normalizing the attribute value for each feature.")] string normalizationFieldName = null,
            [Description("The minimum symbol size for each feature.")] double minimumSize = 4.0,
            [Description("The maximum symbol for each feature.")] double? maximumSize = null,
            [Description("Use flannery compensation")] bool useFlanneryCompensation = false,
            [Description("Units used to multiply the field values with, to determine the symbol size")] esriUnits units = esriUnits.esriUnknownUnits,
            [Description("String representing parts of the user request that correspond to visual variables that talk about overriding or varying the size, color, transparency, rotation of symbol in the renderer.")]
            string visualVariablePartOfUserRequest = null
            )
        {
            // Exceptions anywhere below are turned into the generic symbology error.
            try
            {
                // 1. Check if layerInformation is null
                if (layerInformation == null)
                {
                    // Null layer information is rejected before any lookup.
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, string.Empty);
                }

                // 2. Find the feature layer
                AIFunctionResult findLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (findLayerResult is AIFunctionError)
                {
                    // Lookup errors pass through unchanged.
                    return findLayerResult;
                }

                object featureObject = findLayerResult.Result;
                // Non-feature layers are rejected with the requested name.
                if (featureObject is not FeatureLayer featureLayer)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name), string.Empty);
                }

                // An existing proportional renderer is not rebuilt; the caller is pointed to the
                // update function.
                if (featureLayer.RendererType == FeatureRendererType.ProportionalRenderer)
                {
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                }

                // The transition from the current renderer type must be supported.
                bool isRendererSupported = SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.ProportionalRenderer, featureLayer.RendererType);

                if (!isRendererSupported)
                {
                    // The layer name travels as the second argument.
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);
                }

                // The background symbol is converted without color or size overrides, so the
                // request text does not affect it.
                CIMSymbol cimBackgroundSymbol = null;
                if (backgroundSymbol != null)
                {
                    // Conversion runs on the queued worker thread, before the template symbol's
                    // properties are parsed.
                    await QueuedTask.Run(() =>
                    {
                        cimBackgroundSymbol = StylesAssistantExtension.GetSymbolFromStyleItemInformation(backgroundSymbol, null, null, null);
                    });
                }

                // A background that fails to convert (null) is allowed and simply left off; only a
                // non-null symbol that is not a polygon symbol is an error.
                if (cimBackgroundSymbol != null && cimBackgroundSymbol is not CIMPolygonSymbol)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_ProportionalBackgroundNotPolygon, string.Empty);
                }

                // Initialize variables for updated symbol properties
                CIMColor updatedFillColor = null, updatedOutlineColor = null;
                // These stay null without a template symbol.
                double? updatedSymbolSize = null;

                // Parse symbol properties if templateSymbol is not null
                if (templateSymbol != null)
                {
                    // The tuple is deconstructed into new locals and then copied into the outer
                    // variables that the queued lambda captures.
                    var (fillColor, outlineColor, size) = await ParseSymbolProperties(rendererRequestPart);
                    updatedFillColor = fillColor;
                    updatedOutlineColor = outlineColor;
                    updatedSymbolSize = size;
                }

                // Field information is fetched once here, outside the queued lambda, and then
                // reused inside it for the compatibility check.
                AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

                CIMRenderer updatedRenderer = null;
                // Captured by the lambda and checked after the await.
                var compatibleFields = false;

                await QueuedTask.Run(() =>
                {
                    // 5. Check field compatibility for renderer if a field is specified
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        // The single field is passed as a one-element collection.
                        compatibleFields = CheckFieldCompatibilityForRenderer(fieldInfos, FeatureRendererType.ProportionalRenderer, [fieldName]);
                        if (compatibleFields == false)
                        {
                            // Leaving early skips renderer creation; the check after the await
                            // returns the proportional field error.
                            return;
                        }
                    }
                    else
                    {
                        // With no field, the definition is still built, with a null Field.
                        compatibleFields = true;
                    }


                    // Properties are assigned one by one because several are set only under
                    // conditions.
                    ProportionalRendererDefinition proportionalRendererDefinition = new ProportionalRendererDefinition();

                    // Field is set before the compatibility outcome matters; on an incompatible
                    // field execution never reaches here.
                    proportionalRendererDefinition.Field = fieldName;

                    // Create the symbol using specific properties if templateSymbol is not null
                    if (templateSymbol != null)
                    {
                        // Parsed overrides are applied to the template during conversion.
                        CIMSymbol templateSymCIM = StylesAssistantExtension.GetSymbolFromStyleItemInformation(templateSymbol, updatedFillColor, updatedOutlineColor, updatedSymbolSize);
                        if (templateSymCIM != null)
                        {
                            // The template is used only if it converts to a non-null symbol.
                            proportionalRendererDefinition.SymbolTemplate = new CIMSymbolReference() { Symbol = templateSymCIM };
                        }
                    }

                    if (!string.IsNullOrEmpty(normalizationFieldName))
                    {
                        // A name matching a layer field is used as the field. Otherwise this uses
                        // the same substring rule as the graduated renderer: "log" is checked
                        // first, then "percent" or "total", and only otherwise is the text used
                        // as a field name.
                        bool normalizationIsField = featureLayer.GetFieldDescriptions().Exists(f => string.Equals(f.Name, normalizationFieldName, StringComparison.OrdinalIgnoreCase));
                        // The field match ignores case ordinally, while the keyword tests use the
                        // current culture.
                        if (!normalizationIsField && normalizationFieldName.Contains("log", StringComparison.CurrentCultureIgnoreCase))
                        {
                            proportionalRendererDefinition.NormalizationType = DataNormalizationMethod.Log;
                        }
                        else if (!normalizationIsField && (normalizationFieldName.Contains("percent", StringComparison.CurrentCultureIgnoreCase) ||
                            normalizationFieldName.Contains("total", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            proportionalRendererDefinition.NormalizationType = DataNormalizationMethod.Percentage;
                        }
                        else
                        {
                            proportionalRendererDefinition.NormalizationType = DataNormalizationMethod.Field;
                            // The name is stored as given, even if it matches no field and no
                            // keyword.
                            proportionalRendererDefinition.NormalizationField = normalizationFieldName;
                        }
                    }

                    // The minimum size is always set, using the default 4.0 when the caller gives
                    // none.
                    proportionalRendererDefinition.MinimumSymbolSize = minimumSize;
                    // Maximum size is optional; when null the definition's own default is kept.
                    if (maximumSize != null)
                    {
                        proportionalRendererDefinition.MaximumSymbolSize = maximumSize.Value;
                    }

                    if (cimBackgroundSymbol != null)
                    {
                        // The earlier type check guarantees this cast succeeds whenever the symbol
                        // is non-null.
                        proportionalRendererDefinition.BackgroundSymbol = cimBackgroundSymbol as CIMPolygonSymbol;
                    }

                    // Flannery compensation and units are always copied, so the defaults false and
                    // esriUnknownUnits are applied when the caller omits them.
                    proportionalRendererDefinition.FlanneryCompensation = useFlanneryCompensation;
                    proportionalRendererDefinition.Units = units;

                    // Creates the renderer object only; applying it to the layer happens after the
                    // await.
                    updatedRenderer = featureLayer.CreateRenderer(proportionalRendererDefinition);
                });

                // Reports an incompatible field here because the lambda's return could not end
                // this method.
                if (!compatibleFields)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_ProportionalInvalidField, string.Empty);
                }

                // Visual variable overrides and setting the renderer on the layer happen in the
                // shared helper.
                return await UpdateVisualVariablesAndSetRenderer(featureLayer, updatedRenderer, visualVariablePartOfUserRequest);
            }
            catch
            {
                // The generic failure names the requested layer, which is non-null here.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), string.Empty);
            }
        }

        /// <summary>
        /// Builds a dot density renderer from one or more value fields, a dot size and dot value,
        /// an optional color ramp and an optional background symbol. The background symbol, not a
        /// template, receives the colors and size parsed from the request text. All listed fields
        /// are checked together for compatibility.
        /// </summary>
        [AIAssistantFunctionAttribute]
        [Description("Creates new dot density renderer to draw or symbolize the polygons in a feature layer using a collection of points to represent the qualitative values for one or more fields or expressions." +
            "If the request does not include background symbol, pass null.")]
        public static async Task<AIFunctionResult> CreateDotDensityRenderer(
            [Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("String representing parts of the user request containing only those keywords describing the renderer.")]
            string rendererRequestPart,
            [Description("One or more fields be used to get values or combination of values from.")] List<string> fieldNames = null,
            [Description("Symbol that is used as a background symbol.")] StylesAssistantExtension.AIStyleItemInformation backgroundSymbol = null,
            [Description("Color ramp used to pick color for symbols from.")] StylesAssistantExtension.AIStyleItemInformation colorRamp = null,
            [Description("size of each dot")] double dotSize = 2.0,
            [Description("Value that each individual dot represents on a map")] double dotValue = 1.0,
            [Description("String representing parts of the user request that correspond to visual variables that talk about overriding or varying the size, color, transparency, rotation of symbol in the renderer.")]
            string visualVariablePartOfUserRequest = null)
        {
            // Every failure below becomes the generic symbology error for the named layer.
            try
            {
                // 1. Check if layerInformation is null
                if (layerInformation == null)
                {
                    // Null layer information is rejected first.
                    return new AIFunctionError(AIAssistantRes.FeatureVizSkill_LayerInvalid, string.Empty);
                }

                // 2. Find the feature layer
                AIFunctionResult findLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (findLayerResult is AIFunctionError)
                {
                    // Lookup errors are returned unchanged.
                    return findLayerResult;
                }

                object featureObject = findLayerResult.Result;
                // Non-feature layers are rejected with the requested name.
                if (featureObject is not FeatureLayer featureLayer)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_NotFeatureLayer, layerInformation.Name),string.Empty);
                }

                // An existing dot density renderer is not rebuilt; the caller is pointed to the
                // update function.
                if (featureLayer.RendererType == FeatureRendererType.DotDensityRenderer)
                {
                    return new AIFunctionResult(string.Format(AIAssistantRes.FeatureLayerVizSkill_UseUpdateRenderer, featureLayer.Name), false);
                }

                // The switch from the current renderer type must be supported.
                bool isRendererSupported = SymbolizerUtils.IsRendererTypeSupported(featureLayer, RendererTarget.Default, FeatureRendererType.DotDensityRenderer, featureLayer.RendererType);

                if (!isRendererSupported)
                {
                    // The layer name is the error's second argument.
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSymbologyType), layerInformation.Name);
                }

                // These overrides apply to the background symbol and stay null when none is given.
                CIMColor updatedFillColor = null, updatedOutlineColor = null;
                double? updatedSymbolSize = null;

                // Parsing symbol properties from rendererRequestPart if backgroundSymbol is not null
                if (backgroundSymbol != null)
                {
                    (CIMColor, CIMColor, double?) colorAndSize = await ParseSymbolProperties(rendererRequestPart);
                    (updatedFillColor, updatedOutlineColor, updatedSymbolSize) = colorAndSize;
                }


                // The color ramp is parsed from the request text even when no ramp style item was
                // passed, so the result may come from the text alone or be null.
                CIMColorRamp updatedColorRamp = await ParseAndCreateColorRamp(rendererRequestPart, colorRamp);

                // Query the needed fields information from the featureLayer
                AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

                // Captured by the queued lambda and read after it completes.
                CIMRenderer updatedRenderer = null;
                var compatibleFields = false;

                await QueuedTask.Run(() =>
                {
                    // A null or empty field list skips the check and counts as compatible, so the
                    // definition gets whatever list was passed.
                    if (fieldNames != null && fieldNames.Count > 0)
                    {
                        // The whole list is checked in one call, so the check passes or fails for
                        // the set of fields as a whole.
                        compatibleFields = CheckFieldCompatibilityForRenderer(fieldInfos, FeatureRendererType.DotDensityRenderer, fieldNames);
                        if (compatibleFields == false)
                        {
                            // Skips renderer creation; the dot density field error is returned
                            // after the await.
                            return;
                        }
                    }
                    else
                    {
                        compatibleFields = true;
                    }


                    // A null ramp leaves ColorRamp null, so the ramp default is left to
                    // CreateRenderer.
                    DotDensityRendererDefinition dotDensityRendererDefinition = new DotDensityRendererDefinition()
                    {
                        ValueFields = fieldNames,
                        DotValue = dotValue,
                        DotSize = dotSize,
                        ColorRamp = updatedColorRamp != null ? updatedColorRamp : null,
                    };

                    // Create the symbol using specific properties if backgroundSymbol is not null
                    if (backgroundSymbol != null)
                    {
                        // Parsed fill color, outline color and size overrides are applied to the
                        // background symbol during conversion.
                        CIMSymbol backgroundSymbolCIM = StylesAssistantExtension.GetSymbolFromStyleItemInformation(backgroundSymbol, updatedFillColor, updatedOutlineColor, updatedSymbolSize);

                        if (backgroundSymbolCIM != null)
                        {
                            // The background is set only when conversion yields a symbol;
                            // otherwise the definition has none.
                            dotDensityRendererDefinition.BackgroundSymbol = new CIMSymbolReference() { Symbol = backgroundSymbolCIM };
                        }
                    }

                    // Creates the renderer only; the layer is updated in the final step.
                    updatedRenderer = featureLayer.CreateRenderer(dotDensityRendererDefinition);
                });


                // Reports an incompatible field here because returning inside the lambda only
                // ended the queued work.
                if (!compatibleFields)
                {
                    return new AIFunctionError(AIAssistantRes.FeatureLayerVizSkill_DotDensityInvalidField, string.Empty);
                }

                // Visual variable overrides are applied and the renderer is set on the layer by
                // the shared helper.
                return await UpdateVisualVariablesAndSetRenderer(featureLayer, updatedRenderer, visualVariablePartOfUserRequest);
            }
            catch
            {
                // The generic failure names the requested layer, which cannot be null at this
                // point.
                return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layerInformation.Name), string.Empty);
            }
        }

        #endregion
    }
}
