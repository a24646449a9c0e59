/*
 * Wraps a streaming connection in a WebSocket-like interface that rebuilds the connection after it
 * closes. The constructor builds one event client that is reused across connections, and every
 * connection, first or rebuilt, gets a URL carrying a freshly generated token. When the client
 * raises Closed, a background loop waits 25 to 35 seconds between attempts and reopens until the
 * Opened handler marks the socket reconnected or Close or Dispose marks it disconnecting.
 * reconnectionCount, guarded by lockObj, tells the handlers whether a loop or retry is already
 * running and whether an open counts as a reconnection.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core.Web;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client;
using System.Text;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal class ReconnectingWebSocket : IWebSocket, IDisposable
    {
        /// <summary>
        /// Zero means no reconnect is in progress; the Closed handler, Retry and each loop pass
        /// raise it, while Open and a confirmed open reset it.
        /// </summary>
        private int reconnectionCount = 0;
        private Random r = new Random();
        private readonly object lockObj = new object();
        private readonly string uri;
        private IBidirectionalConnection streamingConn;
        private readonly IWebSocketClient webSocketClient;
        /// <summary>
        /// Set by the Opened handler and checked by the reconnect loop so it stops once a
        /// connection is live.
        /// </summary>
        private bool reconnected = false;
        /// <summary>
        /// Set by Close and Dispose and cleared by Open; while it is true the reconnect loop exits.
        /// </summary>
        private bool isDisconnecting = false;
        /// <summary>
        /// Receives a URL producer rather than a URL, so the token is generated only when the
        /// factory reads it.
        /// </summary>
        private Func<Func<string>, IBidirectionalConnection> connFactory;
        private Func<string> generateToken;

        /// <summary>
        /// Called for every new connection, so each attempt asks generateToken for a new token; an
        /// innerUri X and a token T give X?token=T.
        /// </summary>
        private string GenerateUrl(string innerUri)
        {
            string token = generateToken();
            return $@"{innerUri}?token={token}";
        }

        /// <summary>
        /// These events forward to the single inner client, so handlers stay attached when
        /// TryOpenConnection replaces the connection.
        /// </summary>
        public event EventHandler Opened
        {
            add
            {
                webSocketClient.Opened += value;
            }
            remove
            {
                webSocketClient.Opened -= value;
            }
        }

        public event EventHandler Closed
        {
            add
            {
                webSocketClient.Closed += value;
            }
            remove
            {
                webSocketClient.Closed -= value;
            }
        }

        public event EventHandler<WebSocketErrorEventArgs> Error
        {
            add
            {
                webSocketClient.Error += value;
            }
            remove
            {
                webSocketClient.Error -= value;
            }
        }

        public event EventHandler<WebSocketMessageReceivedEventArgs> MessageReceived
        {
            add
            {
                webSocketClient.MessageReceived += value;
            }
            remove
            {
                webSocketClient.MessageReceived -= value;
            }
        }

        /// <summary>
        /// Raised from the Opened handler only when reconnectionCount is above zero, so an open
        /// started by Open, which resets the count, does not raise it unless a close or retry came
        /// in between.
        /// </summary>
        public event EventHandler Reconnected;

        public ReconnectingWebSocket(string uri, string cookieURL, Func<string> generateToken, Func<IWebSocketClient> wscFactory = null, Func<Func<string>, IBidirectionalConnection> connFactory = null)
        {
            if(wscFactory == null)
            {
                wscFactory = () => new WebSocketClient();
            }

            this.generateToken = generateToken;

            if(connFactory == null)
            {
                // The default factory asks for a bidirectional, cookie-using connection; Create's
                // result is cast with as, so a result that is not bidirectional becomes null.
                connFactory = new Func<Func<string>, IBidirectionalConnection>((getUrl) =>
                {
                    var conReq = StreamingConnectionRequest.CreateInstance();
                    conReq.URL = getUrl();
                    conReq.Bidirectional = true;
                    conReq.UseCookies = true;
                    conReq.CookieURL = cookieURL;

                    var connFactory = StreamingConnectionFactory.CreateInstance();
                    return connFactory?.Create(conReq) as IBidirectionalConnection;
                });
            }

            this.connFactory = connFactory;

            this.uri = uri;
            if(connFactory == null)
            {
                return;
            }
            webSocketClient = wscFactory();
            // The first connection is built here but not opened; Open must be called to start it.
            streamingConn = this.connFactory(() => GenerateUrl(uri));
            // The client must also implement IStreamingConnectionClient, or this cast throws.
            streamingConn.Client = (IStreamingConnectionClient)webSocketClient;

            // These handlers drive the reconnect logic and are removed again in Dispose.
            webSocketClient.Closed += ReconnectingWebSocket_Closed;
            webSocketClient.Opened += ReconnectingWebSocket_Opened;
        }

        public void Send(string message)
        {
            var streamingMessage = new StreamingMessage
            {
                MessageType = esriStreamingMessageType.esriStreamingMessageText,
                PayloadBytes = Encoding.UTF8.GetBytes(message),
            };

            // The send is started and not awaited, so Send returns without waiting for it.
            streamingConn.SendAsync(streamingMessage);
        }

        public void Close()
        {
            // The flag is set before closing so that, if closing raises Closed, the handler's loop
            // exits without a reconnect attempt.
            isDisconnecting = true;
            streamingConn.Close();
        }

        public void Open()
        {
            // Resetting the count lets the next Closed event start a fresh loop and keeps this
            // open from being reported as a reconnection.
            lock (lockObj)
                reconnectionCount = 0;
            isDisconnecting = false;
            streamingConn.Open();
        }

        public void Retry()
        {
            try
            {
                // Marking the client closed, without raising Closed, lets TryOpenConnection build
                // a new connection.
                webSocketClient.OnRetry();

                lock (lockObj)
                {
                    // A count above zero makes a concurrent Closed event back off and makes the
                    // next open count as a reconnection.
                    reconnectionCount++;
                }

                TryOpenConnection();
            }
            catch (WorkflowManagerServerException e)
            {
                // Only server exceptions are caught here and reported to the pane; any other
                // exception reaches the caller.
                Logger.Log(() => $"Failed to make connection to Workflow Server: {e}", Helpers.SeverityLevel.Error, nameof(Retry));
                WorkflowClientModule.WorkflowPane.HandleServerError(true);
            }
        }

        private void TryOpenConnection()
        {
            // An already open client is left alone, so a late attempt does not replace a live
            // connection.
            if (webSocketClient.State != esriStreamingConnectionState.esriStreamingConnectionState_Open)
            {
                // Each attempt replaces the old connection object with a new one rather than
                // reopening it.
                streamingConn = connFactory(() => GenerateUrl(uri));
                streamingConn.Client = (IStreamingConnectionClient)webSocketClient;

                streamingConn.Open();
            }
        }

        private async void ReconnectingWebSocket_Closed(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                // Cleared so the loop below runs until a new Opened event sets it again.
                reconnected = false;

                // A running loop or Retry already holds the count above zero, so a second loop is
                // not started.
                if (reconnectionCount > 0)
                {
                    Logger.Log(() => $"Already trying to reconnect", 
                        Helpers.SeverityLevel.Debug, nameof(ReconnectingWebSocket_Closed));
                    return;
                }

                // Raising the count from zero claims the loop and makes the eventual open count as
                // a reconnection.
                reconnectionCount++;
            }


            // Both flags are read without the lock; Close, Dispose or a confirmed open end the
            // loop at this check.
            while (!reconnected && !isDisconnecting)
            {
                try
                {
                    // time to reconnect will be a random time between 25 and 35 seconds
                    int randWaitTime = (int)(r.NextDouble() * 10000);
                    // NextDouble lies in [0, 1), giving 0 to 9999 ms extra; 0.42 gives 4200 and a
                    // total wait of 29200 ms.
                    int waitTime = 25000 + randWaitTime;
                    Logger.Log(() => "Trying to reconnect in " + waitTime + "ms", 
                        Helpers.SeverityLevel.Debug, nameof(ReconnectingWebSocket_Closed));

                    await Task.Delay(waitTime);
                }
                finally
                {
                    // The finally raises the count for each pass even if the delay throws.
                    lock (lockObj)
                    {
                        reconnectionCount++;
                    }
                }

                try
                {
                    // A failed attempt is logged and reported to the pane, and the loop goes on to
                    // the next wait.
                    TryOpenConnection();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => $"Failed to make connection to Workflow Server: {ex}",
                        Helpers.SeverityLevel.Error, nameof(ReconnectingWebSocket_Closed));
                    WorkflowClientModule.WorkflowPane.HandleServerError(true);
                }
            }
        }

        private void ReconnectingWebSocket_Opened(object sender, EventArgs e)
        {
            bool wasReconnected = false;
            

            lock (lockObj)
            {
                // An Opened event while the client's state is not Open is ignored and leaves the
                // count unchanged.
                if (webSocketClient.State != esriStreamingConnectionState.esriStreamingConnectionState_Open)
                {
                    Logger.Log(() => $"Open event triggered but state is still {webSocketClient.State}",
                        Helpers.SeverityLevel.Debug, nameof(ReconnectingWebSocket_Opened));
                    return;
                }

                if (reconnectionCount > 0)
                {
                    Logger.Log(() => $"Reconnected after {reconnectionCount} tries.",
                        Helpers.SeverityLevel.Debug, nameof(ReconnectingWebSocket_Opened));
                    wasReconnected = true;
                }

                // Clearing the count and setting reconnected ends any reconnect loop and lets the
                // next Closed event start a new one.
                reconnectionCount = 0;
                reconnected = true;
            }
            // Reconnected is raised outside the lock, and any server error shown on the pane is
            // then cleared.
            if (wasReconnected && Reconnected != null)
            {
                Reconnected(this, new EventArgs());

                if (!String.IsNullOrEmpty(WorkflowClientModule.WorkflowPane.ServerError))
                    WorkflowClientModule.WorkflowPane.ServerError = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This ends the reconnect loop at its next check, after the pending delay, and
                // closes the connection.
                reconnected = true;
                isDisconnecting = true;
                // Unsubscribing keeps a later Closed event from starting another loop.
                webSocketClient.Closed -= ReconnectingWebSocket_Closed;
                webSocketClient.Opened -= ReconnectingWebSocket_Opened;
                streamingConn?.Close();
            }
        }

        ~ReconnectingWebSocket()
        {
            // Dispose(false) does nothing, so the finalizer leaves the connection untouched.
            Dispose(false);
        }
    }
}
