/*
 * Names the conversation and inquiry to poll, plus a long sequence number; the required modifier
 * forces all three to be set when the object is created.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;

public sealed class PollingRequest
{
    public required string ConversationId { get; set; }

    public required string InquiryId { get; set; }
    
    public required long AckSequenceNumber { get; set; }
}
