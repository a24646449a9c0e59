/*
 * Base type for the payload of a polling response. System.Text.Json reads the "kind" property to
 * pick the concrete class, so a body with "kind":"SqlGenerationResponse" becomes a
 * SqlGenerationResponse. Nine subclasses are registered, covering both results and errors, and
 * callers can branch on the runtime type or on GetKind.
 */
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.ArcadeCodeGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.DocAIAssistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Arcgis;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.DocChat;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.DocChat;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.SqlGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.SqlWhereClauseGeneration;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;

/// <summary>
/// A "kind" value not listed here, or a missing one, makes deserialization into this abstract base
/// fail, so each new response class needs its own attribute here.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(ArcgisErrorAsContext), nameof(ArcgisErrorAsContext))]
[JsonDerivedType(typeof(SqlGenerationResponse), nameof(SqlGenerationResponse))]
[JsonDerivedType(typeof(SqlWhereClauseGenerationResponse), nameof(SqlWhereClauseGenerationResponse))]
[JsonDerivedType(typeof(GraphQueryGenerationResponse), nameof(GraphQueryGenerationResponse))]
[JsonDerivedType(typeof(DocChatContext), nameof(DocChatContext))]
[JsonDerivedType(typeof(DocChatOutputError), nameof(DocChatOutputError))]
[JsonDerivedType(typeof(DocAIAssistantContext), nameof(DocAIAssistantContext))]
[JsonDerivedType(typeof(ArcpyCodeResponse), nameof(ArcpyCodeResponse))]
[JsonDerivedType(typeof(ArcadeCodeResponse), nameof(ArcadeCodeResponse))]
public abstract class ResponseContext
{
    /// <summary>
    /// Returns a fixed enum value for each subclass; being a method, it is neither read nor written
    /// by the serializer.
    /// </summary>
    public abstract ResponseContextType GetKind();
}
