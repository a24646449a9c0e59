/*
 * Extends the streaming connection client with open, close, error and message events, a connection
 * state and a retry hook. Unlike IWebSocket, it raises no Reconnected event.
 */
using ArcGIS.Desktop.Internal.Framework;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
    internal interface IWebSocketClient : IStreamingConnectionClient
    {
        event EventHandler Opened;
        event EventHandler Closed;
        event EventHandler<ErrorEventArgs> Error;
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Gets connection state.
        /// </summary>
        esriStreamingConnectionState State { get; }

        void OnRetry();
    }
}
