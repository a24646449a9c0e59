/*
 * Applies a renderer to a feature layer and, when the user asked for visual variables, builds them
 * with AI prompts and merges them into the renderer first. UpdateVisualVariablesAndSetRenderer has
 * one prompt split the request into typed visual variable descriptions. Each type is mapped
 * through GetVisualVariableType and CreateVisualVariable, and a schema comes from
 * GetUpdateVisualVariableCIMSchema. A second prompt and UpdateVisualVariableProperties then
 * produce each variable. Layer and renderer access runs inside QueuedTask.Run. The parsing helpers
 * swallow failures and return nulls, while the renderer method reports failure through
 * AIFunctionError.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static ArcGIS.Desktop.Internal.Mapping.LabelEngine.MaplexLabelEngineExtension;
using static ArcGIS.Desktop.Internal.Mapping.Symbology.EnumTable;
using static ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils;
using static ArcGIS.Desktop.Mapping.BasemapUIHelper;
using ArcGIS.Desktop.Mapping.Symbology;
using static ArcGIS.Desktop.Mapping.SymbologyUIHelper;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class FeatureVisualizationAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Sets updatedRenderer on the layer; a non-empty visualVariableRequestOnly first adds,
    /// replaces or removes visual variables on it. Generated variables replace existing ones of the
    /// same CIM type, and existing ones of other types are kept. The result flag is false on the
    /// plain path and true on the visual-variable path.
    /// </summary>
    private static async Task<AIFunctionResult> UpdateVisualVariablesAndSetRenderer(FeatureLayer featureLayer, CIMRenderer updatedRenderer, string visualVariableRequestOnly)
    {
      // The null-conditional name lets a null layer still produce the formatted "not applied"
      // message.
      if (featureLayer == null || updatedRenderer == null)
      {
        return new AIFunctionError(string.Format(Mapping.LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, featureLayer?.Name), string.Empty);
      }

      // A set, so an identical error message from several visual variables is appended to the
      // final message only once.
      HashSet<string> visualVariableFunctionErrors = [];
      // Set as the last step inside the queued lambda and read after the try block, once the
      // renderer has really been applied.
      bool rendererUpdated = false;
      try
      {
        // With no visual-variable text, the renderer is applied as given and whatever visual
        // variables it already carries are not touched.
        if (string.IsNullOrEmpty(visualVariableRequestOnly))
        {
          await QueuedTask.Run(() =>
          {
            featureLayer.SetRenderer(updatedRenderer);
          });

          return new AIFunctionResult(string.Format(Mapping.LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyApplied, featureLayer?.Name), false);
        }

        //Another supported renderer or visual variable we need to confirm in the layer before adding
        var supportedVisualVariables = SymbolizerUtils.GetSupportedVisualVariables(featureLayer);

        //Symbolizer Utils method doesnt cover it. When adding visual variables, we have to confirm the layer has a join or not.
        bool layerHasJoins = false;
        // GetDataConnection must run on the queued worker thread. A relationship-query table
        // connection is counted as a join, and the flag is passed on to
        // UpdateVisualVariableProperties.
        if (await QueuedTask.Run(() => { return featureLayer.GetDataConnection(); }) is CIMRelQueryTableDataConnection)
        {
          layerHasJoins = true;
        }

        //Query existing visual variables for the set renderer
        var existingVisualVariables = await SymbolizerUtils.QueryVisualVariables(featureLayer) ?? [];
        // Holds only the variables generated during this call; existing variables are merged in
        // later, after the loop.
        var requestedVisualVariables = new HashSet<CIMVisualVariable>();

        // The prompt returns JSON whose root holds a "VisualVariables" array of objects with
        // "type" and "description", as read below.
        var jsonString = await AIAssistant.Instance.InvokeFunctionFromYamlAsync(
            "ArcGIS.Desktop.Mapping.Assistant.Symbology.Prompts.VisualVariableFinder.yaml",
            Assembly.GetExecutingAssembly(),
            new AIArguments { { "user_ask", visualVariableRequestOnly } });

        // Invalid JSON throws here and ends in the catch below, so no renderer is set at all.
        using var jsonDoc = JsonDocument.Parse(jsonString);

        // Field information is queried once and reused by every visual-variable prompt in the
        // loop.
        AIFieldInformation[] fieldInfos = await AIFieldInformation.QueryFromLayer(featureLayer);

        //The root of the JSON document is an object, so we need to check if it has the "VisualVariables" property
        if (jsonDoc.RootElement.TryGetProperty("VisualVariables", out var visualVariables))
        {
          //Enumerate through the visual variables that need to be generated. This is required for when there multiple visual variables in one request.
          foreach (var requestedVV in visualVariables.EnumerateArray())
          {
            // GetProperty throws when "type" or "description" is missing, which aborts the whole
            // call. Present but null or empty values only skip this entry.
            string? visualVariableRequest = requestedVV.GetProperty("type").GetString();
            var vvDescription = requestedVV.GetProperty("description").GetString();
            if (string.IsNullOrEmpty(visualVariableRequest) || string.IsNullOrEmpty(vvDescription))
            {
              continue;
            }

            //Convert visual variable request into visual variable type based on the LLM response
            var visualVariableType = GetVisualVariableType(visualVariableRequest);
            // Unknown type names and types the layer does not support are skipped silently,
            // without adding an error message.
            if (visualVariableType == null || supportedVisualVariables.Contains(visualVariableType.Value) == false)
            {
              continue;
            }

            //Create initial visual variable. We may use this if there are none existing in the layer.
            CIMVisualVariable? visualVariable = CreateVisualVariable(visualVariableType.Value);
            // Null only for enum values outside the four handled by CreateVisualVariable.
            if (visualVariable == null)
            {
              continue;
            }

            //Check if the visual variable type exists in the existing visual variables
            CIMVisualVariable? existingVisualVariable = null;
            if (existingVisualVariables != null && existingVisualVariables.Length > 0)
            {
              // Matches on exact runtime type. For example, a "size" request on a layer that
              // already has a CIMSizeVisualVariable uses that existing object as the starting
              // point instead of an empty one.
              existingVisualVariable = existingVisualVariables.FirstOrDefault(vv => vv.GetType() == visualVariable.GetType());
            }

            //Determine which visual variable to add. If there is an existing one, get prop from existing visual variable. 
            CIMVisualVariable? visualVariableToAddProps = null;
            if (existingVisualVariable != null)
            {
              visualVariableToAddProps = existingVisualVariable;
            }
            else
            {
              visualVariableToAddProps = visualVariable;
            }

            // Never empty here, because GetVisualVariableType only lets the four names that this
            // method also recognises through.
            var visualVariableSchemaString = await GetUpdateVisualVariableCIMSchema(visualVariableRequest);
            // The prompt sees only this variable's own description, plus the schema and the
            // layer's fields.
            var visualVariableFuncResult = await AIAssistant.Instance.InvokeFunctionFromYamlAsync(
            "ArcGIS.Desktop.Mapping.Assistant.Symbology.Prompts.VisualVariablesPropertiesHelper.yaml",
            Assembly.GetExecutingAssembly(),
            new AIArguments {
                      { "request", vvDescription },
                      { "cim_schema", visualVariableSchemaString },
                      { "field_info_array", fieldInfos }
                      });

            // Gets the chosen template, the raw prompt output, the full original request and the
            // join flag.
            var visualVariableResult = await UpdateVisualVariableProperties(featureLayer, updatedRenderer, visualVariableToAddProps, fieldInfos, visualVariableSchemaString, visualVariableFuncResult, visualVariableRequestOnly, layerHasJoins);
            // Three outcomes are possible. An error records its message and the loop continues. A
            // CIMVisualVariable is kept. A null result removes the existing variable of that type,
            // and any other result changes nothing.
            if (visualVariableResult is AIFunctionError visualVariableError)
            {
              visualVariableFunctionErrors.Add(visualVariableError.Result?.ToString());
            }
            else if (visualVariableResult.Result is CIMVisualVariable newVisualVariable)
            {
              requestedVisualVariables.Add(newVisualVariable);
            }
            else
            {
              //Then remove it
              if (visualVariableResult.Result == null && existingVisualVariables != null && existingVisualVariables.Length > 0)
              {
                // Example: existing [Size, Rotation] with a null result for a size request leaves
                // [Rotation], so size is dropped from the final renderer.
                var updatedVisualVariables = existingVisualVariables.Where(vv => vv.GetType() != visualVariableToAddProps.GetType());
                existingVisualVariables = updatedVisualVariables.ToArray();
              }
            }
          }
        }

        // Merging and applying run together on the queued thread so the renderer is set right
        // after its variables are assigned.
        await QueuedTask.Run(() =>
        {
          //Take existing visual variables if they arent already updated, remove similiar types since we just generated.
          if (existingVisualVariables != null && existingVisualVariables.Length > 0)
          {
            foreach (var existingVisualVariable in existingVisualVariables)
            {
              // Generated variables take precedence. Existing [Size, Color] and generated [Size']
              // give [Size', Color].
              if (requestedVisualVariables.FirstOrDefault(vv => vv.GetType() == existingVisualVariable.GetType()) == null)
              {
                requestedVisualVariables.Add(existingVisualVariable);
              }
            }
          }

          //Set visual variables on renderer
          if (updatedRenderer is CIMSimpleRenderer simpleRenderer)
          {
            // An empty result clears the property to null rather than to an empty array. The same
            // pattern repeats for each renderer class below.
            if (requestedVisualVariables.Count == 0)
            {
              simpleRenderer.VisualVariables = null;
            }
            else
            {
              simpleRenderer.VisualVariables = [.. requestedVisualVariables];
            }
          }
          else if (updatedRenderer is CIMClassBreaksRenderer classBreaksRenderer)
          {
            if (requestedVisualVariables.Count == 0)
            {
              classBreaksRenderer.VisualVariables = null;
            }
            else
            {
              classBreaksRenderer.VisualVariables = [.. requestedVisualVariables];
            }
          }
          else if (updatedRenderer is CIMUniqueValueRenderer uniqueValueRenderer)
          {
            if (requestedVisualVariables.Count == 0)
            {
              uniqueValueRenderer.VisualVariables = null;
            }
            else
            {
              uniqueValueRenderer.VisualVariables = [.. requestedVisualVariables];
            }
          }
          else if (updatedRenderer is CIMDotDensityRenderer dotDensityRenderer)
          {
            // Renderer types not matched by any branch still get set below, with their visual
            // variables unchanged.
            if (requestedVisualVariables.Count == 0)
            {
              dotDensityRenderer.VisualVariables = null;
            }
            else
            {
              dotDensityRenderer.VisualVariables = [.. requestedVisualVariables];
            }
          }
          else if (updatedRenderer is CIMProportionalRenderer proportionalRenderer)
          {
            if (requestedVisualVariables.Count == 0)
            {
              proportionalRenderer.VisualVariables = null;
            }
            else
            {
              proportionalRenderer.VisualVariables = [.. requestedVisualVariables];
            }
          }

          //Set the updated renderer
          featureLayer.SetRenderer(updatedRenderer);
          // Reached only when SetRenderer returned without throwing.
          rendererUpdated = true;
        });
      }
      catch
      {
        // Any exception from the prompts, JSON access, field query or SetRenderer lands here and
        // turns into the same "not applied" error.
        return new AIFunctionError(string.Format(Mapping.LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, featureLayer?.Name), string.Empty);
      }

      if (rendererUpdated == false)
      {
        return new AIFunctionError(string.Format(Mapping.LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyNotApplied, featureLayer?.Name), string.Empty);
      }

      // Partial failure still reports success, followed by each distinct visual-variable error on
      // its own line.
      string resultReturn = string.Format(Mapping.LocalResources.AIAssistantRes.FeatureLayerVizSkill_SymbologyApplied, featureLayer?.Name);
      foreach (var error in visualVariableFunctionErrors)
      {
        resultReturn += Environment.NewLine + error;
      }

      return new AIFunctionResult(resultReturn, true);
    }

    /// <summary>
    /// Parse the visual variable type.
    /// </summary>
    /// <param name="visualVariableType">Visual variable type requested.</param>
    /// <returns>Visual Variable Type or null</returns>
    private static SymbolizerUtils.VisualVariableTypes? GetVisualVariableType(string visualVariableType)
    {
      // Determine the visual variable type.
      if (string.Compare(visualVariableType, "size", ignoreCase: true) == 0)
      {
        return SymbolizerUtils.VisualVariableTypes.Size;
      }
      else if (string.Compare(visualVariableType, "rotation", ignoreCase: true) == 0)
      {
        return SymbolizerUtils.VisualVariableTypes.Rotation;
      }
      else if (string.Compare(visualVariableType, "color", ignoreCase: true) == 0)
      {
        return SymbolizerUtils.VisualVariableTypes.Color;
      }
      else if (string.Compare(visualVariableType, "transparency", ignoreCase: true) == 0)
      {
        return SymbolizerUtils.VisualVariableTypes.Transparency;
      }

      // Matching is case-insensitive, so "SIZE" maps to Size. Any other text, null included,
      // yields null.
      return null;
    }

    //Creates a new CIMVisualVariable based on the type.
    private static CIMVisualVariable? CreateVisualVariable(SymbolizerUtils.VisualVariableTypes visualVariableTypes)
    {
      // Each of the four types gets a fresh, empty CIM object, and any other value yields null.
      return visualVariableTypes switch
      {
        SymbolizerUtils.VisualVariableTypes.Size => new CIMSizeVisualVariable(),
        SymbolizerUtils.VisualVariableTypes.Rotation => new CIMRotationVisualVariable(),
        SymbolizerUtils.VisualVariableTypes.Color => new CIMColorVisualVariable(),
        SymbolizerUtils.VisualVariableTypes.Transparency => new CIMTransparencyVisualVariable(),
        _ => null,
      };
    }

    /// <summary>
    /// Takes an input user request string and tries to parse it into a fill color, an outline color and a size.
    /// </summary>
    /// <param name="userRequest">User request.</param>
    /// <returns>Fill color, outline color and size; each is null when it could not be parsed.</returns>
    private static async Task<(CIMColor?, CIMColor?, double?)> ParseSymbolProperties(string userRequest)
    {
      // Catches failures of the prompt call or of JSON parsing, which yield three nulls.
      try
      {
        var jsonString = await AIAssistant.Instance.InvokeFunctionFromYamlAsync(
            "ArcGIS.Desktop.Mapping.Assistant.Symbology.Prompts.DiscoverSymbolProperties.yaml",
            Assembly.GetExecutingAssembly(),
            new AIArguments { { "user_ask", userRequest } });

        using var jsonDoc = JsonDocument.Parse(jsonString);

        double? size = null;
        try
        {
          // Size is taken only when "size" is a JSON number. TryGetDouble on a string element
          // throws, and the local catch leaves size null.
          if (jsonDoc.RootElement.TryGetProperty("size", out var sizeProp) && sizeProp.TryGetDouble(out var sizeValue))
          {
            size = sizeValue;
          }
        }
        catch { }

        // Each property is parsed in its own try, so a malformed fill color does not discard a
        // valid size or outline.
        CIMColor? colorFill = null;
        try
        {
          if (jsonDoc.RootElement.TryGetProperty("fillColor", out var colorFillArray))
          {
            var colorFillEnumerator = colorFillArray.EnumerateArray();
            // Expects an array of at least four numbers, passed in order as red, green, blue and
            // alpha. A shorter array makes ElementAt throw, and fill stays null.
            colorFill = ColorFactory.Instance.CreateRGBColor(colorFillEnumerator.ElementAt(0).GetDouble(), colorFillEnumerator.ElementAt(1).GetDouble(), colorFillEnumerator.ElementAt(2).GetDouble(), colorFillEnumerator.ElementAt(3).GetDouble());
          }
        }
        catch { }

        CIMColor? colorOutline = null;
        try
        {
          if (jsonDoc.RootElement.TryGetProperty("outlineColor", out var colorOutlineArray))
          {
            var colorOutlineEnumerator = colorOutlineArray.EnumerateArray();
            // Same four-number rule as the fill color; a failure leaves only the outline null.
            colorOutline = ColorFactory.Instance.CreateRGBColor(colorOutlineEnumerator.ElementAt(0).GetDouble(), colorOutlineEnumerator.ElementAt(1).GetDouble(), colorOutlineEnumerator.ElementAt(2).GetDouble(), colorOutlineEnumerator.ElementAt(3).GetDouble());
          }
        }
        catch { }

        return (colorFill, colorOutline, size);
      }
      catch { }

      return (default, default, default);
    }

    //Calls the AI assistant to generate color ramp request
    internal static async Task<CIMColorRamp?> ParseAndCreateColorRamp(string userRequest, StylesAssistantExtension.AIStyleItemInformation? colorRampStyleInformation = null)
    {
      try
      {
        CIMColorRamp? colorRamp = null;
        // A CIMColorRamp held by the supplied style item is returned directly, without calling the
        // prompt.
        await QueuedTask.Run(() =>
        {
          //Check for style color ramps
          if (colorRampStyleInformation != null)
          {
            colorRamp = colorRampStyleInformation.StyleItem?.Item as CIMColorRamp;
          }

          return colorRamp;
        });

        if (colorRamp != null)
        {
          return colorRamp;
        }

        //Generate colorramps with LLM
        var jsonString = await AIAssistant.Instance.InvokeFunctionFromYamlAsync(
            "ArcGIS.Desktop.Mapping.Assistant.Symbology.Prompts.DiscoverColorRampProperties.yaml",
            Assembly.GetExecutingAssembly(),
            new AIArguments { { "user_ask", userRequest } });

        using var jsonDoc = JsonDocument.Parse(jsonString);

        //Extract color ramp name 
        string? colorRampKey = string.Empty;
        try
        {
          if (jsonDoc.RootElement.TryGetProperty("name", out var colorRampProp))
          {
            // JsonElement.ToString gives the raw text of a string value. When "name" is absent the
            // key stays empty and the lookups below fall through to the stock fallback.
            colorRampKey = colorRampProp.ToString();
          }
        }
        catch { }

        // Lookup order: first a style whose name equals the key and a ramp item in it with the
        // same name, then a ColorRampGalleryEnum name, then the stock table.
        await QueuedTask.Run(async () =>
        {
          //Look against styles with the color ramp name
          var styles = StyleProjectItem.GetColorRampStyles();
          var matchingStyle = styles.FirstOrDefault(style => string.Compare(style.Name, colorRampKey, ignoreCase: true) == 0);
          if (matchingStyle != null)
          {
            // The async lambda awaits the style search, and the outer await waits for it to
            // finish.
            var colorRampItems = await matchingStyle.SearchColorRampsAsync();
            var matchingItem = colorRampItems.Items.FirstOrDefault(item => string.Compare(item.Name, colorRampKey, ignoreCase: true) == 0);
            if (matchingItem != null)
            {
              colorRamp = matchingItem.Item as CIMColorRamp;
              return;
            }
          }

          //Else use color ramp gallery
          if (Enum.TryParse(colorRampKey, out ColorRampGalleryEnum galleryEnum))
          {
            colorRamp = new GalleryColorRamps(ColorRampGalleryStyles.DirectorySeperatedName, (int)galleryEnum);
            return;
          }

          //Else use stock gallery. This will not empty since its based on the follow list lookup        
          var stockGalleryEnum = EnumTable.ParseColorRamp(colorRampKey);
          // The stock gallery name combines with the parsed enum value as the ramp index.
          colorRamp = new GalleryColorRamps(ColorRampGalleryEnum.Stock.ToString(), (int)stockGalleryEnum);
        });

        return colorRamp;
      }
      catch { }

      // Any exception from the style read, the prompt, parsing or the style lookups yields null.
      return null;
    }

    /// <summary>
    /// Maps a visual variable type name, case-insensitively, to an embedded JSON schema resource.
    /// Unknown names return an empty string at once, without queuing work.
    /// </summary>
    private static Task<string> GetUpdateVisualVariableCIMSchema(string type)
    {
      string yamlPath = string.Empty;

      if (string.Compare(type, "size", ignoreCase: true) == 0)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.SizeVisualVariable_schema.json";
      }
      else if (string.Compare(type, "rotation", ignoreCase: true) == 0)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.RotationVisualVariable_schema.json";
      }
      else if (string.Compare(type, "color", ignoreCase: true) == 0)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.ColorVisualVariable_schema.json";
      }
      else if (string.Compare(type, "transparency", ignoreCase: true) == 0)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.TransparencyVisualVariable_schema.json";
      }

      if (string.IsNullOrEmpty(yamlPath))
      {
        return Task.FromResult(string.Empty);
      }

      // The resource is loaded on the queued worker thread, and the returned task completes with
      // its text.
      return QueuedTask.Run(() =>
      {
        return AIAssistantUtils.LoadYaml(yamlPath, Assembly.GetExecutingAssembly());
      });
    }

    /// <summary>
    /// Maps a renderer type to its embedded schema. Graduated colors and graduated symbols share
    /// the class-breaks schema, and any other type returns an empty string without queuing work.
    /// </summary>
    private static Task<string> GetUpdateRendererCIMSchema(FeatureRendererType featureRendererType)
    {
      string yamlPath = string.Empty;

      if (featureRendererType == FeatureRendererType.SimpleRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.SimpleRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.GraduatedColorsRenderer || featureRendererType == FeatureRendererType.GraduatedSymbolsRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.ClassBreaksRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.UnclassedChoroplethRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.UnclassedColorRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.UniqueValueRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.UniqueValueRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.ProportionalRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.ProportionalRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.DotDensityRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.DotDensityRenderer_schema.json";
      }
      else if (featureRendererType == FeatureRendererType.HeatMapRenderer)
      {
        yamlPath = "ArcGIS.Desktop.Mapping.Assistant.Symbology.Schemas.HeatMapRenderer_schema.json";
      }

      if (string.IsNullOrEmpty(yamlPath))
      {
        return Task.FromResult(string.Empty);
      }

      return QueuedTask.Run(() =>
      {
        return AIAssistantUtils.LoadYaml(yamlPath, Assembly.GetExecutingAssembly());
      });
    }
  }
}
