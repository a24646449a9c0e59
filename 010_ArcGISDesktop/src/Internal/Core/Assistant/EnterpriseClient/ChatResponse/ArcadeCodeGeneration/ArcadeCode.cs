/*
 * Holds generated code text, read from the JSON property "code".
 */
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.ArcadeCodeGeneration;

public class ArcadeCode
{
    [JsonPropertyName("code")] 
    public string Code { get; set; }
}
