/*
 * Applies a JSON set of requested property changes to a feature layer's color or rotation visual
 * variable, and returns either the edited variable or an error result. Both methods parse the
 * request and a schema, then walk only the schema's keys. For each key that the request holds with
 * a non-null value, they write into the variable in place, and any requested field is first
 * checked against the layer's field list. The color path may then rebuild its value range by
 * querying class-break statistics inside QueuedTask.Run and filling in a default color ramp. The
 * rotation path sets each axis to none, random or a field expression, then clears the axes that
 * the current renderer reports as overridden, and the X and Y axes on layers that are not 3D scene
 * layers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
    internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// Edits the color visual variable from the request JSON and returns it wrapped in a
        /// result, or an AIFunctionError naming the layer. Simple authoring keys are written
        /// directly. The keys field, normalizationField and normalizationType instead mark the
        /// variable for regeneration, which requeries statistics and resets the value range. Every
        /// edit is made on the passed instance, so on an error return the caller's variable may
        /// already be partly changed.
        /// </summary>
        private static async Task<AIFunctionResult> UpdateColorVisualVariableProperties(FeatureLayer layer, CIMColorVisualVariable visualVariable, AIFieldInformation[] fieldInfos, string visualVariableSchemaJSON, string updatedRendererPropertiesJSON, string userRequest, bool layerHasJoins)
        {
            // Set only by keys that actually change the variable, or by a regeneration. If it is
            // still false after the loop, the method returns the "not applied" error even when the
            // JSON parsed cleanly.
            bool updated = false;

            try
            {
                // Parse failures, and a request that is not a JSON object, throw here and land in
                // the catch below, which turns them into the "not applied" error.
                var parsedUpdatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();

                // An empty object such as {} has nothing to apply, so the method rejects it before
                // touching the variable.
                if (parsedUpdatedProperties.Count == 0)
                {
                    return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_ColorVVNotApplied, layer.Name), string.Empty);
                }

                // Only property names from the schema are gathered; their values are ignored.
                // Request keys outside the schema are never looked at.
                var schema = JsonNode.Parse(visualVariableSchemaJSON).AsObject();
                HashSet<string> schemaKeys = new HashSet<string>();
                foreach (var prop in schema)
                {
                    schemaKeys.Add(prop.Key);
                }

                // These three values carry state from the key loop to the regeneration step after
                // it. fieldChangedInRequest tells that step whether to use the new field or the
                // variable's existing expression.
                var regenerateVisualVariable = false;
                string colorVisualVariableField = string.Empty;
                var fieldChangedInRequest = false;

                // Each schema key is looked up in the request with the schema's own spelling. The
                // branches below then match it against fixed names without regard to case.
                foreach (var key in schemaKeys)
                {
                    if (parsedUpdatedProperties.ContainsKey(key))
                    {
                        var value = parsedUpdatedProperties[key];
                        if (value != null)
                        {
                            // AuthoringInfo is created the first time any non-null value arrives.
                            // The regeneration step relies on this, because it writes slider
                            // values and the heading without a null check.
                            if (visualVariable.AuthoringInfo == null) visualVariable.AuthoringInfo = new CIMVisualVariableAuthoringInfo();

                            // GetValue<double> throws on a non-numeric JSON value, which aborts
                            // the whole update through the catch rather than skipping this key.
                            if (string.Compare(key, "minSliderValue", true) == 0)
                            {
                                visualVariable.AuthoringInfo.MinSliderValue = value.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "maxSliderValue", true) == 0)
                            {
                                visualVariable.AuthoringInfo.MaxSliderValue = value.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "showLegend", true) == 0)
                            {
                                visualVariable.AuthoringInfo.ShowLegend = value.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "heading", true) == 0)
                            {
                                visualVariable.AuthoringInfo.Heading = value.GetValue<string>();
                                updated = true;
                            }
                            else if (string.Compare(key, "numberOfHistogramBins", true) == 0)
                            {
                                visualVariable.AuthoringInfo.NumberOfHistogramBins = value.GetValue<int>();
                                updated = true;
                            }
                            else if (string.Compare(key, "refreshValues", true) == 0)
                            {
                                // Sets the regeneration flag to the given boolean but does not
                                // mark the variable as updated by itself. A request holding only
                                // refreshValues: false therefore ends in the "not applied" error.
                                regenerateVisualVariable = value.GetValue<bool>();
                            }
                            else if (string.Compare(key, "field", true) == 0)
                            {
                                // The field name is kept in a local, not written to the variable
                                // yet. It becomes the break field, the heading and an Arcade
                                // expression only after statistics are queried successfully.
                                colorVisualVariableField = value.GetValue<string>();

                                // Validate the field for compatibility: don't apply if there's a mismatch
                                if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, colorVisualVariableField))
                                {
                                    return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_ColorVVInvalidField, layer.Name), string.Empty);
                                }

                                // A field that passes the compatibility check always forces
                                // regeneration, because the old minimum and maximum belong to the
                                // previous field.
                                fieldChangedInRequest = true;
                                regenerateVisualVariable = true;
                            }
                            else if (string.Compare(key, "normalizationField", true) == 0)
                            {
                                // The normalization field is stored at once. Its effect on the
                                // range appears only through the regeneration that this branch
                                // requests.
                                visualVariable.NormalizationField = value.GetValue<string>();
                                regenerateVisualVariable = true;
                            }
                            else if (string.Compare(key, "normalizationType", true) == 0)
                            {
                                // The requested text is matched by substring in a fixed order:
                                // nothing, field, log, then percent or total. For example,
                                // "esriNormalizeByPercentOfTotal" contains none of the first three
                                // words and maps to percent of total. Text that matches none of
                                // the words leaves the existing normalization type unchanged.
                                var normalizationType = value.ToString();
                                if (normalizationType.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.esriNormalizeByNothing;
                                }
                                else if (normalizationType.Contains("field", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.esriNormalizeByField;
                                }
                                else if (normalizationType.Contains("log", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.esriNormalizeByLog;
                                }
                                else if (normalizationType.Contains("percent", StringComparison.OrdinalIgnoreCase) ||
                                         normalizationType.Contains("total", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.NormalizationType = DataNormalizationMethod.esriNormalizeByPercentOfTotal;
                                }
                                // Regeneration is requested even when no substring matched, so
                                // statistics are recomputed with the unchanged normalization type.
                                regenerateVisualVariable = true;
                            }
                            else if (string.Compare(key, "colorRamp", true) == 0)
                            {
                                // The ramp is built from the full user request text passed into
                                // this method; the JSON value under colorRamp is never read. A
                                // ramp set here also stops the default ramp from being loaded
                                // during regeneration.
                                visualVariable.ColorRamp = await ParseAndCreateColorRamp(userRequest);
                                updated = true;
                            }
                        }
                    }
                }

                // Regenerate Class Breaks
                if (regenerateVisualVariable)
                {
                    // Regeneration counts as an update on its own, so later failures inside it
                    // must return explicitly rather than rely on the final check.
                    updated = true;
                    if (fieldChangedInRequest)
                    {
                        // An empty name, or one that IsNoneField accepts, ends the method with a
                        // successful result carrying null instead of the variable, and no
                        // statistics are queried.
                        if (string.IsNullOrEmpty(colorVisualVariableField) || IsNoneField(colorVisualVariableField))
                        {
                            visualVariable = null;
                            return new AIFunctionResult(visualVariable);
                        }
                    }
                    // The statistics request targets this layer in its map. The bin count is fixed
                    // at 10 whatever numberOfHistogramBins was requested, and normalization is
                    // taken from the variable after the loop's edits.
                    var args = new GenerateClassBreaksArgs()
                    {
                        repositoryID = layer.ProjectID,
                        mapURI = layer.Map.URI,
                        layerURI = layer.URI,
                        cimDataNormalizationMethod = Convert.ToInt32(visualVariable.NormalizationType),
                        normalizationField = visualVariable.NormalizationField,
                        requestedNumberOfBreaksOrHistogramBins = 10, // Hardcoded
                        activeMapViewScale = SymbolizerUtils.GetMapScale(),
                        expressionTypeIsArcade = false,
                        rendererTarget = RendererTarget.Default,
                        isTrueProportional = false,
                        standardDeviationIntervalSize = 1.0,
                        definedIntervalSize = 0,
                        numberFormatXML = null,
                        sampleSize = SymbolizerAttributeDrivenViewModel.GetSampleSize(layer),
                        propertiesComeFrom = UseClassBreaksPropertiesFrom.ColorVisualVariable
                    };

                    // Uses a new field when the request supplied one; otherwise it reuses the
                    // variable's current value expression, marked as Arcade.
                    if (fieldChangedInRequest)
                    {
                        args.breakField = colorVisualVariableField;
                    }
                    else
                    {
                        // With no new field and no existing expression, neither breakField nor
                        // breakExpression is set, and the outcome depends on what the renderer
                        // service does with that request.
                        if (visualVariable.ValueExpressionInfo != null)
                        {
                            args.breakExpression = visualVariable.ValueExpressionInfo.Expression;
                            args.expressionTypeIsArcade = true;
                        }
                    }

                    IClassBreakResultInterop classBreaksResult = null;
                    // The statistics query and the style lookup run together inside
                    // QueuedTask.Run, which the method awaits before reading classBreaksResult.
                    await QueuedTask.Run(() =>
                    {
                        // Passed by ref, so the service may change args. Only the returned result
                        // is read afterwards.
                        classBreaksResult = MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args);
                        // Only a variable that still has no ramp gets the map's default
                        // graduated-color-unclassed ramp. The style comes back as CIM XML and is
                        // deserialized into a CIMColorRamp.
                        if (visualVariable.ColorRamp == null)
                        {
                            var resultColorRampCimStr = MappingModule.Current.MapAuthoringService.GetDefaultStyleForMap(layer.ProjectID, layer.Map.URI, eSymbologyType.GraduatedColorUnclassed, StyleItemType.ColorRamp);
                            visualVariable.ColorRamp = XmlUtil.DeserializeXMLEx<CIMColorRamp>(resultColorRampCimStr, false);
                        }
                    });

                    // A null statistics result sends the method to the "not applied" error below,
                    // although loop edits such as a new normalization field stay on the variable.
                    if (classBreaksResult != null)
                    {
                        // This runs only when regeneration happened, so AuthoringInfo was already
                        // created in the loop. The heading takes the field from the request when
                        // the request changed the field. Otherwise the existing or requested heading stays.
                        if (fieldChangedInRequest)
                            visualVariable.AuthoringInfo.Heading = colorVisualVariableField;
                        // The computed minimum and maximum overwrite any minSliderValue or
                        // maxSliderValue given in the same request, because this step runs after
                        // the key loop.
                        var stats = new ClassBreaksStatistics(classBreaksResult.GetStatistics());
                        visualVariable.MinValue = stats.Minimum;
                        visualVariable.MaxValue = stats.Maximum;
                        visualVariable.AuthoringInfo.MinSliderValue = stats.Minimum;
                        visualVariable.AuthoringInfo.MaxSliderValue = stats.Maximum;

                        if (fieldChangedInRequest)
                        {
                            // A new field is stored as an Arcade value expression built from its
                            // name, taking layer joins into account. The plain Expression string
                            // is cleared so that only the value expression describes the data.
                            visualVariable.Expression = string.Empty;
                            var arcadeExpression = Symbology.SymbolizerUtils.MakeArcadeExpressionFromFieldName(colorVisualVariableField, layerHasJoins);
                            visualVariable.ValueExpressionInfo = new CIMExpressionInfo { Expression = arcadeExpression, Title = LocalResources.SymbolizerRes.FormatCustom };
                        }
                    }
                    else
                    {
                        // Reached only when regeneration ran but no statistics came back.
                        return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_ColorVVNotApplied, layer.Name), string.Empty);
                    }
                }
            }
            catch
            {
                // Any exception, from parsing, a type mismatch in GetValue, the statistics query
                // or the ramp lookup, is turned into the same "not applied" error. No detail is
                // reported.
                updated = false;
            }

            // Returns that happen inside the try, including the null-variable result for a None
            // field, skip this check.
            if (!updated)
            {
                return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_ColorVVNotApplied, layer.Name), string.Empty);
            }

            // The result wraps the same instance that was passed in, now edited.
            return new AIFunctionResult(visualVariable);
        }

        /// <summary>
        /// Edits the rotation visual variable from the request JSON and returns it in a completed
        /// task. No work is awaited, so every exception is caught by the local try. Each axis
        /// object may name a field, a random range or neither. Once the loop ends, axes that the
        /// current renderer reports as overridden, and the X and Y axes on layers that are not 3D
        /// scene layers, are set to null whatever the request asked for.
        /// </summary>
        private static Task<AIFunctionResult> UpdateRotationVisualVariableProperties(FeatureLayer layer, CIMRotationVisualVariable visualVariable, AIFieldInformation[] fieldInfos, string visualVariableSchemaJSON, string updatedRendererPropertiesJSON, CIMRenderer currentRenderer, bool layerHasJoins)
        {
            bool updated = false;

            try
            {
                // True only for a 3D scene layer in a scene map. A layer with no map counts as not
                // 3D, which rules out the X and Y axes.
                var isScene3DLayer = layer.Map != null && layer.Map.IsScene == true && layer.SceneLayerType == SceneLayerType.SceneLayer3D;
                // Each flag is true when the current renderer reports no overridden properties for
                // that rotation scope, and for X and Y also requires a 3D scene layer. A false
                // flag means that axis is cleared after the loop.
                var wasRotationZVVAdded = !PrimitiveOverrideUtil.HasOverridenProperties(currentRenderer, LayerOverrideScope.RotationZ);
                var wasRotationXVVAdded = isScene3DLayer == true && !PrimitiveOverrideUtil.HasOverridenProperties(currentRenderer, LayerOverrideScope.RotationX);
                var wasRotationYVVAdded = isScene3DLayer == true && !PrimitiveOverrideUtil.HasOverridenProperties(currentRenderer, LayerOverrideScope.RotationY);
                // As in the color path, invalid JSON or a non-object throws into the catch and
                // gives the rotation "not applied" error.
                var parsedUpdatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();

                if (parsedUpdatedProperties.Count == 0)
                {
                    return Task.FromResult<AIFunctionResult>(new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_RotationVVNotApplied, layer.Name), string.Empty));
                }

                // Schema keys decide which request properties are read; their values are unused.
                var schema = JsonNode.Parse(visualVariableSchemaJSON).AsObject();
                HashSet<string> schemaKeys = new HashSet<string>();
                foreach (var prop in schema)
                {
                    schemaKeys.Add(prop.Key);
                }

                // Keys are found in the request with the schema's spelling and dispatched by
                // case-insensitive comparison against the fixed names below.
                foreach (var key in schemaKeys)
                {
                    if (parsedUpdatedProperties.ContainsKey(key))
                    {
                        var value = parsedUpdatedProperties[key];
                        if (value != null)
                        {
                            // AuthoringInfo is created on the first non-null value so that the
                            // slider, legend, heading and bin branches can write to it without
                            // null checks.
                            if (visualVariable.AuthoringInfo == null) visualVariable.AuthoringInfo = new CIMVisualVariableAuthoringInfo();

                            // Slider values are stored exactly as sent. Unlike the color path,
                            // nothing recomputes them from data statistics.
                            if (string.Compare(key, "minSliderValue", true) == 0)
                            {
                                visualVariable.AuthoringInfo.MinSliderValue = value.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "maxSliderValue", true) == 0)
                            {
                                visualVariable.AuthoringInfo.MaxSliderValue = value.GetValue<double>();
                                updated = true;
                            }
                            else if (string.Compare(key, "showLegend", true) == 0)
                            {
                                visualVariable.AuthoringInfo.ShowLegend = value.GetValue<bool>();
                                updated = true;
                            }
                            else if (string.Compare(key, "heading", true) == 0)
                            {
                                visualVariable.AuthoringInfo.Heading = value.GetValue<string>();
                                updated = true;
                            }
                            else if (string.Compare(key, "numberOfHistogramBins", true) == 0)
                            {
                                visualVariable.AuthoringInfo.NumberOfHistogramBins = value.GetValue<int>();
                                updated = true;
                            }
                            else if (string.Compare(key, "visualVariableInfoX", true) == 0)
                            {
                                // AsObject throws if the value is not a JSON object, which aborts
                                // the whole update through the catch.
                                var visualVariableInfoX = value.AsObject();
                                var definedFieldInRequest = false;
                                string visualVariableInfoXField = null;
                                // The random range defaults to 0 through 360. It is used only when
                                // the field turns out to be a random selector.
                                var randomMax = 360.0;
                                var randomMin = 0.0;
                                // The field is checked against fieldInfos before anything is
                                // written, and a failing name returns the invalid-field error at
                                // once. A null field value counts as not supplied.
                                if (visualVariableInfoX.TryGetPropertyValue("field", out var visualVariableInfoXFieldValue))
                                {
                                    if (visualVariableInfoXFieldValue != null)
                                    {
                                        visualVariableInfoXField = visualVariableInfoXFieldValue.GetValue<string>();

                                        // Validate the field for compatibility: don't apply if there's a mismatch
                                        if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, visualVariableInfoXField))
                                        {
                                            return Task.FromResult<AIFunctionResult>(new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_RotationInvalidField, layer.Name), string.Empty));
                                        }

                                        definedFieldInRequest = true;
                                    }
                                }
                                // A null or missing randomMax keeps the default of 360.
                                if (visualVariableInfoX.TryGetPropertyValue("randomMax", out var visualVariableInfoXRandomMax))
                                {
                                    if (visualVariableInfoXRandomMax != null)
                                    {
                                        randomMax = visualVariableInfoXRandomMax.GetValue<double>();
                                    }
                                }
                                if (visualVariableInfoX.TryGetPropertyValue("randomMin", out var visualVariableInfoXRandomMin))
                                {
                                    if (visualVariableInfoXRandomMin != null)
                                    {
                                        randomMin = visualVariableInfoXRandomMin.GetValue<double>();
                                    }
                                }

                                // Any axis object counts as an update, even one with no field and
                                // no range. Without a field, that axis is left unchanged.
                                updated = true;

                                // Only a supplied field changes the axis. Random bounds given
                                // without a field are read but never stored.
                                if (definedFieldInRequest)
                                {
                                    // An empty name, or one that IsNoneField accepts, makes the
                                    // axis inactive. A missing axis object is created first, so
                                    // the None type can be recorded.
                                    if (string.IsNullOrEmpty(visualVariableInfoXField) || IsNoneField(visualVariableInfoXField))
                                    {
                                        if (visualVariable.VisualVariableInfoX == null) visualVariable.VisualVariableInfoX = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoX.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoX.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoX.VisualVariableInfoType = VisualVariableInfoType.None;
                                    }
                                    else if (IsRandomField(visualVariableInfoXField))
                                    {
                                        // For a random axis the bounds are limited to 0 through
                                        // 360 degrees. For example, randomMax 400 and randomMin
                                        // -15 are stored as 360 and 0, while 90 and 10 are stored
                                        // unchanged.
                                        if (visualVariable.VisualVariableInfoX == null) visualVariable.VisualVariableInfoX = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoX.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoX.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoX.VisualVariableInfoType = VisualVariableInfoType.Random;
                                        visualVariable.VisualVariableInfoX.RandomMax = randomMax > 360.0 ? 360.0 : randomMax;
                                        visualVariable.VisualVariableInfoX.RandomMin = randomMin < 0.0 ? 0.0 : randomMin;
                                    }
                                    else
                                    {
                                        // Any other compatible field becomes an Arcade value
                                        // expression built from its name, taking layer joins into
                                        // account, and the plain Expression string is cleared.
                                        if (visualVariable.VisualVariableInfoX == null) visualVariable.VisualVariableInfoX = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoX.Expression = string.Empty;
                                        var arcadeExpression = Symbology.SymbolizerUtils.MakeArcadeExpressionFromFieldName(visualVariableInfoXField, layerHasJoins);
                                        visualVariable.VisualVariableInfoX.ValueExpressionInfo = new CIMExpressionInfo { Expression = arcadeExpression, Title = LocalResources.SymbolizerRes.FormatCustom };
                                        visualVariable.VisualVariableInfoX.VisualVariableInfoType = VisualVariableInfoType.Expression;
                                    }
                                }
                            }
                            else if (string.Compare(key, "visualVariableInfoY", true) == 0)
                            {
                                // Follows the same rules as the X axis: validation first, random
                                // bounds limited to 0 through 360, and changes only when a field
                                // is given.
                                var visualVariableInfoY = value.AsObject();
                                var definedFieldInRequest = false;
                                string visualVariableInfoYField = null;
                                var randomMax = 360.0;
                                var randomMin = 0.0;
                                if (visualVariableInfoY.TryGetPropertyValue("field", out var visualVariableInfoYFieldValue))
                                {
                                    if (visualVariableInfoYFieldValue != null)
                                    {
                                        visualVariableInfoYField = visualVariableInfoYFieldValue.GetValue<string>();

                                        // Validate the field for compatibility: don't apply if there's a mismatch
                                        if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, visualVariableInfoYField))
                                        {
                                            return Task.FromResult<AIFunctionResult>(new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_RotationInvalidField, layer.Name), string.Empty));
                                        }

                                        definedFieldInRequest = true;
                                    }
                                }
                                if (visualVariableInfoY.TryGetPropertyValue("randomMax", out var visualVariableInfoYRandomMax))
                                {
                                    if (visualVariableInfoYRandomMax != null)
                                    {
                                        randomMax = visualVariableInfoYRandomMax.GetValue<double>();
                                    }
                                }
                                if (visualVariableInfoY.TryGetPropertyValue("randomMin", out var visualVariableInfoYRandomMin))
                                {
                                    if (visualVariableInfoYRandomMin != null)
                                    {
                                        randomMin = visualVariableInfoYRandomMin.GetValue<double>();
                                    }
                                }

                                updated = true;

                                if (definedFieldInRequest)
                                {
                                    if (string.IsNullOrEmpty(visualVariableInfoYField) || IsNoneField(visualVariableInfoYField))
                                    {
                                        if (visualVariable.VisualVariableInfoY == null) visualVariable.VisualVariableInfoY = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoY.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoY.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoY.VisualVariableInfoType = VisualVariableInfoType.None;
                                    }
                                    else if (IsRandomField(visualVariableInfoYField))
                                    {
                                        if (visualVariable.VisualVariableInfoY == null) visualVariable.VisualVariableInfoY = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoY.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoY.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoY.VisualVariableInfoType = VisualVariableInfoType.Random;
                                        visualVariable.VisualVariableInfoY.RandomMax = randomMax > 360.0 ? 360.0 : randomMax;
                                        visualVariable.VisualVariableInfoY.RandomMin = randomMin < 0.0 ? 0.0 : randomMin;
                                    }
                                    else
                                    {
                                        if (visualVariable.VisualVariableInfoY == null) visualVariable.VisualVariableInfoY = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoY.Expression = string.Empty;
                                        var arcadeExpression = Symbology.SymbolizerUtils.MakeArcadeExpressionFromFieldName(visualVariableInfoYField, layerHasJoins);
                                        visualVariable.VisualVariableInfoY.ValueExpressionInfo = new CIMExpressionInfo { Expression = arcadeExpression, Title = LocalResources.SymbolizerRes.FormatCustom };
                                        visualVariable.VisualVariableInfoY.VisualVariableInfoType = VisualVariableInfoType.Expression;
                                    }
                                }
                            }
                            else if (string.Compare(key, "visualVariableInfoZ", true) == 0)
                            {
                                // Follows the same rules as the X axis. This axis is cleared
                                // afterwards only when the renderer overrides rotation about Z,
                                // not when the layer is 2D.
                                var visualVariableInfoZ = value.AsObject();
                                var definedFieldInRequest = false;
                                string visualVariableInfoZField = null;
                                var randomMax = 360.0;
                                var randomMin = 0.0;
                                if (visualVariableInfoZ.TryGetPropertyValue("field", out var visualVariableInfoZFieldValue))
                                {
                                    if (visualVariableInfoZFieldValue != null)
                                    {
                                        visualVariableInfoZField = visualVariableInfoZFieldValue.GetValue<string>();

                                        // Validate the field for compatibility: don't apply if there's a mismatch
                                        if (!CheckFieldCompatibilityForVisualVariables(fieldInfos, visualVariableInfoZField))
                                        {
                                            return Task.FromResult<AIFunctionResult>(new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_RotationInvalidField, layer.Name), string.Empty));
                                        }

                                        definedFieldInRequest = true;
                                    }
                                }
                                if (visualVariableInfoZ.TryGetPropertyValue("randomMax", out var visualVariableInfoZRandomMax))
                                {
                                    if (visualVariableInfoZRandomMax != null)
                                    {
                                        randomMax = visualVariableInfoZRandomMax.GetValue<double>();
                                    }
                                }
                                if (visualVariableInfoZ.TryGetPropertyValue("randomMin", out var visualVariableInfoZRandomMin))
                                {
                                    if (visualVariableInfoZRandomMin != null)
                                    {
                                        randomMin = visualVariableInfoZRandomMin.GetValue<double>();
                                    }
                                }

                                updated = true;

                                if (definedFieldInRequest)
                                {
                                    if (string.IsNullOrEmpty(visualVariableInfoZField) || IsNoneField(visualVariableInfoZField))
                                    {
                                        if (visualVariable.VisualVariableInfoZ == null) visualVariable.VisualVariableInfoZ = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoZ.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoZ.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoZ.VisualVariableInfoType = VisualVariableInfoType.None;
                                    }
                                    else if (IsRandomField(visualVariableInfoZField))
                                    {
                                        if (visualVariable.VisualVariableInfoZ == null) visualVariable.VisualVariableInfoZ = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoZ.Expression = string.Empty;
                                        visualVariable.VisualVariableInfoZ.ValueExpressionInfo = null;
                                        visualVariable.VisualVariableInfoZ.VisualVariableInfoType = VisualVariableInfoType.Random;
                                        visualVariable.VisualVariableInfoZ.RandomMax = randomMax > 360.0 ? 360.0 : randomMax;
                                        visualVariable.VisualVariableInfoZ.RandomMin= randomMin < 0.0 ? 0.0 : randomMin;
                                    }
                                    else
                                    {
                                        if (visualVariable.VisualVariableInfoZ == null) visualVariable.VisualVariableInfoZ = new CIMVisualVariableInfo();
                                        visualVariable.VisualVariableInfoZ.Expression = string.Empty;
                                        var arcadeExpression = Symbology.SymbolizerUtils.MakeArcadeExpressionFromFieldName(visualVariableInfoZField, layerHasJoins);
                                        visualVariable.VisualVariableInfoZ.ValueExpressionInfo = new CIMExpressionInfo { Expression = arcadeExpression, Title = LocalResources.SymbolizerRes.FormatCustom };
                                        visualVariable.VisualVariableInfoZ.VisualVariableInfoType = VisualVariableInfoType.Expression;
                                    }
                                }
                            }
                            else if (string.Compare(key, "rotationTypeZ", true) == 0)
                            {
                                // Any text containing "geographic", in any case, selects
                                // geographic rotation. Every other value, including unexpected
                                // text, falls back to arithmetic.
                                if (value.ToString().Contains("geographic", StringComparison.OrdinalIgnoreCase))
                                {
                                    visualVariable.RotationTypeZ = SymbolRotationType.Geographic;
                                }
                                else
                                {
                                    visualVariable.RotationTypeZ = SymbolRotationType.Arithmetic;
                                }
                                updated = true;
                            }
                            else if (string.Compare(key, "normalToSurface", true) == 0)
                            {
                                // A non-boolean JSON value throws here and aborts the whole
                                // update.
                                visualVariable.NormalToSurface = value.GetValue<bool>();
                                updated = true;
                            }
                        }
                    }
                }

                // This clearing runs after every request edit, so it overrides any Z-axis change
                // the request made.
                if (!wasRotationZVVAdded)
                {
                    visualVariable.VisualVariableInfoZ = null;
                }
                // The Y axis is cleared on layers that are not 3D scene layers, and wherever the
                // renderer overrides rotation about Y.
                if (!wasRotationYVVAdded)
                {
                    visualVariable.VisualVariableInfoY = null;
                }
                // The X axis follows the same rule as Y: kept only on a 3D scene layer whose
                // renderer does not override rotation about X.
                if (!wasRotationXVVAdded)
                {
                    visualVariable.VisualVariableInfoX = null;
                }
            }
            catch
            {
                // Any exception becomes the rotation "not applied" error. Edits made before the
                // failure remain on the caller's instance.
                updated = false;
            }

            // A request whose keys all matched nothing, or held only null values, reaches this
            // error path.
            if (!updated)
            {
                return Task.FromResult<AIFunctionResult>(new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_RotationVVNotApplied, layer.Name), string.Empty));
            }

            // The task is already complete and wraps the same instance that was passed in.
            return Task.FromResult<AIFunctionResult>(new AIFunctionResult(visualVariable));
        }
    }
}
