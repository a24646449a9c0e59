/*
 * Base type for the optional context attached to a chat request. Because ChatRequest.Context is
 * declared as this type, System.Text.Json writes a "kind" property that names the concrete class
 * and reads it back to pick the class. For example, a SqlWhereClauseGenerationRequest is written
 * with "kind":"SqlWhereClauseGenerationRequest".
 */
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.ArcadeCodeGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.DocAIAssistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;

/// <summary>
/// Each new context class needs a matching attribute here; a subclass without one fails to
/// serialize through this base.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(SqlGenerationRequest), nameof(SqlGenerationRequest))]
[JsonDerivedType(typeof(SqlWhereClauseGenerationRequest), nameof(SqlWhereClauseGenerationRequest))]
[JsonDerivedType(typeof(GraphQueryGenerationRequest), nameof(GraphQueryGenerationRequest))]
[JsonDerivedType(typeof(DocAIAssistantRequest), nameof(DocAIAssistantRequest))]
[JsonDerivedType(typeof(ArcpyCodeRequest), nameof(ArcpyCodeRequest))]
[JsonDerivedType(typeof(ArcadeCodeRequest), nameof(ArcadeCodeRequest))]
public abstract class RequestContext
{
    /// <summary>
    /// Returns a fixed enum value for each subclass; since it is a method and not a property, the
    /// serializer never writes or reads it.
    /// </summary>
    public abstract RequestContextType GetKind();
}
