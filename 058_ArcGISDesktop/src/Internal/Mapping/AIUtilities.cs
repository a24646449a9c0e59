using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Helpers that the assistant extensions share.</summary>
  public static partial class AIUtilities
  {
    /// <summary>
    /// The layer or standalone table of the active map that the layer information names (by its URI), as the result.
    /// A member the map lacks is an error listing the map's layers; with <paramref name="error"/> false it is a
    /// plain result holding null, and the caller words the answer.
    /// </summary>
    public static AIFunctionResult FindInActiveMap(AILayerInformation layerInfo, bool error = true)
    {
      var map = MapView.Active?.Map;
      if (map == null)
        return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoActiveMap);
      if (layerInfo == null)
        return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
      MapMember member = (MapMember)map.FindLayer(layerInfo.URI) ?? map.FindStandaloneTable(layerInfo.URI);
      if (member != null || !error)
        return new AIFunctionResult(member);
      return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.MappingSkills_InvalidLayerName, layerInfo.Name) + " " +
        string.Format(LocalResources.AIAssistantRes.MappingSkills_LayersOnActiveMap, MappingAssistantExtension.GetLayersAsBulletedListString(MappingAssistantExtension.GetFlattenedLayerInfos())));
    }

    /// <summary>The layers as a bulleted list; the active map's layers for none.</summary>
    public static string GetLayersAsBulletedListString(System.Collections.Generic.List<AILayerInformation> layers) =>
      MappingAssistantExtension.GetLayersAsBulletedListString(layers ?? MappingAssistantExtension.GetFlattenedLayerInfos());
  }
}
