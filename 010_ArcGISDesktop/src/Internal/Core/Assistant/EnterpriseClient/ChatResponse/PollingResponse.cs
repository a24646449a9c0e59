/*
 * One polling result: the inherited ids and sequence number, plus a required HasMore flag, a
 * message and a context.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;

public class PollingResponse : BaseChatResponse
{
    public required bool HasMore { get; set; }

    public required string Message { get; set; }
    
    public required ResponseContext Context { get; set; }
}
