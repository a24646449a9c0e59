/*
 * Applies a partial class-breaks renderer update, given as JSON, to a feature layer and then hands
 * the result to the visual-variable step that sets the renderer. The property names come from the
 * schema JSON, and each one that also appears in the update is either collected into a local
 * "pending" value or patched directly into the renderer's JSON. All reading and writing of the
 * layer and CIM happens inside one QueuedTask, in a fixed order: collect values, rebuild the
 * renderer from JSON, apply field, heading and symbol changes, then either regenerate the breaks
 * or adjust the existing ones. Any exception, or ending with nothing changed, yields an
 * AIFunctionError naming the layer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

using CIMColor = ArcGIS.Core.CIM.CIMColor;
using XmlSerialization = ArcGIS.Desktop.Internal.Mapping.Assistant.XmlSerialization;


namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
  {
    #region RendererExpert
    /// <summary>
    /// Returns the result of UpdateVisualVariablesAndSetRenderer when something changed or
    /// visual-variable text was given; otherwise, or on any exception, it returns the "update
    /// failed" error. The update JSON must parse to an object, because AsObject throws for arrays
    /// or values and that lands in the catch below.
    /// </summary>
    private static async Task<AIFunctionResult> UpdateClassBreaksRendererProperties(FeatureLayer layer,
      string rendererSchemaJSON,
      string updatedRendererPropertiesJSON,
      string fullUserRequest,
      string visualVariablePartOfUserRequest)
    {
      // Set to true by every step that changes the renderer; it decides at the end between handing
      // on the renderer and returning the failure error.
      bool updated = false;
      try
      {
        JsonObject parsedUpdatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
        // An empty update object has nothing to apply, so the method fails at once without
        // touching the layer.
        if (parsedUpdatedProperties.Count == 0)
        {
          return new AIFunctionError($"{string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name)}", "Renderer Update Failed");
        }

        CIMClassBreaksRenderer updatedRenderer = null;
        CIMSymbol updatedBackgroundSymbol = null;
        CIMSymbol updatedDefaultSymbol = null;
        CIMSymbol upatedExclusionSymbol = null;
        CIMSymbol updatedTemplateSymbol = null;
        ClassificationMethod? updatedClassificationMethod = null;
        DataNormalizationMethod? updatedDataNormalizationMethod = null;
        // -1 is the sentinel for "no break count requested"; regeneration then keeps the current
        // number of breaks.
        int updatedNumberOfBreaks = -1;
        double? minimumSymbolSize = null;
        double? maximumSymbolSize = null;
        // Keyed by the zero-based break index; the tuple holds the new symbol (or null), the new
        // label (or empty) and the new upper bound (or null when the bound stays as it is).
        Dictionary<int, (CIMSymbol, string, double?)> updatedBreakSymbolsDict = new Dictionary<int, (CIMSymbol, string, double?)>();
        CIMColorRamp updatedColorRamp = null;
        string updatedClassificationField = string.Empty;
        string updatedNormalizationField = string.Empty;
        bool useDefaultSymbol = false;
        string defaultLabel = string.Empty;

        bool updateAllBreaks = false;
        bool updateAllSymbols = false;

        //MU-66101 there is no template symbol by default, upon user request initialized to equiv of break Symbol in middle
        JsonNode templateSymbolJSON = null;

        // Only the top-level key names of the schema are used. They define which keys of the
        // update are looked at, so a key in the update that is missing from the schema is ignored.
        JsonObject jsonProperties = JsonNode.Parse(rendererSchemaJSON).AsObject();

        //We need to get property names from the schema and see which renderer properties were set in the request, also reading the renderer schema might be an overkill since
        //we can find out whats in the schema by simply comparing with the CIMClassBreaksRenderer instance
        HashSet<string> properties = new HashSet<string>();
        foreach (var kv in jsonProperties)
        {
          properties.Add(kv.Key);
        }

        // The renderer, the field info and the CIM service calls are all made on the main CIM
        // thread, which is why every read and write of the layer sits inside this QueuedTask.
        await QueuedTask.Run(async () =>
        {
          // Filled lazily by the first field or normalization-field property and reused afterwards
          // for heading text; it stays null when neither property is present.
          FieldDescription[] fieldInfos = null;

          updatedRenderer = (layer.GetRenderer() as CIMClassBreaksRenderer);
          // The current UseDefaultSymbol and DefaultLabel are captured here because the renderer
          // is rebuilt from JSON further down and these two values are written back onto it
          // afterwards.
          useDefaultSymbol = updatedRenderer.UseDefaultSymbol;
          defaultLabel = updatedRenderer.DefaultLabel;
            // JSON snapshot of the current renderer; properties without a dedicated branch are
            // patched into this text, and the renderer is rebuilt from it after the loop.
            string rendererJSON = updatedRenderer.ToJson(null);

          // Read before the loop so the "breaks" branch sees this flag no matter where "breaks"
          // falls in the schema's property order.
          if (parsedUpdatedProperties.ContainsKey("updateAllBreaks"))
          {
            updateAllBreaks = parsedUpdatedProperties["updateAllBreaks"].GetValue<bool>();
          }

          foreach (string property in properties)
          {
            if (parsedUpdatedProperties.ContainsKey(property))
            {
              var value = parsedUpdatedProperties[property];
              if (value != null)
              {
                // Every branch compares names case-insensitively (ignoreCase true), so "Field" and
                // "field" both reach this branch.
                if (string.Compare(property, "field", true) == 0)
                {
                  //MU-65790 validate the incoming value for field, to see if its a valid field name, it was rare to get the correct
                  //field name in the json for the field property, returned the alias many times and some other random text.
                  string classificationFieldFromRequest = value.ToString();
                  if (!string.IsNullOrEmpty(classificationFieldFromRequest))
                  {
                    // The requested text may be a field alias or loose wording, so it is matched
                    // against the layer's fields instead of being used as it stands; only a
                    // matched field's real Name is kept.
                    fieldInfos ??= layer.QueryLayerFieldInfo();
                    // Case-insensitive match on either alias or name, because the request can hold
                    // an alias or loose text instead of the exact field name. An exact match wins,
                    // otherwise the first field containing the text. When nothing matches, the
                    // field stays unchanged.
                    FieldDescription matchedField = FindRequestedField(fieldInfos, classificationFieldFromRequest);
                    if (matchedField != null)
                    {
                      updatedClassificationField = matchedField.Name;
                    }
                  }
                }
                else if (string.Compare(property, "normalizationField", true) == 0)
                {
                  //validate the incoming value for normalization field, to see if its a valid field name, it was rare to get the correct
                  //field name in the json for the field property, returned the alias many times and some other random text.
                  string normFieldFromRequest = value.ToString();
                  if (!string.IsNullOrEmpty(normFieldFromRequest))
                  {
                    fieldInfos ??= layer.QueryLayerFieldInfo();
                    FieldDescription matchedField = FindRequestedField(fieldInfos, normFieldFromRequest);
                    if (matchedField != null)
                    {
                      updatedNormalizationField = matchedField.Name;
                    }
                  }
                }
                else if (string.Compare(property, "updateAllSymbols", true) == 0)
                {
                  // Any "templateSymbol" handled later in this same loop uses this value, so
                  // whether a template symbol is applied to every break depends on this key coming
                  // first in the schema order.
                  updateAllSymbols = value.GetValue<bool>();
                }
                else if (string.Compare(property, "backgroundSymbol", true) == 0)
                {
                  CIMSymbol theCurrentSymbol = updatedRenderer.BackgroundSymbol != null ? updatedRenderer.BackgroundSymbol.Symbol : null;
                  // The current background symbol is passed as the base so that a partial
                  // description, such as a colour only, changes the existing symbol rather than
                  // replacing it outright.
                  updatedBackgroundSymbol = await GetCIMSymbolFromJsonNode(value, theCurrentSymbol, fullUserRequest, layer, false);
                }
                else if (string.Compare(property, "outOfRangeSymbol", true) == 0)
                {
                  // The out-of-range request is stored as the renderer's DefaultSymbol.
                  CIMSymbol theCurrentSymbol = updatedRenderer.DefaultSymbol != null ? updatedRenderer.DefaultSymbol.Symbol : null;
                  updatedDefaultSymbol = await GetCIMSymbolFromJsonNode(value, theCurrentSymbol, fullUserRequest, layer, false);
                }
                else if (string.Compare(property, "exclusionSymbol", true) == 0)
                {
                  CIMSymbol theCurrentSymbol = updatedRenderer.ExclusionSymbol != null ? updatedRenderer.ExclusionSymbol.Symbol : null;
                  upatedExclusionSymbol = await GetCIMSymbolFromJsonNode(value, theCurrentSymbol, fullUserRequest, layer, false);
                }
                else if (string.Compare(property, "templateSymbol", true) == 0)
                {
                  if (updateAllSymbols)
                  {
                    // In the all-symbols case the raw JSON is only kept here; it is applied to
                    // each break near the end, after any regeneration has produced the final
                    // breaks.
                    templateSymbolJSON = value;
                  }
                  else
                  {
                    // With no template symbol stored, the symbol of the middle break is used as
                    // the base. For example, 5 breaks give index 2, and 4 breaks also give index
                    // 2; with no breaks at all, no template update happens.
                    CIMSymbolReference csr = updatedRenderer.AuthoringInfo?.TemplateSymbol;
                    if (csr == null && updatedRenderer.Breaks.Length > 0)
                    {
                      csr = updatedRenderer.Breaks[updatedRenderer.Breaks.Length / 2].Symbol;
                    }

                    if (csr != null)
                    {
                      updatedTemplateSymbol = await GetCIMSymbolFromJsonNode(value, csr.Symbol, fullUserRequest, layer, false);
                    }
                  }
                }
                else if (string.Compare(property, "colorRamp", true) == 0)
                {
                  // The colour ramp is built from the full user request text, not from the JSON
                  // value of this property.
                  updatedColorRamp = await ParseAndCreateColorRamp(fullUserRequest, null);
                }
                else if (string.Compare(property, "classificationMethod", true) == 0)
                {
                  string updatedClassificationMethodFromRequest = value.ToString();
                  // Keywords are tested in this order and the first match wins, so "Geometric
                  // Interval" becomes GeometricInterval and "Equal Interval" becomes
                  // EqualInterval; text that matches none leaves the method unchanged.
                  if (updatedClassificationMethodFromRequest.Contains("equal", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.EqualInterval;
                  }
                  else if (updatedClassificationMethodFromRequest.Contains("defined", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.DefinedInterval;
                  }
                  else if (updatedClassificationMethodFromRequest.Contains("geometric", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.GeometricInterval;
                  }
                  else if (updatedClassificationMethodFromRequest.Contains("natural", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.NaturalBreaks;
                  }
                  else if (updatedClassificationMethodFromRequest.Contains("quantile", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.Quantile;
                  }
                  else if (updatedClassificationMethodFromRequest.Contains("standard", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedClassificationMethod = ClassificationMethod.StandardDeviation;
                  }
                }
                else if (string.Compare(property, "normalizationType", true) == 0)
                {
                  string updatedNormalizationMethodFromRequest = value.ToString();
                  // Same first-match keyword approach: "percent of total" matches "percent", "by
                  // field" matches "field", and text that matches none leaves the normalization
                  // type unchanged.
                  if (updatedNormalizationMethodFromRequest.Contains("nothing", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedDataNormalizationMethod = DataNormalizationMethod.NoNormalization;
                  }
                  else if (updatedNormalizationMethodFromRequest.Contains("field", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedDataNormalizationMethod = DataNormalizationMethod.ByField;
                  }
                  else if (updatedNormalizationMethodFromRequest.Contains("log", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedDataNormalizationMethod = DataNormalizationMethod.ByLog;
                  }
                  else if (updatedNormalizationMethodFromRequest.Contains("percent", StringComparison.OrdinalIgnoreCase) || updatedNormalizationMethodFromRequest.Contains("total", StringComparison.OrdinalIgnoreCase))
                  {
                    updatedDataNormalizationMethod = DataNormalizationMethod.ByPercentOfTotal;
                  }
                }
                else if (string.Compare(property, "minimumSymbolSize", true) == 0)
                {
                  minimumSymbolSize = Convert.ToDouble(value.ToString());
                }
                else if (string.Compare(property, "maximumSymbolSize", true) == 0)
                {
                  maximumSymbolSize = Convert.ToDouble(value.ToString());
                }
                else if (string.Compare(property, "breaks", true) == 0)
                {
                  // Each array entry may name a break by its 1-based "breakIndex" or by an
                  // existing "breakValue" (upper bound), and may carry a new symbol and label.
                  JsonArray jsonBreaksArray = value.AsArray();
                  for (int i = 0; i < jsonBreaksArray.Count; i++)
                  {
                    Dictionary<string, JsonNode> dictBreak = jsonBreaksArray[i].AsObject().ToDictionary();

                    double? breakValue = null;
                    if (dictBreak.TryGetValue("breakValue", out JsonNode bv))
                    {
                      breakValue = Convert.ToDouble(bv.ToString());
                    }

                    // When all breaks are being redefined, an entry without a break value is
                    // skipped; it then does not count toward the number of breaks kept further
                    // down.
                    if (!breakValue.HasValue && updateAllBreaks)
                    {
                      continue;
                    }

                    CIMClassBreak breakToBeUpdated = null;
                    int breakIndex = -1;
                    if (dictBreak.TryGetValue("breakIndex", out JsonNode bi))
                    {
                      // The request counts breaks from 1, so "breakIndex": 3 selects Breaks[2]; a
                      // missing index stays at -1 and falls through to matching by upper bound.
                      breakIndex = Convert.ToInt32(bi.ToString()) - 1;
                    }

                    string breakLabel = string.Empty;
                    if (dictBreak.TryGetValue("breakLabel", out JsonNode bl))
                    {
                      breakLabel = bl.ToString();
                      // Any double-quote characters are removed from the label text before it is
                      // stored.
                      breakLabel = breakLabel.Replace("\"", "");
                    }

                    if (breakIndex >= 0 && breakIndex < updatedRenderer.Breaks.Length)
                    {
                      breakToBeUpdated = updatedRenderer.Breaks[breakIndex];
                    }

                    bool breakValueUpdated = true;
                    if (breakToBeUpdated == null && breakValue.HasValue)
                    {
                      //if break for the given index was not found, then we look for break with  given upper bound value
                      for (int b = 0; b < updatedRenderer.Breaks.Length; b++)
                      {
                        // Exact double equality: a requested value of 100 finds a break whose
                        // UpperBound is exactly 100.0, and no tolerance is applied.
                        if (updatedRenderer.Breaks[b].UpperBound == breakValue.Value)
                        {
                          breakValueUpdated = false;//this means we found break with break value that we were searching for in existing symbology 
                          breakIndex = b;
                          breakToBeUpdated = updatedRenderer.Breaks[b];
                          break;
                        }
                      }
                    }

                    if (breakToBeUpdated != null)
                    {
                      CIMSymbol updatedSymbol = null;
                      if (dictBreak.TryGetValue("breakSymbol", out JsonNode bs))
                      {
                        updatedSymbol = await GetCIMSymbolFromJsonNode(bs, breakToBeUpdated.Symbol?.Symbol, fullUserRequest, layer, true);
                      }

                      // A break found by its existing upper bound keeps that bound, so the value
                      // is dropped here; this stops it from being rewritten and from turning off
                      // break regeneration below.
                      if (!breakValueUpdated)
                      {
                        //if new breakValue has only changed one break symbol, no need to regenerate the other break symbols, the break value was not updated as it existed already
                        breakValue = null;
                      }
                      // A later entry for the same break index replaces an earlier one.
                      updatedBreakSymbolsDict[breakIndex] = (updatedSymbol, breakLabel, breakValue);
                    }
                  }
                }
                else if (string.Compare(property, "useDefaultSymbol", true) == 0)
                {
                  useDefaultSymbol = value.GetValue<bool>();
                }
                else if (string.Compare(property, "defaultLabel", true) == 0)
                {
                  defaultLabel = value.GetValue<string>();
                }
                else if (string.Compare(property, "numberOfBreaks", true) == 0)
                {
                  updatedNumberOfBreaks = value.GetValue<int>();
                }
                else
                {
                  // Properties without a dedicated branch are written straight into the renderer
                  // JSON by UpdateJsonProperty and count as a change right away.
                  rendererJSON = UpdateJsonProperty(rendererJSON, property, value);

                  updated = true;
                }

              }
            }
          }

          // From here on the renderer is the instance rebuilt from the patched JSON; every typed
          // change below is made on this instance, not on the one read from the layer.
          updatedRenderer = CIMClassBreaksRenderer.FromJson(rendererJSON);
          updatedRenderer.UseDefaultSymbol = useDefaultSymbol;
          updatedRenderer.DefaultLabel = defaultLabel;

          // Starting value for whether breaks are recomputed; a changed field or normalization
          // field forces it to true, and any explicit break value sets it to false later.
          bool regenerateBreaks = RegenerateBreaks(parsedUpdatedProperties);
          bool refreshHeading = false;

          //If we have a  valid classification field that was specified and it is different from the existing classification field in the JSON, update the renderer with the new properties 
          //and regenerate breaks
          if (!string.IsNullOrEmpty(updatedClassificationField) && string.Compare(updatedClassificationField, updatedRenderer.Field) != 0)
          {
            // The field is applied only when it differs from the current one (case-sensitive
            // comparison), and a change always forces the breaks to be regenerated.
            updatedRenderer.Field = updatedClassificationField;

            //MU-66053 classificationfield will be replaced with aliasname column in the db by the method used to get fields from layer, GetFieldInformation
            FieldDescription selectedField = fieldInfos.FirstOrDefault(val => string.Compare(val.DatabaseField.AliasName, updatedClassificationField, true) == 0);
            if (selectedField != null)
            {
              updatedRenderer.Heading = selectedField.Alias;
            }
            else
            {
              selectedField = fieldInfos.FirstOrDefault(val => string.Compare(val.DatabaseField.Name, updatedClassificationField, true) == 0);
              updatedRenderer.Heading = selectedField.Alias;
            }

            refreshHeading = true;
            regenerateBreaks = true;
            updated = true;
          }

          //Take the class break normalization type and alias    into account
          if (!string.IsNullOrEmpty(updatedNormalizationField) && string.Compare(updatedNormalizationField, updatedRenderer.NormalizationField) != 0)
          {
            updatedRenderer.NormalizationField = updatedNormalizationField;
            // A new normalization field implies normalization by field; an explicit
            // normalizationType in the same request still wins, because it is assigned to the
            // renderer after this.
            updatedRenderer.NormalizationType = DataNormalizationMethod.ByField;//default to by field normalization method

            refreshHeading = true;
            regenerateBreaks = true;
            updated = true;
          }

          // When a field or the normalization changes, normalization text is added to the heading for
          // the type that applies after this update; any earlier normalization text is removed first.
          refreshHeading |= updatedDataNormalizationMethod.HasValue;
          if (refreshHeading)
            updatedRenderer.Heading = StripNormalizationHeading(updatedRenderer.Heading);
          if (refreshHeading)
          switch (updatedDataNormalizationMethod ?? updatedRenderer.NormalizationType)
          {
            case DataNormalizationMethod.ByField:
              FieldDescription selectedField = null;
              // When fieldInfos was never loaded or nothing matches, the raw normalization field
              // name is shown in the heading.
              if (fieldInfos != null)
              {
                selectedField = fieldInfos.FirstOrDefault(val => string.Compare(val.DatabaseField.AliasName, updatedRenderer.NormalizationField, true) == 0);
                if (selectedField == null)
                {
                  selectedField = fieldInfos.FirstOrDefault(val => string.Compare(val.DatabaseField.Name, updatedRenderer.NormalizationField, true) == 0);
                }
              }

              updatedRenderer.Heading = updatedRenderer.Heading + SymbolizerRes.ClassBreaksNormalizeByField + (selectedField == null ? updatedRenderer.NormalizationField : selectedField.Alias);
              updated = true;
              break;

            case DataNormalizationMethod.ByLog:
              updatedRenderer.Heading = SymbolizerRes.ClassBreaksNormalizeByLog + updatedRenderer.Heading;
              updated = true;
              break;

            case DataNormalizationMethod.ByPercentOfTotal:
              updatedRenderer.Heading = updatedRenderer.Heading + SymbolizerRes.ClassBreaksNormalizeByPercent;
              updated = true;
              break;
          }

          // Each replacement symbol below creates its CIMSymbolReference first when the renderer
          // has none, so the assignment never dereferences a missing reference.
          if (updatedBackgroundSymbol != null)
          {
            if (updatedRenderer.BackgroundSymbol == null)
            {
              updatedRenderer.BackgroundSymbol = new CIMSymbolReference();
            }
            updatedRenderer.BackgroundSymbol.Symbol = updatedBackgroundSymbol;
            updated = true;
          }

          if (updatedTemplateSymbol != null)
          {
            if (updatedRenderer.AuthoringInfo == null)
            {
              updatedRenderer.AuthoringInfo = new CIMClassBreaksRendererAuthoringInfo();
            }

            if (updatedRenderer.AuthoringInfo.TemplateSymbol == null)
            {
              updatedRenderer.AuthoringInfo.TemplateSymbol = new CIMSymbolReference();
            }
            updatedRenderer.AuthoringInfo.TemplateSymbol.Symbol = updatedTemplateSymbol;
            updated = true;
          }

          if (updatedDefaultSymbol != null)
          {
            if (updatedRenderer.DefaultSymbol == null)
            {
              updatedRenderer.DefaultSymbol = new CIMSymbolReference();
            }
            updatedRenderer.DefaultSymbol.Symbol = updatedDefaultSymbol;
            updated = true;
          }

          if (upatedExclusionSymbol != null)
          {
            if (updatedRenderer.ExclusionSymbol == null)
            {
              updatedRenderer.ExclusionSymbol = new CIMSymbolReference();
            }
            updatedRenderer.ExclusionSymbol.Symbol = upatedExclusionSymbol;
            updated = true;
          }

          if (updatedClassificationMethod.HasValue)
          {
            updatedRenderer.ClassificationMethod = updatedClassificationMethod.Value;
            updated = true;
          }

          if (updatedDataNormalizationMethod.HasValue)
          {
            updatedRenderer.NormalizationType = updatedDataNormalizationMethod.Value;
            updated = true;
          }

          // Break updates are applied by index to the rebuilt renderer; a symbol, label or bound
          // left empty in the tuple leaves that part of the break as it is.
          if (updatedBreakSymbolsDict.Count > 0)
          {
            foreach (KeyValuePair<int, (CIMSymbol sym, string label, double? breakValue)> kvp in updatedBreakSymbolsDict)
            {
              if (kvp.Value.sym != null)
              {
                CIMClassBreak breakToBeUpdated = updatedRenderer.Breaks[kvp.Key];
                if (breakToBeUpdated.Symbol == null)
                {
                  breakToBeUpdated.Symbol = new CIMSymbolReference();
                }
                updatedRenderer.Breaks[kvp.Key].Symbol.Symbol = kvp.Value.sym;
                updated = true;
              }

              if (!string.IsNullOrEmpty(kvp.Value.label))
              {
                updatedRenderer.Breaks[kvp.Key].Label = kvp.Value.label;
                updated = true;
              }

              if (kvp.Value.breakValue.HasValue)
              {
                updatedRenderer.Breaks[kvp.Key].UpperBound = kvp.Value.breakValue.Value;
                updated = true;
                if (string.IsNullOrEmpty(updatedRenderer.Breaks[kvp.Key].Label))
                {
                  // A break whose bound changed and that has no label gets the bound's text as its
                  // label, such as "250".
                  updatedRenderer.Breaks[kvp.Key].Label = updatedRenderer.Breaks[kvp.Key].UpperBound.ToString();
                }
                // An explicit upper bound must survive, so recomputing the breaks is turned off;
                // otherwise the service would replace the manual value.
                regenerateBreaks = false;
              }
            }
          }
          if (updateAllBreaks)
          {
            //We had specified the number of breaks explicitly and the breakValueOrBreakSymbolDict was updated, so we change to manual classification to retain the explicitly specified number of breaks
            if (updatedBreakSymbolsDict.Count != updatedRenderer.Breaks.Count())
            {
              List<CIMClassBreak> updatedBreaks = new List<CIMClassBreak>();
              for (int i = 0; i < updatedBreakSymbolsDict.Count; i++)
              {
                if (i < updatedRenderer.Breaks.Count())
                {
                  updatedBreaks.Add(updatedRenderer.Breaks[i]);
                }
              }
              updatedRenderer.Breaks = updatedBreaks.ToArray();
              updatedRenderer.ClassificationMethod = ClassificationMethod.Manual;
            }
          }

          if (updatedColorRamp != null)
          {
            updatedRenderer.ColorRamp = updatedColorRamp as CIMColorRamp;
            updated = true;
          }

          // For graduated symbols the size range defaults to the smallest and largest current
          // break symbol sizes, and explicit minimum or maximum values override either end; other
          // break types keep 0 for both before the minimum fallback below.
          double minSymSizeForRenderer = 0, maxSymSizeForRenderer = 0;
          if (updatedRenderer.ClassBreakType == ClassBreakType.GraduatedSymbol)
          {
            if (updatedRenderer.Breaks != null)
            {
              List<double> symbolSizesForBreaks = new List<double>();

              for (int breakIndex = 0; breakIndex < updatedRenderer.Breaks.Length; breakIndex++)
              {
                symbolSizesForBreaks.Add(updatedRenderer.Breaks[breakIndex].Symbol.Symbol.GetSymbolSize());
              }

              IOrderedEnumerable<double> sortedSizes = symbolSizesForBreaks.OrderBy(val => val);
              minSymSizeForRenderer = sortedSizes.Min();
              maxSymSizeForRenderer = sortedSizes.Max();
            }

            if (minimumSymbolSize.HasValue)
            {
              minSymSizeForRenderer = minimumSymbolSize.Value;
            }

            if (maximumSymbolSize.HasValue)
            {
              maxSymSizeForRenderer = maximumSymbolSize.Value;
            }
          }

          // A minimum of zero or less is replaced by 4, so the size range passed on never starts
          // at zero.
          if (minSymSizeForRenderer <= 0)
          {
            minSymSizeForRenderer = 4;
          }

          // Regeneration asks the renderer service for a fresh set of breaks from the renderer's
          // current field or expression, method, normalization, colour ramp, sizes and template,
          // and replaces the whole Breaks array with them.
          if (regenerateBreaks)
          {
            GenerateClassBreaksArgs args = new GenerateClassBreaksArgs();
            // A value expression takes priority; the field is sent only when there is no
            // expression.
            args.breakExpression = updatedRenderer.ValueExpressionInfo != null ? updatedRenderer.ValueExpressionInfo.Expression : string.Empty;//if expression is specified assume the field was a user specified field and not a alias
            args.breakField = string.IsNullOrEmpty(args.breakExpression) ? updatedRenderer.Field : string.Empty;
            args.expressionTypeIsArcade = true;
            args.cimClassBreakType = Convert.ToInt32(updatedRenderer.ClassBreakType);
            args.cimClassificationMethod = Convert.ToInt32(updatedRenderer.ClassificationMethod);
            args.colorRampXML = XmlUtil.SerializeCartoXObject(updatedRenderer.ColorRamp);
            args.layerURI = layer.URI;
            args.mapURI = layer.Map.URI;
            args.cimDataNormalizationMethod = Convert.ToInt32(updatedRenderer.NormalizationType);
            args.normalizationField = updatedRenderer.NormalizationField;
            args.repositoryID = layer.ProjectID;
            args.sampleSize = updatedRenderer.SampleSize;
            args.activeMapViewScale = SymbolizerUtils.GetMapScale();
            args.rendererTarget = RendererTarget.Default;
            args.tryPreserveSymbols = true;
            args.showClassGaps = updatedRenderer.ShowClassGaps;
            args.minimumSymbolSize = minSymSizeForRenderer;
            args.maximumSymbolSize = maxSymSizeForRenderer;
            args.symbolTemplateXML = updatedRenderer.AuthoringInfo?.TemplateSymbol != null ? XmlUtil.SerializeCartoXObject(updatedRenderer.AuthoringInfo.TemplateSymbol) : string.Empty;
            //MU-66101: if number of breaks was not specified in the user request, then just generate the breaks for the current requirements
            if (updatedNumberOfBreaks != -1)
            {
              args.requestedNumberOfBreaksOrHistogramBins = updatedNumberOfBreaks;
            }
            else
            {
              // Without a requested count, the current break count is kept, or 5 when the renderer
              // has no breaks.
              args.requestedNumberOfBreaksOrHistogramBins = updatedRenderer.Breaks.Length == 0 ? 5 : updatedRenderer.Breaks.Length;
            }

            var classBreaksResult = MappingModule.Current.RendererService.QueryLayerClassBreaks(ref args);

            // A null result leaves the existing breaks in place and does not by itself mark the
            // renderer as changed.
            if (classBreaksResult != null)
            {
              IClassBreakInterop[] cimClassBreaks = classBreaksResult.GetBreaks();

              List<CIMClassBreak> updatedCIMClassBreaks = new List<CIMClassBreak>();
              if (cimClassBreaks != null)
              {
                for (int i = 0; i < cimClassBreaks.Count(); i++)
                {
                  var cimClassBreakInterop1 = cimClassBreaks[i];
                  // Each returned break is rebuilt from the service's label, symbol XML, patch
                  // shape and upper bound, with CriticalBreak always false.
                  CIMClassBreak cimClassBreak = new CIMClassBreak()
                  {
                    Label = cimClassBreakInterop1.GetLabel(),
                    Symbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(cimClassBreakInterop1.GetSymbolXML()),
                    Patch = cimClassBreakInterop1.GetPatchShape(),
                    UpperBound = cimClassBreakInterop1.GetUpperBound(),
                    CriticalBreak = false
                  };

                  updatedCIMClassBreaks.Add(cimClassBreak);
                }
              }

              updatedRenderer.Breaks = updatedCIMClassBreaks.ToArray();
              updated = true;
            }
          }
          else
          {
            //MU-66304:
            if (updatedColorRamp != null)
            {
              // Without regeneration the new ramp still has to recolour the existing breaks, so
              // the service applies it to the serialized renderer and the renderer is replaced by
              // the deserialized result.
              var updatedRendererPayload = MappingModule.Current.RendererService.ApplyColorSchemeToRenderer(
              MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedColorRamp, CIMPayloadFormat.Json),
              MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.Json),
              updatedRenderer.PolygonSymbolColorTarget);

              updatedRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMClassBreaksRenderer>(updatedRendererPayload);
              updated = true;
            }

            if (minimumSymbolSize.HasValue || maximumSymbolSize.HasValue || updatedTemplateSymbol != null )
            {
              // Template and size changes are pushed through the service for every break type
              // except UnivariateColorSize; the template payload is null when the renderer has no
              // template symbol.
              if (updatedRenderer.ClassBreakType != ClassBreakType.UnivariateColorSize)
              {
                //MU-66657 & MU-66686 
                ICIMPayload templatePayload = null;
                if (updatedRenderer.AuthoringInfo != null && updatedRenderer.AuthoringInfo.TemplateSymbol != null)
                {
                  templatePayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer.AuthoringInfo.TemplateSymbol, CIMPayloadFormat.Json);
                }
                var rendererPayload = MappingModule.Current.RendererService.ApplyClassBreakSymbolTemplateAndSize(MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.Json), templatePayload, minSymSizeForRenderer, maxSymSizeForRenderer);
                updatedRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMClassBreaksRenderer>(rendererPayload);
                updated = true;
              }
            }

            if (updateAllBreaks)
            {
              // After the breaks have been redefined by hand, the service reformats their labels
              // from the renderer's own class-break properties.
              ICIMPayload pyLoad = MappingModule.Current.RendererService.FormatClassBreakLabels(layer.ProjectID, layer.URI,
                        MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.Json), false, 0, 0, UseClassBreaksPropertiesFrom.Renderer);
              if (updatedRenderer == null)
              {
                updated = false;
              }
              else
              {
                updatedRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMClassBreaksRenderer>(pyLoad);
                updated = true;
              }
            }

            // Applies the stored template JSON to every break once the breaks are final: a full
            // symbol replaces each break's symbol, while colours or a size alone modify the
            // existing symbols in place.
            if (updateAllSymbols && templateSymbolJSON != null && updatedRenderer.Breaks != null)
            {
              (CIMSymbol sym1, double? size, CIMColor fillColor, CIMColor outlineColor) symbolProperties = await GetSymbolPropertiesFromJsonNode(templateSymbolJSON, fullUserRequest, layer);

              CIMColor[] randomColors = null;
              if (symbolProperties.sym1 != null)
              {
                int numberOfBreaks = updatedRenderer.Breaks.Length;
                // One colour per break is drawn from the renderer's colour ramp, so each break can
                // get a distinct colour on top of the shared template symbol.
                randomColors = await MappingModule.QueryColorsFromColorRampAsync(updatedRenderer.ColorRamp, numberOfBreaks, Progressor.None);
              }
              int rc = 0;
              foreach (CIMClassBreak br in updatedRenderer.Breaks)
              {
                CIMClassBreak cbClone = br;
                if (cbClone.Symbol == null)
                {
                  cbClone.Symbol = new CIMSymbolReference();
                }

                if (symbolProperties.sym1 != null)
                {
                  br.Symbol.Symbol = symbolProperties.sym1;
                  if (randomColors != null && randomColors.Length > 0 && rc < randomColors.Length)
                  {
                    // The colour is applied to a clone of the reference, which then replaces the
                    // break's reference; breaks beyond the number of colours returned keep the
                    // uncoloured template.
                    CIMSymbolReference csrClone = br.Symbol.Clone();
                    SymbolUtil.ApplySymbolColor(csrClone.Symbol, false, randomColors[rc++]);
                    br.Symbol = csrClone;
                  }
                }
                else
                {
                  if (symbolProperties.fillColor != null)
                  {
                    SymbolUtil.ApplySymbolColor(br.Symbol.Symbol, false, symbolProperties.fillColor);
                  }

                  if (symbolProperties.outlineColor != null)
                  {
                    SymbolUtil.ApplySymbolColor(br.Symbol.Symbol, true, symbolProperties.outlineColor);
                  }

                  if (symbolProperties.size.HasValue && symbolProperties.size.HasValue)
                  {
                    SymbolUtil.ApplySymbolSize(br.Symbol.Symbol, symbolProperties.size.Value);
                  }
                }
              }

              updated = true;
            }
          }
        });

        // A renderer reaches the visual-variable step when the request contained visual-variable
        // text, even if no renderer property changed.
        if (!string.IsNullOrEmpty(visualVariablePartOfUserRequest) | updated)
        {
          return await UpdateVisualVariablesAndSetRenderer(layer, updatedRenderer, visualVariablePartOfUserRequest);
        }
      }
      catch
      {
        // Any exception here, such as invalid JSON, a bad number conversion or a service failure,
        // is reported as the same "update failed" error.
        updated = false;
      }
      if (!updated)
      {
        return new AIFunctionError($"{string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name)}", "Renderer Update Failed");
      }

      //MU-66103
      return new AIFunctionResult(
$"{string.Format(AIAssistantRes.FeatureLayerVizSkill_UpdateRendererPass, layer.Name)}", false
          );
    }

    #endregion
  }
}
