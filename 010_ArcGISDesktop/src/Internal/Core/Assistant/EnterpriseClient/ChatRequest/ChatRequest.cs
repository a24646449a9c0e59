/*
 * Body of a chat request: a required message, with an optional conversation id and an optional
 * context object.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;

public sealed class ChatRequest
{
    public string? ConversationId { get; set; }

    public required string Message { get; set; }

    public RequestContext? Context { get; set; }
}
