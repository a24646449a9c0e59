using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// General interface used for publishing messages.
  /// </summary>
  internal interface IMessagePublisher
  {
    /// <summary>
    /// Published the specified message.
    /// </summary>
    void Publish(MessageType type, JToken msgJson, long timestamp);
  }
}
