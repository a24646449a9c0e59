using System.Text.Json.Serialization;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.ArcadeCodeGeneration;

/// <summary>
/// Base class for all Arcade code generation context types
/// </summary>
[JsonDerivedType(typeof(VisualizationArcadeContext))]
[JsonDerivedType(typeof(LabelingArcadeContext))]
[JsonDerivedType(typeof(PopupArcadeContext))]
public abstract class ArcadeContext
{
    /// <summary>
    /// The profile name is the context discriminator used by the backend.
    /// It is excluded from serialization to avoid duplicating the typed context kind
    /// that is serialized separately.
    /// </summary>
    [JsonIgnore]
    public virtual string ProfileName { get; set; }
}

/// <summary>
/// Base Profile Context for visualization related Arcade code generation
/// </summary>
public class VisualizationArcadeContext : ArcadeContext
{
    /// <summary>
    /// Written under the JSON name "metadata". Stays null when it is not set.
    /// </summary>
    [JsonPropertyName("metadata")]
    public QueryGenerationTypes.Field[] Fields { get; set; }

    /// <summary>
    /// Overrides the JsonIgnore'd base property with the JSON name "profile_id" and a default of
    /// "visualization".
    /// </summary>
    [JsonPropertyName("profile_id")]
    public override string ProfileName { get; set; } = "visualization";
}

/// <summary>
/// Base Profile Context for popup related Arcade code generation
/// </summary>
public class PopupArcadeContext : ArcadeContext
{
    [JsonPropertyName("metadata")]
    public QueryGenerationTypes.Field[] Fields { get; set; }

    /// <summary>
    /// Same pattern with the default "popup". This class is listed by JsonDerivedType on
    /// ArcadeContext.
    /// </summary>
    [JsonPropertyName("profile_id")]
    public override string ProfileName { get; set; } = "popup";
}

/// <summary>
/// Base Profile Context for labeling related Arcade code generation
/// </summary>
public class LabelingArcadeContext : ArcadeContext
{
    [JsonPropertyName("metadata")]
    public QueryGenerationTypes.Field[] Fields { get; set; }

    /// <summary>
    /// Same pattern with the default "labeling".
    /// </summary>
    [JsonPropertyName("profile_id")]
    public override string ProfileName { get; set; } = "labeling";
}

/// <summary>
/// Request model for Arcade code generation endpoint
/// </summary>
public sealed class ArcadeCodeRequest : RequestContext
{
    /// <summary>
    /// Not serialized, because it is a method.
    /// </summary>
    public override RequestContextType GetKind() => RequestContextType.ArcadeCodeGenerationRequest;

    /// <summary>
    /// Context for Arcade code generation. Must be populated with the appropriate context type based on the desired generation scenario.
    /// </summary>
    [JsonPropertyName("context")]
    public ArcadeContext Context { get; set; }
}
