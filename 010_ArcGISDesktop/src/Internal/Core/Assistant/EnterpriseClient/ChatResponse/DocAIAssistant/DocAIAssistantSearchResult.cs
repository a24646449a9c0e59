/*
 * One search result: the reply text, references read from the JSON name "ref" as dictionaries
 * whose object values arrive as JsonElement, and a list of follow-up questions.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.DocAIAssistant;

public class DocAIAssistantSearchResult
{
    [JsonPropertyName("reply")]
    public string Reply { get; set; }
    
    [JsonPropertyName("ref")]
    public Dictionary<string, object>[] References { get; set; }
    
    [JsonPropertyName("followupQuestions")]
    public List<string> FollowupQuestions { get; set; }
}
