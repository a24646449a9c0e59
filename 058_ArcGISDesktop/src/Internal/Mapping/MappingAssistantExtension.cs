/*
 * Exposes map operations to an AI assistant through methods marked AIAssistantFunction. Each
 * function checks for an active map view, resolves the given AILayerInformation to a Layer by its
 * URI, does its work on the QueuedTask or the UI dispatcher, and returns an AIFunctionResult or an
 * AIFunctionError carrying localized text. GetFlattenedLayerInfos builds the layer listing that
 * GetAllLayers and FindLayerFromLayerIndex return, and GetLayersAsBulletedListString embeds that
 * listing in error messages. UpdateLayerProperty caches a schema in the only field and asks the
 * assistant to turn a free-text request into JSON. It applies each key either through SetProperty
 * or by merging it into the layer's CIM definition, using GetLayerProperty and
 * GetUpdatedJsonForLayer.
 */
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Holds the schema cache used by UpdateLayerProperty, so that method and GetLayerProperty are
/// instance members while the rest are static.
/// </summary>
class MappingAssistantExtension
{
  #region Data Members

  /// <summary>
  /// Schema text that is loaded on the first UpdateLayerProperty call and reused afterwards; while
  /// it stays null or empty, every call tries to load it again.
  /// </summary>
  private string _updatableLayerPropertiesSchema;
  
  #endregion

  #region Functions

