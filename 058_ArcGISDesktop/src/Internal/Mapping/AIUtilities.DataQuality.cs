using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class AIUtilities
  {
    /// <summary>
    /// Asks the assistant's data quality skill which reviewer rules suit the layer, from its schema (whose layer_id is
    /// <paramref name="layerId"/>) and the user's request. The result holds the suggested rules by layer id, each under
    /// "predicted_rules"; an error when the skill gives no answer. The request carries no conversation and writes no
    /// log of its own (<paramref name="conversationId"/>, <paramref name="endUserLogs"/>).
    /// </summary>
    public static async Task<AIFunctionResult> PredictDataQualityRulesAsync(Layer layer, string layerId, LayerSchemaInfoForDataQuality layerSchemaInfo,
      string userRequest, string conversationId, bool endUserLogs = false)
    {
      if (layer == null)
        return new AIFunctionError(LocalResources.AIAssistantRes.MappingSkills_NoLayer);
      var request = new DataQualityAPIRequest
      {
        Message = userRequest,
        datasets = new List<string> { layer.URI },
        webmap_id = layer.Map?.URI ?? string.Empty,
        layer_schemas = layerSchemaInfo == null ? new List<LayerSchemaInfoForDataQuality>() : new List<LayerSchemaInfoForDataQuality> { layerSchemaInfo },
        layer_data = new List<LayerDataForDataQuality>()
      };
      DataQualityAPIResponse response = await AIAssistant.Instance.InvokeEnterpriseSkillAsync(request, SkillName.DATA_QUALITY);
      if (response?.Data == null)
        return new AIFunctionError("No rules were suggested for the layer.");

      var rulesByLayer = new Dictionary<string, Dictionary<string, List<SuggestedReviewerRuleInfo>>>();
      foreach (var layerData in response.Data.Where(data => data?.SchemaInsights != null).SelectMany(data => data.SchemaInsights))
      {
        string key = layerData.LayerId ?? layerId;
        if (!rulesByLayer.TryGetValue(key, out var sections))
          rulesByLayer[key] = sections = new Dictionary<string, List<SuggestedReviewerRuleInfo>> { ["predicted_rules"] = new List<SuggestedReviewerRuleInfo>() };
        sections["predicted_rules"].AddRange(layerData.SuggestedReviewerRules ?? new List<SuggestedReviewerRuleInfo>());
      }
      return new AIFunctionResult(rulesByLayer);
    }
  }
}
