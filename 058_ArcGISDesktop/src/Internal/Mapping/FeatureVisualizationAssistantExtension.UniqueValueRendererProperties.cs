/*
 * Applies a requested set of property changes to a feature layer's unique value renderer and then
 * sets the changed renderer on the layer. The update JSON is read only for keys named in the
 * schema JSON. Special keys (default symbol and label, per-class symbols, color ramp, value
 * fields, template symbol) are gathered into locals, and every other key is patched into the
 * renderer's JSON text, all inside one QueuedTask. After the renderer is rebuilt from that text,
 * the gathered values are applied. New value fields start a regeneration through the renderer
 * service; otherwise a new ramp is applied through the service. A template symbol can then restyle
 * each class before the renderer and any visual variable request go to
 * UpdateVisualVariablesAndSetRenderer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [Description("Update how a feature layer is drawn or symbolized or renderer by creating a new renderer, updating properties of existing renderer, creating new visual variables, updating properties of existing visual variables. Creating and updating these renderer types: simple, single symbol, graduated color, graduated symbol, unique value, proportional, dot density, heat map.Updating properties of existing renderer like classes, classification method, normalization, fields, color ramps, color schemes, and symbol properties (like the shape or model used, color, size) to name a few.Changing or updating symbol properties like  shape or model used, color, outline color, fill color, size, etc.Updating properties of existing visual variables like field, color scheme, color ramp, classes, size range, and show legend to name a few.Add and Remove size variation, color variations, transparency variation, rotation variation.Add and remove vary symbology based on attribute.")]
  internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
  {
    // Skill 1 - Update renderer properties if the renderer type is Unique Value
    private static async Task<AIFunctionResult> UpdateUniqueValueRendererProperties(FeatureLayer layer, string rendererSchemaJSON, string updatedRendererPropertiesJSON, string fullUserRequest, string visualVariablePartOfUserRequest)
    {
      // Records whether anything changed. It is set inside the QueuedTask lambdas, and it decides
      // both whether UpdateVisualVariablesAndSetRenderer is called and whether the failure error
      // is returned.
      bool updated = false;

      try
      {
        // Malformed text, or a root that is not an object, throws here and ends in the catch
        // below, which reports failure. An empty object fails at once without touching the layer.
        JsonObject updatedProperties = JsonNode.Parse(updatedRendererPropertiesJSON).AsObject();
        if (updatedProperties.Count == 0)
          return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), string.Empty);

        // Only keys listed in the schema are considered, so update keys outside it are ignored.
        var jsonFunctionParts = (JsonNode.Parse(rendererSchemaJSON)).AsObject();
        HashSet<string> properties = new HashSet<string>();
        foreach (var p in jsonFunctionParts)
        {
          properties.Add(p.Key);
        }

        // These locals are filled inside the QueuedTask below and read after it, so the later
        // steps see what the loop gathered.
        CIMUniqueValueRenderer uVRender = null;
        CIMSymbol newAllOtherValuesSymbol = null;
        // Keys are zero-based (group, class) positions in the renderer's Groups and Classes
        // arrays.
        Dictionary<(int, int), CIMSymbol> newUVClassesSymbolsDict = new Dictionary<(int, int), CIMSymbol>();
        CIMColorRamp newColorRamp = null;
        string colorRampXML = string.Empty;
        string valueFieldOne = null;
        string valueFieldTwo = null;
        string valueFieldThree = null;
        bool updateAllSymbols = false;
        JsonNode templateSymbolJsonNode = null;
        string newAllOtherValuesLabel = null;
        // Reading and editing the CIM renderer happens on the QueuedTask. An exception in the
        // lambda surfaces at this await and is caught below.
        await QueuedTask.Run(async () =>
      {
        // If the layer's renderer is not a unique value renderer, the cast gives null, ToJson
        // throws, and the method reports failure.
        uVRender = layer.GetRenderer() as CIMUniqueValueRenderer;
        var rendererJSON = uVRender.ToJson();

        //Set properties of facet = feature layer.
        foreach (var item in properties)
        {
          // A key must appear in the update spelled as in the schema, because JsonObject lookup is
          // case-sensitive by default. The branch names below are then matched ignoring case.
          if (updatedProperties.ContainsKey(item))
          {
            JsonNode jsonNode = updatedProperties[item];

            // A key whose value is JSON null is skipped entirely.
            if (jsonNode != null)
            {
              if (string.Compare(item, "allOtherValuesSymbol", true) == 0)
              {
                // The current default symbol, or null when there is none, is passed as the base
                // the new symbol is built from.
                newAllOtherValuesSymbol = await GetCIMSymbolFromJsonNode(jsonNode, uVRender.DefaultSymbol?.Symbol, fullUserRequest, layer, false);
              }
              else if (string.Compare(item, "updateAllSymbols", true) == 0)
              {
                // GetValue<bool> throws if the value is not a JSON boolean, which ends in failure.
                updateAllSymbols = jsonNode.GetValue<bool>();
              }
              else if (string.Compare(item, "templateSymbol", true) == 0)
              {
                // Kept for later and used only when updateAllSymbols is also true.
                templateSymbolJsonNode = jsonNode;
              }
              else if (string.Compare(item, "allOtherValuesLabel", true) == 0)
              {
                // ToString on a JSON string value gives its text without quotes. The label is
                // applied after the rebuild so that FromJson does not lose it.
                newAllOtherValuesLabel = jsonNode.ToString();
                updated = true;
              }
              else if (string.Compare(item, "colorRamp", true) == 0)
              {
                // The ramp is built from the full request text. The node's value only signals that
                // a ramp change was asked for.
                newColorRamp = await ParseAndCreateColorRamp(fullUserRequest, null);
              }
              else if (string.Compare(item, "fields", true) == 0)
              {
                // Only the first three entries are used. Extra entries are ignored, and missing
                // ones leave the later fields null.
                JsonArray parray1 = jsonNode.AsArray();
                for (int j = 0; j < parray1.Count; j++)
                {
                  if (j == 0)
                  {
                    valueFieldOne = parray1[j].ToString();
                  }
                  else if (j == 1)
                  {
                    valueFieldTwo = parray1[j].ToString();
                  }
                  else if (j == 2)
                  {
                    valueFieldThree = parray1[j].ToString();
                  }
                }
              }
              else if (string.Compare(item, "classes", true) == 0)
              {
                JsonArray jsonClassesArray = jsonNode.AsArray();
                for (int i = 0; i < jsonClassesArray.Count; i++)
                {
                  // Each class entry must be a JSON object; anything else throws and ends in
                  // failure.
                  Dictionary<string, JsonNode> dictClassProperties = jsonClassesArray[i].AsObject().ToDictionary();
                  int uniqueValueGroupIndex = -1;
                  if (dictClassProperties.TryGetValue("uniqueValueGroupIndex", out JsonNode uniqueValueGroupIndexNode))
                  {
                    // Request indexes are one-based. For example, group 1 and class 3 become (0,
                    // 2). An absent index stays -1, which fails the range checks below.
                    // Non-numeric text makes Convert.ToInt32 throw.
                    uniqueValueGroupIndex = Convert.ToInt32(uniqueValueGroupIndexNode.ToString()) - 1;
                  }

                  int uniqueValueClassIndex = -1;
                  if (dictClassProperties.TryGetValue("uniqueValueClassIndex", out JsonNode uniqueValueClassIndexNode))
                  {
                    uniqueValueClassIndex = Convert.ToInt32(uniqueValueClassIndexNode.ToString()) - 1;
                  }
                  string lable = string.Empty;
                  if (dictClassProperties.TryGetValue("label", out JsonNode lableNode))
                  {
                    // The label is taken from its JSON text with every double quote removed. For
                    // example, "Residential" in quotes becomes Residential.
                    lable = lableNode.ToJsonString();
                    lable = lable.Replace("\"", "");
                  }

                  CIMUniqueValueClass uvClass = null;

                  // The position is looked up by index first. If either index is out of range, the
                  // label is used instead.
                  if (uniqueValueGroupIndex >= 0 && uniqueValueGroupIndex < uVRender.Groups.Length)
                  {
                    var uvGroup = uVRender.Groups[uniqueValueGroupIndex];
                    if (uniqueValueClassIndex >= 0 && uniqueValueClassIndex < uvGroup.Classes.Length)
                    {
                      uvClass = uVRender.Groups[uniqueValueGroupIndex].Classes[uniqueValueClassIndex];
                    }
                  }
                  // The indexes returned with the found class replace the requested ones, so the
                  // dictionary key points at the class that was actually matched.
                  if (uvClass == null && !string.IsNullOrEmpty(lable))
                  {
                    (uniqueValueGroupIndex, uniqueValueClassIndex, uvClass) = FindCIMUVClassBasedOnLabel(uVRender, lable);
                  }

                  // Entries that match no class, or that have no symbol, are skipped. A later
                  // entry for the same class overwrites an earlier one.
                  if (uvClass != null && dictClassProperties.TryGetValue("symbol", out JsonNode symbolNode))
                  {
                    newUVClassesSymbolsDict[(uniqueValueGroupIndex, uniqueValueClassIndex)] = await GetCIMSymbolFromJsonNode(symbolNode, uvClass.Symbol?.Symbol, fullUserRequest, layer, true);
                  }
                }
              }
              else
              {
                // Any other schema key is written into the renderer JSON text. These edits take
                // effect when the renderer is rebuilt below.
                rendererJSON = UpdateJsonProperty(rendererJSON, item, jsonNode);
                updated = true;
              }
            }
          }
        }

        // Rebuilding from JSON replaces the object read earlier. Any direct edits made before this
        // line are kept only if they show in the JSON read before the loop.
        uVRender = CIMUniqueValueRenderer.FromJson(rendererJSON);

        // The label, default symbol and class symbols are applied to the rebuilt object, after
        // FromJson, so the rebuild does not drop them.
        if (newAllOtherValuesLabel != null)
          uVRender.DefaultLabel = newAllOtherValuesLabel;

        if (newAllOtherValuesSymbol != null)
        {
          // A renderer without a default symbol gets a new reference to hold the symbol.
          if (uVRender.DefaultSymbol == null)
            uVRender.DefaultSymbol = new CIMSymbolReference();

          uVRender.DefaultSymbol.Symbol = newAllOtherValuesSymbol;
          updated = true;
        }

        foreach (var keyVals in newUVClassesSymbolsDict)
        {
          // Each gathered symbol replaces the symbol at its (group, class) position. A symbol
          // reference is created first if the class has none.
          var uvClass = uVRender.Groups[keyVals.Key.Item1].Classes[keyVals.Key.Item2];
          if (uvClass.Symbol == null)
            uvClass.Symbol = new CIMSymbolReference();

          uVRender.Groups[keyVals.Key.Item1].Classes[keyVals.Key.Item2].Symbol.Symbol = keyVals.Value;
          updated = true;
        }

        if (newColorRamp != null)
        {
          uVRender.ColorRamp = newColorRamp;
          updated = true;
        }

        // Serialized after any new ramp is assigned, so the field regeneration below uses the new
        // ramp.
        colorRampXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(uVRender.ColorRamp);

        //Make sure we have the accurate case sensitive version of the field.
        FieldDescription[] fieldInfo = null;
        // Layer field info is queried at most once, and only when at least one field was
        // requested.
        if (!string.IsNullOrEmpty(valueFieldOne))
        {
          if (fieldInfo == null)
            fieldInfo = layer.QueryLayerFieldInfo();
          // Matching is case-insensitive on alias or name: an exact match wins, otherwise the first
          // field containing the text. For example, "pop" can match "POPULATION". If nothing
          // matches, the requested text is kept as is.
          FieldDescription fdOne = FindRequestedField(fieldInfo, valueFieldOne);
          if (fdOne != null)
            valueFieldOne = fdOne.Name;
        }
        if (!string.IsNullOrEmpty(valueFieldTwo))
        {
          if (fieldInfo == null)
            fieldInfo = layer.QueryLayerFieldInfo();
          FieldDescription fdTwo = FindRequestedField(fieldInfo, valueFieldTwo);
          if (fdTwo != null)
            valueFieldTwo = fdTwo.Name;
        }
        if (!string.IsNullOrEmpty(valueFieldThree))
        {
          if (fieldInfo == null)
            fieldInfo = layer.QueryLayerFieldInfo();
          FieldDescription fdThree = FindRequestedField(fieldInfo, valueFieldThree);
          if (fdThree != null)
            valueFieldThree = fdThree.Name;
        }
      });

        // A field change regenerates the classes through the renderer service. In that path a new
        // ramp is used only through colorRampXML, and the ramp branch below is skipped.
        if (!string.IsNullOrEmpty(valueFieldOne) || !string.IsNullOrEmpty(valueFieldTwo) || !string.IsNullOrEmpty(valueFieldThree))
        {
          var inputArgs = new QueryUniqueValueArgs()
          {
            repositoryID = layer.ProjectID,
            mapURI = layer.Map.URI,
            layerURI = layer.URI,
            colorRampXML = colorRampXML,
            valueFieldOne = valueFieldOne,
            valueFieldTwo = valueFieldTwo,
            valueFieldThree = valueFieldThree,
            scale = SymbolizerUtils.GetMapScale(),
            generateAllValues = false,
            generateCounts = false,
            target = RendererTarget.Default,
            regenerateSymbols = false
          };

          using (ProgressorSource queryDatabaseProgressor = new ProgressorSource(SymbolizerRes.GenerateUniqueValues, true)
          {
            Status = SymbolizerRes.UniqueValueProgressorQueryDatabase
          })
          {
            // Starts the generation session. inputArgs is passed by ref, so the later query uses
            // the arguments as this call leaves them.
            UniqueValueGenerationMode mode = await QueuedTask.Run(() =>
            {
              return MappingModule.Current.RendererService.InitGenerateUniqueValuesSession(ref inputArgs);
            },
            queryDatabaseProgressor.Progressor);
          }

          // Stays No unless the dialog is shown and answered Yes, so generateAllValues is true
          // only on Yes.
          MessageBoxResult result = MessageBoxResult.No;
          bool doWehaveMoreThan100Values = false;
          bool tableHasNoRows = false;
          using (CancelableProgressorSource valuesCountCheckProgressor = new CancelableProgressorSource(SymbolizerRes.GenerateUniqueValues, string.Empty, true))
          {
            valuesCountCheckProgressor.Status = SymbolizerRes.UniqueValueProgressorProcessRows;
            await QueuedTask.Run(() =>
            {
              MappingModule.Current.RendererService.AreThereMoreThan100UniqueValues(layer.ProjectID, layer.URI, out doWehaveMoreThan100Values, out tableHasNoRows);
            },
            valuesCountCheckProgressor.Progressor);
          }

          // When the table has no rows, no query runs and this branch leaves the renderer as
          // edited above.
          if (!tableHasNoRows)
          {
            if (doWehaveMoreThan100Values)
            {
              // The user is asked only when there are more than 100 unique values.
              result = DialogManager.ShowMessageBox(SymbolizerRes.UniqueValueSymbolizerWarning, SymbolizerRes.UniqueValueSymbolizer, MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            inputArgs.generateAllValues = result == MessageBoxResult.Yes;

            IUniqueValueResultInterop results = null;
            using (CancelableProgressorSource valuesCountCheckProgressor = new CancelableProgressorSource(SymbolizerRes.GenerateUniqueValues, SymbolizerRes.UniqueValueProgressorCancelled, true))
            {
              valuesCountCheckProgressor.Status = SymbolizerRes.UniqueValueProgressorProcessRows;
              IUniqueValueResultInterop res = await QueuedTask.Run(() =>
              {
                // Queries the unique values through the renderer service. The returned payload is
                // deserialized below and replaces the local renderer object. A null result leaves
                // the renderer as edited above.
                return MappingModule.Current.RendererService.QueryLayerUniqueValues(ref inputArgs, false, null);
              },
              valuesCountCheckProgressor.Progressor);

              results = res;
              if (results != null)
              {
                await QueuedTask.Run(() =>
                {
                  uVRender = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMUniqueValueRenderer>(results.GetUpdatedRendererPayload());
                  updated = true;
                });
              }
            }
          }
        }
        else if (newColorRamp != null)
        {
          // A new ramp without a field change is applied by the service to the binary-serialized
          // renderer, using the renderer's polygon color target.
          await QueuedTask.Run(() =>
          {
            var renderer = MappingModule.Current.RendererService.ApplyColorSchemeToRenderer(
              MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(newColorRamp, CIMPayloadFormat.Binary),
              MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(uVRender, CIMPayloadFormat.Binary),
              uVRender.PolygonSymbolColorTarget);

            uVRender = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMUniqueValueRenderer>(renderer);
            updated = true;
          });
        }

        // Restyling every class needs all three conditions: updateAllSymbols true, a template
        // symbol given, and groups present.
        if (updateAllSymbols && templateSymbolJsonNode != null && uVRender.Groups != null)
        {
          var symbolProperties = await GetSymbolPropertiesFromJsonNode(templateSymbolJsonNode, fullUserRequest, layer);

          //If a template symbol is given, get one color per class from the color ramp.
          CIMColor[] colors = null;
          // Item1 is a whole symbol. When it is null, only the colors in Item3 and Item4 (applied
          // with the flag false and true) and the size in Item2 are applied to each class's
          // existing symbol.
          if (symbolProperties.Item1 != null)
          {
            // Asks for one color per class across all groups. For example, groups with 3 and 4
            // classes request 7 colors.
            var numberOfClasses = uVRender.Groups?.Sum(g => g.Classes?.Length ?? 0) ?? 0;
            colors = await MappingModule.QueryColorsFromColorRampAsync(uVRender.ColorRamp, numberOfClasses, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
          }

          int colorsIndex = 0;
          foreach (var group in uVRender.Groups)
          {
            foreach (var uVclass in group.Classes)
            {
              if (uVclass.Symbol == null)
                uVclass.Symbol = new CIMSymbolReference();

              if (symbolProperties.Item1 != null)
              {
                // Every class first gets the same template symbol object. It is then cloned before
                // recoloring, so each class ends up with its own copy.
                uVclass.Symbol.Symbol = symbolProperties.Item1;

                // Colors are used in group-then-class order. If fewer colors come back than there
                // are classes, the remaining classes keep the template symbol uncolored.
                if (colors != null && colors.Length > 0 && colorsIndex < colors.Length)
                {
                  var cr = uVclass.Symbol.Clone();
                  SymbolUtil.ApplySymbolColor(cr.Symbol, false, colors[colorsIndex++]);
                  uVclass.Symbol = cr;
                }
              }
              else
              {
                if (symbolProperties.Item3 is not null)
                  SymbolUtil.ApplySymbolColor(uVclass.Symbol.Symbol, false, symbolProperties.Item3);

                if (symbolProperties.Item4 is not null)
                  SymbolUtil.ApplySymbolColor(uVclass.Symbol.Symbol, true, symbolProperties.Item4);

                if (symbolProperties.Item2.HasValue && symbolProperties.Item2.HasValue)
                  SymbolUtil.ApplySymbolSize(uVclass.Symbol.Symbol, symbolProperties.Item2.Value);
              }
            }
          }
          // Counts as a change once this loop has run over the classes.
          updated = true;
        }

        // When a visual variable request exists or anything changed, the helper's result is
        // returned directly, in place of the success message below.
        if (!string.IsNullOrEmpty(visualVariablePartOfUserRequest) || updated)
        {
          return await UpdateVisualVariablesAndSetRenderer(layer, uVRender, visualVariablePartOfUserRequest);
        }
      }
      catch
      {
        // Any exception, including one from the helper, makes the method return the failure error.
        updated = false;
      }

      if (!updated)
      {
        return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_UpdateRendererFailed, layer.Name), string.Empty);
      }

      return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyApplied, layer.Name), false);
    }
  }
}
