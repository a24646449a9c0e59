/*
 * Response context with a flag and a message. JsonRequired makes deserialization throw a
 * JsonException when "good" or "message" is absent, while "metadata" may be missing, is then null,
 * and keeps its values as raw JsonElement.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;

public sealed class ArcpyCodeResponse : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.ArcpyCodeResponse;
    }

    [JsonPropertyName("good")]
    [JsonRequired]
    public bool Good { get; set; }

    [JsonPropertyName("message")]
    [JsonRequired]
    public string Message { get; set; }

    [JsonPropertyName("metadata")]
    public Dictionary<string, JsonElement>? Metadata { get; set; }
}