  /// <summary>
  /// Finds the layer by URI, so the name only appears in messages; the zoom runs on the QueuedTask
  /// and any exception is swallowed, which leaves zoomToRequestSucceeded false and returns the
  /// failure message.
  /// </summary>
  [AIAssistantFunction]
  [Description("Zooms the active map view to the bounds of the specified layer name.")]
  public static async Task<AIFunctionResult> ZoomToLayer([Description("Name of the layer to zoom to")] AILayerInformation layerInfo)
  {
    // Captured once so that the zoom below targets this view; the layer lookup reads
    // MapView.Active again.
    var mapView = MapView.Active;
    
    if (mapView == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }
    
    if (layerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }
    
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    string layerName = layerInfo.Name;
    // When the URI matches no layer, the error lists every layer of the active map so the caller
    // can pick a valid one.
    Layer currentLayer = MapView.Active.Map.FindLayer(layerInfo.URI);
    if (currentLayer is null)
    {
      // Environment.NewLine separates the two messages here, while the other functions join them
      // with a space.
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + Environment.NewLine + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(GetFlattenedLayerInfos())));
    }

    var zoomToRequestSucceeded = false;
    try
    {
      // The bool from ZoomToAsync is passed back through QueuedTask.Run; it stays false if either
      // call throws.
      zoomToRequestSucceeded = await QueuedTask.Run(() => mapView.ZoomToAsync(currentLayer));
    }
    catch { }
    
    if (zoomToRequestSucceeded)
    {
      return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.MappingSkills_ZoomToLayerSuccess, layerName));
    }
    return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_ZoomToLayerFail, layerName));
  }

  /// <summary>
  /// Only layers whose MapLayerType is Operational or Mixed get a fields view; the view is opened
  /// through the WPF application dispatcher rather than on the QueuedTask.
  /// </summary>
  [AIAssistantFunction]
  [Description("Opens the fields view for the specified layer.")]
  public static async Task<AIFunctionResult> OpenFieldsViewForLayer([Description("Name of the layer to open fields view for")] AILayerInformation layerInfo)
  {
    if (MapView.Active == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }
    
    if(layerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }
    
    if(MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    string layerName = layerInfo.Name;
    Layer currentLayer = MapView.Active.Map.FindLayer(layerInfo.URI);

    try
    {
      // A null layer skips this block and falls through to the invalid-name error at the end of
      // the method.
      if (currentLayer is not null)
      {
        var mapLayerType = currentLayer.MapLayerType;
        
        // Any other MapLayerType is rejected with the no-fields message before anything touches
        // the UI.
        if (mapLayerType != MapLayerType.Operational && mapLayerType != MapLayerType.Mixed)
        {
          return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_NoLayerFields, layerName));
        }
        
        // The call to FieldUtilities.OpenFieldsView is queued on the UI thread's dispatcher, and
        // the resulting dispatcher operation is awaited.
        await Application.Current.Dispatcher.BeginInvoke(async () =>
          {
            await FieldUtilities.OpenFieldsView(currentLayer);
          }
          );
        
        // The layer name is wrapped in single quotes and appended to the localized prefix, not
        // formatted into it.
        return new AIFunctionResult(LocalResources.AIAssistantRes.MappingSkills_OpenedFieldsViewFor + " '" + layerName + "'.");
      }
    }
    catch { return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_CouldNotOpenFieldsViewFor + " '" + layerName + "'."); }


    return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + " " + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(GetFlattenedLayerInfos())));
  }

  /// <summary>
  /// visibility defaults to true, so a call without it shows the layer; SetVisibility runs on the
  /// QueuedTask, and any exception from it becomes the failure message.
  /// </summary>
  [AIAssistantFunction]
  [Description("Shows or hides a layer in the active map.")]
  public static async Task<AIFunctionResult> SetLayerVisibility([Description("Name of the layer in active map which has to be shown or hidden")] AILayerInformation layerInfo, [Description("Show is true, hide is false, switch is true, 'switch off' is false, on is true, off is false.")] bool visibility=true)
  {
    if (MapView.Active == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    if (layerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }

    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    string layerName = layerInfo.Name;
    Layer currentLayer = MapView.Active.Map.FindLayer(layerInfo.URI);
    if (currentLayer is null)
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + " " + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(GetFlattenedLayerInfos())));
    }

    try
    {
      await QueuedTask.Run(() =>
      {
        currentLayer.SetVisibility(visibility);
      }
      );
      
      return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.MappingSkills_LayerVisibilitySuccess, layerName));
    }
    catch
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_LayerVisibilityFail, layerName));
    }
  }

  /// <summary>
  /// CanRemoveLayer is checked first, so a layer the map will not remove is reported without
  /// trying; the removal itself runs on the QueuedTask.
  /// </summary>
  [AIAssistantFunction]
  [Description("Removes the layer from the active map.")]
  public static async Task<AIFunctionResult> RemoveLayer([Description("Name of the layer in the active map to remove.")] AILayerInformation layerInfo)
  {
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    if (layerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }

    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    string layerName = layerInfo.Name;
    Layer currentLayer = MapView.Active.Map.FindLayer(layerInfo.URI);
    if (currentLayer is null)
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + " " + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(GetFlattenedLayerInfos())));
    }

    if (!MapView.Active.Map.CanRemoveLayer(currentLayer))
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_RemoveLayerFail, layerName);
    }

    try
    {
      await QueuedTask.Run(() => MapView.Active.Map.RemoveLayer(currentLayer));
      
      return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.MappingSkills_RemoveLayerSuccess, layerName));
    }
    catch
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_RemoveLayerFail, layerName);
    }
  }

  /// <summary>
  /// QueryLayerFieldInfo is handed to QueuedTask.Run as a method group; a null or empty array and
  /// any exception both end in the no-fields error.
  /// </summary>
  [AIAssistantFunction]
  [Description("Returns a list of field names and field types from the table used by the specified layer." +
                "Use this method to check if a field exists, find a field that is similar to the specified field and look for partial matches in field names.")]
  public static async Task<AIFunctionResult> GetFieldDescriptionsFromLayer([Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInfo)
  {
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    if (layerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }

    string layerName = layerInfo.Name;
    Layer currentLayer = MapView.Active.Map.FindLayer(layerInfo.URI);
    
    if (currentLayer is null)
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + " " + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(GetFlattenedLayerInfos())));
    }

    try
    {
      var fieldDescriptions = await QueuedTask.Run(currentLayer.QueryLayerFieldInfo);

      if (fieldDescriptions != null && fieldDescriptions.Length > 0)
      {
        return new AIFunctionResult(fieldDescriptions);
      }
    }
    catch {}

    return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_NoLayerFields, layerName));
  }

  /// <summary>
  /// Returns the whole flattened listing from GetFlattenedLayerInfos; a map with no layers gives an
  /// error rather than an empty list.
  /// </summary>
  [AIAssistantFunction(NoCacheResult = true)]
  [Description("Returns a list of all layers in the active map as flattened list. Each layer in the list has information such name, " +
                "type, visibility, and position in the table of contents for each layer in the list." +
                "If there are multiple layers with the same name then first ask the user to specify the index of the layer they want to use." +
                "This function should ALWAYS be called if new data has been added to the map - do not rely on an older list of layers to execute future operations." +
                "This function should ALWAYS be called before executing any other functions that operate on layers or layer information.")]
  public static AIFunctionResult GetAllLayers()
  {
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    var layersListings = GetFlattenedLayerInfos();

    if (layersListings.Count > 0)
    {
      return new AIFunctionResult(layersListings);
    }

    return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayersOnActiveMap);
  }

  /// <summary>
  /// layerIndex is compared with the zero-based PositionInTableOfContents from
  /// GetFlattenedLayerInfos, so 0 is the first layer of the flattened list; positions are unique
  /// within one listing, so at most one layer matches.
  /// </summary>
  [AIAssistantFunction]
  [Description("Returns the layer information about layer in the current map by using the index or position of the layer specified by the user.")]
  public static AIFunctionResult FindLayerFromLayerIndex([Description("Index of the layer in the table of contents.")] int layerIndex)
  {
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    var layersListings = GetFlattenedLayerInfos();
    
    if (layersListings.Count <= 0)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayersOnActiveMap);
    }
    
    // The layers with the same name have an index based on the order they are found in the map.
    // This is not ideal because the index can change without the user being aware.
    var layersWithRequestedIndex = layersListings.Where(x => x.PositionInTableOfContents == layerIndex);
    
    // An index with no matching position, for example -1 or a value equal to the layer count,
    // gives the invalid-index error.
    if (layersWithRequestedIndex == null || !layersWithRequestedIndex.Any())
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerIndex, layerIndex));
    }

    return new AIFunctionResult(layersWithRequestedIndex.FirstOrDefault());
  }
  
  /// <summary>
  /// Maps a key from the assistant's JSON to a LayerProperty, the .NET type its value is
  /// deserialized to, and whether this layer accepts it. Feature-layer-only keys test the layer
  /// type, and the others ask layer.CanSetProperty. Unknown keys return CanSet true with
  /// LayerProperty.Any and no type. The two blending-mode keys return typeof(Enum).
  /// UpdateLayerProperty sends both of these cases to the CIM definition update rather than to
  /// SetProperty.
  /// </summary>
  internal (bool CanSet, LayerProperty property, Type type) GetLayerProperty(Layer layer, string jsonMememberKVP)
  {
    // A null or empty key cannot be set, so the caller reports it as skipped.
    if (String.IsNullOrEmpty(jsonMememberKVP))
      return (false, LayerProperty.Any, null);

    switch (jsonMememberKVP)
    {
      case "showLayerAtAllScales":
        return ((layer is FeatureLayer), LayerProperty.ShowLayerAtAllScales, typeof(bool));
      case "blendingMode":
        return ((layer is FeatureLayer), LayerProperty.BlendingMode, typeof(System.Enum));
      case "selectable":
        return (layer is FeatureLayer, LayerProperty.Selectability, typeof(bool));
      case "labelVisibility":
        return (layer is FeatureLayer, LayerProperty.LabelVisibility, typeof(bool));
      case "scaleSymbols":
        return (layer is FeatureLayer, LayerProperty.ScaleSymbols, typeof(bool));
      case "featureBlendingMode":
        return (layer is FeatureLayer, LayerProperty.FeatureBlendingMode, typeof(Enum));
      case "editable":
        return (layer is FeatureLayer, LayerProperty.Editability, typeof(bool));
      case "snappable":
        return (layer is FeatureLayer, LayerProperty.Snappability, typeof(bool));
      case "visibility":
        return (layer.CanSetProperty(LayerProperty.Visibility), LayerProperty.Visibility, typeof(bool));
      case "minScale":
        return (layer.CanSetProperty(LayerProperty.MinScale), LayerProperty.MinScale, typeof(double));
      case "showLegends":
        return (layer.CanSetProperty(LayerProperty.Expansion), LayerProperty.Expansion, typeof(bool));
      case "transparency":
        return (layer.CanSetProperty(LayerProperty.Transparency), LayerProperty.Transparency, typeof(double));
      // The switch is case-sensitive: lowercase showLayerAtAllScales requires a FeatureLayer,
      // while this capitalized key asks CanSetProperty instead.
      case "ShowLayerAtAllScales":
        return (layer.CanSetProperty(LayerProperty.ShowLayerAtAllScales), LayerProperty.ShowLayerAtAllScales, typeof(bool));
      default:
        return (true, LayerProperty.Any, null);
    }
  }

  /// <summary>
  /// Merges the listed top-level keys of allPropertiesToUpdate into the layer's CIM definition
  /// serialized as JSON, and returns indented JSON. It returns an empty string when
  /// propertiesToUpdate is null or empty, or when none of its keys occur in allPropertiesToUpdate.
  /// Keys present in allPropertiesToUpdate but absent from propertiesToUpdate are left out.
  /// </summary>
  internal static string GetUpdatedJsonForLayer(Layer layer, List<string> propertiesToUpdate, JsonObject allPropertiesToUpdate)
  {
    if (propertiesToUpdate == null || propertiesToUpdate.Count == 0)
      return string.Empty;

    JsonObject layerJson = null;
    foreach (var jsonItem in allPropertiesToUpdate)
    {
      if (!propertiesToUpdate.Contains(jsonItem.Key))
        continue;
      
      // The definition is serialized only when the first matching key is reached, so no match
      // means GetDefinition is never called.
      if (layerJson == null)
        layerJson = JsonNode.Parse(((CIMObject)layer.GetDefinition()).ToJson()).AsObject();

      if (!layerJson.TryGetPropertyValue(jsonItem.Key, out var activeLayerValue) || !activeLayerValue.Equals(jsonItem.Value))
      {
        // The old entry is removed first because JsonObject.Add throws when the key already
        // exists.
        layerJson.Remove(jsonItem.Key);
        // The node is deep-cloned because a JsonNode can have only one parent, and the original
        // still belongs to allPropertiesToUpdate.
        layerJson.Add(jsonItem.Key, jsonItem.Value.DeepClone());
      }
    }
    
    if (layerJson == null)
      return string.Empty;
    
    return layerJson.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
  }

  /// <summary>
  /// Validates the map and the layer, loads the schema, then on the QueuedTask asks the assistant
  /// to turn the request into a flat JSON object of property keys and values. A scalar value is
  /// applied with SetProperty when GetLayerProperty gives a concrete LayerProperty and a non-Enum
  /// type. The remaining keys are applied together by rewriting the layer's CIM definition. Each
  /// skipped or failed key adds a line to messagesForSkippedProperties, which becomes the result
  /// text.
  /// </summary>
  [AIAssistantFunction]
  [Description("Updates only the following layer properties: " +
               "Expanded state, enable display filters, layer type, maximum scale, minimum scale, show legends, " +
               "transparency, visibility, display cache type, maximum display cache age, show popups, " +
               "searchablility, show map tips, auto generate feature templates, selectablility, label visibility, " +
               "scale symbols, layer blending mode, per feature blending mode for feature layers, editability for layer data, " +
               "snappability, show layers at all scales, disable scales.")]
  public async Task<AIFunctionResult> UpdateLayerProperty([Description("Name of the layer for which layer property has to be updated.")] AILayerInformation inputLayerInfo, [Description("Update requested by the user - this is the layer property to be updated and information on what the update is.")] string propertyNameValuesToUpdate)
  {
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
    }

    if (inputLayerInfo == null)
    {
      return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
    }

    Layer layer = MapView.Active.Map.FindLayer(inputLayerInfo.URI);
    if (layer is null)
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, inputLayerInfo.Name));
    }

    // The schema is read from an embedded resource of this assembly by its resource name and
    // cached in the field.
    if (string.IsNullOrEmpty(_updatableLayerPropertiesSchema))
    {
      _updatableLayerPropertiesSchema = AIAssistantUtils.LoadYaml("ArcGIS.Desktop.Mapping.Assistant.Schemas.UpdatableLayerProperties_schema.json", Assembly.GetExecutingAssembly());
    }
    
    // Without the schema the prompt cannot be built, so the method stops before calling the
    // assistant.
    if(string.IsNullOrEmpty(_updatableLayerPropertiesSchema))
    {
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_UpdatePropertyError, inputLayerInfo.Name));
    }
    
    string messagesForSkippedProperties = string.Empty;
    
    try
    {
      // Set to false by any successful SetProperty or SetDefinition; it decides which message is
      // returned at the end.
      var foundNoPropertiesToUpdate = true;
      
      // The assistant call and all layer changes run inside this queued lambda; an exception not
      // caught inside it reaches the outer catch and is returned as an AIFunctionError carrying
      // its message.
      await QueuedTask.Run(async () => {
        // The prompt receives the user's request text and the schema; the response is parsed as a
        // JSON object whose keys name layer properties.
        var response = await AIAssistant.Instance.InvokeFunctionFromYamlAsync("ArcGIS.Desktop.Mapping.Assistant.Symbology.Prompts.CIMPropertyIdentifier.yaml",
                        Assembly.GetExecutingAssembly(), new AIArguments { { "request", propertyNameValuesToUpdate }, { "cim_schema", _updatableLayerPropertiesSchema } });

        // A null response gives JsonNode.Parse a null string, and a non-object JSON value becomes
        // null through the as cast; either case ends in the outer catch.
        var jsonObject = JsonNode.Parse(response?.ToString()) as JsonObject;
        
        List<string> cimUpdates = new List<string>();
        JsonSerializerOptions deserializeOptions = new JsonSerializerOptions();

        foreach (var jsonProperty in jsonObject)
        {
          // A JSON null has no node, so a missing value is treated as JsonValueKind.Null.
          var deserializeAs = jsonProperty.Value?.GetValueKind() ?? JsonValueKind.Null;

          // Only strings, numbers and booleans are applied. Null values, nested objects and arrays
          // are reported as invalid and skipped. Example: with visibility false and minScale set
          // to an empty object, visibility is kept and minScale is skipped.
          if (deserializeAs == JsonValueKind.Undefined || deserializeAs == JsonValueKind.Null || deserializeAs == JsonValueKind.Object || deserializeAs == JsonValueKind.Array)
          {
            messagesForSkippedProperties += string.Format(LocalResources.AIAssistantRes.MappingSkills_UpdatePropertyValueInvalid, jsonProperty.Key, layer.Name);
            messagesForSkippedProperties += Environment.NewLine;

            continue;
          }
          
          var propDetails = GetLayerProperty(layer, jsonProperty.Key);
          if (!propDetails.CanSet)
          {
            messagesForSkippedProperties += string.Format(LocalResources.AIAssistantRes.MappingSkills_UpdatePropertyInvalidProperty, jsonProperty.Key, layer.Name);
            messagesForSkippedProperties += Environment.NewLine;
            
            continue;
          }
          
          // Example: visibility with the value false maps to LayerProperty.Visibility and bool, so
          // it is set directly; blendingMode, which has type Enum, and unknown keys, which map to
          // Any, go to the CIM list instead.
          if(propDetails.property != LayerProperty.Any && propDetails.type != typeof(Enum))
          {
            // update layer using SetProperty
            try
            {
              // The JSON value is converted to the type from GetLayerProperty, so a transparency
              // of 50 becomes the double 50.0; a mismatched value, such as a string for a bool,
              // throws, and only this key is reported as failed.
              layer.SetProperty(propDetails.property, JsonSerializer.Deserialize(jsonProperty.Value, propDetails.type, deserializeOptions));
              foundNoPropertiesToUpdate = false;
            }
            catch (Exception ex)
            {
              messagesForSkippedProperties += string.Format(LocalResources.AIAssistantRes.MappingSkills_SinglePropertyUpdateFailed, jsonProperty.Key, layer.Name, ex.Message);
              messagesForSkippedProperties += Environment.NewLine;
            }
          }
          else
          {
            // add as CIM update
            cimUpdates.Add(jsonProperty.Key);
          }  
        }
        
        if(cimUpdates.Count > 0)
        {
          // The whole response is passed in, but only the keys collected in cimUpdates are merged;
          // an empty string means none of them was found.
          var updatedJson = GetUpdatedJsonForLayer(layer, cimUpdates, jsonObject);
          if(!string.IsNullOrEmpty(updatedJson))
          {
            try
            {
              // The merged JSON is parsed back into a CIM layer definition and applied in one
              // step, so the CIM keys succeed or fail together.
              var updatedDef = (CIMBaseLayer)CIMObject.FromJson(updatedJson);
              layer.SetDefinition(updatedDef);
              foundNoPropertiesToUpdate = false;
            }
            catch (Exception ex)
            {
              var counter = 1;
              // The failure text numbers every key in the response, not only the CIM keys, for
              // example two keys give a blank line, " 1. visibility," then " 2. blendingMode" and
              // a closing blank line.
              var propertiesToUpdateAsString = "\n\n" + string.Join(",\n", jsonObject.Select(item => $" {counter++}. {item.Key}")) + "\n\n";
              messagesForSkippedProperties += string.Format(LocalResources.AIAssistantRes.MappingSkills_MultiplePropertyUpdateFailed, propertiesToUpdateAsString, layer.Name, ex.Message);
              messagesForSkippedProperties += Environment.NewLine;
            }
          }
        }

      });

      // After at least one update the result is only the skip messages, which are empty when every
      // key was applied; otherwise those messages are wrapped in the no-properties-updated text.
      return new AIFunctionResult(foundNoPropertiesToUpdate ? string.Format(LocalResources.AIAssistantRes.MappingSkills_NoPropertiesUpdated, messagesForSkippedProperties, layer.Name) : messagesForSkippedProperties);
    }
    catch (Exception ex)
    {
      return new AIFunctionError(ex.Message);
    }
  }


  #endregion
  #region Helper

  /// <summary>
  /// This method checks if the layer name provided matches any of the layers in the map and
  /// returns a string that represent the layers with the same name. The string is formatted in a readable manner
  /// Example output:
  /// \n\n 1. Parcels\n 2. Parcels\n 3. Parcels\n
  /// </summary>
  /// <param name="layerName"></param>
  /// <returns>A formatted string that represents the layers with the same name, or null if there is only one layer with this name</returns>
  public static string CheckForDuplicateLayerName(string layerName)
  {
    // Apart from the documented null, every return is a message: no active map, no layers, a
    // numbered list when several layers are candidates, or the invalid-name text with the full
    // layer list when nothing matches.
    if (MapView.Active == null || MapView.Active.Map == null)
    {
      return LocalResources.AIAssistantRes.MappingSkills_NoActiveMap;
    }

    var layers = GetFlattenedLayerInfos();
    if (layers.Count == 0)
    {
      return LocalResources.AIAssistantRes.MappingSkills_NoLayersOnActiveMap;
    }

    // Exact matches take precedence among the candidates, so a name that matches one layer exactly
    // and others only partially yields a single candidate and null.
    var candidatesList = GetCandidateLayers(layerName, layers);

    if (candidatesList.Count > 1)
    {
      return string.Format(LocalResources.AIAssistantRes.MappingSkills_RequestedLayerNotFound, (GetLayersAsBulletedListString(candidatesList) ?? ""));
    }
    else if (candidatesList.Count == 1)
    {
      return null;
    }

    return string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerName) + " " + string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, GetLayersAsBulletedListString(layers));
  }


  /// <summary>
  /// Flattens the layer structure in the active map and returns a list of layer information objects that represent the layers in the map
  /// The list is ordered in the same way as the table of contents
  /// </summary>
  /// <returns></returns>
  public static List<AILayerInformation> GetFlattenedLayerInfos()
  {
    List<AILayerInformation> layerInfos = [];
    
    // Positions count up from 0 in flattened order, so each layer gets a distinct position within
    // one listing.
    int positionInTableOfContents = 0;
    
    // MapView.Active.Map is used without a check; every caller in this class first confirms there
    // is an active map.
    foreach (var layer in MapView.Active.Map.GetLayersAsFlattenedList())
    {
      // Type is the runtime .NET type name of the layer, such as
      // ArcGIS.Desktop.Mapping.FeatureLayer for a feature layer.
      layerInfos.Add(new(layer.Name, layer.GetType().ToString(), layer.URI) { Visibility = layer.IsVisible, PositionInTableOfContents = positionInTableOfContents++ });
    }
    
    return layerInfos;
  }


  /// <summary>
  /// Given a layer name and a list of AILayerInformation objects with layer information, returns a list of layer information objects with layers that have the same name or 
  /// partial match. This is useful when the user requests a layer by name and the name is not unique.
  /// For example, if a map has a layer called "Parcels", "Parcels_1", and "Preferred Parcels", the user can request that layer by the name 'Parcel'
  /// The algorithm attempts to retrieve all layers that partially match the user provided name.
  /// </summary>
  /// <param name="layerName"></param>
  /// <param name="layers"></param>
  /// <returns></returns>
  public static List<AILayerInformation> GetCandidateLayers(string layerName, List<AILayerInformation> layers)
  {
    List<AILayerInformation> candidatesList = [];
    
    // A layer matches when its name contains layerName, ignoring case, or when the
    // LongestCommonSubsequence result is at most one character shorter than layerName. With a
    // one-character name the bound is 0, so every layer passes the second test. An empty name
    // passes Contains for all layers. matchingLayers is a deferred query and is evaluated again by
    // ToList below.
    var matchingLayers = layers.Where(layer => layer.Name.Contains(layerName, StringComparison.CurrentCultureIgnoreCase) ||
                                  AIAssistantUtils.LongestCommonSubsequence(layer.Name, layerName).Length >= (layerName.Length - 1));

    foreach (var layer in matchingLayers)
    {
      // An exact case-insensitive match takes precedence. Every such layer is collected.
      if (layer.Name.Equals(layerName, StringComparison.CurrentCultureIgnoreCase))
      {
        candidatesList.Add(layer);
      }
    }

    // With no exact match, all partial matches are returned: Parcel against Parcels, Parcels_1 and
    // Preferred Parcels returns all three, while a layer named exactly Parcel would be returned
    // alone.
    if (candidatesList.Count == 0)
    {
      candidatesList = matchingLayers.ToList();
    }
    
    return candidatesList;
  }

  /// <summary>
  /// Returns a string that represent the layers contained in a list. The string is formatted in a readable manner
  /// Example:
  /// \n\n 1. Parcels\n 2. Parcels\n 3. Parcels\n
  /// </summary>
  /// <param name="layers"></param>
  /// <returns></returns>
  public static string GetLayersAsBulletedListString(List<AILayerInformation> layers)
  {
    try
    {
      // Null or empty input gives the no-layers message instead of an empty string.
      if (layers == null || layers.Count == 0)
      {
        return LocalResources.AIAssistantRes.MappingSkills_NoLayersOnActiveMap;
      }
      int counter = 1;
      // The lambda captures counter, which advances as string.Join enumerates, so numbering starts
      // at 1; two layers Parcels and Roads produce a blank line, " 1. Parcels," then " 2. Roads"
      // and a closing blank line.
      var layerNames = layers.Select(item => $" {counter++}. {item.Name}");
      return "\n\n" + string.Join(",\n", layerNames) + "\n\n";
    }
    catch
    {
      // Any exception while building the string, such as a null entry in the list, returns this
      // fallback message instead.
      return LocalResources.AIAssistantRes.MappingSkills_CouldNotRetrieveLayersFromList;
    }
  }

  #endregion
}

