/*
 * Applies property changes proposed by the AI assistant to a feature layer's visual variable and
 * returns the edited variable, a result carrying null when the field is set to none, or an error
 * result. The dispatcher picks an updater by the variable's runtime type. The size and
 * transparency updaters parse the response JSON and read only the property names listed in the
 * schema JSON. They write recognised values straight onto the passed-in CIM object. When a field,
 * normalization or explicit refresh request calls for it, they query data statistics on the
 * QueuedTask thread and reset the value range and slider limits from the returned minimum and
 * maximum. Any exception inside an updater ends in the same not-applied error as an update that
 * changed nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Text.Json.Schema;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.Core.Assistant.AIAssistantLogUtil;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        #region Visual variables

        /// <summary>
        /// Update visual variable (based on schema changes and user input)
        /// </summary>
        /// <param name="updatedRendererPropertiesJSON"></param> Json value that has the updated visual variable properties (from the AI response). (this is different from the full visual variable JSON used to construct the schema)
        private static Task<AIFunctionResult> UpdateVisualVariableProperties(FeatureLayer layer, CIMRenderer currentRenderer,
            CIMVisualVariable visualVariable,
            AIFieldInformation[] fieldInfos,
            string visualVariableSchemaJSON,
            string updatedRendererPropertiesJSON,
            string userRequest,
            bool layerHasJoins)
        {
            // Validate inputs
            if (visualVariable == null
                || string.IsNullOrEmpty(visualVariableSchemaJSON)
                || string.IsNullOrEmpty(updatedRendererPropertiesJSON))
            {
                // A missing variable or an empty schema or response string stops here with the
                // generic not-applied error. The layer itself must not be null, because its name
                // fills the message.
                return Task.FromResult<AIFunctionResult>(
                    new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layer.Name), ""));
            }

            // The runtime type picks the updater, and that updater's task is returned as is. Only
            // the color updater receives the user's request text and only the rotation updater
            // receives the current renderer; the join flag goes to size, color and rotation.
            if (visualVariable is CIMSizeVisualVariable sizeVarriable)
            {
                return UpdateSizeVisualVariableProperties(
                    layer,
                    sizeVarriable,
                    fieldInfos,
                    visualVariableSchemaJSON,
                    updatedRendererPropertiesJSON,
                    layerHasJoins);
            }
            else if (visualVariable is CIMTransparencyVisualVariable transparencyVariable)
            {
                return UpdateTransparencyVisualVariableProperties(
                    layer,
                    transparencyVariable,
                    fieldInfos,
                    visualVariableSchemaJSON,
                    updatedRendererPropertiesJSON);
            }
            else if (visualVariable is CIMColorVisualVariable colorVariable)
            {
                return UpdateColorVisualVariableProperties(
                    layer,
                    colorVariable,
                    fieldInfos,
                    visualVariableSchemaJSON,
                    updatedRendererPropertiesJSON,
                    userRequest,
                    layerHasJoins);
            }
            else if (visualVariable is CIMRotationVisualVariable rotationVariable)
            {
                return UpdateRotationVisualVariableProperties(
                    layer,
                    rotationVariable,
                    fieldInfos,
                    visualVariableSchemaJSON,
                    updatedRendererPropertiesJSON,
                    currentRenderer,
                    layerHasJoins);
            }
            else
            {
                // Any other visual variable type gets the same generic error as invalid input, and
                // the variable is left untouched.
                return Task.FromResult<AIFunctionResult>(
                    new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, layer.Name), ""));
            }
        }


        /// <summary>
        /// Update size visual variable (based on schema changes and user input)
        /// </summary>
        /// <param name="updatedRendererPropertiesJSON"></param> Json value that has the updated visual variable properties (from the AI response). (this is different from the full visual variable JSON used to construct the schema)
        private static async Task<AIFunctionResult> UpdateSizeVisualVariableProperties(FeatureLayer layer,
            CIMSizeVisualVariable visualVariable,
            AIFieldInformation[] fieldInfos,
            string visualVariableSchemaJSON,
            string updatedRendererPropertiesJSON,
            bool layerHasJoins)
        {
            // Stays false unless some branch records a change. A request that only sets minSize or
            // maxSize without a refresh therefore ends in the not-applied error, since those keys
            // only stage values for the refresh branch.
            bool updated = false;

            try
            {
                // Both JSON strings are parsed inside the try, so malformed text, a non-object
                // root or a literal null ends in the catch below and the not-applied error.
                JsonObject newProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
                if (newProperties.Count == 0)
                {
                    // An empty object such as {} means the response proposed nothing, which is
                    // reported as not applied rather than as an unchanged success.
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SizeVVNotApplied, layer.Name), "");
                }

                // Load the schema
                JsonObject schemaObject = JsonNode.Parse(visualVariableSchemaJSON).AsObject();
                // The schema's top-level property names decide which response keys are read. A
                // response key the schema does not list is ignored, and a listed key that is
                // absent or JSON null is skipped.
                HashSet<string> AIChangeProperties = new HashSet<string>();

                foreach (var kvp in schemaObject)
                {
                    AIChangeProperties.Add(kvp.Key);
                }

                // refreshValues asks for a new statistics query. sizeVisualVariableField and
                // fieldChangedInRequest carry a requested field into that step, and minSize,
                // maxSize and enableSizeRange are held here and only applied in the refresh
                // branch.
                bool refreshValues = false;
                string sizeVisualVariableField = null;
                bool fieldChangedInRequest = false;
                double? minSize = null;
                double? maxSize = null;
                bool? enableSizeRange = null; // track explicit toggle

                // Created up front because several branches below, and the refresh step, write
                // into AuthoringInfo without checking it.
                if (visualVariable.AuthoringInfo == null)
                    visualVariable.AuthoringInfo = new CIMVisualVariableAuthoringInfo();

                foreach (string key in AIChangeProperties)
                {
                    if (newProperties.ContainsKey(key))
                    {
                        var node = newProperties[key];

                        if (node != null)
                        {
                            // Keys are matched case-insensitively, so MinSliderValue and
                            // minSliderValue take the same branch. GetValue throws when the JSON
                            // type does not match, which the outer catch turns into failure.
                            if (string.Compare(key, "minSliderValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.MinSliderValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "maxSliderValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.MaxSliderValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "showLegend", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.ShowLegend = node.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "heading", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.Heading = node.GetValue<string>();
                                updated = true;
                            }
                            else if (string.Compare(key, "numberOfHistogramBins", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.NumberOfHistogramBins = node.GetValue<int>();
                                updated = true;
                            }
                            else if (string.Compare(key, "refreshValues", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // An explicit false here is still recorded as an update, even
                                // though it asks for no refresh.
                                refreshValues = node.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "field", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The field is checked against the layer's field information
                                // before anything uses it. On failure the method returns at once,
                                // and properties already written by earlier keys stay on the
                                // passed-in variable, because edits are made in place.
                                sizeVisualVariableField = node.GetValue<string>();

                                if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, sizeVisualVariableField))
                                {
                                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidSizeVVField, layer.Name), "");
                                }

                                // A new field always forces a refresh, since the value range and
                                // slider limits have to come from the new field's statistics.
                                refreshValues = true;
                                fieldChangedInRequest = true;
                            }
                            else if (string.Compare(key, "enableSizeRange", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The toggle itself does not mark an update; it forces the refresh
                                // branch, which does.
                                enableSizeRange = node.GetValue<bool>();
                                if (enableSizeRange.HasValue)
                                {
                                    refreshValues = true; // mark that min/max may need defaults
                                }
                            }
                            else if (string.Compare(key, "normalizationField", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Changing the normalization field or type changes the statistics,
                                // so both force a refresh.
                                visualVariable.NormalizationField = node.GetValue<string>();
                                refreshValues = true;
                            }
                            else if (string.Compare(key, "normalizationType", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The text is matched by substring in this order: nothing, field,
                                // log, then percent or total. For example "Log" gives Log and
                                // "percent of total" gives PercentOfTotal. Text matching none of
                                // them leaves the current type unchanged but still forces a
                                // refresh.
                                string method = node.ToString();
                                if (method.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Nothing;
                                }
                                else if (method.Contains("field", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Field;
                                }
                                else if (method.Contains("log", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Log;
                                }
                                else if (method.Contains("percent", StringComparison.OrdinalIgnoreCase)
                                    || method.Contains("total", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.PercentOfTotal;
                                }
                                refreshValues = true;
                            }
                            else if (string.Compare(key, "randomMin", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Can be used for random variable variation, but not supported at this time.
                                double randomMin = node.GetValue<double>();
                            }
                            else if (string.Compare(key, "randomMax", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Can be used for random variable variation, but not supported at this time.
                                double randomMax = node.GetValue<double>();
                            }
                            else if (string.Compare(key, "minSize", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Staged only: these sizes take effect in the refresh branch,
                                // where giving both of them also switches the variable to a size
                                // range.
                                minSize = node.GetValue<double>();
                            }
                            else if (string.Compare(key, "maxSize", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                maxSize = node.GetValue<double>();
                            }
                            else if (string.Compare(key, "minValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Written directly, but a refresh in the same request overwrites
                                // MinValue and MaxValue with the queried statistics.
                                visualVariable.MinValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "maxValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.MaxValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "valueRepresentation", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Substring match in the order distance, area, width, radius.
                                // Unmatched text keeps the current representation yet still counts
                                // as an update.
                                var method = node.ToString();
                                if (method.Contains("distance", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueRepresentation = ValueRepresentations.Distance;
                                }
                                else if (method.Contains("area", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueRepresentation = ValueRepresentations.Area;
                                }
                                else if (method.Contains("width", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueRepresentation = ValueRepresentations.Width;
                                }
                                else if (method.Contains("radius", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueRepresentation = ValueRepresentations.Radius;
                                }
                                updated = true;
                            }
                            else if (string.Compare(key, "valueShape", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Unlike the representation, unmatched shape text resets the shape
                                // to Unspecified rather than leaving it as it was.
                                var method = node.ToString();
                                if (method.Contains("circle", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueShape = SymbolShapes.Circle;
                                }
                                else if (method.Contains("square", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.ValueShape = SymbolShapes.Square;
                                }
                                else
                                {
                                    visualVariable.ValueShape = SymbolShapes.Unspecified;
                                }
                                updated = true;
                            }
                        }
                    }
                }

                // Set the size visual variable target before we run the query for statistics/class breaks
                visualVariable.Target = layer.GetSizeVisualVariableTarget(RendererTarget.Default);

                // Everything from here on runs only when some key asked for fresh statistics. A
                // request that set only authoring or value keys keeps exactly the values it wrote.
                if (refreshValues)
                {                    
                    updated = true;

                    // If the user asked to remove the size variable (e.g., field="None"), drop it and return early
                    if (fieldChangedInRequest && IsNoneField(sizeVisualVariableField))
                    {
                        // Setting the local to null makes the result at the end carry null instead
                        // of the variable, and skips the statistics query.
                        visualVariable = null;
                    }
                    // Random size visual variables rely on random min and max
                    else if (fieldChangedInRequest && IsRandomField(sizeVisualVariableField))
                    {
                        // A random variable gets no statistics query. Its fixed and random size
                        // bounds both take the layer's default minimum and maximum symbol sizes,
                        // and its legend is hidden.
                        double defaultMinSize = layer.GetSizeVisualVariableDefaultMinimumSymbolSize(RendererTarget.Default, false);
                        double defaultMaxSize = layer.GetSizeVisualVariableDefaultMaximumSymbolSize(RendererTarget.Default, false);

                        visualVariable.MinSize = defaultMinSize;
                        visualVariable.MaxSize = defaultMaxSize;
                        visualVariable.RandomMin = defaultMinSize;
                        visualVariable.RandomMax = defaultMaxSize;
                        visualVariable.VariableType = SizeVisualVariableType.Random;
                        visualVariable.AuthoringInfo.ShowLegend = false;
                    }
                    else
                    {
                        // && binds tighter than ||, so a range results from an explicit true
                        // toggle or from both sizes being given. For example {minSize: 4, maxSize:
                        // 24} gives a Range from 4 to 24. {enableSizeRange: true} alone keeps
                        // existing positive sizes or falls back to layer defaults, and a bare
                        // field change with neither takes the else branch.
                        if (enableSizeRange.HasValue && enableSizeRange.Value ||(minSize.HasValue && maxSize.HasValue))
                        {
                            // User turned ON size range or provided new min/max explicitly.
                            if (minSize.HasValue)
                                visualVariable.MinSize = minSize.Value;
                            else if (visualVariable.MinSize <= 0)
                                visualVariable.MinSize = layer.GetSizeVisualVariableDefaultMinimumSymbolSize(RendererTarget.Default, false);

                            // A staged value always wins. Otherwise a zero or negative current
                            // size counts as unset and is replaced by the layer default.
                            if (maxSize.HasValue)
                                visualVariable.MaxSize = maxSize.Value;
                            else if (visualVariable.MaxSize <= 0)
                                visualVariable.MaxSize = layer.GetSizeVisualVariableDefaultMaximumSymbolSize(RendererTarget.Default, false);

                            visualVariable.VariableType = SizeVisualVariableType.Range;
                        }
                        else
                        {
                            // Switch OFF clears the size range.
                            visualVariable.MinSize = 0;
                            visualVariable.MaxSize = 0;
                            // A Value variable with both sizes at zero is the result whenever no
                            // range is requested, including a field change that names no sizes.
                            visualVariable.VariableType = SizeVisualVariableType.Value;
                        }

                        // The heading takes the requested field name when the request changed the
                        // field. Otherwise the existing or requested heading stays.
                        if (fieldChangedInRequest)
                            visualVariable.AuthoringInfo.Heading = sizeVisualVariableField;

                        // The histogram query always asks for 10 bins with a standard deviation
                        // interval of 1, whatever NumberOfHistogramBins the request set. It
                        // normalizes with the variable's current normalization settings, which
                        // earlier keys may just have changed.
                        var args = new GenerateClassBreaksArgs()
                        {
                            repositoryID = layer.ProjectID,
                            mapURI = layer.Map.URI,
                            layerURI = layer.URI,
                            cimDataNormalizationMethod = Convert.ToInt32(visualVariable.NormalizationType),
                            normalizationField = visualVariable.NormalizationField,
                            requestedNumberOfBreaksOrHistogramBins = 10,
                            activeMapViewScale = SymbolizerUtils.GetMapScale(),
                            expressionTypeIsArcade = false,
                            rendererTarget = RendererTarget.Default,
                            isTrueProportional = false,
                            standardDeviationIntervalSize = 1.0,
                            definedIntervalSize = 0,
                            numberFormatXML = null,
                            sampleSize = SymbolizerAttributeDrivenViewModel.GetSampleSize(layer),
                            propertiesComeFrom = UseClassBreaksPropertiesFrom.SizeVisualVariable_HeightAxis
                        };

                        // A requested field is queried by name; otherwise an existing value
                        // expression is queried as Arcade. With neither, no break field or
                        // expression is set on the arguments.
                        if (fieldChangedInRequest)
                        {
                            args.breakField = sizeVisualVariableField;
                        }
                        else if (visualVariable.ValueExpressionInfo != null)
                        {
                            args.breakExpression = visualVariable.ValueExpressionInfo.Expression;
                            args.expressionTypeIsArcade = true;
                        }


                        // The renderer service call runs through QueuedTask.Run, the ArcGIS Pro
                        // worker thread for map and layer access, and receives args by reference.
                        var result = await QueuedTask.Run(() => MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, false, true));

                        // A null query result is reported as not applied, while the properties
                        // already written stay on the variable.
                        if (result == null)
                        {
                            return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_SizeVVNotApplied, layer.Name), "");
                        }
                    
                        // The queried minimum and maximum become both the value range and the
                        // slider limits, replacing any minValue, maxValue or slider values from
                        // the same request. For example, a field whose values run from 3 to 250
                        // ends with MinValue 3, MaxValue 250 and sliders from 3 to 250.
                        var stats = new ClassBreaksStatistics(result.GetStatistics());

                        visualVariable.MinValue = stats.Minimum;
                        visualVariable.MaxValue = stats.Maximum;

                        visualVariable.AuthoringInfo.MinSliderValue = stats.Minimum;
                        visualVariable.AuthoringInfo.MaxSliderValue = stats.Maximum;

                        // Build expression only when Field key exists and changed
                        if (fieldChangedInRequest)
                        {
                            // The plain Expression is emptied, and the new field reaches the
                            // variable only as an Arcade expression built from its name, with the
                            // join flag passed to the expression builder.
                            visualVariable.Expression = string.Empty;
                            string vvExpression = sizeVisualVariableField.MakeArcadeExpressionFromFieldName(layerHasJoins);

                            visualVariable.ValueExpressionInfo = new CIMExpressionInfo()
                            {
                                Expression = vvExpression,
                                Title = SymbolizerRes.FormatCustom
                            };
                        }
                    }
                }
            }
            catch
            {
                // Any exception from parsing, a mismatched JSON type, the layer lookups or the
                // query lands here and yields the not-applied error below. Property writes made
                // before the exception remain on the variable.
                updated = false;
            }


            // Reached when no change was recorded or an exception occurred.
            if (!updated)
            {
                return new AIFunctionError(String.Format(AIAssistantRes.FeatureLayerVizSkill_SizeVVNotApplied, layer.Name), "");
            }
            // Success carries the edited variable, or null when the field was set to none.
            return new AIFunctionResult(visualVariable);
        }


        /// <summary>
        /// Update transparency visual variable (based on schema changes and user input)
        /// </summary>
        /// <param name="updatedRendererPropertiesJSON"></param> Json value that has the updated visual variable properties (from the AI response). (this is different from the full visual variable JSON used to construct the schema)
        private static async Task<AIFunctionResult> UpdateTransparencyVisualVariableProperties(FeatureLayer layer,
            CIMTransparencyVisualVariable visualVariable,
            AIFieldInformation[] fieldInfos,
            string visualVariableSchemaJSON,
            string updatedRendererPropertiesJSON)
        {
            // Follows the same pattern as the size updater: the same early errors for empty input,
            // and exceptions end in the transparency not-applied error.
            bool updated = false;

            try
            {
                JsonObject newProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
                if (newProperties.Count == 0)
                {
                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_TransparencyVVNotApplied, layer.Name), "");
                }

                // Load the schema
                JsonObject schemaObject = JsonNode.Parse(visualVariableSchemaJSON).AsObject();
                HashSet<string> AIChangeProperties = new HashSet<string>();

                foreach (var kvp in schemaObject)
                {
                    AIChangeProperties.Add(kvp.Key);
                }

                // Only a valid field change sets fieldChangedInRequest. It decides later whether
                // the variable is dropped, which column is queried and whether the heading follows
                // the field.
                bool fieldChangedInRequest = false;
                bool refreshValues = false;
                foreach (string key in AIChangeProperties)
                {
                    if (newProperties.ContainsKey(key))
                    {
                        var node = newProperties[key];

                        if (node != null)
                        {
                            // AuthoringInfo is created on the first non-null value. It therefore
                            // exists when the refresh branch writes slider limits, because
                            // refreshValues can only become true inside this block.
                            if (visualVariable.AuthoringInfo == null)
                                visualVariable.AuthoringInfo = new CIMVisualVariableAuthoringInfo();

                            if (string.Compare(key, "minSliderValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.MinSliderValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "maxSliderValue", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.MaxSliderValue = node.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "showLegend", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.ShowLegend = node.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "heading", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.Heading = node.GetValue<string>();
                                updated = true;
                            }
                            else if (string.Compare(key, "numberOfHistogramBins", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.AuthoringInfo.NumberOfHistogramBins = node.GetValue<int>();
                                updated = true;
                            }
                            else if (string.Compare(key, "refreshValues", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                refreshValues = node.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "field", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Unlike the size updater, the field name is stored directly on
                                // Field and any value expression is cleared, so the refresh
                                // queries this field by name.
                                string transparencyVisualVariableField = node.GetValue<string>();

                                if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, transparencyVisualVariableField))
                                {
                                    return new AIFunctionError(string.Format(AIAssistantRes.FeatureLayerVizSkill_InvalidTransparencyField, layer.Name), "");
                                }

                                visualVariable.Field = transparencyVisualVariableField;
                                visualVariable.ValueExpressionInfo = null;
                                refreshValues = true;
                                fieldChangedInRequest = true;
                            }
                            else if (string.Compare(key, "normalizationField", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                visualVariable.NormalizationField = node.GetValue<string>();
                                refreshValues = true;
                            }
                            else if (string.Compare(key, "normalizationType", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string method = node.ToString();
                                if (method.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Nothing;
                                }
                                else if (method.Contains("field", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Field;
                                }
                                else if (method.Contains("log", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.Log;
                                }
                                else if (method.Contains("percent", StringComparison.OrdinalIgnoreCase)
                                    || method.Contains("total", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.PercentOfTotal;
                                }
                                refreshValues = true;
                            }
                            else if (string.Compare(key, "transparencyValues", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                var transparencyValues = node.AsArray();
                                // Each entry goes to the slot with the same index. A new two-slot
                                // array is made only when the variable has none.
                                for (int i = 0; i < transparencyValues.Count; i++)
                                {
                                    if (transparencyValues[i] != null)
                                    {
                                        // Entries that cannot be read as a number are skipped,
                                        // and that slot keeps its earlier value.
                                        var value = -1.0;
                                        bool parsed = false;
                                        // Catching per entry keeps one unreadable entry from
                                        // sending the whole request to the outer catch. Only
                                        // entries that parse set updated.
                                        try
                                        {
                                            value = transparencyValues[i].GetValue<double>();
                                            parsed = true;
                                        }
                                        catch { }
                                        if (parsed)
                                        {
                                            // Transparency is a percentage, so anything outside 0
                                            // to 100 is pulled to the nearest bound. For example,
                                            // 130 becomes 100 and -5 becomes 0.
                                            if (value < 0 || value > 100)
                                            {
                                                value = Math.Clamp(value, 0, 100);
                                            }

                                            visualVariable.TransparencyValues ??= new double[2];
                                            visualVariable.TransparencyValues[i] = value;
                                            updated = true;
                                        }
                                    }
                                }
                            }
                            else if (string.Compare(key, "dataValues", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Handled like transparencyValues, but a refresh in the same
                                // request replaces DataValues with the queried minimum and
                                // maximum.
                                var dataValues = node.AsArray();
                                for (int i = 0; i < dataValues.Count; i++)
                                {
                                    if (dataValues[i] != null)
                                    {
                                        // Entries that cannot be read as a number are skipped,
                                        // and that slot keeps its earlier value. Data values
                                        // are not clamped.
                                        double value = -1.0;
                                        bool parsed = false;
                                        try
                                        {
                                            value = dataValues[i].GetValue<double>();
                                            parsed = true;
                                        }
                                        catch { }
                                        if (parsed)
                                        {
                                            visualVariable.DataValues ??= new double[2];
                                            visualVariable.DataValues[i] = value;
                                            updated = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Without a field change, the query reuses the variable's value expression if it
                // has one, for example after only the normalization changed.
                if (refreshValues)
                {
                    updated = true;

                    // Validate that the field is still valid (if the user changed the field)
                    if (fieldChangedInRequest && (string.IsNullOrEmpty(visualVariable.Field) || IsNoneField(visualVariable.Field)))
                    {
                        visualVariable = null;
                    }
                    else
                    {
                        // Uses the same fixed query settings as the size updater, 10 bins and a
                        // standard deviation interval of 1, but sets no propertiesComeFrom value.
                        var args = new GenerateClassBreaksArgs()
                        {
                            repositoryID = layer.ProjectID,
                            mapURI = layer.Map.URI,
                            layerURI = layer.URI,
                            cimDataNormalizationMethod = Convert.ToInt32(visualVariable.NormalizationType),
                            normalizationField = visualVariable.NormalizationField,
                            requestedNumberOfBreaksOrHistogramBins = 10,
                            activeMapViewScale = SymbolizerUtils.GetMapScale(),
                            expressionTypeIsArcade = false,
                            rendererTarget = RendererTarget.Default,
                            isTrueProportional = false,
                            standardDeviationIntervalSize = 1.0,
                            definedIntervalSize = 0,
                            numberFormatXML = null,
                            sampleSize = SymbolizerAttributeDrivenViewModel.GetSampleSize(layer)
                        };
                        
                        if (fieldChangedInRequest)
                        {
                            args.breakField = visualVariable.Field;
                        }
                        else if (visualVariable.ValueExpressionInfo != null)
                        {
                            args.breakExpression = visualVariable.ValueExpressionInfo.Expression;
                            args.expressionTypeIsArcade = true;
                        }


                        // The statistics query runs on the QueuedTask thread. Its minimum and
                        // maximum then set DataValues and the slider limits, and a new field also
                        // sets the heading.
                        var result = await QueuedTask.Run(() => MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, false, true));
                        var stats = new ClassBreaksStatistics(result.GetStatistics());
                        double minValue = stats.Minimum;
                        double maxValue = stats.Maximum;
                        // DataValues always become the two-item pair [minimum, maximum] here,
                        // discarding any dataValues from the request.
                        visualVariable.DataValues =
                        [
                            minValue,
                            maxValue
                        ];
                        // Existing transparency values are kept across a refresh. Only a missing
                        // or empty array gets the defaults 70 and 30, which sit slot by slot
                        // beside the minimum and maximum data values.
                        if (visualVariable.TransparencyValues == null || visualVariable.TransparencyValues.Length == 0)
                        {
                            visualVariable.TransparencyValues =
                            [
                                70.0,
                                30.0,
                            ];
                        }

                        visualVariable.AuthoringInfo.MinSliderValue = minValue;
                        visualVariable.AuthoringInfo.MaxSliderValue = maxValue;

                        if (fieldChangedInRequest)
                        {
                            // The heading follows a new field name, overriding any heading given
                            // in the same request.
                            visualVariable.AuthoringInfo.Heading = visualVariable.Field;
                        }
                    }
                }
            }
            catch
            {
                // As in the size updater, writes made before the exception stay on the variable,
                // but the caller receives only the error.
                updated = false;
            }

            if (!updated)
            {
                return new AIFunctionError(String.Format(AIAssistantRes.FeatureLayerVizSkill_TransparencyVVNotApplied, layer.Name), "");
            }
            // As with size, success carries null when the field was set to none.
            return new AIFunctionResult(visualVariable);
        }
        #endregion
    }
}
