/*
 * Fields shared by chat responses: the conversation and inquiry ids, plus a sequence number that
 * is 0 unless it is set.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;

public class BaseChatResponse
{
    public required string ConversationId { get; set; }

    public required string InquiryId { get; set; }

    public long SequenceNumber { get; set; }
}