[Description("Class containing information about each layer in a map.")]
  public partial class AILayerInformation
  {
    /// <summary>
    /// The name only labels the layer; the functions above locate layers by URI.
    /// </summary>
    [Description("Name of the layer in the map. Layer names are not unique.")]
    public string Name { get; set; }

    [Description("Type of the layer in the map. A map can contain more than one layer of the same type.")]
    public string Type { get; set; }

    [Description("Flag indicating if a layer is being drawn in the map.")]
    public bool Visibility { get; set; }

    /// <summary>
    /// Zero-based index assigned by GetFlattenedLayerInfos and matched by FindLayerFromLayerIndex.
    /// </summary>
    [Description("This number represents the position of the layer in the list of layers in the map.")]
    public int PositionInTableOfContents { get; set; }

    /// <summary>
    /// Each layer function passes this value to Map.FindLayer to resolve the layer.
    /// </summary>
    [Description("Unique identifier string for each layer.")]
    public string URI { get; set; }

    /// <summary>
    /// Private, so code outside the class must supply a name, a type and a URI.
    /// </summary>
    private AILayerInformation()
    {
    }
    
    /// <summary>
    /// Visibility and PositionInTableOfContents are not set here; GetFlattenedLayerInfos sets them
    /// with an object initializer.
    /// </summary>
    public AILayerInformation(string name, string type, string uRI)
    {
      Name = name;
      Type = type;
      URI = uRI;
    }
  }
