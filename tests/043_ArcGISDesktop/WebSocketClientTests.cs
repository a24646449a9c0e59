using System.Text;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using Xunit;

namespace Tests.WorkflowClient
{
  public class WebSocketClientTests
  {
    /// <summary>
    /// The message socket's client over a streaming connection: a connection that cannot open leaves the client
    /// failed with its error raised, and a streamed message's UTF-8 payload reaches the listeners as text.
    /// </summary>
    [Fact]
    public void ClientTakesTheConnectionsFailureAndDecodesMessages()
    {
      var client = new WebSocketClient();
      bool failed = false;
      string received = null;
      client.Opened += (s, e) => { };
      client.Closed += (s, e) => { };
      client.Error += (s, e) => failed = true;
      client.MessageReceived += (s, e) => received = e.Message;

      var connection = (IBidirectionalConnection)StreamingConnectionFactory.CreateInstance().Create(new StreamingConnectionRequest { URL = "ws://localhost/notificationWs", Bidirectional = true });
      connection.Client = client;
      connection.Open();

      Assert.True(failed);
      Assert.Equal(esriStreamingConnectionState.esriStreamingConnectionFailed, client.State);

      var text = "{\"msgType\":\"JobUpdated\",\"jobId\":\"j-ü1\"}";
      client.OnMessage(new StreamingMessage { MessageType = esriStreamingMessageType.esriStreamingMessageTextUTF8, PayloadBytes = Encoding.UTF8.GetBytes(text) });
      Assert.Equal(text, received);
    }
  }
}
