/*
 * Response context with a required integer code, a context string array and a question; all three
 * must be set when the object is built in code.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.DocChat;

public sealed class DocChatContext : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.DocChatContext;
    }

    public required int Code { get; set; }

    public required string[] Context { get; set; }

    public required string Question { get; set; }
}
