/*
 * Keeps a bidirectional streaming connection to a server URI open, and rebuilds it with a fresh
 * token after it closes. The public events forward straight to the inner web-socket client, which
 * also receives the connection's callbacks. When the client raises Closed, one background loop
 * waits 25–35 s between attempts until the Opened handler sets reconnected or Close/Dispose sets
 * isDisconnecting. reconnectionCount, guarded by lockObj, counts attempts and also marks that a
 * reconnect is already under way.
 */
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
  internal class ReconnectingWebSocket : IWebSocket, IDisposable
  {
    #region Private Fields

    /// <summary>
    /// Zero means no reconnect is in progress; Opened reports a reconnection only when the count is
    /// above zero.
    /// </summary>
    private int reconnectionCount = 0;
    private bool reconnected = false;
    private readonly object lockObj = new object();
    private IBidirectionalConnection streamingConn;
    private readonly string uri;
    private bool isDisconnecting = false;
    private readonly IWebSocketClient webSocketClient;
    /// <summary>
    /// Builds a connection from a URL supplier, so each new connection asks for the URL, and so a
    /// new token, itself.
    /// </summary>
    private Func<Func<string>, IBidirectionalConnection> connFactory;
    private Func<string> generateToken;
    Random r=new Random();

    #endregion
    /// <summary>
    /// Appends the current token as a query parameter: base B and token T give B?token=T.
    /// </summary>
    private string GenerateUrl(string innerUri)
    {
      string token=this.generateToken.Invoke();
      return innerUri+"?token="+token;
    }

    #region Public Constructors

    public ReconnectingWebSocket(string uri, Func<string> generateToken,Func<IWebSocketClient> wscFactory = null,Func<Func<string>,IBidirectionalConnection> connFactory = null)
    {
      if(wscFactory==null) wscFactory = () => new WebSocketClient();
      
      this.generateToken = generateToken;

      if(connFactory == null) { 
        connFactory = (getUrl) => {

          var streamingRequest = StreamingConnectionRequest.CreateInstance();
          streamingRequest.URL = getUrl() as string;
          streamingRequest.Bidirectional = true;

          // Create the streaming connection using the factory
          var streamingConnFactory = StreamingConnectionFactory.CreateInstance();
          if(streamingConnFactory == null)
            return null;

          return streamingConnFactory.Create(streamingRequest) as IBidirectionalConnection;
        };
      }
      this.connFactory=connFactory;
      this.uri = uri;
      if(connFactory == null)
        return;

      webSocketClient = wscFactory();
      streamingConn = this.connFactory(()=>GenerateUrl(uri));

      // The client object must also implement IStreamingConnectionClient; it receives the
      // connection's state changes and messages, which surface as the events below.
      streamingConn.Client = (IStreamingConnectionClient)webSocketClient;

      webSocketClient.Closed += ReconnectingWebSocket_Closed;
      webSocketClient.Opened += ReconnectingWebSocket_Opened;

    }

    #endregion

    #region IWebSocket Implementation

    public event EventHandler Reconnected;

    /// <summary>
    /// Handlers attach to the inner client directly, so they fire alongside the private
    /// Opened/Closed handlers and keep working across rebuilt connections.
    /// </summary>
    public event EventHandler Opened
    {
      add { webSocketClient.Opened += value; }
      remove { webSocketClient.Opened -= value; }
    }

    public event EventHandler Closed
    {
      add { webSocketClient.Closed += value; }
      remove { webSocketClient.Closed -= value; }
    }

    public event EventHandler<ErrorEventArgs> Error
    {
      add { webSocketClient.Error += value; }
      remove { webSocketClient.Error -= value; }
    }

    public event EventHandler<MessageReceivedEventArgs> MessageReceived
    {
      add { webSocketClient.MessageReceived += value; }
      remove { webSocketClient.MessageReceived -= value; }
    }

    /// <summary>
    /// Sends the string as a UTF-8 text frame on the current connection without awaiting the send.
    /// </summary>
    public void Send(string message)
    {
      var streamingMessage = new StreamingMessage
      {
        MessageType = esriStreamingMessageType.esriStreamingMessageType_Text,
        PayloadBytes = Encoding.UTF8.GetBytes(message)
      };

      streamingConn.SendAsync(streamingMessage);
    }

    public void Close()
    {
      // Set before closing so the Closed handler's loop condition is false and no reconnect
      // starts.
      isDisconnecting = true;
      streamingConn.Close();
    }

    public void Open()
    {
      // Resetting the count lets a later Closed event start a fresh reconnect loop.
      lock (lockObj)
        reconnectionCount = 0;
      isDisconnecting = false;
      streamingConn.Open();
    }
    public void Retry()
    {
      try
      {
        webSocketClient.OnRetry();
        // Counting the manual attempt makes the Opened handler treat success as a reconnection and
        // raise Reconnected.
        lock (lockObj)
          reconnectionCount ++;
        TryOpenConnection();
      }
      catch (WorkflowManagerServerException ex)
      {
        Models.Client.Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), Models.Client.Logger.Verbosity.Error, nameof(Retry));
        WorkflowClientModule.WorkflowPane.HandleServerError();
      }
    }

    #endregion

    /// <summary>
    /// Does nothing while the client is open; otherwise it replaces the connection with a new one,
    /// whose URL carries a freshly generated token.
    /// </summary>
    private void TryOpenConnection()
    {
      if(webSocketClient.State== esriStreamingConnectionState.esriStreamingConnectionStateOpen)
        return;
    
      streamingConn = this.connFactory(() => GenerateUrl(this.uri));
      streamingConn.Client = (IStreamingConnectionClient)webSocketClient;

      streamingConn.Open();
    }

    private async void ReconnectingWebSocket_Closed(object sender, EventArgs e)
    {
      lock (lockObj)
      {

        // Cleared so the loop below runs until an Opened event that follows this close.
        reconnected = false;

        // A positive count means a loop or a retry is already running, so this close starts no
        // second loop.
        if (reconnectionCount > 0)
        {
          Models.Client.Logger.Log(() => "Already trying to reconnect", nameof(ReconnectingWebSocket_Closed));
          return;
        }
        reconnectionCount++;
      }

      while (!reconnected && !isDisconnecting)
      {

        try {
          //25-35 seconds to not clog the server(in case server restarted)
          int ra=(int)(r.NextDouble()*10000);
          // For example, a NextDouble of 0.42 gives ra 4200 and a 29200 ms wait.
          int waitTime = 25000 + ra;

          Models.Client.Logger.Log(() => "Trying to reconnect in " + waitTime + "ms", nameof(ReconnectingWebSocket_Closed));
          await Task.Delay(waitTime);
        }
        finally
        {
          lock (lockObj)
            reconnectionCount++;
        }
        try
        {
          TryOpenConnection();
        }
        catch (Exception ex)
        {
          // Failures are logged and reported, and the loop keeps trying.
          Models.Client.Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), Models.Client.Logger.Verbosity.Error, nameof(ReconnectingWebSocket_Closed));
          WorkflowClientModule.WorkflowPane.HandleServerError();
        }
      }
    }
    private void ReconnectingWebSocket_Opened(object sender, EventArgs e)
    {
      bool localReconnected=false;
      lock (lockObj)
      {
        // A stale Opened event leaves reconnected false, so any running loop keeps retrying.
        if (webSocketClient.State != esriStreamingConnectionState.esriStreamingConnectionStateOpen)
        {
          Models.Client.Logger.Log(() => $"Open event triggered but state is still { webSocketClient.State}", nameof(ReconnectingWebSocket_Opened));
          return;
        }
        

        if (reconnectionCount > 0)
        {
          Models.Client.Logger.Log(() => $"Reconnected after { reconnectionCount} tries.", nameof(ReconnectingWebSocket_Opened));
          localReconnected=true;
        }

        // Zero clears the in-progress marker, and reconnected = true stops the Closed loop at its
        // next check.
        reconnectionCount = 0;

        reconnected = true;
      }

      // Raised after lockObj is released, so subscribers do not run while it is held.
      if (localReconnected && Reconnected != null)
      {
        Reconnected.Invoke(this, new EventArgs());

        if (!string.IsNullOrEmpty(WorkflowClientModule.WorkflowPane.ServerError))
        {
          WorkflowClientModule.WorkflowPane.ServerError = null;
        }
      }
    }

    #region IDisposable Implementation

    public void Dispose()
    {
      Dispose(true);
    }

    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        // This ends the reconnect loop, which checks the flag after its current wait, and closes
        // the connection.
        reconnected = true;
        isDisconnecting = true;
        // Unhooked before the close below, so that close starts no reconnect loop and raises no
        // Reconnected event.
        webSocketClient.Closed -= ReconnectingWebSocket_Closed;
        webSocketClient.Opened -= ReconnectingWebSocket_Opened;
        streamingConn?.Close();
      }
    }

    #endregion

    #region Finalizer

    ~ReconnectingWebSocket()
    {
      Dispose(false);
    }

    #endregion
  }
}
