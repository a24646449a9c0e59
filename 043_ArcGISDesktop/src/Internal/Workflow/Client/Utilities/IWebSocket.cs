using System;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;

namespace ArcGIS.Desktop.Internal.Core.Web
{
    /// <summary>
    /// A client web socket: open, close, retry and send, with its state told by events.
    /// </summary>
    internal interface IWebSocket : IDisposable
    {
        void Open();
        void Close();
        void Retry();
        void Send(string message);

        event EventHandler Opened;
        event EventHandler Closed;
        event EventHandler<WebSocketErrorEventArgs> Error;
        event EventHandler<WebSocketMessageReceivedEventArgs> MessageReceived;
        /// <summary>Raised after a successful retry, apart from the first Opened.</summary>
        event EventHandler Reconnected;
    }
}
