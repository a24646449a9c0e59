/*
 * Documentation assistant request; GetKind tags it as DocAIAssistantRequest.
 */
using System.Text.Json.Serialization;
using System.Diagnostics.CodeAnalysis;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.DocAIAssistant;

public sealed class DocAIAssistantRequest : RequestContext
{
    public override RequestContextType GetKind()
    {
        return RequestContextType.DocAIAssistantRequest;
    }

    /// <summary>
    /// Created on construction, so a request built without filters still sends Products as "ArcGIS
    /// Pro".
    /// </summary>
    public DocFilters Filters { get; set; } = new();
}

public class DocFilters
{
    public string Products { get; set; } = "ArcGIS Pro";

}
