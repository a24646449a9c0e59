using System;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The status a streaming connection hands its client when it closes or fails.</summary>
  public interface IStreamingConnectionStatus
  {
  }

  /// <summary>A message received on a streaming connection.</summary>
  public interface IStreamingMessage
  {
  }

  /// <summary>The raw form of a received message: its kind and payload.</summary>
  public interface IStreamingMessageInterop : IStreamingMessage
  {
    esriStreamingMessageType MessageType { get; }
    byte[] PayloadBytes { get; }
  }

  /// <summary>Receives a streaming connection's callbacks.</summary>
  public interface IStreamingConnectionClient
  {
    void OnOpen();
    void OnClose(IStreamingConnectionStatus pStatus);
    void OnFail(IStreamingConnectionStatus pStatus);
    void OnMessage(IStreamingMessage pStreamingMessage);
  }

  /// <summary>A connection that both receives and sends messages.</summary>
  public interface IBidirectionalConnection
  {
    IStreamingConnectionClient Client { get; set; }
    void Open();
    void Close();
    void SendAsync(StreamingMessage message);
  }

  /// <summary>A message to send, or a received one read from its raw form.</summary>
  public class StreamingMessage : IStreamingMessageInterop
  {
    public StreamingMessage()
    {
    }

    public StreamingMessage(IStreamingMessageInterop message)
    {
      if (message != null)
      {
        MessageType = message.MessageType;
        PayloadBytes = message.PayloadBytes;
      }
    }

    public esriStreamingMessageType MessageType { get; set; }
    public byte[] PayloadBytes { get; set; }
  }

  /// <summary>What a streaming connection is to be opened to.</summary>
  public class StreamingConnectionRequest
  {
    public static StreamingConnectionRequest CreateInstance() => new StreamingConnectionRequest();

    public string URL { get; set; }
    public bool Bidirectional { get; set; }
    public bool UseCookies { get; set; }
    public string CookieURL { get; set; }
  }

  /// <summary>
  /// Stand-in for the native engine's streaming connection factory (not rebuilt here): its connections never
  /// open; Open reports the failure to the client, so callers take their no-connection path.
  /// </summary>
  public class StreamingConnectionFactory
  {
    public static StreamingConnectionFactory CreateInstance() => new StreamingConnectionFactory();

    public object Create(StreamingConnectionRequest request) => new UnavailableConnection();

    private sealed class UnavailableConnection : IBidirectionalConnection, IStreamingConnectionStatus
    {
      public IStreamingConnectionClient Client { get; set; }
      public void Open() => Client?.OnFail(this);
      public void Close() => Client?.OnClose(this);
      public void SendAsync(StreamingMessage message) { }
    }
  }
}
