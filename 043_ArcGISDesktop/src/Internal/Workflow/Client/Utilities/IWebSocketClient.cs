using System;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// The streaming connection's client as the socket sees it: the connection's callbacks raised as events, and its state.
    /// </summary>
    internal interface IWebSocketClient : IStreamingConnectionClient
    {
        event EventHandler Opened;
        event EventHandler Closed;
        event EventHandler<WebSocketErrorEventArgs> Error;
        event EventHandler<WebSocketMessageReceivedEventArgs> MessageReceived;
        esriStreamingConnectionState State { get; }
        void OnRetry();
    }
}
