/*
 * Response context whose payload sits under "arcadeCode". Its GetKind returns
 * ArcadeCodeGenerationResponse, while its JSON "kind" discriminator is ArcadeCodeResponse.
 */
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.ArcadeCodeGeneration;

public sealed class ArcadeCodeResponse : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.ArcadeCodeGenerationResponse;
    }
    
    [JsonPropertyName("arcadeCode")]
    public ArcadeCode ArcadeCode { get; set; }
}
