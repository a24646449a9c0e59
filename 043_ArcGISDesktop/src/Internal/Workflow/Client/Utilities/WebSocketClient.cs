/*
 * Serves as the callback target a streaming connection reports to, recording the connection state
 * and turning each callback into a .NET event; ReconnectingWebSocket reuses one instance across
 * every connection it creates and reads State to decide whether to open a new one.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal class WebSocketClient : IWebSocketClient, IStreamingConnectionClient
    {
        public esriStreamingConnectionState State { get; private set; }

        public event EventHandler Opened;

        public event EventHandler Closed;

        public event EventHandler<WebSocketErrorEventArgs> Error;

        public event EventHandler<WebSocketMessageReceivedEventArgs> MessageReceived;

        public void OnClose(IStreamingConnectionStatus pStatus)
        {
            State = esriStreamingConnectionState.esriStreamingConnectionState_Closed;
            Closed(this, new EventArgs());
        }

        /// <summary>
        /// Sets State to Closed without raising Closed, so a retry can build a new connection
        /// without starting the reconnect loop.
        /// </summary>
        public void OnRetry()
        {
            State = esriStreamingConnectionState.esriStreamingConnectionState_Closed;
        }

        public void OnFail(IStreamingConnectionStatus pStatus)
        {
            State = esriStreamingConnectionState.esriStreamingConnectionState_Failed;
            // The status is not passed on; handlers receive a new, empty exception.
            Error(this, new WebSocketErrorEventArgs(new System.Exception()));
        }

        public void OnMessage(IStreamingMessage pStreamingMessage)
        {
            var streamingMessage = new StreamingMessage(pStreamingMessage as IStreamingMessageInterop);
            byte[] buf = streamingMessage.PayloadBytes;

            // The payload is decoded as UTF-8, the same encoding ReconnectingWebSocket.Send uses
            // for outgoing text.
            var msg = Encoding.UTF8.GetString(buf);
            MessageReceived(this, new WebSocketMessageReceivedEventArgs(msg));

            // The COM message is released only after handlers have run; they receive the already
            // decoded string, not the message.
            if (Marshal.IsComObject(pStreamingMessage))
                Marshal.ReleaseComObject(pStreamingMessage);
        }

        public void OnOpen()
        {
            State = esriStreamingConnectionState.esriStreamingConnectionState_Open;
            Opened(this, new EventArgs());
        }
    }
}
