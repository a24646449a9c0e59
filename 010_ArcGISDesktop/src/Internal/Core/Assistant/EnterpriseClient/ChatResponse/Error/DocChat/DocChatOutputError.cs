/*
 * Response context that reports an error as a required integer code and message, tagged
 * DocChatOutputError in JSON.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.DocChat;

public sealed class DocChatOutputError : ResponseContext
{
    public override ResponseContextType GetKind()
    {
        return ResponseContextType.DocChatOutputError;
    }

    public required int ErrorCode { get; set; }

    public required string ErrorMessage { get; set; }
}
