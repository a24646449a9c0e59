/*
 * Response context that holds an array of search results read from "results"; the array is null
 * when that property is absent.
 */
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.DocAIAssistant;

public class DocAIAssistantContext : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.DocAIAssistantContext;
    }

    [JsonPropertyName("results")]
    public DocAIAssistantSearchResult[] Results { get; set; }
}
